<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.VaultAwsS3VaultParamsControl" %>
<div class="ice_section"><asp:Label ID="aspLabelProtocol" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxBucket" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxAccessKey" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxSecretKey" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="aspDropDownRegion" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxRegion" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxKeyPrefix" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="aspDropDownStorageMode" runat="server" /></div>
<div class="ice_section"><asp:Button ID="aspButtonSave" runat="server" Text="Save" OnClick="SaveButton_Click" /></div>
