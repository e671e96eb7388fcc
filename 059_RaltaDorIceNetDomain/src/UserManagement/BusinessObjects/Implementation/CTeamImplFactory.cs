/*
 * Creates a CTeamImpl around a base object implementation. The ObjectImpl attribute binds this
 * factory to the IceNet.UserManagement.Team type and the ITeam interface.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation {
	/// <summary>
	/// Factory
	/// </summary>
	[ObjectImpl(ObjTypeName = "IceNet.UserManagement.Team", Interface = typeof(ITeam))]
	public class CTeamImplFactory : IObjectImplFactory {
		public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl) {
			return new CTeamImpl(pRepository, pBaseImpl);
		}
	}

}
