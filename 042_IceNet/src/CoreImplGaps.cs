using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;

// Types the 042 files use and no file holds, with only the members they call.

namespace RaltaDor.IceNet.CoreImpl.Utils
{
    public static class IceCoreConstants
    {
        public static readonly byte[] ByteArrayEmpty = new byte[0];
        public const char Underscore = '_';
    }

    /// <summary>Orders items so that each comes after the items it depends on (070 CDependencyUtils).</summary>
    public static class EnumerableExtensions
    {
        public static IList<T> SortByDependencies<T>(IEnumerable<T> items, Func<T, IEnumerable<T>> getDependencies, IEqualityComparer<T> comparer)
        {
            var sorted = new List<T>();
            var visited = new HashSet<T>(comparer ?? EqualityComparer<T>.Default);
            void Visit(T item)
            {
                if (!visited.Add(item)) return;
                foreach (T dependency in getDependencies(item)) Visit(dependency);
                sorted.Add(item);
            }
            foreach (T item in items) Visit(item);
            return sorted;
        }
    }

    /// <summary>ModelUtils' name for UniqueSet.</summary>
    internal class Set<T> : UniqueSet<T> { }
}

namespace RaltaDor.IceNet.CoreImpl.Internal
{
    /// <summary>Dictionary over a ConcurrentDictionary whose changes CacheImpl overrides.</summary>
    public abstract class ConcDictImpl<TKey, TValue>
    {
        protected readonly ConcurrentDictionary<TKey, TValue> mDict = new ConcurrentDictionary<TKey, TValue>();
        public int Count => mDict.Count;
        public TValue this[TKey key] { get => mDict[key]; set => SetValue(key, value); }
        public virtual bool IsReadOnly => false;
        public virtual void Clear() { mDict.Clear(); }
        public virtual void Add(TKey key, TValue value) { if (!mDict.TryAdd(key, value)) throw new ArgumentException("Key exists.", nameof(key)); }
        public virtual bool Remove(TKey key) { return mDict.TryRemove(key, out _); }
        protected virtual void SetValue(TKey key, TValue value) { mDict[key] = value; }
    }
}

namespace RaltaDor.IceNet.CoreImpl.Base
{
    /// <summary>Attribute reading of the XML model files (070 XmlUtils.GetOptionalAttribute, re-created here).</summary>
    internal static class XmlHelper
    {
        internal static string GetAttribute(XmlElement xe, string name, string defaultValue = "")
        { return xe.HasAttribute(name) ? xe.GetAttribute(name) : defaultValue; }
    }
}

namespace RaltaDor.IceNet.CoreImpl.Base.Xml
{
    /// <summary>
    /// The data exporter's writer: XmlDataWriter, but WriteObject leaves the Object element open
    /// for the file versions and access control lists, closed by WriteEndObject.
    /// </summary>
    internal class DataExporterWriter : XmlDataWriter
    {
        public DataExporterWriter(XmlWriter pWriter) : base(pWriter) { }
        public new void WriteObject(IDatabaseRepository pRepository, IObject pObject, WriteObjectOptions flags, KeyInfo[] additionalKeys = null)
        { WriteStartObject(pRepository, pObject, flags, additionalKeys); }
        public void WriteAccessControlList(IDatabaseRepository pRepository, IObject pObject) { WriteObjectPermissions(pRepository, pObject); }
        public void WriteRootAcl(IDatabaseRepository pRepository, IObject pObject) { WriteObjectQualifications(pRepository, pObject); }
    }
}

namespace RaltaDor.IceNet.Base.Basics
{
    /// <summary>Joins fields into one record, each escaped by StringUtil (separator as "\s").</summary>
    internal static class Stringifier
    {
        internal static string Stringify(string[] aFields)
        { return string.Join(",", Array.ConvertAll(aFields, f => CoreImpl.Base.StringUtil.EncodeStringFieldForEscapedString(f, ","))); }
    }

    /// <summary>Splits a Stringifier record back into its fields; the empty record is no fields.</summary>
    internal static class StringRestorer
    {
        internal static string[] Restore(string record)
        { return record.Length == 0 ? new string[0] : Array.ConvertAll(record.Split(','), f => CoreImpl.Base.StringUtil.DecodeStringFieldFromEscapedString(f, ',')); }
    }
}

namespace RaltaDor.IceNet.CoreImpl.Base
{
    /// <summary>
    /// Messages of the DatabaseImplUtil errors. Their texts are not in the sources: each message is
    /// the method name in words with the values, e.g. "Object loading failed [42].".
    /// </summary>
    internal static class PluginDatabaseImplError
    {
        internal const string RelationshipDirFromPhrase = "from";
        internal const string RelationshipDirToPhrase = "to";
        private static string F(string values, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            string words = System.Text.RegularExpressions.Regex.Replace(name.Substring(6), "(?<=[a-z])(?=[A-Z])", " ");
            return words.Substring(0, 1) + words.Substring(1).ToLowerInvariant() + " [" + values + "].";
        }
        internal static string FormatAamValuesLookupFailed(string id) => F(id);
        internal static string FormatAffiliationLoadingFailed(string id) => F(id);
        internal static string FormatAffiliationModificationFailed(string name) => F(name);
        internal static string FormatAttributeDefinitionCreationFailed(string id, string name) => F(id + ", " + name);
        internal static string FormatAttributeDefinitionLoadingFailed(string name) => F(name);
        internal static string FormatAttributeDefinitionModificationFailed(string id, string name) => F(id + ", " + name);
        internal static string FormatClassifiedAttributeLoadingFailed(string id) => F(id);
        internal static string FormatClassifiedAttributeModificationFailed(string name) => F(name);
        internal static string FormatCollaborationModificationFailed(string id) => F(id);
        internal static string FormatConnectionFailed(string message) => F(message);
        internal static string FormatConstantRetrievalFailed(string name) => F(name);
        internal static string FormatConstantStorageFailed(string name) => F(name);
        internal static string FormatDocumentContentLoadingFailed(string id) => F(id);
        internal static string FormatDocumentContentModificationFailed(string id) => F(id);
        internal static string FormatDocumentModificationFailed(string id) => F(id);
        internal static string FormatEncryptedAttributeLookupFailed(string id, string enumValue) => F(id + ", " + enumValue);
        internal static string FormatFolderDisqualificationFailed(string qualiId, string folderId, string partyId) => F(qualiId + ", " + folderId + ", " + partyId);
        internal static string FormatFolderLoadingFailed(string id) => F(id);
        internal static string FormatFolderQualificationFailed(string qualiId, string folderId, string partyId) => F(qualiId + ", " + folderId + ", " + partyId);
        internal static string FormatKeyValueStorageFailed(string key) => F(key);
        internal static string FormatKeyValueUnsettingFailed(string key) => F(key);
        internal static string FormatLifecyclePhaseDeletionFailed(string id) => F(id);
        internal static string FormatLifecyclePhaseModificationFailed(string id) => F(id);
        internal static string FormatNamedRootCheckingFailed(string id) => F(id);
        internal static string FormatNamedRootCreationFailed(string name) => F(name);
        internal static string FormatNamedRootDeletionByNameFailed(string name) => F(name);
        internal static string FormatNamedRootDeletionFailed(string id) => F(id);
        internal static string FormatNamedRootLoadingByNameFailed(string name) => F(name);
        internal static string FormatNamedRootLoadingFailed(string id) => F(id);
        internal static string FormatObjectDeletionFailed(string id) => F(id);
        internal static string FormatObjectDisqualificationFailed(string qualiId, string objectId, string partyId) => F(qualiId + ", " + objectId + ", " + partyId);
        internal static string FormatObjectLoadingFailed(string id) => F(id);
        internal static string FormatObjectLocationRetrievalFailed(string id) => F(id);
        internal static string FormatObjectLookupByNameFailed(string name) => F(name);
        internal static string FormatObjectModelInstantiationFailed(string message) => F(message);
        internal static string FormatObjectModificationFailedDuplicateId(string id, string targetId) => F(id + ", " + targetId);
        internal static string FormatObjectQualificationFailed(string qualiId, string objectId, string partyId) => F(qualiId + ", " + objectId + ", " + partyId);
        internal static string FormatObjectTransformFailedDuplicateId(string id, string targetId) => F(id + ", " + targetId);
        internal static string FormatObjectTypeLookupFailed(string id) => F(id);
        internal static string FormatObjectTypeModificationFailed(string id) => F(id);
        internal static string FormatOperationStartFailed(string name) => F(name);
        internal static string FormatOptimizedAclComputationFailed(string name) => F(name);
        internal static string FormatPolicyApplicationFailed(string policyId, string objectId) => F(policyId + ", " + objectId);
        internal static string FormatPolicyCreationFailed(string name) => F(name);
        internal static string FormatPolicyDeletionFailed(string id) => F(id);
        internal static string FormatPolicyDisqualificationFailed(string qualiId, string policyId, string partyId) => F(qualiId + ", " + policyId + ", " + partyId);
        internal static string FormatPolicyQualificationFailed(string qualiId, string policyId, string partyId) => F(qualiId + ", " + policyId + ", " + partyId);
        internal static string FormatPolicyRemovalFailed(string policyId, string objectId) => F(policyId + ", " + objectId);
        internal static string FormatRelationshipTypeDirectionModificationFailed(string relTypeId, string objTypeId, string dirWord) => F(relTypeId + ", " + objTypeId + ", " + dirWord);
        internal static string FormatRelationshipTypeDirectionUnsettingFailed(string relTypeId, string objTypeId, string dirWord) => F(relTypeId + ", " + objTypeId + ", " + dirWord);
        internal static string FormatSecureConstantStorageFailed(string key) => F(key);
        internal static string FormatSecureConstantUnsettingFailed(string key) => F(key);
        internal static string FormatStateTypeCreationFailed(string name) => F(name);
        internal static string FormatStateTypeDeletionFailed(string id) => F(id);
        internal static string FormatStateTypeLoadingFailed(string id) => F(id);
        internal static string FormatStateTypeModificationFailed(string name) => F(name);
        internal static string FormatSubtypeSettingFailed(string subtypeId, string supertypeId) => F(subtypeId + ", " + supertypeId);
        internal static string FormatSubtypeUnsettingFailed(string subtypeId, string supertypeId) => F(subtypeId + ", " + supertypeId);
        internal static string FormatSystemModificationFailed(string id) => F(id);
        internal static string FormatTeamMemberExistsCheckFailed(string memberId, string teamId) => F(memberId + ", " + teamId);
        internal static string FormatTeamMembershipFailed(string memberId, string teamId) => F(memberId + ", " + teamId);
        internal static string FormatTransactionFailed(string message) => F(message);
        internal static string FormatTypedAttributeAssignmentFailed(string attrDefId) => F(attrDefId);
        internal static string FormatTypedAttributeCreationFailed(string id) => F(id);
        internal static string FormatTypedAttributeDeletionFailed(string attrDefId) => F(attrDefId);
        internal static string FormatTypedAttributeLoadingFailed(string id) => F(id);
        internal static string FormatTypedAttributeLookupFailed(string id, string enumValue) => F(id + ", " + enumValue);
    }
}
