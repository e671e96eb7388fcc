using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Web.Script.Serialization;

namespace RaltaDor.IceNet.Web.Ajax.UI.Extenders
{
    /// <summary>
    /// Wraps a .NET DropDownList control and makes it call a 
    /// web service or page method to fetch category and values to display in 
    /// the DropDownList. If another CascadingDropDown is linked to this one 
    /// using its TargetControlID, then it will automatically fetch new values
    /// when this one's SelectedIndex changes.
    /// </summary>
    [TargetControlType(typeof(DropDownList))]
    public class CascadingDropDownExtender : ExtenderControl
    {
        #region [ Properties ]

        /// <summary>
        /// The ID of the child DropDownList control within the same naming container.
        /// </summary>
        public string ChildControlID
        {
            get { return _ChildControlID; }
            set { _ChildControlID = value; }
        }
        private string _ChildControlID;

        public string Category
        {
            get { return _Category; }
            set { _Category = value; }
        }
        private string _Category;

        public string PromptText
        {
            get { return _PromptText; }
            set { _PromptText = value; }
        }
        private string _PromptText;

        public string LoadingText
        {
            get { return _LoadingText; }
            set { _LoadingText = value; }
        }
        private string _LoadingText;

        /// <summary>
        /// The WebService path with file name and extension(including the extension).
        /// </summary>
        public string ServicePath
        {
            get { return _ServicePath; }
            set { _ServicePath = value; }
        }
        private string _ServicePath;

        public string ServiceMethod
        {
            get { return _ServiceMethod; }
            set { _ServiceMethod = value; }
        }
        private string _ServiceMethod;

        public string UserContext
        {
            get { return _UserContext; }
            set { _UserContext = value; }
        }
        private string _UserContext;

        #endregion

        /// <summary>
        /// PromptText and LoadingText start with these defaults so the client script always has
        /// text to show; setting either to null passes null to the script.
        /// </summary>
        public CascadingDropDownExtender()
        {
            this.PromptText = "Choose option...";
            this.LoadingText = "Loading...";
        }

        #region [ Events ]

        /// <summary>
        /// OnInit event handler
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            // PreLoad runs after postback data is loaded into controls but before Page_Load, so an
            // item added there is in place before page code reads the child's selection.
            this.Page.PreLoad += new EventHandler(this.Page_PreLoad);
            base.OnInit(e);
        }

        private void Page_PreLoad(object sender, EventArgs e)
        {
            // If Browser trashes the postback and the DropDownList originally had a SelectedValue but that value isn't still 
            // there in the Items collection, assume the browser did the trashing and add the Item back so that it doesn't get lost.
            if (!string.IsNullOrEmpty(this.ChildControlID))
            {
                // The child is looked up in this extender's naming container, so ChildControlID
                // must name a sibling there; a control elsewhere gives null and the repair is
                // skipped.
                DropDownList ddlChild = (DropDownList)this.NamingContainer.FindControl(this.ChildControlID);
                if (ddlChild != null)
                    {
                        // The posted value is read from the raw request by the child's UniqueID,
                        // the name the browser posts under, because the child's Items may not hold
                        // the value any more.
                        string selectedValue = this.Context.Request[ddlChild.UniqueID];
                        if (!string.IsNullOrEmpty(selectedValue) && ddlChild.Items.FindByValue(selectedValue) == null)
                        {
                            // The item is added only when no matching item already exists; it is added
                            // as enabled, with text equal to value.
                            ddlChild.Items.Add(new ListItem(selectedValue, selectedValue, true));
                        }
                    }
            }
        }

        #endregion

        #region [ Public Methods ]

        protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
        {
            ScriptBehaviorDescriptor descriptor = new ScriptBehaviorDescriptor("RaltaDor.IceNet.Web.Ajax.UI.Extenders.CascadingDropDown", targetControl.ClientID);

            // A ChildControlID that names no control in the naming container makes FindControl
            // return null, and reading ClientID then throws; an empty ID sends null to the script
            // instead.
            string childId = string.IsNullOrEmpty(this.ChildControlID) ? null : this.NamingContainer.FindControl(this.ChildControlID).ClientID;
            descriptor.AddProperty("childControlId", childId);
            descriptor.AddProperty("category", this.Category);
            descriptor.AddProperty("promptText", this.PromptText);
            descriptor.AddProperty("loadingText", this.LoadingText);
            descriptor.AddProperty("servicePath", this.ServicePath);
            descriptor.AddProperty("serviceMethod", this.ServiceMethod);
            descriptor.AddProperty("userContext", this.UserContext);

            return new ScriptDescriptor[] { descriptor };
        }

        protected override IEnumerable<ScriptReference> GetScriptReferences()
        {
            ScriptReference reference1 = new ScriptReference();
            reference1.Assembly = typeof(CascadingDropDownExtender).Assembly.FullName;
            // The name must match the embedded resource name of the script in this assembly, or
            // the behavior script fails to load.
            reference1.Name = "RaltaDor.IceNet.Web.Ajax.UI.Extenders.CascadingDropDownExtender.js";

            return new ScriptReference[] { reference1 };
        }

        #endregion
    }
}
