/*
 * Displays an object's lifecycle transitions. It loads the object's audit trail as XML and
 * replaces the state ids on each lifecycleTransition element with display names. It then renders
 * the result through an XSLT stylesheet embedded in the assembly, passing localized captions as
 * stylesheet parameters.
 */
using System;
using System.Xml;
using System.Xml.Xsl;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Domain.AuditTrail;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using System.Xml.XPath;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Lifecycle.Web.UI.Controls {
    /// <summary>
    /// Shows the lifecycle state changes of an object.
    /// </summary>
    /// <include file="doc/documents.xml" path="doc/file[@name='class']"/>
    public class LifecycleHistoryControl : IceNetWebControl, INamingContainer {

        #region attributes
        private ILifecycleable _object;
        #endregion

        public LifecycleHistoryControl(ILifecycleable pObject) {
            this._object = pObject;
        }
    
        #region properties
        public ILifecycleable Object {
            get { return this._object; }
            set { this._object = value; }
        }
        #endregion


        protected override void CreateChildControls() {

            // Without an object, only a fixed message is shown and no audit trail is read.
            if (this.Object == null) {

                this.Controls.Add(new
                    IceNetLabel("Traced Object is not set.")
                    );

                return;
            }

            XmlDocument auditTrailXml = new XmlDocument();
            // The object must also cast to ITraceable to supply the reader. The XPath below
            // expects the root element auditTrail, which is the name passed here.
            auditTrailXml.Load(this.Object.Cast<ITraceable>().GetAuditTrailXmlReader("auditTrail"));

            //translate state ids to display names
            foreach (XmlElement lifecycleTransition in auditTrailXml.SelectNodes("/auditTrail/lifecycleTransition")) {
                // The ids are rewritten in place before the transform, so the stylesheet sees
                // display names; other elements in the trail are left untouched.
                lifecycleTransition.SetAttribute("fromState", LifecycleUtils.GetStateDisplayName(lifecycleTransition.GetAttribute("fromState")));
                lifecycleTransition.SetAttribute("toState", LifecycleUtils.GetStateDisplayName(lifecycleTransition.GetAttribute("toState")));
            }      

            //transform the audit trail for display
            XslTransform xslt = new XslTransform();
            xslt.Load(ReflectionUtils.GetXmlResource(typeof(LifecycleHistoryControl).Assembly, "RaltaDor.IceNet.Domain.Lifecycle.Web.UI.Controls.lifecycle_history.xslt"));

            Xml panel = new Xml();
            this.Controls.Add(panel);

            panel.Transform = xslt;
            panel.XPathNavigator = auditTrailXml.CreateNavigator();
            // The parameters use the empty namespace URI, so the stylesheet can read them only as
            // l10n_changedOn, l10n_toState, l10n_reason and l10n_changedBy.
            panel.TransformArgumentList = new XsltArgumentList();
            panel.TransformArgumentList.AddParam("l10n_changedOn", "", IceNetTexts.ChangedOn);
            panel.TransformArgumentList.AddParam("l10n_toState", "", SR.Lifecycle_LifecycleState);
            panel.TransformArgumentList.AddParam("l10n_reason", "", SR.AuditTrail_ChangeReason);
            panel.TransformArgumentList.AddParam("l10n_changedBy", "", IceNetTexts.ChangedBy);
        }

    }
}
