/*
 * Nests a user factory that derives from CUserImplFactory, adding only the ObjectImpl attribute
 * and a public constructor.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    using RaltaDor.IceNet.Core.Model.Implementation;
    using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
    using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation;

    public static class UserManagementBOFactories
    {
        [ObjectImpl(ObjTypeName="IceNet.UserManagement.User", Interface=typeof(IUser))]
        public class CUserImplFactory_Studio : CUserImplFactory
        {
            /// <summary>
            /// Its body is empty and only chains implicitly to the parameterless base constructor.
            /// </summary>
            public CUserImplFactory_Studio()
            {
            }
        }
    }
}
