namespace RaltaDor.IceNet.Studio.Web.Service
{
	using RaltaDor.IceNet.Web.Service;
    using RaltaDor.IceNet.Web.Service.TicketBased;
	using RaltaDor.IceNet.Sdk.Service;
    using RaltaDor.IceNet.Domain.Development.Service;
	using System.Web;
	using System.Web.Services;


#if WS_REPEAT // repeats of the attributes on StudioServiceWebService.cs (the ones built; CS0579)
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [WebService(Namespace = "http://ice.raltador.de/studio/8.0")]
#endif
    public partial class StudioServiceWebService : TicketBasedWebService
    {
    }
}
