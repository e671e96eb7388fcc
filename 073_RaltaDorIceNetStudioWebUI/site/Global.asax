<%@ Application Language="C#" Inherits="RaltaDor.IceNet.Domain.Development.Web.IceNetStudioHttpApplication" %>
<%@ Import Namespace="System.Web.Http" %>
<script runat="server">
    // The Studio REST API (071) is web-hosted in this site: its controller's attribute routes (api/...).
    void Application_Start(object sender, EventArgs e)
    {
        GlobalConfiguration.Configure(config => config.MapHttpAttributeRoutes());
    }
</script>
