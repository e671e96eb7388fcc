/*
 * Describes a relationship type. It holds its identity and package, then each end's role text,
 * cardinality, ordering flag and list of object types, in From and To pairs. RelTypeDetails pairs
 * one of these with its attribute definitions.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public class RelTypeInfo
    {
        // constructors
        public RelTypeInfo() {}

        // public member fields

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string PackageId { get; set; }
        public string RoleDescrFrom { get; set; }
        public string RoleDescrTo { get; set; }
        public Cardinality CardinalityFrom { get; set; }
        public Cardinality CardinalityTo { get; set; }
        public bool IsOrderedFrom { get; set; }
        public bool IsOrderedTo { get; set; }
        /// <summary>
        /// Both lists stay null until assigned, because the default constructor does not create
        /// them.
        /// </summary>
        public List<ObjTypeInfo> ObjTypesFrom { get; set; }
        public List<ObjTypeInfo> ObjTypesTo { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
