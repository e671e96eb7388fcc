<%@ Page Language="C#" MasterPageFile="~/MasterPage.Master" Inherits="RaltaDor.IceNet.Domain.BatchHub.Web.UI.Default" Title="BatchHub" %>
<%@ Register Src="~/UserControls/WindowFrameControl.ascx" TagPrefix="bh" TagName="WindowFrame" %>
<asp:Content ContentPlaceHolderID="contentPlaceHolderMain" runat="server">
  <bh:WindowFrame ID="pWindowFrameQueues" runat="server" />
  <bh:WindowFrame ID="pWindowFrameWorkers" runat="server" />
  <bh:WindowFrame ID="pWindowFrameGoto" runat="server" />
</asp:Content>
