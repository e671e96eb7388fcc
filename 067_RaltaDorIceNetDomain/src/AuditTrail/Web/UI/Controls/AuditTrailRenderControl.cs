/*
 * Renders an object's audit trail as HTML by loading its audit trail XML and replacing raw state
 * names, property and attribute names, and Boolean or enum values with display text. It then
 * raises PreprocessXml so subscribers can edit the document, and passes the result to an XSLT
 * stylesheet. All of this happens in CreateChildControls, so both the traced object and the
 * stylesheet bytes must be set before child controls are created. With the parameterless
 * constructor only Object can be set, _xslt stays null and a notice label is shown instead.
 */
namespace RaltaDor.IceNet.Domain.AuditTrail.Web.UI.Controls {

	using System;
	using System.IO;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Xml;
	using System.Xml.Xsl;

	using ITraceable = RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects.ITraceable;

	using LifecycleUtils = RaltaDor.IceNet.Domain.Lifecycle.LifecycleUtils;

	using RaltaDor.IceNet.Core.Model;
	using RaltaDor.IceNet.Sdk;
	using RaltaDor.IceNet.Sdk.Utils;
	using RaltaDor.IceNet.Web.UI;
	using RaltaDor.IceNet.Web.UI.Controls;
	using System.Web;

	public class AuditTrailRenderControl : IceNetWebControl, INamingContainer {
		#region Private Fields
		private ITraceable _object;
		/// <summary>
		/// Raw stylesheet bytes; a new transform is parsed from them on each CreateChildControls
		/// call.
		/// </summary>
		private byte[] _xslt;
		#endregion

		#region Constructors
		public AuditTrailRenderControl() : base() { }

		[Obsolete("Use one of the other constructors.")]
		public AuditTrailRenderControl(ITraceable pObject, Stream pXsltInputStream) {
			this._object = pObject;
			// ReadBytes reads from the stream's current position for up to Length bytes, so the
			// stream must support Length and be at its start to yield the whole stylesheet.
			this._xslt = new BinaryReader(pXsltInputStream).ReadBytes((int) pXsltInputStream.Length);
		}

		public AuditTrailRenderControl(ITraceable pObject, byte[] aXsltContent) {
			this._object = pObject;
			this._xslt = aXsltContent;
		}

		public AuditTrailRenderControl(ITraceable pObject, string xsltFilePath) {
			this._object = pObject;
			this._xslt = File.ReadAllBytes(xsltFilePath);
		}
		#endregion

		public ITraceable Object {
			get {
				return this._object;
			}
			set {
				_object = value;
			}
		}
		
		#region Public Events
		public class PreprocessXmlEventArgs : EventArgs {
			public XmlDocument AuditTrailXml { get; private set; }
			public PreprocessXmlEventArgs(XmlDocument xdAuditTrail) {
				this.AuditTrailXml = xdAuditTrail;
			}
		}
		/// <summary>
		/// Raised after the built-in rewriting and before the transform; handlers change
		/// AuditTrailXml in place, and those changes reach the rendered output.
		/// </summary>
		public event EventHandler<PreprocessXmlEventArgs> PreprocessXml;
		#endregion

		protected override void CreateChildControls() {
			if (this._object == null || this._xslt == null) {
				this.Controls.Add(new IceNetLabel("Traceable Object or XSLT is not set."));
				return;
			}


			XmlDocument xdAudit = new XmlDocument();
			// The XPath queries below expect an auditTrail root element, the same name passed
			// here.
			xdAudit.Load(Object.GetAuditTrailXmlReader("auditTrail"));

			// Each lifecycle transition directly under the root has its fromState and toState
			// overwritten with display names, so the raw state names are no longer in the
			// document.
			foreach (XmlElement transition in xdAudit.SelectNodes("/auditTrail/lifecycleTransition")) {
				transition.SetAttribute("fromState", LifecycleUtils.GetStateDisplayName(transition.GetAttribute("fromState")));
				transition.SetAttribute("toState", LifecycleUtils.GetStateDisplayName(transition.GetAttribute("toState")));
			}
			
			// Only properties named exactly Name or Description get a displayName attribute; any
			// other propUpdate is left without one.
			foreach (XmlElement propUpdate in xdAudit.SelectNodes("//propUpdate")) {
				string propName = propUpdate.GetAttribute("name");
				if (propName == "Name") {
					propUpdate.SetAttribute("displayName", IceNetTexts.Name);
				} else if (propName == "Description") {
					propUpdate.SetAttribute("displayName", IceNetTexts.Description);
				}

			}

			foreach (XmlElement attrUpdate in xdAudit.SelectNodes("//attrUpdate")) {
				string attrTypeName = attrUpdate.GetAttribute("declTypeName");
				string propName = attrUpdate.GetAttribute("name");

				IAttrDef attrDef;
				// The attribute definition is looked up by declaring type name and attribute name.
				// If either is empty or the lookup fails, the element keeps its raw values and
				// gets no displayName.
				if (!string.IsNullOrEmpty(attrTypeName) && !string.IsNullOrEmpty(propName) && ModelUtils.TryGetObjAttrDefByName(this.Repository, attrTypeName, propName, out attrDef)) {
					attrUpdate.SetAttribute("displayName", ModelUtils.GetDisplayName(attrDef));

					if (attrDef.AttrType.ValueType == AttrValueType.Bool) { // BinaryValue == Yes/No in IceNet
						XmlElement oldValue = (XmlElement)attrUpdate.SelectSingleNode("oldValue");
						XmlElement newValue = (XmlElement)attrUpdate.SelectSingleNode("newValue");
						// Values are rewritten only when both oldValue and newValue children
						// exist, and only the exact texts true and false are replaced; any other
						// text is kept.
						if (oldValue != null && newValue != null) {
							if (oldValue.InnerText == "true") { oldValue.InnerText = IceNetTexts.Yes; } else if (oldValue.InnerText == "false") { oldValue.InnerText = IceNetTexts.No; }
							if (newValue.InnerText == "true") { newValue.InnerText = IceNetTexts.Yes; } else if (newValue.InnerText == "false") { newValue.InnerText = IceNetTexts.No; }
						}
					} else if (attrDef.AttrType.ValueType == AttrValueType.Enum) {
						XmlElement oldValue = (XmlElement)attrUpdate.SelectSingleNode("oldValue");
						XmlElement newValue = (XmlElement)attrUpdate.SelectSingleNode("newValue");
						if (oldValue != null && newValue != null) {
							// Empty values are skipped, so no lookup is made for an unset enum; a
							// non-empty stored value is replaced by its display text.
							if (!string.IsNullOrEmpty(oldValue.InnerText)) {oldValue.InnerText = ModelUtils.GetEnumDisplayValue(attrDef.AttrType, oldValue.InnerText);}
							if (!string.IsNullOrEmpty(newValue.InnerText)) {newValue.InnerText = ModelUtils.GetEnumDisplayValue(attrDef.AttrType, newValue.InnerText);}
						}
					}
				}
			}
			

			if (this.PreprocessXml != null) {
				PreprocessXmlEventArgs preprocessXmlEvent = new PreprocessXmlEventArgs(xdAudit);
				this.PreprocessXml(this, preprocessXmlEvent);
			}

			XslTransform xslAudit = new XslTransform();
			using (XmlReader xrXslt = XmlReader.Create(new MemoryStream(this._xslt))) {
				xslAudit.Load(xrXslt);
			}

			// The transform runs when the Xml control renders, over a navigator of the already
			// rewritten document.
			var xml = new Xml();
			this.Controls.Add(xml);
			xml.Transform = xslAudit;
			xml.XPathNavigator = xdAudit.CreateNavigator();
		}

	}
}
