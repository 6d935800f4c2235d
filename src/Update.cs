/*
 * Edits, moves and deletes directory categories and their links through OleDb commands; each
 * method opens its own connection and closes it in finally. UpdateDirectory rewrites a CatMast row
 * from the posted form and reports failure as false. MoveCategory reassigns one subcatmast row to
 * another category. DeleteCategory removes a category, its links and their customers in one
 * transaction and rethrows on failure.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;

namespace DirectoryService
{
  
	///<summary>
	/// Update the Directory Details
	/// </summary>
	public class Update
	{

        #region Update Command
       
		///<summary>
		/// Update the Directory Details
		/// </summary>
		public static bool UpdateDirectory(HttpContext context, string catcode)
		{
            OleDbConnection oleDBconnection = new OleDbConnection(clsGetString.GetConString());
            oleDBconnection.Open();
            try
            {
                OleDbCommand Command = new OleDbCommand();
                Command.CommandType = CommandType.Text;
                Command.Connection = oleDBconnection;

                string catmast;
                string strUpdatecat = "Update CatMast set ";
                string strcatwhere = " where CategoryCode=?";

                string strDirectory = context.Request.Form["txtDirectory"].ToString();
                string strDescription = context.Request.Form["txtDirDes"].ToString();

                // Empty fields become the literal '' and get no parameter; for example, both
                // fields empty give "Update CatMast set RootLinkText='',Description='' where
                // CategoryCode=?" with only the key bound.
                if (strDirectory != "") { strUpdatecat = strUpdatecat + "RootLinkText=?"; Command.Parameters.Add("RootLinkText", OleDbType.Char).Value = strDirectory; }
                else { strUpdatecat = strUpdatecat + "RootLinkText=''"; }
                if (strDescription != "") { strUpdatecat = strUpdatecat + ",Description=?"; Command.Parameters.Add("Description", OleDbType.Char).Value = strDescription; }
                else { strUpdatecat = strUpdatecat + ",Description=''"; }
                catmast = strUpdatecat + strcatwhere;
                // The key is added last to match the final placeholder, and a null catcode is
                // bound as an empty string.
                Command.Parameters.Add("CategoryCode", OleDbType.Char).Value = catcode ?? string.Empty;
                Command.CommandText = catmast;
                Command.ExecuteNonQuery();
                oleDBconnection.Close();
                return true;
            }
            catch (Exception SysExp)
            {
                // No transaction is used here, so false means the single update threw; the
                // exception itself is discarded.
                return false;
            }
            finally
            {
                oleDBconnection.Close();
            }

		}

		#endregion

		#region Move Command

		///<summary>
		/// Move the Directory Details
		/// </summary>
        public static bool MoveCategory(string Catcode, string Subcatcode)
		{
			OleDbConnection oleDBconnection = new OleDbConnection(clsGetString.GetConString());
			oleDBconnection.Open();
			string Cmdstr="update Subcatmast set CategoryCode =? where SubCatcode=?";
			OleDbCommand Cmd1=new OleDbCommand(Cmdstr,oleDBconnection); 			
			Cmd1.Parameters.Add("CategoryCode", OleDbType.Char).Value = Catcode ?? string.Empty;
			Cmd1.Parameters.Add("SubCatcode", OleDbType.Char).Value = Subcatcode ?? string.Empty;
			// Exceptions from the update propagate to the caller; true is returned whenever the
			// update runs, even if no row matched.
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

		#endregion

		#region Delete Command

		///<summary>
		/// delete the Directory Details
		/// </summary>
        public static void DeleteCategory(string Catcode)
		{
			OleDbConnection oleDBconnection = new OleDbConnection(clsGetString.GetConString());
                        oleDBconnection.Open();
                        OleDbTransaction oTransaction=oleDBconnection.BeginTransaction();
			    try
			    {
				string strcat="Delete from catmast where categorycode=?";
				OleDbCommand Cmdcat = new OleDbCommand(strcat,oleDBconnection,oTransaction);
				Cmdcat.Parameters.Add("categorycode", OleDbType.Char).Value = Catcode ?? string.Empty;
				Cmdcat.ExecuteNonQuery();

				string strCustCode= string.Empty;
				// Customer codes must be read before the subcatmast delete below, because that
				// delete removes the rows that link customers to this category.
				string strCust = "Select CustCode from Subcatmast where CategoryCode=?";
				OleDbCommand cmdCust = new OleDbCommand(strCust,oleDBconnection,oTransaction);		
				cmdCust.Parameters.Add("CategoryCode", OleDbType.Char).Value = Catcode ?? string.Empty;
				OleDbDataReader dr = cmdCust.ExecuteReader();
				while(dr.Read())
				{
					strCustCode=strCustCode + dr[0].ToString() + ',';
					
				}
				dr.Close();
				// A comma follows every code, so the split ends with an empty entry; for example
				// codes A and B give "A,B," and the array {A, B, ""} of length 3, while no rows
				// give a single empty entry.
				string [] arrCustCodes = strCustCode.Split(',');

				string strSubCat = "Delete from Subcatmast where categorycode=?";
				OleDbCommand cmdSubCat = new OleDbCommand(strSubCat,oleDBconnection,oTransaction);
				cmdSubCat.Parameters.Add("categorycode", OleDbType.Char).Value = Catcode ?? string.Empty;
				cmdSubCat.ExecuteNonQuery();


				// The placeholder text and the parameters both come from PendingLinkService, which
				// is given the array's length and the array itself.
				string strcustMast = "delete from custmast where custcode in (" + PendingLinkService.GetInMarks(arrCustCodes.Length) + ") ";			
				OleDbCommand cmdCustMast = new OleDbCommand(strcustMast,oleDBconnection,oTransaction);
				PendingLinkService.AddInParameters(cmdCustMast,arrCustCodes);
				cmdCustMast.ExecuteNonQuery();
				cmdCustMast.Parameters.Clear();
               
				
				oTransaction.Commit();
				
			    }
			    catch (Exception SysExp)
			    {
			 
				// Rollback restores the category, links and customers already deleted, and the
				// exception is then rethrown to the caller.
				oTransaction.Rollback();
                throw SysExp;
			    }
	         finally
	        {			
	          	oleDBconnection.Close();	
				oleDBconnection.Dispose();
	        }	
		}

		#endregion
	}

}
