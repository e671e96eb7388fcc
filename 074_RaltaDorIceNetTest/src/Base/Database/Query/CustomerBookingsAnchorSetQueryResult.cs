/*
 * Holds one result row of the CustomerBookingsAnchorSet query as plain public fields: an object id
 * string, a double price and a manufacturer string.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
    /// <summary>Ergebnisstruktur von CustomerBookingsAnchorSet.</summary>
    public class CustomerBookingsAnchorSetQueryResult
    {
        /// <summary>Objekt-Id</summary>
        public string Id;
        public double Price;
        public string Manufacturer;
    }
}
