<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.Admin.License" %>
<html>
<head>
<title>Licence</title>
<script type="text/javascript" src="../scripts.js"></script>
<script type="text/javascript">
function fnValidate() {
	return required(['txtkey']);
}
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<!--#include file="nav.inc" -->
<h1>Licence</h1>
<p>Licence key: <asp:TextBox id="txtkey" Columns="60" runat="server" /></p>
<p><asp:ImageButton id="submit" AlternateText="Update licence" runat="server" /></p>
</form>
</body>
</html>
