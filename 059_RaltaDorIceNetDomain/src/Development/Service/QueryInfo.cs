/*
 * Describes a search on one object type: name, description and further attribute filters, each
 * pairing a query type with candidate values.
 */
namespace RaltaDor.IceNet.Domain.Development.Service
{
    public struct QueryAttrValueInfo
    {
        public string AttrDefDeclTypeName;
        public string AttrDefName;
        public AttrQueryType QueryType;
        public string[] AttrValues;
    }

    public struct QueryInfo
    {
        public string ObjTypeName;
        public QueryAttrValueInfo ObjName;
        public QueryAttrValueInfo ObjDescription;
        public QueryAttrValueInfo[] AttrQueries;
    }
}
