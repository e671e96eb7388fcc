<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.NavigationControl" %>
<%@ Register TagPrefix="uc" TagName="ClipboardControl" Src="~/UserControls/ClipboardControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="FolderTreeControl" Src="~/UserControls/FolderTreeControl.ascx" %>
<div class="ice_section"><asp:DropDownList ID="htmlNavSelect" runat="server" OnSelectedIndexChanged="NavBar_Change" AutoPostBack="true" /></div>
<div class="ice_section"><uc:FolderTreeControl ID="htmlFolderTree" runat="server" /></div>
<div class="ice_section"><uc:ClipboardControl ID="htmlClipbdCtrl" runat="server" /></div>
