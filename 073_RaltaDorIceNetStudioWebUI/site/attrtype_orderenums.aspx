<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.AttrTypeOrderEnumsPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<p class="ice_text_title">Order of the enumeration values of <a href="attrtype_details.aspx?atid=<%= Url(Request.Params["atid"]) %>"><%= Html(Repository.GetAttrTypeById(Request.Params["atid"]).Name) %></a></p>
<select id="htmlSelectEnums" runat="server" size="10" multiple="true"></select>
<a id="htmlAnchorUp" runat="server" href="#">Up</a>
<a id="htmlAnchorDown" runat="server" href="#">Down</a>
<input type="submit" id="htmlButtonSubmit" runat="server" value="Save order" onserverclick="ButtonSubmit_Click" />
</asp:Content>
