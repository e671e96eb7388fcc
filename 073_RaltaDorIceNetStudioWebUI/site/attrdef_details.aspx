<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.AttrDefDetailsPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<p class="ice_text_title">Attribute definition <asp:Label ID="aspLabelCaption" runat="server" /></p>
<table class="ice_details">
    <tr><td>Declaring type</td><td><a id="htmlAnchorDeclaringType" runat="server" href="#"></a></td></tr>
    <tr><td>Name</td><td><input type="text" id="htmlInputName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="htmlInputDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><input type="text" id="htmlInputDescr" runat="server" /></td></tr>
    <tr><td>Attribute type</td><td><a id="htmlAnchorAttributeType" runat="server" href="#"></a></td></tr>
    <tr><td>Storage type</td><td><asp:DropDownList ID="aspDropDownListStorageType" runat="server" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="aspCheckBoxIndexed" runat="server" Text="Indexed" /></td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Update" OnClick="UpdateBtn_Click" /> <asp:Button runat="server" Text="Destroy" OnClick="DestroyBtn_Click" /></td></tr>
</table>
<div id="Div1" runat="server">
    <div id="htmlDivMoveSection" runat="server">
        <p class="ice_text_subtitle">Move to object type</p>
        <asp:DropDownList ID="aspDropDownListMoveToObjType" runat="server" />
        <input type="submit" id="Submit1" runat="server" value="Move" onserverclick="MoveBtn_Click" />
    </div>
</div>
<p class="ice_text_subtitle">Change attribute type</p>
<asp:DropDownList ID="aspDropDownListChangeAttrType" runat="server" />
<input type="submit" id="Submit2" runat="server" value="Change" onserverclick="ChangeAttrTypeBtn_Click" />
<p class="ice_text_subtitle">Annotations</p>
<div id="htmlAnnotationsContainer" runat="server"></div>
</asp:Content>
