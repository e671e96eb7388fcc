<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.DocumentationTextPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<p class="ice_text_title">Documentation text of <asp:Label ID="aspLabelDocumentedItem" runat="server" /></p>
<table class="ice_details">
    <tr><td>Documentation</td><td><asp:DropDownList ID="aspDropDownListDocumentationObject" runat="server" OnSelectedIndexChanged="DropDownListDocumentationObject_SelectionChanged" AutoPostBack="true" /></td></tr>
    <tr><td>Text</td><td><asp:TextBox ID="aspTextBoxMarkupText" runat="server" TextMode="MultiLine" Rows="20" Columns="80" /></td></tr>
    <tr><td></td><td><asp:Button ID="aspButtonSubmit" runat="server" Text="Save" OnClick="ButtonSubmit_Click" /></td></tr>
</table>
</asp:Content>
