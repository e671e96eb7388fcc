using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// An object type with its super types and attribute definitions.
    /// </summary>
    public class ObjTypeDetails
    {
        // constructors
        public ObjTypeDetails() {}

        // public member fields

        // serialized member fields --------------------------------------
        public ObjTypeInfo ObjTypeInfo { get; set; }
        /// <summary>
        /// A list of types. Whether inherited attribute definitions appear in AttrDefsInfo depends
        /// on the server.
        /// </summary>
        public List<ObjTypeInfo> SuperTypes { get; set; }
        public List<AttrDefInfo> AttrDefsInfo { get; set; }
	    // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
