<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.FolderDetailsXmlControl" %>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxFolders" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="aspDropDownListXmlType" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxZip" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxFileContent" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxExportAuthorization" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="aspDropDownListImportSchema" runat="server" /></div>
<div class="ice_section"><input type="file" id="htmlInputFile" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxImportKeys" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxImportAuthorization" runat="server" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Export" OnClick="ExportButton_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Import" OnClick="ImportButton_Click" /></div>
