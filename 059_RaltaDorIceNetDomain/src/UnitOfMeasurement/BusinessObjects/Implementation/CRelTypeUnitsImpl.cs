/*
 * Concrete RelTypeUnits business object; all behaviour comes from CRelTypeUnitsImplBase, and the
 * constructor passes its arguments straight through.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation
{
	using RaltaDor.IceNet.Core.Model;
	using RaltaDor.IceNet.Core.Model.Implementation;

	public class CRelTypeUnitsImpl :
	    CRelTypeUnitsImplBase,
	    IRelTypeUnits
	{
	    public CRelTypeUnitsImpl(IRepository pRepository, IObjectImpl pObject):
	        base(pRepository, pObject)
		{ }
	    
	}
}
