/*
 * Base class for composite web controls that build their children lazily through
 * EnsureChildControls, working like the framework's CompositeControl on top of IceNetWebControl.
 * Accessing Controls, data binding and design-time rendering all create the children first.
 * RecreateChildControls forces them to be built again.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;

using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Sdk.Utils;
using System.ComponentModel;
using System.Web.UI.Design.WebControls;
using System.Security.Permissions;
using System.Drawing;

namespace RaltaDor.IceNet.Web.UI
{
    [Designer(typeof(CompositeControlDesigner))]
    [ToolboxBitmap(typeof(WebConfig), "UI.Images.ice.NET.bmp")]    
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class IceNetCompositeControl : IceNetWebControl, INamingContainer, ICompositeControlDesignerAccessor
    {

        /// <summary>
        /// Raises DataBinding, then creates the children before binding them, so child controls
        /// exist even if nothing has touched Controls yet.
        /// </summary>
        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            EnsureChildControls();
            DataBindChildren();
        }
        protected virtual void RecreateChildControls()
        {
            // Clearing the flag makes the next EnsureChildControls call run CreateChildControls
            // again.
            ChildControlsCreated = false;
            EnsureChildControls();
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // In the designer, children are built before rendering so the design surface shows
            // them.
            if (DesignMode)
                EnsureChildControls();
            base.RenderContents(writer);
        }

        #region ICompositeControlDesignerAccessor Members

        /// <summary>
        /// The explicit implementation lets the composite control designer trigger the virtual
        /// rebuild.
        /// </summary>
        void ICompositeControlDesignerAccessor.RecreateChildControls()
        {
            RecreateChildControls();
        }

        #endregion


        // Summary:
        //     Gets a collection of child server controls that are associated with
        //     this control. This member overrides System.Web.UI.Control.Controls.
        //
        // Returns:
        //     A System.Web.UI.ControlCollection that contains the child server controls.
        public override ControlCollection Controls
        {
            get
            {
                // Any access to Controls forces child creation first, so callers see the children
                // built by CreateChildControls.
                EnsureChildControls();
                return base.Controls;
            }
        }
    }
}
