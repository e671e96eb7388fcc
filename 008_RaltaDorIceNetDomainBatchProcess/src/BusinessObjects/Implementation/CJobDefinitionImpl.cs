/*
 * Exposes the three JobDefinition attributes of a repository object, JobPriority, ApplicationData
 * and SerializedData, as typed properties, and copies them to and from a
 * JobDefinitionAttributeSet. Every accessor reads or writes through the base class's attribute
 * methods, by the object type name IceNet.BatchProcessing.JobDefinition plus the attribute name.
 * SetAttributes checks the Id and updates Name and Description. It then resolves the three
 * attribute definitions from the repository model and writes all three in one SetAttrValues call.
 * GetAttributes reads them back from one GetAttrValues call. CJobDefinitionImplFactory builds the
 * concrete CJobDefinitionImpl for objects of this type.
 */
using System;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects.Implementation
{
  /// <summary>
  /// All attribute logic lives here; CJobDefinitionImpl only adds the IJobDefinition interface on
  /// top.
  /// </summary>
  public abstract class CJobDefinitionImplBase : CObjectImplBase, IJobDefinitionBase
  {
    //
    // CJobDefinitionImplBase construction
    //
    public CJobDefinitionImplBase(IRepository pRepository, IObjectImpl pObject)
      : base(pRepository, pObject)
    {
    }

    //
    // IJobDefinitionBase members
    //
    public Int64 JobPriority
    {
      // The result of TryGetAttrValue is dropped, so for an unassigned priority the getter returns
      // whatever the out value holds. Use IsJobPriorityAssigned or TryGetJobPriority to tell an
      // unset priority from a stored one.
      get { Int64 nValue; this.TryGetAttrValue("IceNet.BatchProcessing.JobDefinition", "JobPriority", out nValue); return nValue; }
      set { this.SetAttrValue("IceNet.BatchProcessing.JobDefinition", "JobPriority", value); }
    }

    public Boolean TryGetJobPriority(out Int64 value)
    {
      return this.TryGetAttrValue("IceNet.BatchProcessing.JobDefinition", "JobPriority", out value);
    }

    /// <summary>
    /// Gets a flag indicating if the attribute JobPriority is set.
    /// </summary>
    /// <value><c>true</c> if the attribute JobPriority is assigned; <c>false</c> otherwise.</value>
    public Boolean IsJobPriorityAssigned
    {
      get { Int64 nValue; return this.TryGetAttrValue("IceNet.BatchProcessing.JobDefinition", "JobPriority", out nValue); }
    }

    public String ApplicationData
    {
      // As with JobPriority, the getter cannot show whether a value was stored;
      // IsApplicationDataAssigned or TryGetApplicationData can.
      get { String sValue; this.TryGetAttrValue("IceNet.BatchProcessing.JobDefinition", "ApplicationData", out sValue); return sValue; }
      set { this.SetAttrValue("IceNet.BatchProcessing.JobDefinition", "ApplicationData", value); }
    }

    public Boolean TryGetApplicationData(out String value)
    {
      return this.TryGetAttrValue("IceNet.BatchProcessing.JobDefinition", "ApplicationData", out value);
    }

    /// <summary>
    /// Gets a flag indicating if the attribute ApplicationData is set.
    /// </summary>
    /// <value><c>true</c> if the attribute ApplicationData is assigned; <c>false</c> otherwise.</value>
    public Boolean IsApplicationDataAssigned
    {
      get { String sValue; return this.TryGetAttrValue("IceNet.BatchProcessing.JobDefinition", "ApplicationData", out sValue); }
    }

    public String SerializedData
    {
      get { String sValue; this.TryGetAttrValue("IceNet.BatchProcessing.JobDefinition", "SerializedData", out sValue); return sValue; }
      set { this.SetAttrValue("IceNet.BatchProcessing.JobDefinition", "SerializedData", value); }
    }

    public Boolean TryGetSerializedData(out String value)
    {
      return this.TryGetAttrValue("IceNet.BatchProcessing.JobDefinition", "SerializedData", out value);
    }

    /// <summary>
    /// Gets a flag indicating if the attribute SerializedData is set.
    /// </summary>
    /// <value><c>true</c> if the attribute SerializedData is assigned; <c>false</c> otherwise.</value>
    public Boolean IsSerializedDataAssigned
    {
      get { String sValue; return this.TryGetAttrValue("IceNet.BatchProcessing.JobDefinition", "SerializedData", out sValue); }
    }

    //
    // atrribute methods
    //
    #region attribute methods
    public void SetAttributes(JobDefinitionAttributeSet pAttributes)
    {
      // A null or empty Id in the set skips this check, so a set built without an Id can still be
      // applied. A different non-empty Id throws before anything is changed.
      if (!String.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != this.Id)
        ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(this.Id, pAttributes.Id);

      // An empty Name leaves the name unchanged, so it cannot be cleared here. Description is
      // skipped only when null, so an empty string does clear it.
      if (!String.IsNullOrEmpty(pAttributes.Name) && this.Name != pAttributes.Name)
        this.Name = pAttributes.Name;

      if (pAttributes.Description != null && this.Description != pAttributes.Description)
        this.Description = pAttributes.Description;

      // There is one slot per attribute in a fixed order: 0 JobPriority, 1 ApplicationData, 2
      // SerializedData.
      AttrValue[] Attrs = new AttrValue[3];
      IAttrDef[] aDefs = this.Repository.GetObjTypeByName("IceNet.BatchProcessing.JobDefinition").GetAttrDefs(true);
      foreach (IAttrDef pDef in aDefs)
      {
        // Both the owning type name and the attribute name are compared, so an attribute with the
        // same name defined on another type in the list is not picked.
        if (pDef.ObjType.Name == "IceNet.BatchProcessing.JobDefinition" && pDef.Name == "JobPriority")
        {
          Attrs[0].AttrDef = pDef;
          Attrs[0].Value = pAttributes.JobPriority;
          Attrs[0].IsValueAssigned = pAttributes.IsJobPriorityAssigned;
        }
        else if (pDef.ObjType.Name == "IceNet.BatchProcessing.JobDefinition" && pDef.Name == "ApplicationData")
        {
          Attrs[1].AttrDef = pDef;
          Attrs[1].Value = pAttributes.ApplicationData;
          Attrs[1].IsValueAssigned = pAttributes.IsApplicationDataAssigned;
        }
        else if (pDef.ObjType.Name == "IceNet.BatchProcessing.JobDefinition" && pDef.Name == "SerializedData")
        {
          Attrs[2].AttrDef = pDef;
          Attrs[2].Value = pAttributes.SerializedData;
          Attrs[2].IsValueAssigned = pAttributes.IsSerializedDataAssigned;
        }
      }

      // A definition missing from the repository model leaves its slot's AttrDef null and throws
      // here. This happens before SetAttrValues, so no attribute is written when the model lacks
      // one.
      if (Attrs[0].AttrDef == null)
        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchProcessing.JobDefinition", "JobPriority");
      if (Attrs[1].AttrDef == null)
        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchProcessing.JobDefinition", "ApplicationData");
      if (Attrs[2].AttrDef == null)
        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchProcessing.JobDefinition", "SerializedData");
      // All three values are written in one call, each with its assigned flag taken from the set.
      this.SetAttrValues(Attrs);
    }

    public JobDefinitionAttributeSet GetAttributes()
    {
      JobDefinitionAttributeSet pAttrs = new JobDefinitionAttributeSet();
      // Values are matched by type and attribute name, not by position, so their order does not
      // matter. Attributes with other names are skipped, and any attribute not found leaves its
      // fields and flag in the set at their defaults.
      AttrValue[] Attrs = this.GetAttrValues();

      pAttrs.Id = this.Id;
      pAttrs.Name = this.Name;
      pAttrs.Description = this.Description;

      for (Int32 i = 0; i < Attrs.Length; i++)
      {
        if (Attrs[i].AttrDef.ObjType.Name == "IceNet.BatchProcessing.JobDefinition" && Attrs[i].AttrDef.Name == "JobPriority")
        {
          // This is an unboxing cast, so the stored value has to be held as an Int64.
          pAttrs.JobPriority = (Int64)Attrs[i].Value;
          pAttrs.IsJobPriorityAssigned = Attrs[i].IsValueAssigned;
        }
        else if (Attrs[i].AttrDef.ObjType.Name == "IceNet.BatchProcessing.JobDefinition" && Attrs[i].AttrDef.Name == "ApplicationData")
        {
          pAttrs.ApplicationData = (String)Attrs[i].Value;
          pAttrs.IsApplicationDataAssigned = Attrs[i].IsValueAssigned;
        }
        else if (Attrs[i].AttrDef.ObjType.Name == "IceNet.BatchProcessing.JobDefinition" && Attrs[i].AttrDef.Name == "SerializedData")
        {
          pAttrs.SerializedData = (String)Attrs[i].Value;
          pAttrs.IsSerializedDataAssigned = Attrs[i].IsValueAssigned;
        }
      }

      return pAttrs;
    }
    #endregion
  }

  /// <summary>
  /// Class definition for IceNet.BatchProcessing.JobDefinition objects.
  /// </summary>
  public class CJobDefinitionImpl : CJobDefinitionImplBase, IJobDefinition
  {
    //
    // CJobDefinitionImpl construction
    //
    public CJobDefinitionImpl(IRepository pRepository, IObjectImpl pObject)
      : base(pRepository, pObject)
    {
    }
  }

  /// <summary>
  /// Factory class for IceNet.BatchProcessing.JobDefinition objects.
  /// </summary>
  [ObjectImpl(ObjTypeName = "IceNet.BatchProcessing.JobDefinition", Interface = typeof(IJobDefinition))]
  public class CJobDefinitionImplFactory : IObjectImplFactory
  {
    /// <summary>
    /// Instantiates a specific runtime type for <paramref name="pBaseImpl"/> object.
    /// </summary>
    /// <param name="pRepository"></param>
    /// <param name="pBaseImpl">Base implementation.</param>
    /// <returns>The specific runtime type.</returns>
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
    {
      // Each call wraps the given base implementation in a new CJobDefinitionImpl. The ObjectImpl
      // attribute ties this factory to the JobDefinition type name and IJobDefinition.
      return new CJobDefinitionImpl(pRepository, pBaseImpl);
    }
  }
}
