<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminDbStatsControl" %>
<p class="ice_text_subtitle"><%= Html(L10n("T_DatabaseStatus")) %></p>
<table class="ice_details">
    <tr><td>Repository mode</td><td><span id="htmlRepositoryMode" runat="server"></span></td></tr>
    <tr><td>Database time</td><td><span id="htmlDatabaseTime" runat="server"></span></td></tr>
    <tr><td>Application server time</td><td><span id="htmlAppServerTime" runat="server"></span></td></tr>
    <tr><td>Runtime timestamp</td><td><span id="htmlRuntimeTimestamp" runat="server"></span></td></tr>
    <tr><td>Model timestamp</td><td><span id="htmlModelTimestamp" runat="server"></span></td></tr>
    <tr><td>Config timestamp</td><td><span id="htmlConfigTimestamp" runat="server"></span> <asp:Button runat="server" Text="Reset config timestamp" OnClick="ResetConfigTimestampBtn_Click" /></td></tr>
    <tr><td><%= Html(L10n("T_SwitchRepositoryMode")) %></td><td><asp:RadioButton ID="aspRadioButtonDesign" runat="server" GroupName="RepositoryMode" Text="Design" /> <asp:RadioButton ID="aspRadioButtonRuntime" runat="server" GroupName="RepositoryMode" Text="Runtime" /> <asp:Button runat="server" Text="Save repository mode" OnClick="SaveRepositoryModeBtn_Click" /></td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Reset common cache" OnClick="ResetCommonCacheBtn_Click" /></td></tr>
</table>
<p class="ice_text_subtitle"><%= Html(L10n("T_DatabaseStatistics")) %></p>
<table class="ice_details">
    <tr><td>Folders</td><td><span id="htmlFolderCount" runat="server"></span></td></tr>
    <tr><td>Objects</td><td><span id="htmlObjectCount" runat="server"></span></td></tr>
    <tr><td>Relationships</td><td><span id="htmlRelCount" runat="server"></span></td></tr>
    <tr><td>Attribute values</td><td><span id="htmlAttrValueCount" runat="server"></span></td></tr>
</table>
<asp:Table ID="aspTableDbParams" runat="server" />
