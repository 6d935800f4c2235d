<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.Admin.Default" %>
<html>
<head>
<title>Admin log-in</title>
<script type="text/javascript" src="../scripts.js"></script>
<script type="text/javascript">
function validate() {
	return required(['txtUserName', 'txtPassword']);
}
</script>
</head>
<body id="Body" runat="server">
<form id="Form1" method="post" runat="server">
<p><a href="../Default.aspx">Directory</a></p>
<h1>Admin log-in</h1>
<p>User name: <asp:TextBox id="txtUserName" runat="server" /></p>
<p>Password: <asp:TextBox id="txtPassword" TextMode="Password" runat="server" /></p>
<p><asp:ImageButton id="btnSubmit" AlternateText="Log in" runat="server" />
<input type="image" id="Image1" alt="Clear" runat="server" /></p>
<input type="hidden" id="ChkLic" runat="server" />
</form>
</body>
</html>
