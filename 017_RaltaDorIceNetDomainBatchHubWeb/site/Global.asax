<%@ Application Language="C#" Inherits="RaltaDor.IceNet.Domain.BatchHub.Web.Global" %>
