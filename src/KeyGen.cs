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
    /// Class used to generate unique key code.
    /// </summary>
    public class KeyGen
    {
        /// <summary>
        /// Function to generate unique customer code , returns  10 digit customer code.
        /// </summary>
        /// <returns>Coded string</returns>
        public string GenerateCustCode()
        {
            string strkey=string.Empty;
            string strval = string.Empty;
            // Reads the stored customer code and left-pads it with zeros to ten characters.
            OleDbConnection objcon = new OleDbConnection(clsGetString.GetConString());
            objcon.Open();
            OleDbCommand objcmd = new OleDbCommand("select custcode from KeyGenMast", objcon);
            OleDbDataReader objread = objcmd.ExecuteReader();
            // Only the value of the last row read is kept.
            while (objread.Read())
                strval = objread["custcode"].ToString();
            objread.Close();
            objcon.Close();
            objcmd.Parameters.Clear();
            // The padding is 10 minus the value's length, so "123" gets seven zeros and becomes
            // "0000000123". A value longer than ten characters makes the count negative, and the
            // string constructor throws.
            strkey = new string('0', (10 - strval.Length));
            strkey = strkey + strval;
            return strkey;
        }

        /// <summary>
        /// Function to generate unique subcustomer code , returns  10 digit subcustomer code.
        /// </summary>
        /// <returns>Coded string</returns>
        public string GenerateSubCatCode()
        {
            string strkey = string.Empty;
            string strval = string.Empty;
            // Same padding as GenerateCustCode, applied to the subcatcode column.
            OleDbConnection objcon = new OleDbConnection(clsGetString.GetConString());
            objcon.Open();
            OleDbCommand objcmd = new OleDbCommand("select subcatcode from KeyGenMast", objcon);
            OleDbDataReader objread = objcmd.ExecuteReader();
            while (objread.Read())
                strval = objread["subcatcode"].ToString();
            objread.Close();
            objcon.Close();
            objcmd.Parameters.Clear();
            strkey = new string('0', (10 - strval.Length));
            strkey = strkey + strval;
            return strkey;
        }
        /// <summary>
        /// Function to generate unique key code , accepts value and returns  10 digit key.
        /// </summary>
        /// <param name="Field">Used to that field's value to be fetched fromdatabase</param>
        /// <returns>Coded string</returns>
        public string GenerateKeyValue(string Field)
        {
            string strkey=string.Empty;
            string strval = string.Empty;
            OleDbConnection objcon = new OleDbConnection(clsGetString.GetConString());
            objcon.Open();
            // A column name cannot be passed as a parameter, so Field is quoted as an identifier
            // using the open connection's quote characters.
            string strsql = "select " + new OleDbCommandBuilder().QuoteIdentifier(Field, objcon) + " from KeyGenMast";		
            OleDbCommand objcmd = new OleDbCommand(strsql, objcon);
            OleDbDataReader objread = objcmd.ExecuteReader();
            while (objread.Read())
                strval = objread[0].ToString();
            objread.Close();
            objcon.Close();
            objcmd.Parameters.Clear();
            strkey = new string('0',(10-strval.Length));
            strkey = strkey + strval;
            return strkey;
        }
    }
}
