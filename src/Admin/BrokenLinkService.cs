/*
 * Web service used by admin pages to check reciprocal links and delete subcategories, with both
 * web methods refusing callers whose session lacks a non-empty UserInfo. GetURLStatus calls
 * GetUrlStatusNew, which uses GetURLvalues to read a subcategory's reciprocal link together with a
 * site-wide crawl value, joined by '^'. It downloads the reciprocal page and reports "Pass" when
 * the crawl value appears in it, and "Fail" or "TimeOut" otherwise. DeleteSubDir removes a
 * comma-separated list of subcategory codes inside one transaction.
 */
namespace DirectoryService.Admin
{
	using System;
	using System.Web;
	using System.Web.Services;
	using System.Net;
	using System.IO;
	
	/// <summary>
	/// Summary description for BrokenLinkService.
	/// </summary>
	public class BrokenLinkService : System.Web.Services.WebService
	{
		public BrokenLinkService()
		{
			//CODEGEN: This call is required by the ASP.NET Web Services Designer
			InitializeComponent();
		}

		#region Component Designer generated code
		
		//Required by the Web Services Designer 
		private System.ComponentModel.IContainer components = null;
				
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
				components.Dispose();
			base.Dispose(disposing);		
		}
		
		#endregion
		[WebMethod(EnableSession=true)]
		public void  GetURLStatus(string strCode)
		{
			// An unauthenticated call gets status 403 and an empty body, without any database or
			// network work.
			if(Session["UserInfo"]==null || Session["UserInfo"].ToString()==string.Empty)
			{
				HttpContext.Current.Response.StatusCode = 403;	// not logged in as admin
				return;
			}
			HttpContext.Current.Response.Write(GetUrlStatusNew(strCode));
		}
		/// <summary>
		/// Returns an empty string when either stored value is missing, and "TimeOut" for any
		/// exception during the request or read; HttpWebRequest throws for error status codes, so
		/// those count as "TimeOut" too.
		/// </summary>
		public string GetUrlStatusNew(string strCode)
		{
			string strvalue = string.Empty;
			string rLink = string.Empty;
			string strURLValue =string.Empty;
			string strCrawlURL =string.Empty;

			strURLValue=GetURLvalues(strCode);
			string[] strVal;
			if(strURLValue !="")
			{
				// Index 0 is the reciprocal link and index 1 the crawl value, in the order
				// GetURLvalues joins them.
				strVal = strURLValue.Split('^');
				rLink   = strVal[0];
				strCrawlURL  = strVal[1];
			}
			else
			{
				rLink ="";
				strCrawlURL ="";
			}
			if(rLink !="")
			{
				try
				{
					HttpWebRequest httReq = (HttpWebRequest)HttpWebRequest.Create(rLink);
					// Timeout is in milliseconds, so 30000 allows 30 seconds.
					httReq.Timeout = 30000;
					HttpWebResponse httResp =(HttpWebResponse)httReq.GetResponse();
					StreamReader sr = new StreamReader(httResp.GetResponseStream());
					string semiContent = string.Empty;
					try
					{
						semiContent = sr.ReadToEnd();
					}
					finally
					{
						// The finally block closes the response even if reading the body throws.
						httResp.Close();
						sr.Close();
					}
					// Both sides are lowercased, so the match ignores case: a page containing
					// "MySite" passes for a crawl value of "mysite".
					semiContent = semiContent.ToLower();
					if(strCrawlURL !="")
					{
						if(semiContent.IndexOf(strCrawlURL.ToLower())>=0)
						{
							strvalue = "Pass";
						}
						else
						{
							strvalue = "Fail";
						}
					}
					else
					{
						strvalue = "Fail";
					}
				}
				catch(Exception)
				{
					strvalue = "TimeOut";
				}
			}
			return strvalue;
		}

		/// <summary>
		/// Returns "R^C" for reciprocal link R and crawl value C, or an empty string if either is
		/// empty; when several rows match, the last row read wins.
		/// </summary>
		public string GetURLvalues(string subCatcode)
		{
			string rlVal = string.Empty;
			string clVal = string.Empty;
			string strUrlval=string.Empty;
			System.Data.OleDb.OleDbConnection Edconnection = new System.Data.OleDb.OleDbConnection(clsGetString.GetConString() );
			Edconnection.Open();
			string strselect= "Select reciprocallink from subcatmast where subcatCode=?";
			System.Data.OleDb.OleDbCommand Edcommand = new System.Data.OleDb.OleDbCommand ( strselect,Edconnection);
			// A null code is sent as an empty string, so normally no row matches and the method
			// returns an empty string.
			Edcommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@subCatCode", subCatcode == null ? string.Empty : subCatcode));
			System.Data.OleDb.OleDbDataReader Eddr = Edcommand.ExecuteReader();
			while (Eddr.Read())
			{
				rlVal = Eddr["reciprocallink"].ToString() ;
			}
			Eddr.Close();
			
			string strSel = "Select keyvalue from submaster where keyname='CrawlURLVal'";
			System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand ( strSel,Edconnection);
			System.Data.OleDb.OleDbDataReader cmdDR = cmd.ExecuteReader();
			while (cmdDR.Read())
			{
				clVal = cmdDR["keyvalue"].ToString() ;
				clVal=clVal.ToLower();
			}
			cmdDR.Close();
			Edconnection.Close();

			if(rlVal !="" && clVal !="")
				strUrlval =rlVal +"^"+ clVal;
			else
				strUrlval ="";
			return strUrlval;
		}
		/// <summary>
		/// Deletion result is written as "Deleted" only after the commit succeeds; a failure rolls
		/// back and rethrows, so nothing is written.
		/// </summary>
		[WebMethod(EnableSession=true)]
		public void DeleteSubDir(string strCode)
		{
			if(Session["UserInfo"]==null || Session["UserInfo"].ToString()==string.Empty)
			{
				HttpContext.Current.Response.StatusCode = 403;	// not logged in as admin
				return;
			}
			string strSQL=string.Empty;
			System.Data.OleDb.OleDbConnection dbConn = new System.Data.OleDb.OleDbConnection(clsGetString.GetConString() );
			dbConn.Open();
			System.Data.OleDb.OleDbTransaction dbTrans = dbConn.BeginTransaction();
			
			try
			{
				string strText =string.Empty;
				// For "A,B,C" this builds "in(?,?,?)". An empty string still yields one
				// placeholder bound to an empty value. A null strCode throws inside the try, so it
				// is rolled back and rethrown.
				string[] codes = strCode.Split(',');
				for(int i=0; i<codes.Length; i++)
				{
					if(i > 0)
						strText += ",";
					strText += "?";
				}
				strSQL="Delete FROM SubCatMast where SubCatCode in(" + strText + ")";
				System.Data.OleDb.OleDbCommand dbCmd = new System.Data.OleDb.OleDbCommand(strSQL,dbConn,dbTrans);
				// OleDb binds "?" placeholders by position, not by name, so the parameters must be
				// added in the same order as the codes.
				for(int i=0; i<codes.Length; i++)
					dbCmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("@code" + i, codes[i]));
				dbCmd.ExecuteNonQuery();
				dbTrans.Commit();
			}
			catch(System.Exception Err)
			{
				dbTrans.Rollback();
				throw Err;
			}
			finally
			{
				// The finally block closes the connection on both success and failure, after the
				// commit or rollback has run.
				dbConn.Close(); //Close The Connection
				dbConn.Dispose(); //Dispose Object
			}
			HttpContext.Current.Response.Write("Deleted");
		}
	}
}
