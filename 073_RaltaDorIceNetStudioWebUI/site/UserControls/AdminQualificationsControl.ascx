<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminQualificationsControl" %>
<div class="ice_section"><asp:Button ID="htmlBtnDeleteQualification" runat="server" Text="Delete Qualification" OnClick="DeleteQualificationBtn_Click" /></div>
<div class="ice_section"><input type="text" id="htmlInputCreateQualificationName" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlInputCreateQualificationDispName" runat="server" /></div>
<div class="ice_section"><textarea id="htmlInputCreateQualificationDescr" runat="server" rows="3" cols="40"></textarea></div>
<div class="ice_section"><asp:Button ID="htmlBtnCreateQualification" runat="server" Text="Create Qualification" OnClick="CreateQualificationBtn_Click" /></div>
