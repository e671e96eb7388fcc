<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.VaultCustomVaultParamsControl" %>
<div class="ice_section"><asp:TextBox ID="aspTextBoxProtocolFactory" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam1Name" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam1Value" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam2Name" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam2Value" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam3Name" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam3Value" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam4Name" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam4Value" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam5Name" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam5Value" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam6Name" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam6Value" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam7Name" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam7Value" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam8Name" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam8Value" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam9Name" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam9Value" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam10Name" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam10Value" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam11Name" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam11Value" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam12Name" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxParam12Value" runat="server" /></div>
<div class="ice_section"><asp:Button ID="aspButtonSave" runat="server" Text="Save" OnClick="SaveButton_Click" /></div>
