<%@ Control Language="C#" Inherits="RaltaDor.IceNet.Domain.BatchHub.Web.UI.UserControls.UserControls_WindowFrameControl" %>
<div class="ice_window">
  <div class="ice_window_title">
    <asp:Image ID="aspImageTitleIcon" runat="server" />
    <asp:Label ID="aspLabelTitle" CssClass="ice_text_subtitle" runat="server" />
  </div>
  <div class="ice_window_content">
    <asp:PlaceHolder ID="aspPlaceHolderContent" runat="server" />
  </div>
</div>
