namespace DirectoryService.Admin
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
  	using System.Web.UI.HtmlControls;
	/// <summary>
	///	
	///		PROGRAMM FOR EXPORTING THE LINK VALIDATION DETAILS [ USED ADMIN SECTION ].
	///		
	///		Function Name				:Export
	///		Function Type				:Page Class
	///		Called From					:NULL.
	///		Return Type					:None.
	///		Parameters					:None.
	///		Aim							:To show Broken Link Reports In Page Design 
	///
	/// <para>
	///	        ClassName :DirectoryService.Admin.Export
	///        </para>
	/// </summary>
	public class Export : System.Web.UI.Page
	{
		/// <summary>
		///		Defines the grdExport for Listing Broken Options of Excel Sheet.
		///     Gets bound with the Grid.
		/// </summary>		
		protected System.Web.UI.WebControls.DataGrid grdExport;
		protected System.Web.UI.WebControls.Panel pnlExport;
		private string[] uinfo=new string[5];
		private string strDt1=string.Empty;
		private	string strDt2=string.Empty;
		private	string strDirectory=string.Empty;
		private string strIndex=string.Empty;
		private string strExFlag=string.Empty;
		public string stylePath = string.Empty ;
		private	ListDirectoryInfo objInfo=new ListDirectoryInfo();

		/// <summary>
		///		Event Handler for Export functionality.
		///		This section Containes the procedures to be called on the event changes.
		///		Output:Returns the Excel Format of The Broken Link Reports.
		/// </summary>
		/// <param name="sender">Page_Load.</param>
		/// <param name="e">System.EventArgs</param>
		private void Page_Load(object sender, System.EventArgs e)
		{			
			Response.Expires =-1; 
			if (Session["UserInfo"]!=null)
			{
				if (Session["UserInfo"].ToString()!=string.Empty)
				{								
					// Replaces the initial five-slot array with the '|'-separated parts of the
					// session value.
					uinfo=Session["UserInfo"].ToString().Split('|');
				}
				else
					Response.Redirect("Default.aspx");
			}
			else
				Response.Redirect("Default.aspx");

			string strTemp	= "http://"+
					Request.ServerVariables["Server_name"]+
					Request.ApplicationPath+
					"/";
			
			// Style sheet path
			stylePath	= strTemp+"style.css";

			// Reached only for a logged-in user, because Response.Redirect ends the response.
			BindData();
		}

		/// <summary>
		/// 	This method implements the EventHandler  for Admin - Export page . This section containes the 
		///		events handler of the Load event.
		///     Input:Null.Output:Null
		/// </summary>
		/// <param name="e">System.EventArgs</param>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}



	
		/// <summary>
		/// 	This Method Binds the Grid with View of the Display of Brokenlinks In Excel.Used in Admin
		///     export page for the Binding Grid purpose.
		///     Input:Null.Output:Binds the grdExport Grid with Broken Link View in Excel Program
		///     
		/// </summary>
		public void BindData()
		{
			// A missing query value is null. null is not equal to string.Empty, so it reaches
			// ConvertDateTime, which returns an empty string for it.
			strDt1 = Request.QueryString["txtStDate"];
			strDt2 = Request.QueryString["txtEndDate"];

			if(strDt1!= string.Empty)
			{
				// With flag false only the date part is kept, swapped from dd/mm/yyyy to
				// mm/dd/yyyy.
				strDt1 =  ConvertDateTime( strDt1 , false);
			}

			if(strDt2!= string.Empty)
			{
				strDt2 =  ConvertDateTime(strDt2 , false );
			}

			// "dir", "exFlag" and "index" must all be present, or ToString throws.
			strDirectory=  Request.QueryString["dir"].ToString();
			strExFlag= Request.QueryString["exFlag"].ToString();
			DataSet objDs= objInfo.GetBrokenLinksDetails(strDt1 , strDt2 , strDirectory);
			grdExport.DataSource=objDs;


			if (Request.QueryString["index"].ToString()!="")
				strIndex=Request.QueryString["index"].ToString();
			else
				strIndex="";

			
			if (strIndex!="")
			{
				// The page size is set only when an index is given. The index is applied before
				// DataBind.
				grdExport.CurrentPageIndex=Convert.ToInt32(strIndex);
				grdExport.PageSize = 5;
			}

			DataTable dt=objDs.Tables[0];
			// Adds a Status column, filled with the status of each row's column-0 URL. That is one
			// call per row, so the time grows with the row count.
			DataColumn col= new DataColumn();
			col.ColumnName="Status";
			dt.Columns.Add(col);


			BrokenLinkService bls=new BrokenLinkService();
			for(int i = 0 ; i < dt.Rows.Count ; i++)
			{
				dt.Rows[i]["Status"] = bls.GetUrlStatusNew(dt.Rows[i][0].ToString());
			}


			// Rebinding to the extended table replaces the data set assigned above.
			grdExport.DataSource=dt;
			grdExport.DataBind();
			
			
			// Clearing drops anything already written. Buffering holds the output so the headers
			// below can still be added.
			Response.Clear();
			Response.Buffer=true;
			// Only exFlag "0" sends the grid as an .xls attachment. Any other value renders it as
			// a page.
			if (strExFlag=="0")
			{
				Response.AddHeader("content-disposition","attachment;filename=FileName.xls");
				Response.ContentType="application/ms-excel";
				Response.Charset="";
			}
			
			
		}//End BindData

		/// <summary>
		///		This method converts date to required format for saving into the database.
		/// </summary>
		/// <param name="dtVal">Date that is to be converted</param>
		/// <param name="flag">Flag to check </param>
		/// <returns>The date with day and month swapped</returns>
		public static string ConvertDateTime(string dtVal , bool flag)
		{
			string strDt=string.Empty;
			// Null or empty input, or a date part with fewer than three '/' pieces, returns an
			// empty string.
			if(dtVal!="" && dtVal!=null )
			{
				string [] strSpl= dtVal.Split(new char[]{' '});
				string [] str = strSpl[0].Split(new char[]{'/'});
				if(str.Length < 3)
					return strDt;

				if(flag)
				{
					if(strSpl.Length>1)
					{
						if(strSpl.Length>2)
						{							
							// Keeps up to two time tokens: "dd/mm/yyyy hh:mm AM" becomes
							// "mm/dd/yyyy hh:mm AM". With no time part, " 00:00" is appended.
							strDt = str[1] + "/" + str[0] + "/" + str[2]+ " " + strSpl[1] + " " + strSpl[2];
						}
						else
						{
							strDt = str[1] + "/" + str[0] + "/" + str[2]+ " " + strSpl[1];
						}
					}
					else
					{
						strDt = str[1] + "/" + str[0] + "/" + str[2]+  " 00:00";
					}
				}
				else
				{
					strDt =  str[1] + "/" + str[0] + "/" + str[2];
				}
				return strDt;
			}
			return strDt;
		}
	}//End Main
}//End Names
