<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.DocumentationControl" %>
<div class="ice_section"><asp:PlaceHolder ID="aspPlaceHolderTableAttributes" runat="server" /></div>
<div class="ice_section"><input type="submit" id="Submit1" runat="server" value="Submit" /></div>
<div class="ice_section"><input type="submit" id="Submit2" runat="server" value="Submit" /></div>
<div class="ice_section"><input type="submit" id="Submit3" runat="server" value="Submit" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Gen Doc" OnClick="GenDocBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Pub Doc" OnClick="PubDocBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Gen Xml Doc" OnClick="GenXmlDocBtn_Click" /></div>
