using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;
using RaltaDor.IceNet.Domain.Lifecycle.Extensibility;
using RaltaDor.IceNet.Sdk.Implementation;
using System;


/// <summary>
/// Represents a requirement for a transition implemented by a program executed through IExecutable interface.
/// </summary>
public abstract class CTransitionProgramRequirementImplBase : CObjectImplBase, ITransitionProgramRequirementBase
{
    #region define members

    /// <summary>
    /// Program Name
    /// </summary>
    public String ProgramName
    {
        get
        {
            // The success flag is dropped here. Use IsProgramNameAssigned or TryGetProgramName to
            // tell an unassigned name apart.
            TryGetAttrValue("IceNet.Lifecycle.TransitionProgramRequirement", "ProgramName", out String result);
            return result;
        }

        set
        {
            SetAttrValue("IceNet.Lifecycle.TransitionProgramRequirement", "ProgramName", value);
        }
    }

    /// <summary>
    /// If RepositoryConfig.AllowPreloadAttributeValues is enabled, it tries to return reference to cached values. Otherwise, it tries to query for current attribute value.
    /// </summary>
    public Boolean TryGetProgramName(out String value)
    {
        return TryGetAttrValue("IceNet.Lifecycle.TransitionProgramRequirement", "ProgramName", out value);
    }

    /// <summary>
    /// Indicates whether Program Name is assigned.
    /// Set to false to clear value of Program Name to NULL.
    /// </summary>
    public Boolean IsProgramNameAssigned
    {
        get { return TryGetAttrValue("IceNet.Lifecycle.TransitionProgramRequirement", "ProgramName", out String result); }
        set
        {
            if (value == true)
            {
                // Setting true keeps an existing value; the string type's default is stored only
                // when nothing is assigned yet.
                if (!IsProgramNameAssigned)
                {
                    SetAttrValue("IceNet.Lifecycle.TransitionProgramRequirement", "ProgramName", ModelUtils.GetDefaultValue(AttrValueType.String));
                }
            }
            else
            {
                // Setting false stores null, clearing ProgramName.
                SetAttrValue("IceNet.Lifecycle.TransitionProgramRequirement", "ProgramName", null);
            }
        }
    }

    /// <summary>
    /// Creates implementation for given repository and implementation base on <see cref="CObjectImplBase"/>.
    /// </summary>
    /// <param name="pRepository">Repository context</param>
    /// <param name="pObject">Implementation base</param>
    public CTransitionProgramRequirementImplBase(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject) { }

    /// <summary>
    /// Sets the attributes for a <see cref="CTransitionProgramRequirementImplBase"/> based on the specified attribute set.
    /// </summary>
    /// <param name="pAttributes">
    /// <see cref="TransitionProgramRequirementAttributeSet"/> that contains attribute values to apply to the current instance. This set typically includes properties such as Name, Description, and other metadata attributes.
    /// </param>
    public void SetAttributes(TransitionProgramRequirementAttributeSet pAttributes)
    {
        // An Id in the set must match this object; a null or empty Id skips the check.
        if (!String.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != base.Id)
        {
            ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
        }

        // Update value of Name property if supplied and current value of Name is different.
        if (!String.IsNullOrEmpty(pAttributes.Name) && base.Name != pAttributes.Name)
        {
            base.Name = pAttributes.Name;
        }

        // Update value of Description property if supplied and current value of Description is different.
        if (pAttributes.Description != null && base.Description != pAttributes.Description)
        {
            base.Description = pAttributes.Description;
        }

        // One slot per own attribute; index 0 holds ProgramName.
        var attrs = new AttrValue[] {
            new AttrValue(),
        };

        // Sequence is necessary for GetAttrValue(AttrDef), indexing
        var attrdef = Repository.GetObjTypeByName("IceNet.Lifecycle.TransitionProgramRequirement").GetAttrDefs(true);

        foreach (var definition in attrdef)
        {
            // The definition list can hold definitions owned by other object types, so both the
            // owning type and the name are matched.
            if (definition.ObjType.Name == "IceNet.Lifecycle.TransitionProgramRequirement")
            {
                if (definition.Name == "ProgramName")
                {
                    attrs[0].AttrDef = definition;
                    attrs[0].Value = pAttributes.ProgramName;
                    // The assigned flag is copied as given, so the caller decides whether
                    // ProgramName is set or cleared.
                    attrs[0].IsValueAssigned = pAttributes.IsProgramNameAssigned;
                }
            }
        }

        // Raised when the model has no ProgramName definition. Name and Description have already
        // been applied by then.
        if (attrs[0].AttrDef == default)
        {
            ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Lifecycle.TransitionProgramRequirement", "ProgramName");
        }

        SetAttrValues(attrs);
    }  


    /// <summary>
    /// Gets the transition program requirement attributes associated with this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="TransitionProgramRequirementAttributeSet"/> object instance containing the transition program requirement attributes.
    /// </returns>
    public TransitionProgramRequirementAttributeSet GetAttributes()
    {
        TransitionProgramRequirementAttributeSet attrs = new TransitionProgramRequirementAttributeSet();

        //Instance must be prepared.
        AttrValue[] attrValues = GetAttrValues();

        // Retrieved id can be null for new instances, but it won't be needed because this instance is used as relationship target.
        attrs.Id = Id;
        attrs.Name = Name;
        attrs.Description = Description;

        // When no ProgramName value is found, ProgramName and IsProgramNameAssigned keep their
        // defaults in the returned set.
        for (int index = 0; index < attrValues.Length; index++)
        {
            if (attrValues[index].AttrDef.ObjType.Name == "IceNet.Lifecycle.TransitionProgramRequirement")
            {
                if (attrValues[index].AttrDef.Name == "ProgramName")
                {
                    // The stored value must be a string or null; any other type throws
                    // InvalidCastException.
                    attrs.ProgramName = (String)attrValues[index].Value;
                    attrs.IsProgramNameAssigned = attrValues[index].IsValueAssigned;
                }
            }
        }

        return attrs;
    }
    #endregion
}
