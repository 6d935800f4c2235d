/*
 * Builds the OLE DB connection string by rewriting the parts of the Conn app setting. The data
 * source is pointed at DirectoryServices.mdb in the site root, the user id part is replaced by a
 * Jet database password entry, and the password part is emptied.
 */
using System;
using System.Web;
using System.Configuration;

namespace DirectoryService
{
    /// <summary>
    /// Summary description for clsGetString.
    /// </summary>
    public class clsGetString
    {
        public static string GetConString()
        {
            string strPath = string.Empty;
            // MapPath resolves against the current request, so a page under Admin maps to
            // Admin\DirectoryServices.mdb. Removing the admin segment in three casings points
            // every page at the root file; for example, C:\site\Admin\DirectoryServices.mdb
            // becomes C:\site\DirectoryServices.mdb.
            strPath = System.Web.HttpContext.Current.Server.MapPath("DirectoryServices.mdb");

            strPath = strPath.Replace(@"admin\", @"");
            strPath = strPath.Replace(@"Admin\", @"");
            strPath = strPath.Replace(@"ADMIN\", @"");
            strPath = strPath.Replace(@"/Admin/", @"/");
            string strCon = System.Configuration.ConfigurationSettings.AppSettings["Conn"];

            string[] arrCon;
            char[] chrOne=new char[]{';'};
            string[] arrPieceMeal;
            char[] chrEqual=new char[]{'='};

            // Keys are compared in lower case on the text before '='. A missing Conn setting
            // leaves strCon null, and Split then throws NullReferenceException. The emptied
            // Password part still gets its own ';' when the parts are joined.
            arrCon=strCon.Split(chrOne);
            arrPieceMeal=new string[2];

            for(int iCounter=0;iCounter<arrCon.Length;iCounter++)
            {
                arrPieceMeal=arrCon[iCounter].Split(chrEqual);

                if(arrPieceMeal[0].ToLower()=="data source")
                {
                    arrCon[iCounter]="Data Source="+strPath;
                    continue;
                }

                if(arrPieceMeal[0].ToLower()=="user id")
                {
                    arrCon[iCounter]="Jet OLEDB:Database Password=YOUR_DATABASE_PASSWORD";
                    continue;
                }

                if(arrPieceMeal[0].ToLower()=="password")
                {
                    arrCon[iCounter]="";
                    continue;
                }

            }
            strCon=string.Empty;
            for(int iCounter=0;iCounter<arrCon.Length;iCounter++)
                strCon=strCon+arrCon[iCounter]+";";

            // Drops the separator added after the last part.
            if(strCon!="")
                strCon = strCon.Substring(0, strCon.Length -1);
            
            return strCon;
        }
    }
}
