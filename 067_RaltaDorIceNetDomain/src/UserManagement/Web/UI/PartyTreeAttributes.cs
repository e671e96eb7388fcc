/*
 * Enumerates keys for a party tree: link URL and target, a node's party id, path and
 * AclTreeNodeType, the Show entries for parties, internal parties and system authorizations,
 * CheckPartiesAcl, and images for each kind of node.
 */
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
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
