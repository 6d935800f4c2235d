/*
 * Admin profile page that shows the admin's name and email and takes a new password. On each
 * authenticated load it reads the fieldmapping table and sets the caption of each Label whose row
 * names it, then attaches client-side checks and fills the text boxes through DataBind. Submit
 * hands the request to UpdateAdminProfilecommand, shows an alert and reloads the fields from the
 * database.
 */
namespace DirectoryService
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
		
	/// <summary>
	///		Summary description for AdminProfile.
	/// </summary>
	public class AdminProfile : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label cptName;
		protected System.Web.UI.WebControls.Label cptEmail;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.Label cptPwd;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.Label cptCPwd;
		protected System.Web.UI.WebControls.TextBox txtCPassword;
		protected System.Web.UI.WebControls.ImageButton submit;
		protected System.Web.UI.WebControls.ImageButton reset;
		protected System.Web.UI.WebControls.TextBox txtName;
		/// <summary>
		/// Set to "Saved" only when the update returns true; submit_Click does not read it.
		/// </summary>
		public string strScript="";

		private void Page_Load(object sender, System.EventArgs e)
		{
			Response.Expires = -1;
			if(Session["UserInfo"]!=null)
			{
				if(Session["UserInfo"].ToString()!=string.Empty)
				{
					DataSet ds = FetchAdminfields();
					foreach(DataRow dr in ds.Tables[0].Rows)
					{
						try
						{
							// FieldName "Email" targets control "cptEmail". A row naming a missing
							// control throws on the null cast, and the empty catch skips that row.
							if (dr["ControlType"].ToString()=="Label")
								((Label)Page.FindControl("cpt" + dr["FieldName"] )).Text = dr["FieldCaption"].ToString();
						}
						catch {}
					}
					txtEmail.Attributes.Add("onblur","return checkemail(this);");
					submit.Attributes.Add("onclick","return validate();");
					reset.Attributes.Add("onclick","return resetAll();");
					// This calls the page's own DataBind, which hides Page.DataBind, so no control
					// data-binding expressions are evaluated. It runs on every request, postbacks
					// included.
					DataBind();
				}
				else
					Response.Redirect("Default.aspx");
			}
			else
				Response.Redirect("Default.aspx");
		}
		/// <summary>
		/// Only the first row is read, and an empty Name or Email leaves the matching text box as
		/// it was.
		/// </summary>
		public void DataBind()
		{
			System.Data.OleDb.OleDbDataReader dr = Bind();
			if(dr.Read())
			{
				if (dr["Name"].ToString()!="")
					txtName.Text = dr["Name"].ToString();
				if (dr["Email"].ToString()!="")
					txtEmail.Text = dr["Email"].ToString();
			}
			dr.Close();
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
			this.submit.Click += new System.Web.UI.ImageClickEventHandler(this.submit_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Fills every fieldmapping row into a table named "Admin", which callers read as
		/// Tables[0].
		/// </summary>
		public static System.Data.DataSet FetchAdminfields()
		{
			System.Data.OleDb.OleDbConnection Edconnection = new System.Data.OleDb.OleDbConnection(clsGetString.GetConString() );
			Edconnection.Open();
			string strselect= "select  * from fieldmapping";
			System.Data.OleDb.OleDbCommand Edcommand = new System.Data.OleDb.OleDbCommand(strselect,Edconnection);
			System.Data.DataSet ds = new System.Data.DataSet();
			System.Data.OleDb.OleDbDataAdapter sqlAdpt = new System.Data.OleDb.OleDbDataAdapter(Edcommand);
			sqlAdpt.Fill(ds,"Admin");
			Edconnection.Close();
			return ds;
		}
		/// <summary>
		/// The query lists two tables without a join, so it returns their cross product, and
		/// DataBind uses only its first row. CloseConnection means the caller's dr.Close also
		/// closes the connection, so the caller owns the reader.
		/// </summary>
		public static System.Data.OleDb.OleDbDataReader Bind()
		{
			try
			{
				System.Data.OleDb.OleDbConnection Edconnection = new System.Data.OleDb.OleDbConnection(clsGetString.GetConString() );
				Edconnection.Open();
				string strselect= "select * from adminmast,logmast";
				System.Data.OleDb.OleDbCommand Edcommand = new System.Data.OleDb.OleDbCommand ( strselect,Edconnection);
				System.Data.OleDb.OleDbDataReader Eddr = Edcommand.ExecuteReader(CommandBehavior.CloseConnection);
				return Eddr;
			}
			catch(System.Exception ErrExp)
			{
				// Rethrows as a plain Exception carrying the original exception's full text as its
				// message.
				throw new System.Exception(ErrExp.ToString());
			}
		}
		public void UpdateFunction()
		{
			HttpContext objcontext = new HttpContext(Request,Response);
			if(UpdateAdminProfile.UpdateAdminProfilecommand(objcontext))
				strScript="Saved";
			}

		private void submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			UpdateFunction();
			// The alert is registered after the update call, and the fields are then reloaded from
			// the database.
			Page.RegisterClientScriptBlock("NoRec","<script>alert('Successfully Saved.')</script>" );
			DataBind();
		}
	}
}
