namespace DirectoryService.Admin
{
	using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
	using System.Data.OleDb;

	/// <summary>
	///	
	///		User controllable page . Responsible for altering the License of the Software.
	///		
	///		Function Name				:License
	///		Function Type				:Page Class
	///		Called From					:NULL.
	///		Return Type					:None.
	///		Parameters					:None.
	///		Aim							:Controllable Page of the Software .Used to check whether the 
	///									 License is Valid and Update accordingly  .
	///
	/// <para>
	///	        ClassName :DirectoryService.Admin.License
	///        </para>
	/// </summary>
	public class License : System.Web.UI.Page
	{
		/// <summary>
		///		Defines the submit for submitting the License key .
		/// </summary>		
		protected System.Web.UI.WebControls.ImageButton submit;

		/// <summary>
		///		Defines the txtkey for Textbox to Enter the Key.
		/// </summary>		
		protected System.Web.UI.WebControls.TextBox txtkey;
	
		/// <summary>
		///		Instance of ListDirectoryInfo Class to be used for GetKey section .
		/// </summary>		
		private ListDirectoryInfo objlic = new ListDirectoryInfo();
		private ValidateLicense lic=new ValidateLicense();
	
		/// <summary>
		///		Event Handler for License page.
		///		This section Containes the procedures to be called on the event changes.
		///		Output:Controlls the License of the program and it's functionality.
		/// </summary>
		/// <param name="sender">Page_Load.</param>
		/// <param name="e">System.EventArgs</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// This overwrites the posted text with the stored key on every load, postbacks
			// included. That is why submit_Click reads the typed key from the raw form.
			this.txtkey.Text=objlic.GetKey();	
			// The submit posts back only when fnValidate() returns true.
			this.submit.Attributes.Add("onclick","return fnValidate();");
		}//End Page_Load

		/// <summary>
		/// 	This method implements the EventHandler  for Admin - License page . This section containes the 
		///		events handler of Click and Load events .
		///     Input:Null.Output:Null
		/// </summary>
		/// <param name="e">System.EventArgs</param>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}//End OnInit
		

		private void InitializeComponent()
		{    
			this.submit.Click += new System.Web.UI.ImageClickEventHandler(this.submit_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		///		This method Checks for whether the Entered License Key is Valid or not.If Valid 
		///		Allows the UpdateLicense.
		/// </summary>
		/// <param name="sender">Btn</param>
		/// <param name="e">System.Web.UI.ImageClickEventArgs</param>
		private void submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string strKey=string.Empty;
			// A blank or whitespace-only key does nothing and shows no alert.
			if (Request.Form["txtkey"].ToString().Trim()!="")
			{
				strKey = Request.Form["txtkey"].ToString().Trim();
				string flg = lic.CheckLicense(strKey);
				// CheckLicense answers with a string, which is compared case-insensitively with
				// "TRUE".
				if(flg.ToUpper()=="TRUE")
				{
					// A key already on record is refused.
					if (!lic.IsLicenseExists(strKey))
					{
						UpdateLicense(strKey);						
					}
					else
					{
						this.Page.RegisterClientScriptBlock("script","<script>alert('Duplication of License. Licence not updated.');</script>");
					}						
				}
				else
				{
					this.Page.RegisterClientScriptBlock("script","<script>alert('Invalid License key. Licence not updated.');</script>");
				}
				// After any attempt, the box shows the key that is now stored.
				this.txtkey.Text=objlic.GetKey();
			}
		}//End submit_click

		/// <summary>
		/// 	This Method Updates the License values in the database.Used in Admin
		///     License page for the Updating License purpose.
		///     Input:License key.Output:License Update
		///     
		/// </summary>
		/// <param name="strKey">Sets the Value into the Database</param>
		public void UpdateLicense(string strKey)
		{
			// The alert is shown only after all three statements have completed. They run without
			// a transaction, so an exception after the first leaves the earlier changes in place.
			bool blRetVal=false;
			string strSql=string.Empty;
			OleDbConnection con= new OleDbConnection(clsGetString.GetConString());
			OleDbCommand cmd= new OleDbCommand();
			try
			{
				strSql="update submaster set keyvalue=? where keyname='License'";
			
				con.Open();
				cmd.Connection=con;
				cmd.CommandText=strSql;
				cmd.Parameters.Add(new OleDbParameter("@keyvalue",strKey));
				cmd.ExecuteNonQuery();

				strSql="insert into licensehistory(licensevalue) values(?)";
				cmd.Connection=con;
				cmd.CommandText=strSql;
				// Clearing is needed because the old keyvalue parameter would otherwise be bound
				// to the new ? marker.
				cmd.Parameters.Clear();
				cmd.Parameters.Add(new OleDbParameter("@licensevalue",strKey));
				cmd.ExecuteNonQuery();
                 
				// Date() is evaluated by the database engine, and every LicRegistration row is
				// updated.
				strSql="update LicRegistration set LicDate=Date()";
				cmd.Connection=con;
				cmd.CommandText=strSql;
				cmd.Parameters.Clear();
				cmd.ExecuteNonQuery();

				blRetVal=true;
				
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				con.Close();
			}
            
			if(blRetVal)
			{
				this.Page.RegisterClientScriptBlock("script","<script>alert('License Updated.');</script>");
			}
			
		}
	}//End Main
}//End Names
