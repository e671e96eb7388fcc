<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.RelationshipDetailsPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><input type="hidden" id="htmlRelId" runat="server" /></div>
<div class="ice_section"><textarea id="htmlUpdateDescr" runat="server" rows="3" cols="40"></textarea></div>
<div class="ice_section"><asp:Button ID="htmlBtnUpdate" runat="server" Text="Update" OnClick="UpdateBtn_Click" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnDelete" runat="server" Text="Delete" /></div>
<div class="ice_section"><div id="htmlAttributesContainer" runat="server"></div></div>
<div class="ice_section"><asp:Button ID="htmlBtnSubmitAttributes" runat="server" Text="Submit Attributes" OnClick="SubmitAttributesBtn_Click" /></div>
<div class="ice_section"><asp:Label ID="htmlLblAttrValueError" runat="server" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Destroy Rel" OnClick="DestroyRelBtn_Click" /></div>
</asp:Content>
