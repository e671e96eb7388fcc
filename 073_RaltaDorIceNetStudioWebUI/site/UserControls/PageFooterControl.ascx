<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.PageFooterControl" %>
<div class="ice_section"><asp:Label ID="htmlLabelLicenseText" runat="server" /></div>
