<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ItemListControl" %>
<div class="ice_section"><asp:PlaceHolder ID="aspErrorMessage" runat="server" /></div>
<div class="ice_section"><asp:Label ID="aspLabelName" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxSelectAll" runat="server" /></div>
<div class="ice_section"><asp:HyperLink ID="aspLinkFolderDetails" runat="server" Text="Folder details" /></div>
<div class="ice_section"><asp:HyperLink ID="aspLinkObjectCreate" runat="server" Text="Create object" /></div>
<div class="ice_section"><asp:HyperLink ID="aspLinkFolderCreate" runat="server" Text="Create folder" /></div>
<div class="ice_section"><asp:Table ID="aspTable" runat="server" /></div>
