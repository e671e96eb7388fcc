<%@ Page Language="C#" AutoEventWireup="true" Inherits="info_info" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>ice.NET Studio</title></head>
<body>
<form id="form1" runat="server">
<div class="ice_section"><asp:Panel ID="phFolder" runat="server" /></div>
</form>
</body>
</html>
