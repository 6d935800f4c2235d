using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DirectoryService.Admin
{
	/// <summary>
	/// Summary description for Signout.
	/// </summary>
	public class Signout : System.Web.UI.Page
	{

		#region Web Form Designer generated code

		/// <summary>
		/// UserInfo is set to "" rather than removed. Admin pages treat empty the same as missing.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Session["UserInfo"]="";
			// The relative URL resolves to Default.aspx in the Admin folder.
			Response.Redirect("Default.aspx");
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: The ASP.NET Web Form Designer requires this call.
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
