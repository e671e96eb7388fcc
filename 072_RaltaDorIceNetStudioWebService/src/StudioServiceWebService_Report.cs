/*
 * Exposes report creation from StudioService as a web method. The report name and parameter array
 * are converted to domain types, the service builds the report, and its bytes are returned through
 * xmlContent. Ticket authentication, provider hookup, mapping of exceptions to ServiceResult and
 * logging work as in the other StudioServiceWebService methods.
 */
namespace RaltaDor.IceNet.Studio.Web.Service
{
   using RaltaDor.IceNet.Web.Service;
using RaltaDor.IceNet.Web.Service.TicketBased;
   using RaltaDor.IceNet.Sdk.Service;
   using RaltaDor.IceNet.Domain.Development.Service;
   using System;
   using System.Web;
   using System.Web.Services;
 using System.Xml.Serialization;

   public partial class StudioServiceWebService
   {
       [WebMethod()]
public ServiceResult ReportCreate([XmlElement("AuthTicket")]string authTicket, [XmlElement("Name")]string name, [XmlElement("Parameters")]ReportParam[] parameters, [XmlElement("XmlContent")]out byte[] xmlContent, [XmlElement("AuthTicketUpdate")]out string authTicketUpdate)
{
LogMethodHeader("ReportCreate");
// The parameter array is logged by length only, so two parameters log as "<Array, Length=2>".
LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "parameters", "<Array, " + (parameters == null ? "null" : "Length=" + parameters.Length.ToString() ) + ">");
ServiceResult serviceResult = null;
authTicketUpdate = authTicket;
// xmlContent stays null for the client whenever authentication, report creation or conversion
// throws.
xmlContent = null;

try
{
base.AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);
StudioService service = ServiceFactory.CreateService<StudioService>();
service.RequestAuthorizationProvider += this.RequestAuthorizationProvider;
service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
string core_Name = Convert.ToCore_String(name);
RaltaDor.IceNet.Domain.Development.Service.ReportParam[] core_Parameters = Convert.ToCore_Array_ReportParam(parameters);
byte[] core_XmlContent = null;
service.ReportCreate(core_Name, core_Parameters, out core_XmlContent);
xmlContent = Convert.ToWS_Array_Byte(core_XmlContent);
}
catch (System.Exception exception)
{
LogException("ReportCreate", exception);
serviceResult = this.CreateServiceResultFailed(exception);
LogServiceResult(serviceResult);
return serviceResult;
}

serviceResult = this.CreateServiceResultPassed();
LogServiceResult(serviceResult);
// The report bytes are logged by length, never by content.
LogMethodParams(MethodParametersType.Response, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString() ) + ">");
return serviceResult;
}

   }
}
