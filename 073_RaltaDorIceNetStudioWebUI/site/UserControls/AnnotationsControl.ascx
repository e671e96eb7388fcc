<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AnnotationsControl" %>
<div class="ice_section"><asp:DropDownList ID="aspDdlType" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTbxName" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="aspDdlPackage" runat="server" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Create" OnClick="ButtonCreate_Click" /></div>
