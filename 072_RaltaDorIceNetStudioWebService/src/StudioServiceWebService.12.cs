namespace RaltaDor.IceNet.Studio.Web.Service
{
	using RaltaDor.IceNet.Web.Service;
    using RaltaDor.IceNet.Web.Service.TicketBased;
	using RaltaDor.IceNet.Sdk.Service;
    using RaltaDor.IceNet.Domain.Development.Service;
	using System.Web;
	using System.Web.Services;


    public partial class StudioServiceWebService : TicketBasedWebService
    {
    }
}
