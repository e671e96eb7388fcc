<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.VaultWithoutParamsControl" %>
<div class="ice_section"><asp:Button ID="aspButtonSave" runat="server" Text="Save" OnClick="SaveButton_Click" /></div>
