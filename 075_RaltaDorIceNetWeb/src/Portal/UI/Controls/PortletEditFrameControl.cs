/*
 * Builds the edit view for one portlet and hosts the chosen edit control as its only child.
 * CreatePortlet first looks for an entry with the portlet's name in the repository's PortletsEdit
 * config. Such an entry supplies either a user control source or an assembly and class name to
 * instantiate. Without an entry, the portlet's normal control from PortletsDictionary is reused,
 * but only if it implements IPortletEditControl. PortletName must therefore be set before child
 * controls are created.
 */
#region Using Directives

using RaltaDor.IceNet.Web.Resources;
using System;
using System.Data.Common;
using System.Drawing.Design;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Sdk.Database;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;

#endregion

namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
    /// <summary>
    /// Frame control that is rendered around the content of 
    /// portlets. 
    /// </summary>
    public class PortletEditFrameControl : IceNetWebControl, INamingContainer
    {
        #region Private Fields

        /// <summary>
        /// The resolved name of the portlet.
        /// </summary>
        private string portletName;
        
        /// <summary>
        /// The Id of the requested portlet.
        /// </summary>
        private string portletId;
        
        /// <summary>
        /// Back button url.
        /// </summary>
        private string backUrl;

        #endregion

        #region Public Properties
        /// <summary>
        /// The resolved name of the portlet.
        /// </summary>
        public string PortletName
        {
            get { return portletName; }
            set { portletName = value; }
        }

        /// <summary>
        /// Id of the portlet.
        /// </summary>
        public string PortletId
        {
            get { return portletId; }
            set { portletId = value; }
        }

        /// <summary>
        /// The Id of the Page the Portlet was initially loaded from.
        /// </summary>
        public string ParentPageId;

        /// <summary>
        /// URL to navigate for returning to the previous page.
        /// </summary>
        public string BackUrl
        {
            get { return backUrl; }
            set { backUrl = value; }
        }
        #endregion


        #region Child Controls
        protected override void CreateChildControls()
        {
            IPortletEditControl c = CreatePortlet(portletName);

            if (c != null)
            {
                // These values are copied only when children are created, so later changes to
                // PortletId, ParentPageId or BackUrl do not reach the edit control.
                c.PortletId = PortletId;
                c.PortletsPageId = ParentPageId;
                c.BackUrl = BackUrl;
                this.Controls.Add((Control)c);
            }
            else
            {
                // Reached when CreatePortlet returns null, meaning no edit-capable control exists
                // for this name.
                this.Controls.Add(new LiteralControl(Html(SR.Portlet_NoEditFunctionForPortlet(PortletName))));
            }
        }
        #endregion

        #region Class Specific - Methods
 

         private IPortletEditControl CreatePortlet(string pName)
         {
             // Returns the first entry whose Name equals pName with ordinal comparison, or null
             // when none matches.
             ConfigUiPortletEdit pep = Array.Find<ConfigUiPortletEdit>(RepositoryConfigBase<PortalConfig>.Settings[Repository].UserInterface.PortletsEdit, item => item.Name == pName);

             IPortletEditControl lPortletControl = null;
             
             if (pep != null)
             {
                 Control lControl = null;
                 
                 // For user controls, ControlSource is handed to Page.LoadControl. Any other
                 // control type is built by reflection from AssemblyName and ClassName.
                 if (pep.ControlType == ConfigUiControlType.UserControl)
                 {
                     lControl = Page.LoadControl(pep.ControlSource);                     
                 }
                 else
                 {
                     Assembly assembly = null;
                    
                     if (!string.IsNullOrEmpty(pep.AssemblyName))
                     {
                         assembly = ReflectionUtils.LoadAssembly(pep.AssemblyName);
                     }
                     else
                     {
                         // A null or empty AssemblyName throws here, so the message ends with
                         // nothing after the colon.
                         throw new Exception("Assembly not found: "+ pep.AssemblyName);
                     }         
                     
                     // If ClassName is not found in the assembly, GetType returns null and
                     // CreateInstance throws. The cast throws if the type is not a Control.
                     lControl = (Control)Activator.CreateInstance(assembly.GetType(pep.ClassName));
                 }
                
                if (lControl != null)
                {
                    // This cast is unchecked and throws if the configured control lacks
                    // IPortletEditControl, unlike the fallback branch, which tests first.
                    lPortletControl = (IPortletEditControl)lControl;
                    lPortletControl.EditMode = true;
                }
             }
             else
             {
                 // try creating it as a user control.
                 Control c = Web.Portal.UI.Controls.PortalPageFrameControl.LoadPortletControl(this.Page, RepositoryConfigBase<PortalConfig>.Settings[Repository].UserInterface.PortletsDictionary[portletName]);

                 // The interface is looked up by its simple name. A portlet control without edit
                 // support therefore yields null rather than an exception.
                 if (c.GetType().GetInterface("IPortletEditControl") != null)
                 {
                     lPortletControl = (IPortletEditControl)c;
                     lPortletControl.EditMode = true;
                 }
             }
             
             return lPortletControl;
         }
        #endregion
    }
}
