/*
 * Concrete ObjAttrUnit business-object type; it adds nothing, so all attribute and relationship
 * behaviour comes from CObjAttrUnitImplBase.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation
{
	 using RaltaDor.IceNet.Core.Model;
	 using RaltaDor.IceNet.Domain;
	 using RaltaDor.IceNet.Sdk.Implementation;
	 using RaltaDor.IceNet.Sdk.Utils;
	 using RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects;
	 using RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation;
	
	public class CObjAttrUnitImpl : CObjAttrUnitImplBase, IObjAttrUnit, IObjAttrUnitBase, IObject
	{   
	  #region Constructors
	    /// <summary>
	    /// Passes the repository and the underlying object straight to the base constructor; no
	    /// other state is set up here.
	    /// </summary>
	    public CObjAttrUnitImpl(IRepository pRepository, RaltaDor.IceNet.Core.Model.Implementation.IObjectImpl pObject) : base (pRepository, pObject)  {}
	  #endregion
	}
	}
