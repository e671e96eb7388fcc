/*
 * Provides shared argument checks, identifier parsing, SQL fragment building, a stable
 * connection-string hash and a long set of throw helpers for database implementations. The
 * argument checks throw ArgumentNullException or ArgumentException and put the parameter name in
 * both the message and the exception. CheckArray reuses CheckNotNull and then passes each element
 * to a caller-supplied delegate. TryParseId, EscapeLikePattern and BuildQualificationComparison
 * turn input into canonical ids, LIKE patterns and comparison suffixes for SQL text.
 * ComputeLocalRepositoryId relies on ComputeStableHash, so the same connection string gives the
 * same id in every process. Every Throw helper pairs a formatted message from
 * PluginDatabaseImplError with a DatabaseImplErrorCode, the raw arguments and the caught
 * exception, and always throws.
 */
using System;
using System.Globalization;
using System.Linq;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Base
{
    /// <summary>
    /// Static utility methods shared across all database implementations.
    /// </summary>
    public static class DatabaseImplUtil
    {
        /// <summary>
        /// Allows only an optional leading sign, so whitespace, thousands separators, decimal
        /// points, exponents and hex input all make TryParseId fail at the parse step.
        /// </summary>
        private const NumberStyles IdNumberStyles = NumberStyles.AllowLeadingSign;

        #region Apply -----------------------------------

        /// <summary>
        /// Throws an ArgumentNullException if the parameter is null
        /// </summary>
        /// <param name="paramName">the name of the parameter</param>
        /// <param name="pParam">the parameter to check</param>
        public static void CheckNotNull(string paramName, object? pParam)
        {
            // Only a null reference fails here; empty strings, empty arrays and default values of
            // value types boxed into object all pass.
            if (pParam == null)
            {
                // The parameter name is passed both as ParamName and inside the message text, so
                // the name shows up in logs even when only Message is printed.
                throw new ArgumentNullException(paramName, "Parameter [" + paramName + "] must not be null.");
            }
        }

        /// <summary>
        /// Throws an ArgumentNullException or an ArgumentException if the parameter is null or empty
        /// </summary>
        /// <param name="paramName">the name of the parameter</param>
        /// <param name="paramValue">the parameter to check</param>
        /// <param name="checkNotEmpty">true, if the string should not be empty; false, otherwise</param>
        public static void CheckString(string paramName, string? paramValue, bool checkNotEmpty)
        {
            // Null is always rejected, whatever checkNotEmpty says; the flag only controls the
            // empty-string test below.
            if (paramValue == null)
            {
                throw new ArgumentNullException(paramName, "Parameter [" + paramName + "] must not be null.");
            }

            // Because null has already thrown above, IsNullOrEmpty only catches the empty string
            // here; a string of spaces such as "  " still passes.
            if (checkNotEmpty && string.IsNullOrEmpty(paramValue))
            {
                throw new ArgumentException("Parameter [" + paramName + "] must not be empty.", paramName);
            }
        }

        /// <summary>
        /// Validates parameter arrays for null, empty, and invalid items.
        /// Calls the item check delegate for each element in the array.
        /// </summary>
        /// <typeparam name="T">the element type of the array</typeparam>
        /// <param name="paramName">the name of the parameter</param>
        /// <param name="aParam">the array to check</param>
        /// <param name="checkNotEmpty">true, if the array should not be empty; false, otherwise</param>
        /// <param name="dCheckItem">delegate to check each item, receives (item, index)</param>
        public static void CheckArray<T>(string paramName, T[]? aParam, bool checkNotEmpty, Action<T, int> dCheckItem)
        {
            // A null array throws ArgumentNullException through CheckNotNull before the length is
            // read.
            CheckNotNull(paramName, aParam);

            // Null was already rejected above, so the ! operator here only silences the nullable
            // warning; an empty array throws only when checkNotEmpty is true.
            if (checkNotEmpty && aParam!.Length == 0)
            {
                throw new ArgumentException("Parameter [" + paramName + "] must not be empty.", paramName);
            }

            // Items are visited in ascending index order, so when the delegate throws for an item,
            // the items after it are never checked; an empty array never calls the delegate.
            for (int i = 0; i < aParam!.Length; i++)
            {
                // The index is passed along so the delegate can report which element failed, for
                // example element 2 of an array of 5.
                dCheckItem(aParam[i], i);
            }
        }

        /// <summary>
        /// Parses an identifier string into an integer id.
        /// Returns false if the string is not a valid canonical integer representation.
        /// </summary>
        /// <param name="id">the identifier string to parse</param>
        /// <param name="id2">the parsed integer id (only valid if return is true)</param>
        /// <returns>true, if the string is a valid canonical integer; false, otherwise</returns>
        public static bool TryParseId(string id, out int id2)
        {
            // A null string, an empty string or a value outside the int range such as "2147483648"
            // makes TryParse return false and leave id2 at 0.
            if (!int.TryParse(id, IdNumberStyles, CultureInfo.InvariantCulture, out id2))
            {
                return false;
            }

            // Formatting the parsed value back with the invariant culture gives the one canonical
            // spelling of that number to compare against.
            string id3 = id2.ToString(CultureInfo.InvariantCulture);

            // The ordinal round-trip test rejects every non-canonical form: "042" parses to 42 but
            // formats as "42", "+5" formats as "5", and "-0" formats as "0", so all three return
            // false; "-7" and "42" pass.
            if (!string.Equals(id, id3, StringComparison.Ordinal))
            {
                // On this path id2 still holds the parsed number (42 for "042"), so callers must
                // ignore it whenever the method returns false.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Escapes LIKE metacharacters in a user-supplied pattern with the escape character '|'
        /// and converts the user wildcards * and ? into their LIKE counterparts.
        /// For SQLite the characters [, ] and ^ are escaped as well.
        /// </summary>
        public static string EscapeLikePattern(
            DatabaseFamily databaseFamily,
            string pattern)
        {
            // The produced pattern only works if the SQL statement declares '|' as its ESCAPE
            // character; without that the inserted bars match literally.
            const string escChar = "|";
            // A null pattern fails with a NullReferenceException at the first Replace call below.
            string escaped = pattern;

            // First escape the escape character itself
            escaped = escaped.Replace(escChar, escChar + escChar);
            // Then escape LIKE metacharacters
            escaped = escaped.Replace("%", escChar + "%");
            // The escape character must be doubled first; if it came after these two steps, the
            // bars just inserted in front of % and _ would be doubled as well.
            escaped = escaped.Replace("_", escChar + "_");

            // For every other DatabaseFamily value, the characters [, ] and ^ are left unchanged.
            if (databaseFamily == DatabaseFamily.SqLite)
            {
                escaped = escaped.Replace("[", escChar + "[");
                escaped = escaped.Replace("]", escChar + "]");
                // As with % and _, these replacements come after the bar doubling, so each gets a
                // single bar in front of it.
                escaped = escaped.Replace("^", escChar + "^");
            }

            // Convert user wildcards (* and ?) from GLOB conventions to LIKE conventions
            escaped = escaped.Replace("*", "%");
            // The wildcard conversion runs last so the % and _ it produces are not escaped; as a
            // result a literal * or ? in the input can never be matched and always acts as a
            // wildcard. Example: "a_b*" becomes "a|_b%", "x|y" becomes "x||y" and "50%?" becomes
            // "50|%_".
            escaped = escaped.Replace("?", "_");

            // Callers append this result to a LIKE clause; the input string itself is never
            // modified because string.Replace returns new strings.
            return escaped;
        }

        /// <summary>
        /// Builds the SQL comparison suffix for a qualification ID condition.
        /// Returns "= N" for a single value, "IN (N1,N2,...)" for multiple values.
        /// </summary>
        /// <param name="aQualificationIds">The qualification IDs to compare against (must not be null or empty)</param>
        /// <returns>The SQL comparison suffix string</returns>
        public static string BuildQualificationComparison(int[] aQualificationIds)
        {
            // Both null and empty input throw ArgumentException with no ParamName, because neither
            // "= N" nor "IN ()" could be built from them.
            if (aQualificationIds == null || aQualificationIds.Length == 0)
            {
                throw new ArgumentException(
                    "BuildQualificationComparison: input must not be null or empty.");
            }

            // A single id yields the shorter equality form, so a query with one id never contains
            // an IN list.
            if (aQualificationIds.Length == 1)
            {
                // Example: [7] gives "= 7" and [-5] gives "= -5"; invariant formatting keeps the
                // minus sign as '-' whatever the current culture is.
                return "= " + aQualificationIds[0].ToString(CultureInfo.InvariantCulture);
            }

            // Ids are joined in array order with no spaces and no removal of duplicates: [3,5,9]
            // gives "IN (3,5,9)" and [4,4] gives "IN (4,4)". Since the values are ints, the text
            // holds only digits, minus signs, commas and parentheses.
            return "IN (" + string.Join(",",
                aQualificationIds.Select(id => id.ToString(CultureInfo.InvariantCulture))) + ")";
        }

        #endregion

        #region Apply -----------------------------------

        /// <summary>
        /// Computes a local repository identifier from a connection string.
        /// Uses a deterministic hash function that produces the same result on every .NET runtime.
        /// </summary>
        /// <param name="connectionString">The connection string to hash</param>
        /// <returns>A non-negative decimal integer string representation of the hash</returns>
        public static string ComputeLocalRepositoryId(string connectionString)
        {
            // A null connection string throws ArgumentNullException from ComputeStableHash before
            // any formatting happens.
            int hash = ComputeStableHash(connectionString);
            // Math.Abs(int.MinValue) would throw OverflowException, so that single hash value is
            // mapped to 0 first. The result lies between 0 and 2147483647, and a hash h and its
            // negation -h produce the same id, as do int.MinValue and 0.
            return Math.Abs(hash == int.MinValue ? 0 : hash)
                .ToString(CultureInfo.InvariantCulture);
        }

        #endregion

        #region Impl ------------------------------------

        /// <summary>
        /// Deterministic hash function that produces the same result on every .NET runtime.
        /// Uses a rolling hash seeded with 23 and multiplied by 31 for each character.
        /// </summary>
        internal static int ComputeStableHash(string text)
        {
            // Null is rejected explicitly, because the foreach below would otherwise fail with a
            // NullReferenceException.
            if (text == null) throw new ArgumentNullException(nameof(text));

            // The seed of 23 means an empty string hashes to 23, so ComputeLocalRepositoryId("")
            // returns "23".
            int hash = 23;
            // The loop iterates UTF-16 code units, so a character outside the Basic Multilingual
            // Plane contributes two values, one for each surrogate.
            foreach (char c in text)
            {
                // Worked example: "a" (97) gives 23*31+97 = 810, and "ab" then gives 810*31+98 =
                // 25208. In the default unchecked context, long strings wrap around modulo 2^32
                // and may become negative; under checked arithmetic they would throw
                // OverflowException instead.
                hash = (hash * 31) + c;
            }
            // Unlike string.GetHashCode, which is randomized per process on .NET Core, this value
            // depends only on the characters, so it stays the same between runs.
            return hash;
        }

        #endregion

        #region Exception Helpers ----------------------------

        /// <summary>
        /// The caller's message is passed to the formatter and also kept as the sole exception
        /// parameter. Like every helper below, this one always throws, yet its return type is void,
        /// so the compiler assumes control can continue after the call.
        /// </summary>
        public static void ThrowObjectModelInstantiationFailed(Exception innerException, string message)
        {
            throw new DatabaseImplException(
                PluginDatabaseImplError.FormatObjectModelInstantiationFailed(message), DatabaseImplErrorCode.ObjectModelInstantiationFailed,
                [message], innerException: innerException);
        }

        /// <summary>
        /// Wraps a connection error; the free-text message is both formatted into the exception
        /// message and stored unchanged as its only parameter.
        /// </summary>
        public static void ThrowConnectionFailed(Exception innerException, string message)
        {
            throw new DatabaseImplException(
                PluginDatabaseImplError.FormatConnectionFailed(message), DatabaseImplErrorCode.ConnectionFailed,
                [message], innerException: innerException);
        }

        /// <summary>
        /// Same shape as the two helpers above, but with the transaction error code and its
        /// formatter.
        /// </summary>
        public static void ThrowTransactionFailed(Exception innerException, string message)
        {
            throw new DatabaseImplException(
                PluginDatabaseImplError.FormatTransactionFailed(message), DatabaseImplErrorCode.TransactionFailed,
                [message], innerException: innerException);
        }

        /// <summary>
        /// The constant name becomes the single message parameter; named arguments let the order
        /// differ from the positional calls above.
        /// </summary>
        public static void ThrowConstantRetrievalFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatConstantRetrievalFailed(name),
                errorCode: DatabaseImplErrorCode.ConstantRetrievalFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// The id of the object that could not be deleted is both formatted and kept as the only
        /// parameter.
        /// </summary>
        public static void ThrowObjectDeletionFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatObjectDeletionFailed(id),
                errorCode: DatabaseImplErrorCode.ObjectDeletionFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// Takes two ids, the object's own id and the target id that is already taken, and passes
        /// them in that order to both the formatter and the parameter array.
        /// </summary>
        public static void ThrowObjectModificationFailedDuplicateId(Exception innerException, string id, string targetId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatObjectModificationFailedDuplicateId(id, targetId),
                errorCode: DatabaseImplErrorCode.ObjectModificationFailedDuplicateId,
                innerException: innerException,
                paramsForExceptionMessage: [id, targetId]);
        }

        /// <summary>
        /// Takes the same id pair and order as the modification helper above, with the transform
        /// error code.
        /// </summary>
        public static void ThrowObjectTransformFailedDuplicateId(Exception innerException, string id, string targetId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatObjectTransformFailedDuplicateId(id, targetId),
                errorCode: DatabaseImplErrorCode.ObjectTransformFailedDuplicateId,
                innerException: innerException,
                paramsForExceptionMessage: [id, targetId]);
        }

        /// <summary>
        /// Reports a failed write of a named constant; the name is the only parameter.
        /// </summary>
        public static void ThrowConstantStorageFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatConstantStorageFailed(name),
                errorCode: DatabaseImplErrorCode.ConstantStorageFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// The id of the object that failed to load is the only parameter.
        /// </summary>
        public static void ThrowObjectLoadingFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatObjectLoadingFailed(id),
                errorCode: DatabaseImplErrorCode.ObjectLoadingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// A single id identifies the typed attribute whose creation failed.
        /// </summary>
        public static void ThrowTypedAttributeCreationFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatTypedAttributeCreationFailed(id),
                errorCode: DatabaseImplErrorCode.TypedAttributeCreationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// The second argument is passed as a string, so callers convert the enum value to text
        /// before calling.
        /// </summary>
        public static void ThrowTypedAttributeLookupFailed(Exception innerException, string id, string enumValue)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatTypedAttributeLookupFailed(id, enumValue),
                errorCode: DatabaseImplErrorCode.TypedAttributeLookupFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id, enumValue]);
        }

        /// <summary>
        /// Mirrors the typed-attribute lookup helper, with the id and enum text in the same order.
        /// </summary>
        public static void ThrowEncryptedAttributeLookupFailed(Exception innerException, string id, string enumValue)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatEncryptedAttributeLookupFailed(id, enumValue),
                errorCode: DatabaseImplErrorCode.EncryptedAttributeLookupFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id, enumValue]);
        }

        /// <summary>
        /// Here the name, not an id, identifies the ACL computation that failed.
        /// </summary>
        public static void ThrowOptimizedAclComputationFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatOptimizedAclComputationFailed(name),
                errorCode: DatabaseImplErrorCode.OptimizedAclComputationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// The collaboration's id is the only parameter.
        /// </summary>
        public static void ThrowCollaborationModificationFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatCollaborationModificationFailed(id),
                errorCode: DatabaseImplErrorCode.CollaborationModificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// The subtype id comes first and the supertype id second, in both the formatted message
        /// and the parameter array.
        /// </summary>
        public static void ThrowSubtypeSettingFailed(Exception innerException, string subtypeId, string supertypeId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatSubtypeSettingFailed(subtypeId, supertypeId),
                errorCode: DatabaseImplErrorCode.SubtypeSettingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [subtypeId, supertypeId]);
        }

        /// <summary>
        /// Uses the same subtype, supertype order as the setting helper above.
        /// </summary>
        public static void ThrowSubtypeUnsettingFailed(Exception innerException, string subtypeId, string supertypeId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatSubtypeUnsettingFailed(subtypeId, supertypeId),
                errorCode: DatabaseImplErrorCode.SubtypeUnsettingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [subtypeId, supertypeId]);
        }

        /// <summary>
        /// The id comes before the name in both the formatter call and the parameters.
        /// </summary>
        public static void ThrowAttributeDefinitionModificationFailed(Exception innerException, string id, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatAttributeDefinitionModificationFailed(id, name),
                errorCode: DatabaseImplErrorCode.AttributeDefinitionModificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id, name]);
        }

        /// <summary>
        /// Takes an attribute definition id rather than an object id.
        /// </summary>
        public static void ThrowTypedAttributeDeletionFailed(Exception innerException, string attrDefId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatTypedAttributeDeletionFailed(attrDefId),
                errorCode: DatabaseImplErrorCode.TypedAttributeDeletionFailed,
                innerException: innerException,
                paramsForExceptionMessage: [attrDefId]);
        }

        /// <summary>
        /// The affiliation is identified by name here, while the loading helper below takes an id.
        /// </summary>
        public static void ThrowAffiliationModificationFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatAffiliationModificationFailed(name),
                errorCode: DatabaseImplErrorCode.AffiliationModificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// The affiliation id is the only parameter.
        /// </summary>
        public static void ThrowAffiliationLoadingFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatAffiliationLoadingFailed(id),
                errorCode: DatabaseImplErrorCode.AffiliationLoadingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// Takes the same id and name pair, in the same order, as
        /// ThrowAttributeDefinitionModificationFailed.
        /// </summary>
        public static void ThrowAttributeDefinitionCreationFailed(Exception innerException, string id, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatAttributeDefinitionCreationFailed(id, name),
                errorCode: DatabaseImplErrorCode.AttributeDefinitionModificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id, name]);
        }

        /// <summary>
        /// The single attribute definition id is both formatted into the message and kept as the
        /// only parameter.
        /// </summary>
        public static void ThrowTypedAttributeAssignmentFailed(Exception innerException, string attrDefId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatTypedAttributeAssignmentFailed(attrDefId),
                errorCode: DatabaseImplErrorCode.TypedAttributeDeletionFailed,
                innerException: innerException,
                paramsForExceptionMessage: [attrDefId]);
        }

        /// <summary>
        /// Unlike the other helpers, this one uses a different value for the message than for the
        /// parameter array: the formatter gets a phrase from PluginDatabaseImplError, while the
        /// parameter array gets the fixed label "From" or "To".
        /// </summary>
        public static void ThrowRelationshipTypeDirectionModificationFailed(Exception innerException, string relTypeId, string objTypeId, Direction direction)
        {
            // Any Direction value other than From, not only To, maps to the label "To".
            string dirLabel = direction == Direction.From ? "From" : "To";
            // The same two-way choice as the label above, but it selects resource phrases for the
            // human-readable message.
            string dirWord = direction == Direction.From ? PluginDatabaseImplError.RelationshipDirFromPhrase : PluginDatabaseImplError.RelationshipDirToPhrase;
            // The parameter order is the relationship type id, the object type id, then the
            // direction label.
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatRelationshipTypeDirectionModificationFailed(relTypeId, objTypeId, dirWord),
                errorCode: DatabaseImplErrorCode.RelationshipTypeDirectionModificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [relTypeId, objTypeId, dirLabel]);
        }

        /// <summary>
        /// Follows the same direction handling as the modification helper above: the phrase goes to
        /// the formatter and the fixed label to the parameter array, with any value other than From
        /// treated as To.
        /// </summary>
        public static void ThrowRelationshipTypeDirectionUnsettingFailed(Exception innerException, string relTypeId, string objTypeId, Direction direction)
        {
            string dirLabel = direction == Direction.From ? "From" : "To";
            string dirWord = direction == Direction.From ? PluginDatabaseImplError.RelationshipDirFromPhrase : PluginDatabaseImplError.RelationshipDirToPhrase;
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatRelationshipTypeDirectionUnsettingFailed(relTypeId, objTypeId, dirWord),
                errorCode: DatabaseImplErrorCode.RelationshipTypeDirectionUnsettingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [relTypeId, objTypeId, dirLabel]);
        }

        /// <summary>
        /// The document id is the only parameter.
        /// </summary>
        public static void ThrowDocumentModificationFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatDocumentModificationFailed(id),
                errorCode: DatabaseImplErrorCode.DocumentModificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// Reports a failure to load a document's content rather than the document record itself.
        /// </summary>
        public static void ThrowDocumentContentLoadingFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatDocumentContentLoadingFailed(id),
                errorCode: DatabaseImplErrorCode.DocumentContentLoadingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// Pairs with the content loading helper above, here for writes of the content.
        /// </summary>
        public static void ThrowDocumentContentModificationFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatDocumentContentModificationFailed(id),
                errorCode: DatabaseImplErrorCode.DocumentContentModificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// Secure constants are identified by key; the key string itself is placed in the parameter
        /// array and the message.
        /// </summary>
        public static void ThrowSecureConstantUnsettingFailed(Exception innerException, string key)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatSecureConstantUnsettingFailed(key),
                errorCode: DatabaseImplErrorCode.SecureConstantUnsettingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [key]);
        }

        /// <summary>
        /// Same key handling as the unsetting helper above, with the storage error code.
        /// </summary>
        public static void ThrowSecureConstantStorageFailed(Exception innerException, string key)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatSecureConstantStorageFailed(key),
                errorCode: DatabaseImplErrorCode.SecureConstantStorageFailed,
                innerException: innerException,
                paramsForExceptionMessage: [key]);
        }

        /// <summary>
        /// The id is formatted into the message and kept as the only parameter.
        /// </summary>
        public static void ThrowRecordModificationFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatDocumentModificationFailed(id),
                errorCode: DatabaseImplErrorCode.DocumentModificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// The lifecycle phase id is the only parameter.
        /// </summary>
        public static void ThrowLifecyclePhaseDeletionFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatLifecyclePhaseDeletionFailed(id),
                errorCode: DatabaseImplErrorCode.LifecyclePhaseDeletionFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// Same single-id shape as the deletion helper above.
        /// </summary>
        public static void ThrowLifecyclePhaseModificationFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatLifecyclePhaseModificationFailed(id),
                errorCode: DatabaseImplErrorCode.LifecyclePhaseModificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// Plain key-value entries are also identified by key, which is passed unchanged.
        /// </summary>
        public static void ThrowKeyValueUnsettingFailed(Exception innerException, string key)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatKeyValueUnsettingFailed(key),
                errorCode: DatabaseImplErrorCode.KeyValueUnsettingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [key]);
        }

        /// <summary>
        /// Same key handling as the unsetting helper above, with the storage code.
        /// </summary>
        public static void ThrowKeyValueStorageFailed(Exception innerException, string key)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatKeyValueStorageFailed(key),
                errorCode: DatabaseImplErrorCode.KeyValueStorageFailed,
                innerException: innerException,
                paramsForExceptionMessage: [key]);
        }

        /// <summary>
        /// Takes the id of the named root whose check failed.
        /// </summary>
        public static void ThrowNamedRootCheckingFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatNamedRootCheckingFailed(id),
                errorCode: DatabaseImplErrorCode.NamedRootCheckingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// The lookup was by name, so the name rather than an id is reported.
        /// </summary>
        public static void ThrowObjectLookupByNameFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatObjectLookupByNameFailed(name),
                errorCode: DatabaseImplErrorCode.ObjectLookupByNameFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// The object id whose location could not be read is the only parameter.
        /// </summary>
        public static void ThrowObjectLocationRetrievalFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatObjectLocationRetrievalFailed(id),
                errorCode: DatabaseImplErrorCode.ObjectLocationRetrievalFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// A single id identifies the typed attribute that failed to load.
        /// </summary>
        public static void ThrowTypedAttributeLoadingFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatTypedAttributeLoadingFailed(id),
                errorCode: DatabaseImplErrorCode.TypedAttributeLoadingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// The operation is identified by name.
        /// </summary>
        public static void ThrowOperationStartFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatOperationStartFailed(name),
                errorCode: DatabaseImplErrorCode.OperationStartFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// The system id is the only parameter.
        /// </summary>
        public static void ThrowSystemModificationFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatSystemModificationFailed(id),
                errorCode: DatabaseImplErrorCode.SystemModificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// The object type id is the only parameter.
        /// </summary>
        public static void ThrowObjectTypeModificationFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatObjectTypeModificationFailed(id),
                errorCode: DatabaseImplErrorCode.ObjectTypeModificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// Same single-id shape as the modification helper above, with the lookup code.
        /// </summary>
        public static void ThrowObjectTypeLookupFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatObjectTypeLookupFailed(id),
                errorCode: DatabaseImplErrorCode.ObjectTypeLookupFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// The id whose AAM values could not be read is the only parameter.
        /// </summary>
        public static void ThrowAamValuesLookupFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatAamValuesLookupFailed(id),
                errorCode: DatabaseImplErrorCode.AamValuesLookupFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// The classified attribute is identified by name for modifications but by id for loading
        /// below.
        /// </summary>
        public static void ThrowClassifiedAttributeModificationFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatClassifiedAttributeModificationFailed(name),
                errorCode: DatabaseImplErrorCode.ClassifiedAttributeModificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// The classified attribute id is the only parameter.
        /// </summary>
        public static void ThrowClassifiedAttributeLoadingFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatClassifiedAttributeLoadingFailed(id),
                errorCode: DatabaseImplErrorCode.ClassifiedAttributeLoadingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// The member id comes before the team id in both the formatter call and the parameters.
        /// </summary>
        public static void ThrowTeamMembershipFailed(Exception innerException, string memberId, string teamId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatTeamMembershipFailed(memberId, teamId),
                errorCode: DatabaseImplErrorCode.TeamMembershipFailed,
                innerException: innerException,
                paramsForExceptionMessage: [memberId, teamId]);
        }

        /// <summary>
        /// Uses the same member, team order as the membership helper above.
        /// </summary>
        public static void ThrowTeamMemberExistsCheckFailed(Exception innerException, string memberId, string teamId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatTeamMemberExistsCheckFailed(memberId, teamId),
                errorCode: DatabaseImplErrorCode.TeamMemberExistsCheckFailed,
                innerException: innerException,
                paramsForExceptionMessage: [memberId, teamId]);
        }

        /// <summary>
        /// Modification and creation of state types report a name, while loading and deletion
        /// report an id.
        /// </summary>
        public static void ThrowStateTypeModificationFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatStateTypeModificationFailed(name),
                errorCode: DatabaseImplErrorCode.StateTypeModificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// The state type id is the only parameter.
        /// </summary>
        public static void ThrowStateTypeLoadingFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatStateTypeLoadingFailed(id),
                errorCode: DatabaseImplErrorCode.StateTypeLoadingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// The name is reported here, since a state type that failed to be created may have no id
        /// yet.
        /// </summary>
        public static void ThrowStateTypeCreationFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatStateTypeCreationFailed(name),
                errorCode: DatabaseImplErrorCode.StateTypeCreationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// The state type id is the only parameter.
        /// </summary>
        public static void ThrowStateTypeDeletionFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatStateTypeDeletionFailed(id),
                errorCode: DatabaseImplErrorCode.StateTypeDeletionFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// Three ids, in the order qualification, object, party, go to both the formatter and the
        /// parameter array.
        /// </summary>
        public static void ThrowObjectQualificationFailed(Exception innerException, string qualiId, string objectId, string partyId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatObjectQualificationFailed(qualiId, objectId, partyId),
                errorCode: DatabaseImplErrorCode.ObjectQualificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [qualiId, objectId, partyId]);
        }

        /// <summary>
        /// Same three-id order as the qualification helper above.
        /// </summary>
        public static void ThrowObjectDisqualificationFailed(Exception innerException, string qualiId, string objectId, string partyId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatObjectDisqualificationFailed(qualiId, objectId, partyId),
                errorCode: DatabaseImplErrorCode.ObjectDisqualificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [qualiId, objectId, partyId]);
        }

        /// <summary>
        /// Same three-id shape as the object variant, with a folder id in the middle position.
        /// </summary>
        public static void ThrowFolderQualificationFailed(Exception innerException, string qualiId, string folderId, string partyId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatFolderQualificationFailed(qualiId, folderId, partyId),
                errorCode: DatabaseImplErrorCode.FolderQualificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [qualiId, folderId, partyId]);
        }

        /// <summary>
        /// Keeps the qualification, folder, party order of the helper above.
        /// </summary>
        public static void ThrowFolderDisqualificationFailed(Exception innerException, string qualiId, string folderId, string partyId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatFolderDisqualificationFailed(qualiId, folderId, partyId),
                errorCode: DatabaseImplErrorCode.FolderDisqualificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [qualiId, folderId, partyId]);
        }

        /// <summary>
        /// Policy variant of the three-id qualification helpers; the policy id sits in the middle.
        /// </summary>
        public static void ThrowPolicyQualificationFailed(Exception innerException, string qualiId, string policyId, string partyId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatPolicyQualificationFailed(qualiId, policyId, partyId),
                errorCode: DatabaseImplErrorCode.PolicyQualificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [qualiId, policyId, partyId]);
        }

        /// <summary>
        /// Keeps the qualification, policy, party order of the helper above.
        /// </summary>
        public static void ThrowPolicyDisqualificationFailed(Exception innerException, string qualiId, string policyId, string partyId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatPolicyDisqualificationFailed(qualiId, policyId, partyId),
                errorCode: DatabaseImplErrorCode.PolicyDisqualificationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [qualiId, policyId, partyId]);
        }

        /// <summary>
        /// A named root that failed to be created is reported by name.
        /// </summary>
        public static void ThrowNamedRootCreationFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatNamedRootCreationFailed(name),
                errorCode: DatabaseImplErrorCode.NamedRootCreationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// Deletion by id; the by-name variant follows.
        /// </summary>
        public static void ThrowNamedRootDeletionFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatNamedRootDeletionFailed(id),
                errorCode: DatabaseImplErrorCode.NamedRootDeletionFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// Has its own error code, separate from deletion by id.
        /// </summary>
        public static void ThrowNamedRootDeletionByNameFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatNamedRootDeletionByNameFailed(name),
                errorCode: DatabaseImplErrorCode.NamedRootDeletionByNameFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// Loading by id; the by-name variant follows with a separate code.
        /// </summary>
        public static void ThrowNamedRootLoadingFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatNamedRootLoadingFailed(id),
                errorCode: DatabaseImplErrorCode.NamedRootLoadingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// The name used in the failed lookup is the only parameter.
        /// </summary>
        public static void ThrowNamedRootLoadingByNameFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatNamedRootLoadingByNameFailed(name),
                errorCode: DatabaseImplErrorCode.NamedRootLoadingByNameFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// The folder id is the only parameter.
        /// </summary>
        public static void ThrowFolderLoadingFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatFolderLoadingFailed(id),
                errorCode: DatabaseImplErrorCode.FolderLoadingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        /// <summary>
        /// Attribute definitions are loaded by name here, and that name is reported.
        /// </summary>
        public static void ThrowAttributeDefinitionLoadingFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatAttributeDefinitionLoadingFailed(name),
                errorCode: DatabaseImplErrorCode.AttributeDefinitionLoadingFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// The policy id comes before the id of the object it was applied to.
        /// </summary>
        public static void ThrowPolicyApplicationFailed(Exception innerException, string policyId, string objectId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatPolicyApplicationFailed(policyId, objectId),
                errorCode: DatabaseImplErrorCode.PolicyApplicationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [policyId, objectId]);
        }

        /// <summary>
        /// Uses the same policy, object order as the application helper above.
        /// </summary>
        public static void ThrowPolicyRemovalFailed(Exception innerException, string policyId, string objectId)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatPolicyRemovalFailed(policyId, objectId),
                errorCode: DatabaseImplErrorCode.PolicyRemovalFailed,
                innerException: innerException,
                paramsForExceptionMessage: [policyId, objectId]);
        }

        /// <summary>
        /// A policy that failed to be created is reported by name.
        /// </summary>
        public static void ThrowPolicyCreationFailed(Exception innerException, string name)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatPolicyCreationFailed(name),
                errorCode: DatabaseImplErrorCode.PolicyCreationFailed,
                innerException: innerException,
                paramsForExceptionMessage: [name]);
        }

        /// <summary>
        /// The policy id is the only parameter.
        /// </summary>
        public static void ThrowPolicyDeletionFailed(Exception innerException, string id)
        {
            throw new DatabaseImplException(
                message: PluginDatabaseImplError.FormatPolicyDeletionFailed(id),
                errorCode: DatabaseImplErrorCode.PolicyDeletionFailed,
                innerException: innerException,
                paramsForExceptionMessage: [id]);
        }

        #endregion
    }
}
