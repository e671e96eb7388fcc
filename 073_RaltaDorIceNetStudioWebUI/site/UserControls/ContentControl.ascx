<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ContentControl" %>
<div class="ice_section"><input type="submit" id="htmlBtnLock" runat="server" value="Lock" onserverclick="LockBtn_Click" /></div>
<div class="ice_section"><input type="submit" id="htmlBtnUnlock" runat="server" value="Unlock" /></div>
<div class="ice_section"><input type="submit" id="htmlBtnEdit" runat="server" value="Edit" /></div>
<div class="ice_section"><input type="submit" id="htmlBtnNewVersion" runat="server" value="New Version" onserverclick="CreateNewVersionBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Release" OnClick="ReleaseBtn_Click" /></div>
