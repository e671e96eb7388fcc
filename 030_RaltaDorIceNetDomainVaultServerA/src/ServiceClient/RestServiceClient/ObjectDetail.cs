using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// An object with all of its attribute values.
    /// </summary>
    public class ObjectDetail
    {
        // constructors
        public ObjectDetail() {}

        // public member fields

        // serialized member fields --------------------------------------
        public ObjectInfoEx ObjInfo { get; set; }
        public List<AttrValueInfo> AttrValues { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
