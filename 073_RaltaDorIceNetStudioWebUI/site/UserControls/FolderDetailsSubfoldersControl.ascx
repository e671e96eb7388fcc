<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.FolderDetailsSubfoldersControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%-- The child folders of the folder; the buttons act on the checked ones (chfol_<id>). --%>
<table id="htmlSubfolders" class="ice_datatable">
    <tr><th></th><th>Name</th><th>Description</th></tr>
<% foreach (IFolder child in Folder.GetChildFolders()) { %>
    <tr>
        <td><input type="checkbox" name="chfol_<%= Html(child.Id) %>" /></td>
        <td><a href="folder_details.aspx?fid=<%= Url(child.Id) %>"><%= Html(child.Name) %></a></td>
        <td><%= Html(child.Description) %></td>
    </tr>
<% } %>
</table>
<input type="button" id="htmlBtnCheckAllFoldersOn" runat="server" value="Check all" onclick="CheckAll('htmlSubfolders', true)" />
<input type="button" id="htmlBtnCheckAllFoldersOff" runat="server" value="Check none" onclick="CheckAll('htmlSubfolders', false)" />
<asp:Button ID="htmlBtnDeleteChildFolders" runat="server" Text="Delete" OnClick="DeleteChildFoldersBtn_Click" />
<asp:Button ID="htmlBtnAddChildrenToClipboard" runat="server" Text="Copy to clipboard" OnClick="AddChildrenToClipboardBtn_Click" />
<asp:Button ID="htmlBtnAddChildrenToClipboardCut" runat="server" Text="Cut to clipboard" OnClick="AddChildrenToClipboardCutBtn_Click" />
<asp:Button ID="htmlBtnOrderChildren" runat="server" Text="Order" OnClick="OrderChildrenBtn_Click" />
<%-- The ordering part (?sub_order) sits in a holder of its own, from which the code removes it otherwise. --%>
<asp:PlaceHolder ID="aspPlaceHoldeOrderChildrenDummy" runat="server"><asp:PlaceHolder ID="aspPlaceHoldeOrderChildren" runat="server">
    <select id="htmlSelectChildren" runat="server" size="10"></select>
    <a id="htmlAnchorUp" runat="server" href="#">Up</a>
    <a id="htmlAnchorDown" runat="server" href="#">Down</a>
    <input type="submit" id="htmlButtonSubmitOrderedChildren" runat="server" value="Save order" onserverclick="SubmitOrderedChildrenBtn_Click" />
</asp:PlaceHolder></asp:PlaceHolder>
<p class="ice_text_subtitle">Create folder</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="htmlCreateFolderName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="htmlCreateFolderDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td></td><td><asp:Button ID="htmlBtnCreateFolder" runat="server" Text="Create" OnClick="CreateFolderBtn_Click" /></td></tr>
</table>
