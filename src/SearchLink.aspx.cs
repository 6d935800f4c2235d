/*
 * Lists directory links that match a search term in a DataGrid, three per page. The term arrives
 * in the Search query string and is copied into the hidden hdnSubcatCode field, and each paging
 * handler rebinds the grid from that field after changing CurrentPageIndex. Submitting a new term
 * redirects back to this page with the term in the query string.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DirectoryService
{
	/// <summary>
	/// Summary description for SearchLink.
	/// </summary>
	public class SearchLink : System.Web.UI.Page
	{
        # region Controls

        protected System.Web.UI.WebControls.TextBox txtSearch;
        protected System.Web.UI.WebControls.ImageButton btnimageId;
        protected System.Web.UI.WebControls.DataGrid dgLinks;
        protected System.Web.UI.WebControls.ImageButton firstbutton;
        protected System.Web.UI.WebControls.ImageButton prevbutton;
        protected System.Web.UI.WebControls.TextBox txtGoTo;
        protected System.Web.UI.WebControls.ImageButton btnGoto;
        protected System.Web.UI.WebControls.Label lblcount;
        protected System.Web.UI.WebControls.ImageButton nextbutton;
        protected System.Web.UI.WebControls.ImageButton lastbutton;
        protected System.Web.UI.WebControls.Panel pnlpaging;
        protected System.Web.UI.WebControls.Panel pnlLinks;
        protected System.Web.UI.HtmlControls.HtmlGenericControl lblheading;
        /// <summary>
        /// Holds the current search term rather than a subcategory code, so postbacks can rebind
        /// the grid with the same term.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnSubcatCode;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCategory;
        protected System.Web.UI.WebControls.Label lblSearchResult;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnIndex;
        # endregion
        ValidateLicense objgetLic = new ValidateLicense();		
        ListDirectoryInfo objlic = new ListDirectoryInfo();

		private void Page_Load(object sender, System.EventArgs e)
		{
            // An expiry of -1 tells browsers not to cache the page, so each visit shows fresh
            // results.
            Response.Expires = -1;
            // The client function ValidateSearch runs first, and returning false from onclick
            // stops the postback.
            btnimageId.Attributes.Add("Onclick", "return ValidateSearch();");
            // Page_Load runs before postback event handlers, so when Search is present on a paging
            // postback, the grid is first bound here at its current index and then bound again by
            // the handler after the index changes.
            if (Request.QueryString["Search"] != null)
            {
                string strSearch = Request.QueryString["Search"];
                hdnSubcatCode.Value = strSearch;
                
                Bindgrid(strSearch);
                
            }
        }

        #region WebForm Designer generated code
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
            btnimageId.Click += new System.Web.UI.ImageClickEventHandler(this.btnimageId_Click);
            btnGoto.Click += new System.Web.UI.ImageClickEventHandler(this.btnGoto_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region Events
        private void btnimageId_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // UrlEncode keeps characters such as spaces or & inside the parameter; for example
            // "a&b" is sent as a%26b.
            Response.Redirect("SearchLink.aspx?Search=" + Server.UrlEncode(txtSearch.Text));
        }

        public void PagerPrevClick(object sender, ImageClickEventArgs e)
        {
            if (dgLinks.CurrentPageIndex > 0)
            {
                dgLinks.CurrentPageIndex -= 1;
                Bindgrid(hdnSubcatCode.Value);
            }

        }

        public void PagerNextClick(object sender, ImageClickEventArgs e)
        {
            // PageCount comes from the last DataBind. With 7 rows and PageSize 3 it is 3, so valid
            // indexes run from 0 to 2 and Next stops at 2.
            if (dgLinks.CurrentPageIndex < (dgLinks.PageCount - 1))
            {
                dgLinks.CurrentPageIndex += 1;
                Bindgrid(hdnSubcatCode.Value);
            }
        }

        public void PagerFirstClick(object sender, ImageClickEventArgs e)
        {
            dgLinks.CurrentPageIndex = 0;
            Bindgrid(hdnSubcatCode.Value);
        }

        public void PagerLastClick(object sender, ImageClickEventArgs e)
        {
            dgLinks.CurrentPageIndex = dgLinks.PageCount - 1;
            Bindgrid(hdnSubcatCode.Value);
        }

        private void btnGoto_Click(object sender, ImageClickEventArgs e)
        {

            try
            {
                // The box is 1-based, so typing 2 selects index 1. Non-numeric text throws a
                // FormatException, and a value below 1 makes the CurrentPageIndex setter throw;
                // both reach the catch and show the same alert.
                int index = Convert.ToInt32(txtGoTo.Text) - 1;
                if (index >= dgLinks.PageCount)
                {
                    String script1 = "<script>alert('Invalid page number');</script>";
                    RegisterClientScriptBlock("nothing", script1);
                }
                else
                {
                    dgLinks.CurrentPageIndex = index;
                    Bindgrid(hdnSubcatCode.Value);
                }
            }
            catch (Exception)
            {
                String script1 = "<script>alert('Invalid page number');</script>";
                RegisterClientScriptBlock("nothing", script1);
            }
        }


        #endregion

        public void Bindgrid(string strSearch)
        {
            if (strSearch != "")
            {
                // PageSize must be set before DataBind so that PageCount and the displayed slice
                // use three rows per page.
                dgLinks.PageSize = 3; //No of rows per page
                DataSet ds;
                int rowCount;
                ds = ListDirectoryInfo.GetSubDirectoryBySearch(strSearch);
                dgLinks.DataSource = ds;
                dgLinks.DataBind();
                rowCount = ds.Tables[0].Rows.Count;
                if (rowCount > 0)
                {
                    pnlpaging.Visible = true;
                    dgLinks.Visible = true;
                    // The label shows the 1-based page and the page count; for example index 1 of
                    // 3 pages gives "2/3".
                    lblcount.Text = System.Convert.ToString(dgLinks.CurrentPageIndex + 1) + "/" + dgLinks.PageCount;
                }
                else
                {
                    pnlpaging.Visible = false;
                    dgLinks.Visible = false;
                    lblSearchResult.Text = "No Record Found";
                }
                int currentValue = dgLinks.CurrentPageIndex;
                // The current index is also written to hdnIndex so that it is posted back with the
                // form.
                hdnIndex.Value = currentValue.ToString();

            }
        }
	}
}
