<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.Admin.Directory" %>
<html>
<head>
<title>Directories</title>
<script type="text/javascript" src="../scripts.js"></script>
<script type="text/javascript">
function AddDirectory() {
	window.open('AddDirectory.aspx?CatCode=New', 'AddDirectory', 'width=500,height=300');
	return false;
}
function EditDirectory(strCatCode) {
	window.open('AddDirectory.aspx?CatCode=' + strCatCode, 'AddDirectory', 'width=500,height=300');
	return false;
}
function OpenDelete() {
	return confirm('Delete this directory with all its links?');
}
function OpenAddLink() {
	window.open('../AddLink.aspx?SubCatCode=1', 'AddLink', 'width=600,height=600');
	return false;
}
function OpenEditLink(strSubCatCode) {
	window.open('../AddLink.aspx?SubCatCode=' + strSubCatCode, 'AddLink', 'width=600,height=600');
	return false;
}
function OpenMove(strSubCatCode) {
	window.open('MoveDir.aspx?SubCatCode=' + strSubCatCode, 'MoveDir', 'width=500,height=400');
	return false;
}
// Puts the chosen link's code into hdnSubDeleteCode; false when none is chosen.
function fnGetRadioValue() {
	var arrRadios = document.getElementsByName('rdoSubCat');
	for (var i = 0; i < arrRadios.length; i++)
		if (arrRadios[i].checked) {
			document.getElementById('hdnSubDeleteCode').value = arrRadios[i].value;
			return confirm('Delete the chosen link?');
		}
	alert('Please choose a link.');
	return false;
}
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<!--#include file="nav.inc" -->
<h1>Directories</h1>
<p><asp:ImageButton id="bthSubmit" AlternateText="Add directory" runat="server" />
<asp:ImageButton id="btnAddLink" AlternateText="Add link" runat="server" /></p>
<asp:DataGrid id="dgLinks" AutoGenerateColumns="false" runat="server">
	<Columns>
		<asp:TemplateColumn HeaderText="Directory">
			<ItemTemplate><a href='Directory.aspx?catCode=<%# DataBinder.Eval(Container.DataItem, "categorycode") %>'><%# DataBinder.Eval(Container.DataItem, "RootLinkText") %></a> (<%# DataBinder.Eval(Container.DataItem, "subcountnew") %>)</ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Edit">
			<ItemTemplate><input type="hidden" id="hdncatcodeval" value='<%# DataBinder.Eval(Container.DataItem, "categorycode") %>' runat="server" /><a href="#" onclick="return EditDirectory('<%# DataBinder.Eval(Container.DataItem, "categorycode") %>');">Edit</a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn HeaderText="Delete" Text="Delete" CommandName="Delete2" ButtonType="LinkButton" />
	</Columns>
</asp:DataGrid>
<h2><asp:Label id="lblSubCat" runat="server" /></h2>
<asp:Panel id="PnlSubListing" Visible="false" runat="server">
<asp:DataGrid id="dgsubDir" AutoGenerateColumns="false" AllowPaging="true" runat="server">
	<PagerStyle Visible="false" />
	<Columns>
		<asp:TemplateColumn>
			<ItemTemplate><input type="radio" name="rdoSubCat" value='<%# DataBinder.Eval(Container.DataItem, "SubCatCode") %>' /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn HeaderText="Title" DataField="LinkText" />
		<asp:BoundColumn HeaderText="URL" DataField="url" />
		<asp:TemplateColumn>
			<ItemTemplate><a href="#" onclick="return OpenEditLink('<%# DataBinder.Eval(Container.DataItem, "SubCatCode") %>');">Edit</a> <a href="#" onclick="return OpenMove('<%# DataBinder.Eval(Container.DataItem, "SubCatCode") %>');">Move</a></ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
<p><asp:ImageButton id="ImgSubFirstClick" AlternateText="First" OnClick="sPagerFirstClick" runat="server" />
<asp:ImageButton id="ImgSubPrevClick" AlternateText="Previous" OnClick="sPagerPrevClick" runat="server" />
<asp:Label id="lblPage" runat="server" />
<asp:ImageButton id="ImgSubNextClick" AlternateText="Next" OnClick="sPagerNextClick" runat="server" />
<asp:ImageButton id="ImgSubLastClick" AlternateText="Last" OnClick="sPagerLastClick" runat="server" />
Go to page <asp:TextBox id="txtSubGoTo" Columns="3" runat="server" /> <asp:ImageButton id="btnSubGoto" AlternateText="Go" runat="server" /></p>
</asp:Panel>
<p><asp:ImageButton id="btnSubCat" AlternateText="Delete chosen link" runat="server" /></p>
<input type="hidden" id="hdnSubDeleteCode" runat="server" />
</form>
</body>
</html>
