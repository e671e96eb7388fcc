<%@ Page Language="C#" MasterPageFile="~/MasterPage.Master" Inherits="RaltaDor.IceNet.Domain.BatchHub.Web.UI.ErrorPage" Title="BatchHub - Error" %>
<asp:Content ContentPlaceHolderID="contentPlaceHolderMain" runat="server">
  <div id="htmlContainerErrorMessage" class="ice_text_error" runat="server"></div>
  <div id="htmlContainerErrorDetails" runat="server"></div>
</asp:Content>
