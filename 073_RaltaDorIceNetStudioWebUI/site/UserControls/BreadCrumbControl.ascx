<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.BreadCrumbControl" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%-- The folder path of the object or folder, each folder a link (the commander's ProvideUrl gives its URLs written with
     &amp;, the standard one has a plain &: decoded, each is written once). --%>
<% List<IFolder> path = new List<IFolder>();
   for (IFolder folder = m_pObject != null ? m_pObject.Folder : m_pFolder; folder != null; folder = folder.ParentFolder) path.Insert(0, folder); %>
<p class="ice_text_std"><% foreach (IFolder folder in path) { %>/ <a href="<%= Html(HttpUtility.HtmlDecode(GetFolderUrl(folder.Id))) %>"><%= Html(folder.Name) %></a> <% } %></p>
