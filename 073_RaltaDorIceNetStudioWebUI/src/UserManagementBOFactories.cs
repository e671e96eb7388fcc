/*
 * Studio-side factory for User objects. It inherits the domain user factory unchanged, and its
 * attribute pairs the "IceNet.UserManagement.User" type name with IUser.
 */
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Studio.Web.UI
{
	public static class UserManagementBOFactories
	{
		[ObjectImpl(ObjTypeName = "IceNet.UserManagement.User", Interface = typeof(RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser))]
		public class CUserImplFactory_Studio : RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation.CUserImplFactory
		{
		}
	}
}
