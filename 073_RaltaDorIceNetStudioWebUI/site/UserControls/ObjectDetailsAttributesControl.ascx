<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ObjectDetailsAttributesControl" %>
<div class="ice_section"><div id="htmlAttributesContainer" runat="server"></div></div>
<div class="ice_section"><studio:ObjectAttributesControl ID="htmlObjectAttributes" runat="server" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnSubmitAttributes" runat="server" Text="Submit Attributes" OnClick="SubmitAttributesBtn_Click" /></div>
<div class="ice_section"><asp:Label ID="htmlLblAttrValueError" runat="server" /></div>
<div class="ice_section"><asp:PlaceHolder ID="aspPlaceHolderTableAttributes" runat="server" /></div>
