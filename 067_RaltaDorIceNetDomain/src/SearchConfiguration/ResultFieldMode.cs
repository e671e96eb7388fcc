/*
 * Enumerates two modes: adding result fields or replacing them.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.SearchConfiguration
{
    public enum ResultFieldMode
    {
        AddFields,
        ReplaceFields
    }
}
