<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.DocumentationTextPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><asp:Label ID="aspLabelDocumentedItem" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="aspDropDownListDocumentationObject" runat="server" OnClick="DropDownListDocumentationObject_SelectionChanged" AutoPostBack="true" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxMarkupText" runat="server" /></div>
<div class="ice_section"><asp:Button ID="aspButtonSubmit" runat="server" Text="Submit" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Submit" OnClick="ButtonSubmit_Click" /></div>
</asp:Content>
