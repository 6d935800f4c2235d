/*
 * These tests drive the link pages end to end against one running Site, clicking through forms
 * with Browser and then checking the database directly with Site.Sql. The fixture and its database
 * are shared by every test in the class and are never reset between tests. So each test makes its
 * own directory and finds link codes by title rather than by fixed numbers. A visitor's request is
 * checked as pending, then approved or rejected through the admin service, and an admin-added link
 * is checked for being live and then edited.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;

namespace DirectoryService.Tests
{
	/// <summary>Asking for a link, approving or rejecting it, adding and editing links as admin.</summary>
	public class LinkTests : IClassFixture<Site>
	{
		/// <summary>
		/// Shared by all tests in this class, so rows left by one test are still visible to the
		/// next.
		/// </summary>
		private readonly Site objSite;

		public LinkTests(Site objFixture)
		{
			objSite = objFixture;
		}

		[Fact]
		public void AVisitorsRequestIsStoredPendingAndListedWithItsCustomer()
		{
			Browser objAdmin = objSite.Admin();
			string strCatCode = objAdmin.AddDirectory("Requests");
			Browser objVisitor = objSite.Browser();
			// The visitor form must show these captions and default link text, and hook the submit
			// to the client-side validate() script.
			Page objPage = objVisitor.Get("AddLink.aspx");
			Assert.Equal("Your Name", objPage.Text("cptYourName"));
			Assert.Equal("Reciprocal Link", objPage.Text("cptReciprocalLink"));
			Assert.Equal("Request For Link", objPage.Text("txtLinkText"));
			Assert.Contains("return validate();", objPage.Html);
			Assert.True(objVisitor.RequestLink(strCatCode, "Garden").Alerts("Link successfully Saved."));
			objPage = objAdmin.Get("Admin/PendingLinks.aspx");
			// Single throws if the title is missing from, or appears twice on, the first page of
			// pending requests.
			string strCode = objAdmin.PendingCodes(objPage).Single(c => c.Value == "Garden").Key;
			Assert.Contains("<td>Requests</td><td>Ann Garden</td><td>ann@example.test</td>", objPage.Html);
			// sqlite3 prints columns joined by '|' and NULL as nothing, so "0|" means inactive
			// with no expiry date yet.
			Assert.Equal("0|", objSite.Sql("select active, expdate from subcatmast where subcatcode='" + strCode + "';").Trim());
			Assert.Empty(objAdmin.LinkCodes(strCatCode));
		}

		[Fact]
		public void ResetClearsTheFields()
		{
			// Postback fetches the form, overlays these values and clicks the "reset" image, so
			// the reply should come back with the fields emptied.
			Page objPage = objSite.Browser().Postback("AddLink.aspx", new { txtTitle = "Half done", txtEmail = "x@example.test", txtDescription = "Some words" }, "reset");
			Dictionary<string, string> dicFields = objPage.Fields();
			Assert.Equal("", dicFields["txtTitle"]);
			Assert.Equal("", dicFields["txtEmail"]);
			Assert.Equal("", dicFields["txtDescription"]);
		}

		[Fact]
		public void ApprovingMakesALinkLiveWithItsExpiryAndRejectingRemovesIt()
		{
			Browser objAdmin = objSite.Admin();
			string strCatCode = objAdmin.AddDirectory("Approvals");
			Browser objVisitor = objSite.Browser();
			objVisitor.RequestLink(strCatCode, "Welcome");
			objVisitor.RequestLink(strCatCode, "Unwanted");
			Dictionary<string, string> dicPending = objAdmin.PendingCodes();
			string strWelcome = dicPending.Single(c => c.Value == "Welcome").Key;
			string strUnwanted = dicPending.Single(c => c.Value == "Unwanted").Key;
			// Without an admin session, both service methods answer 403 and change nothing; the
			// later asserts depend on both requests still being pending.
			Assert.Equal(HttpStatusCode.Forbidden, objVisitor.Approve(new Dictionary<string, string> { [strWelcome] = "3" }).Status);
			Assert.Equal(HttpStatusCode.Forbidden, objVisitor.Post("Admin/PendingLinkService.asmx/RejectPendingLinksService", new Dictionary<string, string> { ["strCode"] = strWelcome }).Status);
			Assert.Equal("Saved", objAdmin.Approve(new Dictionary<string, string> { [strWelcome] = "3" }).Html);
			Assert.Equal("Rejected", objAdmin.Post("Admin/PendingLinkService.asmx/RejectPendingLinksService", new Dictionary<string, string> { ["strCode"] = strUnwanted }).Html);
			Assert.Empty(objAdmin.PendingCodes());
			Assert.Equal(new[] { strWelcome }, objAdmin.LinkCodes(strCatCode).Keys.ToArray());
			Assert.Contains("Welcome", objSite.Browser().Get("Default.aspx?CatCode=" + strCatCode).Html);
			// The expected expiry is three months from today as yyyy-MM-dd; StartsWith lets the
			// stored value carry more after the date.
			string strExpiry = System.DateTime.Now.AddMonths(3).ToString("yyyy-MM-dd");
			Assert.StartsWith("1|3|" + strExpiry, objSite.Sql("select active, expmonth, expdate from subcatmast where subcatcode='" + strWelcome + "';").Trim());
			// Rejection deletes both the link row and the customer that RequestLink named "Ann "
			// plus the title.
			Assert.Equal("0", objSite.Sql("select count(*) from subcatmast where linktext='Unwanted';").Trim());
			Assert.Equal("0", objSite.Sql("select count(*) from custmast where contactname='Ann Unwanted';").Trim());
		}

		[Fact]
		public void AnAdminAddedLinkIsLiveAtOnceAndAnEditChangesItAndItsCustomer()
		{
			Browser objAdmin = objSite.Admin();
			string strCatCode = objAdmin.AddDirectory("Admin links");
			string strOther = objAdmin.AddDirectory("Other links");
			Page objPage = objAdmin.Get("AddLink.aspx?SubCatCode=1");
			Assert.Contains("ddlExpDate", objPage.Html);
			string strGlobe = objAdmin.AdminAddLink(strCatCode, "Globe");
			string strCode = objAdmin.AdminAddLink(strCatCode, "Atlas", "12");
			// Points Globe at Atlas's customer row, so both links share one customer when Atlas is
			// edited below.
			objSite.Sql("update subcatmast set custcode=(select custcode from subcatmast where subcatcode='" + strCode + "') where subcatcode='" + strGlobe + "';");
			Assert.NotNull(strCode);
			Assert.Contains("Atlas", objSite.Browser().Get("Default.aspx?CatCode=" + strCatCode).Html);
			string strUrl = "AddLink.aspx?SubCatCode=" + strCode;
			objPage = objAdmin.Get(strUrl);
			Dictionary<string, string> dicFields = objPage.Fields();
			Assert.Equal("Atlas", dicFields["txtTitle"]);
			Assert.Equal("Admin Atlas", dicFields["txtYourName"]);
			Assert.Equal("12", dicFields["ddlExpDate"]);
			// Passing the fetched page sends its own hidden state back with the edit, which moves
			// the link to the other directory with a six-month expiry.
			objPage = objAdmin.Postback(strUrl, new { txtTitle = "World Atlas", txtYourName = "Mapper", txtEmail = "maps@example.test", ddlCategory = strOther, ddlExpDate = "6" }, "submit", objPage);
			Assert.Contains("window.opener.location.href='Admin/Directory.aspx'", objPage.Html);
			// The link is moved rather than copied: Globe stays behind and Atlas appears under the
			// other directory with its new title.
			Assert.Equal(new[] { strGlobe }, objAdmin.LinkCodes(strCatCode).Keys.ToArray());
			Assert.Equal("World Atlas", objAdmin.LinkCodes(strOther)[strCode]);
			// Only one row ends in "Atlas", so the edit updated the row instead of inserting a new
			// one.
			Assert.Equal("1", objSite.Sql("select count(*) from subcatmast where linktext like '%Atlas';").Trim());
			Assert.StartsWith("Mapper|maps@example.test|6|" + System.DateTime.Now.AddMonths(6).ToString("yyyy-MM-dd"),
				objSite.Sql("select c.contactname, c.email, s.expmonth, s.expdate from subcatmast s, custmast c where s.custcode=c.custcode and s.subcatcode='" + strCode + "';").Trim());
		}
	}
}
