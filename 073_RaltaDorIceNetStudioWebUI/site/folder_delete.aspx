<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.FolderDeletePage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<p class="ice_text_title"><asp:Label ID="lblFolders" runat="server" /></p>
<div class="ice_section"><asp:Table ID="tblFolders" runat="server" /></div>
<div class="ice_section"><asp:Label ID="lblObjectsInFolder" runat="server" /></div>
<div class="ice_section"><asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDeleteClick" /></div>
<div class="ice_section"><asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancelClick" /></div>
</asp:Content>
