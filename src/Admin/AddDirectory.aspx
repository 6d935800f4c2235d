<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.Admin.AddDirectory_aspx" %>
<html>
<head>
<title>Add or edit a directory</title>
<script type="text/javascript" src="../scripts.js"></script>
<script type="text/javascript">
// Saves when the name is given and, for a new directory, not taken already (asked of Ajax.aspx).
function fnSave() {
	if (!required(['txtDirectory']))
		return false;
	if (document.getElementById('hdnCatCode').value != '')
		return true;
	var objRequest = new XMLHttpRequest();
	objRequest.open('GET', '../Ajax.aspx?type=ChkDirectory&Catcode=' + encodeURIComponent(document.getElementById('txtDirectory').value), false);
	objRequest.send(null);
	if (objRequest.responseText.indexOf('False') == 0) {
		alert('A directory of that name exists already.');
		return false;
	}
	return true;
}
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<h1>Directory</h1>
<p>Name: <asp:TextBox id="txtDirectory" runat="server" /></p>
<p>Description: <asp:TextBox id="txtDirDes" TextMode="MultiLine" runat="server" /></p>
<p><asp:ImageButton id="btnAddDirectory" AlternateText="Save" OnClientClick="return fnSave();" runat="server" /></p>
<input type="hidden" id="hdnCatCode" runat="server" />
</form>
</body>
</html>
