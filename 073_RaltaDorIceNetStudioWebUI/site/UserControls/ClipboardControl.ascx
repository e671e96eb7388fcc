<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ClipboardControl" %>
<div class="ice_section"><div id="htmlCurrentItems" runat="server"></div></div>
