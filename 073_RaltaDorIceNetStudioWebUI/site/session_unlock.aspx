<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.SessionUnlockPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><asp:Button ID="Button1" runat="server" Text="Button1" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Free" OnClick="ButtonFree_Click" /></div>
</asp:Content>
