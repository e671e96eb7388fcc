<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.PackageUploadXmlPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><input type="file" id="htmlFile" runat="server" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonImport" runat="server" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonUpdate" runat="server" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonPreview" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxUseAnalysis" runat="server" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonGenUpdStep" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxAllowMainTypeTravel" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxAllowAttrTravel" runat="server" /></div>
<div class="ice_section"><input type="button" id="htmlButtonUpload" runat="server" value="Upload" onserverclick="ButtonUpload_Click" /></div>
<div class="ice_section"><div id="htmlReportContainer" runat="server"></div></div>
</asp:Content>
