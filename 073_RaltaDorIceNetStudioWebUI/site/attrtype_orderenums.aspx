<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.AttrTypeOrderEnumsPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><a id="htmlAnchorUp" runat="server" href="#">Anchor Up</a></div>
<div class="ice_section"><a id="htmlAnchorDown" runat="server" href="#">Anchor Down</a></div>
<div class="ice_section"><select id="htmlSelectEnums" runat="server"></select></div>
<div class="ice_section"><input type="submit" id="htmlButtonSubmit" runat="server" value="Submit" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Submit" OnClick="ButtonSubmit_Click" /></div>
</asp:Content>
