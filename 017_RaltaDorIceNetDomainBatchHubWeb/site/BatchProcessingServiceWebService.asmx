<%@ WebService Language="C#" Class="RaltaDor.IceNet.Domain.BatchHub.Web.Service.BatchProcessingServiceWebService" %>
