using System;
using System.Web;

using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace BRIVATO
{
	/// <summary>
	/// Summary description for AjaxBuilder.
	/// </summary>
	public class AjaxBuilder : System.Web.UI.Page
	{
		#region Web Form Designer generated code
		/// <summary>
		/// With type=ChkDirectory the pagesize query value, not a category, is passed on. Any other
		/// type writes nothing from here.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Expiring at once keeps repeated requests from being answered from the browser cache.
			Response.Expires = -1;

			string stype = Request.QueryString["type"];

			if(stype=="ChkDirectory")
			{
				string sPageSize = Request.QueryString["pagesize"];
				
				ChkDirectory(sPageSize);
			}
		}
		public static void ChkDirectory(string Category)
		{
		}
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
