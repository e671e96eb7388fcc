using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// One attribute condition. Declaring type name and attribute name together pick out the
    /// attribute definition.
    /// </summary>
    public class QueryAttrValueInfo
    {
        // public member fields

        // serialized member fields --------------------------------------
        public string AttrDefDeclTypeName { get; set; }
        public string AttrDefName { get; set; }
        public AttrQueryType QueryType { get; set; }
        /// <summary>
        /// A list so that query types can take several values.
        /// </summary>
        public List<string> AttrValues { get; set; }
        // end of serialized member fields -------------------------------
    }
}
