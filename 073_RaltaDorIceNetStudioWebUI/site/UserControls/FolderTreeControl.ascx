<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.FolderTreeControl" %>
<div class="ice_section"><div id="htmlFolderHierarchy" runat="server"></div></div>
