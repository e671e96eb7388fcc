<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.SessionUnlockPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<p class="ice_text_std">Your user name has a session open elsewhere. Free it and log in again:</p>
<asp:Button ID="Button1" runat="server" Text="Free session" OnClick="ButtonFree_Click" />
</asp:Content>
