<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.CPageHeader" %>
<div class="ice_header">
    <span class="ice_text_title">ice.NET Studio</span>
    <span class="ice_text_std"><%= Html(m_greetings) %></span>
    <a id="htmlLogoutPicture" runat="server" href="#" onserverclick="LogoutBtn_Click" title="Logout">&#x2715;</a>
    <a id="htmlLogoutLink" runat="server" href="#" onserverclick="LogoutBtn_Click">Logout</a>
</div>
<ul class="ui-tabs-nav ui-helper-reset ui-helper-clearfix ui-widget-header ui-corner-all">
    <li class="<%= GetTabCssClass("Home") %>"><a href="default.aspx" target="<%= m_linkTarget %>">Home</a></li>
    <li class="<%= GetTabCssClass("Data") %>"><a href="folder_details.aspx" target="<%= m_linkTarget %>">Data</a></li>
    <li class="<%= GetTabCssClass("Commander") %>"><a href="commander.aspx" target="<%= m_linkTarget %>">Commander</a></li>
    <li class="<%= GetTabCssClass("Model") %>"><a href="model.aspx" target="<%= m_linkTarget %>">Model</a></li>
    <li class="<%= GetTabCssClass("Find") %>"><a href="find.aspx" target="<%= m_linkTarget %>">Find</a></li>
    <li class="<%= GetTabCssClass("Admin") %>"><a href="administration.aspx" target="<%= m_linkTarget %>">Administration</a></li>
    <li class="<%= GetTabCssClass("Info") %>"><a href="info.aspx" target="<%= m_linkTarget %>">Info</a></li>
</ul>
