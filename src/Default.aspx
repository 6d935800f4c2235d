<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.Default" %>
<html>
<head>
<title>Link directory</title>
<script type="text/javascript" src="scripts.js"></script>
<script type="text/javascript">
function GetCategoryCode(strCatCode) {
	window.location.href = 'Default.aspx?CatCode=' + strCatCode;
	return false;
}
// Shows the full description of the directory whose short one is under the mouse.
function displayFrame(strId) {
	var objDetails = document.getElementById('divDetails');
	objDetails.innerText = document.getElementById('hdnDes_' + strId.split('_')[1]).value;
	objDetails.style.display = 'block';
}
function hideDetails() {
	document.getElementById('divDetails').style.display = 'none';
}
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<!--#include file="nav.inc" -->
<h1>Link directory</h1>
<asp:Panel id="pnlDirectory" runat="server"></asp:Panel>
<div id="divDetails" style="display:none; border:1px solid #999; padding:4px;"></div>
<asp:Panel id="pnlLinks" runat="server">
<h2 id="lblheading" runat="server"></h2>
<asp:DataGrid id="dgLinks" AutoGenerateColumns="false" AllowPaging="true" ShowHeader="false" runat="server">
	<PagerStyle Visible="false" />
	<Columns>
		<asp:TemplateColumn>
			<ItemTemplate><a href='<%# DataBinder.Eval(Container.DataItem, "URL") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "LinkText") %></a><br /><%# DataBinder.Eval(Container.DataItem, "LinkDesc") %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn>
			<ItemTemplate><input type="hidden" id="SubCatCode2" value='<%# DataBinder.Eval(Container.DataItem, "SecondSubCatCode") %>' runat="server" /><a href='<%# DataBinder.Eval(Container.DataItem, "sURL") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "sLinkText") %></a><br /><%# DataBinder.Eval(Container.DataItem, "sLinkDesc") %></ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
</asp:Panel>
<asp:Panel id="pnlpaging" runat="server">
<p><asp:ImageButton id="firstbutton" AlternateText="First" OnClick="PagerFirstClick" runat="server" />
<asp:ImageButton id="prevbutton" AlternateText="Previous" OnClick="PagerPrevClick" runat="server" />
<asp:Label id="lblcount" runat="server" />
<asp:ImageButton id="nextbutton" AlternateText="Next" OnClick="PagerNextClick" runat="server" />
<asp:ImageButton id="lastbutton" AlternateText="Last" OnClick="PagerLastClick" runat="server" />
Go to page <asp:TextBox id="txtGoTo" Columns="3" runat="server" /> <asp:ImageButton id="btnGoto" AlternateText="Go" runat="server" /></p>
</asp:Panel>
<input type="hidden" id="hdnSubcatCode" runat="server" />
<input type="hidden" id="hdnCategory" runat="server" />
<input type="hidden" id="hdnIndex" runat="server" />
</form>
</body>
</html>
