/*
 * Admin login page that checks the license on every load and logs users in on submit. The license
 * check passes the key from GetKey to ValidateLicenseLogin, which returns a "flag~limit" string.
 * When the flag is "true", the count from CheckLicense is compared with the limit, and the
 * remaining allowance goes into hidden field ChkLic. On submit, login validates the credentials,
 * stores user details in the session, and grants admin access only to the user name "admin".
 */
namespace DirectoryService.Admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Win32;
	public class Default : System.Web.UI.Page
	{
		// Declaration of Controls
		protected System.Web.UI.WebControls.TextBox txtUserName;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.ImageButton btnSubmit;
		protected System.Web.UI.HtmlControls.HtmlInputImage Image1;
		ListDirectoryInfo objlic = new ListDirectoryInfo();
		ValidateLicense objgetLic = new ValidateLicense();
		protected System.Web.UI.HtmlControls.HtmlGenericControl Body;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ChkLic;

			#region PageLoad
			private void Page_Load(object sender, System.EventArgs e)
			{
				Response.Expires = -1;	
				// The client-side validate function runs first, and returning false from it
				// cancels the postback.
				btnSubmit.Attributes.Add("Onclick","return validate();");

				////License Start ///
				string currRec = objlic.GetKey();
				string strLicStatus = objgetLic.ValidateLicenseLogin(currRec);
				// With "true~10" and a count of 7, ChkLic becomes "3". A count of 12 or a negative
				// count gives "0". Any flag other than "true" leaves ChkLic unchanged.
				string[] strstatus = strLicStatus.Split('~');
				if (strstatus[0].ToString() == "true")
				{

					int recCnt = ListDirectoryInfo.CheckLicense();
					if(recCnt > System.Convert.ToInt32(strstatus[1].ToString()))
						ChkLic.Value="0";
					else if(recCnt < 0)
						ChkLic.Value="0";
					else if(recCnt <= System.Convert.ToInt32(strstatus[1].ToString()))
					{
						int nLic = System.Convert.ToInt32(strstatus[1].ToString()) - recCnt;
						ChkLic.Value = nLic.ToString();
					}
					else
						ChkLic.Value = "0";
				}

						///// License END ////

			}
			#endregion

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
				this.btnSubmit.Click += new System.Web.UI.ImageClickEventHandler(this.btnSubmit_Click);
				this.Image1.ServerClick += new System.Web.UI.ImageClickEventHandler(this.Image1_ServerClick);
				this.Load += new System.EventHandler(this.Page_Load);

			}
			#endregion

			private void btnSubmit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
			{
				this.login();
			}
			
			private void Image1_ServerClick(object sender, System.Web.UI.ImageClickEventArgs e)
			{
				// Clears both credential boxes on the server, acting as a reset.
				txtPassword.Text="";
				txtUserName.Text="";
			}
			public void login()
			{
				string strUserName=txtUserName.Text;
				string strPassword=txtPassword.Text;
				ListDirectoryInfo objInfo = new ListDirectoryInfo();
				// The UpdateLic call after this runs on every login attempt, whether the
				// credentials were valid or not.
				bool validLogin = objInfo.ValidLogin(strUserName,strPassword);
				//License START //
				ListDirectoryInfo.UpdateLic();
				//License END //
				if(validLogin)
				{
					
					string strLogInfo=string.Empty;
					strLogInfo = objInfo.LoginInfo(strUserName,strPassword);
					// Fields in the '^'-separated string are 0 for user name, 2 for user type and
					// 3 for user code.
					string[] strLogValues  = strLogInfo.Split('^');
					
					Session["Ucode"] = strLogValues[3];
					Session["Utype"] = strLogValues[2];
					Session["UserName"] = strLogValues[0];

					// Only "admin", compared without regard to case, gets UserInfo set, and the
					// other admin pages check that key, so any other valid user is sent back to
					// this page.
					if(strUserName.ToLower()=="admin")
					{
						Session["UserInfo"] = "admin";
						Response.Redirect("PendingLinks.aspx");
					}
					else 
						Response.Redirect("Default.aspx");
				}
				else
				{
					string strScript = "<script>alert('Login Failed. Please try again...');</script>";
					RegisterClientScriptBlock( "nothing", strScript );
				}
			}


		}
}
