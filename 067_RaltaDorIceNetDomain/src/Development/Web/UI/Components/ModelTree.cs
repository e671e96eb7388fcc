/*
 * Supplies a DHTML tree of model packages and their attribute types to the base tree manager,
 * which calls these overrides for the root nodes, for the children of an expanded node, and for
 * nodes re-requested by id. Each node is identified by a type prefix from ModelTreeNodeTypes plus
 * a single id, and GetNodes rebuilds nodes from those ids through the repository. The root
 * packages come from extra user parameter identifiers placed after the ones reserved for
 * ModelTreeAttributes. With none, every package in the repository is listed.
 */
namespace RaltaDor.IceNet.Domain.Development.Web.UI.Components {
	using System;
	using System.Collections.Generic;
	using System.Web.UI.WebControls;
	using RaltaDor.IceNet.Core;
	using RaltaDor.IceNet.Core.Model;
	using RaltaDor.IceNet.Sdk;
	using RaltaDor.IceNet.Sdk.Utils;
	using RaltaDor.IceNet.Web.UI;
	using RaltaDor.IceNet.Web.Ajax.UI.Controls;
	using RaltaDor.IceNet.Web.Utils;

	public class ModelTree : DhtmlTreeManager {

		/// <summary>
		/// Names of the packages to show as roots; null when no extra identifiers were supplied.
		/// </summary>
		string[] _packageNames;

		#region Constructors

		public ModelTree() {
			// The five column widths add up to 100 percent: the first column shows the node Name,
			// and each node's ExtraCells line up with the four columns after it.
			base.Columns.Add(new DhtmlTreeColumn(IceNetTexts.Name, Unit.Percentage(25)));
			base.Columns.Add(new DhtmlTreeColumn(IceNetTexts.DisplayName, Unit.Percentage(20)));
			base.Columns.Add(new DhtmlTreeColumn(IceNetTexts.Description, Unit.Percentage(20)));
			base.Columns.Add(new DhtmlTreeColumn(IceNetTexts.ValueType, Unit.Percentage(20)));
			base.Columns.Add(new DhtmlTreeColumn(IceNetTexts.Unit, Unit.Percentage(15)));
			// allineo il testo nella prima cella a sinistra
			base.Columns[0].CaptionTextAlign = HorizontalAlign.Left;
		}

		#endregion


		#region Protected Methods

		protected override void InitUserParams() {
			// The first identifiers are reserved, one per ModelTreeAttributes name, and everything
			// after them is a package name. For example, with 5 enum names and 7 identifiers,
			// positions 5 and 6 are copied into a 2-element _packageNames.
			int lenModelTreeAttributes = Enum.GetNames(typeof(ModelTreeAttributes)).Length;
			// With the same number of identifiers as enum names, or fewer, _packageNames stays
			// null and all packages are shown.
			if (base.UserParams.Identifiers != null && base.UserParams.Identifiers.Length > lenModelTreeAttributes) {
				this._packageNames = new string[base.UserParams.Identifiers.Length - lenModelTreeAttributes];
				Array.Copy(base.UserParams.Identifiers, lenModelTreeAttributes, this._packageNames, 0, base.UserParams.Identifiers.Length - lenModelTreeAttributes);
			}

		}


		protected override DhtmlTreeNode[] GetRootNodes() {
			List<DhtmlTreeNode> nodes = new List<DhtmlTreeNode>();

			//Aggiungo solo i nomi dei pacchetti da visualizzare nella tree
			if (this._packageNames != null && this._packageNames.Length > 0) {
				foreach (string packName in this._packageNames) {
					IPackage package = base.Repository.GetPackageByName(packName);
					DhtmlTreeNode mainNode = this.CreateMainNode(package);
					nodes.Add(mainNode);
				}
			}
			else {
				foreach (IPackage package in base.Repository.GetPackages()) {
					DhtmlTreeNode mainNode = this.CreateMainNode(package);
					nodes.Add(mainNode);
				}
			}

			return nodes.ToArray();
		}


		protected override DhtmlTreeNode[] GetChildNodes(DhtmlTreeNodeId parentNodeDescription) {
			List<DhtmlTreeNode> nodes = new List<DhtmlTreeNode>();

			// Only package nodes have children, namely their attribute types; any other parent
			// type yields an empty array.
			if (parentNodeDescription.Type == ModelTreeNodeTypes.Package) {
				IPackage package = base.Repository.GetPackageById(parentNodeDescription.GetId<SimpleNodeId>(SimpleNodeId.Id));
				foreach (IAttrType attrType in package.GetAttrTypes()) {
					nodes.Add(this.CreateChildNode(attrType));
				}
			}

			return nodes.ToArray();
		}


		protected override DhtmlTreeNode[] GetNodes(List<DhtmlTreeNodeId> nodes) {
			DhtmlTreeNode[] nodesToReturn = new DhtmlTreeNode[nodes.Count];

			// Each result slot matches the requested id at the same index; ids whose type is
			// neither Package nor AttrType leave a null in that slot.
			for (int i = 0; i < nodes.Count; i++) {
				switch (nodes[i].Type) {
					case ModelTreeNodeTypes.Package:
						nodesToReturn[i] = this.CreateMainNode(
							base.Repository.GetPackageById(nodes[i].GetId<SimpleNodeId>(SimpleNodeId.Id)));
						break;
					case ModelTreeNodeTypes.AttrType:
						nodesToReturn[i] = this.CreateChildNode(
							base.Repository.GetAttrTypeById(nodes[i].GetId<SimpleNodeId>(SimpleNodeId.Id)));
						break;
				}
			}
			return nodesToReturn;
		}

		/// <summary>
		/// Crea un nodo dell'albero che si riferisce ad un AttrType.
		/// </summary>
		/// <param name="attrType">AttrType del quale creare il nodo.</param>
		/// <returns>Il nodo dell'albero.</returns>
		private DhtmlTreeNode CreateChildNode(IAttrType attrType) {
			DhtmlTreeNode node = new DhtmlTreeNode();
			node.NodeId.Type = ModelTreeNodeTypes.AttrType;
			node.NodeId.SetId(SimpleNodeId.Id, attrType.Id);
			node.ReferenceType = DhtmlTreeReferenceType.None;
			node.Name = attrType.Name;
			node.CollapsedIcon = this.GetCollapsedIcon(node.NodeId.Type);
			node.ExpandedIcon = node.CollapsedIcon;

			DhtmlTreeCell cell = new DhtmlTreeCell();
			cell.Text = attrType.DisplayName;
			// The display name cell links to the configured LinkUrl with a select parameter
			// holding the attribute type id, which the selecting page reads to take up the choice.
			cell.NavigateUrl = UrlUtils.GetUrlWithParam(this.UserParams.GetAttribute<ModelTreeAttributes>(ModelTreeAttributes.LinkUrl), "select", attrType.Id);

			// Disables the clicked cell element in the browser as soon as it is clicked.
			cell.JavaScriptEvents.Add(JavaScriptEvent.onClick, "this.disabled=true;");

			node.ExtraCells.Add(cell);

			cell = new DhtmlTreeCell();
			cell.Text = attrType.Description;
			node.ExtraCells.Add(cell);

			cell = new DhtmlTreeCell();
			cell.Text = attrType.ValueType.ToString();
			node.ExtraCells.Add(cell);

			cell = new DhtmlTreeCell();
			cell.Text = attrType.Uom;
			node.ExtraCells.Add(cell);

			return node;
		}

		/// <summary>
		/// Crea un nodo dell'albero che si riferisce ad un package.
		/// </summary>
		/// <param name="package">Package del quale creare il nodo.</param>
		/// <returns>Il nodo dell'albero.</returns>
		private DhtmlTreeNode CreateMainNode(IPackage package) {
			DhtmlTreeNode node = new DhtmlTreeNode();
			node.NodeId.Type = ModelTreeNodeTypes.Package;
			node.NodeId.SetId(SimpleNodeId.Id, package.Id);
			node.ReferenceType = DhtmlTreeReferenceType.None;
			node.Name = package.Name;
			node.CollapsedIcon = this.GetCollapsedIcon(node.NodeId.Type);
			node.ExpandedIcon = node.CollapsedIcon;
			// Package nodes always report children, so the tree lets them be expanded and then
			// asks GetChildNodes for them; attribute type nodes leave this unset.
			node.HasChildren = true;

			// Only two extra cells are filled, so the value type and unit columns stay empty for
			// packages.
			DhtmlTreeCell cell = new DhtmlTreeCell();
			cell.Text = package.DisplayName;
			node.ExtraCells.Add(cell);

			cell = new DhtmlTreeCell();
			cell.Text = package.Description;
			node.ExtraCells.Add(cell);

			return node;
		}

		/// <summary>
		/// Maps a node type prefix to the icon URL stored in the user parameters. Plural and
		/// singular prefixes share an icon, and unknown types fall back to the object type icon.
		/// </summary>
		protected string GetCollapsedIcon(string nodeType) {
			switch (nodeType) {
				case ModelTreeNodeTypes.SubTypes:
					return this.UserParams.GetAttribute<ModelTreeAttributes>(ModelTreeAttributes.ImgSub);
				case ModelTreeNodeTypes.SuperTypes:
					return this.UserParams.GetAttribute<ModelTreeAttributes>(ModelTreeAttributes.ImgSuper);
				case ModelTreeNodeTypes.Package:
					return this.UserParams.GetAttribute<ModelTreeAttributes>(ModelTreeAttributes.ImgPackage);
				case ModelTreeNodeTypes.ObjTypes:
				case ModelTreeNodeTypes.ObjType:
					return this.UserParams.GetAttribute<ModelTreeAttributes>(ModelTreeAttributes.ImgObjType);
				case ModelTreeNodeTypes.RelTypes:
				case ModelTreeNodeTypes.RelType:
					return this.UserParams.GetAttribute<ModelTreeAttributes>(ModelTreeAttributes.ImgRelType);
				case ModelTreeNodeTypes.AttrTypes:
				case ModelTreeNodeTypes.AttrType:
					return this.UserParams.GetAttribute<ModelTreeAttributes>(ModelTreeAttributes.ImgAttrType);
				case ModelTreeNodeTypes.AttrDefs:
				case ModelTreeNodeTypes.AttrDef:
					return this.UserParams.GetAttribute<ModelTreeAttributes>(ModelTreeAttributes.ImgAttrDef);

				default:
					return this.UserParams.GetAttribute<ModelTreeAttributes>(ModelTreeAttributes.ImgObjType);
			}
		}



		#endregion

	}
}
