<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ContentControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model.File" %>
<%-- The file's content versions (view, delete) and its lock. --%>
<% bool isLocked; string lockUser; DateTime lockTime; m_pFile.GetLockInfo(out isLocked, out lockUser, out lockTime); %>
<p class="ice_text_subtitle">Content</p>
<table class="ice_datatable">
    <tr><th>Version</th><th>File name</th><th>Size</th><th>Vault</th><th>Description</th><th>Changed</th><th></th></tr>
<% foreach (ContentVersion version in m_pFile.GetContentVersions()) { %>
    <tr>
        <td><a href="file_view.aspx?oid=<%= Url(m_pFile.Id) %>&amp;ver=<%= version.Version %>"><%= version.Version %></a></td>
        <td><%= Html(version.FileName) %></td>
        <td><%= version.ContentSize %></td>
        <td><%= Html(version.VaultDisplayName) %></td>
        <td><%= Html(version.Description) %></td>
        <td><%= Html(version.ChangedOn.ToLocalTime().ToString()) %> <%= Html(version.ChangedBy) %></td>
        <td><a href="file_delete.aspx?oid=<%= Url(m_pFile.Id) %>&amp;ver=<%= version.Version %>">Delete</a></td>
    </tr>
<% } %>
</table>
<p class="ice_text_std"><%= isLocked ? "Locked by " + Html(lockUser) + " on " + Html(lockTime.ToLocalTime().ToString()) : "Not locked" %></p>
<input type="submit" id="htmlBtnLock" runat="server" value="Lock" onserverclick="LockBtn_Click" />
<input type="submit" id="htmlBtnUnlock" runat="server" value="Release" onserverclick="ReleaseBtn_Click" />
<input type="submit" id="htmlBtnEdit" runat="server" value="Upload" />
<input type="submit" id="htmlBtnNewVersion" runat="server" value="New version" onserverclick="CreateNewVersionBtn_Click" />
