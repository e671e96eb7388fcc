/*
 * Concrete user-management config object. It adds no members of its own and only forwards the
 * repository and object implementation to CUserManagementConfigImplBase.
 */
#nullable enable

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Sdk.Utils;

using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation
{
    /// <summary>
    /// Lists IUserManagementConfig alongside the base interfaces, so instances can be handed out as
    /// that interface.
    /// </summary>
    public class CUserManagementConfigImpl : CUserManagementConfigImplBase, IUserManagementConfig, IUserManagementConfigBase, IObject
    {
        // Constructor
        public CUserManagementConfigImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
        {
        }
    }
}
