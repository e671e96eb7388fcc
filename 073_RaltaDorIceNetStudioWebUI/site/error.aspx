<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.ErrorPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><div id="htmlContainerErrorMessage" runat="server"></div></div>
<div class="ice_section"><div id="htmlContainerErrorDetails" runat="server"></div></div>
</asp:Content>
