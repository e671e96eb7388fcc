/*
 * Declares an enum with a single member, Id.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Components
{
    public enum SimpleNodeId
    {
        Id
    }
}
