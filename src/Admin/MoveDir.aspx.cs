namespace DirectoryService.Admin
{
	using System;
    using System.Data;
    using System.IO;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
	using System.Data.OleDb;

	

	/// <summary>
	///    	Admin section which calls the business logic for moving 
	///		subcategories.
	///		(File Name:MoveDir.aspx).
	///		(Procedure Followed:OnInit,InitializeComponent,Page_Load,btnSubGoto_Click).
	/// 
	///    <para>
	///		Using this class we Move the 
	///		Subcategories from one category to another.
	///    </para>
	/// 	<para>
	///	         ClassName :DirectoryService.Admin.MoveDirectory
	///        </para>
	/// </summary>
	public class MoveDirectory : System.Web.UI.Page
	{
		private string subcatcode = string.Empty ;

		/// <summary>
		///		Defines the dgsubDir for Listing the Category and Subcategories purpose.
		/// </summary>		
		protected System.Web.UI.WebControls.DataGrid dgsubDir;
		protected System.Web.UI.WebControls.Panel PnlSubListing;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMoveCatCode;
		protected System.Web.UI.WebControls.ImageButton btnSubGoto;


		/// <summary>
		///		Event Handler for MoveDir Page.
		///		This section Containes the procedures to be called on the event changes.
		///		Output:Returns the Subcategories and Catgegories.
		/// </summary>
		/// <param name="sender">Page_Load.</param>
		/// <param name="e">System.EventArgs</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect ends the request, so the rest of Page_Load runs only for a
			// logged-in user.
			Response.Expires =-1; 
			if (Session["UserInfo"]!=null)
			{
				if (Session["UserInfo"].ToString()!=string.Empty)
				{									
					
				}
				else
					Response.Redirect("Default.aspx");
			}
			else
				Response.Redirect("Default.aspx");		

			// Read on every request. The click handler runs after Load and uses this value.
			if (this.Request.QueryString["SubCatCode"] !=null)
				subcatcode = Request.QueryString["SubCatCode"];

			
			// The move posts back only when fnGetRadioValue() returns true.
			this.btnSubGoto.Attributes.Add("onClick","javascript:return fnGetRadioValue()");
			BindGrid();			
		}//End Page Load

		/// <summary>
		/// 	This method implements the EventHandler  for Admin - MoveDir page . This section containes the 
		///		events handler of Click and Load events.
		///     Input:Null.Output:Null
		/// </summary>
		/// <param name="e">System.EventArgs</param>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		

		private void InitializeComponent()
		{    
			this.btnSubGoto.Click += new System.Web.UI.ImageClickEventHandler(this.btnSubGoto_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		
		/// <summary>
		/// 	This Method is used to move the subcategory to the chosen category,
		///		then refreshes the opener window and closes this one.
		///     Input:Null.Output:Updated Subcategory.
		///     
		/// </summary>
		/// <param name="sender">Button</param>
		/// <param name="e">System.Web.UI.ImageClickEventArgs</param>
		private void btnSubGoto_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// The target category code is passed first and the subcategory code second.
			Update.MoveCategory(this.hdnMoveCatCode.Value,subcatcode);				
			// Reloads the opener window with Directory.aspx and closes this popup. This needs the
			// page to have been opened by another window.
			string strScript="<script>window.opener.location.href='Directory.aspx';window.close();</script>";
			RegisterClientScriptBlock("nothing",strScript);
		}

		/// <summary>
		/// 	This Method Binds the Grid with View of the Display of Link category.Used in Admin
		///     move directory page for the Binding Grid purpose.
		///     Input:Null.Output:Binds the Category Type
		///     
		/// </summary>
		public void BindGrid()
		{
			// The category grid is rebuilt on every request, postbacks included.
			DataSet ds = ListDirectoryInfo.AdminGetDirectory();
			dgsubDir.DataSource = ds ; 
			dgsubDir.DataBind();
		}
		
	}//End Main
}//End Names
