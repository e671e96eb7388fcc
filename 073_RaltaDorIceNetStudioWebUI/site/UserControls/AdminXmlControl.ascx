<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminXmlControl" %>
<div class="ice_section"><asp:Table ID="aspTableParties" runat="server" /></div>
<div class="ice_section"><asp:Button ID="aspButtonAllOn" runat="server" Text="All On" /></div>
<div class="ice_section"><asp:Button ID="aspButtonAllOff" runat="server" Text="All Off" /></div>
<div class="ice_section"><asp:Button ID="aspButtonExport" runat="server" Text="Export" OnClick="ExportBtn_Click" /></div>
<div class="ice_section"><asp:FileUpload ID="aspFileUpload" runat="server" /></div>
<div class="ice_section"><asp:Button ID="aspButtonImport" runat="server" Text="Import" OnClick="ImportBtn_Click" /></div>
