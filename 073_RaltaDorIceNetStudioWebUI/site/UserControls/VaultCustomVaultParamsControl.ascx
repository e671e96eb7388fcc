<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.VaultCustomVaultParamsControl" %>
<table class="ice_details">
    <tr><td>Protocol factory</td><td><asp:TextBox ID="aspTextBoxProtocolFactory" runat="server" /></td></tr>
    <tr><td>Parameter 1</td><td><asp:TextBox ID="aspTextBoxParam1Name" runat="server" /> = <asp:TextBox ID="aspTextBoxParam1Value" runat="server" /></td></tr>
    <tr><td>Parameter 2</td><td><asp:TextBox ID="aspTextBoxParam2Name" runat="server" /> = <asp:TextBox ID="aspTextBoxParam2Value" runat="server" /></td></tr>
    <tr><td>Parameter 3</td><td><asp:TextBox ID="aspTextBoxParam3Name" runat="server" /> = <asp:TextBox ID="aspTextBoxParam3Value" runat="server" /></td></tr>
    <tr><td>Parameter 4</td><td><asp:TextBox ID="aspTextBoxParam4Name" runat="server" /> = <asp:TextBox ID="aspTextBoxParam4Value" runat="server" /></td></tr>
    <tr><td>Parameter 5</td><td><asp:TextBox ID="aspTextBoxParam5Name" runat="server" /> = <asp:TextBox ID="aspTextBoxParam5Value" runat="server" /></td></tr>
    <tr><td>Parameter 6</td><td><asp:TextBox ID="aspTextBoxParam6Name" runat="server" /> = <asp:TextBox ID="aspTextBoxParam6Value" runat="server" /></td></tr>
    <tr><td>Parameter 7</td><td><asp:TextBox ID="aspTextBoxParam7Name" runat="server" /> = <asp:TextBox ID="aspTextBoxParam7Value" runat="server" /></td></tr>
    <tr><td>Parameter 8</td><td><asp:TextBox ID="aspTextBoxParam8Name" runat="server" /> = <asp:TextBox ID="aspTextBoxParam8Value" runat="server" /></td></tr>
    <tr><td>Parameter 9</td><td><asp:TextBox ID="aspTextBoxParam9Name" runat="server" /> = <asp:TextBox ID="aspTextBoxParam9Value" runat="server" /></td></tr>
    <tr><td>Parameter 10</td><td><asp:TextBox ID="aspTextBoxParam10Name" runat="server" /> = <asp:TextBox ID="aspTextBoxParam10Value" runat="server" /></td></tr>
    <tr><td>Parameter 11</td><td><asp:TextBox ID="aspTextBoxParam11Name" runat="server" /> = <asp:TextBox ID="aspTextBoxParam11Value" runat="server" /></td></tr>
    <tr><td>Parameter 12</td><td><asp:TextBox ID="aspTextBoxParam12Name" runat="server" /> = <asp:TextBox ID="aspTextBoxParam12Value" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="aspButtonSave" runat="server" Text="Save" OnClick="SaveButton_Click" /></td></tr>
</table>
