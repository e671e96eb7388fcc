<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Domain.BatchHub.Web.Default" Title="Batch Processing - Queue Status" %>
<asp:Content ContentPlaceHolderID="contentPlaceHolderMain" runat="server">
  <asp:PlaceHolder ID="phControl" runat="server" />
  <asp:Label ID="labelTotal" runat="server" />
</asp:Content>
