/*
 * Admin page that lists broken-link records filtered by a start date, an end date and a directory,
 * five rows per grid page. Page_Load checks the session and fills the directory list on the first
 * request only. Search, Go-to and the pager handlers each set the page index and lblflag, then
 * call BindData. BindData reads the raw posted form values and swaps day and month in the dates.
 * It then queries GetBrokenLinksDetails and rebinds the grid, and ItemDataBound writes a status
 * label into each row.
 */
namespace DirectoryService.Admin
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
		
	/// <summary>
	///		Summary description for CrawlService.
	/// </summary>
	public class CrawlService : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblcount;
		protected System.Web.UI.WebControls.ImageButton firstbutton;
		protected System.Web.UI.WebControls.ImageButton prevbutton;
		protected System.Web.UI.WebControls.ImageButton nextbutton;
		protected System.Web.UI.WebControls.ImageButton lastbutton;
		protected System.Web.UI.WebControls.TextBox txtGoTo;
		protected System.Web.UI.WebControls.ImageButton btnGoto;
		protected System.Web.UI.WebControls.DataGrid grdSrch;
		protected System.Web.UI.WebControls.Panel pnlSrch;
		protected System.Web.UI.WebControls.DropDownList ddlDir;
		protected System.Web.UI.WebControls.ImageButton btnSearchDir;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnIndex;
		protected System.Web.UI.HtmlControls.HtmlInputText txtStDate;
		protected System.Web.UI.HtmlControls.HtmlInputText txtEndDate;
		/// <summary>
		/// A new page instance starts each request with this false, and every handler sets it true
		/// before BindData; ItemDataBound fills the status column only while it is true.
		/// </summary>
		public bool lblflag = false;
		DataSet dsSrch = new DataSet();
		public string strStatus =string.Empty;
		ListDirectoryInfo objInfo = new ListDirectoryInfo();

		private void Page_Load(object sender, System.EventArgs e)
		{
			Response.Expires = -1;	
			if(Session["UserInfo"]!=null)
			{
				if(Session["UserInfo"].ToString()!=string.Empty)
				{

					txtGoTo.Attributes.Add("onkeypress","javascript:checkNum(event.keyCode)");
	
					// The list is bound only on the first request; on postbacks view state keeps
					// the items and the selection.
					if(!IsPostBack)
						bindDropDown();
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
			this.btnSearchDir.Click += new System.Web.UI.ImageClickEventHandler(this.btnSearchDir_Click);
			this.btnGoto.Click += new System.Web.UI.ImageClickEventHandler(this.btnGoto_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.grdSrch.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.grdSrch_ItemDataBound);

		}
		#endregion

		private void bindDropDown()
		{
			DataSet dsDir = objInfo.GetAllDirectories();
			ddlDir.DataSource = dsDir;
			ddlDir.DataTextField = "RootLinkText";
			ddlDir.DataValueField = "CategoryCode";
			ddlDir.DataBind(); 
			// The "All" item is inserted after DataBind so it stays first, and its empty value is
			// what BindData passes as dirValue.
			ListItem liDir = new ListItem("All","");
			ddlDir.Items.Insert(0,liDir);
		}

		public void BindData()
		{
			string stDate =string.Empty;
			string endDate =string.Empty;
			string dirValue =string.Empty;

			// Values come straight from Request.Form by field name. A missing field gives null,
			// which ConvertDateTime turns into an empty string.
			stDate= Request.Form["txtStDate"];
			endDate=Request.Form["txtEndDate"];
			dirValue = Request.Form["ddlDir"];
			if(stDate!=string.Empty)
			{
				stDate=ConvertDateTime(stDate,false);
			}
			if(endDate!=string.Empty)
			{
				endDate=ConvertDateTime(endDate,false);
			}
			// Null comes back only when a date has fewer than three slash-separated parts, and the
			// search then stops with an alert.
			if(stDate==null || endDate==null)
			{
				Page.RegisterClientScriptBlock("NoRec","<script>alert('Invalid date')</script>" );
				return;
			}
			grdSrch.PageSize=5;
			dsSrch = objInfo.GetBrokenLinksDetails(stDate,endDate,dirValue);
			grdSrch.DataSource = dsSrch;
			grdSrch.DataBind();
			// The row count covers the whole result, not just the current page. With the current
			// index at 1 and three pages, lblcount shows "2/3".
			int totlRecords = dsSrch.Tables[0].Rows.Count ;

			if(totlRecords > 0)
			{
				grdSrch.Visible=true;
				pnlSrch.Visible = true;
				lblcount.Text =  (grdSrch.CurrentPageIndex + 1) + "/" + grdSrch.PageCount;
			}
			else
				Page.RegisterClientScriptBlock("NoRec","<script>alert('No Record(s) Found')</script>" );
			int currentPage = grdSrch.CurrentPageIndex;
			// The hidden field holds the zero-based page index, not the page number shown in
			// lblcount.
			hdnIndex.Value = currentPage.ToString(); 
		}
		public void PagerPrevClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (grdSrch.CurrentPageIndex > 0)
			{
				lblflag=true;
				grdSrch.CurrentPageIndex = grdSrch.CurrentPageIndex - 1;
				BindData();
			}
		}
		public void PagerNextClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (grdSrch.CurrentPageIndex < (grdSrch.PageCount - 1))
			{
				lblflag=true;
				grdSrch.CurrentPageIndex = grdSrch.CurrentPageIndex + 1;
				BindData();
			}
		}
		public void PagerFirstClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (grdSrch.PageCount > 0)
			{
				lblflag=true;
				grdSrch.CurrentPageIndex = 0;
				BindData();
			}
		}
		public void PagerLastClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (grdSrch.PageCount > 0)
			{
				lblflag=true;
				grdSrch.CurrentPageIndex = grdSrch.PageCount -1;
				BindData();
			}	
		}

		private void btnGoto_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			try
			{
				// The box holds a one-based number, so "3" selects index 2. Non-numeric text
				// throws a FormatException. Zero or less gives a negative index, which the
				// DataGrid setter rejects by throwing. Both exceptions fall into the catch and
				// show the same alert as too large a number.
				int pagenum = Convert.ToInt32(txtGoTo.Text) -1;
				if(pagenum >= grdSrch.PageCount)
				{
					string strScript = "<script>alert('Invalid page number');</script>";
					RegisterClientScriptBlock( "nothing", strScript );
				}
				else
				{
					grdSrch.CurrentPageIndex = pagenum;
					lblflag = true;
					BindData();
				}
			}
			catch(Exception)
			{
				string strScript = "<script>alert('Invalid page number');</script>";
				RegisterClientScriptBlock( "nothing", strScript );
			}
		}
		private void btnSearchDir_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// A new search always restarts at the first page, since the old index may not exist in
			// the new result.
			grdSrch.CurrentPageIndex = 0;
			lblflag=true;
			BindData();
		}

		private void grdSrch_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			try
			{
				// Each data row's Label "lblStatus" in column index 6 gets the text "New"; header,
				// footer and pager items are skipped.
				if(lblflag==true) //lblflag to avoid Firstime Binding
				{
					strStatus = "New";
					if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
					{
						(e.Item.Cells[6].FindControl("lblStatus") as Label).Text = strStatus;					
					}
				}
			}
			catch(Exception Err)
			{
				throw Err;
			}
		}
		/// <summary>
		/// Swaps the first two slash-separated parts of the text before the first space, turning
		/// day/month/year into month/day/year. With flag false the time is dropped, so "a/b/c t"
		/// gives "b/a/c". With flag true up to two time tokens are kept, so "a/b/c t AM" gives
		/// "b/a/c t AM", or " 00:00" is appended when there is no time. Empty or null input returns
		/// an empty string, and fewer than three date parts returns null.
		/// </summary>
		public static string ConvertDateTime(string dtVal, bool flag)
		{
			string strVal = string.Empty;
			if(dtVal!="" && dtVal!=null)
			{
				string[] strDt = dtVal.Split(' ');
				string[] strVal1 = strDt[0].Split('/');
				if(strVal1.Length < 3)
					return null;
				if(flag==true)
				{
					if(strDt.Length > 1)
					{
						if(strDt.Length > 2)
							strVal= strVal1[1] + "/" + strVal1[0] + "/" + strVal1[2] + " " + strDt[1] + " " + strDt[2];
						else
							strVal= strVal1[1] + "/" + strVal1[0] + "/" + strVal1[2] + " " + strDt[1];
					}
					else
						strVal= strVal1[1] + "/" + strVal1[0] + "/" + strVal1[2] + " 00:00";
				}
				else
					strVal= strVal1[1] + "/" + strVal1[0] + "/" + strVal1[2] ;
				return strVal;
			}
			return strVal;
		}

	}
}
