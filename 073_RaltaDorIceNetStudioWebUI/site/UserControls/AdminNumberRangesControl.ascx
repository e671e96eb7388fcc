<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminNumberRangesControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%-- The number ranges of the repository: the delete button removes the checked ones (delnr_<id>). --%>
<table class="ice_datatable">
    <tr><th></th><th>Name</th><th>Display name</th><th>Description</th><th>Minimum</th><th>Maximum</th></tr>
<% foreach (INumberRange numberRange in m_aNumberRanges) { %>
    <tr>
        <td><input type="checkbox" name="delnr_<%= Html(numberRange.Id) %>" /></td>
        <td><a href="numberrange_details.aspx?nrid=<%= Url(numberRange.Id) %>"><%= Html(numberRange.Name) %></a></td>
        <td><%= Html(numberRange.DisplayName) %></td>
        <td><%= Html(numberRange.Description) %></td>
        <td><%= numberRange.MinValue %></td>
        <td><%= numberRange.MaxValue %></td>
    </tr>
<% } %>
</table>
<div class="ice_section"><asp:Button ID="htmlBtnDeleteNumberRange" runat="server" Text="Delete Number Range" OnClick="DeleteNumberRangeBtn_Click" /></div>

<p class="ice_text_subtitle">Create number range</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="htmlCreateNumberRangeName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="htmlCreateNumberRangeDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="htmlCreateNumberRangeDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td>Minimum</td><td><input type="text" id="htmlCreateNumberRangeMin" runat="server" /></td></tr>
    <tr><td>Maximum</td><td><input type="text" id="htmlCreateNumberRangeMax" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="htmlBtnCreateNumberRange" runat="server" Text="Create Number Range" OnClick="CreateNumberRangeBtn_Click" /></td></tr>
</table>
