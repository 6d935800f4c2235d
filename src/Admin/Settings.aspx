<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.Admin.Settings" %>
<html>
<head>
<title>Settings</title>
<script type="text/javascript" src="../scripts.js"></script>
<script type="text/javascript">
function fnValidate() {
	return required(['txtDomain', 'txtTitle']) && checkURL(document.getElementById('txtDomain')) && checkemail(document.getElementById('txtEmail'));
}
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<!--#include file="nav.inc" -->
<h1>Settings</h1>
<p>Site URL: <asp:TextBox id="txtDomain" runat="server" /></p>
<p>Title: <asp:TextBox id="txtTitle" runat="server" /></p>
<p>Description: <asp:TextBox id="txtDescription" TextMode="MultiLine" runat="server" /></p>
<p>Keywords: <asp:TextBox id="txtKeywords" runat="server" /></p>
<p>E-mail: <asp:TextBox id="txtEmail" runat="server" /></p>
<p><asp:ImageButton id="submit" AlternateText="Save" runat="server" /></p>
</form>
</body>
</html>
