<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AuthorizationControl" %>
<a href="acl.aspx?itemtype=<%= Url(m_itemTypeUrlEncoded) %>&amp;itemid=<%= Url(m_itemId) %>">Authorizations of the <%= Html(m_displayType) %></a>
