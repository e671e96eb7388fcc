/*
 * One field of an analyzed type: its name, its type name, and flags for validation, obsolescence
 * and inheritance. Clone copies every member into a new instance; all of them are strings or
 * bools, so the copy shares no mutable state with the original.
 */
using System;
using System.Diagnostics;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine
{
    [Serializable]
    [DebuggerDisplay("Name:[{Name}], Type:[{Type}]")]
    public class BoField
    {
        public string Name;
        /// <summary>
        /// A type name, which may be null; GetReferencedTypes skips fields whose Type is null.
        /// </summary>
        public string Type;
        public string Description = "";
        public bool IsRequired = false;
        public bool IsRequiredAllowEmptyStrings = false;
        public bool IsObsolete = false;
        public string ObsoleteMessage;
        public bool Inherited = false; // zdedeno z nadrazene tridy

        public BoField Clone()
        {
            BoField newField = new BoField();
            newField.Name = Name;
            newField.Type = Type;
            newField.Description = Description;
            newField.IsRequired = IsRequired;
            newField.IsRequiredAllowEmptyStrings = IsRequiredAllowEmptyStrings;
            newField.IsObsolete = IsObsolete;
            newField.ObsoleteMessage = ObsoleteMessage;
            newField.Inherited = Inherited;
            return newField;
        }
    }
}
