<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ModelSqlBridgeControl" %>
<div class="ice_section"><input type="checkbox" id="htmlCheckBoxIncludeFolders" runat="server" /></div>
<div class="ice_section"><input type="checkbox" id="htmlCheckBoxIncludeAuditProperties" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlTextBoxViewPrefixOT" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlTextBoxViewPrefixRT" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlTextBoxViewPrefixFolders" runat="server" /></div>
<div class="ice_section"><input type="checkbox" id="htmlCheckBoxPackagePrefix" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlTextBoxTablePrefix" runat="server" /></div>
<div class="ice_section"><select id="htmlSelectDatabase" runat="server"></select></div>
<div class="ice_section"><asp:Button ID="htmlBtnExportSqlViewPackage" runat="server" Text="Export Sql View Package" OnClick="ExportSqlViewBtn_Click" /></div>
