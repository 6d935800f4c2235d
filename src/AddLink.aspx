<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.AddLink" %>
<html>
<head>
<title>Add a link</title>
<script type="text/javascript" src="scripts.js"></script>
<script type="text/javascript">
function validate() {
	return required(['txtYourName', 'txtEmail', 'txtTitle', 'txtURL', 'txtReciprocalLink'])
		&& checkemail(document.getElementById('txtEmail'))
		&& checkURL(document.getElementById('txtURL'))
		&& checkrecURL(document.getElementById('txtReciprocalLink'));
}
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<!--#include file="nav.inc" -->
<h1><asp:Label id="txtLinkText" runat="server" /></h1>
<p><asp:Label id="cptYourName" runat="server" />: <asp:TextBox id="txtYourName" runat="server" /></p>
<p><asp:Label id="cptEmail" runat="server" />: <asp:TextBox id="txtEmail" runat="server" /></p>
<p><asp:Label id="cptTitle" runat="server" />: <asp:TextBox id="txtTitle" runat="server" /></p>
<p><asp:Label id="cptDescription" runat="server" />: <asp:TextBox id="txtDescription" TextMode="MultiLine" runat="server" /> <asp:Label id="cptMaxChar" runat="server" /></p>
<p><asp:Label id="cptKeywords" runat="server" />: <asp:TextBox id="txtKeywords" runat="server" /></p>
<p><asp:Label id="cptURL" runat="server" />: <asp:TextBox id="txtURL" runat="server" /></p>
<p><asp:Label id="cptReciprocalLink" runat="server" />: <asp:TextBox id="txtReciprocalLink" runat="server" /></p>
<p><asp:Label id="cptCategory" runat="server" />: <asp:DropDownList id="ddlCategory" runat="server" /></p>
<p><asp:Label id="cptExpiryDate" runat="server" />
<asp:DropDownList id="ddlExpDate" runat="server">
	<asp:ListItem Value="3">3 months</asp:ListItem>
	<asp:ListItem Value="6">6 months</asp:ListItem>
	<asp:ListItem Value="9">9 months</asp:ListItem>
	<asp:ListItem Value="12">12 months</asp:ListItem>
	<asp:ListItem Value="480">40 years</asp:ListItem>
</asp:DropDownList></p>
<p><asp:ImageButton id="submit" AlternateText="Submit" runat="server" />
<asp:ImageButton id="reset" AlternateText="Reset" runat="server" /></p>
<input type="hidden" id="hdnSubCatCode" runat="server" />
</form>
</body>
</html>
