<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.FileEditPage" %>
<%@ Register TagPrefix="uc" TagName="BreadCrumbControl" Src="~/UserControls/BreadCrumbControl.ascx" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><input type="hidden" id="htmlRefreshOpener" runat="server" /></div>
<div class="ice_section"><div id="CustomControl" runat="server"></div></div>
<div class="ice_section"><uc:BreadCrumbControl ID="htmlBreadCrumbCtrl" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlInputDescription" runat="server" /></div>
<div class="ice_section"><input type="file" id="htmlInputFile" runat="server" /></div>
<div class="ice_section"><input type="checkbox" id="htmlCheckBoxNewVersion" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="htmlVaultList" runat="server" /></div>
<div class="ice_section"><input type="button" id="htmlButtonUpload" runat="server" value="Upload" onserverclick="UploadBtn_Click" /></div>
<div class="ice_section"><span id="htmlSpanErrorMessage" runat="server"></span></div>
<div class="ice_section"><span id="htmlSpanErrorMessageDetails" runat="server"></span></div>
</asp:Content>
