<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.PackageUploadXmlPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<p class="ice_text_title"><%= Html(L10n("T_UploadXmlPackage")) %></p>
<table class="ice_details">
    <tr><td>File</td><td><input type="file" id="htmlFile" runat="server" /></td></tr>
    <tr><td>Action</td><td>
        <asp:RadioButton ID="aspRadioButtonImport" runat="server" GroupName="UploadAction" Text="Import" Checked="true" /><br />
        <asp:RadioButton ID="aspRadioButtonUpdate" runat="server" GroupName="UploadAction" Text="Update" /><br />
        <asp:RadioButton ID="aspRadioButtonPreview" runat="server" GroupName="UploadAction" Text="Preview" /><br />
        <asp:RadioButton ID="aspRadioButtonGenUpdStep" runat="server" GroupName="UploadAction" Text="Generate update step" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="aspCheckBoxUseAnalysis" runat="server" Text="Advanced analysis" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="aspCheckBoxAllowMainTypeTravel" runat="server" Text="Allow main type travel" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="aspCheckBoxAllowAttrTravel" runat="server" Text="Allow attribute travel" /></td></tr>
    <tr><td></td><td><input type="button" id="htmlButtonUpload" runat="server" value="Upload" onserverclick="ButtonUpload_Click" /></td></tr>
</table>
<div id="htmlReportContainer" runat="server"></div>
</asp:Content>
