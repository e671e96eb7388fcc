<%@ Page Language="C#" %>
<%-- The error page of the service site (Global.Application_Error transfers here): the request's error, once. --%>
<script runat="server">
    protected string Message;

    void Page_Load(object sender, EventArgs e)
    {
        Exception error = Server.GetLastError();
        if (error != null && error.InnerException != null && error is HttpUnhandledException)
            error = error.InnerException;
        Message = error != null ? error.Message : "";
        Server.ClearError();
        Response.StatusCode = 500;
    }
</script>
<!DOCTYPE html>
<html>
<head><title>BatchHub Service - Error</title></head>
<body>
  <h1>BatchHub Service</h1>
  <p>The request could not be completed.</p>
  <pre><%= HttpUtility.HtmlEncode(Message) %></pre>
</body>
</html>
