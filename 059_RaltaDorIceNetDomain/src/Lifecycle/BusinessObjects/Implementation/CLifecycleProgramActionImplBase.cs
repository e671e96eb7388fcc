/*
 * Exposes the ProgramName attribute of a lifecycle program action and converts the object to and
 * from a LifecycleProgramActionAttributeSet. Every ProgramName accessor reads or writes the base
 * class's attribute store, keyed by the type name "IceNet.Lifecycle.LifecycleProgramAction" and
 * the attribute name "ProgramName". SetAttributes first checks the Id, then copies Name and
 * Description. It then resolves the attribute definition from the repository's type model and
 * writes the value and its assigned flag in a single SetAttrValues call. GetAttributes reads the
 * stored values back into a new set.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;

////////////////////////////////////////////////////////////////////////
/// Class: CLifecycleProgramActionImplBase
////////////////////////////////////////////////////////////////////////
/// <summary>
/// Lifecycle action that runs a program.
/// </summary>
////////////////////////////////////////////////////////////////////////
public abstract class CLifecycleProgramActionImplBase : CObjectImplBase, ILifecycleProgramActionBase
/*----------------------------------------------------------------------
  Begin of manually extendable area (CLifecycleProgramActionImplBase.cs)
----------------------------------------------------------------------*/
/*--------------------------------------------------------------------
  End of manually extendable area (CLifecycleProgramActionImplBase.cs)
--------------------------------------------------------------------*/
{
    #region Constructor

    public CLifecycleProgramActionImplBase(IRepository pRepository, IObjectImpl pObject)
      : base(pRepository, pObject)
    {
    }

    #endregion

    #region IObject

    //~ Instance methods .......................................................

    //~ Attributes    ...........................................................

    public string ProgramName
    {
        get
        {
            // The bool result of TryGetAttrValue is ignored, so the getter returns whatever the
            // out parameter holds. To tell an unassigned attribute apart, use TryGetProgramName or
            // IsProgramNameAssigned.
            TryGetAttrValue("IceNet.Lifecycle.LifecycleProgramAction", "ProgramName",
                          out string value);
            return value;
        }
        set
        {
            SetAttrValue("IceNet.Lifecycle.LifecycleProgramAction", "ProgramName",
                       value);
        }
    }

    public bool TryGetProgramName(out string value)
    {
        return TryGetAttrValue("IceNet.Lifecycle.LifecycleProgramAction", "ProgramName", out value);
    }

    public bool IsProgramNameAssigned
    {
        get => TryGetAttrValue("IceNet.Lifecycle.LifecycleProgramAction", "ProgramName", out string _);
        // Setting true writes the string default only when no value is assigned yet, so an
        // existing name is kept. Setting false writes null.
        set
        {
            if (value)
            {
                if (!IsProgramNameAssigned)
                {
                    SetAttrValue("IceNet.Lifecycle.LifecycleProgramAction", "ProgramName", ModelUtils.GetDefaultValue(AttrValueType.String));
                }
            }
            else
            {
                SetAttrValue("IceNet.Lifecycle.LifecycleProgramAction", "ProgramName", null);
            }
        }
    }







    //~ Methods .......................................................

    public void SetAttributes(LifecycleProgramActionAttributeSet pAttributes)
    {
        // A null or empty Id in the set is accepted and skips the check. A non-empty Id that
        // differs from this object's Id throws before anything is written.
        if (!string.IsNullOrEmpty(pAttributes.Id) && (pAttributes.Id != Id))
        {
            ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
        }

        // An empty Name in the set leaves the current name as it is.
        if (!string.IsNullOrEmpty(pAttributes.Name) && (Name != pAttributes.Name))
        {
            Name = pAttributes.Name;
        }

        // Description is skipped only when it is null. For example, a set holding "" replaces an
        // existing "Old text" with "".
        if ((pAttributes.Description != null) && (Description != pAttributes.Description))
        {
            Description = pAttributes.Description;
        }

        // One slot, for the single type-specific attribute the set carries.
        AttrValue[] attrValues =
        [
          new AttrValue()
        ];

        foreach (IAttrDef attrDef in Repository.GetObjTypeByName("IceNet.Lifecycle.LifecycleProgramAction").GetAttrDefs(true))
        {
            // The match requires both the owning type's name and the attribute name. If several
            // definitions match, the last one wins.
            if (attrDef.ObjType.Name == "IceNet.Lifecycle.LifecycleProgramAction" && attrDef.Name == "ProgramName")
            {
                attrValues[0].AttrDef = attrDef;
                attrValues[0].Value = pAttributes.ProgramName;
                attrValues[0].IsValueAssigned = pAttributes.IsProgramNameAssigned;
            }
        }


        // If no definition matched, the model lacks the attribute, and the method throws rather
        // than pass an AttrValue without a definition to SetAttrValues.
        if (attrValues[0].AttrDef is null)
        {
            ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Lifecycle.LifecycleProgramAction", "ProgramName");
        }


        SetAttrValues(attrValues);
    }

    public LifecycleProgramActionAttributeSet GetAttributes()
    {
        LifecycleProgramActionAttributeSet lAttributes = new LifecycleProgramActionAttributeSet();
        AttrValue[] attrValues = GetAttrValues();

        lAttributes.Id = Id;
        lAttributes.Name = Name;
        lAttributes.Description = Description;

        // The loop scans every stored value for ProgramName. If it is absent, ProgramName and
        // IsProgramNameAssigned keep the defaults of the new set.
        for (int i = 0; i < attrValues.Length; i++)
        {
            if (attrValues[i].AttrDef.ObjType.Name == "IceNet.Lifecycle.LifecycleProgramAction"
                 && attrValues[i].AttrDef.Name == "ProgramName")
            {
                lAttributes.ProgramName = (string) attrValues[i].Value;
                lAttributes.IsProgramNameAssigned = attrValues[i].IsValueAssigned;
            }
        }

        return lAttributes;
    }
}
#endregion
