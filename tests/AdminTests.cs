/*
 * Drives the admin pages through browsers taken from the Site fixture and checks log-in and its
 * refusal, the redirect of admin pages without a session and sign-out, saved settings shown on the
 * public link exchange page, the profile with its password change, and the refused licence key.
 * xUnit gives every test of the class the same Site, so what one test saves stays for the others.
 * For that reason the profile test sets the password back to admin at its end, and the licence
 * test writes a known stored key into submaster before it starts.
 */
using System.Collections.Generic;
using Xunit;

namespace DirectoryService.Tests
{
	/// <summary>Log-in and out, settings and link exchange, profile, licence.</summary>
	public class AdminTests : IClassFixture<Site>
	{
		private readonly Site objSite;

		public AdminTests(Site objFixture)
		{
			objSite = objFixture;
		}

		[Fact]
		public void LoginWithTheRightPasswordGoesOnAndAWrongOneIsRefused()
		{
			Browser objBrowser = objSite.Browser();
			// A wrong password leaves the browser on the login page with a failure alert; the same
			// browser then logs in with admin, admin and lands on PendingLinks.aspx.
			Page objPage = objBrowser.Login("admin", "wrong");
			Assert.EndsWith("Admin/Default.aspx", objPage.Url);
			Assert.True(objPage.Alerts("Login Failed. Please try again..."));
			Assert.EndsWith("Admin/PendingLinks.aspx", objBrowser.Login("admin", "admin").Url);
		}

		[Fact]
		public void AdminPagesSendAVisitorWithoutSessionToTheLoginAndSignOutEndsIt()
		{
			Browser objBrowser = objSite.Browser();
			// Each guarded page, opened by a browser that has no session, ends on the login page.
			foreach (string strPage in new[] { "PendingLinks.aspx", "Directory.aspx", "Settings.aspx", "CrawlService.aspx", "AdminProfile.aspx" })
				Assert.EndsWith("Admin/Default.aspx", objBrowser.Get("Admin/" + strPage).Url);
			// A browser from Admin() opens Settings.aspx directly; after Signout.aspx the same
			// browser is sent back to the login page, so the session has ended.
			objBrowser = objSite.Admin();
			Assert.EndsWith("Admin/Settings.aspx", objBrowser.Get("Admin/Settings.aspx").Url);
			Assert.EndsWith("Admin/Default.aspx", objBrowser.Get("Admin/Signout.aspx").Url);
			Assert.EndsWith("Admin/Default.aspx", objBrowser.Get("Admin/Settings.aspx").Url);
		}

		[Fact]
		public void SettingsSavedAreShownOnSettingsAndLinkExchange()
		{
			Browser objBrowser = objSite.Admin();
			// The saved values are read back twice: from the reloaded Settings form, and from
			// LinkExchange.aspx opened by a browser without a session.
			Page objPage = objBrowser.Postback("Admin/Settings.aspx", new { txtDomain = "http://links.example.test/", txtTitle = "Good Links", txtDescription = "The best links",
				txtKeywords = "good, links", txtEmail = "owner@example.test" }, "submit");
			Assert.True(objPage.Alerts("Information Saved Successfully"));
			Dictionary<string, string> dicFields = objBrowser.Get("Admin/Settings.aspx").Fields();
			Assert.Equal("http://links.example.test/", dicFields["txtDomain"]);
			Assert.Equal("The best links", dicFields["txtDescription"]);
			objPage = objSite.Browser().Get("LinkExchange.aspx");
			Assert.Equal("http://links.example.test/", objPage.Text("lblURL"));
			Assert.Equal("Good Links", objPage.Text("lblTitle"));
			Assert.Equal("The best links", objPage.Text("lblDescription"));
			Assert.Equal("good, links", objPage.Text("lblKeywords"));
			Assert.Equal("owner@example.test", objPage.Text("lblEmail"));
		}

		[Fact]
		public void ProfileIsSavedAndOnlyTheNewPasswordLogsIn()
		{
			Browser objBrowser = objSite.Admin();
			Page objPage = objBrowser.Get("Admin/AdminProfile.aspx");
			// Both password boxes come back empty, although a password is stored.
			Assert.Equal("Confirm Password", objPage.Text("cptCPwd"));
			Assert.Equal("", objPage.Fields()["txtPassword"]);
			Assert.Equal("", objPage.Fields()["txtCPassword"]);
			objPage = objBrowser.Postback("Admin/AdminProfile.aspx", new { txtName = "Chief Editor", txtEmail = "chief@example.test", txtPassword = "s3cret", txtCPassword = "s3cret" }, "submit", objPage);
			Assert.True(objPage.Alerts("Successfully Saved."));
			Dictionary<string, string> dicFields = objBrowser.Get("Admin/AdminProfile.aspx").Fields();
			Assert.Equal("Chief Editor", dicFields["txtName"]);
			Assert.Equal("chief@example.test", dicFields["txtEmail"]);
			// After the change, admin is refused and only s3cret logs in.
			Assert.True(objSite.Browser().Login("admin", "admin").Alerts("Login Failed"));
			Assert.EndsWith("Admin/PendingLinks.aspx", objSite.Browser().Login("admin", "s3cret").Url);
			// Puts the password back to admin, which the first test of this class logs in with on
			// the shared site.
			objBrowser.Postback("Admin/AdminProfile.aspx", new { txtName = "Chief Editor", txtEmail = "chief@example.test", txtPassword = "admin", txtCPassword = "admin" }, "submit");
		}

		[Fact]
		public void ASubmittedLicenceKeyIsRefusedAndTheStoredKeyStays()
		{
			// A known key is written by SQL, so the page has a value to show and to keep.
			objSite.Sql("update submaster set keyvalue='STORED-KEY' where keyname='License';");
			Browser objBrowser = objSite.Admin();
			Assert.Equal("STORED-KEY", objBrowser.Get("Admin/License.aspx").Fields()["txtkey"]);
			// A made-up key gives the refusal alert, and the form still shows the stored key.
			Page objPage = objBrowser.Postback("Admin/License.aspx", new { txtkey = "MADE-UP-KEY-1234" }, "submit");
			Assert.True(objPage.Alerts("Invalid License key. Licence not updated."));
			Assert.Equal("STORED-KEY", objPage.Fields()["txtkey"]);
			// A blank key gives no invalid-key alert but changes nothing either, and neither post
			// adds a row to licensehistory.
			objPage = objBrowser.Postback("Admin/License.aspx", new { txtkey = " " }, "submit");
			Assert.False(objPage.Alerts("Invalid License key"));
			Assert.Equal("STORED-KEY", objPage.Fields()["txtkey"]);
			Assert.Equal("0", objSite.Sql("select count(*) from licensehistory;").Trim());
		}
	}
}
