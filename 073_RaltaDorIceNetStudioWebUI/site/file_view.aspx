<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.FileViewPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><span id="htmlSpanErrorMessage" runat="server"></span></div>
<div class="ice_section"><span id="htmlSpanErrorMessageDetails" runat="server"></span></div>
</asp:Content>
