using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A relation type with the attribute definitions that belong to it.
    /// </summary>
    public class RelTypeDetails
    {
        // constructors
        public RelTypeDetails () { }

        // public member fields

        // serialized member fields --------------------------------------
        public RelTypeInfo RelTypeInfo { get; set; }
        public List<RelAttrDefInfo> RelAttrDefsInfo { get; set; }
	    // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
