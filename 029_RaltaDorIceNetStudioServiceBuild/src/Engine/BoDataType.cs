/*
 * Describes one analyzed type: its full, local and assembly names, its base type names, its
 * generic argument names, its fields, its kind and its value-type and obsolescence flags. Clone
 * makes an independent copy, GetField finds a field by name, and Equals compares types by Name
 * only.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine;

[Serializable]
[DebuggerDisplay("Name:[{Name}], Type:[{Type}], LocalName:[{LocalName}]")]
public class BoDataType
{
    public string Name;
    public string LocalName;
    public string AssemblyName;
    public string AssemblyLocalName;
    /// <summary>
    /// Holds type names, not objects; they are resolved against a type list by name. For a
    /// Dictionary, index 0 is the key and index 1 the value.
    /// </summary>
    public List<string> GenericTypes = new List<string>();
    public List<BoField> Fields = new List<BoField>();
    public string Description = "";
    public string DebuggerDisplay = "";
    public string BaseName; // rodic
    public string LocalBaseName; // rodic
    public BoDataTypeType Type;
    public BoContainerType ContainerType;
    public bool IsValueType = false;
    public bool IsObsolete = false;
    public string ObsoleteMessage;

    /// <summary>
    /// Each BoField is cloned and the generic names are copied into a new list. AssemblyLocalName
    /// and DebuggerDisplay are not copied, so the copy keeps its defaults, null and empty.
    /// </summary>
    public BoDataType Clone()
    {
        BoDataType newType = new BoDataType();
        newType.Name = Name;
        newType.LocalName = LocalName;
        newType.AssemblyName = AssemblyName;
        newType.BaseName = BaseName;
        newType.LocalBaseName = LocalBaseName;
        newType.Type = Type;
        foreach (var String in GenericTypes)
        {
            newType.GenericTypes.Add(String);
        }

        newType.ContainerType = ContainerType;
        foreach (var Field in Fields)
        {
            newType.Fields.Add(Field.Clone());
        }

        newType.IsValueType = IsValueType;
        newType.Description = Description;
        newType.IsObsolete = IsObsolete;
        newType.ObsoleteMessage = ObsoleteMessage;
        return newType;
    }

    /// <summary>
    /// Vroti Field, pokud existuje, jinak vraci null.
    /// </summary>
    public BoField GetField(string name)
    {
        // Case-sensitive match on Name; each field checked before a match needs a non-null Name.
        foreach (var Field in Fields)
        {
            if (Field.Name.Equals(name))
            {
                return Field;
            }
        }

        return null;
    }

    /// <summary>
    /// Ordinal, case-sensitive comparison; if either name is null or empty the result is false, so
    /// two unnamed types never count as equal.
    /// </summary>
    public bool Equals(string typeName)
    {
        if (string.IsNullOrEmpty(typeName))
        {
            return false;
        }

        if (string.IsNullOrEmpty(this.Name))
        {
            return false;
        }

        return this.Name.Equals(typeName);
    }

    public bool Equals(BoDataType pType)
    {
        return Equals(pType.Name);
    }
}
