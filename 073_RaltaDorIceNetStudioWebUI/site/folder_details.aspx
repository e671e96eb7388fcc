<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.BasePage" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%@ Register TagPrefix="uc" TagName="FolderDetailsSubfoldersControl" Src="~/UserControls/FolderDetailsSubfoldersControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="FolderDetailsObjectsControl" Src="~/UserControls/FolderDetailsObjectsControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="FolderDetailsKeysControl" Src="~/UserControls/FolderDetailsKeysControl.ascx" %>
<%-- A folder (?fid=, the root folder without it): its child folders, objects and keys. Linked from the pages' code
     (UrlManager.GetFolderDetailUrl and others), which has no class of its own for it. --%>
<script runat="server">
    protected IFolder m_pFolder;

    protected override void OnInit(EventArgs e)
    {
        string fid = Request["fid"];
        m_pFolder = string.IsNullOrEmpty(fid) || fid == "0" ? Repository.RootFolder : Repository.GetFolder(fid);
        htmlSubfolders.Folder = m_pFolder;
        htmlObjects.Folder = m_pFolder;
        htmlKeys.Folder = m_pFolder;
        SelectedMainTab = "Data";
        base.OnInit(e);
    }
</script>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
    <p class="ice_text_title"><%= Html(m_pFolder.Name) %></p>
    <p class="ice_text_std"><%= Html(m_pFolder.Description) %>
    <% if (m_pFolder.ParentFolder != null) { %> &middot; <a href="folder_details.aspx?fid=<%= Url(m_pFolder.ParentFolder.Id) %>">Parent folder</a><% } %>
    &middot; <a href="commander.aspx?fid=<%= Url(m_pFolder.Id) %>">Commander</a></p>
    <p class="ice_text_subtitle">Folders</p>
    <uc:FolderDetailsSubfoldersControl ID="htmlSubfolders" runat="server" />
    <p class="ice_text_subtitle">Objects</p>
    <uc:FolderDetailsObjectsControl ID="htmlObjects" runat="server" />
    <p class="ice_text_subtitle">Keys</p>
    <uc:FolderDetailsKeysControl ID="htmlKeys" runat="server" />
</asp:Content>
