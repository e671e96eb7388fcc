<%@ Application Language="C#" Inherits="RaltaDor.IceNet.Web.IceNetHttpApplication" %>
