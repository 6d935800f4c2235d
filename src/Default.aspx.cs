/*
 * Shows the public link directory in one of two modes, chosen by the CatCode query value. Without
 * CatCode, GenerateTable renders the categories as a single HTML literal, three per table row,
 * inside pnlDirectory. With it, the links panel appears and the heading shows the category name.
 * BindGrid then folds that category's entries into pairs so each grid row holds two, and adds a
 * page counter. The hidden hdnSubcatCode keeps the code so the paging and go-to handlers can
 * rebind after changing CurrentPageIndex.
 */
using System;
using System.Data;
using System.Web;
using System.Data.OleDb;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DirectoryService
{
	/// <summary>
	/// Summary description for Default.
	/// </summary>
	public class Default : System.Web.UI.Page
	{
		private ValidateLicense objgetLic = new ValidateLicense();
		ListDirectoryInfo objlic = new ListDirectoryInfo();

		protected System.Web.UI.WebControls.DataGrid dgLinks;

		protected System.Web.UI.WebControls.ImageButton firstbutton;
		protected System.Web.UI.WebControls.ImageButton prevbutton;
		protected System.Web.UI.WebControls.TextBox txtGoTo;
		protected System.Web.UI.WebControls.ImageButton btnGoto;
		protected System.Web.UI.WebControls.Label lblcount;
		protected System.Web.UI.WebControls.ImageButton nextbutton;
		protected System.Web.UI.WebControls.ImageButton lastbutton;
		protected System.Web.UI.WebControls.Panel pnlLinks;
		protected System.Web.UI.WebControls.ImageButton btnimageId;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnSubcatCode;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCategory;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnIndex;
		protected System.Web.UI.WebControls.TextBox txtSearch;
		protected System.Web.UI.HtmlControls.HtmlGenericControl lblheading;
		protected System.Web.UI.WebControls.Panel pnlpaging;
		protected System.Web.UI.WebControls.Panel pnlDirectory;

		#region Web Form Designer generated code
		
		private void Page_Load(object sender, System.EventArgs e)
		{	
 			// The panels are reset on every request, so only the branch below decides which one is
 			// visible.
 			Response.Expires = -1; 
			pnlLinks.Visible = false;
			pnlpaging.Visible = false;
			pnlDirectory.Visible = true;

			btnimageId.Attributes.Add("Onclick","return ValidateSearch();"); 

			if (Request.QueryString["CatCode"] != null)
			{
				pnlDirectory.Visible = false;
				pnlLinks.Visible = true ;
				string strCatCode = string.Empty;
				strCatCode = Request.QueryString["CatCode"];
				this.hdnSubcatCode.Value = Request.QueryString["CatCode"];
				lblheading.InnerText = ListDirectoryInfo.GetCategoryName(strCatCode);
				// The grid is bound only while the search box is empty. Paging handlers run after
				// Page_Load and bind again with the new page index.
				if(txtSearch.Text == string.Empty)
					BindGrid(strCatCode);
			}
			else
				GenerateTable();
		}

		public void GenerateTable()
		{
			Control objctrl; // Control and the string to which stores the values to be added.
			// Columns are read by position: [1] is the category code, [3] the heading text and [0]
			// the count shown in brackets. [2] fills the hidden description field and [6] fills
			// the hover span.
			DataSet ds = ListDirectoryInfo.GetDirectory();
			DataTable dtCategory = ds.Tables[0];
			ds.Dispose();
			
			string strValues="<div><table cellpadding=0 cellspacing=1 width=720  border=0 align=center>";

			string strCompareCatcode = string.Empty;
			int iRowCounter = 0;
			
			// Each pass of the outer loop opens one table row and advances the counter three
			// times. For example, 7 categories give three rows, and the last row holds one cell.
			while(iRowCounter<dtCategory.Rows.Count)
			{
				strValues +="<tr height=50>";

				for(int iInnerLoopCounter = 1;iInnerLoopCounter<=3;iInnerLoopCounter++)
				{
					if(iRowCounter<dtCategory.Rows.Count)
					{
						// A new cell starts only when the code differs from the previous row's, so
						// rows sharing a code have to arrive next to each other. A repeated row
						// still uses up one of the three slots and leaves that table row a cell
						// short.
						if(dtCategory.Rows[iRowCounter][1].ToString() != strCompareCatcode)
						{
							strCompareCatcode = dtCategory.Rows[iRowCounter][1].ToString();

							strValues +="<td width=30% height='50' valign='top'>";
							strValues +="<table cellpadding=0 cellspacing=1 border=0 align=center>";
							strValues +="<tr>";
							strValues +="<td width=2% align=\"center\"  valign=\"middle\"><img src=\"images/arrow2.gif\" width= \"9\" height=\"7\"></td>";

							strValues +="<TD class=\"directory_heading\"  width=98%>";

							// A count of "0" or an empty count renders the name as plain text with
							// (0), instead of a link that calls GetCategoryCode.
							if(dtCategory.Rows[iRowCounter][0].ToString()!="0" && dtCategory.Rows[iRowCounter][0].ToString()!=string.Empty)
							{
								strValues = strValues+"<a href=\"main.aspx\" class=\"directory_heading\" onclick=\"return GetCategoryCode('"+dtCategory.Rows[iRowCounter][1].ToString()+"');\">&nbsp"+Server.HtmlEncode(dtCategory.Rows[iRowCounter][3].ToString())+"&nbsp;<span class=\"directory_counter\">("+dtCategory.Rows[iRowCounter][0].ToString()+")</span></a>";
							}
							else
							{
								strValues = strValues+"<span class=\"directory_headingNoLink\">"+Server.HtmlEncode(dtCategory.Rows[iRowCounter][3].ToString())+"</span>&nbsp;<span class=\"directory_counter\">(0)</span>";
							}							

							// ASP.NET does not parse markup inside a LiteralControl, so
							// runat=server is written out as text. These inputs are plain HTML
							// fields that are seen only in the posted form.
							strValues = strValues+"<input type = \"hidden\" runat = \"server\" id =\"hdncatcode"+iRowCounter+"\" name =\"hdncatcode"+iRowCounter+"\" value =\""+dtCategory.Rows[iRowCounter][1].ToString()+"\">";

							strValues +="</tr>";
							strValues +="<tr>";

							strValues = strValues +"<td width=2% align=\"center\" valign=\"middle\"><input type = \"hidden\" runat = \"server\" id =\"hdnDes_"+iRowCounter+"\" name =\"hdnDes"+iRowCounter+"\" value =\""+Server.HtmlEncode(dtCategory.Rows[iRowCounter][2].ToString())+"\">&nbsp;</td>";
							strValues +="<td class=\"directory_des\"><span id='SudCat_"+iRowCounter+"' onMouseover=displayFrame(this.id); onmouseout=hideDetails()>"+Server.HtmlEncode(dtCategory.Rows[iRowCounter][6].ToString())+"</span></TD>";

							strValues +="</tr>";	
							strValues +="</table>";
							strValues +="</td>";
						}
					}
					iRowCounter++;
				}
				strValues +="</tr>"; 
			}
			strValues +="</table>";
			strValues +="</div>";
			// The whole table goes into the panel as one literal control built from the single
			// string.
			objctrl = new LiteralControl(strValues);	// Handing the Entire String to the page as one Control
			pnlDirectory.Controls.Add(objctrl);
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.btnimageId.Click += new System.Web.UI.ImageClickEventHandler(this.btnimageId_Click);
			this.btnGoto.Click += new System.Web.UI.ImageClickEventHandler(this.btnGoto_Click);
			this.dgLinks.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.dgLinks_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnimageId_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("SearchLink.aspx?Search=" + Server.UrlEncode(txtSearch.Text) );
		}

		public void BindGrid(string catcode)
		{
			// Three grid rows per page, each holding up to two links, so a page shows at most six
			// entries.
			dgLinks.PageSize = 3; // Max limit for page size

			/*
			 * Calling the Function which will return the subdirectory if values are less.
			 * */
			int intCount;
			DataSet ds = ListDirectoryInfo.GetSubDirectory(catcode);
			DataTable dtResult = new DataTable();
			
			dtResult.Columns.Add("FirstSubCatCode");
			dtResult.Columns.Add("URL");
			dtResult.Columns.Add("LinkText");
			dtResult.Columns.Add("LinkDesc");
			dtResult.Columns.Add("RootLinkText");

			dtResult.Columns.Add("SecondSubCatCode");
			dtResult.Columns.Add("sURL");
			dtResult.Columns.Add("sLinkText");
			dtResult.Columns.Add("sLinkDesc");
			dtResult.Columns.Add("sRootLinkText");

			// Source rows are taken two at a time. When the index lands on the last row of an odd
			// count, only the first five columns are filled. For 5 rows the pairs are 0 and 1,
			// then 2 and 3, then 4 alone, giving three grid rows that fit on one page.
			for(int iCounter=0;iCounter<ds.Tables[0].Rows.Count ;iCounter=iCounter+2)
			{
				if(iCounter != ds.Tables[0].Rows.Count-1)
				{
					DataRow dtRow = dtResult.NewRow();
					
					dtRow[0] = ds.Tables[0].Rows[iCounter]["SubCatCode"];
					dtRow[1] = ds.Tables[0].Rows[iCounter]["url"];
					dtRow[2] = ds.Tables[0].Rows[iCounter]["LinkText"];
					dtRow[3] = ds.Tables[0].Rows[iCounter]["LinkDesc"];
					dtRow[4] = ds.Tables[0].Rows[iCounter]["rootlinktext"];
			
					dtRow[5] = ds.Tables[0].Rows[iCounter+1]["SubCatCode"];
					dtRow[6] = ds.Tables[0].Rows[iCounter+1]["url"];
					dtRow[7] = ds.Tables[0].Rows[iCounter+1]["LinkText"];
					dtRow[8] = ds.Tables[0].Rows[iCounter+1]["LinkDesc"];
					dtRow[9] = ds.Tables[0].Rows[iCounter+1]["rootlinktext"];

					dtResult.Rows.Add(dtRow);

				}
				else
				{
					DataRow dtRow = dtResult.NewRow();
					
					dtRow[0] = ds.Tables[0].Rows[iCounter]["SubCatCode"];
					dtRow[1] = ds.Tables[0].Rows[iCounter]["url"];
					dtRow[2] = ds.Tables[0].Rows[iCounter]["LinkText"];
					dtRow[3] = ds.Tables[0].Rows[iCounter]["LinkDesc"];
					dtRow[4] = ds.Tables[0].Rows[iCounter]["rootlinktext"];

					dtResult.Rows.Add(dtRow);
				}
			}
			
			dgLinks.DataSource = dtResult;
			dgLinks.DataBind();
			// This counts source rows, not paired grid rows; it only decides whether the paging
			// panel and grid are shown.
			intCount = ds.Tables[0].Rows.Count;

			if(intCount>0)
			{
				pnlpaging.Visible = true;	//If Record are available then only display paging panel
				dgLinks.Visible = true;
				// The page is shown 1-based, e.g. "1/2" for the first of two pages.
				lblcount.Text = (dgLinks.CurrentPageIndex+1).ToString() +"/" + dgLinks.PageCount;
			}
			else
			{
				this.Page.RegisterClientScriptBlock("NoRec","<script>alert('No Record Found')</script>");
				pnlpaging.Visible = false;
			}

			int intPageIndex = dgLinks.CurrentPageIndex;
			// The current 0-based page index is copied into hdnIndex after every bind.
			this.hdnIndex.Value = intPageIndex.ToString();
		}

		//Previous Button Click for Datagrid Paging
		public void PagerPrevClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// If not at the start
			if (dgLinks.CurrentPageIndex > 0)
			{
				// Each move changes the index before rebinding, because the grid applies
				// CurrentPageIndex when DataBind runs.
				dgLinks.CurrentPageIndex -= 1;
				BindGrid(hdnSubcatCode.Value);
			}
		} 

		//Next Button Click for Datagrid Paging
		public void PagerNextClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// If not at the end
			if (dgLinks.CurrentPageIndex < dgLinks.PageCount - 1)
			{
				dgLinks.CurrentPageIndex += 1;
				BindGrid(hdnSubcatCode.Value);
			}
		} 

		//First Button Click for Datagrid Paging
		public void PagerFirstClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (dgLinks.PageCount > 0)
			{
				dgLinks.CurrentPageIndex = 0;
				BindGrid(hdnSubcatCode.Value);
			}
		}

		//Last Button Click for Datagrid Paging
		public void PagerLastClick(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (dgLinks.PageCount > 0)
			{
				// The last page is PageCount - 1 because the index is 0-based.
				dgLinks.CurrentPageIndex = dgLinks.PageCount - 1;
				BindGrid(hdnSubcatCode.Value);
			}
		}


		//For GO TO functionality
		private void btnGoto_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			try
			{
				// The box holds a 1-based page number, so "3" becomes index 2. Non-numeric text
				// throws FormatException and ends in the catch with the same alert.
				int intPageNo = Convert.ToInt32(txtGoTo.Text)-1;
			
				if (intPageNo >= dgLinks.PageCount)
				{
					string strscript = "<script>alert('Invalid page number');</script>";
					RegisterClientScriptBlock("nothing",strscript);	
				}
			
				else
				{
					dgLinks.CurrentPageIndex = intPageNo;
					BindGrid(hdnSubcatCode.Value);
				}
			}
			
			catch(Exception)
			{
				string strscript = "<script>alert('Invalid page number');</script>";
				RegisterClientScriptBlock("nothing",strscript);	
			}
		}


		private void dgLinks_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//If Second SubCategory Code doesn't exist hide the column
				string strSubCatCode = ((HtmlInputHidden)e.Item.Cells[1].FindControl("SubCatCode2")).Value;
				// The last grid row from an odd number of links has no second entry. Its
				// SubCatCode2 hidden value is empty, so the second cell is hidden.
				if(strSubCatCode == "")
				{
					e.Item.Cells[1].Visible = false;
				}
			}
		}
	}
}
//End Of File
