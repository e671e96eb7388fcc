<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.ObjTypeDetailsPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><input type="hidden" id="ObjTypeId" runat="server" /></div>
<div class="ice_section"><input type="text" id="UpdateName" runat="server" /></div>
<div class="ice_section"><input type="text" id="UpdateDispName" runat="server" /></div>
<div class="ice_section"><input type="text" id="UpdateDescr" runat="server" /></div>
<div class="ice_section"><input type="checkbox" id="UpdateAbstract" runat="server" /></div>
<div class="ice_section"><input type="checkbox" id="UpdateBulk" runat="server" /></div>
<div class="ice_section"><input type="checkbox" id="UpdateExtended" runat="server" /></div>
<div class="ice_section"><input type="submit" id="Submit1" runat="server" value="Submit" /></div>
<div class="ice_section"><div id="htmlAnnotationsContainer" runat="server"></div></div>
<div class="ice_section"><input type="text" id="CreateSubtypeName" runat="server" /></div>
<div class="ice_section"><input type="text" id="CreateSubtypeDispName" runat="server" /></div>
<div class="ice_section"><input type="text" id="CreateSubtypeDescr" runat="server" /></div>
<div class="ice_section"><input type="checkbox" id="CreateSubtypeAbstract" runat="server" /></div>
<div class="ice_section"><input type="text" id="AddAttrDefName" runat="server" /></div>
<div class="ice_section"><input type="text" id="AddAttrDefDispName" runat="server" /></div>
<div class="ice_section"><input type="text" id="AddAttrDefDescr" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="AddAttrDefPackageId" runat="server" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Update" OnClick="UpdateBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Create Subtype" OnClick="CreateSubtypeBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Remove Supertype" OnClick="RemoveSupertypeBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Add Supertype" OnClick="AddSupertypeBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Add Attr Def" OnClick="AddAttrDefBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Destroy Attr Def" OnClick="DestroyAttrDefBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Destroy" OnClick="DestroyBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Move To Pack" OnClick="MoveToPackBtn_Click" /></div>
</asp:Content>
