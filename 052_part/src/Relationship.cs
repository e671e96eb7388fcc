/*
 * Holds one in-process relationship that links a source and a target stored object under a
 * relationship type, together with a sparse map of attribute values keyed by attribute definition
 * id. Reads look a definition up in that map and fall back to a per-value-type default, reporting
 * whether a value was actually assigned; the typed TryGetAttrValue overloads first check the
 * definition's value type and then the stored value's runtime type before casting. Writes pass
 * through ValidateAttrValue and either store an entry or remove it. Destroy unlinks the instance
 * from both endpoints and from the owning repository's id index, and DestroyIfOrphaned calls it
 * when an endpoint no longer fits the type.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using System.Diagnostics;
using RaltaDor.IceNet.Core.Xml;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

/// <summary>
///     Represents an instance of a relationship
/// </summary>
[DebuggerDisplay("Type:[{RelType.Name}], Id:[{Id}], Description:[{Description}]")]
public class Relationship : MarshalByRefObject, IRelationship, IXmlAuditPropertyUpdater
{
    public string RelationshipId;
    public string DescriptionValue;
    public bool IsInitialized;
    public StoredObject FromObject;
    public StoredObject ToObject;
    public RelationshipType RelationType;
    /// <summary>
    /// Stays null until the first write, so every reader tests for null before TryGetValue; keys
    /// are attribute definition ids and values are the boxed string, bool, long, double or DateTime
    /// that passed ValidateAttrValue.
    /// </summary>
    public Dictionary<string, object> AttrValueMap;
    /// <summary>
    /// Audit values keep these defaults until UpdateCreated or UpdateChanged is called.
    /// </summary>
    public string CreatedByValue = "N/N";
    public DateTime CreatedOnValue = DateDefaults.Undefined;
    public string ChangedByValue = "N/N";
    public DateTime ChangedOnValue = DateDefaults.Undefined;

    /// <summary>
    /// Stores the arguments as given without any checks; the attribute map is left null and is
    /// created on the first write.
    /// </summary>
    public Relationship(RelationshipType pRelType,
        StoredObject pObjFrom, StoredObject pObjTo, string id, string description)
    {
        RelationshipId = id;
        DescriptionValue = description;
        IsInitialized = true;
        FromObject = pObjFrom;
        ToObject = pObjTo;
        RelationType = pRelType;
    }

    /// <summary>
    ///     Returns the global identifier of the relationship
    /// </summary>
    public string Id
    {
        get { return RelationshipId; }
    }

    /// <summary>
    ///     Gets or sets the description of the relationship
    /// </summary>
    public string Description
    {
        get { return DescriptionValue; }
        // All guard calls run before the assignment, so the stored description changes only after
        // every one of them has returned.
        set
        {
            ArgumentGuard.RequireValidString("Description", value, false);
            ArgumentGuard.RequireMaxLength("Description", value, DefaultValues.MaxDescriptionLength);
            ArgumentGuard.RequireInteger("Description", value);
            DescriptionValue = value;
        }
    }

    /// <summary>
    /// RelType, ObjectFrom and ObjectTo only forward to GetRelType and GetObject.
    /// </summary>
    public IRelType RelType
    {
        get { return GetRelType(); }
    }

    public IObject ObjectFrom
    {
        get { return GetObject(Direction.From); }
    }

    public IObject ObjectTo
    {
        get { return GetObject(Direction.To); }
    }

    /// <summary>
    ///     Returns TRUE if the relationship object is valid, FALSE otherwise
    /// </summary>
    public bool IsValid
    {
        get { return true; }
    }

    public void Save()
    {
    }

    public void Reload()
    {
    }

    /// <summary>
    /// Any direction other than From, not only To, yields the target object.
    /// </summary>
    public IObject GetObject(Direction direction)
    {
        if (direction == Direction.From)
        {
            return FromObject;
        }
        else
        {
            return ToObject;
        }
    }

    public IRelType GetRelType()
    {
        return RelationType;
    }

    public string CreatedBy
    {
        get { return CreatedByValue; }
    }

    public DateTime CreatedOn
    {
        get { return CreatedOnValue; }
    }

    public string ChangedBy
    {
        get { return ChangedByValue; }
    }

    public DateTime ChangedOn
    {
        get { return ChangedOnValue; }
    }

    /// <summary>
    ///     Touches the relationship
    /// </summary>
    public void Touch()
    {
    }

    /// <summary>
    /// Removes this instance from the source object's forward list, the target object's reverse
    /// list and the repository's id index, in that order; its own fields and attribute map are not
    /// cleared, so the object can still be read afterwards.
    /// </summary>
    public void Destroy()
    {
        FromObject.ForwardRelationships.Remove(this);
        ToObject.ReverseRelationships.Remove(this);
        RelationType.OwningRepository.RelationshipsById.Remove(RelationshipId);
    }

    /// <summary>
    /// Convenience overloads that discard the assigned flag; callers cannot tell a stored value
    /// from a default here.
    /// </summary>
    public object GetAttrValue(string attrDefName)
    {
        var isAssigned = false;
        return GetAttrValue(attrDefName, out isAssigned);
    }

    public object GetAttrValue(IRelAttrDef pAttrDef)
    {
        var isAssigned = false;
        return GetAttrValue(pAttrDef, out isAssigned);
    }

    /// <summary>
    /// Resolves the name through the relationship type's definitions and then uses the
    /// definition-based read.
    /// </summary>
    public object GetAttrValue(string attrDefName, out bool isAssigned)
    {
        ArgumentGuard.RequireValidString("attrDefName", attrDefName, true);
        var pAttrDef = RelType.GetAttrDefByName(attrDefName);
        return GetAttrValue(pAttrDef, out isAssigned);
    }

    /// <summary>
    /// Core read. The definition must belong to the owning repository before the map is consulted.
    /// Example: for an Integer definition with no entry, the result is the Integer default with
    /// isAssigned false; after SetAttrValue(def, 5L) the same call returns 5L with isAssigned true.
    /// </summary>
    public object GetAttrValue(IRelAttrDef pAttrDef, out bool isAssigned)
    {
        ArgumentGuard.RequireNotNull("pAttrDef", pAttrDef);
        RelationType.OwningRepository.EnsureRelAttrDefBelongs(pAttrDef);
        object value = null;
        object valueTmp = null;
        if (AttrValueMap != null && AttrValueMap.TryGetValue(pAttrDef.Id, out valueTmp))
        {
            value = valueTmp;
            isAssigned = true;
        }
        else
        {
            value = DefaultValues.GetDefaultValue(pAttrDef.AttrType.ValueType);
            isAssigned = false;
        }

        return value;
    }

    /// <summary>
    /// The return value is the assigned flag, not a success flag: value is always filled, with the
    /// type default when nothing is stored.
    /// </summary>
    public bool TryGetAttrValue(IRelAttrDef pAttrDef, out object value)
    {
        var isAssigned = false;
        value = GetAttrValue(pAttrDef, out isAssigned);
        return isAssigned;
    }

    /// <summary>
    /// Accepts both String and Enum definitions, since both are stored as strings; the definition's
    /// value type is checked before the map is read, and a stored value of another runtime type is
    /// rejected before the cast.
    /// </summary>
    public bool TryGetAttrValue(IRelAttrDef pAttrDef, out string value)
    {
        //check attribute definition
        ArgumentGuard.RequireNotNull("pAttrDef", pAttrDef);
        if (pAttrDef.AttrType.ValueType != AttrValueType.String &&
            pAttrDef.AttrType.ValueType != AttrValueType.Enum)
        {
            ModelErrors.ThrowGenericSetAttrValueFailedException(null, Id,
                pAttrDef.RelType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof(string));
        }

        //get attribute value
        var isAssigned = false;
        var valueTmp = GetAttrValue(pAttrDef, out isAssigned);

        // buffered value must have correct value type
        if (isAssigned)
        {
            if (!(valueTmp is string))
            {
                ModelErrors.ThrowGenericTryGetAttrValueFailedException(null, string.Format(
                    "CStdRelAttrMgrImpl.TryGetAttrValue error: buffered value does not match attribute value type of attribute definition [FullName={0},{1}].",
                    pAttrDef.RelType.Name, pAttrDef.Name));
            }

            value = (string)valueTmp;
        }
        else
        {
            value = (string)DefaultValues.GetDefaultValue(pAttrDef.AttrType.ValueType);
        }

        return isAssigned;
    }

    /// <summary>
    /// Same pattern for Bool definitions: definition type check, then read, then runtime type check
    /// of the stored value.
    /// </summary>
    public bool TryGetAttrValue(IRelAttrDef pAttrDef, out bool value)
    {
        //check attribute definition
        ArgumentGuard.RequireNotNull("pAttrDef", pAttrDef);
        if (pAttrDef.AttrType.ValueType != AttrValueType.Bool)
        {
            ModelErrors.ThrowGenericTryGetAttrValueFailedException(null, Id,
                pAttrDef.RelType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof(bool));
        }

        //get attribute value
        var isAssigned = false;
        var valueTmp = GetAttrValue(pAttrDef, out isAssigned);

        // buffered value must have correct value type
        if (isAssigned)
        {
            if (!(valueTmp is bool))
            {
                ModelErrors.ThrowGenericTryGetAttrValueFailedException(null, string.Format(
                    "CStdRelAttrMgrImpl.TryGetAttrValue error: buffered value does not match attribute value type of attribute definition [FullName={0},{1}].",
                    pAttrDef.RelType.Name, pAttrDef.Name));
            }

            // The is-check above guards this unboxing; it needs an exact boxed bool.
            value = (bool)valueTmp;
        }
        else
        {
            value = (bool)DefaultValues.GetDefaultValue(pAttrDef.AttrType.ValueType);
        }

        return isAssigned;
    }

    /// <summary>
    /// Integer definitions map to long; ValidateAttrValue also demands a boxed long, so a value
    /// written as an int literal such as 5 never reaches the map.
    /// </summary>
    public bool TryGetAttrValue(IRelAttrDef pAttrDef, out long value)
    {
        //check attribute definition
        ArgumentGuard.RequireNotNull("pAttrDef", pAttrDef);
        if (pAttrDef.AttrType.ValueType != AttrValueType.Integer)
        {
            ModelErrors.ThrowGenericTryGetAttrValueFailedException(null, Id,
                pAttrDef.RelType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof(long));
        }

        //get attribute value
        var isAssigned = false;
        var valueTmp = GetAttrValue(pAttrDef, out isAssigned);

        // buffered value must have correct value type
        if (isAssigned)
        {
            if (!(valueTmp is long))
            {
                ModelErrors.ThrowGenericTryGetAttrValueFailedException(null, string.Format(
                    "CStdRelAttrMgrImpl.TryGetAttrValue error: buffered value does not match attribute value type of attribute definition [FullName={0},{1}].",
                    pAttrDef.RelType.Name, pAttrDef.Name));
            }

            value = (long)valueTmp;
        }
        else
        {
            value = (long)DefaultValues.GetDefaultValue(pAttrDef.AttrType.ValueType);
        }

        return isAssigned;
    }

    /// <summary>
    /// Real definitions map to double; stored doubles are finite because NaN and infinities are
    /// refused on write.
    /// </summary>
    public bool TryGetAttrValue(IRelAttrDef pAttrDef, out double value)
    {
        //check attribute definition
        ArgumentGuard.RequireNotNull("pAttrDef", pAttrDef);
        if (pAttrDef.AttrType.ValueType != AttrValueType.Real)
        {
            ModelErrors.ThrowGenericTryGetAttrValueFailedException(null, Id,
                pAttrDef.RelType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof(double));
        }

        //get attribute value
        var isAssigned = false;
        var valueTmp = GetAttrValue(pAttrDef, out isAssigned);

        // buffered value must have correct value type
        if (isAssigned)
        {
            if (!(valueTmp is double))
            {
                ModelErrors.ThrowGenericTryGetAttrValueFailedException(null, string.Format(
                    "CStdRelAttrMgrImpl.TryGetAttrValue error: buffered value does not match attribute value type of attribute definition [FullName={0},{1}].",
                    pAttrDef.RelType.Name, pAttrDef.Name));
            }

            value = (double)valueTmp;
        }
        else
        {
            value = (double)DefaultValues.GetDefaultValue(pAttrDef.AttrType.ValueType);
        }

        return isAssigned;
    }

    /// <summary>
    /// DateTime definitions require a boxed DateTime both when written and here when read.
    /// </summary>
    public bool TryGetAttrValue(IRelAttrDef pAttrDef, out DateTime value)
    {
        //check attribute definition
        ArgumentGuard.RequireNotNull("pAttrDef", pAttrDef);
        if (pAttrDef.AttrType.ValueType != AttrValueType.DateTime)
        {
            ModelErrors.ThrowGenericTryGetAttrValueFailedException(null, Id,
                pAttrDef.RelType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof(DateTime));
        }

        //get attribute value
        var isAssigned = false;
        var valueTmp = GetAttrValue(pAttrDef, out isAssigned);

        // buffered value must have correct value type
        if (isAssigned)
        {
            if (!(valueTmp is DateTime))
            {
                ModelErrors.ThrowGenericTryGetAttrValueFailedException(null, string.Format(
                    "CStdRelAttrMgrImpl.TryGetAttrValue error: buffered value does not match attribute value type of attribute definition [FullName={0},{1}].",
                    pAttrDef.RelType.Name, pAttrDef.Name));
            }

            value = (DateTime)valueTmp;
        }
        else
        {
            value = (DateTime)DefaultValues.GetDefaultValue(pAttrDef.AttrType.ValueType);
        }

        return isAssigned;
    }

    /// <summary>
    /// The name-based overloads each require a valid name, resolve it to a definition and delegate
    /// to the matching typed overload, so all type checks happen there.
    /// </summary>
    public bool TryGetAttrValue(string attrDefName, out object value)
    {
        //check and get attribute definition
        ArgumentGuard.RequireValidString("attrDefName", attrDefName, true);
        IRelAttrDef attrDef = RelType.GetAttrDefByName(attrDefName);

        return TryGetAttrValue(attrDef, out value);
    }

    public bool TryGetAttrValue(string attrDefName, out string value)
    {
        //check and get attribute definition
        ArgumentGuard.RequireValidString("attrDefName", attrDefName, true);
        IRelAttrDef attrDef = RelType.GetAttrDefByName(attrDefName);

        return TryGetAttrValue(attrDef, out value);
    }

    public bool TryGetAttrValue(string attrDefName, out bool value)
    {
        //check and get attribute definition
        ArgumentGuard.RequireValidString("attrDefName", attrDefName, true);
        IRelAttrDef attrDef = RelType.GetAttrDefByName(attrDefName);

        return TryGetAttrValue(attrDef, out value);
    }

    public bool TryGetAttrValue(string attrDefName, out long value)
    {
        //check and get attribute definition
        ArgumentGuard.RequireValidString("attrDefName", attrDefName, true);
        IRelAttrDef attrDef = RelType.GetAttrDefByName(attrDefName);

        return TryGetAttrValue(attrDef, out value);
    }

    public bool TryGetAttrValue(string attrDefName, out double value)
    {
        //check and get attribute definition
        ArgumentGuard.RequireValidString("attrDefName", attrDefName, true);
        IRelAttrDef attrDef = RelType.GetAttrDefByName(attrDefName);

        return TryGetAttrValue(attrDef, out value);
    }

    public bool TryGetAttrValue(string attrDefName, out DateTime value)
    {
        //check and get attribute definition
        ArgumentGuard.RequireValidString("attrDefName", attrDefName, true);
        IRelAttrDef attrDef = RelType.GetAttrDefByName(attrDefName);

        return TryGetAttrValue(attrDef, out value);
    }

    /// <summary>
    /// Resolves the name first, so an unknown name is handled by GetAttrDefByName before any write
    /// happens.
    /// </summary>
    public void SetAttrValue(string attrDefName, object value)
    {
        //check and get attribute definition
        ArgumentGuard.RequireValidString("attrDefName", attrDefName, true);
        IRelAttrDef pAttrDef = RelType.GetAttrDefByName(attrDefName);

        SetAttrValue(pAttrDef, value);
    }

    /// <summary>
    /// Core write. The map is created even when the value is null. A null value removes the entry,
    /// so later reads return the default with isAssigned false; a non-null value is validated
    /// before it replaces any previous entry.
    /// </summary>
    public void SetAttrValue(IRelAttrDef pAttrDef, object value)
    {
        ArgumentGuard.RequireNotNull("pAttrDef", pAttrDef);
        RelationType.OwningRepository.EnsureRelAttrDefBelongs(pAttrDef);

        // init hash if not done before
        if (AttrValueMap == null)
        {
            AttrValueMap = new Dictionary<string, object>();
        }

        // set / remove value
        if (value != null)
        {
            ValidateAttrValue(pAttrDef, value);
            AttrValueMap[pAttrDef.Id] = value;
        }
        else
        {
            AttrValueMap.Remove(pAttrDef.Id);
        }
    }

    /// <summary>
    /// Returns one element per definition of the relationship type, in the order GetAttrDefs
    /// returns them; map entries without a matching definition are not reported. Example: with
    /// three definitions and only the second assigned, the result is default/false, value/true,
    /// default/false.
    /// </summary>
    public RelAttrValue[] GetAttrValues()
    {
        IRelAttrDef[] attrDefs = RelationType.GetAttrDefs();
        RelAttrValue[] results = new RelAttrValue[attrDefs.Length];
        int i = 0;

        foreach (IRelAttrDef attrDef in attrDefs)
        {
            RelAttrValue result = new RelAttrValue();
            result.AttrDef = attrDef;

            object aValue = null;
            if (AttrValueMap != null && AttrValueMap.TryGetValue(attrDef.Id, out aValue))
            {
                result.Value = aValue;
                result.IsValueAssigned = true;
            }
            else
            {
                result.Value = DefaultValues.GetDefaultValue(attrDef.AttrType.ValueType);
                result.IsValueAssigned = false;
            }

            results[i] = result;
            i++;
        }

        return results;
    }


    /// <summary>
    /// Checks that the boxed runtime type matches the definition's value type and applies extra
    /// checks for some types; value types outside the five listed pass unchecked. Callers pass
    /// non-null values only, which GetType below relies on.
    /// </summary>
    protected void ValidateAttrValue(IRelAttrDef pAttrDef, object attrValue)
    {
        AttrValueType valueType = pAttrDef.AttrType.ValueType;
        if (valueType == AttrValueType.String || valueType == AttrValueType.Enum)
        {
            if (!(attrValue is string))
            {
                ModelErrors.ThrowGenericSetAttrValueFailedException(null, Id,
                    pAttrDef.RelType.Name, pAttrDef.Name, valueType, attrValue.GetType());
            }

            // perform check for length of text or html
            if (pAttrDef.StorageType == AttrStorageType.Standard)
            {
                ArgumentGuard.RequireMaxLength("attrValue", (string)attrValue,
                    DefaultValues.CMaxTextLengthInline);
            }

            // perform other checks
            ArgumentGuard.RequireInteger("attrValue", (string)attrValue);
        }
        else if (valueType == AttrValueType.Bool)
        {
            if (!(attrValue is bool))
            {
                ModelErrors.ThrowGenericSetAttrValueFailedException(null, Id,
                    pAttrDef.RelType.Name, pAttrDef.Name, valueType, attrValue.GetType());
            }
        }
        else if (valueType == AttrValueType.Integer)
        {
            if (!(attrValue is long))
            {
                ModelErrors.ThrowGenericSetAttrValueFailedException(null, Id,
                    pAttrDef.RelType.Name, pAttrDef.Name, valueType, attrValue.GetType());
            }
        }
        else if (valueType == AttrValueType.Real)
        {
            if (!(attrValue is double))
            {
                ModelErrors.ThrowGenericSetAttrValueFailedException(null, Id,
                    pAttrDef.RelType.Name, pAttrDef.Name, valueType, attrValue.GetType());
            }

            // Rejects NaN and both infinities; any finite double, including zero and negative
            // values, is accepted.
            var attrValueTmp = (double)attrValue;
            if (double.IsNaN(attrValueTmp) || double.IsNegativeInfinity(attrValueTmp) ||
                double.IsPositiveInfinity(attrValueTmp))
            {
                ModelErrors.ThrowGenericSetAttrValueFailedDoubleValueNotAllowedException(null, Id,
                    pAttrDef.RelType.Name, pAttrDef.Name);
            }
        }
        else if (valueType == AttrValueType.DateTime)
        {
            if (!(attrValue is DateTime))
            {
                ModelErrors.ThrowGenericSetAttrValueFailedException(null, Id,
                    pAttrDef.RelType.Name, pAttrDef.Name, valueType, attrValue.GetType());
            }
        }
    }

    /// <summary>
    /// Works in two passes. The first checks every pair before anything is written; the second
    /// checks membership and then writes or removes each pair. A failure in the second pass on a
    /// later pair leaves earlier pairs already applied.
    /// </summary>
    public void SetAttrValues(RelAttrValue[] aValues)
    {
        ArgumentGuard.RequireNotNull("aValues", aValues);

        // perform checks on value pairs
        Array.ForEach(aValues, CheckAttrValuePair);

        // retrieve attribute definitions - only explicit attribute definitions must be allowed
        IRelAttrDef[] attrDefs = RelationType.GetAttrDefs();
        // An empty array leaves a null map untouched, and the loop below then does nothing.
        if ((AttrValueMap == null) && (aValues.Length != 0))
        {
            AttrValueMap = new Dictionary<string, object>();
        }

        foreach (RelAttrValue aValue in aValues)
        {
            //check that the attribute is an element of the own attribute definitions
            if (Array.FindIndex(attrDefs, attrDef => attrDef == aValue.AttrDef) < 0)
            {
                ModelErrors.ThrowGenericSetAttrValuesFailedAttrDefNotFoundException(null,
                    RelationshipId, RelationType.Name, aValue.AttrDef.RelType.Name, aValue.AttrDef.Name);
            }

            //write attributes to hash
            if (aValue.IsValueAssigned)
            {
                ValidateAttrValue(aValue.AttrDef, aValue.Value);
                AttrValueMap[aValue.AttrDef.Id] = aValue.Value;
            }
            else
            {
                // A pair marked unassigned removes the stored value, which matches passing null to
                // SetAttrValue.
                AttrValueMap.Remove(aValue.AttrDef.Id);
            }
        }
    }

    /// <summary>
    /// Removes entries whose definition belongs to a different relationship type. Matching keys are
    /// gathered into a separate list before RemoveAttrValue runs, so the dictionary is not changed
    /// while its key collection is enumerated.
    /// </summary>
    public void RemoveForeignAttrValues()
    {
        // free storage
        if (AttrValueMap != null)
        {
            CollectionExtensions.StaticRemoveAll(AttrValueMap.Keys, new List<string>(), IsForeignAttrDefId)
                .ForEach(RemoveAttrValue);
        }
    }

    /// <summary>
    /// For each direction, keeps the related object types that the endpoint object is an instance
    /// of. If either direction has none, the relationship is destroyed. Example: the source matches
    /// one allowed source type, but the target matches no allowed target type, so hasValidObjects
    /// becomes false and Destroy runs. Because of the &amp;&amp; short-circuit, once one direction
    /// fails the other is not evaluated.
    /// </summary>
    public void DestroyIfOrphaned()
    {
        // Destroy this object if there is no more suitable object at one end of the relationship
        bool hasValidObjects = true;
        foreach (Direction dir in new[] { Direction.From, Direction.To })
        {
            var obj = GetObject(dir);
            hasValidObjects = hasValidObjects && CollectionExtensions.StaticRemoveAll(RelType.GetRelatedTypes(dir),
                new List<IObjType>(), objType => obj.IsOf(objType)).Count > 0;
        }

        if (!hasValidObjects)
        {
            Destroy();
        }
    }

    /// <summary>
    /// Only the name is checked; the date is stored as given.
    /// </summary>
    public void UpdateCreated(string createdBy, DateTime createdOn)
    {
        ArgumentGuard.RequireValidString("createdBy", createdBy, true);
        CreatedByValue = createdBy;
        CreatedOnValue = createdOn;
    }

    /// <summary>
    /// Same rule as UpdateCreated for the changed audit pair.
    /// </summary>
    public void UpdateChanged(string changedBy, DateTime changedOn)
    {
        ArgumentGuard.RequireValidString("changedBy", changedBy, true);
        ChangedByValue = changedBy;
        ChangedOnValue = changedOn;
    }

    /// <summary>
    ///     DO NOT USE!
    /// </summary>
    public void UpdateLocked(string lockedBy, DateTime lockedOn)
    {
        ModelErrors.ThrowGenericRuntimeException(null,
            "The method [IXmlAuditPropertyUpdater.UpdateLocked] " +
            "is not available for relationships.");
    }

    /// <summary>
    /// A value is required only for pairs marked assigned; unassigned pairs may carry null because
    /// they only remove entries.
    /// </summary>
    private void CheckAttrValuePair(RelAttrValue attrValue)
    {
        ArgumentGuard.RequireNotNull("aValues[i].AttrDef", attrValue.AttrDef);
        if (attrValue.IsValueAssigned)
        {
            ArgumentGuard.RequireNotNull("aValues[i].Value", attrValue.Value);
        }

        RelationType.OwningRepository.EnsureRelAttrDefBelongs(attrValue.AttrDef);
    }

    /// <summary>
    /// Looks the definition up by id in the repository and compares its relationship type id with
    /// this relationship's type id; differing ids mark the entry as foreign.
    /// </summary>
    private bool IsForeignAttrDefId(string attrDefId)
    {
        return RelationType.OwningRepository.GetRelAttrDefById(attrDefId).RelType.Id != RelType.Id;
    }

    /// <summary>
    /// Serves as the ForEach callback in RemoveForeignAttrValues.
    /// </summary>
    private void RemoveAttrValue(string attrDefId)
    {
        AttrValueMap.Remove(attrDefId);
    }
}
