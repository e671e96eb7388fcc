<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.CommanderPage" %>
<%@ Register TagPrefix="uc" TagName="BreadCrumbControl" Src="~/UserControls/BreadCrumbControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ItemListControl" Src="~/UserControls/ItemListControl.ascx" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><uc:BreadCrumbControl ID="htmlBreadCrumbLeft" runat="server" /></div>
<div class="ice_section"><uc:ItemListControl ID="htmlItemListLeft" runat="server" /></div>
<div class="ice_section"><uc:BreadCrumbControl ID="htmlBreadCrumbRight" runat="server" /></div>
<div class="ice_section"><uc:ItemListControl ID="htmlItemListRight" runat="server" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnDelete" runat="server" Text="Delete" OnClick="DeleteBtn_Click" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnCopy" runat="server" Text="Copy" OnClick="CopyBtn_Click" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnMove" runat="server" Text="Move" OnClick="MoveBtn_Click" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnConnect" runat="server" Text="Connect" OnClick="ConnectBtn_Click" /></div>
</asp:Content>
