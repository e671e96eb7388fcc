<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ObjectDetailsRelationshipsControl" %>
<div class="ice_section"><asp:Button ID="htmlBtnAddRelatedToClipbd" runat="server" Text="Add Related To Clipbd" OnClick="AddRelatedToClipboardBtn_Click" /></div>
