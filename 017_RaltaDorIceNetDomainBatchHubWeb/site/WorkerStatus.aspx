<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Domain.BatchHub.Web.WorkerStatus" Title="Batch Processing - Worker Status" %>
<%-- The workers write their status report to WorkerStatus.xml beside this page; the workers named in the batchWorkers
     section of web.config and missing from the report are shown as dead. --%>
<asp:Content ContentPlaceHolderID="contentPlaceHolderMain" runat="server">
  <asp:Xml ID="aspXmlWorkerStatus" runat="server" />
  <asp:Button ID="Button1" Text="Refresh" runat="server" />
</asp:Content>
