/*
 * Concrete Unit business object; all attribute access comes from CUnitImplBase, and the
 * constructor passes its arguments straight through.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation
{
	using RaltaDor.IceNet.Core.Model;
	using RaltaDor.IceNet.Core.Model.Implementation;

	public class CUnitImpl :
	    CUnitImplBase,
	    IUnit
	{
	    public CUnitImpl(IRepository pRepository, IObjectImpl pObject):
	        base(pRepository, pObject)
		{ }
	    
	}
}
