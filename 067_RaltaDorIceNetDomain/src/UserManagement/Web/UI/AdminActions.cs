/*
 * Enumerates user-management actions: a read mode and a write mode, then show, edit, administrate
 * and create for parties and for system authorizations. IUserManagmentControl takes these values
 * in its checks.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    public enum AdminActions
    {
        UserManagmentReadMode,
        UserManagmentWriteMode,
        PartyShowDetails,
        PartyEditDetails,
        PartyAdministrate,
        PartyCreate,
        SysAuthShowDetails,
        SysAuthEditDetails,
        SysAuthAdministrate,
        SysAuthCreate
    }
}
