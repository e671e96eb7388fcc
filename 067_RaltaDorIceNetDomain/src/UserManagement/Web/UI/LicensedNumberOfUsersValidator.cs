/*
 * Rejects a party save once the licensed user count has been reached, depending on the license
 * type. The constructor fixes the display settings and the error text, then hooks the server-side
 * check. On each validation, Test licenses are checked against the limit, Standard licenses are
 * checked only for active parties, and other license types pass.
 */
using System;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    /// <summary>
    /// Language-sensitive control for validating the licensed number of users.
    /// </summary>
    public class LicensedNumberOfUsersValidator : CustomValidator
    {
        private Controls.PartyDetailsControl mPartyDetailsControl;

        /// <summary>
        /// Initializes the custom validator 
        /// </summary>
        /// <param name="pPartyDetailsControl">The party details control to validate</param>
        public LicensedNumberOfUsersValidator(Controls.PartyDetailsControl pPartyDetailsControl)
        {
            // Client script is off, so the check runs only on the server during postback
            // validation.
            EnableClientScript = false;
            Display = ValidatorDisplay.Dynamic;
            CssClass = "ice_text_error";
            // The licensed number is fixed into the message at construction, so the text does not
            // follow later license changes.
            ErrorMessage = String.Format("License does not allow more than {0} users.", UserManagementUtils.GetLicensedNumberOfUsers(Repository));

            mPartyDetailsControl = pPartyDetailsControl;

            this.ServerValidate += OnCustomValidatingLicensedNumberOfUsers;
        }

        /// <summary>
        /// Called when the CustomValidator validates the related control
        /// </summary>
        private void OnCustomValidatingLicensedNumberOfUsers(object sender, ServerValidateEventArgs e)
        {
            // Valid by default, so license types other than Test and Standard always pass.
            e.IsValid = true;
            if (Repository.LicenseInfo.LicenseType == LicenseType.Test)
            {
                e.IsValid = !UserManagementUtils.IsLicensedNumberOfUsersReached(Repository);
            }
            else if (Repository.LicenseInfo.LicenseType == LicenseType.Standard)
            {
                // An inactive party is accepted under a Standard license even when the limit is
                // reached.
                if (!mPartyDetailsControl.PartyIsInactive)
                    e.IsValid = !UserManagementUtils.IsLicensedNumberOfUsersReached(Repository);
            }
        }

        private IDatabaseRepository Repository
        {
            // Throws InvalidCastException if the running application is not an
            // IceNetHttpApplication.
            get { return ((IceNetHttpApplication)Context.ApplicationInstance).Repository; }
        }

    }

}
