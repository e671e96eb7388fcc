<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.FindPage" %>
<%@ Register TagPrefix="uc" TagName="BreadCrumbControl" Src="~/UserControls/BreadCrumbControl.ascx" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<input type="hidden" id="htmlFolderId" runat="server" />
<input type="hidden" id="htmlObjTypeId" runat="server" />
<asp:Panel ID="htmlBreadCrumbContainer" runat="server"><uc:BreadCrumbControl ID="htmlBreadCrumb" runat="server" /></asp:Panel>
<table class="ice_details">
    <tr><td><asp:Label ID="aspLabelObjectType" runat="server" Text="Object type" /></td><td><asp:DropDownList ID="htmlObjTypeList" runat="server" OnSelectedIndexChanged="ObjTypeList_Change" AutoPostBack="true" /></td></tr>
    <tr><td><asp:Label ID="aspLabelObjectName" runat="server" Text="Name" /></td><td><asp:DropDownList ID="htmlNameQueryType" runat="server" /> <input type="text" id="htmlNamePattern" runat="server" /></td></tr>
    <tr><td><asp:Label ID="aspLabelObjectDescr" runat="server" Text="Description" /></td><td><asp:DropDownList ID="htmlDescrQueryType" runat="server" /> <input type="text" id="htmlDescrPattern" runat="server" /></td></tr>
</table>
<div id="htmlAttrControls" runat="server"></div>
<table class="ice_details">
    <tr><td>Max. results</td><td><asp:TextBox ID="aspTextBoxMaxResults" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Find" OnClick="FindQuickBtn_Click" /></td></tr>
</table>
<div id="htmlFindResults" runat="server"></div>
</asp:Content>
