/*
 * Caches one user's profile for a repository, with the user name passed as the context.
 * ReadFromRepository copies the account fields, and copies the personal fields from the user's
 * business object when one exists. It then walks the user type's forward relation types: those
 * whose names end in UserAttributes or UserSettings and that point back at the user type fill the
 * two dictionaries. Their values are XML text from ToCachedValue, which turns integers under an
 * integer-enum annotation into enum names. UserData.GetTimezoneInfo resolves the stored timezone
 * with a fallback to the local zone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.CommonCache;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;

namespace RaltaDor.IceNet.Domain.UserManagement.CommonCache
{
    [Serializable]
    [CommonCache(Expiration = 10 * 60, UseMemoryCache = true, DelayMemorySync = 2)]
    public class UserDataCache : CommonCacheBase<UserDataCache>
    {
        /// <summary>
        /// Null until ReadFromRepository runs; after that it holds the account and personal fields
        /// of the user named by the context.
        /// </summary>
        public UserData User;

        /// <summary>
        /// Each TryGetSettingsValue overload sets value to its type's default and returns false
        /// without reading UserSettings, so callers always take their fallback path.
        /// </summary>
        public bool TryGetSettingsValue(string name, out string value)
        {
            value = null;
            return false;
        }

        public bool TryGetSettingsValue(string name, out bool value)
        {
            value = default(bool);
            return false;
        }

        public bool TryGetSettingsValue(string name, out long value)
        {
            value = default(long);
            return false;
        }

        public bool TryGetSettingsValue(string name, out double value)
        {
            value = default(double);
            return false;
        }

        public bool TryGetSettingsValue(string name, out DateTime value)
        {
            value = default(DateTime);
            return false;
        }

        /// <summary>
        /// The context is the user name, so each cache instance is built for a single user and an
        /// empty context is rejected.
        /// </summary>
        protected override void ReadFromRepository(IDatabaseRepository pRepository, string context)
        {
            if (string.IsNullOrEmpty(context))
                throw new ApplicationException("UserDataCache: context must not be null or empty.");

            s_pLog.DebugFormat("UserDataCache.ReadFromRepository [Context={0}]...", context);

            RaltaDor.IceNet.Core.Database.UserManagement.IUser pUser = pRepository.GetUserByName(context);

            BusinessObjects.IUser pUserObject;
            UserAttributeSet pUserAttrib = null;
            // With no business object, pUserAttrib stays null and the personal fields of User stay
            // null; the relation scan below runs only for a non-null pUserObject.
            if (UserManagementUtils.TryGetUserObject(pRepository, pUser, out pUserObject))
                pUserAttrib = pUserObject.GetAttributes();

            UserManagementConfig pConfig = RepositoryConfigBase<UserManagementConfig>.Settings[pRepository];

            User = new UserData();
            User.Id = pUser.Id;
            User.Name = pUser.Name;
            User.Description = pUser.Description;
            User.ExternalId = pUser.ExternalId;
            // Only whether a hash exists is kept; the hash itself is not copied into the cache.
            User.HasPassword = !string.IsNullOrEmpty(pUser.PasswordHash);

            if (pUserAttrib != null)
            {
                User.FirstName = pUserAttrib.FirstName;
                User.LastName = pUserAttrib.LastName;
                User.EmailAddress = pUserAttrib.EmailAddress;
                User.PhoneNumber = pUserAttrib.PhoneNumber;
                User.MobilePhoneNumber = pUserAttrib.MobilePhoneNumber;
                User.Department = pUserAttrib.Department;
                User.Company = pUserAttrib.Company;
                User.Timezone = pUserAttrib.Timezone;
                User.Language = pUserAttrib.Language;
            }

            // Scan object type relationships for AnnotationRowAttributes (UserAttributes/UserSettings)
            if (pUserObject != null)
            {
                IObjType pUserObjType = pUserObject.ObjType;
                foreach (IRelType pRelType in pUserObjType.GetRelTypes(RelDirection.Forward, false))
                {
                    // Relation types are recognised by name: a name ending in UserAttributes whose
                    // only target type is the user type itself marks a per-user attribute
                    // category.
                    if (pRelType.Name.EndsWith("UserAttributes"))
                    {
                        IObjType[] pRelTypeTargetObjTypes = pRelType.GetRelatedTypes(Direction.To);
                        if (pRelTypeTargetObjTypes.Length == 1 && pRelTypeTargetObjTypes[0] == pUserObjType)
                        {
                            int pSepSign = pRelType.Name.LastIndexOf('.');
                            if (pSepSign >= 0)
                            {
                                // The category is the part between the last dot and the suffix:
                                // "Ns.ProfileUserAttributes" has length 24 and its dot at 2, so
                                // Substring(3, 24 - 2 - 1 - 14) yields "Profile";
                                // "Ns.UserAttributes" yields an empty category.
                                string pCategoryName = pRelType.Name.Substring(pSepSign + 1, pRelType.Name.Length - pSepSign - 1 - "UserAttributes".Length);
                                // Only an optional single relationship (C0_1) is read; C1,
                                // Aggregation and any other cardinality add no entries.
                                switch (pRelType.CardinalityTo)
                                {
                                    case Cardinality.C0_1:
                                        IRelationship pRelationship;
                                        if (pUserObject.TryGetSingleRelationship(pRelType, RelDirection.Forward, out pRelationship))
                                        {
                                            foreach (RelAttrValue pAssignedRelAttrValue in pRelationship.GetAttrValues())
                                            {
                                                // Keys take the form Category.AttrName, e.g.
                                                // "Profile.Color"; the indexer overwrites, so a
                                                // repeated key keeps the last value, and unassigned
                                                // values are stored too, with IsValueAssigned false.
                                                UserAttributes[pCategoryName + "." + pAssignedRelAttrValue.AttrDef.Name] = new UserAttributeValue
                                                {
                                                    ValueType = pAssignedRelAttrValue.AttrDef.AttrType.ValueType,
                                                    IsValueAssigned = pAssignedRelAttrValue.IsValueAssigned,
                                                    Value = ToCachedValue(pRepository, pAssignedRelAttrValue)
                                                };
                                            }
                                        }
                                        break;
                                    case Cardinality.C1:
                                    case Cardinality.Aggregation:
                                        break;
                                }
                            }
                        }
                    }
                    else if (pRelType.Name.EndsWith("UserSettings"))
                    {
                        IObjType[] pRelTypeTargetObjTypes = pRelType.GetRelatedTypes(Direction.To);
                        if (pRelTypeTargetObjTypes.Length == 1 && pRelTypeTargetObjTypes[0] == pUserObjType)
                        {
                            int pSepSign = pRelType.Name.LastIndexOf('.');
                            if (pSepSign >= 0)
                            {
                                // The suffix is 12 characters here: "Ns.UiUserSettings" has length
                                // 17 and its dot at 2, so Substring(3, 17 - 2 - 1 - 12) yields
                                // "Ui".
                                string pCategoryName = pRelType.Name.Substring(pSepSign + 1, pRelType.Name.Length - pSepSign - 1 - "UserSettings".Length);
                                switch (pRelType.CardinalityTo)
                                {
                                    case Cardinality.C0_1:
                                        IRelationship pRelationship;
                                        if (pUserObject.TryGetSingleRelationship(pRelType, RelDirection.Forward, out pRelationship))
                                        {
                                            foreach (RelAttrValue pAssignedRelAttrValue in pRelationship.GetAttrValues())
                                            {
                                                UserSettings[pCategoryName + "." + pAssignedRelAttrValue.AttrDef.Name] = new UserAttributeValue
                                                {
                                                    ValueType = pAssignedRelAttrValue.AttrDef.AttrType.ValueType,
                                                    IsValueAssigned = pAssignedRelAttrValue.IsValueAssigned,
                                                    Value = ToCachedValue(pRepository, pAssignedRelAttrValue)
                                                };
                                            }
                                        }
                                        break;
                                    case Cardinality.C1:
                                    case Cardinality.Aggregation:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The XML text of an attribute value; an integer attribute named by an integer-enum annotation is kept by the
        /// name of its value, as the service's uncached read (MapAttributeEnum) gives it.
        /// </summary>
        private static string ToCachedValue(IDatabaseRepository pRepository, RelAttrValue pAttrValue)
        {
            // Starts from the plain XML text of the value, which is returned unchanged unless the
            // enum mapping below applies.
            string value = XmlAttrValueConvert.ToXmlAttrValue(pAttrValue.AttrDef.AttrType.ValueType, pAttrValue.Value);
            IObjType objType;
            // Mapping needs an assigned integer value and the annotation type in the repository;
            // otherwise the XML text stands.
            if (pAttrValue.IsValueAssigned && pAttrValue.AttrDef.AttrType.ValueType == AttrValueType.Integer
                && pRepository.TryGetObjTypeByName("IceNet.UserManagement.IntegerEnumAnnotation", out objType))
            {
                var annotations = pAttrValue.AttrDef.AttrType.GetAnnotations<IIntegerEnumAnnotation>(objType);
                // Only the first annotation found on the attribute type is used.
                if (annotations.Length > 0)
                {
                    // Reset so that a value below every row's IntegerValue yields an empty string
                    // rather than its number.
                    value = "";
                    // Rows run in ascending IntegerValue, so the last row not above the value
                    // wins: with rows 0 Low, 10 Mid and 20 High, a value of 15 gives Mid, 20 gives
                    // High and -1 gives an empty string.
                    foreach (IntegerEnumAnnotationTableAttributeRow enumValue in annotations[0].GetTableAttributes().OrderBy(i => i.IntegerValue))
                    {
                        if (Convert.ToInt64(pAttrValue.Value) >= enumValue.IntegerValue)
                            value = enumValue.EnumValue;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Keyed Category.AttrName, from relations whose names end in UserAttributes.
        /// </summary>
        public Dictionary<string, UserAttributeValue> UserAttributes = new Dictionary<string, UserAttributeValue>();
        /// <summary>
        /// Keyed the same way, from relations whose names end in UserSettings; the
        /// TryGetSettingsValue overloads do not read it.
        /// </summary>
        public Dictionary<string, UserAttributeValue> UserSettings = new Dictionary<string, UserAttributeValue>();

        /// <summary>
        /// A flat copy of the user's account and personal fields; the personal fields stay null
        /// when the user has no business object.
        /// </summary>
        [Serializable]
        public class UserData
        {
            public string Id;
            public string Name;
            public string Description;
            public string ExternalId;
            public bool HasPassword;
            public string FirstName;
            public string LastName;
            public string EmailAddress;
            public string PhoneNumber;
            public string MobilePhoneNumber;
            public string Department;
            public string Company;
            public string Timezone;
            public string Language;

            /// <summary>
            /// Falls back to the local zone when Timezone is null or empty or names no known system
            /// zone; only TimeZoneNotFoundException is caught, and an unknown id is logged as a
            /// warning with the user's Id.
            /// </summary>
            public TimeZoneInfo GetTimezoneInfo()
            {
                TimeZoneInfo pTimezoneInfo = TimeZoneInfo.Local;
                if (!string.IsNullOrEmpty(Timezone))
                {
                    try
                    {
                        pTimezoneInfo = TimeZoneInfo.FindSystemTimeZoneById(Timezone);
                    }
                    catch (TimeZoneNotFoundException)
                    {
                        s_pLog.WarnFormat("UserDataCache: timezone for user [ID={0}] not valid.", Id);
                    }
                }
                return pTimezoneInfo;
            }
        }

        /// <summary>
        /// One cached relation attribute value: its type, whether it was assigned, and its text
        /// from ToCachedValue, which is the enum name for integer-enum attributes.
        /// </summary>
        [Serializable]
        public class UserAttributeValue
        {
            public AttrValueType ValueType;
            public bool IsValueAssigned;
            public string Value;
        }

        #region Members

        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.um.cc");

        #endregion
    }
}
