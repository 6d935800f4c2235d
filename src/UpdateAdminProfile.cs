/*
 * Saves the admin's password, name and email from the posted form into LogMast and AdminMast with
 * a single two-table update statement, opening and closing its own connection.
 */
using System;
using System.Data.OleDb;
using System.Web;

namespace DirectoryService
{
	/// <summary>
	/// Summary description for UpdateAdminProfile.
	/// </summary>
	public class UpdateAdminProfile
	{
		/// <summary>
		/// To Update Admin profile
		/// </summary>
		public static bool UpdateAdminProfilecommand(HttpContext context)
		{
			 
            DirectoryService.Admin.Default objAdmin = new DirectoryService.Admin.Default();
            string ucode = objAdmin.Session["Ucode"].ToString();
            string ulogname = objAdmin.Session["UserName"].ToString();
            string utype    = objAdmin.Session["Utype"].ToString();
            string Name        = context.Request.Form["txtName"].ToString();
            string email        = context.Request.Form["txtEmail"].ToString();
            string pwd          = context.Request.Form["txtPassword"].ToString();

 
            // Only the row with utype 'admin' and ucode 1 is touched, and the three values are
            // bound in placeholder order: password, name, email.
            string strSql = "update LogMast log,AdminMast admin set log.password=? , admin.name=? , admin.email=? where log.utype='admin' and log.ucode=1";
	        OleDbConnection oleDBconnection = new OleDbConnection(clsGetString.GetConString());
	        oleDBconnection.Open();
            OleDbCommand Cmd1 = new OleDbCommand(strSql, oleDBconnection);
            Cmd1.Parameters.Add("password", OleDbType.Char).Value = pwd;
            Cmd1.Parameters.Add("name", OleDbType.Char).Value = Name;
            Cmd1.Parameters.Add("email", OleDbType.Char).Value = email;
            // Exceptions from the update reach the caller after the connection is closed;
            // otherwise the method returns true, even if no row matched.
            try
            {
                Cmd1.ExecuteNonQuery();
            }
            finally
            {
                oleDBconnection.Close();
            }
            return true;
		}
	}
}
