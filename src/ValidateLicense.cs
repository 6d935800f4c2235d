/*
 * Passes license keys through the QuickDecrypt method of an imported class and checks whether a
 * key is recorded in licensehistory.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using ezlink32;

namespace DirectoryService
{
	/// <summary>
	/// Summary description for ValidateLicense.
	/// </summary>
	public class ValidateLicense
	{
		public ValidateLicense()
		{
            
		}

		public string CheckLicense(string lickey)
		{

            string strlicdecry = string.Empty;
            string licsite = string.Empty;
            string[] strlicArray;
			
            clsezlink32Class formvalcls = new clsezlink32Class();

            object QuickDecry = null;
            QuickDecry = lickey;
            strlicdecry = formvalcls.QuickDecrypt(QuickDecry);
            // Returns the first '~'-separated part; for example a result of "x~y~z" gives "x", and
            // a result without '~' is returned whole.
            strlicArray = strlicdecry.Split('~');
            licsite = strlicArray[0].ToString();
	
			return  licsite;
		}

        /// <summary>
        /// Unlike CheckLicense, this returns the whole QuickDecrypt result without splitting it.
        /// </summary>
        public string ValidateLicenseLogin(string lickey)
        {

            string strlicdecry = string.Empty;
            string licsite = string.Empty;
			
            clsezlink32Class formvalcls = new clsezlink32Class();

            object QuickDecry = null;
            QuickDecry = lickey;
            strlicdecry = formvalcls.QuickDecrypt(QuickDecry);

            return strlicdecry;
        }

        public bool IsLicenseExists(string strlic)
        {
            OleDbConnection oleDBconnection = new OleDbConnection(DirectoryService.clsGetString.GetConString());
            oleDBconnection.Open();

            string strcmd = "select * from licensehistory where licensevalue=?";
            OleDbCommand oleDbCmd = new OleDbCommand(strcmd, oleDBconnection);
            oleDbCmd.Parameters.Add("licensevalue", OleDbType.Char).Value = strlic ?? string.Empty;
            OleDbDataAdapter oleDbDataAdapter = new OleDbDataAdapter();
            oleDbDataAdapter.SelectCommand = oleDbCmd;

            // CloseConnection makes dr.Close also close the connection; a null key is matched as
            // an empty string.
            OleDbDataReader dr = oleDbCmd.ExecuteReader(CommandBehavior.CloseConnection);
            // HasRows is true when at least one row matches, and the method returns that value.
            bool blnExists = dr.HasRows;
            dr.Close();
            if (blnExists == true)
                return true;
            else
                return false;
        }
	}
}
