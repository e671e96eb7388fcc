<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AuditTrailControl" %>
<div class="ice_section"><asp:PlaceHolder ID="aspPlaceHolderAuditTrail" runat="server" /></div>
