<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.PolicyDetailsPage" %>
<%@ Register TagPrefix="uc" TagName="AuthorizationControl" Src="~/UserControls/AuthorizationControl.ascx" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<p class="ice_text_title">Policy <%= Html(m_pPolicy.Name) %></p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="htmlInputName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="htmlInputDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td></td><td><input type="submit" id="htmlBtnSubmit" runat="server" value="Update" onserverclick="UpdateBtn_Click" /></td></tr>
</table>
<p class="ice_text_subtitle">Authorizations</p>
<uc:AuthorizationControl ID="AuthCtl" runat="server" />
</asp:Content>
