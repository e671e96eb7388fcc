<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ItemListControl" %>
<div class="ice_section"><asp:PlaceHolder ID="aspErrorMessage" runat="server" /></div>
<div class="ice_section"><asp:Label ID="aspLabelName" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxSelectAll" runat="server" /></div>
<div class="ice_section"><asp:HyperLink ID="aspLinkFolderDetails" runat="server" /></div>
<div class="ice_section"><asp:HyperLink ID="aspLinkObjectCreate" runat="server" /></div>
<div class="ice_section"><asp:HyperLink ID="aspLinkFolderCreate" runat="server" /></div>
<div class="ice_section"><asp:Table ID="aspTable" runat="server" /></div>
