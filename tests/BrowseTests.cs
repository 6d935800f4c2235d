/*
 * Checks the public pages as a browser without a session sees them: the home page's grid of
 * directories, one directory's paged links, and search. Directory builds each test's data: live
 * links added through an admin browser, one link expired by SQL, and one link requested by a plain
 * browser and never approved. Each test then checks that only the live links are shown and
 * counted. The fixture's database is shared by the class, so each test uses names that no other
 * test uses, and its counts hold.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace DirectoryService.Tests
{
	/// <summary>The public home page, a directory's links, and search.</summary>
	public class BrowseTests : IClassFixture<Site>
	{
		private readonly Site objSite;

		public BrowseTests(Site objFixture)
		{
			objSite = objFixture;
		}

		/// <summary>A directory with the given live links, one expired link and one pending request.</summary>
		private string Directory(Browser objAdmin, string strName, int iLive)
		{
			// Gives the new directory's code; it holds iLive live links plus one expired link and
			// one pending link.
			string strCatCode = objAdmin.AddDirectory(strName);
			for (int i = 1; i <= iLive; i++)
				objAdmin.AdminAddLink(strCatCode, strName + " live " + i);
			objAdmin.AdminAddLink(strCatCode, strName + " expired");
			// strName goes into the SQL as it is, so names passed here hold no single quote.
			objSite.Sql("update subcatmast set expdate='2020-01-01 00:00:00' where linktext='" + strName + " expired';");
			objSite.Browser().RequestLink(strCatCode, strName + " pending");
			return strCatCode;
		}

		[Fact]
		public void TheHomePageListsDirectoriesThreeToARowWithTheirLiveLinks()
		{
			Browser objAdmin = objSite.Admin();
			string strTrees = Directory(objAdmin, "Trees", 2);
			string strEmpty = objAdmin.AddDirectory("Empty");
			objAdmin.AddDirectory("Third");
			// A name with & and quotes checks that the home page encodes it both as heading text
			// and inside a value attribute.
			objAdmin.AddDirectory("Fish & \"Chips\"");
			Page objPage = objSite.Browser().Get("");
			Assert.Contains("<span class=\"directory_headingNoLink\">Fish &amp; &quot;Chips&quot;</span>", objPage.Html);
			Assert.Contains("value =\"Fish &amp; &quot;Chips&quot; description\"", objPage.Html);
			// Trees counts 2, leaving out its expired and pending links, and is a link that calls
			// GetCategoryCode; Empty shows (0) as plain heading text with no link.
			Assert.Contains("GetCategoryCode('" + strTrees + "');\">&nbspTrees&nbsp;<span class=\"directory_counter\">(2)</span></a>", objPage.Html);
			Assert.Contains("<span class=\"directory_headingNoLink\">Empty</span>&nbsp;<span class=\"directory_counter\">(0)</span>", objPage.Html);
			Assert.DoesNotContain("GetCategoryCode('" + strEmpty + "')", objPage.Html);
			Assert.Contains("onMouseover=displayFrame(this.id); onmouseout=hideDetails()>Trees description...", objPage.Html);
			// Splitting on the row start and skipping the text before the first row leaves one
			// piece per row; each must hold zero to three directory cells, and the total must
			// equal the rows of catmast, so every directory, those of other tests included, is
			// shown.
			string[] arrRows = objPage.Html.Split("<tr height=50>")[1..];
			Assert.All(arrRows, strRow => Assert.InRange(Regex.Matches(strRow, "<td width=30%").Count, 0, 3));
			Assert.Equal(objSite.Sql("select count(*) from catmast;").Trim(), Regex.Matches(objPage.Html, "<td width=30%").Count.ToString());
			Assert.Contains("function displayFrame(", objPage.Html);
		}

		[Fact]
		public void ADirectoryShowsItsLiveLinksTwoToARowThreeRowsAPage()
		{
			string strCatCode = Directory(objSite.Admin(), "Rivers", 7);
			Browser objBrowser = objSite.Browser();
			string strUrl = "Default.aspx?CatCode=" + strCatCode;
			Page objPage = objBrowser.Get(strUrl);
			Assert.Equal("Rivers", objPage.Text("lblheading"));
			// Seven live links at six a page make two pages: six links on 1/2, one on 2/2.
			Assert.Equal("1/2", objPage.Text("lblcount"));
			Assert.Equal(6, Regex.Matches(objPage.Html, ">Rivers live \\d<").Count);
			Assert.DoesNotContain("Rivers expired", objPage.Html);
			Assert.DoesNotContain("Rivers pending", objPage.Html);
			// Next on the last page stays at 2/2; SubCatCode2 is absent when the page holds a
			// single link and back on the full first page.
			objPage = objBrowser.Postback(strUrl, null, "nextbutton", objPage);
			Assert.Equal("2/2", objPage.Text("lblcount"));
			Assert.Single(Regex.Matches(objPage.Html, ">Rivers live \\d<"));
			Assert.DoesNotContain("SubCatCode2", objPage.Html);
			objPage = objBrowser.Postback(strUrl, null, "nextbutton", objPage);
			Assert.Equal("2/2", objPage.Text("lblcount"));
			objPage = objBrowser.Postback(strUrl, null, "firstbutton", objPage);
			Assert.Equal("1/2", objPage.Text("lblcount"));
			Assert.Contains("SubCatCode2", objPage.Html);
			// Go-to takes page 2, while page 3, past the last, gives an alert.
			Assert.Equal("2/2", objBrowser.Postback(strUrl, new { txtGoTo = "2" }, "btnGoto", objPage).Text("lblcount"));
			Assert.True(objBrowser.Postback(strUrl, new { txtGoTo = "3" }, "btnGoto", objPage).Alerts("Invalid page number"));
		}

		[Fact]
		public void SearchListsTheLiveLinksThatHoldTheWordOrNoRecord()
		{
			Browser objAdmin = objSite.Admin();
			string strCatCode = Directory(objAdmin, "Zebra", 4);
			Browser objBrowser = objSite.Browser();
			// The search box on the home page redirects to SearchLink.aspx with the word in the
			// query string.
			Page objPage = objBrowser.Postback("Default.aspx", new { txtSearch = "zebra" }, "btnimageId");
			Assert.EndsWith("SearchLink.aspx?Search=zebra", objPage.Url);
			// Four live links at three a page give 1/2, then a single link on page 2; the expired
			// and pending ones are not found.
			Assert.Equal("1/2", objPage.Text("lblcount"));
			Assert.Equal(3, Regex.Matches(objPage.Html, ">Zebra live \\d<").Count);
			Assert.DoesNotContain("Zebra expired", objPage.Html);
			Assert.DoesNotContain("Zebra pending", objPage.Html);
			objPage = objBrowser.Postback("SearchLink.aspx?Search=zebra", new { txtGoTo = "2" }, "btnGoto", objPage);
			Assert.Equal("2/2", objPage.Text("lblcount"));
			Assert.Single(Regex.Matches(objPage.Html, ">Zebra live \\d<"));
			Assert.True(objBrowser.Postback("SearchLink.aspx?Search=zebra", new { txtGoTo = "5" }, "btnGoto", objPage).Alerts("Invalid page number"));
			// A longer search text with a slash and an encoded space still finds the one link,
			// Zebra live 2.
			Assert.Contains(">Zebra live 2<", objBrowser.Get("SearchLink.aspx?Search=example.test/Zebra%20live%202").Html);
			// A word with no match fills the No Record Found label, and the page still calls
			// ValidateSearch before it submits.
			objPage = objBrowser.Get("SearchLink.aspx?Search=okapi");
			Assert.Equal("No Record Found", objPage.Text("lblSearchResult"));
			Assert.Contains("return ValidateSearch();", objPage.Html);
		}
	}
}
