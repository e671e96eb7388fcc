<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.AclPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><asp:DropDownList ID="PartyList" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="AuthLevelList" runat="server" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Add Auth" OnClick="AddAuthBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Del Auth" OnClick="DelAuthBtn_Click" /></div>
</asp:Content>
