using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation {
	/// <summary>
	/// Factory
	/// </summary>
	[ObjectImpl(ObjTypeName = "IceNet.UserManagement.Party", Interface = typeof(IParty))]
	public class CPartyImplFactory : IObjectImplFactory {
		/// <summary>
		/// Creates application object based on base object implementation module
		/// </summary>
		public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl) {
			// Registered through the attribute for objects of type IceNet.UserManagement.Party.
			return new CPartyImpl(pRepository, pBaseImpl);
		}
	}

}
