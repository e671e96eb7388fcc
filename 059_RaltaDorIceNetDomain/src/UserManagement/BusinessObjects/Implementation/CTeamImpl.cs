/*
 * Concrete team business object that adds no behaviour to CTeamImplBase and exposes it through
 * ITeam.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation
{
	public class CTeamImpl : CTeamImplBase, ITeam
	{
		public CTeamImpl(IRepository pRepository, IObjectImpl pObject) :
			base(pRepository, pObject)
		{
			// empty
		}
	}
}
