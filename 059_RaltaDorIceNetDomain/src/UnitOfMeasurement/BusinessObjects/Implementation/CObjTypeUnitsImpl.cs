/*
 * Concrete ObjTypeUnits business-object type; all its behaviour comes from CObjTypeUnitsImplBase.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation
{
	 using RaltaDor.IceNet.Core.Model;
	 using RaltaDor.IceNet.Domain;
	 using RaltaDor.IceNet.Sdk.Implementation;
	 using RaltaDor.IceNet.Sdk.Utils;
	 using RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects;
	 using RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation;
	
	public class CObjTypeUnitsImpl : CObjTypeUnitsImplBase, IObjTypeUnits, IObjTypeUnitsBase, IObject
	{   
	  #region Constructors
	    /// <summary>
	    /// Forwards the repository and the underlying object unchanged to the base constructor.
	    /// </summary>
	    public CObjTypeUnitsImpl(IRepository pRepository, RaltaDor.IceNet.Core.Model.Implementation.IObjectImpl pObject) : base (pRepository, pObject)  {}
	  #endregion
	}
	}
