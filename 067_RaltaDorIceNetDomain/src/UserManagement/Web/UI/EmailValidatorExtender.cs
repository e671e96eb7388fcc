using System;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;

using WebControl = System.Web.UI.WebControls.WebControl;
using TableRow = System.Web.UI.WebControls.TableRow;
using TextBox = System.Web.UI.WebControls.TextBox;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    /// <summary>
    /// Adds an EmailValidator to the needed controls
    /// 
    /// For enforcing the syntactical check, the ObjectAttributesControl must allow for customizable
    /// attribute. Attach an instance of this class to such a control and the email validator will be
    /// added.
    /// </summary>
    public class EmailValidatorExtender
    {
        private IObjectAttributesControl mObjectAttributesControl;
        private AttrDefSpec mEmialAttrDefSpec;
        private string mErrorMessage;

        /// <summary>
        /// Initializes an instance of the EmailValidatorExtender class
        /// </summary>
        /// <param name="pObjectDetailsControl"></param>
        /// <param name="sEmialAttrDefSpec"></param>
        /// <param name="errorMessage"></param>
        public EmailValidatorExtender(IObjectAttributesControl pObjectDetailsControl, AttrDefSpec sEmialAttrDefSpec, string errorMessage)
        {
            mErrorMessage = errorMessage;
            mObjectAttributesControl = pObjectDetailsControl;
            mEmialAttrDefSpec = sEmialAttrDefSpec;

            // Only these two concrete control types are hooked up; any other
            // IObjectAttributesControl gets no email validator, and no error is raised.
            if (mObjectAttributesControl is RaltaDor.IceNet.Web.UI.Controls.ObjectAttributesControl)
            {
                // object attributes control
                ((RaltaDor.IceNet.Web.UI.Controls.ObjectAttributesControl)mObjectAttributesControl).CustomizableAttributes.Add(mEmialAttrDefSpec);
                ((RaltaDor.IceNet.Web.UI.Controls.ObjectAttributesControl)mObjectAttributesControl).CustomizableRowAdded += OnAddCustomizableRaw;
            }
            else if (mObjectAttributesControl is RaltaDor.IceNet.Web.UI.Controls.ObjectDetailsControl)
            {
                ((RaltaDor.IceNet.Web.UI.Controls.ObjectDetailsControl)mObjectAttributesControl).CustomizableAttributes.Add(mEmialAttrDefSpec);
                ((RaltaDor.IceNet.Web.UI.Controls.ObjectDetailsControl)mObjectAttributesControl).CustomizableRowAdded += OnAddCustomizableRaw;
            }


        }

        private void OnAddCustomizableRaw(object sender, RaltaDor.IceNet.Web.UI.Controls.CustomizableAttributeRowEventArgs e)
        {
            // Equality on AttrDefSpec selects only the row of the email attribute given to the
            // constructor.
            if (new AttrDefSpec(e.AttributeDefinition).Equals(mEmialAttrDefSpec))
            {
                // The value cell's parent is expected to be the row, and the value control must
                // implement ITextControl, or the casts throw.
                TableRow theRow = (TableRow)e.ValueCell.Parent;
                EmailValidator theValidator = new EmailValidator((System.Web.UI.ITextControl)mObjectAttributesControl.GetValueControl(theRow));
                // The leading line break places the error message under the input.
                theValidator.ErrorMessage = "<br />" + this.mErrorMessage;
                e.ValueCell.Controls.Add(theValidator);
            }
        }


    }
}
