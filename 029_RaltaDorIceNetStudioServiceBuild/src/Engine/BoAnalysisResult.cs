/*
 * Holds the analyzed model, a list of interfaces and a list of data types, along with static
 * helpers that search a list of BoDataType by name, local name, assembly name or kind. Each lookup
 * is a linear scan that returns the first match, or null or false when nothing matches.
 * GetBasicBoDataType uses FindBoSubDataType to walk nested containers down to their innermost
 * element type. GetReferencedTypes finds which types point at a given type name. Clone builds a
 * new list of deep copies.
 */
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine;

[Serializable]
public class BoAnalysisResult
{
    public List<BoInterface> Interfaces = new List<BoInterface>();
    public List<BoDataType> DataTypes = new List<BoDataType>();

    /// <summary>
    /// Matching goes through BoDataType.Equals(string), which compares Name and rejects a null or
    /// empty name on either side, so unnamed entries are never returned.
    /// </summary>
    public static BoDataType FindBoDataType(List<BoDataType> boDataTypes, string typeName)
    {
        foreach (var boDataType in boDataTypes)
        {
            if (boDataType.Equals(typeName))
            {
                return boDataType;
            }
        }

        return null;
    }

    /// <summary>
    /// Calls Equals on each entry's LocalName, so every type scanned before a match needs a
    /// non-null LocalName.
    /// </summary>
    public static bool ContainsLocalType(List<BoDataType> boDataTypes, string localName)
    {
        foreach (var boDataType in boDataTypes)
        {
            if (boDataType.LocalName.Equals(localName))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// For a container, the element name comes from GenericTypes[0]. For a Dictionary with
    /// searchKeys false it comes from index 1, the value. That name is then looked up in the list;
    /// a non-container, or a name missing from the list, yields null.
    /// </summary>
    public static BoDataType FindBoSubDataType(List<BoDataType> boDataTypes, BoDataType boDataType,
        bool searchKeys)
    {
        if (boDataType.Type == BoDataTypeType.Container)
        {
            string keyType = boDataType.GenericTypes[0];
            if (boDataType.ContainerType == BoContainerType.Dictionary && !searchKeys)
            {
                keyType = boDataType.GenericTypes[1];
            }

            return FindBoDataType(boDataTypes, keyType);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Example: a List whose GenericTypes[0] names a List of "Order" resolves to Order's entry if
    /// "Order" is in the list. Recursion ends at a Dictionary, a non-container, or an element name
    /// not found in the list.
    /// </summary>
    public static BoDataType GetBasicBoDataType(List<BoDataType> orygTypes, BoDataType boDataType)
    {
        if (boDataType.ContainerType == BoContainerType.Dictionary)
        {
            return boDataType;
        }

        var childBoDataType = FindBoSubDataType(orygTypes, boDataType, true);
        if (childBoDataType == null)
        {
            return boDataType;
        }
        else
        {
            return GetBasicBoDataType(orygTypes, childBoDataType);
        }
    }

    /// <summary>
    /// Exact comparison against AssemblyName; every type scanned before a match needs a non-null
    /// AssemblyName.
    /// </summary>
    public static BoDataType FindBoDataTypeByAssemblyName(List<BoDataType> orygTypes, string sTypeFullName)
    {
        foreach (BoDataType boDataType in orygTypes)
        {
            if (boDataType.AssemblyName.Equals(sTypeFullName))
            {
                return boDataType;
            }
        }

        return null;
    }

    public static bool ExistsDataType(List<BoDataType> orygTypes, BoDataTypeType type)
    {
        foreach (BoDataType boDataType in orygTypes)
        {
            if (boDataType.Type == type)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The public overload always passes containersOnly false, so non-container types whose fields
    /// use the name are included as well.
    /// </summary>
    public static List<BoDataType> GetReferencedTypes(List<BoDataType> orygTypes, string refTypeName)
    {
        return GetReferencedTypes(orygTypes, refTypeName, false);
    }

    /// <summary>
    /// A container matches when any generic argument equals refTypeName; any other type matches
    /// when any field's Type equals it. A type is added at most once, in list order.
    /// </summary>
    private static List<BoDataType> GetReferencedTypes(List<BoDataType> orygTypes, string refTypeName,
        bool containersOnly)
    {
        List<BoDataType> dataTypes = new List<BoDataType>();
        foreach (BoDataType boDataType in orygTypes)
        {
            if (boDataType.Type == BoDataTypeType.Container)
            {
                bool found = false;
                foreach (string keyTypeName in boDataType.GenericTypes)
                {
                    if (keyTypeName.Equals(refTypeName))
                    {
                        found = true;
                    }
                }

                if (found)
                {
                    dataTypes.Add(boDataType);
                }
            }
            else if (!containersOnly)
            {
                bool found = false;
                foreach (BoField boField in boDataType.Fields)
                {
                    if (boField.Type != null && boField.Type.Equals(refTypeName))
                    {
                        found = true;
                    }
                }

                if (found)
                {
                    dataTypes.Add(boDataType);
                }
            }
        }

        // Returns null instead of an empty list, so callers must check for null before iterating.
        if (dataTypes.Count == 0)
        {
            return null;
        }

        return dataTypes;
    }

    /// <summary>
    /// Each entry goes through BoDataType.Clone, so the copies get their own GenericTypes and
    /// Fields lists.
    /// </summary>
    public static List<BoDataType> Clone(List<BoDataType> orygTypes)
    {
        List<BoDataType> dataTypes = new List<BoDataType>();
        foreach (BoDataType boDataType in orygTypes)
        {
            dataTypes.Add(boDataType.Clone());
        }

        return dataTypes;
    }
}
