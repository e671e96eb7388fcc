<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.RelationshipCreatePage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><asp:PlaceHolder ID="aspRelTypeListRight" runat="server" /></div>
<div class="ice_section"><asp:PlaceHolder ID="aspRelTypeListLeft" runat="server" /></div>
<div class="ice_section"><textarea id="htmlCreateRelDescr" runat="server" rows="3" cols="40"></textarea></div>
<div class="ice_section"><asp:Button runat="server" Text="Create Rel" OnClick="CreateRelBtn_Click" /></div>
</asp:Content>
