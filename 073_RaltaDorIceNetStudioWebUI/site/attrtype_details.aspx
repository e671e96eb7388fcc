<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.AttrTypeDetailsPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><input type="hidden" id="AttrTypeId" runat="server" /></div>
<div class="ice_section"><input type="text" id="UpdateName" runat="server" /></div>
<div class="ice_section"><input type="text" id="UpdateDispName" runat="server" /></div>
<div class="ice_section"><input type="text" id="UpdateDescr" runat="server" /></div>
<div class="ice_section"><input type="text" id="UpdateUom" runat="server" /></div>
<div class="ice_section"><input type="text" id="UpdateRangeSpec" runat="server" /></div>
<div class="ice_section"><div id="htmlAnnotationsContainer" runat="server"></div></div>
<div class="ice_section"><input type="text" id="AddEnumValue" runat="server" /></div>
<div class="ice_section"><input type="submit" id="Submit1" runat="server" value="Submit" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Update" OnClick="UpdateBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Destroy" OnClick="DestroyBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Add Enum Value" OnClick="AddEnumValueBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Delete Enum Value" OnClick="DeleteEnumValueBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Move To Pack" OnClick="MoveToPackBtn_Click" /></div>
</asp:Content>
