/*
 * Turns resource keys into localized texts by looking them up in one shared ResourceManager. Every
 * public member ends up in either GetString or Format. GetString returns the stored text for the
 * current UI culture as it is. Format also shortens long String arguments and fills the numbered
 * placeholders using the current culture. The E_ and T_ members are thin accessors that differ
 * only in the key they pass. Parameterless ones are properties that go through GetString on every
 * read. The rest pass their arguments, in order, to Format under a key ending in an underscore and
 * the argument count. Only the ResourceManager is kept between calls, so a culture switch shows up
 * on the very next access.
 */
using System;
using System.Text;
using System.Resources;

namespace RaltaDor.IceNet.Core {
	/// <summary>
	/// A static class, so it has no instances and nothing to dispose. The resourceManager field is
	/// declared after every member, but static field initializers run when the type is initialized.
	/// That happens before the first member body executes, so GetString and Format always see the
	/// field already assigned, whichever member a caller touches first.
	/// </summary>
	public static class CoreTexts {
		/// <summary>
		/// Delegates to ResourceManager.GetString(String), which resolves the key against
		/// CultureInfo.CurrentUICulture. For a UI culture of de-CH it tries de-CH, then de, then
		/// the neutral resources, and takes the first match. It returns null when no level holds
		/// the key and throws ArgumentNullException for a null name. Every property accessor in
		/// this class returns exactly this value, with no placeholder processing.
		/// </summary>
		public static String GetString(String name) {
			return resourceManager.GetString(name);
		}

		/// <summary>
		/// Builds a message from a resource text and positional arguments: args[0] fills {0},
		/// args[1] fills {1}, and so on. Each argument-taking wrapper below calls this with its
		/// parameters in declaration order, so param1 always lands in {0}. A caller passing its own
		/// Object[] should expect String elements in that array to be replaced by shortened copies.
		/// </summary>
		public static String Format(String name, params Object[] args) {
			// Same lookup as GetString, so the text comes from the UI culture while the
			// placeholder values are formatted later with the regular culture. A missing key
			// yields null here. With at least one argument, that null reaches String.Format, which
			// throws ArgumentNullException. With none, the null is returned as is.
			String format = resourceManager.GetString(name);

			// With no arguments the text is returned without passing through String.Format.
			// Escaped braces therefore stay doubled. A stored text "a {{b}}" comes back as "a
			// {{b}}" here, but as "a {b}" once any argument is supplied. The wrappers in this
			// class never reach this branch, because each passes at least one parameter and so
			// always hands over an array of length one or more.
			if ((args == null) || (args.Length == 0)) {
				return format;
			}

			// Walks every argument before formatting so that no single value can make the finished
			// message arbitrarily long. The loop writes back into args itself, which is why an
			// array supplied by a caller is altered while the compiler-built arrays of the
			// wrappers are simply discarded afterwards.
			for (Int32 index = 0; index < args.Length; index++) {
				// Only values whose runtime type is String are checked, and the limit counts
				// UTF-16 code units. A 1024-character string passes unchanged and a 1025-character
				// one is cut. Other objects, such as a StringBuilder, an exception or a number,
				// are formatted in full by their ToString, however long that result is. A null
				// element fails the type test and is left alone.
				if ((args[index] is String text) && (text.Length > 1024)) {
					// Keeps the first 1021 characters and appends three dots, giving exactly 1024
					// characters again. A 5000-character path passed as param1 thus enters the
					// message as its first 1021 characters followed by "...". A 1100-character one
					// ends up the same length, so the cap is fixed rather than proportional.
					args[index] = text.Substring(0, 1021) + "...";
				}
			}

			// Numbers, dates and other IFormattable values are rendered with
			// CultureInfo.CurrentCulture. That can differ from the UI culture that chose the text.
			// Null arguments become empty text. Arguments beyond the highest placeholder are
			// ignored. A placeholder such as {2} with only two arguments throws FormatException,
			// so the count in each key suffix must cover every index used in that resource text.
			return String.Format(System.Globalization.CultureInfo.CurrentCulture, format, args);
		}

		/// <summary>
		/// The first of the argument-taking wrappers. Because param1 is typed Object, C# wraps it
		/// in a new one-element array even when it is null or itself an array. A String[] passed
		/// here is therefore formatted as a single value, not spread across placeholders. The key
		/// carries the suffix _1 to match the one argument handed on.
		/// </summary>
		public static String E_AnnotationMethodNotAvailable(Object param1) { return CoreTexts.Format("E_AnnotationMethodNotAvailable_1", param1); }

		/// <summary>
		/// Two parameters become a two-element array, so the key ends in _2. param1 fills {0} and
		/// param2 fills {1}. If either is a String longer than 1024 characters it is cut to 1024
		/// before insertion. The other argument is unaffected, since the length check runs on each
		/// element separately.
		/// </summary>
		public static String E_AttrTypeIdEnumValueAlreadyExists(Object param1, Object param2) { return CoreTexts.Format("E_AttrTypeIdEnumValueAlreadyExists_2", param1, param2); }

		public static String E_AttrTypeIdEnumValueNotFound(Object param1, Object param2) { return CoreTexts.Format("E_AttrTypeIdEnumValueNotFound_2", param1, param2); }

		/// <summary>
		/// Like every one-parameter wrapper, this one passes a key ending in _1. Value types such
		/// as Int32 or Guid are boxed into the argument array and formatted by String.Format with
		/// the current culture. Only a String argument is ever shortened, so an identifier passed
		/// as a number or Guid always appears in full.
		/// </summary>
		public static String E_AttrTypeIdNotFound(Object param1) { return CoreTexts.Format("E_AttrTypeIdNotFound_1", param1); }

		public static String E_AttrTypeIdReferenced(Object param1) { return CoreTexts.Format("E_AttrTypeIdReferenced_1", param1); }

		public static String E_AttrTypeNameAlreadyExists(Object param1) { return CoreTexts.Format("E_AttrTypeNameAlreadyExists_1", param1); }

		public static String E_AttrTypeNameBuiltIn(Object param1) { return CoreTexts.Format("E_AttrTypeNameBuiltIn_1", param1); }

		public static String E_AttrTypeNameEnumValueAlreadyExists(Object param1, Object param2) { return CoreTexts.Format("E_AttrTypeNameEnumValueAlreadyExists_2", param1, param2); }

		public static String E_AttrTypeNameEnumValueNotFound(Object param1, Object param2) { return CoreTexts.Format("E_AttrTypeNameEnumValueNotFound_2", param1, param2); }

		public static String E_AttrTypeNameIsNotEnum(Object param1) { return CoreTexts.Format("E_AttrTypeNameIsNotEnum_1", param1); }

		public static String E_AttrTypeNameNotFound(Object param1) { return CoreTexts.Format("E_AttrTypeNameNotFound_1", param1); }

		public static String E_AttrTypeNameOrderEnumValueMissing(Object param1, Object param2) { return CoreTexts.Format("E_AttrTypeNameOrderEnumValueMissing_2", param1, param2); }

		public static String E_AttrTypeNameReferenced(Object param1) { return CoreTexts.Format("E_AttrTypeNameReferenced_1", param1); }

		/// <summary>
		/// Two-argument authentication message. Any DateTime argument is rendered under
		/// CultureInfo.CurrentCulture, so the same instant shows as 3/4/2024 under en-US but
		/// 03.04.2024 under de-DE, provided the stored text uses a date placeholder. The wording
		/// itself still comes from the UI culture.
		/// </summary>
		public static String E_AuthenticationUserAuthenticationExpiredOn(Object param1, Object param2) { return CoreTexts.Format("E_AuthenticationUserAuthenticationExpiredOn_2", param1, param2); }

		public static String E_AuthenticationUserIsInactive(Object param1) { return CoreTexts.Format("E_AuthenticationUserIsInactive_1", param1); }

		/// <summary>
		/// Kept and routed like any other wrapper. The _NOT_USED part belongs to both the method
		/// name and the key, and the key still carries its _1 suffix. Renaming the method without
		/// renaming the resource entry, or the other way round, would make Format look up a key
		/// that no longer exists.
		/// </summary>
		public static String E_AuthenticationUserNameNotAuthenticated_NOT_USED(Object param1) { return CoreTexts.Format("E_AuthenticationUserNameNotAuthenticated_NOT_USED_1", param1); }

		public static String E_AuthenticationUserNameNotFoundOrWrongPassword(Object param1) { return CoreTexts.Format("E_AuthenticationUserNameNotFoundOrWrongPassword_1", param1); }

		/// <summary>
		/// The first parameterless accessor. It is a property, so each read performs a fresh
		/// resource lookup. A cached copy would keep the language that was active when it was first
		/// read. The key has no numeric suffix, and the text is returned raw: any braces in it
		/// appear exactly as stored.
		/// </summary>
		public static String E_AuthenticationUserNotAuthenticated => GetString("E_AuthenticationUserNotAuthenticated");

		/// <summary>
		/// Two arguments, key suffix _2. The authorization wrappers that follow take three
		/// arguments each and pass keys ending in _3, so {0}, {1} and {2} map to param1, param2 and
		/// param3 in that order.
		/// </summary>
		public static String E_AuthorizationBuiltInProfileName(Object param1, Object param2) { return CoreTexts.Format("E_AuthorizationBuiltInProfileName_2", param1, param2); }

		public static String E_AuthorizationMissingFolderId(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_AuthorizationMissingFolderId_3", param1, param2, param3); }

		/// <summary>
		/// A four-argument wrapper whose key keeps the _NOT_USED marker followed by _4. All four
		/// parameters go into the array, so the resource text may use placeholders up to {3}. A {4}
		/// in that text would throw FormatException.
		/// </summary>
		public static String E_AuthorizationMissingItemTypeId_NOT_USED(Object param1, Object param2, Object param3, Object param4) { return CoreTexts.Format("E_AuthorizationMissingItemTypeId_NOT_USED_4", param1, param2, param3, param4); }

		public static String E_AuthorizationMissingObjectId(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_AuthorizationMissingObjectId_3", param1, param2, param3); }

		public static String E_AuthorizationMissingPackageName(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_AuthorizationMissingPackageName_3", param1, param2, param3); }

		public static String E_AuthorizationMissingPartyName(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_AuthorizationMissingPartyName_3", param1, param2, param3); }

		public static String E_AuthorizationMissingPolicyName(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_AuthorizationMissingPolicyName_3", param1, param2, param3); }

		public static String E_AuthorizationMissingProfileName(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_AuthorizationMissingProfileName_3", param1, param2, param3); }

		/// <summary>
		/// The widest wrapper in the class: six parameters into a six-element array and a key
		/// ending in _6. The text may use {0} through {5}. Each String among them is capped
		/// independently, so the message can carry up to six 1024-character pieces plus the fixed
		/// wording.
		/// </summary>
		public static String E_BO_ImplementationAmbiguity(Object param1, Object param2, Object param3, Object param4, Object param5, Object param6) { return CoreTexts.Format("E_BO_ImplementationAmbiguity_6", param1, param2, param3, param4, param5, param6); }

		public static String E_BO_InvalidImplementationClaim(Object param1, Object param2, Object param3, Object param4) { return CoreTexts.Format("E_BO_InvalidImplementationClaim_4", param1, param2, param3, param4); }

		public static String E_BO_ModelMismatchObjectTableAttributeStructure(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_BO_ModelMismatchObjectTableAttributeStructure_3", param1, param2, param3); }

		public static String E_BO_ModelMismatchObjTypeNameAttrDefNameNotFound(Object param1, Object param2) { return CoreTexts.Format("E_BO_ModelMismatchObjTypeNameAttrDefNameNotFound_2", param1, param2); }

		public static String E_BO_ObjectAdditionalTableAttributesMismatch(Object param1, Object param2) { return CoreTexts.Format("E_BO_ObjectAdditionalTableAttributesMismatch_2", param1, param2); }

		public static String E_BO_ObjectDoesNotImplementInterface(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_BO_ObjectDoesNotImplementInterface_3", param1, param2, param3); }

		public static String E_BO_ObjectIdMismatchOnAttrUpdate(Object param1, Object param2) { return CoreTexts.Format("E_BO_ObjectIdMismatchOnAttrUpdate_2", param1, param2); }

		public static String E_BO_ObjTypeDoesNotImplementInterface(Object param1, Object param2) { return CoreTexts.Format("E_BO_ObjTypeDoesNotImplementInterface_2", param1, param2); }

		/// <summary>
		/// Five arguments, key suffix _5. Placeholders {0} to {4} are available. The neighbouring
		/// wrapper with the same shape differs only in key, so swapping the two calls changes the
		/// wording but never the argument count.
		/// </summary>
		public static String E_BO_RelationshipCardinalityMissingReference(Object param1, Object param2, Object param3, Object param4, Object param5) { return CoreTexts.Format("E_BO_RelationshipCardinalityMissingReference_5", param1, param2, param3, param4, param5); }

		public static String E_BO_RelationshipCardinalityMoreThanOneReference(Object param1, Object param2, Object param3, Object param4, Object param5) { return CoreTexts.Format("E_BO_RelationshipCardinalityMoreThanOneReference_5", param1, param2, param3, param4, param5); }

		/// <summary>
		/// One-argument wrapper. When param1 is an exception or another object with a long
		/// ToString, the whole text is inserted, because the 1024-character cap in Format applies
		/// only to arguments that are already String instances.
		/// </summary>
		public static String E_ConfigurationError(Object param1) { return CoreTexts.Format("E_ConfigurationError_1", param1); }

		public static String E_CryptographicError(Object param1) { return CoreTexts.Format("E_CryptographicError_1", param1); }

		/// <summary>
		/// Parameterless property. Like every accessor of this form it returns null, rather than
		/// throwing, when the current UI culture and the neutral resources both lack the key. The
		/// caller must then cope with a null message.
		/// </summary>
		public static String E_DatabaseAccessUserNameEmpty => GetString("E_DatabaseAccessUserNameEmpty");

		/// <summary>
		/// The database wrappers from here on take one argument each, except those marked _2. If
		/// param1 is a driver message held as a String, anything past 1021 characters is dropped
		/// and "..." appended before it is embedded.
		/// </summary>
		public static String E_DatabaseCardinalityViolation(Object param1) { return CoreTexts.Format("E_DatabaseCardinalityViolation_1", param1); }

		public static String E_DatabaseConflict(Object param1) { return CoreTexts.Format("E_DatabaseConflict_1", param1); }

		public static String E_DatabaseDeadlock(Object param1) { return CoreTexts.Format("E_DatabaseDeadlock_1", param1); }

		public static String E_DatabaseDuplicateObject(Object param1) { return CoreTexts.Format("E_DatabaseDuplicateObject_1", param1); }

		/// <summary>
		/// Two arguments, key suffix _2, mapped to {0} and {1}. A null in either position is
		/// rendered as empty text by String.Format, not as the word null and not as an exception.
		/// </summary>
		public static String E_DatabaseImplementationNotLoadable(Object param1, Object param2) { return CoreTexts.Format("E_DatabaseImplementationNotLoadable_2", param1, param2); }

		public static String E_DatabaseNoAuthorization(Object param1) { return CoreTexts.Format("E_DatabaseNoAuthorization_1", param1); }

		public static String E_DatabaseNoReturnValue(Object param1) { return CoreTexts.Format("E_DatabaseNoReturnValue_1", param1); }

		public static String E_DatabaseReferentialIntegrity(Object param1) { return CoreTexts.Format("E_DatabaseReferentialIntegrity_1", param1); }

		/// <summary>
		/// Two-argument wrapper. Version numbers passed as Int32 or Version objects are formatted
		/// by their own ToString under the current culture. A version passed as a String is subject
		/// to the 1024-character cap like any other string.
		/// </summary>
		public static String E_DatabaseSchemaVersionMismatch(Object param1, Object param2) { return CoreTexts.Format("E_DatabaseSchemaVersionMismatch_2", param1, param2); }

		public static String E_DatabaseTimeout(Object param1) { return CoreTexts.Format("E_DatabaseTimeout_1", param1); }

		public static String E_DatabaseUniqueViolation(Object param1) { return CoreTexts.Format("E_DatabaseUniqueViolation_1", param1); }

		/// <summary>
		/// The file-content wrappers each take a single identifier-like argument and use a key with
		/// the _1 suffix. A Guid argument has a fixed 36-character default form, well under the
		/// cap, so it is never shortened here.
		/// </summary>
		public static String E_FileContentIdBlobNotFound(Object param1) { return CoreTexts.Format("E_FileContentIdBlobNotFound_1", param1); }

		public static String E_FileContentIdNotFound(Object param1) { return CoreTexts.Format("E_FileContentIdNotFound_1", param1); }

		public static String E_FileContentIdReferenced(Object param1) { return CoreTexts.Format("E_FileContentIdReferenced_1", param1); }

		public static String E_FileContentUuidNotFound(Object param1) { return CoreTexts.Format("E_FileContentUuidNotFound_1", param1); }

		public static String E_FileContentUuidReferenced(Object param1) { return CoreTexts.Format("E_FileContentUuidReferenced_1", param1); }

		public static String E_FileContentUuidTrackedPathNotFound(Object param1) { return CoreTexts.Format("E_FileContentUuidTrackedPathNotFound_1", param1); }

		/// <summary>
		/// The folder wrappers start here and mix one, two and three arguments. Each key's suffix
		/// equals its wrapper's parameter count, so moving a parameter in or out of a signature
		/// also requires renaming the resource key.
		/// </summary>
		public static String E_FolderIdBuiltIn(Object param1) { return CoreTexts.Format("E_FolderIdBuiltIn_1", param1); }

		public static String E_FolderIdDoesNotContainKey(Object param1, Object param2) { return CoreTexts.Format("E_FolderIdDoesNotContainKey_2", param1, param2); }

		public static String E_FolderIdHasChildFolders(Object param1) { return CoreTexts.Format("E_FolderIdHasChildFolders_1", param1); }

		public static String E_FolderIdHierarchyCycle(Object param1, Object param2) { return CoreTexts.Format("E_FolderIdHierarchyCycle_2", param1, param2); }

		public static String E_FolderIdNotFound(Object param1) { return CoreTexts.Format("E_FolderIdNotFound_1", param1); }

		/// <summary>
		/// Three arguments, key suffix _3. An Int32 index passed as param2 or param3 is boxed and
		/// printed with the current culture. Any numeric format specifier in the text, such as
		/// {1:N0}, would therefore use that culture's digit grouping.
		/// </summary>
		public static String E_FolderIdOrderIndexOutOfRange(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_FolderIdOrderIndexOutOfRange_3", param1, param2, param3); }

		public static String E_FolderIdOrderMissingChildFolder(Object param1, Object param2) { return CoreTexts.Format("E_FolderIdOrderMissingChildFolder_2", param1, param2); }

		public static String E_FolderIdOrderNotAChildFolder(Object param1, Object param2) { return CoreTexts.Format("E_FolderIdOrderNotAChildFolder_2", param1, param2); }

		public static String E_FolderIdOrderWrongNumberOfChildFolders(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_FolderIdOrderWrongNumberOfChildFolders_3", param1, param2, param3); }

		/// <summary>
		/// One-argument wrappers for folder keys. A String key longer than 1024 characters shows up
		/// in the message as its first 1021 characters plus "...". Two distinct long keys that
		/// share those first 1021 characters therefore produce identical messages.
		/// </summary>
		public static String E_FolderKeyAlreadyExists(Object param1) { return CoreTexts.Format("E_FolderKeyAlreadyExists_1", param1); }

		public static String E_FolderKeyNotFound(Object param1) { return CoreTexts.Format("E_FolderKeyNotFound_1", param1); }

		public static String E_GroupIdNotFound(Object param1) { return CoreTexts.Format("E_GroupIdNotFound_1", param1); }

		public static String E_GroupNameNotFound(Object param1) { return CoreTexts.Format("E_GroupNameNotFound_1", param1); }

		/// <summary>
		/// A single argument is formatted into the resource text. Passing an exception object here
		/// inserts its full ToString, stack trace included, because only String arguments are
		/// shortened. Passing its Message property instead subjects that text to the cap.
		/// </summary>
		public static String E_InternalError(Object param1) { return CoreTexts.Format("E_InternalError_1", param1); }

		public static String E_InvalidSchemaName(Object param1) { return CoreTexts.Format("E_InvalidSchemaName_1", param1); }

		/// <summary>
		/// The license accessors mix raw properties and formatting wrappers. The parameterless ones
		/// go through GetString, so their texts skip String.Format entirely. Brace pairs in them
		/// are shown as stored, even though the same text fed through a wrapper would have them
		/// collapsed.
		/// </summary>
		public static String E_LicenseCertificateContentMismatch => GetString("E_LicenseCertificateContentMismatch");

		public static String E_LicenseConcurrentUserNameEmpty => GetString("E_LicenseConcurrentUserNameEmpty");

		public static String E_LicenseConcurrentUserNameNotAUser(Object param1) { return CoreTexts.Format("E_LicenseConcurrentUserNameNotAUser_1", param1); }

		/// <summary>
		/// One argument. A date value is formatted under CultureInfo.CurrentCulture, independently
		/// of the UI culture that chose the sentence. An English sentence can therefore carry a
		/// German-style date when the two cultures differ.
		/// </summary>
		public static String E_LicenseExpired(Object param1) { return CoreTexts.Format("E_LicenseExpired_1", param1); }

		/// <summary>
		/// Three arguments into keys ending in _3. Counts passed as Int32 are boxed. The order of
		/// param1, param2 and param3 fixes which value appears at {0}, {1} and {2}, however the
		/// translated sentence arranges those placeholders.
		/// </summary>
		public static String E_LicenseFeatureLicensedUsersNotSufficient(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_LicenseFeatureLicensedUsersNotSufficient_3", param1, param2, param3); }

		public static String E_LicenseFeatureNotLicensed(Object param1) { return CoreTexts.Format("E_LicenseFeatureNotLicensed_1", param1); }

		public static String E_LicenseFileCannotAccess(Object param1) { return CoreTexts.Format("E_LicenseFileCannotAccess_1", param1); }

		public static String E_LicenseFileFormatError(Object param1) { return CoreTexts.Format("E_LicenseFileFormatError_1", param1); }

		public static String E_LicenseFileNotFound(Object param1) { return CoreTexts.Format("E_LicenseFileNotFound_1", param1); }

		public static String E_LicenseInvalidSignature => GetString("E_LicenseInvalidSignature");

		public static String E_LicenseLicensedConcurrentUsersNotSufficient(Object param1, Object param2) { return CoreTexts.Format("E_LicenseLicensedConcurrentUsersNotSufficient_2", param1, param2); }

		public static String E_LicenseLicensedNamedUsersNotSufficient(Object param1, Object param2) { return CoreTexts.Format("E_LicenseLicensedNamedUsersNotSufficient_2", param1, param2); }

		public static String E_LicenseMissingInformation(Object param1) { return CoreTexts.Format("E_LicenseMissingInformation_1", param1); }

		/// <summary>
		/// The method name and the key are spelled identically, including the doubled n. The lookup
		/// is purely by this exact string, so correcting the spelling in only one of the code and
		/// the resource file would make the lookup return null. With one argument present, that
		/// null then throws ArgumentNullException in String.Format.
		/// </summary>
		public static String E_LicensenNotYetStarted(Object param1) { return CoreTexts.Format("E_LicensenNotYetStarted_1", param1); }

		public static String E_LicenseRestrictionDoesNotMatch => GetString("E_LicenseRestrictionDoesNotMatch");

		public static String E_LicenseServerDoesNotMatch => GetString("E_LicenseServerDoesNotMatch");

		public static String E_LicenseServiceCannotConnect => GetString("E_LicenseServiceCannotConnect");

		public static String E_LicenseServiceInvalidData => GetString("E_LicenseServiceInvalidData");

		public static String E_LicenseWrongSchema(Object param1, Object param2) { return CoreTexts.Format("E_LicenseWrongSchema_2", param1, param2); }

		/// <summary>
		/// The number-range wrappers take one argument each and pass keys suffixed _1. A block size
		/// or counter passed as Int64 prints in full, since only String arguments are ever
		/// shortened.
		/// </summary>
		public static String E_NumberRangeIdNotFound(Object param1) { return CoreTexts.Format("E_NumberRangeIdNotFound_1", param1); }

		public static String E_NumberRangeInvalidBlockSize(Object param1) { return CoreTexts.Format("E_NumberRangeInvalidBlockSize_1", param1); }

		public static String E_NumberRangeNameAlreadyExists(Object param1) { return CoreTexts.Format("E_NumberRangeNameAlreadyExists_1", param1); }

		public static String E_NumberRangeNameInvalidState(Object param1) { return CoreTexts.Format("E_NumberRangeNameInvalidState_1", param1); }

		public static String E_NumberRangeNameNotFound(Object param1) { return CoreTexts.Format("E_NumberRangeNameNotFound_1", param1); }

		public static String E_NumberRangeNameOverflow(Object param1) { return CoreTexts.Format("E_NumberRangeNameOverflow_1", param1); }

		/// <summary>
		/// A parameterless property read through GetString on every access. It has no suffix in its
		/// key and no placeholder processing.
		/// </summary>
		public static String E_NumberRangeUpdateAndUsageInSameTransaction => GetString("E_NumberRangeUpdateAndUsageInSameTransaction");

		/// <summary>
		/// The object-id wrappers begin here. Those that take one argument hand on a one-element
		/// array. A null identifier leaves the matching placeholder empty in the output rather than
		/// causing an exception.
		/// </summary>
		public static String E_ObjectIdAlreadyLocked(Object param1) { return CoreTexts.Format("E_ObjectIdAlreadyLocked_1", param1); }

		public static String E_ObjectIdDoesNotContainKey(Object param1, Object param2) { return CoreTexts.Format("E_ObjectIdDoesNotContainKey_2", param1, param2); }

		public static String E_ObjectIdFileVersionNotFound(Object param1, Object param2) { return CoreTexts.Format("E_ObjectIdFileVersionNotFound_2", param1, param2); }

		public static String E_ObjectIdFileVersionSharedAppendNonDatabase(Object param1, Object param2) { return CoreTexts.Format("E_ObjectIdFileVersionSharedAppendNonDatabase_2", param1, param2); }

		public static String E_ObjectIdNoRelationshipOfRelTypeNameRelDirectionFound(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_ObjectIdNoRelationshipOfRelTypeNameRelDirectionFound_3", param1, param2, param3); }

		public static String E_ObjectIdNotFound(Object param1) { return CoreTexts.Format("E_ObjectIdNotFound_1", param1); }

		public static String E_ObjectIdNotLocked(Object param1) { return CoreTexts.Format("E_ObjectIdNotLocked_1", param1); }

		/// <summary>
		/// Four arguments, key suffix _4, placeholders {0} to {3}. Each argument is checked for the
		/// String length limit separately, so a long type name in param2 is cut while a short
		/// attribute name in param4 stays intact.
		/// </summary>
		public static String E_ObjectIdObjTypeNameAccessInvalidAttrDef(Object param1, Object param2, Object param3, Object param4) { return CoreTexts.Format("E_ObjectIdObjTypeNameAccessInvalidAttrDef_4", param1, param2, param3, param4); }

		/// <summary>
		/// Five parameters into a five-element array with a _5 key. If the stored translation
		/// reorders them, for example using {3} before {0}, the values still follow their positions
		/// in the array, not their order in the sentence.
		/// </summary>
		public static String E_ObjectIdObjTypeNameAttrDefNameIncompatibleAttrValueType(Object param1, Object param2, Object param3, Object param4, Object param5) { return CoreTexts.Format("E_ObjectIdObjTypeNameAttrDefNameIncompatibleAttrValueType_5", param1, param2, param3, param4, param5); }

		public static String E_ObjectIdObjTypeNameAttrDefNameInvalidNumberAttrValue(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_ObjectIdObjTypeNameAttrDefNameInvalidNumberAttrValue_3", param1, param2, param3); }

		public static String E_ObjectIdObjTypeNameAttrDefNameSingleAccessOnTableAttr(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_ObjectIdObjTypeNameAttrDefNameSingleAccessOnTableAttr_3", param1, param2, param3); }

		public static String E_ObjectIdObjTypeNameAttrDefNameTableAccessOnSingleAttr(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_ObjectIdObjTypeNameAttrDefNameTableAccessOnSingleAttr_3", param1, param2, param3); }

		/// <summary>
		/// Three-argument wrappers for relationship ordering, each keyed with _3. Index values
		/// passed as numbers appear in full under the current culture's number rules.
		/// </summary>
		public static String E_ObjectIdOrderRelationshipsIndexOutOfRange(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_ObjectIdOrderRelationshipsIndexOutOfRange_3", param1, param2, param3); }

		public static String E_ObjectIdOrderRelationshipsRelNotAttached(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_ObjectIdOrderRelationshipsRelNotAttached_3", param1, param2, param3); }

		public static String E_ObjectIdOrderRelationshipsWrongNumberOfRels(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_ObjectIdOrderRelationshipsWrongNumberOfRels_3", param1, param2, param3); }

		public static String E_ObjectIdOrderRelationshipsWrongRelType(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_ObjectIdOrderRelationshipsWrongRelType_3", param1, param2, param3); }

		/// <summary>
		/// One argument. A matrix or array object passed here is not expanded into several
		/// placeholders. As the only element of the argument array it is formatted once, by its
		/// ToString.
		/// </summary>
		public static String E_ObjectIdTableAttrParamMatrixNotHomogenous(Object param1) { return CoreTexts.Format("E_ObjectIdTableAttrParamMatrixNotHomogenous_1", param1); }

		/// <summary>
		/// One-argument wrappers for object keys. String keys beyond 1024 characters are shortened
		/// to that length before they reach the text.
		/// </summary>
		public static String E_ObjectKeyAlreadyExists(Object param1) { return CoreTexts.Format("E_ObjectKeyAlreadyExists_1", param1); }

		public static String E_ObjectKeyNotFound(Object param1) { return CoreTexts.Format("E_ObjectKeyNotFound_1", param1); }

		/// <summary>
		/// Object-type wrappers follow, with one, two or three arguments each. The suffix on every
		/// key tells how many placeholders its resource text may safely use.
		/// </summary>
		public static String E_ObjTypeAttrDefIdNotFound(Object param1) { return CoreTexts.Format("E_ObjTypeAttrDefIdNotFound_1", param1); }

		public static String E_ObjTypeIdAttrDefNameAlreadyExists(Object param1, Object param2) { return CoreTexts.Format("E_ObjTypeIdAttrDefNameAlreadyExists_2", param1, param2); }

		public static String E_ObjTypeIdNotFound(Object param1) { return CoreTexts.Format("E_ObjTypeIdNotFound_1", param1); }

		public static String E_ObjTypeIdReferenced(Object param1) { return CoreTexts.Format("E_ObjTypeIdReferenced_1", param1); }

		/// <summary>
		/// Two arguments, param1 into {0} and param2 into {1}. The cycle, not-found and
		/// already-exists variants below share this shape and differ only by key, so their argument
		/// order must match what each stored text expects.
		/// </summary>
		public static String E_ObjTypeInheritanceIdAlreadyExists(Object param1, Object param2) { return CoreTexts.Format("E_ObjTypeInheritanceIdAlreadyExists_2", param1, param2); }

		public static String E_ObjTypeInheritanceIdNotFound(Object param1, Object param2) { return CoreTexts.Format("E_ObjTypeInheritanceIdNotFound_2", param1, param2); }

		public static String E_ObjTypeInheritanceNameAlreadyExists(Object param1, Object param2) { return CoreTexts.Format("E_ObjTypeInheritanceNameAlreadyExists_2", param1, param2); }

		public static String E_ObjTypeInheritanceNameCycle(Object param1, Object param2) { return CoreTexts.Format("E_ObjTypeInheritanceNameCycle_2", param1, param2); }

		public static String E_ObjTypeInheritanceNameNotFound(Object param1, Object param2) { return CoreTexts.Format("E_ObjTypeInheritanceNameNotFound_2", param1, param2); }

		public static String E_ObjTypeInheritanceNameRemoveBase(Object param1) { return CoreTexts.Format("E_ObjTypeInheritanceNameRemoveBase_1", param1); }

		/// <summary>
		/// One-argument wrappers about object-type names, each keyed _1. A type name longer than
		/// 1024 characters loses its tail to "..." before insertion.
		/// </summary>
		public static String E_ObjTypeNameAbstract(Object param1) { return CoreTexts.Format("E_ObjTypeNameAbstract_1", param1); }

		public static String E_ObjTypeNameAddAnnotationSupertypeWithExtended(Object param1) { return CoreTexts.Format("E_ObjTypeNameAddAnnotationSupertypeWithExtended_1", param1); }

		public static String E_ObjTypeNameAddAnnotationSupertypeWithInstances(Object param1) { return CoreTexts.Format("E_ObjTypeNameAddAnnotationSupertypeWithInstances_1", param1); }

		public static String E_ObjTypeNameAddAnnotationSupertypeWithRelType(Object param1) { return CoreTexts.Format("E_ObjTypeNameAddAnnotationSupertypeWithRelType_1", param1); }

		public static String E_ObjTypeNameAlreadyExists(Object param1) { return CoreTexts.Format("E_ObjTypeNameAlreadyExists_1", param1); }

		public static String E_ObjTypeNameAttrDefNameAlreadyExists(Object param1, Object param2) { return CoreTexts.Format("E_ObjTypeNameAttrDefNameAlreadyExists_2", param1, param2); }

		/// <summary>
		/// Three arguments, key suffix _3. Value types passed in are boxed. An enumeration value is
		/// printed by its ToString, usually its member name unless the text applies a format
		/// specifier.
		/// </summary>
		public static String E_ObjTypeNameAttrDefNameChangeValueType(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_ObjTypeNameAttrDefNameChangeValueType_3", param1, param2, param3); }

		public static String E_ObjTypeNameAttrDefNameNotFound(Object param1, Object param2) { return CoreTexts.Format("E_ObjTypeNameAttrDefNameNotFound_2", param1, param2); }

		public static String E_ObjTypeNameBuiltIn(Object param1) { return CoreTexts.Format("E_ObjTypeNameBuiltIn_1", param1); }

		public static String E_ObjTypeNameCreateAnnotationWithoutAnnotationSupertype(Object param1) { return CoreTexts.Format("E_ObjTypeNameCreateAnnotationWithoutAnnotationSupertype_1", param1); }

		public static String E_ObjTypeNameCreateObjectWithAnnotationSupertype(Object param1) { return CoreTexts.Format("E_ObjTypeNameCreateObjectWithAnnotationSupertype_1", param1); }

		public static String E_ObjTypeNameNotFound(Object param1) { return CoreTexts.Format("E_ObjTypeNameNotFound_1", param1); }

		/// <summary>
		/// Three-argument ordering wrappers. Index and count arguments given as Int32 render with
		/// the current culture, and a {0:N0}-style placeholder would add that culture's thousands
		/// separator.
		/// </summary>
		public static String E_ObjTypeNameOrderAttrDefsIndexOutOfRange(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_ObjTypeNameOrderAttrDefsIndexOutOfRange_3", param1, param2, param3); }

		public static String E_ObjTypeNameOrderAttrDefsWrongAttrDef(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_ObjTypeNameOrderAttrDefsWrongAttrDef_3", param1, param2, param3); }

		public static String E_ObjTypeNameOrderAttrDefsWrongNumberOfAttrDefs(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_ObjTypeNameOrderAttrDefsWrongNumberOfAttrDefs_3", param1, param2, param3); }

		public static String E_ObjTypeNameReferenced(Object param1) { return CoreTexts.Format("E_ObjTypeNameReferenced_1", param1); }

		public static String E_ObjTypeNameRemoveAnnotationSupertypeWithInstances(Object param1) { return CoreTexts.Format("E_ObjTypeNameRemoveAnnotationSupertypeWithInstances_1", param1); }

		public static String E_ObjTypeNameRequestAnnotationsMissingSupertype(Object param1) { return CoreTexts.Format("E_ObjTypeNameRequestAnnotationsMissingSupertype_1", param1); }

		public static String E_ObjTypeNameWithAnnotationSupertypeAddToRelType(Object param1) { return CoreTexts.Format("E_ObjTypeNameWithAnnotationSupertypeAddToRelType_1", param1); }

		public static String E_ObjTypeNameWithAnnotationSupertypeSetExtended(Object param1) { return CoreTexts.Format("E_ObjTypeNameWithAnnotationSupertypeSetExtended_1", param1); }

		/// <summary>
		/// Package-dependency wrappers mostly take two arguments, param1 into {0} and param2 into
		/// {1}. The one marked _3 adds a third for {2}.
		/// </summary>
		public static String E_PackageDependencyIdAlreadyExists(Object param1, Object param2) { return CoreTexts.Format("E_PackageDependencyIdAlreadyExists_2", param1, param2); }

		public static String E_PackageDependencyIdNotFound(Object param1, Object param2) { return CoreTexts.Format("E_PackageDependencyIdNotFound_2", param1, param2); }

		public static String E_PackageDependencyNameAlreadyExists(Object param1, Object param2) { return CoreTexts.Format("E_PackageDependencyNameAlreadyExists_2", param1, param2); }

		public static String E_PackageDependencyNameCycle(Object param1, Object param2) { return CoreTexts.Format("E_PackageDependencyNameCycle_2", param1, param2); }

		public static String E_PackageDependencyNameNotFound(Object param1, Object param2) { return CoreTexts.Format("E_PackageDependencyNameNotFound_2", param1, param2); }

		public static String E_PackageDependencyNameViolationActualDependency(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_PackageDependencyNameViolationActualDependency_3", param1, param2, param3); }

		public static String E_PackageDependencyNameViolationNotDeclared(Object param1, Object param2) { return CoreTexts.Format("E_PackageDependencyNameViolationNotDeclared_2", param1, param2); }

		/// <summary>
		/// Single-argument package wrappers keyed _1. As everywhere in this class, the text comes
		/// from the UI culture while argument formatting uses the regular culture.
		/// </summary>
		public static String E_PackageIdNotFound(Object param1) { return CoreTexts.Format("E_PackageIdNotFound_1", param1); }

		public static String E_PackageNameAlreadyExists(Object param1) { return CoreTexts.Format("E_PackageNameAlreadyExists_1", param1); }

		public static String E_PackageNameBuiltIn(Object param1) { return CoreTexts.Format("E_PackageNameBuiltIn_1", param1); }

		public static String E_PackageNameNotFound(Object param1) { return CoreTexts.Format("E_PackageNameNotFound_1", param1); }

		public static String E_PackageNameReferenced(Object param1, Object param2) { return CoreTexts.Format("E_PackageNameReferenced_2", param1, param2); }

		/// <summary>
		/// The parameter-check wrappers start here. An offset passed as Int64 is boxed and printed
		/// whole. A negative value keeps its sign as rendered by the current culture's number
		/// format.
		/// </summary>
		public static String E_Param_FileReadContentPartOffsetNegative(Object param1) { return CoreTexts.Format("E_Param_FileReadContentPartOffsetNegative_1", param1); }

		public static String E_Param_FileReadContentPartOffsetTooBig(Object param1, Object param2) { return CoreTexts.Format("E_Param_FileReadContentPartOffsetTooBig_2", param1, param2); }

		public static String E_Param_FileReadContentPartSizeNegative(Object param1) { return CoreTexts.Format("E_Param_FileReadContentPartSizeNegative_1", param1); }

		/// <summary>
		/// One argument into the _1 key. A null param1 renders as empty text in the message instead
		/// of failing.
		/// </summary>
		public static String E_Param_IsEmpty(Object param1) { return CoreTexts.Format("E_Param_IsEmpty_1", param1); }

		public static String E_Param_IsNull(Object param1) { return CoreTexts.Format("E_Param_IsNull_1", param1); }

		/// <summary>
		/// Two arguments. A length limit passed as a number prints in full. If the offending value
		/// itself is passed as a String, the message shows at most 1024 characters of it.
		/// </summary>
		public static String E_Param_LengthExceeded(Object param1, Object param2) { return CoreTexts.Format("E_Param_LengthExceeded_2", param1, param2); }

		/// <summary>
		/// Two arguments, key suffix _2. A single Char argument is boxed and printed as that one
		/// character by its ToString.
		/// </summary>
		public static String E_ParamInvalidChar(Object param1, Object param2) { return CoreTexts.Format("E_ParamInvalidChar_2", param1, param2); }

		/// <summary>
		/// Party wrappers follow, taking one or two arguments. Each key carries the matching _1 or
		/// _2 suffix.
		/// </summary>
		public static String E_PartyIdNotFound(Object param1) { return CoreTexts.Format("E_PartyIdNotFound_1", param1); }

		public static String E_PartyInvalidName(Object param1) { return CoreTexts.Format("E_PartyInvalidName_1", param1); }

		public static String E_PartyMembershipIdAlreadyExists(Object param1, Object param2) { return CoreTexts.Format("E_PartyMembershipIdAlreadyExists_2", param1, param2); }

		public static String E_PartyMembershipIdNotFound(Object param1, Object param2) { return CoreTexts.Format("E_PartyMembershipIdNotFound_2", param1, param2); }

		public static String E_PartyMembershipNameAlreadyExists(Object param1, Object param2) { return CoreTexts.Format("E_PartyMembershipNameAlreadyExists_2", param1, param2); }

		public static String E_PartyMembershipNameBuiltIn(Object param1, Object param2) { return CoreTexts.Format("E_PartyMembershipNameBuiltIn_2", param1, param2); }

		public static String E_PartyMembershipNameCycle(Object param1, Object param2) { return CoreTexts.Format("E_PartyMembershipNameCycle_2", param1, param2); }

		public static String E_PartyMembershipNameNotFound(Object param1, Object param2) { return CoreTexts.Format("E_PartyMembershipNameNotFound_2", param1, param2); }

		public static String E_PartyNameAlreadyExists(Object param1) { return CoreTexts.Format("E_PartyNameAlreadyExists_1", param1); }

		public static String E_PartyNameBuiltIn(Object param1) { return CoreTexts.Format("E_PartyNameBuiltIn_1", param1); }

		public static String E_PartyNameNotFound(Object param1) { return CoreTexts.Format("E_PartyNameNotFound_1", param1); }

		/// <summary>
		/// Policy-class and policy wrappers, mostly with one argument. Name arguments longer than
		/// 1024 characters are shortened before they are placed in the text.
		/// </summary>
		public static String E_PolicyClassIdNotFound(Object param1) { return CoreTexts.Format("E_PolicyClassIdNotFound_1", param1); }

		public static String E_PolicyClassIdReferenced(Object param1) { return CoreTexts.Format("E_PolicyClassIdReferenced_1", param1); }

		public static String E_PolicyClassNameAlreadyExists(Object param1) { return CoreTexts.Format("E_PolicyClassNameAlreadyExists_1", param1); }

		public static String E_PolicyClassNameBuiltIn(Object param1) { return CoreTexts.Format("E_PolicyClassNameBuiltIn_1", param1); }

		public static String E_PolicyClassNameNotFound(Object param1) { return CoreTexts.Format("E_PolicyClassNameNotFound_1", param1); }

		public static String E_PolicyIdNotFound(Object param1) { return CoreTexts.Format("E_PolicyIdNotFound_1", param1); }

		public static String E_PolicyNameAlreadyExists(Object param1) { return CoreTexts.Format("E_PolicyNameAlreadyExists_1", param1); }

		public static String E_PolicyNameBuiltIn(Object param1) { return CoreTexts.Format("E_PolicyNameBuiltIn_1", param1); }

		public static String E_PolicyNameNotFound(Object param1) { return CoreTexts.Format("E_PolicyNameNotFound_1", param1); }

		/// <summary>
		/// Two-argument assignment wrappers. param1 fills {0} and param2 fills {1}, so swapping
		/// them at a call site swaps them in the rendered message.
		/// </summary>
		public static String E_PolicyObjectAssignmentAlreadyExists(Object param1, Object param2) { return CoreTexts.Format("E_PolicyObjectAssignmentAlreadyExists_2", param1, param2); }

		public static String E_PolicyObjectAssignmentNotFound(Object param1, Object param2) { return CoreTexts.Format("E_PolicyObjectAssignmentNotFound_2", param1, param2); }

		/// <summary>
		/// Profile wrappers each take one argument and a key ending in _1.
		/// </summary>
		public static String E_ProfileIdNotFound(Object param1) { return CoreTexts.Format("E_ProfileIdNotFound_1", param1); }

		public static String E_ProfileNameAlreadyExists(Object param1) { return CoreTexts.Format("E_ProfileNameAlreadyExists_1", param1); }

		public static String E_ProfileNameBuiltIn(Object param1) { return CoreTexts.Format("E_ProfileNameBuiltIn_1", param1); }

		public static String E_ProfileNameNotFound(Object param1) { return CoreTexts.Format("E_ProfileNameNotFound_1", param1); }

		/// <summary>
		/// Project wrappers, single argument each, keyed _1.
		/// </summary>
		public static String E_ProjectIdNotFound(Object param1) { return CoreTexts.Format("E_ProjectIdNotFound_1", param1); }

		public static String E_ProjectNameAlreadyExists(Object param1) { return CoreTexts.Format("E_ProjectNameAlreadyExists_1", param1); }

		/// <summary>
		/// Qualification wrappers follow, taking two or three arguments as their key suffixes
		/// state. Positional order decides which value lands in each placeholder.
		/// </summary>
		public static String E_QualificationFolderAssignmentAlreadyExists(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_QualificationFolderAssignmentAlreadyExists_3", param1, param2, param3); }

		public static String E_QualificationFolderAssignmentNotFound(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_QualificationFolderAssignmentNotFound_3", param1, param2, param3); }

		public static String E_QualificationIdNotFound(Object param1) { return CoreTexts.Format("E_QualificationIdNotFound_1", param1); }

		public static String E_QualificationMissingFolderId(Object param1, Object param2) { return CoreTexts.Format("E_QualificationMissingFolderId_2", param1, param2); }

		public static String E_QualificationMissingObjectId(Object param1, Object param2) { return CoreTexts.Format("E_QualificationMissingObjectId_2", param1, param2); }

		public static String E_QualificationMissingPolicyId(Object param1, Object param2) { return CoreTexts.Format("E_QualificationMissingPolicyId_2", param1, param2); }

		public static String E_QualificationNameAlreadyExists(Object param1) { return CoreTexts.Format("E_QualificationNameAlreadyExists_1", param1); }

		public static String E_QualificationNameBuiltIn(Object param1) { return CoreTexts.Format("E_QualificationNameBuiltIn_1", param1); }

		public static String E_QualificationNameNotFound(Object param1) { return CoreTexts.Format("E_QualificationNameNotFound_1", param1); }

		public static String E_QualificationObjectAssignmentAlreadyExists(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_QualificationObjectAssignmentAlreadyExists_3", param1, param2, param3); }

		public static String E_QualificationObjectAssignmentNotFound(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_QualificationObjectAssignmentNotFound_3", param1, param2, param3); }

		public static String E_QualificationPolicyAssignmentAlreadyExists(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_QualificationPolicyAssignmentAlreadyExists_3", param1, param2, param3); }

		public static String E_QualificationPolicyAssignmentNotFound(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_QualificationPolicyAssignmentNotFound_3", param1, param2, param3); }

		/// <summary>
		/// Two-argument query wrappers. If param2 is a long error text held as a String, only its
		/// first 1021 characters and "..." reach the message.
		/// </summary>
		public static String E_QueryNameRuntimeError(Object param1, Object param2) { return CoreTexts.Format("E_QueryNameRuntimeError_2", param1, param2); }

		public static String E_QueryNameSpecificationError(Object param1, Object param2) { return CoreTexts.Format("E_QueryNameSpecificationError_2", param1, param2); }

		/// <summary>
		/// Relationship wrappers with one, three, four or five arguments, each keyed with the
		/// matching count. Five arguments give placeholders {0} through {4}.
		/// </summary>
		public static String E_RelationshipIdNotFound(Object param1) { return CoreTexts.Format("E_RelationshipIdNotFound_1", param1); }

		public static String E_RelationshipIdRelTypeNameAccessInvalidAttrDef(Object param1, Object param2, Object param3, Object param4) { return CoreTexts.Format("E_RelationshipIdRelTypeNameAccessInvalidAttrDef_4", param1, param2, param3, param4); }

		public static String E_RelationshipIdRelTypeNameAttrDefNameIncompatibleAttrValueType(Object param1, Object param2, Object param3, Object param4, Object param5) { return CoreTexts.Format("E_RelationshipIdRelTypeNameAttrDefNameIncompatibleAttrValueType_5", param1, param2, param3, param4, param5); }

		public static String E_RelationshipIdRelTypeNameAttrDefNameInvalidNumberAttrValue(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_RelationshipIdRelTypeNameAttrDefNameInvalidNumberAttrValue_3", param1, param2, param3); }

		/// <summary>
		/// Relationship-type wrappers follow the same pattern as the object-type ones. Each key's
		/// suffix equals the wrapper's argument count, from _1 up to _3.
		/// </summary>
		public static String E_RelTypeAttrDefIdNotFound(Object param1) { return CoreTexts.Format("E_RelTypeAttrDefIdNotFound_1", param1); }

		public static String E_RelTypeIdAttrDefNameAlreadyExists(Object param1, Object param2) { return CoreTexts.Format("E_RelTypeIdAttrDefNameAlreadyExists_2", param1, param2); }

		public static String E_RelTypeIdNotFound(Object param1) { return CoreTexts.Format("E_RelTypeIdNotFound_1", param1); }

		public static String E_RelTypeIdRelatedObjTypeIdDirectionAlreadyExists(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_RelTypeIdRelatedObjTypeIdDirectionAlreadyExists_3", param1, param2, param3); }

		public static String E_RelTypeIdRelatedObjTypeIdDirectionNotFound(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_RelTypeIdRelatedObjTypeIdDirectionNotFound_3", param1, param2, param3); }

		public static String E_RelTypeNameAlreadyExists(Object param1) { return CoreTexts.Format("E_RelTypeNameAlreadyExists_1", param1); }

		public static String E_RelTypeNameAttrDefNameAlreadyExists(Object param1, Object param2) { return CoreTexts.Format("E_RelTypeNameAttrDefNameAlreadyExists_2", param1, param2); }

		public static String E_RelTypeNameAttrDefNameChangeValueType(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_RelTypeNameAttrDefNameChangeValueType_3", param1, param2, param3); }

		public static String E_RelTypeNameAttrDefNameNotFound(Object param1, Object param2) { return CoreTexts.Format("E_RelTypeNameAttrDefNameNotFound_2", param1, param2); }

		public static String E_RelTypeNameBuiltIn(Object param1) { return CoreTexts.Format("E_RelTypeNameBuiltIn_1", param1); }

		/// <summary>
		/// Three arguments each. Cardinality limits given as numbers print in full under the
		/// current culture.
		/// </summary>
		public static String E_RelTypeNameExceededCardinalityFrom(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_RelTypeNameExceededCardinalityFrom_3", param1, param2, param3); }

		public static String E_RelTypeNameExceededCardinalityTo(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_RelTypeNameExceededCardinalityTo_3", param1, param2, param3); }

		public static String E_RelTypeNameIncompatibleObjectFrom(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_RelTypeNameIncompatibleObjectFrom_3", param1, param2, param3); }

		public static String E_RelTypeNameIncompatibleObjectTo(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_RelTypeNameIncompatibleObjectTo_3", param1, param2, param3); }

		public static String E_RelTypeNameNotFound(Object param1) { return CoreTexts.Format("E_RelTypeNameNotFound_1", param1); }

		public static String E_RelTypeNameNotOrderedInDirection(Object param1, Object param2) { return CoreTexts.Format("E_RelTypeNameNotOrderedInDirection_2", param1, param2); }

		public static String E_RelTypeNameOrderAttrDefsIndexOutOfRange(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_RelTypeNameOrderAttrDefsIndexOutOfRange_3", param1, param2, param3); }

		public static String E_RelTypeNameOrderAttrDefsWrongAttrDef(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_RelTypeNameOrderAttrDefsWrongAttrDef_3", param1, param2, param3); }

		public static String E_RelTypeNameOrderAttrDefsWrongNumberOfAttrDefs(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_RelTypeNameOrderAttrDefsWrongNumberOfAttrDefs_3", param1, param2, param3); }

		public static String E_RelTypeNameRelatedObjTypeNameDirectionAlreadyExists(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_RelTypeNameRelatedObjTypeNameDirectionAlreadyExists_3", param1, param2, param3); }

		public static String E_RelTypeNameRelatedObjTypeNameDirectionNotFound(Object param1, Object param2, Object param3) { return CoreTexts.Format("E_RelTypeNameRelatedObjTypeNameDirectionNotFound_3", param1, param2, param3); }

		/// <summary>
		/// A raw property read through GetString with no formatting. It returns null when the key
		/// is absent for every culture level.
		/// </summary>
		public static String E_RepositoryMismatch => GetString("E_RepositoryMismatch");

		/// <summary>
		/// Role wrappers, one argument each, keyed _1.
		/// </summary>
		public static String E_RoleIdNotFound(Object param1) { return CoreTexts.Format("E_RoleIdNotFound_1", param1); }

		public static String E_RoleNameNotFound(Object param1) { return CoreTexts.Format("E_RoleNameNotFound_1", param1); }

		/// <summary>
		/// One argument, passed on to a key ending in _1.
		/// </summary>
		public static String E_RuntimeModeMethodNotAvailable(Object param1) { return CoreTexts.Format("E_RuntimeModeMethodNotAvailable_1", param1); }

		/// <summary>
		/// Service-parameter wrappers. The parameter name passed as a String is capped at 1024
		/// characters before it is embedded in the text.
		/// </summary>
		public static String E_ServiceRequiredInputParameterMissing(Object param1) { return CoreTexts.Format("E_ServiceRequiredInputParameterMissing_1", param1); }

		public static String E_ServiceRequiredOutputParameterMissing(Object param1) { return CoreTexts.Format("E_ServiceRequiredOutputParameterMissing_1", param1); }

		/// <summary>
		/// SQL-bridge wrappers taking one argument each. An identifier given as a number or Guid is
		/// printed whole, since the length cap applies to strings only.
		/// </summary>
		public static String E_SqlBridgeConfigurationError(Object param1) { return CoreTexts.Format("E_SqlBridgeConfigurationError_1", param1); }

		public static String E_SqlBridgeError(Object param1) { return CoreTexts.Format("E_SqlBridgeError_1", param1); }

		public static String E_SqlBridgeInvalidObjectId(Object param1) { return CoreTexts.Format("E_SqlBridgeInvalidObjectId_1", param1); }

		public static String E_SqlBridgeInvalidRelationshipId(Object param1) { return CoreTexts.Format("E_SqlBridgeInvalidRelationshipId_1", param1); }

		/// <summary>
		/// A parameterless property returning the raw resource text with no placeholder processing.
		/// </summary>
		public static String E_SqlBridgeOperationNotSupported => GetString("E_SqlBridgeOperationNotSupported");

		/// <summary>
		/// Team wrappers, one argument each, keyed _1.
		/// </summary>
		public static String E_TeamIdNotFound(Object param1) { return CoreTexts.Format("E_TeamIdNotFound_1", param1); }

		public static String E_TeamNameNotFound(Object param1) { return CoreTexts.Format("E_TeamNameNotFound_1", param1); }

		/// <summary>
		/// The transaction accessors are mostly parameterless properties. Each read performs a new
		/// lookup, so they always follow the UI culture of the calling thread at that moment.
		/// </summary>
		public static String E_TransactionBeginWhilePending => GetString("E_TransactionBeginWhilePending");

		public static String E_TransactionCommitWithoutActiveTransaction => GetString("E_TransactionCommitWithoutActiveTransaction");

		public static String E_TransactionDisposeWhileOutOfSync => GetString("E_TransactionDisposeWhileOutOfSync");

		public static String E_TransactionDisposeWhilePending => GetString("E_TransactionDisposeWhilePending");

		public static String E_TransactionOperationOutsideTransactionScope => GetString("E_TransactionOperationOutsideTransactionScope");

		/// <summary>
		/// One argument. Passing an exception object inserts its full ToString, since only String
		/// arguments are shortened.
		/// </summary>
		public static String E_TransactionPostCommitActionFailed(Object param1) { return CoreTexts.Format("E_TransactionPostCommitActionFailed_1", param1); }

		public static String E_TransactionRepositoryModeChanged => GetString("E_TransactionRepositoryModeChanged");

		/// <summary>
		/// Two arguments, placeholders {0} and {1}. Either can be an exception or a text. Only an
		/// argument that is a String is limited to 1024 characters.
		/// </summary>
		public static String E_TransactionRollbackFailed(Object param1, Object param2) { return CoreTexts.Format("E_TransactionRollbackFailed_2", param1, param2); }

		public static String E_TransactionRollbackWithoutActiveTransaction => GetString("E_TransactionRollbackWithoutActiveTransaction");

		/// <summary>
		/// One argument, inserted through String.Format with the current culture.
		/// </summary>
		public static String E_UnexpectedException(Object param1) { return CoreTexts.Format("E_UnexpectedException_1", param1); }

		/// <summary>
		/// A raw parameterless property. A missing key makes it return null.
		/// </summary>
		public static String E_UpdateContextUserNameEmpty => GetString("E_UpdateContextUserNameEmpty");

		/// <summary>
		/// User wrappers, one argument each, keyed _1.
		/// </summary>
		public static String E_UserIdNotFound(Object param1) { return CoreTexts.Format("E_UserIdNotFound_1", param1); }

		public static String E_UserNameNotFound(Object param1) { return CoreTexts.Format("E_UserNameNotFound_1", param1); }

		/// <summary>
		/// Vault wrappers, one argument each. A vault name or protocol given as a String is capped
		/// at 1024 characters before insertion.
		/// </summary>
		public static String E_VaultIdNotFound(Object param1) { return CoreTexts.Format("E_VaultIdNotFound_1", param1); }

		public static String E_VaultIdReferenced(Object param1) { return CoreTexts.Format("E_VaultIdReferenced_1", param1); }

		public static String E_VaultNameAlreadyExists(Object param1) { return CoreTexts.Format("E_VaultNameAlreadyExists_1", param1); }

		public static String E_VaultNameBuiltIn(Object param1) { return CoreTexts.Format("E_VaultNameBuiltIn_1", param1); }

		public static String E_VaultNameNotFound(Object param1) { return CoreTexts.Format("E_VaultNameNotFound_1", param1); }

		public static String E_VaultNameProtocolNotAvailable(Object param1) { return CoreTexts.Format("E_VaultNameProtocolNotAvailable_1", param1); }

		public static String E_VaultNameReferenced(Object param1) { return CoreTexts.Format("E_VaultNameReferenced_1", param1); }

		/// <summary>
		/// A parameterless property read through GetString on every access.
		/// </summary>
		public static String E_VaultRequestProtocolEventNotRegistered => GetString("E_VaultRequestProtocolEventNotRegistered");

		/// <summary>
		/// The T_ members start here. Most are properties returning stored texts unformatted, so
		/// any braces in those texts are shown literally. The few that take arguments go through
		/// Format like the E_ wrappers.
		/// </summary>
		public static String T_Abstract => GetString("T_Abstract");

		public static String T_Active => GetString("T_Active");

		public static String T_ActiveUntil => GetString("T_ActiveUntil");

		public static String T_Annotation => GetString("T_Annotation");

		public static String T_Annotations => GetString("T_Annotations");

		public static String T_AttrDef => GetString("T_AttrDef");

		public static String T_AttrDefs => GetString("T_AttrDefs");

		public static String T_Attribute => GetString("T_Attribute");

		public static String T_Attributes => GetString("T_Attributes");

		public static String T_AttrType => GetString("T_AttrType");

		public static String T_AttrTypes => GetString("T_AttrTypes");

		public static String T_AttrValue => GetString("T_AttrValue");

		public static String T_AttrValues => GetString("T_AttrValues");

		public static String T_Bulk => GetString("T_Bulk");

		public static String T_Cardinalities => GetString("T_Cardinalities");

		public static String T_Cardinality => GetString("T_Cardinality");

		public static String T_Changed => GetString("T_Changed");

		public static String T_ChangedBy => GetString("T_ChangedBy");

		public static String T_ChangedOn => GetString("T_ChangedOn");

		/// <summary>
		/// Two arguments into a _2 key. A DateTime passed as param1 or param2 is rendered under
		/// CultureInfo.CurrentCulture, so the date order and separators follow that culture even
		/// while the wording follows the UI culture.
		/// </summary>
		public static String T_ChangedOnBy(Object param1, Object param2) { return CoreTexts.Format("T_ChangedOnBy_2", param1, param2); }

		public static String T_ChildFolder => GetString("T_ChildFolder");

		public static String T_ChildFolders => GetString("T_ChildFolders");

		public static String T_Company => GetString("T_Company");

		public static String T_Created => GetString("T_Created");

		public static String T_CreatedBy => GetString("T_CreatedBy");

		public static String T_CreatedOn => GetString("T_CreatedOn");

		/// <summary>
		/// Same shape as the other two-argument T_ wrappers. Its key differs only in wording, and
		/// null arguments leave their placeholders empty.
		/// </summary>
		public static String T_CreatedOnBy(Object param1, Object param2) { return CoreTexts.Format("T_CreatedOnBy_2", param1, param2); }

		public static String T_CryptoVault => GetString("T_CryptoVault");

		public static String T_DatabaseVault => GetString("T_DatabaseVault");

		public static String T_DateTime => GetString("T_DateTime");

		public static String T_Day => GetString("T_Day");

		public static String T_Days => GetString("T_Days");

		public static String T_Department => GetString("T_Department");

		public static String T_DependentPackage => GetString("T_DependentPackage");

		public static String T_DependentPackages => GetString("T_DependentPackages");

		public static String T_Description => GetString("T_Description");

		public static String T_Direction => GetString("T_Direction");

		public static String T_DisplayName => GetString("T_DisplayName");

		public static String T_DisplayText => GetString("T_DisplayText");

		public static String T_EffectiveMembers => GetString("T_EffectiveMembers");

		public static String T_EffectiveMemberships => GetString("T_EffectiveMemberships");

		public static String T_EmailAddress => GetString("T_EmailAddress");

		public static String T_Enumeration => GetString("T_Enumeration");

		public static String T_ExternalAuthentication => GetString("T_ExternalAuthentication");

		public static String T_ExternalId => GetString("T_ExternalId");

		public static String T_False => GetString("T_False");

		public static String T_Favorite => GetString("T_Favorite");

		public static String T_Favorites => GetString("T_Favorites");

		public static String T_File => GetString("T_File");

		public static String T_FileContent => GetString("T_FileContent");

		public static String T_FileContents => GetString("T_FileContents");

		public static String T_FileName => GetString("T_FileName");

		public static String T_Files => GetString("T_Files");

		public static String T_FileSize => GetString("T_FileSize");

		public static String T_FileVault => GetString("T_FileVault");

		public static String T_FirstName => GetString("T_FirstName");

		public static String T_Folder => GetString("T_Folder");

		public static String T_Folders => GetString("T_Folders");

		public static String T_Forward => GetString("T_Forward");

		public static String T_From => GetString("T_From");

		public static String T_Group => GetString("T_Group");

		public static String T_Groups => GetString("T_Groups");

		public static String T_Hour => GetString("T_Hour");

		public static String T_Hours => GetString("T_Hours");

		public static String T_Id => GetString("T_Id");

		public static String T_Inactive => GetString("T_Inactive");

		public static String T_Inheritance => GetString("T_Inheritance");

		public static String T_Inheritances => GetString("T_Inheritances");

		public static String T_Inherited => GetString("T_Inherited");

		public static String T_Integer => GetString("T_Integer");

		public static String T_Key => GetString("T_Key");

		public static String T_Keys => GetString("T_Keys");

		public static String T_Language => GetString("T_Language");

		public static String T_LastActive => GetString("T_LastActive");

		public static String T_LastName => GetString("T_LastName");

		public static String T_Lock => GetString("T_Lock");

		public static String T_Locked => GetString("T_Locked");

		public static String T_LockedBy => GetString("T_LockedBy");

		public static String T_LockedOn => GetString("T_LockedOn");

		/// <summary>
		/// Two arguments, formatted like the other two-argument T_ wrappers. A null argument
		/// becomes empty text, so a missing value yields the fixed wording with a gap where that
		/// value would go.
		/// </summary>
		public static String T_LockedOnBy(Object param1, Object param2) { return CoreTexts.Format("T_LockedOnBy_2", param1, param2); }

		public static String T_Locks => GetString("T_Locks");

		public static String T_Member => GetString("T_Member");

		public static String T_Members => GetString("T_Members");

		public static String T_Membership => GetString("T_Membership");

		public static String T_Memberships => GetString("T_Memberships");

		public static String T_Minute => GetString("T_Minute");

		public static String T_Minutes => GetString("T_Minutes");

		/// <summary>
		/// Four arguments into a _4 key, placeholders {0} to {3}. An enum value such as a
		/// permission level prints by its ToString under the current culture.
		/// </summary>
		public static String T_MissingPermissionOnItem(Object param1, Object param2, Object param3, Object param4) { return CoreTexts.Format("T_MissingPermissionOnItem_4", param1, param2, param3, param4); }

		/// <summary>
		/// Five arguments, key suffix _5. It adds one more placeholder, {4}, compared with the
		/// four-argument variant just above. Passing four values here would still compile only if a
		/// fifth is supplied, so the array always has five elements.
		/// </summary>
		public static String T_MissingPermissionOnItemWithId(Object param1, Object param2, Object param3, Object param4, Object param5) { return CoreTexts.Format("T_MissingPermissionOnItemWithId_5", param1, param2, param3, param4, param5); }

		/// <summary>
		/// Four arguments into a _4 key. The order of param1 to param4 decides which value fills
		/// {0} to {3}.
		/// </summary>
		public static String T_MissingQualificationOnItemWithId(Object param1, Object param2, Object param3, Object param4) { return CoreTexts.Format("T_MissingQualificationOnItemWithId_4", param1, param2, param3, param4); }

		public static String T_MobilePhoneNumber => GetString("T_MobilePhoneNumber");

		public static String T_Model => GetString("T_Model");

		public static String T_Month => GetString("T_Month");

		public static String T_Months => GetString("T_Months");

		public static String T_Name => GetString("T_Name");

		public static String T_No => GetString("T_No");

		public static String T_NoPassword => GetString("T_NoPassword");

		public static String T_NotLocked => GetString("T_NotLocked");

		public static String T_NumberRange => GetString("T_NumberRange");

		public static String T_NumberRanges => GetString("T_NumberRanges");

		public static String T_Object => GetString("T_Object");

		public static String T_Objects => GetString("T_Objects");

		public static String T_ObjType => GetString("T_ObjType");

		public static String T_ObjTypes => GetString("T_ObjTypes");

		public static String T_Package => GetString("T_Package");

		public static String T_PackageDependencies => GetString("T_PackageDependencies");

		public static String T_PackageDependency => GetString("T_PackageDependency");

		public static String T_Packages => GetString("T_Packages");

		public static String T_Parameter => GetString("T_Parameter");

		public static String T_Parameters => GetString("T_Parameters");

		public static String T_ParentFolder => GetString("T_ParentFolder");

		public static String T_Parties => GetString("T_Parties");

		public static String T_Party => GetString("T_Party");

		public static String T_PartyHistory => GetString("T_PartyHistory");

		public static String T_PartyType => GetString("T_PartyType");

		public static String T_Password => GetString("T_Password");

		public static String T_Permission => GetString("T_Permission");

		public static String T_PermissionAdministration => GetString("T_PermissionAdministration");

		public static String T_PermissionNone => GetString("T_PermissionNone");

		public static String T_PermissionRead => GetString("T_PermissionRead");

		public static String T_Permissions => GetString("T_Permissions");

		public static String T_PermissionWrite => GetString("T_PermissionWrite");

		public static String T_PhoneNumber => GetString("T_PhoneNumber");

		public static String T_Policies => GetString("T_Policies");

		public static String T_Policy => GetString("T_Policy");

		public static String T_PolicyClass => GetString("T_PolicyClass");

		public static String T_PolicyClasses => GetString("T_PolicyClasses");

		public static String T_Profile => GetString("T_Profile");

		public static String T_Profiles => GetString("T_Profiles");

		public static String T_Qualification => GetString("T_Qualification");

		public static String T_Qualifications => GetString("T_Qualifications");

		public static String T_Range => GetString("T_Range");

		public static String T_Real => GetString("T_Real");

		public static String T_Relationship => GetString("T_Relationship");

		public static String T_Relationships => GetString("T_Relationships");

		public static String T_RelAttrDef => GetString("T_RelAttrDef");

		public static String T_RelAttrDefs => GetString("T_RelAttrDefs");

		public static String T_RelType => GetString("T_RelType");

		public static String T_RelTypes => GetString("T_RelTypes");

		public static String T_Repository => GetString("T_Repository");

		public static String T_Reverse => GetString("T_Reverse");

		public static String T_Role => GetString("T_Role");

		public static String T_Roles => GetString("T_Roles");

		public static String T_RootFolder => GetString("T_RootFolder");

		public static String T_Second => GetString("T_Second");

		public static String T_Seconds => GetString("T_Seconds");

		public static String T_StorageType => GetString("T_StorageType");

		public static String T_String => GetString("T_String");

		public static String T_Subfolder => GetString("T_Subfolder");

		public static String T_Subfolders => GetString("T_Subfolders");

		public static String T_Subtype => GetString("T_Subtype");

		public static String T_Subtypes => GetString("T_Subtypes");

		public static String T_Supertype => GetString("T_Supertype");

		public static String T_Supertypes => GetString("T_Supertypes");

		public static String T_Table => GetString("T_Table");

		public static String T_TableAttribute => GetString("T_TableAttribute");

		public static String T_TableAttributes => GetString("T_TableAttributes");

		public static String T_Team => GetString("T_Team");

		public static String T_Teams => GetString("T_Teams");

		public static String T_Timestamp => GetString("T_Timestamp");

		public static String T_Timezone => GetString("T_Timezone");

		public static String T_To => GetString("T_To");

		public static String T_True => GetString("T_True");

		public static String T_Unit => GetString("T_Unit");

		public static String T_Usage => GetString("T_Usage");

		public static String T_Usages => GetString("T_Usages");

		public static String T_User => GetString("T_User");

		public static String T_Users => GetString("T_Users");

		public static String T_Value => GetString("T_Value");

		public static String T_ValueType => GetString("T_ValueType");

		public static String T_ValueTypes => GetString("T_ValueTypes");

		public static String T_Vault => GetString("T_Vault");

		public static String T_VaultProtocol => GetString("T_VaultProtocol");

		public static String T_Vaults => GetString("T_Vaults");

		public static String T_VaultType => GetString("T_VaultType");

		public static String T_VaultTypes => GetString("T_VaultTypes");

		public static String T_Version => GetString("T_Version");

		public static String T_Versions => GetString("T_Versions");

		public static String T_Week => GetString("T_Week");

		public static String T_Weeks => GetString("T_Weeks");

		public static String T_Year => GetString("T_Year");

		public static String T_Years => GetString("T_Years");

		/// <summary>
		/// The last accessor, a plain property like the other parameterless T_ members. It returns
		/// the UI-culture text or null when no resource level holds the key.
		/// </summary>
		public static String T_Yes => GetString("T_Yes");

		/// <summary>
		/// The texts are read from the resource set with base name "RaltaDor.IceNet.Core" embedded
		/// in the assembly that contains IceNetException, not necessarily the assembly of this
		/// class. Renaming that resource, changing the namespace it is built under, or moving
		/// IceNetException to another assembly makes the first lookup throw
		/// MissingManifestResourceException. As a static readonly field it is created once and
		/// shared by all threads; ResourceManager lookups may be made concurrently.
		/// </summary>
		private static readonly ResourceManager resourceManager = new ResourceManager("RaltaDor.IceNet.Core", typeof(RaltaDor.IceNet.Core.Runtime.IceNetException).Assembly);
	}
}
