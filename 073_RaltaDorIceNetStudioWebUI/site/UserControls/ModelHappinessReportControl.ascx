<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ModelHappinessReportControl" %>
<div class="ice_section"><asp:PlaceHolder ID="aspPlaceHolderReport" runat="server" /></div>
