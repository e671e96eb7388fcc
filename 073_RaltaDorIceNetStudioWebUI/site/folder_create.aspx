<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.FolderCreatePage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><input type="text" id="htmlCreateObjectName" runat="server" /></div>
<div class="ice_section"><textarea id="htmlCreateObjectDescr" runat="server" rows="3" cols="40"></textarea></div>
<div class="ice_section"><asp:Button runat="server" Text="Create Folder" OnClick="CreateFolderBtn_Click" /></div>
</asp:Content>
