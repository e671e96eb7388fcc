/*
 * Converts a standard lifecycle state to and from a StandardStateAttributeSet. The type carries no
 * attributes of its own, so both directions handle only Id, Name and Description. SetAttributes
 * checks the Id before it changes anything, and GetAttributes builds a new set on each call.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;

////////////////////////////////////////////////////////////////////////
/// Class: CStandardStateImplBase
////////////////////////////////////////////////////////////////////////
/// <summary>
/// Lifecycle state.
/// </summary>
////////////////////////////////////////////////////////////////////////
public abstract class CStandardStateImplBase : CObjectImplBase, IStandardStateBase
/*----------------------------------------------------------------------
  Begin of manually extendable area (CStandardStateImplBase.cs)
----------------------------------------------------------------------*/
/*--------------------------------------------------------------------
  End of manually extendable area (CStandardStateImplBase.cs)
--------------------------------------------------------------------*/
{
    #region Constructor

    public CStandardStateImplBase(IRepository pRepository, IObjectImpl pObject)
      : base(pRepository, pObject)
    {
    }

    #endregion

    #region IObject

    //~ Instance methods .......................................................

    //~ Methods .......................................................

    public void SetAttributes(StandardStateAttributeSet pAttributes)
    {
        // A null or empty Id in the set is accepted. A non-empty Id that differs from this
        // object's Id throws before Name or Description are touched.
        if (!string.IsNullOrEmpty(pAttributes.Id) && (pAttributes.Id != Id))
        {
            ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
        }

        // An empty Name keeps the current name. A null Description keeps the current text, while
        // "" clears it.
        if (!string.IsNullOrEmpty(pAttributes.Name) && (Name != pAttributes.Name))
        {
            Name = pAttributes.Name;
        }

        if ((pAttributes.Description != null) && (Description != pAttributes.Description))
        {
            Description = pAttributes.Description;
        }

        // Empty because the type defines no attributes beyond the common ones.
        AttrValue[] attrValues =
        [
        ];

        Repository.GetObjTypeByName("IceNet.Lifecycle.StandardState").GetAttrDefs(true);


        SetAttrValues(attrValues);
    }

    public StandardStateAttributeSet GetAttributes()
    {
        StandardStateAttributeSet lAttributes = new StandardStateAttributeSet();
        AttrValue[] attrValues = GetAttrValues();

        // The returned set holds just the three common fields. Later edits to it do not reach the
        // object until it is passed back to SetAttributes.
        lAttributes.Id = Id;
        lAttributes.Name = Name;
        lAttributes.Description = Description;

        return lAttributes;
    }
}
#endregion
