/*
 * Exercises the admin side of directories: adding them, checking a name through Ajax.aspx,
 * renaming, deleting with everything under them, moving and deleting a link, and the five-a-page
 * list of a directory's links. Browser helpers such as AddDirectory, AdminAddLink and LinkCodes
 * give codes that later steps put into URLs, postbacks and SQL. Site.Sql then reads the tables
 * directly to confirm rows the pages do not show. All tests share the class fixture's database, so
 * each uses its own directory names.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace DirectoryService.Tests
{
	/// <summary>Directories and a directory's links on the admin site; the name check.</summary>
	public class DirectoryTests : IClassFixture<Site>
	{
		private readonly Site objSite;

		public DirectoryTests(Site objFixture)
		{
			objSite = objFixture;
		}

		[Fact]
		public void DirectoriesAreAddedCheckedEditedAndListedWithCounts()
		{
			Browser objBrowser = objSite.Admin();
			string strBooks = objBrowser.AddDirectory("Books");
			string strMusic = objBrowser.AddDirectory("Music");
			// Every directory gets its own code.
			Assert.NotEqual(strBooks, strMusic);
			// ChkDirectory answers False for a name already in use and True for a free one.
			Assert.Equal("False", objBrowser.Get("Ajax.aspx?type=ChkDirectory&Catcode=Books").Html);
			Assert.Equal("True", objBrowser.Get("Ajax.aspx?type=ChkDirectory&Catcode=Films").Html);
			Page objPage = objBrowser.Get("Admin/AddDirectory.aspx?CatCode=" + strMusic);
			Assert.Equal("Music", objPage.Fields()["txtDirectory"]);
			// Renaming Music to Jazz keeps its code and frees the old name, as the last check of
			// this test shows.
			objBrowser.Postback("Admin/AddDirectory.aspx?CatCode=" + strMusic, new { txtDirectory = "Jazz", txtDirDes = "Jazz records" }, "btnAddDirectory", objPage);
			objBrowser.AdminAddLink(strBooks, "Novels");
			string strList = objBrowser.Get("Admin/Directory.aspx").Html;
			// The counts in parentheses are links per directory: Books holds one, Jazz none.
			Assert.Contains("catCode=" + strBooks + "'>Books</a> (1)", strList);
			Assert.Contains("catCode=" + strMusic + "'>Jazz</a> (0)", strList);
			Assert.DoesNotContain(">Music<", strList);
			Assert.Equal("True", objBrowser.Get("Ajax.aspx?type=ChkDirectory&Catcode=Music").Html);
		}

		[Fact]
		public void DeletingADirectoryRemovesItsLinksAndTheirCustomers()
		{
			Browser objBrowser = objSite.Admin();
			string strCatCode = objBrowser.AddDirectory("Old stuff");
			string strKeep = objBrowser.AddDirectory("Keep");
			objBrowser.AdminAddLink(strCatCode, "Relic");
			objBrowser.AdminAddLink(strKeep, "Keeper");
			Page objPage = objBrowser.Get("Admin/Directory.aspx");
			// Finds the id of the delete control that follows this directory's hidden value in the
			// list; Singleline lets .*? cross lines, and &#39; is the encoded quote around the id.
			Match m = Regex.Match(objPage.Html, "value=\"" + strCatCode + "\" />.*?__doPostBack\\(&#39;([^&]+)&#39;", RegexOptions.Singleline);
			Assert.Contains("OpenDelete()", objPage.Html);
			// A postback to that control deletes the directory.
			objPage = objBrowser.Postback("Admin/Directory.aspx", null, m.Groups[1].Value, objPage);
			Assert.Null(objBrowser.DirectoryCode("Old stuff"));
			Assert.Equal(strKeep, objBrowser.DirectoryCode("Keep"));
			// No link of the deleted directory is left in subcatmast, and no custmast row with
			// contact name Admin Relic is left.
			Assert.Equal("0", objSite.Sql("select count(*) from subcatmast where categorycode='" + strCatCode + "';").Trim());
			Assert.Equal("0", objSite.Sql("select count(*) from custmast where contactname='Admin Relic';").Trim());
			// The other directory's link stays.
			Assert.Single(objBrowser.LinkCodes(strKeep));
		}

		[Fact]
		public void ALinkIsMovedToAnotherDirectoryAndTheChosenOneIsDeleted()
		{
			Browser objBrowser = objSite.Admin();
			string strFrom = objBrowser.AddDirectory("From");
			string strTo = objBrowser.AddDirectory("To");
			string strMove = objBrowser.AdminAddLink(strFrom, "Mover");
			string strDelete = objBrowser.AdminAddLink(strFrom, "Goner");
			Page objPage = objBrowser.Get("Admin/Directory.aspx?catCode=" + strFrom);
			// The link's row offers move and edit, each called with the link's code.
			Assert.Contains("OpenMove('" + strMove + "')", objPage.Html);
			Assert.Contains("OpenEditLink('" + strMove + "')", objPage.Html);
			Assert.Contains("value='" + strTo + "'", objBrowser.Get("Admin/MoveDir.aspx?SubCatCode=" + strMove).Html);
			// The target code is posted in the hidden field; the reply script reloads the opener
			// window on Directory.aspx.
			objPage = objBrowser.Postback("Admin/MoveDir.aspx?SubCatCode=" + strMove, new { hdnMoveCatCode = strTo }, "btnSubGoto");
			Assert.Contains("window.opener.location.href='Directory.aspx'", objPage.Html);
			Assert.Equal(new[] { strMove }, objBrowser.LinkCodes(strTo).Keys.ToArray());
			// Delete posts the link's code in hdnSubDeleteCode and lands on the directory list,
			// leaving From empty while the moved link stays in To.
			objPage = objBrowser.Postback("Admin/Directory.aspx?catCode=" + strFrom, new { hdnSubDeleteCode = strDelete }, "btnSubCat");
			Assert.EndsWith("Admin/Directory.aspx", objPage.Url);
			Assert.Empty(objBrowser.LinkCodes(strFrom));
			Assert.Single(objBrowser.LinkCodes(strTo));
		}

		[Fact]
		public void ADirectorysLinksArePagedFiveAPage()
		{
			Browser objBrowser = objSite.Admin();
			string strCatCode = objBrowser.AddDirectory("Many");
			// Seven links at five a page make two pages: five links on 1/2, two on 2/2.
			for (int i = 1; i <= 7; i++)
				objBrowser.AdminAddLink(strCatCode, "Link" + i);
			string strUrl = "Admin/Directory.aspx?catCode=" + strCatCode;
			Page objPage = objBrowser.Get(strUrl);
			Assert.Equal("Many", objPage.Text("lblSubCat"));
			Assert.Equal("1/2", objPage.Text("lblPage"));
			Assert.Equal(5, objBrowser.LinkCodes(strCatCode, objPage).Count);
			objPage = objBrowser.Postback(strUrl, null, "ImgSubNextClick", objPage);
			Assert.Equal("2/2", objPage.Text("lblPage"));
			Assert.Equal(2, objBrowser.LinkCodes(strCatCode, objPage).Count);
			// Go-to takes 1; 3, past the last page, and x, not a number, both alert.
			objPage = objBrowser.Postback(strUrl, new { txtSubGoTo = "1" }, "btnSubGoto", objPage);
			Assert.Equal("1/2", objPage.Text("lblPage"));
			Assert.True(objBrowser.Postback(strUrl, new { txtSubGoTo = "3" }, "btnSubGoto", objPage).Alerts("Invalid page number"));
			Assert.True(objBrowser.Postback(strUrl, new { txtSubGoTo = "x" }, "btnSubGoto", objPage).Alerts("Invalid page number"));
		}
	}
}
