/*
 * Defines the authorization contract for user-management controls. HasAuth answers with a bool and
 * CheckAuth returns nothing; both take an AdminActions value and one related id. CustomCheckAuth
 * lets handlers take part.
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
    public interface IUserManagmentControl
    {
        void CheckAuth(AdminActions action, string relatedId);
        bool HasAuth(AdminActions action, string relatedId);
        string RequiredSysAuth { get; set; }

        event CheckAuthEventEventHandler CustomCheckAuth;
    }
}
