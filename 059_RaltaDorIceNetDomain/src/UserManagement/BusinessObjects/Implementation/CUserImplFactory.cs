#nullable enable

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

/// <summary>
/// Factory for objects of class User 
/// </summary>
namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation
{
    /// <summary>
    /// Binds this factory to object type "IceNet.UserManagement.User". That name must match the one
    /// CUserImplBase uses for attribute lookups.
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.UserManagement.User", Interface = typeof(IUser))]
    public class CUserImplFactory : IObjectImplFactory
    {
		/// <summary>
		/// Creates an User object based on composite implementation.
		/// </summary>
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            return new CUserImpl(pRepository, pBaseImpl);
        }
    }
}
