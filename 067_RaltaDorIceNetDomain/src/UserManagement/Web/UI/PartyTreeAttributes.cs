using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Search;
using RaltaDor.IceNet.Core.Authentication;
using RaltaDor.IceNet.Core.Authorization;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Module;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Search;
using RaltaDor.IceNet.Web.Search;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Web.Security;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    /// <summary>
    /// Keys for party tree settings: link target, which node groups to show, whether to check party
    /// ACLs, and an image for each node kind.
    /// </summary>
    public enum PartyTreeAttributes
    {
        LinkUrl,
        LinkTarget,
        PartyId,
        Path,
        AclTreeNodeType,
        ShowPartiesNode,
        ShowInternalParties,
        ShowSystemAuthorizations,
        ShowSystemSysAuths,
        CheckPartiesAcl,
        UserImg,
        UserInactiveImg,
        UsersImg,
        GroupImg,
        GroupsImg,
        RoleImg,
        RolesImg,
        FolderImg,
        SystemAuthorizationImg
    }
}
