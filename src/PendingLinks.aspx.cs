using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;


namespace DirectoryService
{
	/// <summary>
	/// 	PROGRAMM FOR APPROVING THE LINKS [ USED ADMIN SECTION ].It Maintains PENDING LINKS.
	///		
	///		Function Name				:PendingLinks
	///		Function Type				:Page Class
	///		Called From					:NULL.
	///		Return Type					:None.
	///		Parameters					:None.
	///		Aim							:To approve the links that are submitted by the customers (i.e.,Pending Links)
	///
	/// <para>
	///         ClassName :DirectoryService.PendingLinks
	///        </para>
	/// </summary>
	public class PendingLinks : System.Web.UI.Page
	{
		/// <summary>
		///		Defines the prevbutton for paging purpose .
		/// </summary>		
		protected System.Web.UI.WebControls.ImageButton prevbutton;

		/// <summary>
		///		Defines the nextbutton for paging purpose .
		/// </summary>		
		protected System.Web.UI.WebControls.ImageButton nextbutton;

		/// <summary>
		///		Defines the lastbutton for paging purpose .
		/// </summary>		
		protected System.Web.UI.WebControls.ImageButton lastbutton;

		/// <summary>
		///		Defines the txtGoTo for paging purpose .
		/// </summary>		
		protected System.Web.UI.WebControls.TextBox txtGoTo;

		/// <summary>
		///		Defines the btnGoto for paging purpose .
		/// </summary>		
		protected System.Web.UI.WebControls.ImageButton btnGoto;

		/// <summary>
		///		Defines the MYPNL2 for paging purpose .
		/// </summary>		
		protected System.Web.UI.WebControls.Panel MYPNL2;

		/// <summary>
		///		Defines the pendinggrid to output the Pending Links .
		/// </summary>		
		protected System.Web.UI.WebControls.DataGrid pendinggrid;

		/// <summary>
		///		Defines the hdnIndex for paging purpose.
		/// </summary>		
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnIndex;

		/// <summary>
		///		Defines the lblcount for displaying pages.
		/// </summary>		
		protected System.Web.UI.WebControls.Label lblcount;

		/// <summary>
		///		Defines the firstbutton for paging purpose .
		/// </summary>		
		protected System.Web.UI.WebControls.ImageButton firstbutton;

		/// <summary>
		///		Event Handler for PendingLinks Page.
		///		This section Containes the procedures to be called on the event changes.
		/// </summary>
		/// <param name="sender">Page_Load.</param>
		/// <param name="e">System.EventArgs</param>
		private void Page_Load(object sender, System.EventArgs e)
		{		
			// Makes the response expire at once, so the pending list is fetched again instead of
			// being shown from cache.
			Response.Expires =-1; 
			if (Session["UserInfo"]!=null)
			{
				if (Session["UserInfo"].ToString()!=string.Empty)
				{
					// Binds on every request for a logged-in user, postbacks included. Page
					// handlers that run later bind again with the new index.
					BindData();
				}
				else
					Response.Redirect("Default.aspx");
			}
			else
				Response.Redirect("Default.aspx");
		}

		/// <summary>
		/// 	This Method is responsible for paging control in the dgPendingLinks
		///		Grid.Prev button is clicked in the Paging navigation.
		///      Input:Null.Output:Page Navigation
		/// </summary>
		/// <param name="e">System.Web.UI.ImageClicedEventArgs</param>
		/// <returns></returns>
		public void PagerPrevClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Keeps the index from going below zero.
			if(pendinggrid.CurrentPageIndex > 0)
			{				
				pendinggrid.CurrentPageIndex = pendinggrid.CurrentPageIndex - 1;	
				BindData();
			}
		}


		/// <summary>
		/// 	This Method is  responsible for paging control in the dgPendingLinks
		///		Grid.Next button is clicked in the Paging navigation.
		///      Input:Null.Output:Page Navigation
		/// </summary>
		/// <param name="sender">ImageButton</param>
		/// <param name="e">System.Web.UI.ImageClicedEventArgs</param>
		/// <returns></returns>
		public void PagerNextClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// PageCount comes from the bind in Page_Load. PageCount - 1 is the last valid index.
			if(pendinggrid.CurrentPageIndex < pendinggrid.PageCount - 1)
			{
				pendinggrid.CurrentPageIndex = pendinggrid.CurrentPageIndex + 1;
				BindData();
				
			}
		}//END PagerNextClick

		/// <summary>
		/// 	This Method is responsible for paging control in the dgPendingLinks
		///		Grid.First button is clicked in the Paging navigation.
		///      Input:Null.Output:Page Navigation
		/// </summary>
		/// <param name="sender">ImageButton</param>
		/// <param name="e">System.Web.UI.ImageClickEventArgs</param>
		/// <returns></returns>
		public void PagerFirstClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// PageCount is zero when no rows are bound.
			if(pendinggrid.PageCount > 0)
			{
				pendinggrid.CurrentPageIndex = 0;				
				BindData();
			}
		}//END PagerFirstClick
		
		/// <summary>
		/// 	This Method is responsible for paging control in the dgPendingLinks
		///		Grid.Last button is clicked in the Paging navigation.
		///      Input:Null.Output:Page Navigation
		/// </summary>
		/// <param name="sender">ImageButton</param>
		/// <param name="e">System.Web.UI.ImageClickEventArgs</param>
		/// <returns></returns>
		public void PagerLastClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if(pendinggrid.PageCount > 0)
			{
				pendinggrid.CurrentPageIndex = pendinggrid.PageCount - 1;
				BindData();
			}
		
		}


		/// <summary>
		/// 	This Method is used to navigate a specific page in the  dgPendingLinks
		///		Grid based on the Page as a input.
		///      Input:A Page Number.Output:Page Navigation for Pending Links
		/// </summary>
		/// <param name="sender">ImageButton</param>
		/// <param name="e">System.Web.UI.ImageClickEventArgs</param>
		/// <returns></returns>
		private void btnGoto_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			try
			{
				// The box holds a one-based page number, so "2" becomes index 1. Empty or
				// non-numeric text throws into the catch below.
				int iTargetpage = System.Convert.ToInt32(this.txtGoTo.Text) - 1;
			
				// With 3 pages, "4" gives index 3, one past the end, and is refused.
				if(iTargetpage >= pendinggrid.PageCount)
				{
					string strscript="<script>alert('Invalid page number');</script>";
					// Both alerts share the key "nothing", so only one is registered per request.
					RegisterClientScriptBlock("nothing",strscript);
					return;
				}
				else
				{
					pendinggrid.CurrentPageIndex = iTargetpage;
					BindData();
				}
			}
			catch(System.Exception)
			{
				string strscript="<script>alert('Invalid page number');</script>";
				RegisterClientScriptBlock("nothing",strscript);
			}
		}//End btnGoto_Click

		/// <summary>
		/// 	This method implements the EventHandler  for Admin - PendingLinks page . This section containes the 
		///		events handler of Click and Load events.
		///     Input: System.EventArgs.
		/// </summary>
		/// <param name="e">System.EventArgs</param>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.btnGoto.Click += new System.Web.UI.ImageClickEventHandler(this.btnGoto_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}


		
		/// <summary>
		///		This method reads the pending links from the database.
		/// </summary>
		/// <returns>PendingLinks List</returns>
		/// Function Name		:GetPendingLinks
		/// Function Type		:DataSet
		/// Called From			:BindData
		/// Parameters			:No parameters
		/// Purpose				:CHECK the PendingLinks in the database and display 
		public DataSet GetPendingLinks()
	{
			OleDbConnection Con=new OleDbConnection(clsGetString.GetConString());					
			Con.Open();							
			// Only links with active=0 are listed. A link whose category or customer row is
			// missing is left out by the joins.
			string sqlStr= "Select sub.subcatcode , sub.linktext , sub.linkdesc , sub.url , cat.Rootlinktext , cust.contactname , cust.email from subcatmast sub, catmast cat, custmast cust WHERE sub.categorycode=cat.categorycode and cust.custcode=sub.custcode and sub.active=0";
			OleDbCommand cmd=new OleDbCommand(sqlStr,Con);	
			DataSet dsItems = new DataSet();			
			OleDbDataAdapter sqlAdp = new OleDbDataAdapter(cmd);				
			// The connection was opened before Fill, so Fill leaves it open. It is closed here
			// even if Fill throws.
			try
			{
				sqlAdp.Fill(dsItems,"PendingLinks");
			}
			finally
			{
				Con.Close();
			}
			return dsItems;
	}

	/// <summary>
		///		This method maintains the pending Links and it binds the 
		///		data to display that in this Page for approval or not.
		/// </summary>
		/// Function Name		:BindData
		/// Function Type		:void
		/// Called From			:Page_Load
		/// Parameters			:No parameters
		/// Purpose				:BindData Data to DataGrid Control
		
	public void BindData()
		{		
			int iRowscount;		
			// The page size must be set before DataBind so that PageCount uses five rows. For
			// example, 12 rows give 3 pages.
			this.pendinggrid.PageSize=5;
			DataSet ds = GetPendingLinks();
			pendinggrid.DataSource=ds;
			pendinggrid.DataBind();					
			iRowscount = ds.Tables[0].Rows.Count;
			// With zero rows, the grid and panel visibility are left unchanged.
			if (iRowscount > 0)
			{		
				pendinggrid.Visible=true;
				MYPNL2.Visible=true;
				// Shows a one-based page over the total, e.g. "2/3".
				lblcount.Text = pendinggrid.CurrentPageIndex+1 + "/" + pendinggrid.PageCount;
				
			}
			// hdnIndex carries the zero-based current page index to the client.
			int inx=pendinggrid.CurrentPageIndex;
			hdnIndex.Value = inx.ToString();		
		}//END BindData
	}
}
