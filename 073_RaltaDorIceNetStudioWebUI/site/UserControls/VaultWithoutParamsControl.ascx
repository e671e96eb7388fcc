<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.VaultWithoutParamsControl" %>
<table class="ice_details">
    <tr><td></td><td><asp:Button ID="aspButtonSave" runat="server" Text="Save" OnClick="SaveButton_Click" /></td></tr>
</table>
