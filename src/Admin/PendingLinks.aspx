<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.PendingLinks" %>
<html>
<head>
<title>Pending links</title>
<script type="text/javascript" src="../scripts.js"></script>
<script type="text/javascript">
// The codes of the ticked requests, "c1,c2".
function GetCheckedCodes() {
	var arrCodes = [];
	var arrBoxes = document.getElementsByName('chkPending');
	for (var i = 0; i < arrBoxes.length; i++)
		if (arrBoxes[i].checked)
			arrCodes.push(arrBoxes[i].value);
	return arrCodes;
}
// Posts to PendingLinkService.asmx, then reloads the list.
function CallService(strMethod, strData) {
	var objRequest = new XMLHttpRequest();
	objRequest.open('POST', 'PendingLinkService.asmx/' + strMethod, false);
	objRequest.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
	objRequest.send(strData);
	window.location.href = 'PendingLinks.aspx';
	return false;
}
function AllowPendingLinks() {
	var arrCodes = GetCheckedCodes();
	if (arrCodes.length == 0) {
		alert('Please tick a link.');
		return false;
	}
	var strMonth = '';
	for (var i = 0; i < arrCodes.length; i++)
		strMonth += arrCodes[i] + '^' + document.getElementById('ddlMonth_' + arrCodes[i]).value + '|';
	return CallService('AllowPendingLinksService', 'strCode=' + encodeURIComponent(arrCodes.join(',')) + '&strMonth=' + encodeURIComponent(strMonth));
}
function RejectPendingLinks() {
	var arrCodes = GetCheckedCodes();
	if (arrCodes.length == 0) {
		alert('Please tick a link.');
		return false;
	}
	if (!confirm('Reject the ticked links?'))
		return false;
	return CallService('RejectPendingLinksService', 'strCode=' + encodeURIComponent(arrCodes.join(',')));
}
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<!--#include file="nav.inc" -->
<h1>Pending links</h1>
<asp:DataGrid id="pendinggrid" AutoGenerateColumns="false" AllowPaging="true" Visible="false" runat="server">
	<PagerStyle Visible="false" />
	<Columns>
		<asp:TemplateColumn>
			<ItemTemplate><input type="checkbox" name="chkPending" value='<%# DataBinder.Eval(Container.DataItem, "subcatcode") %>' /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn HeaderText="Title" DataField="linktext" />
		<asp:BoundColumn HeaderText="Description" DataField="linkdesc" />
		<asp:BoundColumn HeaderText="URL" DataField="url" />
		<asp:BoundColumn HeaderText="Directory" DataField="Rootlinktext" />
		<asp:BoundColumn HeaderText="Name" DataField="contactname" />
		<asp:BoundColumn HeaderText="E-mail" DataField="email" />
		<asp:TemplateColumn HeaderText="Expires in">
			<ItemTemplate><select id='ddlMonth_<%# DataBinder.Eval(Container.DataItem, "subcatcode") %>'><option value="3">3 months</option><option value="6">6 months</option><option value="9">9 months</option><option value="12">12 months</option><option value="480">40 years</option></select></ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
<asp:Panel id="MYPNL2" Visible="false" runat="server">
<p><input type="button" value="Approve" onclick="return AllowPendingLinks();" />
<input type="button" value="Reject" onclick="return RejectPendingLinks();" /></p>
<p><asp:ImageButton id="firstbutton" AlternateText="First" OnClick="PagerFirstClick" runat="server" />
<asp:ImageButton id="prevbutton" AlternateText="Previous" OnClick="PagerPrevClick" runat="server" />
<asp:Label id="lblcount" runat="server" />
<asp:ImageButton id="nextbutton" AlternateText="Next" OnClick="PagerNextClick" runat="server" />
<asp:ImageButton id="lastbutton" AlternateText="Last" OnClick="PagerLastClick" runat="server" />
Go to page <asp:TextBox id="txtGoTo" Columns="3" runat="server" /> <asp:ImageButton id="btnGoto" AlternateText="Go" runat="server" /></p>
</asp:Panel>
<input type="hidden" id="hdnIndex" runat="server" />
</form>
</body>
</html>
