using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace DirectoryService.Tests
{
	/// <summary>The reciprocal-link check, its service and its export; partner sites served here on 127.0.0.1.</summary>
	public class CrawlTests : IClassFixture<Site>, IDisposable
	{
		/// <summary>
		/// The address the partner's /pass page links to; ApprovedLinks saves the same value as the
		/// domain in Settings.
		/// </summary>
		private const string SiteUrl = "http://links.example.test/";
		private readonly Site objSite;
		private readonly HttpListener objPartner = new HttpListener();
		private readonly string strPartner;

		public CrawlTests(Site objFixture)
		{
			objSite = objFixture;
			// xUnit builds a new instance for every test, so each test gets its own listener and
			// port.
			strPartner = "http://127.0.0.1:" + Site.FreePort() + "/";
			objPartner.Prefixes.Add(strPartner);
			objPartner.Start();
			// GetContext blocks, so the serving loop runs on a pool task and answers one request
			// at a time; when Dispose closes the listener, the waiting GetContext throws and the
			// loop stops.
			Task.Run(() =>
			{
				while (objPartner.IsListening)
				{
					HttpListenerContext objContext = objPartner.GetContext();
					// Only the exact path /pass carries the back link; /fail, /one and every other
					// path give a page without it.
					byte[] arrBody = Encoding.UTF8.GetBytes(objContext.Request.Url.AbsolutePath == "/pass" ? "<html>Our friends: <a href=\"" + SiteUrl + "\">links</a></html>" : "<html>No friends here</html>");
					objContext.Response.OutputStream.Write(arrBody);
					objContext.Response.Close();
				}
			});
		}

		public void Dispose()
		{
			objPartner.Close();
		}

		/// <summary>Saves the site URL in Settings and approves one requested link a reciprocal page, giving each link's code.</summary>
		private Dictionary<string, string> ApprovedLinks(Browser objAdmin, string strCatCode, params string[] arrPages)
		{
			// Settings are saved first, so the check has SiteUrl as the address to look for on
			// each partner page.
			objAdmin.Postback("Admin/Settings.aspx", new { txtDomain = SiteUrl, txtTitle = "T", txtDescription = "D", txtKeywords = "K", txtEmail = "e@example.test" }, "submit");
			var dicCodes = new Dictionary<string, string>();
			foreach (string strPage in arrPages)
			{
				string strTitle = strCatCode + strPage;
				// For down, a fresh free port with nothing listening is used, and the status test
				// expects TimeOut for it.
				string strReciprocal = strPage == "down" ? "http://127.0.0.1:" + Site.FreePort() + "/" : strPartner + strPage;
				objSite.Browser().RequestLink(strCatCode, strTitle, "http://example.test/" + strPage, strReciprocal);
				// The title is the directory code plus the page name, which keeps titles apart
				// across tests; Single throws if that title is missing from the pending list or
				// appears twice.
				dicCodes[strPage] = objAdmin.PendingCodes().Single(c => c.Value == strTitle).Key;
				objAdmin.Approve(new Dictionary<string, string> { [dicCodes[strPage]] = "6" });
			}
			return dicCodes;
		}

		private static List<string> Listed(Page objPage)
		{
			// Gives the codes of the listed links in page order, taken from the chkLink checkbox
			// values.
			return Regex.Matches(objPage.Html, "name=\"chkLink\" value='(\\d+)'").Select(m => m.Groups[1].Value).ToList();
		}

		[Fact]
		public void EachLinksStatusIsPassFailOrTimeOut()
		{
			Browser objAdmin = objSite.Admin();
			Dictionary<string, string> dicCodes = ApprovedLinks(objAdmin, objAdmin.AddDirectory("Partners"), "pass", "fail", "down");
			// Posts strCode to the GetURLStatus web method and gives the raw response text.
			string Status(string strCode) => objAdmin.Post("Admin/BrokenLinkService.asmx/GetURLStatus", new Dictionary<string, string> { ["strCode"] = strCode }).Html;
			Assert.Equal("Pass", Status(dicCodes["pass"]));
			Assert.Equal("Fail", Status(dicCodes["fail"]));
			Assert.Equal("TimeOut", Status(dicCodes["down"]));
		}

		[Fact]
		public void TheCheckListsApprovedLinksByApprovalDatesAndDirectoryAndDeletesTheChosen()
		{
			Browser objAdmin = objSite.Admin();
			string strCatCode = objAdmin.AddDirectory("Checked");
			string strOther = objAdmin.AddDirectory("Elsewhere");
			// Seven links go into Checked and one into Elsewhere; the fail link's approval date is
			// then moved into the past, out of today's range.
			Dictionary<string, string> dicCodes = ApprovedLinks(objAdmin, strCatCode, "pass", "fail", "one", "two", "three", "four", "five");
			string strElsewhere = ApprovedLinks(objAdmin, strOther, "pass")["pass"];
			objSite.Sql("update subcatmast set approveddate='2020-06-15' where subcatcode='" + dicCodes["fail"] + "';");
			// The page takes dates as day/month/year.
			string strToday = DateTime.Now.ToString("dd/MM/yyyy");
			Page objPage = objAdmin.Get("Admin/CrawlService.aspx");
			Assert.Contains("<option value=\"\">All</option>", objPage.Html);
			// Today's range on Checked matches six links, the seven less the back-dated one; five
			// a page gives five on 1/2 and one on 2/2.
			objPage = objAdmin.Postback("Admin/CrawlService.aspx", new { txtStDate = strToday, txtEndDate = strToday, ddlDir = strCatCode }, "btnSearchDir", objPage);
			Assert.Equal("1/2", objPage.Text("lblcount"));
			List<string> lstListed = Listed(objPage);
			Assert.Equal(5, lstListed.Count);
			Assert.DoesNotContain(dicCodes["fail"], lstListed);
			Assert.Contains(">New</span>", objPage.Html);
			Assert.Contains("checkNum(event.keyCode)", objPage.Html);
			objPage = objAdmin.Postback("Admin/CrawlService.aspx", null, "nextbutton", objPage);
			Assert.Equal("2/2", objPage.Text("lblcount"));
			Assert.Single(Listed(objPage));
			// A range around the back-dated approval, with All directories, lists only that link.
			objPage = objAdmin.Postback("Admin/CrawlService.aspx", new { txtStDate = "01/06/2020", txtEndDate = "30/06/2020", ddlDir = "" }, "btnSearchDir", objPage);
			Assert.Equal(new[] { dicCodes["fail"] }, Listed(objPage));
			// Empty dates apply no date filter, so only the directory filter acts, giving
			// Elsewhere's one link.
			objPage = objAdmin.Postback("Admin/CrawlService.aspx", new { txtStDate = "", txtEndDate = "", ddlDir = strOther }, "btnSearchDir", objPage);
			Assert.Equal(new[] { strElsewhere }, Listed(objPage));
			// A range with no approvals alerts No Record(s) Found, and year-first dates are
			// refused as invalid.
			Assert.True(objAdmin.Postback("Admin/CrawlService.aspx", new { txtStDate = "01/01/2019", txtEndDate = "31/01/2019", ddlDir = "" }, "btnSearchDir", objPage).Alerts("No Record(s) Found"));
			Assert.True(objAdmin.Postback("Admin/CrawlService.aspx", new { txtStDate = "2020-06-01", txtEndDate = "2020-06-30", ddlDir = "" }, "btnSearchDir", objPage).Alerts("Invalid date"));
			// DeleteSubDir answers 403 Forbidden to a browser without a session; for the admin it
			// takes codes joined by a comma and deletes both links.
			Assert.Equal(HttpStatusCode.Forbidden, objSite.Browser().Post("Admin/BrokenLinkService.asmx/DeleteSubDir", new Dictionary<string, string> { ["strCode"] = dicCodes["three"] }).Status);
			Assert.Equal("Deleted", objAdmin.Post("Admin/BrokenLinkService.asmx/DeleteSubDir", new Dictionary<string, string> { ["strCode"] = dicCodes["one"] + "," + dicCodes["two"] }).Html);
			objPage = objAdmin.Postback("Admin/CrawlService.aspx", new { txtStDate = "", txtEndDate = "", ddlDir = strCatCode }, "btnSearchDir");
			// The test expects the five links that are left in the order they were added.
			Assert.Equal(new[] { dicCodes["pass"], dicCodes["fail"], dicCodes["three"], dicCodes["four"], dicCodes["five"] }, Listed(objPage));
		}

		[Fact]
		public void TheExportRendersTheFilteredLinksWithTheirStatusAsAnExcelFile()
		{
			Browser objAdmin = objSite.Admin();
			string strCatCode = objAdmin.AddDirectory("Exported");
			Dictionary<string, string> dicCodes = ApprovedLinks(objAdmin, strCatCode, "pass", "fail");
			// exFlag is left for last: 0 gives the file download and 1 the same table shown
			// inline.
			string strQuery = "Admin/Export.aspx?txtStDate=&txtEndDate=&dir=" + strCatCode + "&index=&exFlag=";
			Page objPage = objAdmin.Get(strQuery + "0");
			Assert.Equal("attachment", objPage.Response.Content.Headers.ContentDisposition.DispositionType);
			Assert.Equal("FileName.xls", objPage.Response.Content.Headers.ContentDisposition.FileName);
			Assert.Equal("application/ms-excel", objPage.Response.Content.Headers.ContentType.MediaType);
			Assert.Contains("<td>" + dicCodes["pass"] + "</td><td>" + strCatCode + "</td><td>" + strCatCode + "pass</td>", objPage.Html);
			Assert.Matches("<td>" + strCatCode + "pass</td>.*?<td>Pass</td>", objPage.Html);
			Assert.Matches("<td>" + strCatCode + "fail</td>.*?<td>Fail</td>", objPage.Html);
			objPage = objAdmin.Get(strQuery + "1");
			Assert.Null(objPage.Response.Content.Headers.ContentDisposition);
			Assert.Contains("<td>Status</td>", objPage.Html);
			// Without a session the export request ends on the login page.
			Assert.EndsWith("Admin/Default.aspx", objSite.Browser().Get(strQuery + "0").Url);
		}
	}
}
