<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.FolderDetailsXmlControl" %>
<p class="ice_text_subtitle">Export</p>
<table class="ice_details">
    <tr><td>Format</td><td><asp:DropDownList ID="aspDropDownListXmlType" runat="server">
        <asp:ListItem Value="GenericSchema" Text="Generic schema" />
        <asp:ListItem Value="ModelSchema" Text="Model schema" />
    </asp:DropDownList></td></tr>
    <tr><td></td><td><asp:CheckBox ID="aspCheckBoxFolders" runat="server" Text="Folders" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="aspCheckBoxZip" runat="server" Text="Zip" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="aspCheckBoxFileContent" runat="server" Text="File contents" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="aspCheckBoxExportAuthorization" runat="server" Text="Authorizations" /></td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Export" OnClick="ExportButton_Click" /></td></tr>
</table>
<p class="ice_text_subtitle">Import</p>
<table class="ice_details">
    <tr><td>Format</td><td><asp:DropDownList ID="aspDropDownListImportSchema" runat="server">
        <asp:ListItem Value="GenericSchema" Text="Generic schema" />
        <asp:ListItem Value="ModelSchema" Text="Model schema" />
    </asp:DropDownList></td></tr>
    <tr><td>File</td><td><input type="file" id="htmlInputFile" runat="server" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="aspCheckBoxImportKeys" runat="server" Text="Keys" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="aspCheckBoxImportAuthorization" runat="server" Text="Authorizations" /></td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Import" OnClick="ImportButton_Click" /></td></tr>
</table>
