using System;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    /// <summary>
    /// Provides static methods to support authorization checks in user management user interface classes
    /// </summary>
    public class CheckAuthUtils
    {
        /// <summary>
        /// Checks authorizations
        /// </summary>
        /// <param name="pControl">The control that triggered the check</param>
        /// <param name="action">Describes the administrative action taking place</param>
        /// <param name="relatedId">Identifies the related object to check (the meaning depends on parameter action)</param>
        public static void CheckAuth(IUserManagmentControl pControl, AdminActions action, string relatedId)
        {
        	// The cast requires every IUserManagmentControl passed here to also be an
        	// IceNetWebControl; otherwise it throws InvalidCastException.
        	var control = (IceNetWebControl) pControl;

            // Levels used below: 10 to read, 30 to write, 50 to administrate. Every action except
            // SysAuthCreate first checks the control's own RequiredSysAuth and then, where a
            // related id is given, the item itself. An action not listed performs no check at all.
            switch (action)
            {
                case AdminActions.UserManagmentReadMode:
                    CheckAuth(control, pControl.RequiredSysAuth, 10);
                    break;
                case AdminActions.UserManagmentWriteMode:
                    CheckAuth(control, pControl.RequiredSysAuth, 30);
                    break;
                case AdminActions.PartyShowDetails:
                    CheckAuth(control, pControl.RequiredSysAuth, 10);
                    CheckAuth(control, AuthorizedItemType.Party, relatedId, 10);
                    break;
                case AdminActions.PartyEditDetails:
                    CheckAuth(control, pControl.RequiredSysAuth, 30);
                    CheckAuth(control, AuthorizedItemType.Party, relatedId, 30);
                    break;
                case AdminActions.PartyAdministrate:
                    CheckAuth(control, pControl.RequiredSysAuth, 30);
                    // Administrating a party needs only write level on the control's function but
                    // admin level (50) on the party itself.
                    CheckAuth(control, AuthorizedItemType.Party, relatedId, 50);
                    break;
                case AdminActions.PartyCreate:
                    // Creation has no existing item to check, so only the control-level write
                    // check applies.
                    CheckAuth(control, pControl.RequiredSysAuth, 30);
                    // for create new party, no special authorization is required
                    break;
                case AdminActions.SysAuthShowDetails:
                    CheckAuth(control, pControl.RequiredSysAuth, 10);
                    CheckAuth(control, AuthorizedItemType.Profile, relatedId, 10);
                    break;
                case AdminActions.SysAuthEditDetails:
                    CheckAuth(control, pControl.RequiredSysAuth, 30);
                    CheckAuth(control, AuthorizedItemType.Profile, relatedId, 30);
                    break;
                case AdminActions.SysAuthAdministrate:
                    CheckAuth(control, pControl.RequiredSysAuth, 30);
                    CheckAuth(control, AuthorizedItemType.Profile, relatedId, 50);
                    break;
                case AdminActions.SysAuthCreate:
                    // for create new sysauth, the "System.All" function is required
                    CheckAuth(control, "System.All", 50);
                    break;
            }//switch
        }
        
        /// <summary>
        /// An auth-check method for inheriting classes gets called by inheriting classes to
        /// implement authorization checks for the database.
        /// </summary>
        /// <param name="pControl">Instance of the inheriting class that calls this method</param>
        /// <param name="itemType">Type-code for the rights subject being checked (System, Party)</param>
        /// <param name="itemId">Key for the row in the given table</param>
        /// <param name="authLevelReqd">Required auth level (READ, WRITE, ADMIN)</param>
        public static void CheckAuth(IceNetWebControl pControl, AuthorizedItemType itemType, string itemId, int authLevelReqd)
        {
            // Whether a failed check throws or redirects is decided by the control; these helpers
            // only forward the call.
            pControl.CheckAuthorization(itemType, itemId, authLevelReqd);
        }

        /// <summary>
        /// An auth-check method for inheriting classes gets called by inheriting classes to
        /// implement authorization checks for the sysauth table.
        /// </summary>
        /// <param name="pControl">Instance of the inheriting class that calls this method</param>
        /// <param name="functionName">Name of the system function, e.g. System.Administration.Xyz</param>
        /// <param name="authLevelReqd">Required auth level (READ, WRITE, ADMIN)</param>
        public static void CheckAuth(IceNetWebControl pControl, string functionName, int authLevelReqd)
        {
            pControl.CheckAuthorization(functionName, authLevelReqd);
        }

        /// <summary>
        /// An auth-check method for inheriting classes gets called by inheriting classes to
        /// implement authorization checks for the database.
        /// </summary>
        /// <param name="pControl">Instance of the inheriting class that calls this method</param>
        /// <param name="itemType">Type-code for the rights subject being checked (System, Party)</param>
        /// <param name="itemId">Key for the row in the given table</param>
        /// <param name="authLevelReqd">Required auth level (READ, WRITE, ADMIN)</param>
        public static bool HasAuth(IceNetWebControl pControl, AuthorizedItemType itemType, string itemId, int authLevelReqd)
        {
        	// Unlike CheckAuth, the HasAuth overloads return the result instead of enforcing it.
        	return pControl.HasAuthorization(itemType, itemId, authLevelReqd);
        }

        /// <summary>
        /// An auth-check method for inheriting classes gets called by inheriting classes to
        /// implement authorization checks for the sysauth table.
        /// </summary>
        /// <param name="pControl">Instance of the inheriting class that calls this method</param>
        /// <param name="functionName">Name of the system function, e.g. System.Administration.Xyz</param>
        /// <param name="authLevelReqd">Required auth level (READ, WRITE, ADMIN)</param>
        public static bool HasAuth(IceNetWebControl pControl, string functionName, int authLevelReqd)
        {
        	return pControl.HasAuthorization(functionName, authLevelReqd);
        }
    }
}
