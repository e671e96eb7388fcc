<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.FindPage" %>
<%@ Register TagPrefix="uc" TagName="BreadCrumbControl" Src="~/UserControls/BreadCrumbControl.ascx" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><input type="hidden" id="htmlFolderId" runat="server" /></div>
<div class="ice_section"><input type="hidden" id="htmlObjTypeId" runat="server" /></div>
<div class="ice_section"><asp:Panel ID="htmlBreadCrumbContainer" runat="server" /></div>
<div class="ice_section"><uc:BreadCrumbControl ID="htmlBreadCrumb" runat="server" /></div>
<div class="ice_section"><asp:Label ID="aspLabelObjectType" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="htmlObjTypeList" runat="server" OnClick="ObjTypeList_Change" AutoPostBack="true" /></div>
<div class="ice_section"><asp:Label ID="aspLabelObjectName" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="htmlNameQueryType" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlNamePattern" runat="server" /></div>
<div class="ice_section"><asp:Label ID="aspLabelObjectDescr" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="htmlDescrQueryType" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlDescrPattern" runat="server" /></div>
<div class="ice_section"><div id="htmlAttrControls" runat="server"></div></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxMaxResults" runat="server" /></div>
<div class="ice_section"><div id="htmlFindResults" runat="server"></div></div>
<div class="ice_section"><asp:Button runat="server" Text="Find Quick" OnClick="FindQuickBtn_Click" /></div>
</asp:Content>
