<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.FileEditPage" %>
<%@ Register TagPrefix="uc" TagName="BreadCrumbControl" Src="~/UserControls/BreadCrumbControl.ascx" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<input type="hidden" id="htmlRefreshOpener" runat="server" />
<div id="CustomControl" runat="server"></div>
<uc:BreadCrumbControl ID="htmlBreadCrumbCtrl" runat="server" />
<p class="ice_text_title">Upload <%= Html(m_pFile.Name) %></p>
<table class="ice_details">
    <tr><td>Description</td><td><input type="text" id="htmlInputDescription" runat="server" /></td></tr>
    <tr><td>File</td><td><input type="file" id="htmlInputFile" runat="server" /></td></tr>
    <tr><td></td><td><input type="checkbox" id="htmlCheckBoxNewVersion" runat="server" /> New version</td></tr>
    <tr><td>Vault</td><td><asp:DropDownList ID="htmlVaultList" runat="server" /></td></tr>
    <tr><td></td><td><input type="button" id="htmlButtonUpload" runat="server" value="Upload" onserverclick="UploadBtn_Click" /></td></tr>
</table>
<span id="htmlSpanErrorMessage" runat="server"></span>
<span id="htmlSpanErrorMessageDetails" runat="server"></span>
</asp:Content>
