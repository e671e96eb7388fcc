<%@ Application Language="C#" Inherits="RaltaDor.IceNet.Web.IceNetHttpApplication" %>
<%@ Import Namespace="System.Web.Http" %>
<script runat="server">
    // Web API 2 web-hosted in the site, as the REST parts are: attribute routes of the site's controllers.
    void Application_Start(object sender, EventArgs e)
    {
        GlobalConfiguration.Configure(config => config.MapHttpAttributeRoutes());
    }
</script>
