/*
 * Per-node data for search parameters: attribute definition, its type and enum value strings.
 */
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Search
{
    public struct ParamTreeNodeData
    {
        public AttrDefInfo AttrDef;
        public AttrTypeInfo AttrType;
        public string[] EnumValues;
    }
}
