<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.SearchLink" %>
<html>
<head>
<title>Search</title>
<script type="text/javascript" src="scripts.js"></script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<!--#include file="nav.inc" -->
<asp:Panel id="pnlLinks" runat="server">
<h1 id="lblheading" runat="server">Search results</h1>
<p><asp:Label id="lblSearchResult" runat="server" /></p>
<asp:DataGrid id="dgLinks" AutoGenerateColumns="false" AllowPaging="true" runat="server">
	<PagerStyle Visible="false" />
	<Columns>
		<asp:TemplateColumn HeaderText="Link">
			<ItemTemplate><a href='<%# DataBinder.Eval(Container.DataItem, "url") %>' target="_blank"><%# DataBinder.Eval(Container.DataItem, "LinkText") %></a><br /><%# DataBinder.Eval(Container.DataItem, "LinkDesc") %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn HeaderText="Directory" DataField="rootlinktext" />
	</Columns>
</asp:DataGrid>
</asp:Panel>
<asp:Panel id="pnlpaging" Visible="false" runat="server">
<p><asp:ImageButton id="firstbutton" AlternateText="First" OnClick="PagerFirstClick" runat="server" />
<asp:ImageButton id="prevbutton" AlternateText="Previous" OnClick="PagerPrevClick" runat="server" />
<asp:Label id="lblcount" runat="server" />
<asp:ImageButton id="nextbutton" AlternateText="Next" OnClick="PagerNextClick" runat="server" />
<asp:ImageButton id="lastbutton" AlternateText="Last" OnClick="PagerLastClick" runat="server" />
Go to page <asp:TextBox id="txtGoTo" Columns="3" runat="server" /> <asp:ImageButton id="btnGoto" AlternateText="Go" runat="server" /></p>
</asp:Panel>
<input type="hidden" id="hdnSubcatCode" runat="server" />
<input type="hidden" id="hdnCategory" runat="server" />
<input type="hidden" id="hdnIndex" runat="server" />
</form>
</body>
</html>
