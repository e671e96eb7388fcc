<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ObjectDetailsCncControl" %>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonConnectObj2Clip" runat="server" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonConnectClip2Obj" runat="server" /></div>
<div class="ice_section"><input type="submit" id="Submit2" runat="server" value="Submit" /></div>
<div class="ice_section"><asp:DropDownList ID="htmlDropDownConnect" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlInputNewObjectName" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="htmlCheckBoxShowTypeNames" runat="server" OnClick="ShowTypeNames_Changed" /></div>
<div class="ice_section"><asp:CheckBox ID="htmlCheckBoxCreateConnectAndJump" runat="server" /></div>
<div class="ice_section"><input type="submit" id="Submit1" runat="server" value="Submit" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Connect From Clipboard" OnClick="ConnectFromClipboardBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Create And Connect" OnClick="CreateAndConnectBtn_Click" /></div>
