<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.PolicyClassDetailsPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><input type="text" id="htmlInputName" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlInputDispName" runat="server" /></div>
<div class="ice_section"><textarea id="htmlInputDescr" runat="server" rows="3" cols="40"></textarea></div>
<div class="ice_section"><input type="submit" id="htmlBtnSubmit" runat="server" value="Submit" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Update" OnClick="UpdateBtn_Click" /></div>
</asp:Content>
