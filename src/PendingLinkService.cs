/*
 * Approves or rejects pending link submissions through web methods that require a logged-in
 * session. Each method runs all its SQL in one OLE DB transaction that either commits as a whole
 * or rolls back and rethrows. Incoming code lists are comma-separated, and GetInMarks with
 * AddInParameters turns such a list into a parameterised IN clause, marks first and then values in
 * the same order, since OLE DB binds "?" marks by position. Approval activates links and sets
 * per-link expiry dates; rejection removes the submitting customers and all their links.
 */
using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.Services;

namespace DirectoryService
{
	/// <summary>
	/// Web service that approves or rejects pending links.
	/// </summary>
	public class PendingLinkService : System.Web.Services.WebService
	{
		public PendingLinkService()
		{
			//CODEGEN: This call is required by the ASP.NET Web Services Designer
			InitializeComponent();
		}

		#region Component Designer generated code
		
		//Required by the Web Services Designer 
		private IContainer components = null;
				
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);		
		}
		#endregion

		/// <summary>
		/// Builds the parameter marks for an IN list with the given number of values.
		/// </summary>
		internal static string GetInMarks(int iCount)
		{
			// For iCount 3 the loop yields "?,?,?"; a count of zero or less yields an empty
			// string.
			string strMarks = string.Empty;
			for(int i=0;i<iCount;i++)
			{
				if(i>0)
					strMarks = strMarks + ",";
				strMarks = strMarks + "?";
			}
			return strMarks;
		}

		/// <summary>
		/// Adds one parameter for each value of an IN list.
		/// </summary>
		internal static void AddInParameters(OleDbCommand cmd, string [] arrValues)
		{
			// The names "@p0", "@p1" and so on only need to differ; binding follows the order
			// added, which matches the marks.
			for(int i=0;i<arrValues.Length;i++)
				cmd.Parameters.Add(new OleDbParameter("@p"+i,arrValues[i]));
		}

		[WebMethod(EnableSession=true)]
		public void AllowPendingLinksService( string strCode , string strMonth )
		{				
			// A missing or empty UserInfo session value ends the call with status 403 before any
			// connection opens.
			if(Session["UserInfo"]==null || Session["UserInfo"].ToString()==string.Empty)
			{
				HttpContext.Current.Response.StatusCode = 403;	// not logged in as admin
				return;
			}
			string strSql= string.Empty;			
			OleDbConnection con= new OleDbConnection(clsGetString.GetConString());			
			con.Open();				
			OleDbTransaction trans;
			trans= con.BeginTransaction();
			OleDbCommand cmd= new OleDbCommand();				
			try
			{								
				string [] arrCodes = strCode.Split(new char[] {','});
				strSql="update SubCatMast set active=1 , approveddate=Date() where SubCatCode in("+GetInMarks(arrCodes.Length)+")"; 
				cmd.Connection=con;
				cmd.CommandText=strSql;
				cmd.Transaction=trans;
				AddInParameters(cmd,arrCodes);
				cmd.ExecuteNonQuery();
				
				string [] arrLinks = strMonth.Split(new Char[] {'|'});
				string [] arrLink;
				// strMonth holds "code^months" pairs, each ending in '|', so the last split
				// element is empty and is skipped; "12^3|15^6|" gives three elements and updates
				// two links.
				for(int i=0;i<arrLinks.Length -1 ;i++)
				{
					arrLink = arrLinks[i].Split(new char[] {'^'});
					// Months are added to the current server time, so 3 sets the expiry three
					// calendar months from now; the same count is stored in Expmonth.
					DateTime dtExpDate = DateTime.Now.AddMonths(Convert.ToInt32(arrLink[1]));

					strSql="update SubCatMast set ExpDate=?,Expmonth=? where SubCatCode =?"; 
					cmd.Connection=con;
					cmd.CommandText=strSql;
					cmd.Transaction=trans;
					// The command is reused from the IN update, so its earlier parameters must be
					// cleared first.
					cmd.Parameters.Clear();
					cmd.Parameters.Add(new OleDbParameter("@ExpDate",dtExpDate));
					cmd.Parameters.Add(new OleDbParameter("@Expmonth",Convert.ToInt32(arrLink[1])));
					cmd.Parameters.Add(new OleDbParameter("@SubCatCode",arrLink[0]));
					cmd.ExecuteNonQuery();
				}
				trans.Commit();
			}
			catch(Exception ex)
			{
				// Any failure, including a non-numeric month count, also undoes the activation
				// update above.
				trans.Rollback();
				throw ex;
			}
			finally
			{
				con.Close();
				con.Dispose();
			}	
			HttpContext.Current.Response.Write("Saved");
		}

		[WebMethod(EnableSession=true)]
		public void RejectPendingLinksService(string strCode)
		{						
			if(Session["UserInfo"]==null || Session["UserInfo"].ToString()==string.Empty)
			{
				HttpContext.Current.Response.StatusCode = 403;	// not logged in as admin
				return;
			}
			string strSql= string.Empty;			
			string strSqlSel= string.Empty;
			string strCustCode= string.Empty;			
			OleDbConnection con= new OleDbConnection(clsGetString.GetConString());			
			con.Open();				
			OleDbTransaction trans;
			trans= con.BeginTransaction();			
			try
			{	
				string [] arrCodes = strCode.Split(new char[] {','});

				strSqlSel="select custcode from subcatmast where SubCatCode in("+GetInMarks(arrCodes.Length)+")";

				OleDbCommand cmds = new OleDbCommand(strSqlSel,con,trans);
				AddInParameters(cmds,arrCodes);

				OleDbDataReader Dr = cmds.ExecuteReader();

				// Each custcode gets a trailing comma, so the split below always leaves an empty
				// last element, which is passed as one more IN value.
				while(Dr.Read())
					strCustCode = strCustCode + Dr[0].ToString() + ",";
				
				// The reader is closed before the delete commands run on the same connection.
				Dr.Close();

				string [] arrCustCodes = strCustCode.Split(new char[] {','});

				// This deletes every link of the matched customers, not only the codes passed in,
				// and does so before their customer rows.
				strSql="delete from subcatmast where custcode in ("+GetInMarks(arrCustCodes.Length)+") ";

				OleDbCommand cmd= new OleDbCommand(strSql,con,trans);
				AddInParameters(cmd,arrCustCodes);
												
				cmd.ExecuteNonQuery();
				cmd.Parameters.Clear();

				strSql = "delete from custmast where custcode in ("+GetInMarks(arrCustCodes.Length)+") "; 

				OleDbCommand cmd1 = new OleDbCommand(strSql,con,trans);
				AddInParameters(cmd1,arrCustCodes);

				cmd1.ExecuteNonQuery();
				cmd1.Parameters.Clear();
				
				trans.Commit();
			}
			catch(Exception ex)
			{
				trans.Rollback();
				throw ex;
			}
			finally
			{
				con.Close();
				con.Dispose();
			}
			// Reached only after commit; failures surface as the rethrown exception instead.
			HttpContext.Current.Response.Write("Rejected");
		}
	}
}
