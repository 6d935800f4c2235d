using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DirectoryService
{
    /// <summary>
    /// Class to allow user add link.
    /// </summary>
    /// 
    public partial class LinkExchange : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txtTitle;
        protected System.Web.UI.WebControls.TextBox txtSearch;
        protected System.Web.UI.WebControls.ImageButton btnimageId;
        protected System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Label lblDescription;
        protected System.Web.UI.WebControls.Label lblKeywords;
        protected System.Web.UI.WebControls.Label lblURL;
        protected System.Web.UI.WebControls.Label lblEmail;
        protected System.Web.UI.HtmlControls.HtmlAnchor lnkurl;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnurl;
        ListDirectoryInfo objcls = new ListDirectoryInfo();
        private void Page_Load(object sender, System.EventArgs e)
        {
            Response.Expires = -1;
            // Setting onclick event to search link control
            btnimageId.Attributes.Add("Onclick", "return ValidateSearch();");
            string[] strrtn;
            string strinfo=string.Empty ;
            // On postback the labels and the hidden field keep their values from view state, so
            // the settings are read only on first load.
            if(!IsPostBack)
            {
                // get account details from objcls function
                strinfo=objcls.GetSettings();
                // GetSettings joins five values with '^' in the order URL, title, description,
                // keywords, email. Indexes 0 to 4 rely on that order, and a '^' inside a stored
                // value shifts every later field.
                strrtn=strinfo.Split('^');
                hdnurl.Value = strrtn[0];
                lblURL.Text=strrtn[0];
                lblTitle.Text=strrtn[1];
                lblDescription.Text=strrtn[2];
                lblKeywords.Text=strrtn[3];
                lblEmail.Text=strrtn[4];		 
            }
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.btnimageId.Click += new System.Web.UI.ImageClickEventHandler(this.btnimageId_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion Web Form Designer generated code
        /// <summary>
        /// function to redirect to search page.
        /// </summary>	
        private void btnimageId_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Encoding keeps spaces and '&' in the search text inside the single Search value,
            // e.g. "a&b" becomes "a%26b".
            Response.Redirect("SearchLink.aspx?Search=" + Server.UrlEncode(txtSearch.Text.Trim()));		
        }
    }
}
