<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.AdminProfile" %>
<html>
<head>
<title>Admin profile</title>
<script type="text/javascript" src="../scripts.js"></script>
<script type="text/javascript">
function validate() {
	if (!required(['txtName', 'txtEmail', 'txtPassword', 'txtCPassword']) || !checkemail(document.getElementById('txtEmail')))
		return false;
	if (document.getElementById('txtPassword').value != document.getElementById('txtCPassword').value) {
		alert('The two passwords differ.');
		return false;
	}
	return true;
}
function resetAll() {
	var arrIds = ['txtName', 'txtEmail', 'txtPassword', 'txtCPassword'];
	for (var i = 0; i < arrIds.length; i++)
		document.getElementById(arrIds[i]).value = '';
	return false;
}
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<!--#include file="nav.inc" -->
<h1>Admin profile</h1>
<p><asp:Label id="cptName" runat="server" />: <asp:TextBox id="txtName" runat="server" /></p>
<p><asp:Label id="cptEmail" runat="server" />: <asp:TextBox id="txtEmail" runat="server" /></p>
<p><asp:Label id="cptPwd" runat="server" />: <asp:TextBox id="txtPassword" TextMode="Password" runat="server" /></p>
<p><asp:Label id="cptCPwd" runat="server" />: <asp:TextBox id="txtCPassword" TextMode="Password" runat="server" /></p>
<p><asp:ImageButton id="submit" AlternateText="Save" runat="server" />
<asp:ImageButton id="reset" AlternateText="Reset" runat="server" /></p>
</form>
</body>
</html>
