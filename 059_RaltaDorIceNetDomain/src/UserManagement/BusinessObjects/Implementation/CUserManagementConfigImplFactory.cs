/*
 * Builds CUserManagementConfigImpl objects for the object type named in the ObjectImpl attribute,
 * passing the given repository and base implementation to the constructor.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation
{
  /// <summary>
  /// Фабрика для объектов-имплементаций <see cref="IUserManagementConfig"/> (<see cref="CUserManagementConfigImpl"/>).
  /// </summary>
  [ObjectImpl(ObjTypeName = "IceNet.UserManagement.UserManagementConfig", Interface = typeof(IUserManagementConfig))]
  public class CUserManagementConfigImplFactory: IObjectImplFactory
  {
    /// <summary>
    /// The factory holds no state, so each call returns a new instance.
    /// </summary>
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
    { 
      return new CUserManagementConfigImpl(pRepository, pBaseImpl);
    }
  }
}
