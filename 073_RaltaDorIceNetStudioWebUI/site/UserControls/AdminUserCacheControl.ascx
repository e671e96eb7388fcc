<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminUserCacheControl" %>
<div class="ice_section"><asp:Button runat="server" Text="Init" OnClick="InitBtn_Click" /></div>
