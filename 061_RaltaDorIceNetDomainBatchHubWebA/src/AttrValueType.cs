using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Specifies the exact type of an property installed on a batch hub job.
    /// Server-side jobs use a collection called attribute value sets to store such values.
    /// Depending on the value type, such sets provide different fields (and tables) to store values.
    /// The database side will use the values of this type to determine the proper fields.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AttrValueType
    {
        /// <summary>
        /// Members are serialized by name through StringEnumConverter, so renaming one changes the
        /// JSON contract. The numbers pick database fields and must stay stable.
        /// </summary>
        String    = 0,
        Enum      = 1,
        Bool      = 2,
        Integer   = 3,
        Real      = 4,
        DateTime  = 5
    }
}
