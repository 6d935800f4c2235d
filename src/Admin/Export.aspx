<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.Admin.Export" %>
<html>
<head>
<title>Reciprocal links report</title>
</head>
<body>
<asp:Panel id="pnlExport" runat="server">
<asp:DataGrid id="grdExport" runat="server" />
</asp:Panel>
</body>
</html>
