using System;
using System.Web;

using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace DirectoryService
{
	/// <summary>
	/// Summary description for Ajax.
	/// </summary>
	public class Ajax : System.Web.UI.Page
	{
		#region Web Form Designer generated code
		/// <summary>
		/// Answers only when type is ChkDirectory. Any other type writes nothing from here.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Response.Expires = -1;

			string stype = Request.QueryString["type"];

			if(stype=="ChkDirectory")
			{
				string sCatcode = Request.QueryString["Catcode"];
				
				ChkDirectory(sCatcode);
			}
		}
		/// <summary>
		/// Writes "False" when a category with this RootLinkText already exists and "True" when
		/// none does. A null name is matched as the empty string, and a stored empty name still
		/// yields "True", since only a non-empty result counts.
		/// </summary>
		public static void ChkDirectory(string Category)
		{
			string Result=string.Empty;

			OleDbConnection cnnDir = new OleDbConnection(clsGetString.GetConString());
			cnnDir.Open();
			string Q1 = "Select RootLinkText from catmast where RootLinkText=?";
			OleDbCommand cmd1 = new OleDbCommand(Q1,cnnDir);
			cmd1.Parameters.AddWithValue("@RootLinkText", Category == null ? string.Empty : Category);
			OleDbDataReader rd;

			rd=cmd1.ExecuteReader();

			while(rd.Read())
			{
				Result = rd[0].ToString();
			}
			rd.Close();
			cnnDir.Close();
			if(Result != "")
			{
				HttpContext.Current.Response.Write("False");
			}
			else
			{
				HttpContext.Current.Response.Write("True");			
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
