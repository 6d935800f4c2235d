namespace DirectoryService.Admin
{
	using System;
    using System.Data;
    using System.IO;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
	using System.Data.OleDb;

	/// <summary>
	///    	Admin section which calls the business logic for the 
	///		directory pages.
	///		(File Name:Directory.aspx).
	///		(Procedure Followed:OnInit,InitializeComponent).
	///		(Tables Used: subcatmast).
	/// 
	///    <para>
	///		Using this class we List the Categories and the
	///		SubDirectory for the particular Category, find the Next,Previous,Goto 
	///		pages in the SubDirectory and delete Subcategories. 
	///    </para>
	/// 	<para>
	///	         ClassName :DirectoryService.Admin.Directory
	///        </para>
	/// </summary>
	
	public class Directory : System.Web.UI.Page
	{
   		/// <summary>
		///		Defines the buttons in the pagination
		///      EX:  FirstPage,PreviousPage,NextPage,LastPage navigation and is a panel.
		/// </summary>		
		protected System.Web.UI.WebControls.ImageButton firstbutton;
		protected System.Web.UI.WebControls.ImageButton prevbutton;
		protected System.Web.UI.WebControls.ImageButton btnGoto;
		protected System.Web.UI.WebControls.Label lblcount;
		protected System.Web.UI.WebControls.ImageButton nextbutton;
		protected System.Web.UI.WebControls.ImageButton lastbutton;
		protected System.Web.UI.WebControls.Panel pnlpaging;			
		protected System.Web.UI.WebControls.Label lblPage;
		/// <summary>
		///		Defines the subcategory pagination buttons in subdirectory
		///      EX:  FirstPage,PreviousPage,NextPage,LastPage navigation and is a panel.
		/// </summary>		
		protected System.Web.UI.WebControls.ImageButton ImgSubFirstClick;
		protected System.Web.UI.WebControls.ImageButton ImgSubPrevClick;
		protected System.Web.UI.WebControls.ImageButton ImgSubNextClick;
		protected System.Web.UI.WebControls.ImageButton ImgSubLastClick;
		protected System.Web.UI.WebControls.TextBox txtSubGoTo;
		protected System.Web.UI.WebControls.ImageButton btnSubGoto;
		protected System.Web.UI.WebControls.Panel pnlSubPaging;			
		/// <summary>
		///		Grid for listing the directories.
		/// </summary>		
		protected System.Web.UI.WebControls.DataGrid dgLinks;
		protected System.Web.UI.WebControls.Panel pnlLinks;		
		/// <summary>
		///		Sub Grid for listing the sub directories.
		/// </summary>		
		protected System.Web.UI.WebControls.DataGrid dgsubDir;
		protected System.Web.UI.WebControls.Panel PnlSubListing;
		protected System.Web.UI.WebControls.Label lblSubCat;
		/// <summary>
		///		Defines the drpSubCategory for Listing Category Options.
		/// </summary>		
		protected System.Web.UI.WebControls.DropDownList drpSubCategory;
		/// <summary>
		///		Defines the btnSubCat for SubCategory purpose.
		/// </summary>		
		protected System.Web.UI.WebControls.ImageButton btnSubCat;
		/// <summary>
		///		Defines the bthSubmit for Adding Category purpose.
		/// </summary>		
		protected System.Web.UI.WebControls.ImageButton bthSubmit;
		/// <summary>
		///		Defines the bthSubmit1 for Preview Category purpose.
		/// </summary>		
		protected System.Web.UI.WebControls.ImageButton bthSubmit1;
		/// <summary>
		///		Defines the btnAddLink for Adding Links purpose.
		/// </summary>		
		protected System.Web.UI.WebControls.ImageButton btnAddLink;
		/// <summary>
		///		Defines the hdnCategoryCode for Category Code purpose and its HTML.
		/// </summary>		
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCategoryCode;
		/// <summary>
		///		Defines the hdnSubDeleteCode for SubCategory Delete Code purpose and its HTML.
		/// </summary>		
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnSubDeleteCode;
		/// <summary>
		///		Defines the hdnIndex for Handling Current Page Index purpose and its HTML.
		/// </summary>		
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnIndex;
    public string CatCode = string.Empty;

		/// <summary>
		///		Event Handler for Sub Category Page.
		///		This section Containes the procedures to be called on the event changes.
		///		Output:Returns the all the Subcategories based on Category Code.
		/// </summary>
		/// <param name="sender">Page_Load.</param>
		/// <param name="e">System.EventArgs</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Makes the response expire at once, so the browser fetches this admin page again
			// instead of showing a cached copy.
			Response.Expires =-1; 
			// A missing or empty UserInfo session value sends the request to Default.aspx. This
			// check runs on postbacks as well.
			if (Session["UserInfo"]!=null)
			{
				if (Session["UserInfo"].ToString()!=string.Empty)
				{										
					this.bthSubmit.Attributes.Add("onclick","return AddDirectory()");
					this.btnAddLink.Attributes.Add("onclick","return OpenAddLink()");
					this.btnSubCat.Attributes.Add("onClick","javascript:return fnGetRadioValue()");

					// CatCode is filled here on every request. Load runs before the click
					// handlers, so the pager handlers below see the same category. Without catCode
					// it stays empty and the subcategory grid is not bound.
					if (this.Request.QueryString["catCode"] !=null)
					{
						CatCode = Request.QueryString["catCode"]; 
						lblSubCat.Text = ListDirectoryInfo.GetCategoryName(CatCode);						
						BindSubGrid(CatCode);
					}							
					// The category grid is rebound on every request, postbacks included.
					BindGrid();
				}
				else
					Response.Redirect("Default.aspx");
			}
			else
				Response.Redirect("Default.aspx");	

		}//End Page Load
		

		/// <summary>
		/// 	This method implements the EventHandler  for Admin - Directory page . This section containes the 
		///		events handler of ItemCommand,ItemDataBound,Click and Load events for the 
		///     dgLinks grid and the buttons.
		///     Input:Null.Output:Null
		/// </summary>
		/// <param name="e">System.EventArgs</param>
		protected override void OnInit(EventArgs e)
		{
			// Handlers, Page_Load among them, are attached here during init, before the load phase
			// raises Load.
			InitializeComponent();
			base.OnInit(e);
		}
		

		private void InitializeComponent()
		{    
			this.dgLinks.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgLinks_ItemCommand);
			this.dgLinks.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.dgLinks_ItemDataBound);
			
			this.bthSubmit.Click += new System.Web.UI.ImageClickEventHandler(this.bthSubmit_Click);
			this.btnSubCat.Click += new System.Web.UI.ImageClickEventHandler(this.btnSubCat_Click);
			this.btnSubGoto.Click += new System.Web.UI.ImageClickEventHandler(this.btnSubGoto_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		
		
		/// <summary>
		/// Eventhandler for Sub directory page in the Prev Click event of the ImageButton.
		/// Handles the dgsubdir Grid bind logic.
		/// </summary>
		/// <param name="sender">ImageButton</param>
		/// <param name="e">System.Web.UI.ImageClickEventArgs</param>		
		public void sPagerPrevClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Keeps the index from going below zero.
			if(dgsubDir.CurrentPageIndex > 0)
			{				
				dgsubDir.CurrentPageIndex = dgsubDir.CurrentPageIndex - 1;
				BindSubGrid(CatCode);
			}
		}
		
		/// <summary>
		/// Eventhandler for Sub directory page in the Next Click event of the ImageButton.
		/// Handles the dgsubdir Grid bind logic.
		/// </summary>
		/// <param name="sender">ImageButton</param>
		/// <param name="e">System.Web.UI.ImageClickEventArgs</param>
		public void sPagerNextClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// PageCount is taken from the last bind, and PageCount - 1 is the last valid index.
			if(dgsubDir.CurrentPageIndex < dgsubDir.PageCount - 1)
			{
				dgsubDir.CurrentPageIndex = dgsubDir.CurrentPageIndex + 1;
				BindSubGrid(CatCode);
			}
		}

		/// <summary>
		/// Eventhandler for Sub directory page in the First Click event of the ImageButton.
		/// Handles the dgsubdir Grid bind logic.
		/// </summary>
		/// <param name="sender">ImageButton</param>
		/// <param name="e">System.Web.UI.ImageClickEventArgs</param>
		public void sPagerFirstClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// PageCount is zero when nothing is bound, so there is no first page to go to.
			if(dgsubDir.PageCount > 0)
			{
				dgsubDir.CurrentPageIndex = 0;
				BindSubGrid(CatCode);
			}
		}

		/// <summary>
		/// Eventhandler for Sub directory page in the Last Click event of the ImageButton.
		/// Handles the dgsubdir Grid bind logic.
		/// </summary>
		/// <param name="sender">ImageButton</param>
		/// <param name="e">System.Web.UI.ImageClickEventArgs</param>
		public void sPagerLastClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if(dgsubDir.PageCount > 0)
			{
				dgsubDir.CurrentPageIndex = dgsubDir.PageCount - 1;
				BindSubGrid(CatCode);
			}
		}	

		/// <summary>
		/// Eventhandler for Go To Click in the Sub directory page of the ImageButton.
		/// Handles the dgsubdir Grid bind logic.
		/// </summary>
		/// <param name="sender">ImageButton</param>
		/// <param name="e">System.Web.UI.ImageClickEventArgs</param>
		private void btnSubGoto_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			try
			{
				// The box holds a one-based page number, so "3" becomes index 2. Empty or
				// non-numeric text throws, and the catch below shows the same alert.
				int iTargetpage = System.Convert.ToInt32(this.txtSubGoTo.Text) - 1;
			
				// An index equal to PageCount is one past the end. With 4 pages, an entry of "5"
				// gives 4 and is refused.
				if(iTargetpage >= dgsubDir.PageCount)
				{
					string strscript="<script>alert('Invalid page number');</script>";
					// Both alerts use the key "nothing", so at most one of them is registered per
					// request.
					RegisterClientScriptBlock("nothing",strscript);
					return;
				}
				else
				{
					dgsubDir.CurrentPageIndex = iTargetpage;
					BindSubGrid(CatCode);
				}
			}
			catch(System.Exception)
			{
				string strscript="<script>alert('Invalid page number');</script>";
				RegisterClientScriptBlock("nothing",strscript);
			}
		}

		/// <summary>
		/// 	This Method Binds the Grid with View of the Display of Links.Used in Admin
		///     directory page for the Binding Grid purpose.
		///     Input:Category code.Output:Binds the dgSubDir Grid and shows the count
		///     
		/// </summary>
		/// <param name="catcode">Category code whose subcategories are listed</param>
		public void BindSubGrid(string catcode)
		{
			// The page size must be set before DataBind so that PageCount and the shown slice use
			// five rows. For example, 12 rows give 3 pages.
			dgsubDir.PageSize = 5;
			DataSet ds = ListDirectoryInfo.GetSubDirectory(catcode);
			dgsubDir.DataSource = ds ; 
			dgsubDir.DataBind();					
			// Only the first table of the returned set is counted.
			int	iRowscount = ds.Tables[0].Rows.Count;
			if (iRowscount > 0)
			{
				PnlSubListing.Visible =true;
				dgsubDir.Visible =true;
				// Shows a one-based page over the total, e.g. "2/3".
				lblPage.Text = dgsubDir.CurrentPageIndex + 1 + "/" + dgsubDir.PageCount;
			}
			else
			{
				this.Page.RegisterClientScriptBlock("NoRec","<script>alert('No Record Found')</script>");
				PnlSubListing.Visible =false;
			}
		}
			

		/// <summary>
		/// 	Click handler of the add directory button. Does nothing on the server.
		/// </summary>
		/// <param name="sender">ImageButton</param>
		/// <param name="e">System.Web.UI.ImageClickEventArgs</param>
		private void bthSubmit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
		}

		private void btnSubCat_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{		
			// The button's onClick returns fnGetRadioValue(), so this postback happens only when
			// that script returns true.
			string strCat= hdnSubDeleteCode.Value;
			
			OleDbConnection Con=new OleDbConnection(clsGetString.GetConString());
			Con.Open();			
			// OleDb binds the ? markers by position. The parameter name is only a label.
			string sqlStr="Delete from subcatmast where subcatcode=?";
			OleDbCommand cmd=new OleDbCommand(sqlStr,Con);
			cmd.Parameters.Add(new OleDbParameter("@subcatcode",strCat));
			// The connection is closed even when the delete throws. In that case the redirect
			// below is skipped.
			try
			{
				cmd.ExecuteNonQuery();
			}
			finally
			{
				Con.Close();
			}
			// Redirects without a query string, so the reloaded page shows no subcategory panel.
			Response.Redirect("Directory.aspx");
		}
		
		#region Grid Item Created And Grid Item DataBound Event Handler
		

		private void dgLinks_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Only data rows get the client-side OpenDelete check on their third cell. Header and
			// footer rows are skipped.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
				e.Item.Cells[2].Attributes.Add("OnClick","javascript:return OpenDelete();");
		}
		#endregion

		#region Grid Item Command Event Handler
		private void dgLinks_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The header row has no hidden code field to read.
			if(e.Item.ItemType == ListItemType.Header)	return;

			// Cell 1 of every data row must hold the hidden control hdncatcodeval, or the cast
			// throws.
			string strCatcode = ((HtmlInputHidden)e.Item.Cells[1].FindControl("hdncatcodeval")).Value ;
						
			// Any other command still falls through to the redirect.
			if(e.CommandName == "Delete2")
				Update.DeleteCategory(strCatcode);

			Response.Redirect("Directory.aspx");
		}
		#endregion

		#region Bind Grid
		/// <summary>
		/// 	This Method Binds the Grid of the Category with View ,Go Link Buttons.Used in Admin
		///     directory page for the Binding Grid purpose.
		///     Input:Null.Output:Binds the dgLinks Grid
		///     
		/// </summary>
		public void BindGrid()
		{
			DataSet ds = ListDirectoryInfo.GetDirectory();

		
			DataTable dtDataSource = ds.Tables[0];
			// Only the table is used after this point.
			ds.Dispose();
			string strtemp = string.Empty;
			for (int i=0;i<dtDataSource.Rows.Count;i++)
			{
				// An empty first column is shown as "0".
				if (dtDataSource.Rows[i][0].ToString()==string.Empty)
				{
					dtDataSource.Rows[i][0] = "0"; 
				}
				
				// Only consecutive repeats of column 1 are dropped, so this relies on the rows
				// being ordered by that column. A, A, B, A keeps rows 1, 3 and 4. strtemp starts
				// empty, so a first row whose column 1 is empty is dropped too.
				if (dtDataSource.Rows[i][1].ToString()!=strtemp)
				{
					strtemp = dtDataSource.Rows[i][1].ToString();
				}
				else
				{
					// For an unchanged row, Delete only marks it, so the loop index and Rows.Count
					// stay valid. The grid binds through the table's default view, which leaves
					// marked rows out.
					dtDataSource.Rows[i].Delete();
				}
			}
			dgLinks.DataSource = dtDataSource; 
		
			dgLinks.DataBind();

		}//End BindGrid
	
		#endregion
	}//End Main
}//End Names
