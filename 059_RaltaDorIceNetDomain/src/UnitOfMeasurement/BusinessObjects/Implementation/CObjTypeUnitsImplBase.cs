/*
 * Gives an ObjTypeUnits object its common fields and the forward side of the one-to-many
 * ObjTypeHasAttrUnits link to ObjAttrUnit objects. It has no typed attributes, so SetAttributes
 * and GetAttributes only move Id, Name and Description. Each collection operation asks
 * GetRelationships for the current forward links instead of caching them.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation
{
	 using RaltaDor.IceNet.Core.Model;
	 using RaltaDor.IceNet.Domain;
	 using RaltaDor.IceNet.Sdk.Implementation;
	 using RaltaDor.IceNet.Sdk.Utils;
	 using RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects;
	 using RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation;
	
	public abstract class CObjTypeUnitsImplBase : CObjectImplBase, IObjTypeUnitsBase, IObject
	{   
	  #region Constructors
	    public CObjTypeUnitsImplBase(IRepository pRepository, RaltaDor.IceNet.Core.Model.Implementation.IObjectImpl pObject) : base(pRepository, pObject){}
	  #endregion
	    /// <summary>
	    /// Follows the same Id, Name and Description rules as the ObjAttrUnit SetAttributes; the
	    /// empty array sends no typed values to SetAttrValues.
	    /// </summary>
	    public void SetAttributes(ObjTypeUnitsAttributeSet pAttributes)
	    {   
	      if (!string.IsNullOrEmpty(pAttributes.Id))
	        if (pAttributes.Id != this.Id)
	          ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(this.Id, pAttributes.Id);
	      if (!string.IsNullOrEmpty(pAttributes.Name))
	        if (this.Name != pAttributes.Name)
	          this.Name = pAttributes.Name;
	      if (pAttributes.Description != null)
	        if (this.Description != pAttributes.Description)
	          this.Description = pAttributes.Description;
	
	      AttrValue[] attrValues = new AttrValue[0];
	      IAttrDef[] attrDefs = Repository.GetObjTypeByName("IceNet.UnitOfMeasurement.ObjTypeUnits").GetAttrDefs(true);
	
	
	      SetAttrValues(attrValues);
	    }
	
	    /// <summary>
	    /// The result carries only Id, Name and Description, because this type defines no typed
	    /// attributes.
	    /// </summary>
	    public ObjTypeUnitsAttributeSet GetAttributes()
	    { 
	      ObjTypeUnitsAttributeSet result = new ObjTypeUnitsAttributeSet();
	      AttrValue[] attrValues = GetAttrValues();
	      result.Id = this.Id;
	      result.Name = this.Name;
	      result.Description = this.Description;
	
	      return result;
	    }
	
	
	   #region 1:N Associations
	    /// <summary>
	    /// Builds a new array on each read, one ObjAttrUnit per forward link in the order
	    /// GetRelationships returns them, and an empty array when there are none.
	    /// </summary>
	    public IObjAttrUnit[] ObjTypeHasAttrUnits 
	    { 
	      get 
	      { 
	        IRelationship[] relationships = GetRelationships("IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits", RelDirection.Forward);   
	        BusinessObjects.IObjAttrUnit[] result = new BusinessObjects.IObjAttrUnit[relationships.Length];   
	        for (int i = 0; i < relationships.Length; i++)   
	        { 
	          result[i] = relationships[i].ObjectTo.Cast< BusinessObjects.IObjAttrUnit >(); 
	        } 
	        return result; 
	      }   
	    }
	
	    /// <summary>
	    /// Returns the new relationship, with this object as the from side and pItem as the to
	    /// side.
	    /// </summary>
	    public IRelationship AddObjTypeHasAttrUnits(IObjAttrUnit pItem)   
	    {   
	      IRelType relType = Repository.GetRelTypeByName("IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits");   
		  return relType.CreateRelationship(this, pItem, "");   
	    }   
	
	    /// <summary>
	    /// Matches by Id rather than by reference and destroys every match; for example, two links
	    /// to the same item return 2, and no match returns 0.
	    /// </summary>
	    public int RemoveObjTypeHasAttrUnits(IObjAttrUnit pItem)   
	    { 
	      IRelationship[] relationships = GetRelationships("IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits", RelDirection.Forward);   
	      int deletedCount = 0; 
	      foreach (IRelationship relationship in relationships)   
	      {   
	        if (relationship.ObjectTo.Id == pItem.Id)   
	        {   
	          relationship.Destroy();   
	          deletedCount++;   
	        }   
	      }   
	      return deletedCount; 
	    }   
	
	    /// <summary>
	    /// Destroys every forward link; the linked ObjAttrUnit objects themselves are not destroyed
	    /// here.
	    /// </summary>
	    public void ClearObjTypeHasAttrUnits()   
	    {   
	      IRelationship[] relationships = GetRelationships("IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits", RelDirection.Forward);   
	      foreach (IRelationship relationship in relationships)   
	      {   
	        relationship.Destroy();   
	      }   
	    }   
	
	    /// <summary>
	    /// Compares by Id and returns at the first match.
	    /// </summary>
	    public bool ContainsObjTypeHasAttrUnits(IObjAttrUnit pItem)   
	    { 
	      IRelationship[] relationships = GetRelationships("IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits", RelDirection.Forward);   
	      foreach (IRelationship relationship in relationships)   
	      {   
	        if (relationship.ObjectTo.Id == pItem.Id)   
	        {   
	          return true;   
	        }   
	      }   
	      return false; 
	    }   
	  #endregion
	}
}
