<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ChartControl" %>
<div class="ice_section"><asp:HyperLink ID="aspHyperLinkChart" runat="server" /></div>
<div class="ice_section"><asp:Image ID="aspImageChart" runat="server" /></div>
