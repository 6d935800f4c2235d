/*
 * Writes a posted link form into the database, using one OleDb transaction per call and reading
 * each value from the request form. SaveAddLinksCommand branches on the hidden hdnSubCatCode
 * field: a nonempty code other than 1 updates the custmast and subcatmast rows tied to that code,
 * while an empty code or 1 inserts new rows under KeyGen codes and raises both keygenmast
 * counters. SaveDirectory inserts a CatMast row under a KeyGen code and raises the CategoryCode
 * counter. On success each commits and returns true; a caught exception rolls back and returns
 * false, and finally closes the connection.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;

namespace DirectoryService
{
    /// <summary>
    /// Summary description for SaveAddLinks.
    /// </summary>
    public class SaveAddLinks
    {
        #region SaveFunctions

        /// <summary>
        /// The connection is opened and the transaction begun before the branch, so both the update
        /// path and the insert path run their statements under oTrans and release the connection in
        /// their own finally block.
        /// </summary>
        public static bool SaveAddLinksCommand(HttpContext context)
        {
   
            OleDbConnection oleDBconnection = new OleDbConnection(clsGetString.GetConString());
            oleDBconnection.Open();
            // Every command on this connection must have its Transaction set to oTrans, because
            // OleDb refuses to execute a command on a connection with a pending transaction unless
            // the command is enlisted in it.
            OleDbTransaction oTrans = oleDBconnection.BeginTransaction();
            string strSub = string.Empty;
            // The hidden field selects the path; for example "" or "1" leads to the insert branch,
            // while "57" leads to the update branch.
            strSub = context.Request.Form["hdnSubCatCode"].ToString();
            if (strSub != "" && Convert.ToInt32(strSub) != 1) 
            {
                try
                {
                    OleDbCommand Command = new OleDbCommand();
                    Command.Transaction = oTrans;
                    Command.CommandType = CommandType.Text;
                    Command.Connection = oleDBconnection;
                    string strCustCode = string.Empty;
                    // OleDb binds ? placeholders by position, not by the names given to
                    // Parameters.Add, so each command in this method must add its values in the
                    // same order as the placeholders appear in its text.
                    string strCust = " select custcode from subcatmast where SubCatCode=? ";
                    OleDbCommand cmdCust = new OleDbCommand(strCust, oleDBconnection);
                    cmdCust.Transaction = oTrans;
                    cmdCust.Parameters.Add("SubCatCode", OleDbType.Char).Value = strSub;
                    OleDbDataReader dr = cmdCust.ExecuteReader();
                    // If several rows match, the last one read wins; if none match, strCustCode
                    // stays empty and the custmast update below then targets custcode ''.
                    while (dr.Read())
                    {
                        strCustCode = dr[0].ToString();
                    }
                    dr.Close();
                    string custmast;
                    // The update text is built piece by piece: a nonempty field gets a placeholder
                    // and a parameter, and an empty one is written as the literal '' with no
                    // parameter. For example, an empty email and a nonempty name give "Update
                    // custmast set email='',ContactName=? where custcode=?" with two parameters,
                    // ContactName then custcode.
                    string strUpdatecustmast = "Update custmast set ";
                    string strcustwhere = " where custcode=?";
                    string strEmail = context.Request.Form["txtEmail"].ToString();
                    string strYourName = context.Request.Form["txtYourName"].ToString();
                    Command.Parameters.Clear();
                    if (strEmail != "") { strUpdatecustmast = strUpdatecustmast + "email=?"; Command.Parameters.Add("email", OleDbType.Char).Value = strEmail; }
                    else { strUpdatecustmast = strUpdatecustmast + "email=''"; }

                    if (strYourName != "") { strUpdatecustmast = strUpdatecustmast + ",ContactName=?"; Command.Parameters.Add("ContactName", OleDbType.Char).Value = strYourName; }
                    else { strUpdatecustmast = strUpdatecustmast + ",ContactName=''"; }

                    custmast = strUpdatecustmast + strcustwhere;
                    // The key parameter is added last because "where custcode=?" holds the last
                    // placeholder in the text.
                    Command.Parameters.Add("custcode", OleDbType.Char).Value = strCustCode;
                    Command.CommandText = custmast;
                    Command.ExecuteNonQuery();

                    string subcatmast;
                    string strUpdatesubcat = "Update subcatmast set ";
                    string strsubcatwhere = " where subcatcode=?";
                    string strCategory = context.Request.Form["ddlCategory"].ToString();
                    string strTitle = context.Request.Form["txtTitle"].ToString();
                    string strDescription = context.Request.Form["txtDescription"].ToString();
                    string strKeywords = context.Request.Form["txtKeywords"].ToString();
                    string strURL = context.Request.Form["txtURL"].ToString();
                    string strreciprocal_link = context.Request.Form["txtReciprocalLink"].ToString();
                    string strExp = context.Request.Form["ddlExpDate"].ToString();
                    // ExpDate keeps DateTime's default value unless ddlExpDate is one of the
                    // listed month counts; for example "6" sets it to six months after the
                    // server's current local time, and "480" sets it to forty years later.
                    DateTime ExpDate = default(DateTime);
                    if (strExp == "480") ExpDate = System.DateTime.Now.AddMonths(480);
                    if (strExp == "3") ExpDate = System.DateTime.Now.AddMonths(3);
                    if (strExp == "6") ExpDate = System.DateTime.Now.AddMonths(6);
                    if (strExp == "9") ExpDate = System.DateTime.Now.AddMonths(9);
                    if (strExp == "12") ExpDate = System.DateTime.Now.AddMonths(12);

                    // Command is reused for the second update, so clearing drops the custmast
                    // parameters and the subcatmast placeholders are matched from the first
                    // position again.
                    Command.Parameters.Clear();
                    if (strCategory != "") { strUpdatesubcat = strUpdatesubcat + "categorycode=?"; Command.Parameters.Add("categorycode", OleDbType.Char).Value = strCategory; }
                    else { strUpdatesubcat = strUpdatesubcat + "categorycode=''"; }

                    if (strTitle != "") { strUpdatesubcat = strUpdatesubcat + ",LinkText=?"; Command.Parameters.Add("LinkText", OleDbType.Char).Value = strTitle; }
                    else { strUpdatesubcat = strUpdatesubcat + ",LinkText=''"; }

                    if (strDescription != "") { strUpdatesubcat = strUpdatesubcat + ",LinkDesc=?"; Command.Parameters.Add("LinkDesc", OleDbType.Char).Value = strDescription; }
                    else { strUpdatesubcat = strUpdatesubcat + ",LinkDesc=''"; }

                    if (strKeywords != "") { strUpdatesubcat = strUpdatesubcat + ",Keywords=?"; Command.Parameters.Add("Keywords", OleDbType.Char).Value = strKeywords; }
                    else { strUpdatesubcat = strUpdatesubcat + ",Keywords=''"; }

                    if (strURL != "") { strUpdatesubcat = strUpdatesubcat + ",URL=?"; Command.Parameters.Add("URL", OleDbType.Char).Value = strURL; }
                    else { strUpdatesubcat = strUpdatesubcat + ",URL=''"; }

                    // ExpMonth stores the raw dropdown text, while ExpDate is always bound as a
                    // parameter, even when it still holds the default value.
                    if (strExp != "") { strUpdatesubcat = strUpdatesubcat + ",ExpMonth=?"; Command.Parameters.Add("ExpMonth", OleDbType.Char).Value = strExp; }
                    else { strUpdatesubcat = strUpdatesubcat + ",ExpMonth=''"; }

                    strUpdatesubcat = strUpdatesubcat + ",ExpDate=?"; Command.Parameters.Add("ExpDate", OleDbType.Date).Value = ExpDate;

                    if (strreciprocal_link != "") { strUpdatesubcat = strUpdatesubcat + ",ReciprocalLink=?"; Command.Parameters.Add("ReciprocalLink", OleDbType.Char).Value = strreciprocal_link; }
                    else { strUpdatesubcat = strUpdatesubcat + ",ReciprocalLink=''"; }

                    // CreatedDate is reset by the database's Date() function on every edit, so an
                    // updated link carries the date of its last save.
                    strUpdatesubcat = strUpdatesubcat + ",CreatedDate=date()";

                    subcatmast = strUpdatesubcat + strsubcatwhere;
                    // As with custcode above, subcatcode is added last so that it matches the
                    // trailing "where subcatcode=?" placeholder.
                    Command.Parameters.Add("subcatcode", OleDbType.Char).Value = strSub;
                    Command.CommandText = subcatmast;
                    Command.ExecuteNonQuery();

                    /*********** To Commit All Executed Command Here *****************/
                    oTrans.Commit();
                   
                    /********** To Commit All Executed Command Here ******************/

                    return true;
                }
                catch (SystemException SysExp)
                {
                    // Rollback undoes the custmast update if the subcatmast update fails, so the
                    // two tables are not left half edited.
                    oTrans.Rollback();
                    return false;

                }
                finally
                {
                    oleDBconnection.Close();
                }
            }

            else
            {
                try
                {

                    string strCustCode = string.Empty;
                    // KeyGen supplies the customer and link codes before any statement runs; both
                    // codes are bound as parameters of the inserts below.
                    KeyGen objKeyGen = new KeyGen();
                    strCustCode = objKeyGen.GenerateCustCode();

                    string strSubCatCode = string.Empty;
                    strSubCatCode = objKeyGen.GenerateSubCatCode();

                    string queryCustMast = "INSERT INTO CustMast (CustCode,Email,ContactName,createddate) VALUES (?, ?, ?,Date())";
                    string strYourName = context.Request.Form["txtYourName"].ToString();
                    string strEmail = context.Request.Form["txtEmail"].ToString();
                    OleDbCommand CustMastCmd = new OleDbCommand(queryCustMast, oleDBconnection);
                    CustMastCmd.Transaction = oTrans;

                    CustMastCmd.Parameters.Add("CustCode", OleDbType.Char).Value = strCustCode;
                    // Empty email or name fields are stored as DBNull here, whereas the update
                    // branch writes ''.
                    if (strEmail != "") { CustMastCmd.Parameters.Add("Email", OleDbType.Char).Value = strEmail; }
                    else { CustMastCmd.Parameters.Add("Email", OleDbType.Char).Value = System.DBNull.Value; }
                    if (strYourName != "") { CustMastCmd.Parameters.Add("ContactName", OleDbType.Char).Value = strYourName; }
                    else { CustMastCmd.Parameters.Add("ContactName", OleDbType.Char).Value = System.DBNull.Value; }
                    CustMastCmd.ExecuteNonQuery();
                    CustMastCmd.Parameters.Clear();

                    // The twelve columns take eight placeholders before Date() and three after it,
                    // so parameters are added in the order CustCode, SubCatCode, CategoryCode,
                    // LinkText, LinkDesc, Keywords, URL, ReciprocalLink, then Active, ExpDate,
                    // ExpMonth.
                    string querysubcatmast = "INSERT INTO subcatmast (CustCode,SubCatCode,CategoryCode,LinkText,LinkDesc,Keywords,URL ,ReciprocalLink,CreatedDate,Active ,ExpDate,ExpMonth) VALUES (? , ? , ? , ? , ? , ? , ? , ? , Date() , ?,?,?)";
                    string strCategory = context.Request.Form["ddlCategory"].ToString();
                    string strTitle = context.Request.Form["txtTitle"].ToString();
                    string strDescription = context.Request.Form["txtDescription"].ToString();
                    string strKeywords = context.Request.Form["txtKeywords"].ToString();
                    string strURL = context.Request.Form["txtURL"].ToString();
                    string strreciprocal_link = context.Request.Form["txtReciprocalLink"].ToString();



                    OleDbCommand SubCatMastCmd = new OleDbCommand(querysubcatmast, oleDBconnection);
                    SubCatMastCmd.Transaction = oTrans;
                    SubCatMastCmd.Parameters.Add("CustCode", OleDbType.Char).Value = strCustCode;
                    SubCatMastCmd.Parameters.Add("SubCatCode", OleDbType.Char).Value = strSubCatCode;
                    if (strCategory != "") { SubCatMastCmd.Parameters.Add("CategoryCode", OleDbType.Char).Value = strCategory; }
                    else { SubCatMastCmd.Parameters.Add("CategoryCode", OleDbType.Char).Value = System.DBNull.Value; }

                    if (strTitle != "") { SubCatMastCmd.Parameters.Add("LinkText", OleDbType.Char).Value = strTitle; }
                    else { SubCatMastCmd.Parameters.Add("LinkText", OleDbType.Char).Value = System.DBNull.Value; }

                    if (strDescription != "") { SubCatMastCmd.Parameters.Add("LinkDesc", OleDbType.Char).Value = strDescription; }
                    else { SubCatMastCmd.Parameters.Add("LinkDesc", OleDbType.Char).Value = System.DBNull.Value; }

                    if (strKeywords != "") { SubCatMastCmd.Parameters.Add("Keywords", OleDbType.Char).Value = strKeywords; }
                    else { SubCatMastCmd.Parameters.Add("Keywords", OleDbType.Char).Value = System.DBNull.Value; }

                    if (strURL != "") { SubCatMastCmd.Parameters.Add("URL", OleDbType.Char).Value = strURL; }
                    else { SubCatMastCmd.Parameters.Add("URL", OleDbType.Char).Value = System.DBNull.Value; }

                    if (strreciprocal_link != "") { SubCatMastCmd.Parameters.Add("ReciprocalLink", OleDbType.Char).Value = strreciprocal_link; }
                    else { SubCatMastCmd.Parameters.Add("ReciprocalLink", OleDbType.Char).Value = System.DBNull.Value; }

                    // In this branch the code is either empty or parses to 1, so Active becomes 1
                    // for "1" and 0 for an empty code.
                    if (strSub != "")
                        if (Convert.ToInt32(strSub) != 1)
                            SubCatMastCmd.Parameters.Add("Active", OleDbType.Integer).Value = 0;
                        else
                            SubCatMastCmd.Parameters.Add("Active", OleDbType.Integer).Value = 1;
                    else
                        SubCatMastCmd.Parameters.Add("Active", OleDbType.Integer).Value = 0;

                    // Only a code of 1 gets a computed ExpDate and the posted ExpMonth; an empty
                    // code stores a null ExpDate and ExpMonth 0. For example "1" with ddlExpDate
                    // "12" stores a date twelve months ahead and ExpMonth "12".
                    if (strSub != "")
                    {
                        string strExp = context.Request.Form["ddlExpDate"].ToString();
                        DateTime ExpDate = default(DateTime);
                        if (strExp == "480") ExpDate = System.DateTime.Now.AddMonths(480);
                        if (strExp == "3") ExpDate = System.DateTime.Now.AddMonths(3);
                        if (strExp == "6") ExpDate = System.DateTime.Now.AddMonths(6);
                        if (strExp == "9") ExpDate = System.DateTime.Now.AddMonths(9);
                        if (strExp == "12") ExpDate = System.DateTime.Now.AddMonths(12);

                        if (Convert.ToInt32(strSub) != 1)
                        {
                            SubCatMastCmd.Parameters.Add("ExpDate", OleDbType.Date).Value = DBNull.Value;
                            SubCatMastCmd.Parameters.Add("ExpMonth", OleDbType.Char).Value = 0;
                        }

                        else
                        {
                            SubCatMastCmd.Parameters.Add("ExpDate", OleDbType.Date).Value = ExpDate;
                            SubCatMastCmd.Parameters.Add("ExpMonth", OleDbType.Char).Value = strExp;
                        }
                    }
                    else
                    {
                        SubCatMastCmd.Parameters.Add("ExpDate", OleDbType.Date).Value = DBNull.Value;
                        SubCatMastCmd.Parameters.Add("ExpMonth", OleDbType.Char).Value = 0;
                    }
                    SubCatMastCmd.Transaction = oTrans;
                    SubCatMastCmd.ExecuteNonQuery();
                    SubCatMastCmd.Parameters.Clear();

                    // Each counter is raised by one in its own statement; both run under oTrans,
                    // so they commit or roll back together with the inserts.
                    string querycustcode = "update keygenmast set custcode=custcode+1";
                    OleDbCommand KeyCustCodeCmd = new OleDbCommand(querycustcode, oleDBconnection);
                    KeyCustCodeCmd.Transaction = oTrans;
                    KeyCustCodeCmd.ExecuteNonQuery();
                    KeyCustCodeCmd.Parameters.Clear();

                    string querysubcatcode = "update keygenmast set subcatcode=subcatcode+1";
                    OleDbCommand KeySubCatCodeCmd = new OleDbCommand(querysubcatcode, oleDBconnection);
                    KeySubCatCodeCmd.Transaction = oTrans;
                    KeySubCatCodeCmd.ExecuteNonQuery();
                    KeySubCatCodeCmd.Parameters.Clear();

                    /*********** To Commit All Executed Command Here *****************/
                    oTrans.Commit();
                    /********** To Commit All Executed Command Here ******************/

                    return true;
                }
                catch (Exception SysExp)
                {
                    // Rollback discards any inserts and counter updates already executed in this
                    // branch, and the caller receives false.
                    oTrans.Rollback();
                    return false;
                }
                // Closing Connection Object
                finally
                {
                    oleDBconnection.Close();
                }
            }
        }
        #endregion

        #region AdminSave

        /// <summary>
        /// The category code is taken from KeyGen before the transaction starts; the catmast insert
        /// and the counter update then both run under oTrans.
        /// </summary>
        public static bool SaveDirectory(HttpContext context)
        {
            OleDbConnection oleDBconnection = new OleDbConnection(clsGetString.GetConString());
            oleDBconnection.Open();
            
            string strCatCode = string.Empty;
            KeyGen objKeyGen = new KeyGen();
            strCatCode = objKeyGen.GenerateKeyValue("CategoryCode");
            OleDbTransaction oTrans = oleDBconnection.BeginTransaction();
            try
            {
                OleDbCommand Command = new OleDbCommand();
                Command.CommandType = CommandType.Text;
                Command.Connection = oleDBconnection;

                // Only CategoryCode, RootLinkText and Description are parameters; Active is fixed
                // at 1, CreatedDate comes from Date(), and empty directory or description fields
                // are stored as DBNull.
                string catmast = "INSERT INTO CatMast (CategoryCode,RootLinkText,Description,Active,CreatedDate) VALUES (?, ?, ?,1,Date())";
                string strDirectory = context.Request.Form["txtDirectory"].ToString();
                string strDescription = context.Request.Form["txtDirDes"].ToString();

                
                OleDbCommand catCmd = new OleDbCommand(catmast, oleDBconnection);
                catCmd.Transaction = oTrans;
                catCmd.Parameters.Add("CategoryCode", OleDbType.Char).Value = strCatCode;
                if (strDirectory != "") { catCmd.Parameters.Add("RootLinkText", OleDbType.Char).Value = strDirectory; }
                else { catCmd.Parameters.Add("RootLinkText", OleDbType.Char).Value = System.DBNull.Value; }
                if (strDescription != "") { catCmd.Parameters.Add("Description", OleDbType.Char).Value = strDescription; }
                else { catCmd.Parameters.Add("Description", OleDbType.Char).Value = System.DBNull.Value; }
                catCmd.ExecuteNonQuery();
                catCmd.Parameters.Clear();



                // The counter update shares the transaction with the insert, so if this update
                // fails, the rollback also removes the new catmast row.
                string querycatcode = "update keygenmast set CategoryCode=CategoryCode+1";
                OleDbCommand KeyCatCodeCmd = new OleDbCommand(querycatcode, oleDBconnection);
                KeyCatCodeCmd.Transaction = oTrans;
                KeyCatCodeCmd.ExecuteNonQuery();
                KeyCatCodeCmd.Parameters.Clear();

                oTrans.Commit();
                // The connection is closed here and again in finally; calling Close on an already
                // closed OleDbConnection does not throw.
                oleDBconnection.Close();
                return true;
            }
            catch (Exception SysExp)
            {
                // Rollback returns the database to its state before the catmast insert, and the
                // method reports false instead of rethrowing.
                oTrans.Rollback();
                return false;
            }
            finally
            {
                oleDBconnection.Close();
            }
        }
        #endregion
    }
}
