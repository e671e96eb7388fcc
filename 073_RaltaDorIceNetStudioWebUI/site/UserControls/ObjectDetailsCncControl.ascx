<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ObjectDetailsCncControl" %>
<%-- Connect the object with the clipboard's selected object, or create an object and connect it. --%>
<table class="ice_details">
    <tr><td>Connect with the clipboard</td><td>
        <asp:RadioButton ID="aspRadioButtonConnectObj2Clip" runat="server" GroupName="ConnectDirection" Text="from this object to the clipboard's" Checked="true" /><br />
        <asp:RadioButton ID="aspRadioButtonConnectClip2Obj" runat="server" GroupName="ConnectDirection" Text="from the clipboard's object to this one" /><br />
        <input type="submit" id="Submit2" runat="server" value="Connect" onserverclick="ConnectFromClipboardBtn_Click" /></td></tr>
    <tr><td>Create and connect</td><td><asp:DropDownList ID="htmlDropDownConnect" runat="server" /></td></tr>
    <tr><td>Name</td><td><input type="text" id="htmlInputNewObjectName" runat="server" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="htmlCheckBoxShowTypeNames" runat="server" Text="Show type names" AutoPostBack="true" OnCheckedChanged="ShowTypeNames_Changed" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="htmlCheckBoxCreateConnectAndJump" runat="server" Text="Go to the new object" /></td></tr>
    <tr><td></td><td><input type="submit" id="Submit1" runat="server" value="Create and connect" onserverclick="CreateAndConnectBtn_Click" /></td></tr>
</table>
