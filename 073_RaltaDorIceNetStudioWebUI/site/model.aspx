<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.BasePage" %>
<%-- The model: its packages, their dependencies, the SQL bridge, the model report and the implementation registry
     (?tab=), each a user control loaded for its tab. Linked from the pages' code, which has no class of its own for it. --%>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        string control;
        switch (Request["tab"])
        {
            case "dep": control = "ModelPackageDependenciesControl"; break;
            case "sql": control = "ModelSqlBridgeControl"; break;
            case "report": control = "ModelHappinessReportControl"; break;
            case "impl": control = "ModelImplRepositoryControl"; break;
            default: control = "ModelPackageListControl"; break;
        }
        htmlTabContent.Controls.Add(LoadControl("UserControls/" + control + ".ascx"));
        SelectedMainTab = "Model";
        base.OnInit(e);
    }
</script>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
    <p>
        <a href="model.aspx">Packages</a> &middot; <a href="model.aspx?tab=dep">Dependencies</a> &middot;
        <a href="model.aspx?tab=sql">SQL bridge</a> &middot; <a href="model.aspx?tab=report">Report</a> &middot;
        <a href="model.aspx?tab=impl">Implementations</a>
    </p>
    <asp:PlaceHolder ID="htmlTabContent" runat="server" />
</asp:Content>
