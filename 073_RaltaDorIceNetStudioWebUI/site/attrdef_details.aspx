<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.AttrDefDetailsPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><asp:Label ID="aspLabelCaption" runat="server" /></div>
<div class="ice_section"><a id="htmlAnchorDeclaringType" runat="server" href="#" onserverclick="ChangeAttrTypeBtn_Click">Anchor Declaring Type</a></div>
<div class="ice_section"><input type="text" id="htmlInputName" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlInputDispName" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlInputDescr" runat="server" /></div>
<div class="ice_section"><a id="htmlAnchorAttributeType" runat="server" href="#">Anchor Attribute Type</a></div>
<div class="ice_section"><asp:DropDownList ID="aspDropDownListStorageType" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxIndexed" runat="server" /></div>
<div class="ice_section"><div id="htmlAnnotationsContainer" runat="server"></div></div>
<div class="ice_section"><div id="Div1" runat="server"></div></div>
<div class="ice_section"><div id="htmlDivMoveSection" runat="server"></div></div>
<div class="ice_section"><asp:DropDownList ID="aspDropDownListMoveToObjType" runat="server" /></div>
<div class="ice_section"><input type="submit" id="Submit1" runat="server" value="Submit" /></div>
<div class="ice_section"><asp:DropDownList ID="aspDropDownListChangeAttrType" runat="server" /></div>
<div class="ice_section"><input type="submit" id="Submit2" runat="server" value="Submit" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Update" OnClick="UpdateBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Destroy" OnClick="DestroyBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Move" OnClick="MoveBtn_Click" /></div>
</asp:Content>
