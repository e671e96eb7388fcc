<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminNumberRangesControl" %>
<div class="ice_section"><asp:Button ID="htmlBtnDeleteNumberRange" runat="server" Text="Delete Number Range" OnClick="DeleteNumberRangeBtn_Click" /></div>
<div class="ice_section"><input type="text" id="htmlCreateNumberRangeName" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlCreateNumberRangeDispName" runat="server" /></div>
<div class="ice_section"><textarea id="htmlCreateNumberRangeDescr" runat="server" rows="3" cols="40"></textarea></div>
<div class="ice_section"><input type="text" id="htmlCreateNumberRangeMin" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlCreateNumberRangeMax" runat="server" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnCreateNumberRange" runat="server" Text="Create Number Range" OnClick="CreateNumberRangeBtn_Click" /></div>
