/*
 * Lets a user with a non-empty UserInfo session value view and change five site settings, which
 * are stored as keyname/keyvalue rows in the submaster table. Page_Load sends anyone else back to
 * Default.aspx. On the first request it fills the boxes from a '^'-joined settings string. A
 * submit click runs UpdateSettings, which writes each posted box back to its key through one
 * reused parameterised command. GetSettings builds the same '^'-joined layout: domain, title,
 * description, keywords, email.
 */
using System;
using System.Web;
using System.Data.OleDb;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DirectoryService.Admin
{
	/// <summary>
	/// Summary description for Settings.
	/// </summary>
	public class Settings : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtDomain;
		protected System.Web.UI.WebControls.ImageButton submit;
		protected System.Web.UI.WebControls.TextBox txtTitle;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.TextBox txtKeywords;
		protected System.Web.UI.WebControls.TextBox txtEmail;

		#region Web Form Designer generated code

		private void Page_Load(object sender, System.EventArgs e)
		{
			txtDomain.Attributes.Add("onblur", "checkURL(this);");

			txtEmail.Attributes.Add("onblur", "checkemail(this);");
			Response.Expires = -1; 
			// Signing out stores an empty string rather than removing the value, so both the null
			// case and the empty case redirect.
			if (Session["UserInfo"] != null)
			{
				if(Session["UserInfo"].ToString() != string.Empty)
				{
					string[] arr;
					string strinfo = string.Empty;
					// Filling the boxes only on the first request keeps posted edits from being
					// overwritten before submit_Click reads them.
					if (!(IsPostBack))
					{
						strinfo = objcls.GetSettings();
						// The split expects at least five parts in the order domain, title,
						// description, keywords, email. Fewer parts make arr[4] throw
						// IndexOutOfRangeException, and a value containing '^' shifts every later
						// field. For "a^b^c^d^e", txtDomain gets "a" and txtEmail gets "e".
						arr = strinfo.Split('^');
						txtDomain.Text = arr[0];
						txtTitle.Text = arr[1];
						txtDescription.Text = arr[2];
						txtKeywords.Text = arr[3];
						txtEmail.Text = arr[4];
					}
					submit.Attributes.Add("onclick", "return fnValidate();");
				}
				else
					Response.Redirect("Default.aspx");
			}
			else
				Response.Redirect("Default.aspx");
		}
		public string strScript = "";
		ListDirectoryInfo objcls = new ListDirectoryInfo();

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.submit.Click += new System.Web.UI.ImageClickEventHandler(this.submit_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			UpdateSettings();
		}
		public void UpdateSettings()
		{
			bool blnexecute = false;
			string strUpdate = string.Empty;
			string strdomain = string.Empty;
			string strtitle = string.Empty;
			string strdesc = string.Empty;
			string strkeywords = string.Empty;
			string stremail = string.Empty;

			OleDbConnection conn = new OleDbConnection(clsGetString.GetConString());
			OleDbCommand Comnd = new OleDbCommand();
			try
			{
				// Values are read by posted field name, which has to match the text box IDs; a
				// field missing from the post makes ToString throw.
				strdomain = Request.Form["txtDomain"].ToString().Trim();
				// OleDb binds '?' placeholders by position, not by the @keyvalue name, so each
				// statement needs exactly one parameter. Clearing the collection first stops the
				// previous value from being bound.
				strUpdate = "update submaster set keyvalue=? where keyname='CrawlURLVal'";
				conn.Open();
				Comnd.Connection = conn;
				Comnd.CommandText = strUpdate;
				Comnd.Parameters.Clear();
				Comnd.Parameters.AddWithValue("@keyvalue", strdomain);
				Comnd.ExecuteNonQuery();
				strtitle = Request.Form["txtTitle"].ToString().Trim();
				strUpdate = "update submaster set keyvalue=? where keyname='Title'";
				Comnd.CommandText = strUpdate;
				Comnd.Parameters.Clear();
				Comnd.Parameters.AddWithValue("@keyvalue", strtitle);
				Comnd.ExecuteNonQuery();
				strdesc = Request.Form["txtDescription"].ToString().Trim();
				strUpdate = "update submaster set keyvalue=? where keyname='Description'";
				Comnd.CommandText = strUpdate;
				Comnd.Parameters.Clear();
				Comnd.Parameters.AddWithValue("@keyvalue", strdesc);
				Comnd.ExecuteNonQuery();
				strkeywords = Request.Form["txtKeywords"].ToString().Trim();
				strUpdate = "update submaster set keyvalue=? where keyname='Keywords'";
				Comnd.CommandText = strUpdate;
				Comnd.Parameters.Clear();
				Comnd.Parameters.AddWithValue("@keyvalue", strkeywords);
				Comnd.ExecuteNonQuery();
				stremail = Request.Form["txtEmail"].ToString().Trim();
				strUpdate = "update submaster set keyvalue=? where keyname='Email'";
				Comnd.CommandText = strUpdate;
				Comnd.Parameters.Clear();
				Comnd.Parameters.AddWithValue("@keyvalue", stremail);
				Comnd.ExecuteNonQuery();
				// This flag is set only after all five updates have run. No transaction wraps
				// them, so a failure partway through leaves the earlier keys already changed.
				blnexecute = true;
			}
			
			catch(Exception Ex)
			{
				throw Ex;
			}
			finally
			{
				// This runs on success and on rethrow alike, so the connection is closed either
				// way.
				conn.Close();
			}
			if (blnexecute)
				this.Page.RegisterClientScriptBlock("script","<script>alert('Information Saved Successfully');</script>");
			
		}
		public string GetSettings()
		{
			string strdomain = string.Empty;
			string strtitle = string.Empty;
			string strdesc = string.Empty;
			string strkeywords = string.Empty;
			string stremail = string.Empty;
			string strinfo = string.Empty;
			OleDbConnection conn = new OleDbConnection(clsGetString.GetConString());
			conn.Open();
			string strSQL="Select keyname,keyvalue from submaster";
			OleDbCommand objCommand=new OleDbCommand(strSQL,conn);
			OleDbDataReader objReader=objCommand.ExecuteReader();
				
			// Rows are matched on keyname and unknown keys are ignored. A missing key leaves its
			// part empty, and if a key appears twice the last row read wins.
			while(objReader.Read())
			{
				if(objReader["keyname"].ToString()=="CrawlURLVal")
					strdomain=objReader["keyvalue"].ToString();
				else if(objReader["keyname"].ToString()=="Title")
					strtitle=objReader["keyvalue"].ToString();
				else if(objReader["keyname"].ToString()=="Description")
					strdesc=objReader["keyvalue"].ToString();
				else if(objReader["keyname"].ToString()=="Keywords")
					strkeywords=objReader["keyvalue"].ToString();
				else if(objReader["keyname"].ToString()=="Email")
					stremail=objReader["keyvalue"].ToString();
			}
			objReader.Close();
			conn.Close();
			// Empty parts keep their separators, so "site^^desc^kw^" comes back when title and
			// email are missing, and the string still splits into five parts.
			strinfo=strdomain+"^"+strtitle+"^"+strdesc+"^"+strkeywords+"^"+stremail;
			return strinfo;
		}
	}
}
