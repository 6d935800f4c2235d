/*
 * Admin page that loads an existing top-level directory's name and description for editing, or
 * starts blank for a new one, and saves the form on click. On every request Page_Load checks the
 * session first and sends anyone without a non-empty UserInfo back to Default.aspx. When the
 * CatCode query value is present and not "New", Page_Load fills the text boxes from
 * GetRootCategoryDetails. The click handler then either inserts or updates, depending on catcode.
 * Afterwards it emits script that reloads the opener's Directory.aspx and closes the popup, or
 * shows an alert if the save failed.
 */
namespace DirectoryService.Admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
		
	/// <summary>
	///		Summary description for AddDirectory_aspx.
	/// </summary>
	public class AddDirectory_aspx : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.ImageButton btnAddDirectory;
		protected System.Web.UI.WebControls.TextBox txtDirectory;
		protected System.Web.UI.WebControls.TextBox txtDirDes;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCatCode;
		/// <summary>
		/// Page_Load sets this from the query string on every request, postbacks included, and runs
		/// before the click handler, so btnAddDirectory_Click sees the same code; an empty value
		/// selects the insert path.
		/// </summary>
		string catcode =string.Empty;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// An expiry of -1 marks the response as already expired, so the browser refetches the
			// page rather than showing a cached copy.
			Response.Expires = -1;
			txtDirDes.Attributes.Add("onblur","SplChars(this);");
			if(Session["UserInfo"]!=null)
			{
				if(Session["UserInfo"].ToString()!=string.Empty)
				{
					if(Request.QueryString["CatCode"]!=null && Request.QueryString["CatCode"] !="New" )
					{
						catcode = Request.QueryString["CatCode"];
						hdnCatCode.Value  = Request.QueryString["CatCode"];
						System.Data.OleDb.OleDbDataReader dr = ListDirectoryInfo.GetRootCategoryDetails(catcode);
						// If several rows come back, the values of the last row are the ones left
						// in the text boxes.
						while(dr.Read())
						{
							if(dr["RootLinkText"]!=null) 
								txtDirectory.Text = dr["RootLinkText"].ToString();
							if(dr["description"]!=null) 
								txtDirDes.Text = dr["description"].ToString();
						}
						dr.Close();
					}
				}
				else
					Response.Redirect("Default.aspx");
			}
			else
				Response.Redirect("Default.aspx");
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnAddDirectory.Click += new System.Web.UI.ImageClickEventHandler(this.btnAddDirectory_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnAddDirectory_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			//Assign Values to Properties			
			HttpContext objcontext = new HttpContext(Request,Response);
			bool flag;
			if(catcode=="")
			{
				flag = SaveAddLinks.SaveDirectory(objcontext);
			}
			else
			{
				flag = Update.UpdateDirectory(objcontext,catcode);
			}
			//End of Update
			string strScript = "<script>window.opener.location.href='Directory.aspx';window.close();</script>";
			// A false result from either SaveDirectory or UpdateDirectory replaces the
			// close-and-refresh script with an alert, so the popup stays open.
			if(!flag)
				strScript = "<script>alert('Directory not saved.');</script>";
			RegisterClientScriptBlock( "nothing", strScript );
		}
	}
}
