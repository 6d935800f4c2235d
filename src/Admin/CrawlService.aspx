<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.Admin.CrawlService" %>
<html>
<head>
<title>Reciprocal links</title>
<script type="text/javascript" src="../scripts.js"></script>
<script type="text/javascript">
// Posts to BrokenLinkService.asmx and gives its answer.
function CallService(strMethod, strCode) {
	var objRequest = new XMLHttpRequest();
	objRequest.open('POST', 'BrokenLinkService.asmx/' + strMethod, false);
	objRequest.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
	objRequest.send('strCode=' + encodeURIComponent(strCode));
	return objRequest.responseText;
}
// Fills each listed link's status cell from GetURLStatus.
function CheckStatus() {
	var arrBoxes = document.getElementsByName('chkLink');
	for (var i = 0; i < arrBoxes.length; i++)
		arrBoxes[i].closest('tr').querySelector('span').innerText = CallService('GetURLStatus', arrBoxes[i].value);
}
function DeleteLinks() {
	var arrCodes = [];
	var arrBoxes = document.getElementsByName('chkLink');
	for (var i = 0; i < arrBoxes.length; i++)
		if (arrBoxes[i].checked)
			arrCodes.push(arrBoxes[i].value);
	if (arrCodes.length == 0) {
		alert('Please tick a link.');
		return false;
	}
	if (!confirm('Delete the ticked links?'))
		return false;
	CallService('DeleteSubDir', arrCodes.join(','));
	document.getElementById('btnSearchDir').click();
	return false;
}
// Opens Export.aspx with the same filter: exFlag 0 as an Excel file, 1 as a page to print.
function OpenExport(strFlag) {
	window.open('Export.aspx?txtStDate=' + encodeURIComponent(document.getElementById('txtStDate').value)
		+ '&txtEndDate=' + encodeURIComponent(document.getElementById('txtEndDate').value)
		+ '&dir=' + encodeURIComponent(document.getElementById('ddlDir').value)
		+ '&exFlag=' + strFlag + '&index=', 'Export');
	return false;
}
</script>
</head>
<body onload="CheckStatus();">
<form id="Form1" method="post" runat="server">
<!--#include file="nav.inc" -->
<h1>Reciprocal links</h1>
<p>Approved from (dd/mm/yyyy) <input type="text" id="txtStDate" runat="server" /> to <input type="text" id="txtEndDate" runat="server" />
in <asp:DropDownList id="ddlDir" runat="server" />
<asp:ImageButton id="btnSearchDir" AlternateText="Search" runat="server" /></p>
<asp:Panel id="pnlSrch" Visible="false" runat="server">
<asp:DataGrid id="grdSrch" AutoGenerateColumns="false" AllowPaging="true" runat="server">
	<PagerStyle Visible="false" />
	<Columns>
		<asp:TemplateColumn>
			<ItemTemplate><input type="checkbox" name="chkLink" value='<%# DataBinder.Eval(Container.DataItem, "subcatcode") %>' /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn HeaderText="Title" DataField="LinkText" />
		<asp:BoundColumn HeaderText="Description" DataField="LinkDesc" />
		<asp:BoundColumn HeaderText="URL" DataField="URL" />
		<asp:BoundColumn HeaderText="Reciprocal link" DataField="ReciprocalLink" />
		<asp:BoundColumn HeaderText="Directory" DataField="rootlinktext" />
		<asp:TemplateColumn HeaderText="Status">
			<ItemTemplate><asp:Label id="lblStatus" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
<p><asp:ImageButton id="firstbutton" AlternateText="First" OnClick="PagerFirstClick" runat="server" />
<asp:ImageButton id="prevbutton" AlternateText="Previous" OnClick="PagerPrevClick" runat="server" />
<asp:Label id="lblcount" runat="server" />
<asp:ImageButton id="nextbutton" AlternateText="Next" OnClick="PagerNextClick" runat="server" />
<asp:ImageButton id="lastbutton" AlternateText="Last" OnClick="PagerLastClick" runat="server" />
Go to page <asp:TextBox id="txtGoTo" Columns="3" runat="server" /> <asp:ImageButton id="btnGoto" AlternateText="Go" runat="server" /></p>
<p><input type="button" value="Delete" onclick="return DeleteLinks();" />
<input type="button" value="Export to Excel" onclick="return OpenExport('0');" />
<input type="button" value="Print" onclick="return OpenExport('1');" /></p>
</asp:Panel>
<input type="hidden" id="hdnIndex" runat="server" />
</form>
</body>
</html>
