<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.BreadCrumbControl" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%-- The folder path of the object or folder, each folder a link. --%>
<% List<IFolder> path = new List<IFolder>();
   for (IFolder folder = m_pObject != null ? m_pObject.Folder : m_pFolder; folder != null; folder = folder.ParentFolder) path.Insert(0, folder); %>
<p class="ice_text_std"><% foreach (IFolder folder in path) { %>/ <a href="<%= Html(GetFolderUrl(folder.Id)) %>"><%= Html(folder.Name) %></a> <% } %></p>
