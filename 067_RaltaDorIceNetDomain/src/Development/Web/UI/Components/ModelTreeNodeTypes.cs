/*
 * Node type prefixes for the model tree, stored as DhtmlTreeNodeId.Type and matched by ModelTree
 * to pick icons and to decide which nodes have children. Each value is distinct, so a node's kind
 * can be told from the string alone.
 */
namespace RaltaDor.IceNet.Domain.Development.Web.UI.Components {
	using RaltaDor.IceNet.Core;
	using RaltaDor.IceNet.Sdk;
	using RaltaDor.IceNet.Web.Ajax.UI.Controls;

	public class ModelTreeNodeTypes {

		public const string Package = "P:";
		public const string ObjType = "OT:";
		public const string ObjTypes = "OTS:";
		public const string RelType = "RT:";
		public const string RelTypes = "RTS:";
		public const string AttrType = "AT:";
		public const string AttrTypes = "ATS:";
		public const string AttrDef = "AD:";              //Attribute Definition
		public const string AttrDefs = "ADS:";            //Attribute Definitions

		public const string SubTypes = "SUB:";            // Subtypes
		public const string SuperTypes = "SUPER:";        // Supertypes

	}

}
