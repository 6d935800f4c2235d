/*
 * Starts the web site as a real server on a private copy of its files and a freshly built SQLite
 * database, then gives tests HTTP clients to drive it. Site finds the folder holding the serve
 * script, copies src to a temp folder, and rebuilds the database from the SQL script. It starts
 * serve on a free port and waits until a page answers. Browser keeps its own cookies, so each
 * instance is a separate session; its helpers fill and post ASP.NET forms and pick codes out of
 * the admin pages' HTML. Page holds one response and parses fields, alerts and element text from
 * it with regular expressions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DirectoryService.Tests
{
	/// <summary>
	/// The real site, served by ../serve on a fresh copy of the web root and database.
	/// </summary>
	public class Site : IDisposable
	{
		/// <summary>
		/// Root is the folder holding the serve script, WebRoot is the temp copy the server runs
		/// on, and BaseUrl ends in '/' so page paths can be appended.
		/// </summary>
		public readonly string Root, WebRoot, BaseUrl;
		private readonly Process objServer;

		public Site()
		{
			Root = AppContext.BaseDirectory;
			// Walks up from the test binaries one folder at a time until it finds the serve
			// script.
			while (!File.Exists(Path.Combine(Root, "serve")))
				Root = Path.GetDirectoryName(Root);
			WebRoot = Path.Combine(Path.GetTempPath(), "dirsite-" + Guid.NewGuid().ToString("N"));
			Copy(Path.Combine(Root, "src"), WebRoot);
			// The copied database file is replaced by one built from the SQL script, so each run
			// starts from the same data.
			File.Delete(Path.Combine(WebRoot, "DirectoryServices.mdb"));
			Run("sqlite3", Path.Combine(WebRoot, "DirectoryServices.mdb"), File.ReadAllText(Path.Combine(Root, "src", "DirectoryServices.sql")));
			int iPort = FreePort();
			BaseUrl = "http://127.0.0.1:" + iPort + "/";
			var objStart = new ProcessStartInfo(Path.Combine(Root, "serve")) { RedirectStandardOutput = true, RedirectStandardError = true };
			objStart.ArgumentList.Add(WebRoot);
			objStart.ArgumentList.Add(iPort.ToString());
			// The FastCGI back end gets a second free port through the environment, apart from the
			// HTTP port.
			objStart.Environment["FASTCGI_PORT"] = FreePort().ToString();
			objServer = Process.Start(objStart);
			var objClient = new HttpClient();
			// Polls every half second until a page returns 200; errors are swallowed only for the
			// first 120 tries (about a minute), after which one escapes from the constructor.
			for (int i = 0; ; i++)
			{
				try
				{
					if (objClient.GetAsync(BaseUrl + "LinkExchange.aspx").Result.StatusCode == HttpStatusCode.OK)
						break;
				}
				catch (Exception) when (i < 120) { }
				Thread.Sleep(500);
			}
		}

		public void Dispose()
		{
			// Kill(true) ends the whole process tree started by serve before the temp copy is
			// deleted.
			objServer.Kill(true);
			objServer.WaitForExit();
			Directory.Delete(WebRoot, true);
		}

		public static int FreePort()
		{
			// Port 0 lets the OS pick an unused port; the listener is stopped before returning, so
			// the port is only known to be free at that moment.
			var objListener = new TcpListener(IPAddress.Loopback, 0);
			objListener.Start();
			int iPort = ((IPEndPoint)objListener.LocalEndpoint).Port;
			objListener.Stop();
			return iPort;
		}

		/// <summary>
		/// Recursive copy of files and subfolders; File.Copy throws if a target file already
		/// exists.
		/// </summary>
		private static void Copy(string strFrom, string strTo)
		{
			Directory.CreateDirectory(strTo);
			foreach (string strFile in Directory.GetFiles(strFrom))
				File.Copy(strFile, Path.Combine(strTo, Path.GetFileName(strFile)));
			foreach (string strDir in Directory.GetDirectories(strFrom))
				Copy(strDir, Path.Combine(strTo, Path.GetFileName(strDir)));
		}

		/// <summary>
		/// Feeds strInput to the command's standard input and returns what it printed; standard
		/// error is not captured.
		/// </summary>
		private static string Run(string strCommand, string strArgument, string strInput)
		{
			var objStart = new ProcessStartInfo(strCommand, strArgument) { RedirectStandardInput = true, RedirectStandardOutput = true };
			using var objProcess = Process.Start(objStart);
			objProcess.StandardInput.Write(strInput);
			// Closing stdin gives sqlite3 end of input; output is read in full before waiting, so
			// a full pipe cannot stall the process.
			objProcess.StandardInput.Close();
			string strOutput = objProcess.StandardOutput.ReadToEnd();
			objProcess.WaitForExit();
			return strOutput;
		}

		/// <summary>Runs SQL on the test's own database: for data no page makes, such as an expired link.</summary>
		public string Sql(string strSql)
		{
			// Rows come back one per line with columns joined by '|', which is why callers Trim
			// and compare whole strings.
			return Run("sqlite3", Path.Combine(WebRoot, "DirectoryServices.mdb"), strSql);
		}

		/// <summary>A browser of its own, with its own session.</summary>
		public Browser Browser()
		{
			return new Browser(BaseUrl);
		}

		/// <summary>A browser logged in as admin.</summary>
		public Browser Admin()
		{
			Browser objBrowser = Browser();
			// Login redirects to the pending list; Url is the last request after redirects, so
			// this checks that the login succeeded.
			Assert.EndsWith("Admin/PendingLinks.aspx", objBrowser.Login("admin", "admin").Url);
			return objBrowser;
		}
	}

	public class Page
	{
		public string Url, Html;
		public HttpStatusCode Status;
		public HttpResponseMessage Response;

		/// <summary>The form fields a browser would send: inputs, textareas and selects with their values.</summary>
		public Dictionary<string, string> Fields()
		{
			// Later matches overwrite earlier ones with the same name, so a select overrides an
			// input of the same name.
			var dicFields = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
			{
				var dicAttr = new Dictionary<string, string>();
				foreach (Match a in Regex.Matches(m.Value, "(\\w+)=[\"']([^\"']*)[\"']"))
					dicAttr.TryAdd(a.Groups[1].Value.ToLower(), WebUtility.HtmlDecode(a.Groups[2].Value));
				string strType = dicAttr.GetValueOrDefault("type", "text").ToLower();
				// Only text, hidden and password inputs count, so checkboxes, radios and image
				// buttons are left out; an input with no type counts as text.
				if (dicAttr.ContainsKey("name") && (strType == "text" || strType == "hidden" || strType == "password"))
					dicFields[dicAttr["name"]] = dicAttr.GetValueOrDefault("value", "");
			}
			foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>([^<]*)</textarea>"))
				dicFields[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value).TrimStart('\r', '\n');
			foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
			{
				// Group 1 holds only the attributes before value, so an option such as <option
				// selected value="12"> is seen as selected, while one that puts selected after
				// value is not.
				var lstOptions = Regex.Matches(m.Groups[2].Value, "<option([^>]*)value=\"([^\"]*)\"").ToList();
				if (lstOptions.Count > 0)
					dicFields[m.Groups[1].Value] = (lstOptions.FirstOrDefault(o => o.Groups[1].Value.Contains("selected")) ?? lstOptions[0]).Groups[2].Value;
			}
			return dicFields;
		}

		public bool Alerts(string strMessage)
		{
			// Matches the start of a script alert, so the message may be followed by more text.
			return Html.Contains("alert('" + strMessage);
		}

		/// <summary>The text of the element with the given id.</summary>
		public string Text(string strId)
		{
			// strId goes into the pattern unescaped; the text runs up to the first '<', so
			// id="cptYourName">Your Name< gives "Your Name", and null is returned when no such id
			// exists.
			Match m = Regex.Match(Html, "id=\"" + strId + "\"[^>]*>([^<]*)<");
			return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
		}
	}

	public class Browser
	{
		private readonly HttpClient objClient;
		private readonly string strBase;

		public Browser(string strBaseUrl)
		{
			strBase = strBaseUrl;
			// A separate cookie container per Browser keeps sessions apart; two minutes allows for
			// slow first requests.
			objClient = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(2) };
		}

		private Page Read(HttpResponseMessage objResponse)
		{
			// Blocks on the body; Url is the request URI after any redirects were followed.
			return new Page { Url = objResponse.RequestMessage.RequestUri.ToString(), Html = objResponse.Content.ReadAsStringAsync().Result, Status = objResponse.StatusCode, Response = objResponse };
		}

		public Page Get(string strUrl)
		{
			return Read(objClient.GetAsync(strBase + strUrl).Result);
		}

		public Page Post(string strUrl, Dictionary<string, string> dicFields)
		{
			return Read(objClient.PostAsync(strBase + strUrl, new FormUrlEncodedContent(dicFields)).Result);
		}

		/// <summary>A postback: the page's own fields, those given, and a click on the named ImageButton (or a __doPostBack target).</summary>
		public Page Postback(string strUrl, object objFields, string strButton, Page objPage = null)
		{
			// Passing objPage skips a second GET and posts back the hidden state of the page
			// already fetched.
			Dictionary<string, string> dicFields = (objPage ?? Get(strUrl)).Fields();
			if (objFields != null)
				foreach (var objProperty in objFields.GetType().GetProperties())
					dicFields[objProperty.Name] = objProperty.GetValue(objFields).ToString();
			// A name with '$' is posted as the __EVENTTARGET; any other is treated as an image
			// button, so "submit" sends submit.x=1 and submit.y=1.
			if (strButton.Contains('$'))
				dicFields["__EVENTTARGET"] = strButton;
			else
			{
				dicFields[strButton + ".x"] = "1";
				dicFields[strButton + ".y"] = "1";
			}
			return Post(strUrl, dicFields);
		}

		public Page Login(string strUser, string strPassword)
		{
			return Postback("Admin/Default.aspx", new { txtUserName = strUser, txtPassword = strPassword }, "btnSubmit");
		}

		/// <summary>Adds a directory through AddDirectory.aspx and gives its code.</summary>
		public string AddDirectory(string strName)
		{
			Page objPage = Postback("Admin/AddDirectory.aspx?CatCode=New", new { txtDirectory = strName, txtDirDes = strName + " description" }, "btnAddDirectory");
			// The admin page answers a successful save with a script that closes its window.
			Assert.Contains("window.close()", objPage.Html);
			return DirectoryCode(strName);
		}

		public string DirectoryCode(string strName)
		{
			// Finds the first directory link whose text is exactly strName; null when none is
			// listed.
			Match m = Regex.Match(Get("Admin/Directory.aspx").Html, "catCode=(\\d+)'>" + Regex.Escape(strName) + "</a>");
			return m.Success ? m.Groups[1].Value : null;
		}

		/// <summary>Asks for a link as a visitor, through AddLink.aspx.</summary>
		public Page RequestLink(string strCatCode, string strTitle, string strUrl = "http://example.test/", string strReciprocal = "http://example.test/links")
		{
			return Postback("AddLink.aspx", new { txtYourName = "Ann " + strTitle, txtEmail = "ann@example.test", txtTitle = strTitle, txtDescription = strTitle + " description",
				txtKeywords = "words", txtURL = strUrl, txtReciprocalLink = strReciprocal, ddlCategory = strCatCode }, "submit");
		}

		/// <summary>Adds a live link as admin (AddLink.aspx?SubCatCode=1) and gives its code when it is on the directory's first page.</summary>
		public string AdminAddLink(string strCatCode, string strTitle, string strMonths = "3", string strReciprocal = "http://example.test/links")
		{
			Page objPage = Postback("AddLink.aspx?SubCatCode=1", new { txtYourName = "Admin " + strTitle, txtEmail = "admin@example.test", txtTitle = strTitle, txtDescription = strTitle + " description",
				txtKeywords = "words", txtURL = "http://example.test/" + strTitle, txtReciprocalLink = strReciprocal, ddlCategory = strCatCode, ddlExpDate = strMonths }, "submit");
			Assert.Contains("window.close()", objPage.Html);
			// When no title matches, FirstOrDefault gives a default pair, so the code returned is
			// null.
			return LinkCodes(strCatCode).FirstOrDefault(c => c.Value == strTitle).Key;
		}

		/// <summary>The live links listed on Admin/Directory.aspx?catCode=X (first page), code to title.</summary>
		public Dictionary<string, string> LinkCodes(string strCatCode, Page objPage = null)
		{
			objPage ??= Get("Admin/Directory.aspx?catCode=" + strCatCode);
			// ToDictionary throws if a code appears twice on the page.
			return Regex.Matches(objPage.Html, "name=\"rdoSubCat\" value='(\\d+)' /></td><td>([^<]*)</td>").ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
		}

		/// <summary>The pending requests listed on PendingLinks.aspx (first page), code to title.</summary>
		public Dictionary<string, string> PendingCodes(Page objPage = null)
		{
			objPage ??= Get("Admin/PendingLinks.aspx");
			return Regex.Matches(objPage.Html, "name=\"chkPending\" value='(\\d+)' /></td><td>([^<]*)</td>").ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
		}

		/// <summary>Approves pending requests for the given months, as PendingLinks.aspx calls the service.</summary>
		public Page Approve(Dictionary<string, string> dicMonths)
		{
			return Post("Admin/PendingLinkService.asmx/AllowPendingLinksService", new Dictionary<string, string> {
				["strCode"] = string.Join(",", dicMonths.Keys), ["strMonth"] = string.Concat(dicMonths.Select(p => p.Key + "^" + p.Value + "|")) });
		}
	}
}
