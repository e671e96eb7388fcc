<%@ Control Language="C#" AutoEventWireup="true" Inherits="BulletedTableListControl" %>
<div class="ice_section"><asp:Table ID="aspBulletedTableList" runat="server" /></div>
<div class="ice_section"><div id="aspDiv" runat="server"></div></div>
<div class="ice_section"><div id="aspDivPlaceHolder" runat="server"></div></div>
