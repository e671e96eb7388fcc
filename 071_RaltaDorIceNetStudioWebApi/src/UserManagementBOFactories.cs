using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  ///   Container class for factory classes for business objects belonging to
  ///   package 'UserManagement'.
  /// </summary>
  public static class UserManagementBOFactories
  {
    /// <summary>
    /// Factory for implementation objects of business object type 'IceNet.UserManagement.User'.
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.UserManagement.User", Interface = typeof(IUser))]
    public class CUserImplFactory_Studio : CUserImplFactory
    {
    }
  }
}
