/*
 * Enum of four service error categories; None comes first, so it is zero and the default value.
 */
using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Internal;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.Service.TicketBased
{
    public enum ServiceErrorCategory
    {
        None,
        NotAuthenticated,
        NotAuthorized,
        Other
    }
}
