/*
 * Serves a form for requesting a new directory link or for editing an existing one. Page_Load
 * fills the category list and attaches the client-side validation hooks. It sets label captions
 * from stored field rows and copies the SubCatCode query value into a hidden field. That hidden
 * value then drives both the DataBind prefill and the script SaveFunction sends back after a save.
 * A submit click goes through SaveFunction to SaveAddLinks.SaveAddLinksCommand, reset blanks the
 * text boxes, and the search button redirects to SearchLink.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Data.OleDb;
using System.Web.Security;
using System.Web.Mail;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DirectoryService
{
	/// <summary>
	/// Summary description for AddLink.
	/// </summary>
	public class AddLink : System.Web.UI.Page
	{
		private ValidateLicense objgetLic = new ValidateLicense();

		protected System.Web.UI.WebControls.Label cptEmail;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.Label cptTitle;
		protected System.Web.UI.WebControls.TextBox txtTitle;
		protected System.Web.UI.WebControls.Label cptDescription;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Label cptKeywords;
		protected System.Web.UI.WebControls.TextBox txtKeywords;
		protected System.Web.UI.WebControls.Label cptURL;
		protected System.Web.UI.WebControls.TextBox txtURL;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.Label cptYourName;
		protected System.Web.UI.WebControls.TextBox txtYourName;
		protected System.Web.UI.WebControls.Label cptReciprocalLink;
		protected System.Web.UI.WebControls.Label cptMaxChar;
		protected System.Web.UI.WebControls.ImageButton submit;
		protected System.Web.UI.WebControls.TextBox txtSearch;
		protected System.Web.UI.WebControls.ImageButton reset;
		protected System.Web.UI.WebControls.ImageButton btnimageId;
		protected System.Web.UI.WebControls.TextBox txtReciprocalLink;
		ListDirectoryInfo objlic = new ListDirectoryInfo();
		/// <summary>
		/// Carries the sub-category code across postbacks; an empty value marks a new link, and
		/// both DataBind and SaveFunction read it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnSubCatCode;
		protected System.Web.UI.WebControls.DropDownList ddlExpDate;
		protected System.Web.UI.WebControls.Label cptCategory;
		protected System.Web.UI.WebControls.Label cptExpiryDate;
		protected System.Web.UI.WebControls.Label txtLinkText;
		public string strScript = "";
		public string strVis="";

		#region Web Form Designer generated code
		private void Page_Load(object sender, System.EventArgs e)
		{
			Page.Response.Expires = -1; 
			// The category list is rebound on every request, postbacks included, showing
			// RootLinkText with CategoryCode as each item's value.
			DataTable dtCategory = ListDirectoryInfo.FetchCategory();
			ddlCategory.DataSource = dtCategory;
			ddlCategory.DataTextField="RootLinkText";
			ddlCategory.DataValueField="CategoryCode";
			ddlCategory.DataBind();
			
			/*
			 * Calling Javascript function for blocking special characters
			 */

			txtDescription.Attributes.Add("onblur","SplChars(this);");
			btnimageId.Attributes.Add("Onclick","return ValidateSearch();"); 

			//If the fore page Directory is already loaded then...
			if(Request.QueryString["SubCatCode"] != null && Request.QueryString["SubCatCode"] != "")
			{
				//Editing a link..
				String strSubCatCode = Request.QueryString["SubCatCode"];
				// A code of "1" is only recorded; any other code also prefills the form from the
				// stored link through DataBind.
				if(strSubCatCode == "1")
				{ 
					this.hdnSubCatCode.Value = Request.QueryString["SubCatCode"];
					strVis = this.hdnSubCatCode.Value ;
					txtLinkText.Text = "Add/Edit Link";
				}
				else
				{
					txtLinkText.Text = "Add/Edit Link";
					strVis = Request.QueryString["SubCatCode"];
					this.hdnSubCatCode.Value = Request.QueryString["SubCatCode"];
					DataBind();
				}
			}
			else
			{
				//New Link from Main Page
				this.hdnSubCatCode.Value = "";
				txtLinkText.Text = "Request For Link";
				// Expiry controls are shown only when a SubCatCode was supplied.
				ddlExpDate.Visible = false;
				cptExpiryDate.Visible = false;
			}
			txtEmail.Attributes.Add("onblur","return checkemail(this);");
			txtURL.Attributes.Add("onblur","return checkURL(this);");
			txtReciprocalLink.Attributes.Add("onblur","return checkrecURL(this);");
			// The result of the client validate() decides whether the submit postback happens;
			// returning false cancels it.
			submit.Attributes.Add("onclick","return validate();");	//Calling the javascript function validate()
			
			// Captions come from the database: for each row whose ControlType is Label, the
			// control named "cpt" plus FieldName gets FieldCaption, so FieldName Email sets
			// cptEmail.Text. A FieldName with no matching label makes FindControl return null, and
			// the exception from using it is swallowed so the loop continues with the next row.
			DataSet dsfields = ListDirectoryInfo.FetchAddLinkfields();
			foreach(DataRow row in dsfields.Tables[0].Rows)
			{
				try
				{
					if(row["ControlType"].ToString() == "Label")
						((Label)this.Page.FindControl("cpt" + row["FieldName"])).Text = row["FieldCaption"].ToString();

				}
				catch
				{}
			}
			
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
			this.btnimageId.Click += new System.Web.UI.ImageClickEventHandler(this.btnimageId_Click);
			this.submit.Click += new System.Web.UI.ImageClickEventHandler(this.submit_Click);
			this.reset.Click += new System.Web.UI.ImageClickEventHandler(this.reset_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region Save Function

		public void SaveFunction()
		{
			
			// The page's request and response are wrapped in a new HttpContext, which is the only
			// input SaveAddLinksCommand receives here.
			HttpContext context = new HttpContext(Request, Response);

			if(this.hdnSubCatCode.Value == "") //New Link Added
			{			
				/*
				 *	Calling the Savefunction of the SaveAddLinks Class
				 * */
				if(SaveAddLinks.SaveAddLinksCommand(context))
				{
					if(this.hdnSubCatCode.Value != "")
					{
						string strscript1 = "<script>window.opener.location.href='Admin/Directory.aspx';window.close();</script>";
						// This key is shared with the alert block below; a page registers only one
						// client script block per key.
						this.RegisterClientScriptBlock("nothing",strscript1);	
					}
					else 
					{
						strScript="<script>alert('Link successfully Saved.');</script>";
						RegisterClientScriptBlock("nothing",strScript);	
						DataBind();
					}
				}
			}
			else				//Pre-existing Link only updated
			{
				// Both branches make the same call, and only a true result sends any script. On
				// success, a non-empty code reloads the opener at Admin/Directory.aspx and closes
				// this window. Otherwise an alert is sent and the form is refilled from storage.
				if(SaveAddLinks.SaveAddLinksCommand(context)) 
				{
					if(this.hdnSubCatCode.Value != "")
					{
						string strscript1 = "<script>window.opener.location.href='Admin/Directory.aspx';window.close();</script>";
						this.RegisterClientScriptBlock("nothing",strscript1);	
					}
					else 
					{
						strScript="<script>alert('Link successfully Saved.');</script>";
						RegisterClientScriptBlock("nothing",strScript);	
						DataBind();
					}
				}
			}
		}
		
		#endregion

		private void submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			SaveFunction();	// Calling the SaveFunction() function to save values
		}

		private void reset_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			//Clearing each textbox 
			txtDescription.Text = "";
			// Only the text boxes are cleared; the dropdown selections and the hidden sub-category
			// code keep their values.
			txtEmail.Text = "";
			txtTitle.Text = "";
			txtYourName.Text = "";
			txtURL.Text = "";
			txtReciprocalLink.Text = "";
			txtKeywords.Text = "";
		}

		private void Search_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("SearchLink.aspx?Search=" + Server.UrlEncode(txtSearch.Text.Trim()) );
		}

		private void btnimageId_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// The search text is URL-encoded as typed, without trimming, before it goes into the
			// query string.
			Response.Redirect("SearchLink.aspx?Search=" + Server.UrlEncode(txtSearch.Text) );
		}

		//Binds the different Links
		public void DataBind()
		{
			/* 
			 * For directory Link Browsing
			 * Check for Root Category Code
			 * */
			string strCategoryCode;
			// This method has the same signature as Control.DataBind, so it hides the inherited
			// method and calls from this class run this version. Each lookup is wrapped in a try
			// because assigning SelectedValue a value missing from the list throws. A failed
			// lookup just leaves the current selection.
			try
			{
				strCategoryCode = ListDirectoryInfo.GetCategoryCode(this.hdnSubCatCode.Value);
				if(strCategoryCode != "")
					ddlCategory.SelectedValue = strCategoryCode;
			}
			catch (Exception)
			{
			}

			string strMonth;
			try
			{
				strMonth = ListDirectoryInfo.GetExpMonth(this.hdnSubCatCode.Value);
				if(strMonth != "")
					ddlExpDate.SelectedValue = strMonth;
			}
			catch(Exception)
			{
			}
			
			// Only the first returned row is read. A column that comes back empty keeps whatever
			// its text box already held instead of clearing it.
			OleDbDataReader objDataReader = ListDirectoryInfo.Bind(this.hdnSubCatCode.Value);

			if(objDataReader.Read())
			{
				if(objDataReader["contactname"].ToString() != "")
					txtYourName.Text = objDataReader["contactname"].ToString();

				if(objDataReader["Email"].ToString() != "")
					txtEmail.Text = objDataReader["Email"].ToString();

				if(objDataReader["linktext"].ToString() != "")
					txtTitle.Text = objDataReader["linktext"].ToString();

				if(objDataReader["linkdesc"].ToString() != "")
					txtDescription.Text = objDataReader["linkdesc"].ToString();

				if(objDataReader["url"].ToString() != "")
					txtURL.Text = objDataReader["url"].ToString();

				if(objDataReader["keywords"].ToString() != "")
					txtKeywords.Text = objDataReader["keywords"].ToString();

				if(objDataReader["reciprocallink"].ToString() != "")
					txtReciprocalLink.Text = objDataReader["reciprocallink"].ToString();

			}
			// The reader is closed whether or not a row was found.
			objDataReader.Close();

		}
	}
}
//End Of File
