// A Web API 2 controller of the test site (compiled by the site): returns the REST base's (077) result envelope.
using System.Web.Http;
using RaltaDor.IceNet.Web.Rest;

public class ResultController : ApiController
{
    [HttpGet, Route("api/result/passed")]
    public ServiceResult Passed()
    {
        return ServiceResultBuilder.CreateServiceResultPassed();
    }

    [HttpGet, Route("api/result/user")]
    public string UserName()
    {
        return User.Identity.Name;
    }
}
