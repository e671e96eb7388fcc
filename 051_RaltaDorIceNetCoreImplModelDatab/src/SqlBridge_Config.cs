/*
 * Builds the SQLBridge configuration from XML and decodes the routing ids of SQLBridge objects and
 * relationships. Configuration.Parse reads objTypes/objType and relTypes/relType elements into a
 * SqlBridgeConfiguration keyed by type name. ObjIdRouting and RelIdRouting each take an id of the
 * form "!<typeId>,<fields>", look the type up by id in the repository, and find its configuration
 * under that type's name. They then split the field part on '|' into exactly NumberOfIdFields
 * decoded values. For relationships stored natively, a part ending in '~' that precedes the fields
 * is taken as the external instance.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using System.Xml;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// Data type for the SQLBridge routings in ObjId form.
    /// </summary>
    internal class ObjIdRouting
    {
        public string ObjTypeId;
        /// <summary>
        /// Holds the decoded id field values in the order they appear in the id.
        /// </summary>
        public string[] _internalFieldValues;

        /// <summary>
        /// Parsing errors are raised as 4602, and a type with no SQLBridge configuration is raised
        /// as 4600.
        /// </summary>
        public ObjIdRouting(IRepository pRepository, SqlBridgeConfiguration pConfig, string objectId)
        {
            // Decode objectId
            if (string.IsNullOrEmpty(objectId))
                ExceptionHelper.ThrowDatabaseError4602(null, "objectId parameter is empty");
            if (!objectId.StartsWith("!"))
                ExceptionHelper.ThrowDatabaseError4602(null, "Invalid objectId parameter [" + objectId + "]");
            // The first comma ends the type id, so a type id cannot contain a comma, while the
            // field part may.
            int pos = objectId.IndexOf(",");
            if (pos < 0)
                ExceptionHelper.ThrowDatabaseError4602(null, "Invalid objectId parameter [" + objectId + "]");
            // For "!17,a|b", objTypeId is "17" and idFields is "a|b".
            string objTypeId = objectId.Substring(1, pos - 1);
            string idFields = objectId.Substring(pos + 1);

            ObjTypeId = objTypeId;

            // Try to find a config for the given ObjType
            ObjTypeConfig objConfig;
            // The configuration is keyed by type name, not by id, so the id is first resolved to
            // its type through the repository.
            if (!pConfig.ObjTypes.TryGetValue(pRepository.GetObjTypeById(objTypeId).Name, out objConfig))
                ExceptionHelper.ThrowDatabaseError4600(null, "ObjType [ID=" + objTypeId + "] is not configured for SQLBridge.");
            int numberOfIdFields = objConfig.NumberOfIdFields;

            string[] splitParams = idFields.Split('|');
            // For "a|b" the split gives 2 pieces; with NumberOfIdFields set to 3 this raises 4602.
            // Each piece is decoded only after the split.
            if (splitParams.Length != numberOfIdFields)
                ExceptionHelper.ThrowDatabaseError4602(
                    null,
                    "numberOfIdFields mismatch: Specified [" + numberOfIdFields + "], actual [" + splitParams.Length + "].");

            _internalFieldValues = new string[numberOfIdFields];
            for (int i = 0; i < numberOfIdFields; ++i)
                _internalFieldValues[i] = StringUtil.DecodeStringFieldFromEscapedString(splitParams[i], '|');
        }
    }

    /// <summary>
    /// Data type for the SQLBridge routings in RelId form.
    /// </summary>
    internal class RelIdRouting
    {
        public string RelTypeId;
        /// <summary>
        /// Holds the decoded id field values of the relationship, in the order they appear in the
        /// id.
        /// </summary>
        public string[] _internalIdFields;
        public string ExternalInstance;
        public string ExternalIdField;

        /// <summary>
        /// The same id layout as ObjIdRouting, but errors are raised as 4603, and native storage
        /// types carry an extra instance prefix.
        /// </summary>
        public RelIdRouting(IRepository pRepository, SqlBridgeConfiguration pConfig, string relationshipId)
        {
            // Decode relationshipId
            if (string.IsNullOrEmpty(relationshipId))
                ExceptionHelper.ThrowDatabaseError4603(null, "relationshipId parameter is empty");
            if (!relationshipId.StartsWith("!"))
                ExceptionHelper.ThrowDatabaseError4603(null, "Invalid relationshipId parameter [" + relationshipId + "]");
            int pos = relationshipId.IndexOf(",");
            if (pos < 0)
                ExceptionHelper.ThrowDatabaseError4603(null, "Invalid relationshipId parameter [" + relationshipId + "]");
            string relTypeId = relationshipId.Substring(1, pos - 1);
            string idFields = relationshipId.Substring(pos + 1);

            RelTypeId = relTypeId;

            // Try to find a config for the given RelType
            RelTypeConfig relConfig;
            if (!pConfig.RelTypes.TryGetValue(pRepository.GetRelTypeById(relTypeId).Name, out relConfig))
                ExceptionHelper.ThrowDatabaseError4600(null, "RelType [ID=" + RelTypeId + "] is not configured for SQLBridge.");

            // For native storage, "inst~x|y" sets ExternalInstance to "inst", and ExternalIdField
            // and the remaining idFields to "x|y".
            if (relConfig.StorageType == RelationshipStorageType.Native || relConfig.StorageType == RelationshipStorageType.NativeHistorizable)
            {
                int posTilde = idFields.IndexOf("~");
                ExternalInstance = idFields.Substring(0, posTilde);
                idFields = idFields.Substring(posTilde + 1);
                ExternalIdField = idFields;
            }

            int numberOfIdFields = relConfig.NumberOfIdFields;

            string[] splitParams = idFields.Split('|');
            // The message includes the field part after any instance prefix is removed, which
            // helps trace a mismatch.
            if (splitParams.Length != numberOfIdFields)
                ExceptionHelper.ThrowDatabaseError4603(
                    null,
                    "numberOfIdFields mismatch: Specified [" + numberOfIdFields + 
                    "], actual [" + splitParams.Length + "], idFields [" + idFields + "]");

            _internalIdFields = new string[numberOfIdFields];
            for (int i = 0; i < numberOfIdFields; ++i)
                _internalIdFields[i] = StringUtil.DecodeStringFieldFromEscapedString(splitParams[i], '|');
        }
    }

    /// <summary>
    /// Utility class for parsing the SQLBridge configuration.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// Parses XML content to SqlBridgeConfiguration.
        /// </summary>
        public static SqlBridgeConfiguration Parse(XmlElement xeConfig)
        {
            // Types are stored by their name attribute, which is the key the routing classes look
            // up.
            SqlBridgeConfiguration retVal = new SqlBridgeConfiguration();

            // Paths are relative to the given element, so it must be the parent of objTypes and
            // relTypes.
            foreach (XmlElement xeObjType in xeConfig.SelectNodes("objTypes/objType"))
            {
                ObjTypeConfig c = new ObjTypeConfig();
                // Object types parsed here always use standard storage.
                c.StorageType = ObjectStorageType.Standard;

                c.SqlViewName = xeObjType.GetAttribute("sqlView");
                // When the attribute is absent, NumberOfIdFields keeps whatever value a new
                // ObjTypeConfig starts with; a non-numeric value makes Int32.Parse throw.
                if (xeObjType.HasAttribute("numberOfIdFields"))
                    c.NumberOfIdFields = Int32.Parse(xeObjType.GetAttribute("numberOfIdFields"));

                // A later objType with the same name replaces the earlier one.
                retVal.ObjTypes[xeObjType.GetAttribute("name")] = c;
            }

            foreach (XmlElement xeRelType in xeConfig.SelectNodes("relTypes/relType"))
            {
                RelTypeConfig c = new RelTypeConfig();

                c.StorageType = Util.ParseEnum<RelationshipStorageType>(xeRelType.GetAttribute("storageType"), false);
                // Native storage keeps no view; instead each fieldMatch child maps a native field
                // to an external SQL column.
                if (c.StorageType == RelationshipStorageType.Native || c.StorageType == RelationshipStorageType.NativeHistorizable)
                {
                    c.ImplicitFieldMatches = new List<ImplicitFieldMatch>();
                    foreach (XmlElement xeFieldMatch in xeRelType.SelectNodes("fieldMatch"))
                    {
                        ImplicitFieldMatch c_match = new ImplicitFieldMatch();
                        c_match.NativeFieldType = Util.ParseEnum<FieldType>(xeFieldMatch.GetAttribute("fieldType"), false);
                        // Attribute declaration and definition names are read only for native
                        // attribute fields.
                        if (c_match.NativeFieldType == FieldType.NativeAttribute)
                        {
                            c_match.NativeAttrDeclTypeName = xeFieldMatch.GetAttribute("attrDeclTypeName");
                            c_match.NativeAttrDefName = xeFieldMatch.GetAttribute("attrDefName");
                        }
                        c_match.ExternalColumnName = xeFieldMatch.GetAttribute("sqlColumn");

                        c.ImplicitFieldMatches.Add(c_match);
                    }
                }
                else if (c.StorageType == RelationshipStorageType.External)
                {
                    c.SqlViewName = xeRelType.GetAttribute("sqlView");
                    if (xeRelType.HasAttribute("numberOfIdFields"))
                        c.NumberOfIdFields = Int32.Parse(xeRelType.GetAttribute("numberOfIdFields"));
                }

                // A later relType with the same name replaces the earlier one.
                retVal.RelTypes[xeRelType.GetAttribute("name")] = c;
            }

            return retVal;
        }
    }
}
