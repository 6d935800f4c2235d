<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.LinkExchange" %>
<html>
<head>
<title>Link exchange</title>
<script type="text/javascript" src="scripts.js"></script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<!--#include file="nav.inc" -->
<h1>Link exchange</h1>
<p>Link to us with these details:</p>
<p>URL: <asp:Label id="lblURL" runat="server" /></p>
<p>Title: <asp:Label id="lblTitle" runat="server" /></p>
<p>Description: <asp:Label id="lblDescription" runat="server" /></p>
<p>Keywords: <asp:Label id="lblKeywords" runat="server" /></p>
<p>E-mail: <asp:Label id="lblEmail" runat="server" /></p>
<p><a id="lnkurl" href="Default.aspx" runat="server">Our site</a></p>
<asp:TextBox id="txtTitle" Visible="false" runat="server" />
<input type="hidden" id="hdnurl" runat="server" />
</form>
</body>
</html>
