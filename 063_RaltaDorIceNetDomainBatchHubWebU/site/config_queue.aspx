<%@ Page Language="C#" MasterPageFile="~/MasterPage.Master" Inherits="RaltaDor.IceNet.Domain.BatchHub.Web.UI.ConfigQueue" Title="BatchHub - Queue Configuration" %>
<asp:Content ContentPlaceHolderID="contentPlaceHolderMain" runat="server">
  <asp:PlaceHolder ID="phControl" runat="server" />
</asp:Content>
