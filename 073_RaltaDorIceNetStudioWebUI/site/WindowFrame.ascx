<%@ Control Language="C#" AutoEventWireup="false" Inherits="UserControls_WindowFrameControl" %>
<div class="ice_section"><asp:Image ID="aspImageTitleIcon" runat="server" /></div>
<div class="ice_section"><asp:Label ID="aspLabelTitle" runat="server" /></div>
<div class="ice_section"><asp:PlaceHolder ID="aspPlaceHolderContent" runat="server" /></div>
