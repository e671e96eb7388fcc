<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserDetailsPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><input type="text" id="htmlInputName" runat="server" /></div>
<div class="ice_section"><textarea id="htmlInputDescr" runat="server" rows="3" cols="40"></textarea></div>
<div class="ice_section"><input type="text" id="htmlInputExternalId" runat="server" /></div>
<div class="ice_section"><asp:Label ID="htmlLabelCreatedOn" runat="server" /></div>
<div class="ice_section"><asp:Label ID="htmlLabelCreatedBy" runat="server" /></div>
<div class="ice_section"><asp:Label ID="htmlLabelChangedOn" runat="server" /></div>
<div class="ice_section"><asp:Label ID="htmlLabelChangedBy" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="htmlCheckBoxInactive" runat="server" /></div>
<div class="ice_section"><asp:Label ID="htmlLabelLastActiveOn" runat="server" /></div>
<div class="ice_section"><input type="submit" id="htmlBtnSubmit" runat="server" value="Submit" /></div>
<div class="ice_section"><input type="button" id="htmlBtnRemoveParty" runat="server" value="Remove Party" onserverclick="RemPartyBtn_Click" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnAddParty" runat="server" Text="Add Party" OnClick="AddPartyBtn_Click" /></div>
<div class="ice_section"><asp:TextBox ID="htmlChangePwd" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="htmlChangePwd2" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="htmlCheckBoxNoPwd" runat="server" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnChangePassword" runat="server" Text="Change Password" OnClick="ChangePwdBtn_Click" /></div>
<div class="ice_section"><asp:PlaceHolder ID="aspPlaceHolderAuthorization" runat="server" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Update" OnClick="UpdateBtn_Click" /></div>
</asp:Content>
