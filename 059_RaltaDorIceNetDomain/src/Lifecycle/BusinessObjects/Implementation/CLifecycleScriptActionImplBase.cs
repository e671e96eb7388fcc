/*
 * Exposes the Extension attribute of a lifecycle script action and converts the object to and from
 * a LifecycleScriptActionAttributeSet. The attribute is addressed under the owning type name
 * "Core.File", not the script action type. However, SetAttributes looks for its definition among
 * the definitions returned for "IceNet.Lifecycle.LifecycleScriptAction". Every Extension accessor
 * reads or writes the base class's attribute store. SetAttributes checks the Id, copies Name and
 * Description, and writes the value and its assigned flag together. GetAttributes reads the stored
 * values back into a new set.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;

////////////////////////////////////////////////////////////////////////
/// Class: CLifecycleScriptActionImplBase
////////////////////////////////////////////////////////////////////////
/// <summary>
/// Lifecycle action that runs a script from a repository file.
/// </summary>
////////////////////////////////////////////////////////////////////////
public abstract class CLifecycleScriptActionImplBase : CObjectImplBase, ILifecycleScriptActionBase
/*----------------------------------------------------------------------
  Begin of manually extendable area (CLifecycleScriptActionImplBase.cs)
----------------------------------------------------------------------*/
/*--------------------------------------------------------------------
  End of manually extendable area (CLifecycleScriptActionImplBase.cs)
--------------------------------------------------------------------*/
{
    #region Constructor

    public CLifecycleScriptActionImplBase(IRepository pRepository, IObjectImpl pObject)
      : base(pRepository, pObject)
    {
    }

    #endregion

    #region IObject

    //~ Instance methods .......................................................

    //~ Attributes    ...........................................................

    public string Extension
    {
        get
        {
            // The bool result is ignored, so an unassigned Extension comes back as whatever the
            // out parameter holds. TryGetExtension or IsExtensionAssigned can tell the two cases
            // apart.
            TryGetAttrValue("Core.File", "Extension",
                          out string value);
            return value;
        }
        set
        {
            SetAttrValue("Core.File", "Extension",
                       value);
        }
    }

    public bool TryGetExtension(out string value)
    {
        return TryGetAttrValue("Core.File", "Extension", out value);
    }

    public bool IsExtensionAssigned
    {
        get => TryGetAttrValue("Core.File", "Extension", out string _);
        // Setting true writes the string default only if nothing is assigned, so an existing
        // extension survives. Setting false writes null.
        set
        {
            if (value)
            {
                if (!IsExtensionAssigned)
                {
                    SetAttrValue("Core.File", "Extension", ModelUtils.GetDefaultValue(AttrValueType.String));
                }
            }
            else
            {
                SetAttrValue("Core.File", "Extension", null);
            }
        }
    }







    //~ Methods .......................................................

    public void SetAttributes(LifecycleScriptActionAttributeSet pAttributes)
    {
        // A set without an Id skips the check. A different non-empty Id throws before any change
        // is made.
        if (!string.IsNullOrEmpty(pAttributes.Id) && (pAttributes.Id != Id))
        {
            ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
        }

        // An empty Name is ignored. A null Description is ignored, but an empty one overwrites the
        // current description.
        if (!string.IsNullOrEmpty(pAttributes.Name) && (Name != pAttributes.Name))
        {
            Name = pAttributes.Name;
        }

        if ((pAttributes.Description != null) && (Description != pAttributes.Description))
        {
            Description = pAttributes.Description;
        }

        // Holds the single type-specific attribute the set carries.
        AttrValue[] attrValues =
        [
          new AttrValue()
        ];

        foreach (IAttrDef attrDef in Repository.GetObjTypeByName("IceNet.Lifecycle.LifecycleScriptAction").GetAttrDefs(true))
        {
            // The definition comes from the script action type's list but must report "Core.File"
            // as its owning type and "Extension" as its name. If several match, the last one wins.
            if (attrDef.ObjType.Name == "Core.File" && attrDef.Name == "Extension")
            {
                attrValues[0].AttrDef = attrDef;
                attrValues[0].Value = pAttributes.Extension;
                attrValues[0].IsValueAssigned = pAttributes.IsExtensionAssigned;
            }
        }


        // No matching definition means the type model lacks the attribute, so the method throws
        // instead of writing an AttrValue without a definition.
        if (attrValues[0].AttrDef is null)
        {
            ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("Core.File", "Extension");
        }


        SetAttrValues(attrValues);
    }

    public LifecycleScriptActionAttributeSet GetAttributes()
    {
        LifecycleScriptActionAttributeSet lAttributes = new LifecycleScriptActionAttributeSet();
        AttrValue[] attrValues = GetAttrValues();

        lAttributes.Id = Id;
        lAttributes.Name = Name;
        lAttributes.Description = Description;

        // Scans all stored values for Extension. If it is missing, the set keeps its default
        // Extension and IsExtensionAssigned.
        for (int i = 0; i < attrValues.Length; i++)
        {
            if (attrValues[i].AttrDef.ObjType.Name == "Core.File"
                 && attrValues[i].AttrDef.Name == "Extension")
            {
                lAttributes.Extension = (string) attrValues[i].Value;
                lAttributes.IsExtensionAssigned = attrValues[i].IsValueAssigned;
            }
        }

        return lAttributes;
    }
}
#endregion
