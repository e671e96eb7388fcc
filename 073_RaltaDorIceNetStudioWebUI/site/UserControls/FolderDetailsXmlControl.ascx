<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.FolderDetailsXmlControl" %>
<div class="ice_section"><asp:Button runat="server" Text="Export" OnClick="ExportButton_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Import" OnClick="ImportButton_Click" /></div>
