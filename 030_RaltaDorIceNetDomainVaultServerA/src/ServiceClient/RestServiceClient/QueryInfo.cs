using System.Collections.Generic;
using RestSharp;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// Searches objects of ObjTypeName. Name and description conditions sit apart from the general
    /// attribute queries.
    /// </summary>
    public class QueryInfo
    {
        // constructors
        public QueryInfo() {}

        // public member fields

        // serialized member fields --------------------------------------
        public string ObjTypeName { get; set; }

        public QueryAttrValueInfo ObjName { get; set; }
        public QueryAttrValueInfo ObjDescription { get; set; }
        public List<QueryAttrValueInfo> AttrQueries { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
