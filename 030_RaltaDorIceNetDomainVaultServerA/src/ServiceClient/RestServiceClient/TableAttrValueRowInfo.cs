using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// One row of a table attribute, holding one value per column definition.
    /// </summary>
    public class TableAttrValueRowInfo
    {
        // constructors
        public TableAttrValueRowInfo() { }

        // public member fields

        // serialized member fields --------------------------------------
        public List<AttrValueInfo> AttrValues { get; set; }
        // end of serialized member fields -------------------------------
    }
}
