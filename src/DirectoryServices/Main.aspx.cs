/*
 * Serves the directory's main page. OnInit calls InitializeComponent, which attaches Page_Load to
 * the Load event. Page_Load then marks every response as already expired, so the browser asks for
 * the page again instead of showing a cached copy. The page framework fills the declared fields,
 * such as the grid, paging buttons, search box and hidden inputs, from the markup controls with
 * matching IDs.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace DirectoryServices
{
	/// <summary>
	/// Class that controls main page - entry point.
	/// </summary>
	/// 
	public partial class Main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgLinks;
		protected System.Web.UI.WebControls.Panel pnlLinks;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnSubcatCode;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCategory;
		protected System.Web.UI.WebControls.TextBox txtSearch;
		protected System.Web.UI.WebControls.ImageButton btnSearchGo;
		protected System.Web.UI.WebControls.Panel pnlDirectory;
		protected System.Web.UI.WebControls.ImageButton firstbutton;
		protected System.Web.UI.WebControls.ImageButton prevbutton;
		protected System.Web.UI.WebControls.TextBox txtGoTo;
		protected System.Web.UI.WebControls.ImageButton btnGoto;
		protected System.Web.UI.WebControls.Label lblcount;
		protected System.Web.UI.WebControls.ImageButton nextbutton;
		protected System.Web.UI.WebControls.ImageButton lastbutton;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnIndex;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The value is in minutes, so -1 puts the expiry before the current time and the page
			// counts as stale at once.
			Response.Expires=-1;
			
		}
		public void GenerateTable(  )
		{		
						
		}		
		public void BindGrid(string catcode)
		{
			
		}
		
		#region Portal Version 5.0
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			
			// This attaches the Load handler during Init, before the Load event is raised.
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
		#endregion Web Form Designer generated code
		
		private void btnSearchGo_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
		
		}
		#endregion Portal Version 5.0
        
	}
}
