<%@ WebService Language="C#" Class="RaltaDor.IceNet.Studio.Web.Service.StudioServiceWebService, RaltaDor.IceNet.Studio.Web.Service" %>
