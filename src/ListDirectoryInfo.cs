using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Text;
namespace DirectoryService
{
	/// <summary>
	/// Each method opens its own connection from clsGetString.GetConString(). Methods that return
	/// an OleDbDataReader leave that connection open for the caller.
	/// </summary>
	public class ListDirectoryInfo
	{
		/// <summary>
		/// To get account details. 
		/// </summary>
		/// <returns>String containing necessory details.</returns>
		/// 

		public string GetSettings()
		{
			string strurl=string.Empty ;
			string strTitle=string.Empty ;
			string strDescription=string.Empty ;
			string strKeywords=string.Empty ;
			string strEmail=string.Empty ;
			string strreturn=string.Empty ;
			// Gets database connection string to connect working database
			OleDbConnection objcon=new OleDbConnection(clsGetString.GetConString());
			objcon.Open();
			// SQL statements to fetch data from database
			string strcommand="Select keyname,keyvalue from submaster";
			OleDbCommand objcmd =new OleDbCommand();
			objcmd .CommandText=strcommand;
			objcmd.Connection=objcon;
			OleDbDataReader objread=objcmd.ExecuteReader() ;
			while(objread.Read())
				// Conditions to build the string 
				if(objread["keyname"].ToString()=="CrawlURLVal")
					strurl=objread["keyvalue"].ToString();
				else if(objread["keyname"].ToString()=="Title")
					strTitle=objread["keyvalue"].ToString();
				else if(objread["keyname"].ToString()=="Description")
					strDescription=objread["keyvalue"].ToString();
				else if(objread["keyname"].ToString()=="Keywords")
					strKeywords=objread["keyvalue"].ToString();
				else if(objread["keyname"].ToString()=="Email")
					strEmail=objread["keyvalue"].ToString();
			objread.Close();
			objcon.Close();
			//Final string concatnation
			strreturn=strurl + "^" +strTitle + "^" +strDescription + "^" + strKeywords + "^" + strEmail;
			return strreturn;					
		}

        public DataSet GetAllDirectories()
        {
            OleDbConnection objcon = new OleDbConnection(clsGetString.GetConString());
            objcon.Open();
            // Only active categories with no LinkCode are returned.
            string strcommand = "SELECT * FROM CatMast where active=1 and linkcode Is Null";
            OleDbCommand objcmd = new OleDbCommand(strcommand, objcon);
            DataSet DS = new DataSet();
            OleDbDataAdapter objda = new OleDbDataAdapter(objcmd);
            objda.Fill(DS, "AllDirectory");
            objcon.Close();
            return DS;
        }
		/// <summary>
		/// To get Broken links details.
		/// </summary>
		/// <param name="strDt1">Starting date to get details.</param>
        /// <param name="strDt2">End date to get details.</param>
        /// <param name="strDirectory">Category for which the details is to be fetched.</param>
		/// <returns>Dataset containing details.</returns>
		/// 
		public DataSet GetBrokenLinksDetails( string strDt1,string strDt2,string strDirectory)
        {
            OleDbConnection objcon = new OleDbConnection(clsGetString.GetConString());
            StringBuilder strsqlsb = new StringBuilder();
            objcon.Open();
            strsqlsb.Append("SELECT scm.subcatcode,scm.categorycode, scm.LinkText, scm.LinkDesc, scm.URL, scm.ReciprocalLink, cm.rootlinktext FROM subcatmast AS scm LEFT JOIN catmast AS cm ON scm.categorycode=cm.categorycode ");
            strsqlsb.Append(" where scm.active=1");

			// The range applies only when both dates are given. Each date is written into the SQL
			// as a Jet #...# literal, with any '#' removed so the literal stays closed. BETWEEN
			// includes both ends.
			if (strDt1!="" && strDt2!="")
                strsqlsb.Append(" and scm.approveddate between #" + strDt1.Replace("#", "") + "# and #" + strDt2.Replace("#", "") + "#");
			
			// This check must match the one below. OleDb binds '?' by position, so the placeholder
			// and its parameter are added together or not at all.
			if ( strDirectory!="" && strDirectory !=null)
                strsqlsb.Append(" and scm.categorycode=?");
			
			OleDbCommand objcmd=new OleDbCommand(strsqlsb.ToString(),objcon);
			if ( strDirectory!="" && strDirectory !=null)
                objcmd.Parameters.AddWithValue("@categorycode", strDirectory);

            DataSet objds = new DataSet();
            OleDbDataAdapter objda = new OleDbDataAdapter(objcmd);
            objda.Fill(objds,"AllDirectories");
            objcon.Close();
            return objds;
            
        }

        /// <summary>
        /// To get key value.
        /// </summary>
        /// <returns>Key value.</returns>
        public string GetKey()
        {
            string key = string.Empty;
            OleDbConnection con = new OleDbConnection(clsGetString.GetConString());
            // Getting database connection string from clsGetString Class
            // Set database connection string
            con.Open();
            // SQL statement to get key value
            string strsql = "Select keyvalue from submaster where keyname='License'";
            OleDbCommand cmd = new OleDbCommand(strsql, con);
            OleDbDataReader read = cmd.ExecuteReader();
            while (read.Read())
            {
                key = read[0].ToString();
            }
            read.Close();
            return key;
        }

        /// <summary>
        /// To get directory names -Main Page.
        /// </summary>
        /// <returns>Dataset containing details.</returns>
        /// 
        public static DataSet GetDirectory()
        {
            // Gets database connection string to connect working database
            OleDbConnection objcon = new OleDbConnection(clsGetString.GetConString());
            objcon.Open();
            // SQL statements to fetch data from database
            string strdirectory = "SELECT switch(active=1,subcount,active=0,0) AS subcountnew,categorycode,description,RootLinkText,LinkCode,active,Mid(description, 1, 50) + '...' as SudDescription  FROM [SELECT catmast.categorycode, catmast.description,catmast.RootLinkText,catmast.LinkCode,count(subcatmast.categorycode) AS SubCount,subcatmast.active From catmast LEFT JOIN subcatmast ON subcatmast.categorycode =  catmast.categorycode where switch(not isdate(subcatmast.expdate),now,isdate(subcatmast.expdate),subcatmast.expdate)>=now Group BY catmast.categorycode, catmast.description,catmast.RootLinkText,catmast.LinkCode,subcatmast.active]. AS a order by description,active desc;";
            OleDbCommand objcmd = new OleDbCommand(strdirectory, objcon);
            DataSet objds = new DataSet();
            OleDbDataAdapter objda = new OleDbDataAdapter(objcmd);			
            objda.Fill(objds,"Directory");	
            objcon.Close();
            return objds;
        }
        /// <summary>
        /// To get directory names -Admin site.
        /// </summary>
        /// <returns>Dataset containing details.</returns>
        /// 
        public static DataSet AdminGetDirectory()
        {
            // Gets database connection string to connect working database
            OleDbConnection objcon = new OleDbConnection(clsGetString.GetConString());
            objcon.Open();
            // There is no active or expiry filter here, so SubCount includes every link. COUNT
            // over the joined column skips the nulls from the LEFT JOIN, so a category with no
            // links gets 0.
            string strdirectory = "SELECT catmast.categorycode, catmast.description,catmast.RootLinkText,catmast.LinkCode,count(subcatmast.categorycode) AS SubCount From catmast LEFT JOIN subcatmast ON subcatmast.categorycode =  catmast.categorycode Group BY catmast.categorycode, catmast.description,catmast.RootLinkText,catmast.LinkCode;";
            OleDbCommand objcmd = new OleDbCommand (strdirectory, objcon); 
            DataSet objds=new DataSet();
            OleDbDataAdapter objda=new OleDbDataAdapter (objcmd);			
            objda.Fill(objds,"Directory");
            objcon.Close();
            return objds;
        }
        /// <summary>
        /// To get the active links of a category.
        /// </summary>
        /// <param name="CatCode">Category code of the links.</param>
        /// <returns>Dataset containing details.</returns>
        /// 
        public static DataSet GetSubDirectory(string CatCode)
        {
            OleDbConnection objcon = new OleDbConnection(clsGetString.GetConString());

            objcon.Open();
            // date() < expdate drops links that expire today. The blank rootlinktext column gives
            // these rows the same columns as GetSubDirectoryBySearch.
            string strsearch = "SELECT SubCatCode,CategoryCode,LinkText,LinkDesc,url,' ' as rootlinktext FROM SubCatMast where Categorycode =? and Active <> 0 and date()< expdate";
            OleDbCommand objcmd = new OleDbCommand (strsearch, objcon);
            // A null code is sent as an empty string, because a parameter whose value is null has
            // no value at execution.
            objcmd.Parameters.AddWithValue("@Categorycode", CatCode ?? string.Empty);
            DataSet objds=new DataSet();
            OleDbDataAdapter objda=new OleDbDataAdapter (objcmd);			
            objda.Fill(objds,"Directory");
            objcon.Close();
            return objds;
        }
		/// <summary>
		/// To get Search result via keyword.
		/// </summary>
		/// <param name="KeyWords">Keyword(s) to search.</param>
		/// <returns>Dataset containing details.</returns>
		/// 
		public static DataSet GetSubDirectoryBySearch(string KeyWords)
		{
		
		OleDbConnection objcon = new OleDbConnection(clsGetString.GetConString());
		
			objcon.Open();
		string strsearch="SELECT a.SubCatCode, a.CategoryCode, a.LinkText, a.LinkDesc, a.url, b.rootlinktext FROM SubCatMast AS a " +
            "LEFT JOIN CatMast AS b ON a.categorycode=b.CategoryCode WHERE " +
            "(a.linkText LIKE ? or a.LinkDesc  LIKE ? or a.Keywords  LIKE ? or " +
			"a.url  LIKE ?) and a.active=1 and date()< a.expdate";		
 		
		OleDbCommand objcmd=new OleDbCommand (strsearch,objcon);
		// Keywords is wrapped in '%' wildcards, so "cat" becomes "%cat%". A null Keywords gives
		// "%%", which matches every non-null value, and any '%' or '_' typed by the user also acts
		// as a wildcard.
		string strpattern = "%" + KeyWords + "%";
		// The same pattern is bound four times, in the order of the four '?' placeholders; the
		// names play no part in binding.
		objcmd.Parameters.AddWithValue("@linkText", strpattern);
		objcmd.Parameters.AddWithValue("@LinkDesc", strpattern);
		objcmd.Parameters.AddWithValue("@Keywords", strpattern);
		objcmd.Parameters.AddWithValue("@url", strpattern);
        DataSet objds = new DataSet();
		OleDbDataAdapter objda=new OleDbDataAdapter (objcmd);			
		objda.Fill(objds,"DirectorySearch");
		objcon.Close();		
		return objds;
		
		}
		/// <summary>
		/// To get category naame.
		/// </summary>
		/// <param name="Catcode">Category code of which the category name is to be fetched.</param>
		/// <returns>Category name.</returns>
		/// 
		public static string GetCategoryName(string Catcode)
		{
		string strval=string.Empty ;
		OleDbConnection objcon=new OleDbConnection(clsGetString.GetConString());
		objcon.Open();
		string strsql="Select RootLinkText from catmast where CategoryCode=?";
		OleDbCommand objcmd=new OleDbCommand (strsql,objcon);
		objcmd.Parameters.AddWithValue("@CategoryCode", Catcode ?? string.Empty);
		OleDbDataReader objread=objcmd.ExecuteReader() ;
		// If several rows match, the last one read wins; with none the result is empty.
		while(objread.Read())
		strval=objread[0].ToString();						
		objread.Close();
		objcon.Close();
		return strval;
		}
		/// <summary>
		/// TO fetch sub category code.
		/// </summary>
		/// <param name="Catcode">Category Code for which the subcategory code is to be fetched.</param>
		/// <returns>Subcategory code.</returns>
		/// 
		public static string GetSubCategoryCode(string Catcode)
		{
		string strval=string.Empty ;
		OleDbConnection objcon=new OleDbConnection(clsGetString.GetConString());
		objcon.Open();
		// A category can hold many links, and with no ORDER BY the SubCatCode returned is from
		// whichever row the reader yields last.
		string strsql="Select SubCatCode from subcatmast where CategoryCode=?";
		OleDbCommand objcmd=new OleDbCommand (strsql,objcon);
		objcmd.Parameters.AddWithValue("@CategoryCode", Catcode ?? string.Empty);
		OleDbDataReader objread=objcmd.ExecuteReader() ;
		while(objread.Read())
		strval=objread[0].ToString();						
		objread.Close();
		objcon.Close();
		return strval;
		}		
		/// <summary>
		/// To fetch links details to add new link.
		/// </summary>
		/// <returns>Dataset containing details.</returns>
		/// 
        public static DataSet FetchAddLinkfields()
        {
			OleDbConnection objcon=new OleDbConnection(clsGetString.GetConString());
			objcon.Open();
			string strdirectory="select  * from fieldmapping";
			OleDbCommand objcmd=new OleDbCommand (strdirectory,objcon);
			DataSet objds = new DataSet(); 
			OleDbDataAdapter objda=new OleDbDataAdapter (objcmd);
			objda.Fill(objds,"Directory");
			objcon.Close();
			return objds;
		}
		/// <summary>
		/// To fetch details of categories.
		/// </summary>
		/// <returns>Datable containing details.</returns>
		/// 
        public static DataTable FetchCategory()
        {
            OleDbConnection objcon = new OleDbConnection(clsGetString.GetConString());
            objcon.Open();
            string strdirectory = "select CategoryCode,RootLinkText from CatMast";
            OleDbCommand objcmd = new OleDbCommand (strdirectory, objcon); 
            DataSet objds = new DataSet();
            OleDbDataAdapter objda = new OleDbDataAdapter (objcmd);
            objda.Fill(objds, "Directory");
            objcon.Close();
            // Only the table is returned; the DataSet holding it is not kept.
            return objds.Tables["Directory"];
        }
		/// <summary>
		/// To get details while visiting - using category code.
		/// </summary>
		/// <param name="Catcode">Category code to get the details.</param>
		/// <returns>Instance of OleDbDataReader containing details.</returns>
        public static OleDbDataReader GetRootCategoryDetails(string Catcode)
        {
			OleDbConnection objcon=new OleDbConnection(clsGetString.GetConString());
			objcon.Open();
			string strsql="Select RootLinkText,description from catmast where CategoryCode=?";
			OleDbCommand objcmd=new OleDbCommand (strsql,objcon);
			objcmd.Parameters.AddWithValue("@CategoryCode", Catcode ?? string.Empty);
			// With CloseConnection the caller owns the reader, and closing it also closes the
			// connection.
			OleDbDataReader objread=objcmd.ExecuteReader(CommandBehavior.CloseConnection) ;			
			return objread;
		}
		/// <summary>
		/// To fetch details of a particular sub category.
		/// </summary>
		/// <param name="strSubCatCode">Sub category code to get the details.</param>
		/// <returns>Instance of OleDbDataReader containing details.</returns>
		/// 
		public static OleDbDataReader Bind(string strSubCatCode)
		{
			string strCode =string.Empty ;	
			OleDbConnection objcon=new OleDbConnection(clsGetString.GetConString());
			objcon.Open();				
			string strvalues="select custcode from subcatmast where SubCatCode = ? ";	
			OleDbCommand objGetCusCode=new OleDbCommand(strvalues,objcon);
			objGetCusCode.Parameters.AddWithValue("@SubCatCode", strSubCatCode ?? string.Empty);
			// The first step looks up the link's custcode, keeping the last row read.
			OleDbDataReader objGetCusCoderead=objGetCusCode.ExecuteReader();			
			while(objGetCusCoderead.Read())
			 strCode=objGetCusCoderead[0].ToString();		
			// The first reader is closed before the second command runs on the same connection.
			objGetCusCoderead.Close();
			// This comma join, filtered on both codes, returns the link's details alongside its
			// customer's contact. If the link does not exist, the s.SubCatCode filter matches
			// nothing here either.
			string strBindValue = "select s.categorycode , s.linktext , s.linkdesc , s.url , s.keywords , s.reciprocallink , c.contactname , c.email from subcatmast s , custmast c where s.SubCatCode=? and c.custcode=? ";
			OleDbCommand objBindValueCmd = new OleDbCommand(strBindValue,objcon );
			objBindValueCmd.Parameters.AddWithValue("@SubCatCode", strSubCatCode ?? string.Empty);
			objBindValueCmd.Parameters.AddWithValue("@ccustcode", strCode);
			// The caller owns this reader, and closing it also closes the connection.
			OleDbDataReader objread=objBindValueCmd.ExecuteReader(CommandBehavior.CloseConnection);			
			return objread;
		}
		/// <summary>
		/// To verify account while trying to login.
		/// </summary>
		/// <param name="uname">Username.</param>
		/// <param name="pwd">Password.</param>
		/// <returns>Authentication status.</returns>
		/// 
		public bool ValidLogin(string uname,string pwd)
		{
			OleDbConnection objcon=new OleDbConnection(clsGetString.GetConString());
			objcon.Open();
			// Placeholders are bound by position, user first and then password, matching the order
			// of the parameters below. Any matching row counts as a valid login.
			string strsql="select * from LogMast where User=?" +  " and Password=?" ;
			OleDbCommand objcmd=new OleDbCommand (strsql,objcon);
			objcmd.Parameters.AddWithValue("@User", uname ?? string.Empty);
			objcmd.Parameters.AddWithValue("@Password", pwd ?? string.Empty);
			OleDbDataReader objread=objcmd.ExecuteReader(CommandBehavior.CloseConnection);					
			bool blResult=objread.HasRows;
			objread.Close();
			return blResult;
		}
		/// <summary>
		/// To update license. Used to determine days since used.
		/// </summary>
		public static void UpdateLic()
		{   bool blResult;
		OleDbConnection objcon=new OleDbConnection(clsGetString.GetConString());
			objcon.Open();
			string strsql="select * from LicRegistration" ;
			OleDbCommand objcmd=new OleDbCommand (strsql,objcon);
			OleDbDataAdapter objda=new OleDbDataAdapter();
			objda.SelectCommand=objcmd;
			// Closing this reader also closes the connection, which is why the connection is
			// reopened before the insert.
			OleDbDataReader objread=objcmd.ExecuteReader(CommandBehavior.CloseConnection);					
		    if(objread.HasRows)
				blResult=true;
			else
				blResult=false;	
			objread.Close();
			
			// A row is inserted only when the table is empty, so the registration date is set at
			// the first call and later calls leave it unchanged.
			if(blResult==false)
			{
			objcon.Open();
			string strinsert=string.Empty ;
			strinsert="insert into LicRegistration(LicDate) values (Date())";
			OleDbCommand objinsert=new OleDbCommand(strinsert,objcon);
			objinsert.ExecuteNonQuery();
			objcon.Close();	
		}
		}
		/// <summary>
		/// Used to determine how long the license has been in use.
		/// </summary>
		/// <returns>Returns days passed since the license was registered.</returns>
		/// 
		public static int CheckLicense()
		{
			OleDbConnection objcon=new OleDbConnection(clsGetString.GetConString());
			objcon.Open();
			string strdate="";
			int result =0;
			string strsql="select * from LicRegistration" ;
			OleDbCommand objcmd=new OleDbCommand (strsql,objcon);
			OleDbDataAdapter objda=new OleDbDataAdapter();
			objda.SelectCommand=objcmd;
			OleDbDataReader objread=objcmd.ExecuteReader(CommandBehavior.CloseConnection);					
		   // The first column of the last row read is taken as the registration date.
		   while(objread.Read())			   			
		   					strdate=objread[0].ToString();						
		   	objread.Read();
			// An empty table leaves result at 0.
			if(strdate.ToString()!="")
			{
				DateTime dtnow=System.DateTime.Now.Date;
				// This is the number of whole days between today and the stored date, so a date
				// ten days before today gives 10. The stored text is parsed by Convert.ToDateTime
				// under the current culture.
				TimeSpan diff=dtnow.Subtract(Convert.ToDateTime(strdate)) ;
				result=Convert.ToInt32(diff.Days) ;	
			}
		return result;
		}
     
        /// <summary>
        /// To get the category code of a particular link using sub category code.
        /// </summary>
        /// <param name="strnSubcatCode">Sub category code.</param>
        /// <returns>Category code</returns>
        public static string GetCategoryCode(string strnSubcatCode)
        {
            string strval = string.Empty;
            OleDbConnection objcon = new OleDbConnection(clsGetString.GetConString());
            objcon.Open();
            string strsql = "Select categorycode from subcatmast where subcatCode=?";
            OleDbCommand objcmd = new OleDbCommand(strsql, objcon);
            objcmd.Parameters.AddWithValue("@subcatCode", strnSubcatCode ?? string.Empty);
            OleDbDataReader objread = objcmd.ExecuteReader();
            // The last row read wins; the result is empty if nothing is found.
            while (objread.Read())
                strval = objread[0].ToString();
            objread.Close();
            objcon.Close();
            return strval;
        }
		/// <summary>
		/// Get category name.
		/// </summary>
		/// <param name="Catcode1">Category code for which the category name is to be fetched.</param>
		/// <returns>Datatable containing details.</returns>
		/// 
        public static DataTable GetCategoryName1(string Catcode1)
        {
            OleDbConnection objcon = new OleDbConnection(clsGetString.GetConString());
            objcon.Open();
            string strdirectory = "Select RootLinkText , Categorycode from catmast where CategoryCode=?";
            OleDbCommand objcmd = new OleDbCommand(strdirectory, objcon);
            objcmd.Parameters.AddWithValue("@CategoryCode", Catcode1 ?? string.Empty);
            DataSet objds = new DataSet();
            OleDbDataAdapter objda = new OleDbDataAdapter(objcmd);
            objda.Fill(objds, "Category");
            objcon.Close();
            return objds.Tables["Category"];
        }
		/// <summary>
		/// To get expiry details.
		/// </summary>
        /// <param name="strinSubcatCode">Sub category code for which expiry date is to be fetched.</param>
		/// <returns>Expiry date.</returns>
		/// 
		public static string GetExpMonth(string strinSubcatCode)
		{
		string strval=string.Empty ;
		OleDbConnection objcon=new OleDbConnection(clsGetString.GetConString());
		objcon.Open();
		string strsql="Select expmonth from subcatmast where subcatCode=?";
		OleDbCommand objcmd=new OleDbCommand (strsql,objcon);
		objcmd.Parameters.AddWithValue("@subcatCode", strinSubcatCode ?? string.Empty);
		OleDbDataReader objread=objcmd.ExecuteReader() ;
		while(objread.Read())
		strval=objread[0].ToString();						
		objread.Close();
		objcon.Close();
		return strval;
		}
		/// <summary>
		/// To get account details while trying to login.
		/// </summary>
		/// <param name="struname">Username.</param>
		/// <param name="strpwd">Password.</param>
		/// <returns>User, password, user type and user code separated by '^'.</returns>
		public string LoginInfo( string struname,string strpwd)
		{
		string strreturnvalues=string.Empty ;
		OleDbConnection objcon=new OleDbConnection(clsGetString.GetConString());

		objcon.Open();
		// Placeholders are bound by position, user first and then password.
		string strsql="select * from LogMast where User=?" +  " and Password=?" ;
		OleDbCommand objcmd=new OleDbCommand (strsql,objcon);
		objcmd.Parameters.AddWithValue("@User", struname ?? string.Empty);
		objcmd.Parameters.AddWithValue("@Password", strpwd ?? string.Empty);
		OleDbDataReader objread=objcmd.ExecuteReader() ;
		while(objread.Read())
		{
		// Fields are joined as User^Password^UType^UCode. With no match the result is empty, and a
		// '^' inside any value shifts the later fields for a caller that splits on it.
		strreturnvalues=objread["User"].ToString () + "^" + objread["Password"].ToString () + "^" + objread["UType"].ToString () + "^" + objread["UCode"].ToString ()    ;
		}
		objread.Close();
		objcon.Close();
		return strreturnvalues;
		}
	  }		
}
