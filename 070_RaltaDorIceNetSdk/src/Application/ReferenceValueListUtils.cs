using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Application
{
    /// <summary>
    /// Utilities for handling reference value list configuration.
    /// </summary>
    public static class ReferenceValueListUtils
    {
        #region [utils] 

        private static bool ListAttrTypesDeclaredAsReferenceValue(IAttrType attrType)
        {
            // Both conditions must hold: only string attribute types whose range specification is
            // exactly "[ReferenceValue]" count, and the comparison is ordinal and case-sensitive,
            // so "[referencevalue]" or added whitespace excludes the type.
            return attrType.ValueType == AttrValueType.String && attrType.RangeSpec == "[ReferenceValue]";
        }
        #endregion [utils]

        #region [administration]

        /// <summary>
        /// Get all attribute types declared as ReferenceValue.
        /// </summary>
        /// <param name="pRepository">The model repository.</param>
        /// <returns>The list of reference value attribute types.</returns>
        public static List<IAttrType> GetAttrTypes(IRepository pRepository)
        {
            // The result is a new list, so the caller may modify it without affecting the
            // repository; it is empty when no attribute type qualifies.
            return pRepository.GetAttrTypes().Where(ListAttrTypesDeclaredAsReferenceValue).ToList();
        }

        /// <summary>
        /// Retrieve the values of a reference value list.
        /// </summary>
        /// <param name="pRepository">The model repository.</param>
        /// <param name="attrTypeName">The name of the attribute type to retrieve a reference value list for.</param>
        /// <returns></returns>
        public static List<string> GetAttrTypeValues(IRepository pRepository, string attrTypeName)
        {
            var attrTypeRV = pRepository.GetAttrTypeByName(attrTypeName);
            // The declaration check runs before any configuration lookup, so a non-reference
            // attribute type fails even if a configuration entry exists under its name.
            if (!ListAttrTypesDeclaredAsReferenceValue(attrTypeRV)) throw new ApplicationException("AttrType [Name=" + attrTypeName + "] is not declared as ReferenceValue.");
            var ltValues = new List<string>();
            // This reads only the saved application configuration; values set through
            // UpdateAttrTypeValuesWithoutTransaction appear here only after that configuration is
            // reloaded. A missing entry yields an empty list, not an error.
            if (RepositoryConfigBase<ApplicationConfig>.Settings[pRepository].ReferenceValueLists.TryGetValue(attrTypeName, out var config))
            {
                ltValues.AddRange(config.Values);
            }
            return ltValues;
        }

        /// <summary>
        /// Retrieve the values of a reference value list, preferring unsaved changes.
        /// Use GetAttrTypeValues instead, when the values are always taken from application configuration.
        /// </summary>
        /// <param name="pRepository">The model repository.</param>
        /// <param name="attrTypeName">The name of the attribute type to retrieve a reference value list for.</param>
        /// <returns></returns>
        public static List<string> GetAttrTypeValuesForUpdate(IRepository pRepository, string attrTypeName)
        {
            var attrTypeRV = pRepository.GetAttrTypeByName(attrTypeName);
            if (!ListAttrTypesDeclaredAsReferenceValue(attrTypeRV)) throw new ApplicationException("AttrType [Name=" + attrTypeName + "] is not declared as ReferenceValue.");
            var ltValues = new List<string>();
            // Without the application package or the configuration folder, the result is an empty
            // list, the same as a list with no values.
            if (ModelUtils.ExistsPackageName(pRepository, "IceNet.Application") && pRepository.TryGetFolderByKey("Config.IceNet.Application", out var folder))
            {
                var ao = ModelUtils.GetObjectsWithName(pRepository, pRepository.GetObjTypeByName("IceNet.Application.ReferenceValueList"), true, Core.Database.Query.FindRange.Global, folder, attrTypeRV.Name, 0);
                // Two configuration objects for one attribute type make the intended list
                // ambiguous, so this throws instead of picking one.
                if (ao.Length > 1) throw new ApplicationException("ReferenceValue configuration error: More than one configuration setting for AttrType [Name=" + attrTypeRV.Name + "].");
                if (ao.Length == 1)
                {
                    foreach (var tattrValues in ao[0].GetTableAttrValues())
                    {
                        // Only the first column of each table row is read, and it is cast directly
                        // to string.
                        ltValues.Add((string)tattrValues[0].Value);
                    }
                }
            }
            return ltValues;
        }

        /// <summary>
        /// Updates the values of a reference value list.
        /// </summary>
        /// <param name="pRepository">The model repository.</param>
        /// <param name="attrTypeName">The name of the attribute type to retrieve a reference value list for.</param>
        /// <param name="ltValues">The new reference value list values</param>
        public static void UpdateAttrTypeValuesWithoutTransaction(IRepository pRepository, string attrTypeName, List<string> ltValues)
        {
            var attrTypeRV = pRepository.GetAttrTypeByName(attrTypeName);
            if (!ListAttrTypesDeclaredAsReferenceValue(attrTypeRV)) throw new ApplicationException("AttrType [Name=" + attrTypeName + "] is not declared as ReferenceValue.");
            // Unlike the read methods, saving requires the package and throws instead of returning
            // quietly.
            if (!ModelUtils.ExistsPackageName(pRepository, "IceNet.Application")) throw new ApplicationException("Error saving ReferenceValue configuration: Model package [Name=IceNet.Application] not found.");
            if (!pRepository.TryGetFolderByKey("Config.IceNet.Application", out var folder))
            {
                // The folder is created and keyed on first save, so later lookups by
                // "Config.IceNet.Application" find it.
                folder = RepositoryConfigBase<ApplicationConfig>.GetOrCreateConfigRootFolder(pRepository).CreateChild("Config.IceNet.Application", "");
                folder.AddKey("Config.IceNet.Application");
            }
            var ao = ModelUtils.GetObjectsWithName(pRepository, pRepository.GetObjTypeByName("IceNet.Application.ReferenceValueList"), true, Core.Database.Query.FindRange.Global, folder, attrTypeRV.Name, 0);
            if (ao.Length > 1) throw new ApplicationException("ReferenceValue configuration error: More than one configuration setting for AttrType [Name=" + attrTypeRV.Name + "].");
            IObject configObject;
            // The configuration object is named after the attribute type, which is what the name
            // lookup above relies on to find it again.
            if (ao.Length == 1) configObject = ao[0]; else configObject = pRepository.GetObjTypeByName("IceNet.Application.ReferenceValueList").CreateObject(folder, attrTypeRV.Name, "");
            var tattrValues = new List<AttrValue[]>();
            foreach (var value in ltValues)
            {
                // Each row starts from the object's template so that columns other than the first
                // keep their template defaults.
                var rv = configObject.GetTableAttrTemplateRow();
                rv[0].Value = value;
                // The value is marked as assigned explicitly, so a null string in the input is
                // stored as an assigned value rather than left unset.
                rv[0].IsValueAssigned = true;
                tattrValues.Add(rv);
            }

            // The whole table is replaced in one call, so an empty input list clears all values,
            // and duplicates and their order are kept as given.
            configObject.SetTableAttrValues(tattrValues);

            // Marks the configuration as changed so that the settings GetAttrTypeValues reads can
            // pick up the new list. No transaction is opened here, so the caller owns commit and
            // rollback.
            ConfigUtils.UpdatedConfig(pRepository);
        }

        #endregion [administration]
    }
}
