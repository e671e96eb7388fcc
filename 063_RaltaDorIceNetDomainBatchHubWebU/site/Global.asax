<%@ Application Language="C#" Inherits="RaltaDor.IceNet.Domain.BatchHub.Web.UI.Global" %>
