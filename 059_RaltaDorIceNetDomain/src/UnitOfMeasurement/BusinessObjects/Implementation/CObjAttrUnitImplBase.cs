/*
 * Exposes the three string attributes ApplicationUnit, DeclTypeName and Format of an ObjAttrUnit
 * object, plus its reverse link to an owning ObjTypeUnits. All of this sits on top of the generic
 * attribute and relationship store of CObjectImplBase. Every accessor goes through
 * TryGetAttrValue, SetAttrValue, GetRelationships or the repository, keyed by type name and by
 * attribute or relationship type name, so this class keeps no fields. SetAttributes and
 * GetAttributes move all attributes at once through an ObjAttrUnitAttributeSet. The reverse
 * association allows at most one ObjTypeHasAttrUnits link per object.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation
{
	 using System;
	 using RaltaDor.IceNet.Core.Model;
	 using RaltaDor.IceNet.Domain;
	 using RaltaDor.IceNet.Sdk.Implementation;
	 using RaltaDor.IceNet.Sdk.Utils;
	 using RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects;
	 using RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation;
	
	public abstract class CObjAttrUnitImplBase : CObjectImplBase, IObjAttrUnitBase, IObject
	{   
	  #region Constructors
	    public CObjAttrUnitImplBase(IRepository pRepository, RaltaDor.IceNet.Core.Model.Implementation.IObjectImpl pObject) : base(pRepository, pObject){}
	  #endregion
	   #region Attributes
	
	    /// <summary>
	    /// The getter ignores whether TryGetAttrValue found a value and returns whatever went into
	    /// the out variable; use TryGetApplicationUnit or IsApplicationUnitAssigned to tell an
	    /// unassigned attribute apart.
	    /// </summary>
	    public string ApplicationUnit
	    {
	        get
	        {
	          string value;
	          TryGetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "ApplicationUnit", out value);
	          return value;
	        }
	        set
	        {
		      SetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "ApplicationUnit", value);
	        }
	    }
	    public bool TryGetApplicationUnit(out string value)
	    {
	      return TryGetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "ApplicationUnit", out value);
	    }
	    /// <summary>
	    /// Reports whether the store holds a value; setting it changes the stored value itself, not
	    /// a separate flag.
	    /// </summary>
	    public bool IsApplicationUnitAssigned
	    {
	      get
	      {
	        string value;
	        return this.TryGetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "ApplicationUnit", out value);
	      }
	      set
	      {
	        // true makes sure some value exists, while false writes null to the attribute whatever
	        // it held before.
	        if (value)
	        {
	          // The type's default string is written only when nothing is assigned, so setting
	          // true on an assigned attribute keeps its current value.
	          if (!this.IsApplicationUnitAssigned)
	            SetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "ApplicationUnit", ModelUtils.GetDefaultValue(AttrValueType.String));
	        }
	        else
	          SetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "ApplicationUnit", null);
	      }
	    }
	
	    /// <summary>
	    /// Same get, try-get and assigned pattern as ApplicationUnit, keyed by DeclTypeName.
	    /// </summary>
	    public string DeclTypeName
	    {
	        get
	        {
	          string value;
	          TryGetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "DeclTypeName", out value);
	          return value;
	        }
	        set
	        {
		      SetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "DeclTypeName", value);
	        }
	    }
	    public bool TryGetDeclTypeName(out string value)
	    {
	      return TryGetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "DeclTypeName", out value);
	    }
	    public bool IsDeclTypeNameAssigned
	    {
	      get
	      {
	        string value;
	        return this.TryGetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "DeclTypeName", out value);
	      }
	      set
	      {
	        if (value)
	        {
	          if (!this.IsDeclTypeNameAssigned)
	            SetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "DeclTypeName", ModelUtils.GetDefaultValue(AttrValueType.String));
	        }
	        else
	          SetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "DeclTypeName", null);
	      }
	    }
	
	    /// <summary>
	    /// Same pattern again, keyed by Format.
	    /// </summary>
	    public string Format
	    {
	        get
	        {
	          string value;
	          TryGetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "Format", out value);
	          return value;
	        }
	        set
	        {
		      SetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "Format", value);
	        }
	    }
	    public bool TryGetFormat(out string value)
	    {
	      return TryGetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "Format", out value);
	    }
	    public bool IsFormatAssigned
	    {
	      get
	      {
	        string value;
	        return this.TryGetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "Format", out value);
	      }
	      set
	      {
	        if (value)
	        {
	          if (!this.IsFormatAssigned)
	            SetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "Format", ModelUtils.GetDefaultValue(AttrValueType.String));
	        }
	        else
	          SetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit", "Format", null);
	      }
	    }
	    /// <summary>
	    /// Applies a whole attribute set in one call: the Id check and common fields first, then
	    /// the three typed attributes as one batch for SetAttrValues.
	    /// </summary>
	    public void SetAttributes(ObjAttrUnitAttributeSet pAttributes)
	    {   
	      // A null or empty Id skips the check; a non-empty Id that differs from this object's Id
	      // goes to the mismatch helper before anything is changed.
	      if (!string.IsNullOrEmpty(pAttributes.Id))
	        if (pAttributes.Id != this.Id)
	          ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(this.Id, pAttributes.Id);
	      // An empty Name leaves the current name untouched, so this method cannot clear the name.
	      if (!string.IsNullOrEmpty(pAttributes.Name))
	        if (this.Name != pAttributes.Name)
	          this.Name = pAttributes.Name;
	      // Unlike Name, only null is skipped here: an empty Description replaces the current one.
	      if (pAttributes.Description != null)
	        if (this.Description != pAttributes.Description)
	          this.Description = pAttributes.Description;
	
	      // Slots are fixed by position: 0 ApplicationUnit, 1 DeclTypeName, 2 Format. Each slot
	      // carries the value and the assigned flag from the set, so an unassigned attribute is
	      // still part of the batch.
	      AttrValue[] attrValues = new AttrValue[3];
	      IAttrDef[] attrDefs = Repository.GetObjTypeByName("IceNet.UnitOfMeasurement.ObjAttrUnit").GetAttrDefs(true);
	      foreach (IAttrDef def in attrDefs)
	      {
	        // A definition must match both the owning type name and the attribute name;
	        // definitions with a different type name or another name are left out of the batch.
	        if(def.ObjType.Name == "IceNet.UnitOfMeasurement.ObjAttrUnit" && def.Name == "ApplicationUnit")
	        {
	          attrValues[0].AttrDef = def;
	          attrValues[0].Value = pAttributes.ApplicationUnit;
	          attrValues[0].IsValueAssigned = pAttributes.IsApplicationUnitAssigned;
	        }
	        else if(def.ObjType.Name == "IceNet.UnitOfMeasurement.ObjAttrUnit" && def.Name == "DeclTypeName")
	        {
	          attrValues[1].AttrDef = def;
	          attrValues[1].Value = pAttributes.DeclTypeName;
	          attrValues[1].IsValueAssigned = pAttributes.IsDeclTypeNameAssigned;
	        }
	        else if(def.ObjType.Name == "IceNet.UnitOfMeasurement.ObjAttrUnit" && def.Name == "Format")
	        {
	          attrValues[2].AttrDef = def;
	          attrValues[2].Value = pAttributes.Format;
	          attrValues[2].IsValueAssigned = pAttributes.IsFormatAssigned;
	        }
	      }
	      // Only the first missing definition in slot order is reported; for example, if both
	      // DeclTypeName and Format are absent, the helper is called with DeclTypeName.
	      if(attrValues[0].AttrDef == null)
	        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasurement.ObjAttrUnit","ApplicationUnit");
	      else if(attrValues[1].AttrDef == null)
	        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasurement.ObjAttrUnit","DeclTypeName");
	      else if(attrValues[2].AttrDef == null)
	        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasurement.ObjAttrUnit","Format");
	
	      SetAttrValues(attrValues);
	    }
	
	    /// <summary>
	    /// Fills Id, Name and Description, then any attribute values the store returns; an
	    /// attribute absent from GetAttrValues keeps the set's default value and flag.
	    /// </summary>
	    public ObjAttrUnitAttributeSet GetAttributes()
	    { 
	      ObjAttrUnitAttributeSet result = new ObjAttrUnitAttributeSet();
	      AttrValue[] attrValues = GetAttrValues();
	      result.Id = this.Id;
	      result.Name = this.Name;
	      result.Description = this.Description;
	      // Values for other definitions are ignored; the string cast accepts null but throws if a
	      // matched value is some other type.
	      for (int i = 0; i < attrValues.Length; i++) 
	      {
	        if(attrValues[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasurement.ObjAttrUnit" && attrValues[i].AttrDef.Name == "ApplicationUnit")
	        {
	          result.ApplicationUnit = (string)attrValues[i].Value;
	          result.IsApplicationUnitAssigned = attrValues[i].IsValueAssigned;
	        }
	        else if(attrValues[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasurement.ObjAttrUnit" && attrValues[i].AttrDef.Name == "DeclTypeName")
	        {
	          result.DeclTypeName = (string)attrValues[i].Value;
	          result.IsDeclTypeNameAssigned = attrValues[i].IsValueAssigned;
	        }
	        else if(attrValues[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasurement.ObjAttrUnit" && attrValues[i].AttrDef.Name == "Format")
	        {
	          result.Format = (string)attrValues[i].Value;
	          result.IsFormatAssigned = attrValues[i].IsValueAssigned;
	        }
	      }
	      return result;
	    }
	  #endregion
	
	
	   #region Reversed Associations
	    /// <summary>
	    /// Follows ObjTypeHasAttrUnits in reverse to the owning ObjTypeUnits: no link gives null,
	    /// exactly one gives its ObjectFrom, and more than one goes to the cardinality helper.
	    /// </summary>
	    public IObjTypeUnits ObjTypeHasAttrUnitsReverse   
	    {   
	      get   
	      {   
	        IObjTypeUnits result = null;   
	        IRelationship[] relationships = GetRelationships("IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits", RelDirection.Reverse);   
	        if (relationships.Length == 1)   
	          result = relationships[0].ObjectFrom.Cast<IObjTypeUnits>();   
	        else if (relationships.Length > 1)   
	          ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(this.Id, this.ObjType.Name, "IceNet.UnitOfMeasurement.ObjTypeUnits", "IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits", RelDirection.Reverse);   
	        return result;   
	      }   
	      // Replacing the owner destroys the single existing link first and then links the new
	      // owner; assigning null only removes the link.
	      set   
	      {   
	        IRelType relType = Repository.GetRelTypeByName("IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits");
	        IRelationship[] relationships = GetRelationships("IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits", RelDirection.Reverse);   
	        if (relationships.Length == 1)   
	        {   
	          relationships[0].Destroy();   
	        }   
	        else if (relationships.Length > 1)   
	        {   
	          // With more than one existing link, the cardinality helper is called before any link
	          // is destroyed or created.
	          ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(this.Id, this.ObjType.Name, "IceNet.UnitOfMeasurement.ObjTypeUnits", "IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits", RelDirection.Reverse);   
	        }   
	        if (value != null)   
	        {   
	          // The owner is the from side and this object the to side, which is the forward
	          // direction that ObjTypeUnits.ObjTypeHasAttrUnits reads.
	          relType.CreateRelationship(value, this, "");   
	        } 
	      }   
	    }   
	  #endregion
	}
}
