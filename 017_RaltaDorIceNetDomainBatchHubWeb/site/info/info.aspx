<%@ Page Language="C#" %>
<%-- The info page the master page links: product and version of the batch processing engine. --%>
<!DOCTYPE html>
<html>
<head><title>Batch Processing - Info</title></head>
<body>
  <p>ice.NET Batch Processing</p>
  <p>Version <%= HttpUtility.HtmlEncode(RaltaDor.IceNet.Sdk.Utils.ReflectionUtils.AssemblyFileVersion<RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.BatchProcessingService>.VersionWithBuildDate) %></p>
</body>
</html>
