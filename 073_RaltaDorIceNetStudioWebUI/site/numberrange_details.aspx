<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.BasePage" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%-- A number range (?nrid=). Linked from the administration's number ranges, which have no page class for it. --%>
<script runat="server">
    protected INumberRange m_pNumberRange;

    protected override void OnInit(EventArgs e)
    {
        m_pNumberRange = Repository.GetNumberRangeById(Request["nrid"]);
        SelectedMainTab = "Admin";
        base.OnInit(e);
    }
</script>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
    <p class="ice_text_title">Number range <%= Html(m_pNumberRange.DisplayName) %></p>
    <table class="ice_details">
        <tr><td>Name</td><td><%= Html(m_pNumberRange.Name) %></td></tr>
        <tr><td>Description</td><td><%= Html(m_pNumberRange.Description) %></td></tr>
        <tr><td>Minimum</td><td><%= m_pNumberRange.MinValue %></td></tr>
        <tr><td>Maximum</td><td><%= m_pNumberRange.MaxValue %></td></tr>
        <tr><td>Next value</td><td><%= m_pNumberRange.NextValuePreview %></td></tr>
    </table>
    <p><a href="administration.aspx?tab=nr">Number ranges</a></p>
</asp:Content>
