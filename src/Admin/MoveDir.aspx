<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.Admin.MoveDirectory" %>
<html>
<head>
<title>Move a link</title>
<script type="text/javascript">
// Puts the chosen directory's code into hdnMoveCatCode; false when none is chosen.
function fnGetRadioValue() {
	var arrRadios = document.getElementsByName('rdoCat');
	for (var i = 0; i < arrRadios.length; i++)
		if (arrRadios[i].checked) {
			document.getElementById('hdnMoveCatCode').value = arrRadios[i].value;
			return true;
		}
	alert('Please choose a directory.');
	return false;
}
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<h1>Move the link to</h1>
<asp:Panel id="PnlSubListing" runat="server">
<asp:DataGrid id="dgsubDir" AutoGenerateColumns="false" runat="server">
	<Columns>
		<asp:TemplateColumn>
			<ItemTemplate><input type="radio" name="rdoCat" value='<%# DataBinder.Eval(Container.DataItem, "categorycode") %>' /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn HeaderText="Directory" DataField="RootLinkText" />
		<asp:BoundColumn HeaderText="Links" DataField="SubCount" />
	</Columns>
</asp:DataGrid>
</asp:Panel>
<p><asp:ImageButton id="btnSubGoto" AlternateText="Move" runat="server" /></p>
<input type="hidden" id="hdnMoveCatCode" runat="server" />
</form>
</body>
</html>
