using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Xml;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Serialization;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Provides metadata information for loading additional attributes of relationships that are implemented in description sets.
    /// </summary>
    public class AdditionalRelAttributes
    {
        #region ***** private fields *****

        /// <summary>
        /// The implementing BC's object type.
        /// </summary>
        private IObjType mObjType = null;

        /// <summary>
        /// The posical relationship type name suffix that indicates that additional attributes are implemented.
        /// E.g. "_073e182d4ae54f0ba807ffb8c157e6e9".
        /// </summary>
        private string mRelTypeNamePostfix = "";

        #endregion

        #region ***** constructor *****

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="pObjType">The implementing BC's object type, e.g. "Person_073e182d4ae54f0ba807ffb8c157e6e9".</param>
        /// <param name="relTypeNamePostfix">The additional attributes relationship type name suffix that indicates that this type needs to be processed.</param>
        public AdditionalRelAttributes(IObjType pObjType, string relTypeNamePostfix)
        {
            // The postfix is checked with the extra true flag, unlike the object type.
            ExceptionUtils.CheckParamNotNull("pObjType", pObjType);
            ExceptionUtils.CheckParamNotNull("relTypeNamePostfix", relTypeNamePostfix, true);

            this.mObjType = pObjType;
            this.mRelTypeNamePostfix = relTypeNamePostfix;
        }
        #endregion

        #region ***** public members *****

        /// <summary>
        /// Returns metadata for all implemented additional attributes.
        /// </summary>
        public AdditionalAttributeDefinitionInfo[] GetAttributeDefinitions()
        {
            List<AdditionalAttributeDefinitionInfo> additionalAttributeDefinitions = new List<AdditionalAttributeDefinitionInfo>();

            foreach (IRelType relType in this.mObjType.GetRelTypes(RelDirection.Forward, true))
            {
                // Only relationship types whose name ends with the postfix carry additional
                // attributes; an empty postfix matches every outgoing relationship type.
                if (relType.Name.EndsWith(this.mRelTypeNamePostfix))
                {
                    // check to_type of outgoing relation, get single type
                    IObjType[] toTypes = relType.GetRelatedTypes(Direction.To);
                    // A relationship type with several or no target types is skipped, because a
                    // single target type is required for the type check below.
                    if (toTypes.Length == 1)
                    {
                        // check if referenced type is the implementing type or an inherited type
                        if (toTypes[0] == this.mObjType || this.mObjType.IsSubtypeOf(toTypes[0]))
                        {
                            // get subject, last part after the last dot
                            int subjectIndex = relType.Name.LastIndexOf('.');
                            // Names without a dot have no subject and are skipped.
                            if (subjectIndex >= 0)
                            {
                                // The subject is the name part after the last dot with the postfix
                                // cut off, e.g. "Pkg.Color_abc" with postfix "_abc" gives 11 - 3 -
                                // 1 - 4 = "Color". EndsWith above guarantees the postfix fits, so
                                // the length is never negative.
                                string subject = relType.Name.Substring(subjectIndex + 1, relType.Name.Length - subjectIndex - 1 - this.mRelTypeNamePostfix.Length);

                                // we only support 1:1 relationships, else we wouldn't know what to do with multiple referenced children
                                if (relType.CardinalityTo == Cardinality.C0_1)
                                {
                                    foreach (IRelAttrDef relAttrDef in relType.GetAttrDefs())
                                    {
                                        AdditionalAttributeDefinitionInfo attributeDefinition = GetAttributeDefinitionInfo(subject, relAttrDef);
                                        additionalAttributeDefinitions.Add(attributeDefinition);
                                    }

                                }
                            }
                        }
                    }
                }
            }

            return additionalAttributeDefinitions.ToArray();
        }

        /// <summary>
        /// Returns metadata with attribute values for all implemented additional attributes.
        /// Attribute values are based on attribute definitions.
        /// </summary>
        public AdditionalAttributeValueInfo[] GetAttributesTemplate()
        {
            List<AdditionalAttributeValueInfo> additionalAttributes = new List<AdditionalAttributeValueInfo>();

            foreach (IRelType relType in this.mObjType.GetRelTypes(RelDirection.Forward, true))
            {
                if (relType.Name.EndsWith(this.mRelTypeNamePostfix))
                {
                    // check to_type of outgoing relation, get single type
                    IObjType[] toTypes = relType.GetRelatedTypes(Direction.To);
                    if (toTypes.Length == 1)
                    {
                        // check if referenced type is the implementing type or an inherited type
                        if (toTypes[0] == this.mObjType || this.mObjType.IsSubtypeOf(toTypes[0]))
                        {
                            // get subject, last part after the last dot
                            int subjectIndex = relType.Name.LastIndexOf('.');
                            if (subjectIndex >= 0)
                            {
                                string subject = relType.Name.Substring(subjectIndex + 1, relType.Name.Length - subjectIndex - 1 - this.mRelTypeNamePostfix.Length);

                                // we only support 1:1 relationships, else we wouldn't know what to do with multiple referenced children
                                if (relType.CardinalityTo == Cardinality.C0_1)
                                {
                                    foreach (IRelAttrDef relAttrDef in relType.GetAttrDefs())
                                    {
                                        AdditionalAttributeValueInfo additionalAttribute = GetAttributeValueInfo(subject, relAttrDef, false, null);
                                        additionalAttributes.Add(additionalAttribute);
                                    }

                                }
                            }
                        }
                    }
                }
            }

            // Each returned entry carries the type's default value, serialized, with
            // IsValueAssigned false.
            return additionalAttributes.ToArray();
        }

        /// <summary>
        /// Returns metadata with attribute values for all implemented additional attributes for a specific object.
        /// </summary>
        public AdditionalAttributeValueInfo[] GetAttributes(IObject pObject)
        {
            List<AdditionalAttributeValueInfo> additionalAttributes = new List<AdditionalAttributeValueInfo>();

            foreach (IRelType relType in this.mObjType.GetRelTypes(RelDirection.Forward, true))
            {
                if (relType.Name.EndsWith(this.mRelTypeNamePostfix))
                {
                    // check to_type of outgoing relation, get single type
                    IObjType[] toTypes = relType.GetRelatedTypes(Direction.To);
                    if (toTypes.Length == 1)
                    {
                        // check if referenced type is the implementing type or an inherited type
                        if (toTypes[0] == this.mObjType || this.mObjType.IsSubtypeOf(toTypes[0]))
                        {
                            // get subject, last part after the last dot
                            int subjectIndex = relType.Name.LastIndexOf('.');
                            if (subjectIndex >= 0)
                            {
                                string subject = relType.Name.Substring(subjectIndex + 1, relType.Name.Length - subjectIndex - 1 - this.mRelTypeNamePostfix.Length);

                                //we only support 1:1 relationships, else we wouldn't know what to do with multiple referenced children
                                if (relType.CardinalityTo == Cardinality.C0_1)
                                {
                                    IRelationship rel;
                                    // With no relationship on the object, the template built from
                                    // the definitions is returned instead, so every subject still
                                    // lists all its attributes, each marked as unassigned.
                                    if (pObject.TryGetSingleRelationship(relType, RelDirection.Forward, out rel))
                                    {
                                        foreach (RelAttrValue relAttrValue in rel.GetAttrValues())
                                        {
                                            AdditionalAttributeValueInfo additionalAttribute 
                                                = GetAttributeValueInfo(subject, relAttrValue.AttrDef, relAttrValue.IsValueAssigned, relAttrValue.Value);
                                            additionalAttributes.Add(additionalAttribute);
                                        }
                                    }
                                    else
                                    {
                                        foreach (IRelAttrDef relAttrDef in relType.GetAttrDefs())
                                        {
                                            AdditionalAttributeValueInfo additionalAttribute = GetAttributeValueInfo(subject, relAttrDef, false, null);
                                            additionalAttributes.Add(additionalAttribute);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return additionalAttributes.ToArray();
        }


        /// <summary>
        /// Sets additional attributes for the specified object.
        /// </summary>
        public void SetAttributes(IObject pObject, AdditionalAttributeValueInfo[] aAdditionalAttributes)
        {
            ExceptionUtils.CheckParamNotNull("aAdditionalAttributes", aAdditionalAttributes);

            foreach (IRelType relType in this.mObjType.GetRelTypes(RelDirection.Forward, true))
            {
                if (relType.Name.EndsWith(this.mRelTypeNamePostfix))
                {
                    // check to_type of outgoing relation, get single type
                    IObjType[] toTypes = relType.GetRelatedTypes(Direction.To);
                    if (toTypes.Length == 1)
                    {
                        // check if referenced type is the implementing type or an inherited type
                        if (toTypes[0] == this.mObjType || this.mObjType.IsSubtypeOf(toTypes[0]))
                        {
                            // get subject, last part after the last dot
                            int subjectIndex = relType.Name.LastIndexOf('.');
                            if (subjectIndex >= 0)
                            {
                                string subject = relType.Name.Substring(subjectIndex + 1, relType.Name.Length - subjectIndex - 1 - this.mRelTypeNamePostfix.Length);

                                // we only support 1:1 relationships, else we wouldn't know what to do with multiple referenced children
                                if (relType.CardinalityTo == Cardinality.C0_1)
                                {
                                    IRelationship rel;
                                    if (!pObject.TryGetSingleRelationship(relType, RelDirection.Forward, out rel))
                                    {
                                        // only create relationship if there is at least one attribute with a value
                                        if (aAdditionalAttributes.Any(aa => aa.Subject == subject && aa.IsValueAssigned))
                                        {
                                            // create linked group object
                                            rel = relType.CreateRelationship(pObject, pObject, "");
                                        }
                                    }

                                    // rel stays null when no relationship exists and nothing is
                                    // assigned; then this subject is skipped entirely.
                                    if (rel != null)
                                    {
                                        RelAttrValue[] relAttrValues = rel.GetAttrValues();

                                        // set values of current relatioship
                                        for (int i = 0; i < relAttrValues.Length; i++)
                                        {
                                            RelAttrValue relAttrValue = relAttrValues[i];
                                            // Entries are matched by subject and attribute name;
                                            // with duplicates, only the first match is applied,
                                            // and attributes with no matching entry keep their
                                            // current value.
                                            AdditionalAttributeValueInfo aa =
                                                aAdditionalAttributes.FirstOrDefault(x => x.Subject == subject && x.Name == relAttrValue.AttrDef.Name);
                                            if (aa != null)
                                            {
                                                // An entry without an assigned value clears a stored
                                                // value; if nothing is stored, the call is skipped.
                                                if (!aa.IsValueAssigned && relAttrValue.IsValueAssigned)
                                                {
                                                    rel.SetAttrValue(relAttrValue.AttrDef, null);
                                                }
                                                else if (aa.IsValueAssigned)
                                                {
                                                    // The incoming string is converted with the
                                                    // attribute's own value type, so it must use the
                                                    // same serialized form that GetAttributes produces.
                                                    AttrValueType anAttrValueType = relAttrValue.AttrDef.AttrType.ValueType;
                                                    rel.SetAttrValue(
                                                        relAttrValue.AttrDef,
                                                        XmlAttrValueConvert.ToModelAttrValue(anAttrValueType, aa.Value));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        #endregion

        #region ***** private members *****

        /// <summary>
        /// Returns the attribute value information structure.
        /// </summary>
        private AdditionalAttributeValueInfo GetAttributeValueInfo(string subject, IRelAttrDef relAttrDef, bool isValueAssigned, object anAttrValue)
        {
            // Each enum value is paired with its display text from the attribute type, so clients
            // can show choices without loading the model.
            var fnAdditionalAttributeEnumValueInfo = new Func<string, AdditionalRelAttributes.AdditionalAttributeEnumValueInfo>(a =>
            {
                return new AdditionalRelAttributes.AdditionalAttributeEnumValueInfo { Value = a, DisplayValue = ModelUtils.GetEnumDisplayValue(relAttrDef.AttrType, a) };
            });

            AdditionalAttributeValueInfo additionalAttribute = new AdditionalAttributeValueInfo()
            {
                Subject = subject,
                Name = relAttrDef.Name,
                DisplaySubject = ModelUtils.GetDisplayName(relAttrDef.RelType),
                DisplayName = ModelUtils.GetDisplayName(relAttrDef),
                Description = ModelUtils.GetDescription(relAttrDef),
                ValueType = relAttrDef.AttrType.ValueType,
                IsBulk = relAttrDef.StorageType == AttrStorageType.Bulk,
                IsValueAssigned = isValueAssigned,
            };

            // EnumValues is filled only for enum attributes and stays null for all other value
            // types.
            if (relAttrDef.AttrType.ValueType == AttrValueType.Enum)
            {
                additionalAttribute.EnumValues = relAttrDef.AttrType.GetEnumValues().Select(fnAdditionalAttributeEnumValueInfo).ToArray();
            }

            // Unassigned attributes still get a serialized default value, so callers must read
            // IsValueAssigned to tell a real value from the default.
            if (isValueAssigned)
            {
                additionalAttribute.Value = XmlAttrValueConvert.ToXmlAttrValue(relAttrDef.AttrType.ValueType, anAttrValue);
            }
            else
            {
                additionalAttribute.Value = XmlAttrValueConvert.ToXmlAttrValue(relAttrDef.AttrType.ValueType, ModelUtils.GetDefaultValue(relAttrDef.AttrType.ValueType));
            }

            return additionalAttribute;
        }

        /// <summary>
        /// Returns the attribute definition information structure.
        /// </summary>
        private AdditionalAttributeDefinitionInfo GetAttributeDefinitionInfo(string subject, IRelAttrDef relAttrDef)
        {
            var fnAdditionalAttributeEnumValueInfo = new Func<string, AdditionalRelAttributes.AdditionalAttributeEnumValueInfo>(a =>
            {
                return new AdditionalRelAttributes.AdditionalAttributeEnumValueInfo { Value = a, DisplayValue = ModelUtils.GetEnumDisplayValue(relAttrDef.AttrType, a) };
            });

            AdditionalAttributeDefinitionInfo attributeDefinition = new AdditionalAttributeDefinitionInfo()
            {
                Subject = subject,
                Name = relAttrDef.Name,
                DisplaySubject = ModelUtils.GetDisplayName(relAttrDef.RelType),
                DisplayName = ModelUtils.GetDisplayName(relAttrDef),
                Description = ModelUtils.GetDescription(relAttrDef),
                ValueType = relAttrDef.AttrType.ValueType,
                IsBulk = relAttrDef.StorageType == AttrStorageType.Bulk,
                AttrDefName = relAttrDef.Name,
                AttrDefId = relAttrDef.Id,
                RelTypeName = relAttrDef.RelType.Name,
                RelTypeId = relAttrDef.RelType.Id,
            };

            if (relAttrDef.AttrType.ValueType == AttrValueType.Enum)
            {
                attributeDefinition.EnumValues = relAttrDef.AttrType.GetEnumValues().Select(fnAdditionalAttributeEnumValueInfo).ToArray();
            }

            return attributeDefinition;
        }

        #endregion

        #region ***** Interface AdditionalAttributeInfo *****
        /// <summary>
        /// An enum value.
        /// </summary>
        [Description("An enum value.")]
        public class AdditionalAttributeEnumValueInfo
        {
            private string value;

            /// <summary>
            /// The value.
            /// </summary>
            [Description("The value.")]
            public string Value
            {
                get { return this.value; }
                set { this.value = value; }
            }

            private string displayValue;
            /// <summary>
            /// The value to be displayed.
            /// </summary>
            [Description("The value to be displayed.")]
            public string DisplayValue
            {
                get { return this.displayValue; }
                set { this.displayValue = value; }
            }
        }

        /// <summary>
        /// An additional attribute definition.
        /// </summary>
        [Description("An additional attribute definition.")]
        public class AdditionalAttributeDefinitionInfo
        {

            private string subject;
            /// <summary>
            /// The attribute subject.
            /// </summary>
            [Description("The attribute subject.")]
            public string Subject
            {
                get { return this.subject; }
                set { this.subject = value; }
            }

            private string name;
            /// <summary>
            /// The attribute name.
            /// </summary>
            [Description("The attribute name.")]
            public string Name
            {
                get { return this.name; }
                set { this.name = value; }
            }

            private string displaySubject;
            /// <summary>
            /// The attribute display subject.
            /// </summary>
            [Description("The attribute display subject.")]
            public string DisplaySubject
            {
                get { return this.displaySubject; }
                set { this.displaySubject = value; }
            }

            private string displayName;
            /// <summary>
            /// The attribute display name.
            /// </summary>
            [Description("The attribute display name.")]
            public string DisplayName
            {
                get { return this.displayName; }
                set { this.displayName = value; }
            }

            private string description;
            /// <summary>
            /// The attribute description.
            /// </summary>
            [Description("The attribute description.")]
            public string Description
            {
                get { return this.description; }
                set { this.description = value; }
            }

            private AttrValueType valueType;
            /// <summary>
            /// The value type.
            /// </summary>
            [Description("The value type.")]
            public AttrValueType ValueType
            {
                get { return this.valueType; }
                set { this.valueType = value; }
            }

            private AdditionalAttributeEnumValueInfo[] enumValues;
            /// <summary>
            /// The possible enum values.
            /// </summary>
            [Description("The possible enum values.")]
            public AdditionalAttributeEnumValueInfo[] EnumValues
            {
                get { return this.enumValues; }
                set { this.enumValues = value; }
            }

            private bool bulk;
            /// <summary>
            /// Indicates if the attribute can hold a bulk string.
            /// </summary>
            [Description("Indicates if the attribute can hold a bulk string.")]
            public bool IsBulk
            {
                get { return this.bulk; }
                set { this.bulk = value; }
            }

            private string relTypeName;
            /// <summary>
            /// The implementing relationship type name.
            /// </summary>
            [Description("The implementing relationship type name.")]
            public string RelTypeName
            {
                get { return this.relTypeName; }
                set { this.relTypeName = value; }
            }

            private string relTypeId;
            /// <summary>
            /// The implementing relationship type ID.
            /// </summary>
            [Description("The implementing relationship type ID.")]
            public string RelTypeId
            {
                get { return this.relTypeId; }
                set { this.relTypeId = value; }
            }

            private string attrDefName;
            /// <summary>
            /// The implementing attribute definition name.
            /// </summary>
            [Description("The implementing attribute definition name.")]
            public string AttrDefName
            {
                get { return this.attrDefName; }
                set { this.attrDefName = value; }
            }

            private string attrDefId;
            /// <summary>
            /// The implementing attribute definition ID.
            /// </summary>
            [Description("The implementing attribute definition ID.")]
            public string AttrDefId
            {
                get { return this.attrDefId; }
                set { this.attrDefId = value; }
            }
        }

        /// <summary>
        /// An additional attribute value.
        /// </summary>
        [Description("An additional attribute value.")]
        public class AdditionalAttributeValueInfo
        {

            private string subject;
            /// <summary>
            /// The attribute subject.
            /// </summary>
            [Description("The attribute subject.")]
            public string Subject
            {
                get { return this.subject; }
                set { this.subject = value; }
            }

            private string name;
            /// <summary>
            /// The attribute name.
            /// </summary>
            [Description("The attribute name.")]
            public string Name
            {
                get { return this.name; }
                set { this.name = value; }
            }

            private string displaySubject;
            /// <summary>
            /// The attribute display subject.
            /// </summary>
            [Description("The attribute display subject.")]
            public string DisplaySubject
            {
                get { return this.displaySubject; }
                set { this.displaySubject = value; }
            }

            private string displayName;
            /// <summary>
            /// The attribute display name.
            /// </summary>
            [Description("The attribute display name.")]
            public string DisplayName
            {
                get { return this.displayName; }
                set { this.displayName = value; }
            }

            private string description;
            /// <summary>
            /// The attribute description.
            /// </summary>
            [Description("The attribute description.")]
            public string Description
            {
                get { return this.description; }
                set { this.description = value; }
            }

            private AttrValueType valueType;
            /// <summary>
            /// The value type.
            /// </summary>
            [Description("The value type.")]
            public AttrValueType ValueType
            {
                get { return this.valueType; }
                set { this.valueType = value; }
            }

            private AdditionalAttributeEnumValueInfo[] enumValues;
            /// <summary>
            /// The possible enum values.
            /// </summary>
            [Description("The possible enum values.")]
            public AdditionalAttributeEnumValueInfo[] EnumValues
            {
                get { return this.enumValues; }
                set { this.enumValues = value; }
            }

            private bool bulk;
            /// <summary>
            /// Indicates if the attribute can hold a bulk string.
            /// </summary>
            [Description("Indicates if the attribute can hold a bulk string.")]
            public bool IsBulk
            {
                get { return this.bulk; }
                set { this.bulk = value; }
            }

            /// <summary>
            /// When false, Value holds the serialized default of the value type rather than a
            /// stored value.
            /// </summary>
            private bool isValueAssigned;
            /// <summary>
            /// Indicates if a value is assigned. If set to false, the attribute has no value assigned.
            /// </summary>
            [Description("Indicates if a value is assigned. If set to false, the attribute has no value assigned.")]
            public bool IsValueAssigned
            {
                get { return this.isValueAssigned; }
                set { this.isValueAssigned = value; }
            }

            /// <summary>
            /// Serialized with XmlAttrValueConvert for the attribute's ValueType; SetAttributes
            /// converts it back with the same type.
            /// </summary>
            private string attrValue;

            /// <summary>
            /// The serialized value.
            /// </summary>
            [Description("The serialized value.")]
            public string Value
            {
                get { return this.attrValue; }
                set { this.attrValue = value; }
            }

        }

        #endregion
    }
}
