<%@ Page Language="C#" MasterPageFile="~/MasterPage.Master" Inherits="RaltaDor.IceNet.Domain.BatchHub.Web.UI.Queues" Title="BatchHub - Queues" %>
<asp:Content ContentPlaceHolderID="contentPlaceHolderMain" runat="server">
  <asp:PlaceHolder ID="phControl" runat="server" />
</asp:Content>
