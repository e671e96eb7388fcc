<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.RelTypeDetailsPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><input type="hidden" id="RelTypeId" runat="server" /></div>
<div class="ice_section"><input type="text" id="UpdateName" runat="server" /></div>
<div class="ice_section"><input type="text" id="UpdateDispName" runat="server" /></div>
<div class="ice_section"><input type="text" id="UpdateDescr" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlUpdateDescrFrom" runat="server" /></div>
<div class="ice_section"><asp:ListBox ID="htmlSelectCardFrom" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlUpdateDescrTo" runat="server" /></div>
<div class="ice_section"><asp:ListBox ID="htmlSelectCardTo" runat="server" /></div>
<div class="ice_section"><input type="checkbox" id="UpdateOrderedFrom" runat="server" /></div>
<div class="ice_section"><input type="checkbox" id="UpdateOrderedTo" runat="server" /></div>
<div class="ice_section"><input type="checkbox" id="UpdateExtended" runat="server" /></div>
<div class="ice_section"><div id="htmlAnnotationsContainer" runat="server"></div></div>
<div class="ice_section"><input type="submit" id="Submit3" runat="server" value="Submit" /></div>
<div class="ice_section"><input type="text" id="AddAttrDefName" runat="server" /></div>
<div class="ice_section"><input type="text" id="AddAttrDefDispName" runat="server" /></div>
<div class="ice_section"><input type="text" id="AddAttrDefDescr" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="AddAttrDefPackageId" runat="server" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Update" OnClick="UpdateBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Destroy" OnClick="DestroyBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Add Role" OnClick="AddRoleBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Del Role" OnClick="DelRoleBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Add Attr Def" OnClick="AddAttrDefBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Destroy Attr Def" OnClick="DestroyAttrDefBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Move To Pack" OnClick="MoveToPackBtn_Click" /></div>
</asp:Content>
