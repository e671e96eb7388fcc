<%@ Page Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.PackageDownloadXmlPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>ice.NET Studio</title></head>
<body>
<form id="folder_dlxml" runat="server">
</form>
</body>
</html>
