using System;
using System.Globalization;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

// Error scopes of the driver methods that no file declares: each holds the arguments a method
// reports and the caught exception, and its Log*/Report* members throw the error that matches one
// Oracle application error code (DbConversions.HandleOracleError), as the scopes of
// OracleDatabase.ErrorContexts.cs do.
public partial class OracleDatabase
{
	// --- attribute types (OracleDatabase.AttrTypes.cs) ---

	private sealed class AttrTypeCreateState
	{
		/// <summary>
		/// Key goes to model error 2302, and Value is reported as package not found (2200).
		/// </summary>
		public string Key, Value; public Exception Error;
		internal void LogKey() { ExceptionHelper.ThrowModelError2302(Error, Key); }
		internal void LogValue() { ArgumentValidator.IsPackageId(Error, Value); }
	}

	private sealed class AttrTypeDeleteState
	{
		public string Tag; public Exception Error;
		internal void LogTagWarning() { ArgumentValidator.IsAttrTypeId(Error, Tag); }
		/// <summary>
		/// This is built here, not through ExceptionHelper. Tag appears in the message and as the
		/// only message argument, and Error is the inner exception.
		/// </summary>
		internal void LogTagInfo() { throw new DatabaseImplException("Attribute type [" + Tag + "] is referenced.", DatabaseImplErrorCode.AttrTypeReferenced, new[] { Tag }, "", Error); }
	}

	private sealed class AttrTypeUpdateState
	{
		public string Name, Detail; public Exception Error;
		internal void LogName() { ArgumentValidator.IsAttrTypeId(Error, Name); }
		internal void LogDetail() { ExceptionHelper.ThrowModelError2302(Error, Detail); }
	}

	private sealed class AttrTypeMoveState
	{
		public string Code, Text; public Exception Error;
		internal void LogCode() { ArgumentValidator.IsAttrTypeId(Error, Code); }
		internal void LogText() { ArgumentValidator.IsPackageId(Error, Text); }
	}

	private sealed class AttrTypeAddEnumState
	{
		public string Label, Suffix; public Exception Error;
		internal void LogLabel() { ArgumentValidator.IsAttrTypeId(Error, Label); }
		/// <summary>
		/// 2307 takes the attribute type first and the suffix second.
		/// </summary>
		internal void LogLabelSuffix() { ExceptionHelper.ThrowModelError2307(Error, Label, Suffix); }
	}

	private sealed class AttrTypeRemoveEnumState
	{
		public string Source, Target; public Exception Error;
		internal void LogSource() { ArgumentValidator.IsAttrTypeId(Error, Source); }
		/// <summary>
		/// 2306 takes the attribute type first, then the second value. AttrTypeSetEnumPosState uses
		/// the same error and order.
		/// </summary>
		internal void LogSourceTarget() { ExceptionHelper.ThrowModelError2306(Error, Source, Target); }
	}

	private sealed class AttrTypeSetEnumPosState
	{
		public string Left, Right; public Exception Error;
		internal void LogLeft() { ArgumentValidator.IsAttrTypeId(Error, Left); }
		internal void LogLeftRight() { ExceptionHelper.ThrowModelError2306(Error, Left, Right); }
	}
}

// The error scopes of the other driver methods, by file. Codes: 20002 attribute type, 20004/20043
// package, 20006/20007/20008 object type, 20013 attribute definition, 20017 relationship type,
// 20022/20025 folder, 20029/20033/20034 object, 20032 relationship, 20057 vault and 20063 file
// content not found; 20066 the session user not found (reported by the user id, as the scopes of
// OracleDatabase.ErrorContexts.cs do); the others are named at their scope.
public partial class OracleDatabase
{
	private sealed partial class DatabaseFault
	{
		/// <summary>
		/// Error holds the Oracle exception being turned into a coded error.
		/// </summary>
		public OracleDatabase Database;
		public Exception Error;
	}

	private sealed partial class ErrorLogEntry
	{
		/// <summary>
		/// The Log text is reported as relationship not found (2900).
		/// </summary>
		internal void Report() { ArgumentValidator.InvalidRelationshipId(Error, Log); }
	}

	/// <summary>The session user of the owning database, as the scopes report it for code 20066.</summary>
	private static string UserIdText(OracleDatabase owner) { return owner.Session.UserIdInteger.ToString(CultureInfo.InvariantCulture); }

	// --- annotations (OracleDatabase.cs, OracleDatabase.AnnotationAttrValues.cs); 20074: annotation not found ---

	private sealed class AnnotationCreateArgs
	{
		public string FirstMessage, SecondMessage, TargetValue; public AnnotationTargetType TargetType; public Exception Error;
		/// <summary>
		/// FirstMessage is the object type id and SecondMessage the package id.
		/// </summary>
		internal void LogFirstMessage() { ArgumentValidator.IsObjTypeId(Error, FirstMessage); }
		internal void LogSecondMessage() { ArgumentValidator.IsPackageId(Error, SecondMessage); }
		// 20073: the target is reported as the kind of item the target type names.
		internal void InvokeTargetHandler() { DbConversions.GetIdNotFoundHandler(TargetType)(Error, TargetValue); }
	}

	private sealed class AnnotationDeleteArgs
	{
		public string Scope; public Exception Error;
		/// <summary>
		/// Annotation ids go through pruifpgxhhko, so they come out as object not found (2800).
		/// </summary>
		internal void LogScope() { ArgumentValidator.pruifpgxhhko(Error, Scope); }
	}

	private sealed class AnnotationChangeTypeArgs
	{
		public string Reference, Detail; public Exception Error;
		internal void ReportReference() { ArgumentValidator.pruifpgxhhko(Error, Reference); }
		internal void ReportDetail() { ArgumentValidator.IsObjTypeId(Error, Detail); }
	}

	private sealed class DetailedErrorLogEntry
	{
		public string Message, Detail; public Exception Error;
		internal void ReportMessage() { ArgumentValidator.pruifpgxhhko(Error, Message); }
		internal void ReportDetail() { ArgumentValidator.AttrDefIdInvalid(Error, Detail); }
	}

	private sealed class RemoveAttrValuesContext
	{
		public string Message, Detail; public Exception Error;
		internal void ReportMessage() { ArgumentValidator.pruifpgxhhko(Error, Message); }
		internal void ReportDetail() { ArgumentValidator.AttrDefIdInvalid(Error, Detail); }
	}

	// --- packages (OracleDatabase.ConnectionAndAnnotationLists.cs, OracleDatabase.Packages.cs); 20042: name exists, 20060: target
	// package not found, 20061/20062: dependency exists / not found ---

	private sealed class ErrorMessageContext
	{
		public string Message; public Exception Error;
		internal void LogMessage() { ArgumentValidator.ThrowSchemaConflict(Error, Message); }
	}

	private sealed class DeleteContext
	{
		public string Message; public Exception Error;
		internal void LogError() { ArgumentValidator.IsPackageId(Error, Message); }
	}

	private sealed class FirstSecondErrorContext
	{
		public string FirstMessage, SecondMessage; public Exception Error;
		internal void LogFirstMessage() { ArgumentValidator.IsPackageId(Error, FirstMessage); }
		/// <summary>
		/// FirstMessage is the package id, and SecondMessage the name reported as a conflict
		/// (2202).
		/// </summary>
		internal void LogSecondMessage() { ArgumentValidator.ThrowSchemaConflict(Error, SecondMessage); }
	}

	private sealed class AddDependencyContext
	{
		public string FirstMessage, SecondMessage; public Exception Error;
		internal void LogFirstMessage() { ArgumentValidator.IsPackageId(Error, FirstMessage); }
		internal void LogSecondMessage() { ArgumentValidator.IsPackageId(Error, SecondMessage); }
		/// <summary>
		/// 2206 takes FirstMessage then SecondMessage, the same two ids that are reported one at a
		/// time above.
		/// </summary>
		internal void LogBothMessages() { ExceptionHelper.ThrowModelError2206(Error, FirstMessage, SecondMessage); }
	}

	private sealed class PairErrorContext
	{
		public string Message1, Message2; public Exception Error;
		internal void LogFirst() { ArgumentValidator.IsPackageId(Error, Message1); }
		internal void LogSecond() { ArgumentValidator.IsPackageId(Error, Message2); }
		/// <summary>
		/// 2205 keeps the order Message1, Message2.
		/// </summary>
		internal void LogPair() { ExceptionHelper.ThrowModelError2205(Error, Message1, Message2); }
	}

	// --- object types and inheritance (OracleDatabase.METAMODEL.cs); 20005: name exists,
	// 20009/20011: inheritance exists / not found (subtype first) ---

	private sealed class ObjTypeCreateContext
	{
		public string Value, Text; public Exception Error;
		/// <summary>
		/// Value goes to model error 2402, and Text is the package id.
		/// </summary>
		internal void LogValue() { ExceptionHelper.ThrowModelError2402(Error, Value); }
		internal void LogText() { ArgumentValidator.IsPackageId(Error, Text); }
	}

	private sealed class ItemErrorContext
	{
		public string Item; public Exception Error;
		internal void LogItem() { ArgumentValidator.IsObjTypeId(Error, Item); }
	}

	private sealed class ColumnErrorContext
	{
		public string Column, Detail; public Exception Error;
		internal void LogColumn() { ArgumentValidator.IsObjTypeId(Error, Column); }
		internal void LogDetail() { ExceptionHelper.ThrowModelError2402(Error, Detail); }
	}

	private sealed class ObjTypeMoveContext
	{
		public string Table, Schema; public Exception Error;
		internal void LogTable() { ArgumentValidator.IsObjTypeId(Error, Table); }
		internal void LogSchema() { ArgumentValidator.IsPackageId(Error, Schema); }
	}

	private sealed class ObjTypeCreateInheritContext
	{
		// Primary is the supertype, Secondary the subtype.
		public string Primary, Secondary; public Exception Error;
		internal void LogPrimary() { ArgumentValidator.IsObjTypeId(Error, Primary); }
		internal void LogSecondary() { ArgumentValidator.IsObjTypeId(Error, Secondary); }
		/// <summary>
		/// Secondary goes first because 2410 takes the subtype before the supertype, the reverse of
		/// the field order. Swapping them names the wrong type in the message.
		/// </summary>
		internal void LogPrimarySecondary() { ExceptionHelper.ThrowModelError2410(Error, Secondary, Primary); }
	}

	private sealed class ObjTypeDeleteInheritContext
	{
		// First is the subtype, Second the supertype.
		public string First, Second; public Exception Error;
		/// <summary>
		/// First, the subtype, already comes first, matching the order of 2410 above.
		/// </summary>
		internal void LogPair() { ExceptionHelper.ThrowModelError2409(Error, First, Second); }
	}

	// --- attribute definitions of object types (OracleDatabase.ObjTypeAttrDefs.cs); 20014: name exists in the
	// type ("?" where the scope keeps no value for a name) ---

	private sealed class AttrDefCreateState
	{
		public string Name, Kind, Qualifier; public Exception Error;
		internal void LogName() { ArgumentValidator.IsObjTypeId(Error, Name); }
		internal void LogKind() { ArgumentValidator.IsAttrTypeId(Error, Kind); }
		/// <summary>
		/// 2407 takes the object type id first and the attribute name second.
		/// </summary>
		internal void LogNameQualifier() { ExceptionHelper.ThrowModelError2407(Error, Name, Qualifier); }
	}

	private sealed class AttrDefDeleteState
	{
		public string Subject, Detail; public Exception Error;
		internal void LogSubject() { ArgumentValidator.IsObjTypeId(Error, Subject); }
		internal void LogDetail() { ArgumentValidator.AttrDefIdInvalid(Error, Detail); }
	}

	private sealed class AttrDefUpdateState
	{
		public string Reason, Hint; public Exception Error;
		internal void LogReason() { ArgumentValidator.AttrDefIdInvalid(Error, Reason); }
		/// <summary>
		/// No type id is at hand, so "?" fills the type slot and Hint takes the name slot.
		/// </summary>
		internal void LogHint() { ExceptionHelper.ThrowModelError2407(Error, "?", Hint); }
	}

	private sealed class AttrDefTypeChangeState
	{
		public string Context, Note; public Exception Error;
		internal void LogContext() { ArgumentValidator.AttrDefIdInvalid(Error, Context); }
		internal void LogNote() { ArgumentValidator.IsAttrTypeId(Error, Note); }
	}

	private sealed class AttrDefMoveState
	{
		// Owner is the attribute definition, Member the target object type.
		public string Owner, Member; public Exception Error;
		internal void LogOwner() { ArgumentValidator.AttrDefIdInvalid(Error, Owner); }
		internal void LogMember() { ArgumentValidator.IsObjTypeId(Error, Member); }
		/// <summary>
		/// Here the type is known and the name is not, so Member takes the type slot and "?" the
		/// name slot.
		/// </summary>
		internal void LogOwnerMember() { ExceptionHelper.ThrowModelError2407(Error, Member, "?"); }
	}

	private sealed class AttrDefPosState
	{
		public string Status; public Exception Error;
		internal void LogStatus() { ArgumentValidator.AttrDefIdInvalid(Error, Status); }
	}

	// --- attribute definitions of relationship types (OracleDatabase.RelTypeAttrDefs.cs); 20013 is reported as a
	// relationship attribute definition, 20014: name exists in the type ---

	private sealed class AttrDefCreateState2
	{
		public string Name, Label, Alias; public Exception Error;
		internal void ReportName() { ArgumentValidator.IsRelTypeId(Error, Name); }
		internal void ReportLabel() { ArgumentValidator.IsAttrTypeId(Error, Label); }
		/// <summary>
		/// 2505 is the relationship type form of 2407: type id first, attribute name second.
		/// </summary>
		internal void ReportAlias() { ExceptionHelper.ThrowModelError2505(Error, Name, Alias); }
	}

	private sealed class AttrDefDeleteState2
	{
		public string Key, Text; public Exception Error;
		internal void ReportKey() { ArgumentValidator.IsRelTypeId(Error, Key); }
		/// <summary>
		/// Text goes to 2504, the relationship attribute definition error, not to 2405.
		/// </summary>
		internal void ReportText() { ArgumentValidator.ThrowAttrDefRIdxNotFoundException(Error, Text); }
	}

	private sealed class AttrDefUpdateState2
	{
		public string Title, Detail; public Exception Error;
		internal void ReportTitle() { ArgumentValidator.ThrowAttrDefRIdxNotFoundException(Error, Title); }
		/// <summary>
		/// As in AttrDefUpdateState, "?" stands in the type slot.
		/// </summary>
		internal void ReportDetail() { ExceptionHelper.ThrowModelError2505(Error, "?", Detail); }
	}

	private sealed class AttrDefTypeChangeState2
	{
		public string Title, Summary; public Exception Error;
		internal void ReportTitle() { ArgumentValidator.ThrowAttrDefRIdxNotFoundException(Error, Title); }
		internal void ReportSummary() { ArgumentValidator.IsAttrTypeId(Error, Summary); }
	}

	private sealed class AttrDefPosState2
	{
		public string Name; public Exception Error;
		internal void ReportName() { ArgumentValidator.ThrowAttrDefRIdxNotFoundException(Error, Name); }
	}

	// --- folders (OracleDatabase.Folders.cs, OracleDatabase.FileBlobsAndAliases.cs); 20022: parent folder not found,
	// 20046: folder has children, 20048/20049: alias exists / not found ---

	private sealed class FolderCreateContext
	{
		public OracleDatabase Owner; public string Label; public Exception Error;
		/// <summary>
		/// ReportIndex reports the session user, not the folder; Label is the only folder id this
		/// scope keeps.
		/// </summary>
		internal void ReportIndex() { ArgumentValidator.pruifpgxhhli(Error, UserIdText(Owner)); }
		internal void ReportLabel() { ArgumentValidator.ThrowFolderNotFound(Error, Label); }
	}

	private sealed class FolderDeleteContext
	{
		public string Value; public Exception Error;
		internal void ReportValue() { ArgumentValidator.ThrowFolderNotFound(Error, Value); }
		/// <summary>
		/// Value is reported either as not found (2700) or with model error 2704.
		/// </summary>
		internal void ReportValueDetail() { ExceptionHelper.ThrowModelError2704(Error, Value); }
	}

	private sealed class FolderUpdateContext
	{
		public OracleDatabase Owner; public string Label; public Exception Error;
		internal void ReportIndex() { ArgumentValidator.pruifpgxhhli(Error, UserIdText(Owner)); }
		internal void ReportLabel() { ArgumentValidator.ThrowFolderNotFound(Error, Label); }
	}

	private sealed class FolderTouchContext
	{
		public OracleDatabase Owner; public string Label; public Exception Error;
		internal void ReportIndex() { ArgumentValidator.pruifpgxhhli(Error, UserIdText(Owner)); }
		internal void ReportLabel() { ArgumentValidator.ThrowFolderNotFound(Error, Label); }
	}

	private sealed class FolderMoveContext
	{
		public string First, Second; public Exception Error;
		internal void ReportFirst() { ArgumentValidator.ThrowFolderNotFound(Error, First); }
		internal void ReportSecond() { ArgumentValidator.ThrowFolderNotFound(Error, Second); }
	}

	private sealed class FolderSetPosContext
	{
		public string Text; public Exception Error;
		internal void ReportText() { ArgumentValidator.ThrowFolderNotFound(Error, Text); }
	}

	private sealed class ContentFailureContext
	{
		public string Content, Reason; public Exception Error;
		internal void ReportContent() { ArgumentValidator.ThrowFolderNotFound(Error, Content); }
		internal void ReportReason() { ExceptionHelper.ThrowModelError2702(Error, Reason); }
	}

	private sealed class ContentOnlyFailureContext
	{
		public string Content; public Exception Error;
		/// <summary>
		/// 2701 takes the content as its only argument.
		/// </summary>
		internal void ReportContent() { ExceptionHelper.ThrowModelError2701(Error, Content); }
	}

	// --- objects (OracleDatabase.ObjectAttrValues.cs, .ObjectLocksAndTrails.cs, .FileBlobsAndAliases.cs); 20044/20045: object locked / not locked,
	// 20048/20049: alias exists / not found ---

	private sealed class CodedPairFailureContext
	{
		public string Code, Detail; public Exception Error;
		internal void ReportCode() { ArgumentValidator.ThrowObjectNotFound(Error, Code); }
		internal void ReportDetail() { ArgumentValidator.AttrDefIdInvalid(Error, Detail); }
	}

	private sealed class KeyedDetailFailureContext
	{
		public string Key, Detail; public Exception Error;
		internal void ReportKey() { ArgumentValidator.ThrowObjectNotFound(Error, Key); }
		internal void ReportDetail() { ArgumentValidator.AttrDefIdInvalid(Error, Detail); }
	}

	private sealed class LockState
	{
		// Name is the object, Detail the locking user.
		public string Name, Detail; public Exception Error;
		internal void ReportName() { ArgumentValidator.ThrowObjectNotFound(Error, Name); }
		internal void ReportNameAlternate() { ExceptionHelper.ThrowModelError2804(Error, Name); }
		/// <summary>
		/// Detail, the locking user, goes out as the party error 4300.
		/// </summary>
		internal void ReportDetail() { ArgumentValidator.pruifpgxhhli(Error, Detail); }
	}

	private sealed class MessageFailureContext
	{
		public string Message; public Exception Error;
		internal void ReportMessage() { ArgumentValidator.ThrowObjectNotFound(Error, Message); }
		internal void ReportMessageSpan() { ExceptionHelper.ThrowModelError2803(Error, Message); }
	}

	private sealed class ContentLabelFailureContext
	{
		public string Content, Label; public Exception Error;
		internal void ReportContent() { ArgumentValidator.ThrowObjectNotFound(Error, Content); }
		internal void ReportLabel() { ExceptionHelper.ThrowModelError2802(Error, Label); }
	}

	private sealed class ObjectAliasDeleteRequest
	{
		public string Payload; public Exception Error;
		internal void ReportPayload() { ExceptionHelper.ThrowModelError2801(Error, Payload); }
	}

	// --- relationships (OracleDatabase.Relationships.cs, .RelationshipAttrValues.cs, .RelationshipAttrXpm.cs); 20013 is
	// reported as a relationship attribute definition ---

	private sealed class IndexedQuadFailureContext
	{
		// Name is the relationship type, Label and Detail the objects from and to.
		public OracleDatabase Owner; public string Name, Label, Detail; public Exception Error;
		/// <summary>
		/// The session user is reported by its numeric id. Label and Detail both come out as object
		/// not found, so only the id in the message tells which end is meant.
		/// </summary>
		internal void ReportIndex() { ArgumentValidator.pruifpgxhhli(Error, UserIdText(Owner)); }
		internal void ReportName() { ArgumentValidator.IsRelTypeId(Error, Name); }
		internal void ReportLabel() { ArgumentValidator.ThrowObjectNotFound(Error, Label); }
		internal void ReportDetail() { ArgumentValidator.ThrowObjectNotFound(Error, Detail); }
	}

	private sealed class RelationshipDeleteContext
	{
		public string Signature; public Exception Error;
		internal void ReportSignature() { ArgumentValidator.InvalidRelationshipId(Error, Signature); }
	}

	private sealed class IndexedSignatureFailureContext
	{
		public OracleDatabase Owner; public string Signature; public Exception Error;
		internal void ReportIndex() { ArgumentValidator.pruifpgxhhli(Error, UserIdText(Owner)); }
		internal void ReportSignature() { ArgumentValidator.InvalidRelationshipId(Error, Signature); }
	}

	private sealed class IndexedSignedFailureContext
	{
		public OracleDatabase Owner; public string Signature; public Exception Error;
		internal void ReportIndex() { ArgumentValidator.pruifpgxhhli(Error, UserIdText(Owner)); }
		internal void ReportSignature() { ArgumentValidator.InvalidRelationshipId(Error, Signature); }
	}

	private sealed class RelationshipSetPosContext
	{
		public string Signature; public Exception Error;
		internal void ReportSignature() { ArgumentValidator.InvalidRelationshipId(Error, Signature); }
	}

	private sealed class SignedNamedFailureContext
	{
		public string Signature, Name; public Exception Error;
		internal void ReportSignature() { ArgumentValidator.InvalidRelationshipId(Error, Signature); }
		internal void ReportName() { ArgumentValidator.ThrowAttrDefRIdxNotFoundException(Error, Name); }
	}

	private sealed class RelRemoveAttrValuesContext
	{
		public string Signature, Name; public Exception Error;
		internal void ReportSignature() { ArgumentValidator.InvalidRelationshipId(Error, Signature); }
		internal void ReportName() { ArgumentValidator.ThrowAttrDefRIdxNotFoundException(Error, Name); }
	}

	private sealed class RemoveAttrValuesState
	{
		public string Message; public Exception Error;
		internal void Report() { ArgumentValidator.InvalidRelationshipId(Error, Message); }
	}

	private sealed class PlainErrorLogEntry
	{
		public string Message; public Exception Error;
		internal void Report() { ArgumentValidator.InvalidRelationshipId(Error, Message); }
	}

	// --- vaults and file contents (OracleDatabase.Vaults.cs, .VaultParametersAndFileContents.cs); 20056: vault name exists,
	// 20058: vault referenced, 20064: file content referenced ---

	private sealed class ReferenceFailureContext
	{
		public string Reference; public Exception Error;
		/// <summary>
		/// 4502 gets the reference alone.
		/// </summary>
		internal void ReportReference() { ExceptionHelper.ThrowDatabaseError4502(Error, Reference); }
	}

	private sealed class ReferencedFailureContext
	{
		public string Reference, Detail; public Exception Error;
		internal void ReportReference() { ArgumentValidator.CreateVaultIdError(Error, Reference); }
		/// <summary>
		/// Reference is the vault id (4500); Detail goes with 4502.
		/// </summary>
		internal void ReportDetail() { ExceptionHelper.ThrowDatabaseError4502(Error, Detail); }
	}

	private sealed class ReferenceSpanFailureContext
	{
		public string Reference; public Exception Error;
		internal void ReportReference() { ArgumentValidator.CreateVaultIdError(Error, Reference); }
		/// <summary>
		/// The same vault id feeds both the not-found error (4500) and 4504.
		/// </summary>
		internal void ReportReferenceSpan() { ExceptionHelper.ThrowDatabaseError4504(Error, Reference); }
	}

	private sealed class ReferenceOnlyFailureContext
	{
		public string Reference; public Exception Error;
		internal void ReportReference() { ArgumentValidator.CreateVaultIdError(Error, Reference); }
	}

	private sealed class ReferenceBareFailureContext
	{
		public string Reference; public Exception Error;
		internal void ReportReference() { ArgumentValidator.CreateVaultIdError(Error, Reference); }
	}

	private sealed class GetParametersState
	{
		public string Reference; public Exception Error;
		internal void ReportReference() { ArgumentValidator.CreateVaultIdError(Error, Reference); }
	}

	private sealed class CreateContentState
	{
		public OracleDatabase Owner; public string Reference; public Exception Error;
		internal void ReportIndex() { ArgumentValidator.pruifpgxhhli(Error, UserIdText(Owner)); }
		internal void ReportReference() { ArgumentValidator.CreateVaultIdError(Error, Reference); }
	}

	private sealed class IndexedSourceFailureContext
	{
		public OracleDatabase Owner; public string Source; public Exception Error;
		internal void ReportIndex() { ArgumentValidator.pruifpgxhhli(Error, UserIdText(Owner)); }
		internal void ReportSource() { ArgumentValidator.InvalidContentId(Error, Source); }
	}

	private sealed class DeleteContentState
	{
		public string Source; public Exception Error;
		internal void ReportSource() { ArgumentValidator.InvalidContentId(Error, Source); }
		/// <summary>
		/// The content id feeds both the not-found error (3100) and 3102.
		/// </summary>
		internal void ReportSourceSpan() { ExceptionHelper.ThrowModelError3102(Error, Source); }
	}

	private sealed class IndexedSourceDetailFailureContext
	{
		public OracleDatabase Owner; public string Source; public Exception Error;
		internal void ReportIndex() { ArgumentValidator.pruifpgxhhli(Error, UserIdText(Owner)); }
		internal void ReportSource() { ArgumentValidator.InvalidContentId(Error, Source); }
	}

	private sealed class HasVersionsState
	{
		public string Source; public Exception Error;
		internal void ReportSource() { ArgumentValidator.InvalidContentId(Error, Source); }
	}

	private sealed class GetVersionsState
	{
		public string Source; public Exception Error;
		internal void ReportSource() { ArgumentValidator.InvalidContentId(Error, Source); }
	}

	// --- files of objects (OracleDatabase_File.cs) ---

	private sealed class FileCreateScope
	{
		// Name is the object, Source the file content.
		public OracleDatabase Owner; public string Name, Source; public Exception Error;
		/// <summary>
		/// As in the folder scopes, ReportIndex reports the session user. Name is the object and
		/// Source the file content.
		/// </summary>
		internal void ReportIndex() { ArgumentValidator.pruifpgxhhli(Error, UserIdText(Owner)); }
		internal void ReportName() { ArgumentValidator.ThrowObjectNotFound(Error, Name); }
		internal void ReportSource() { ArgumentValidator.InvalidContentId(Error, Source); }
	}

	private sealed class FileUpdateScope
	{
		public OracleDatabase Owner; public string Name, Source; public Exception Error;
		internal void ReportIndex() { ArgumentValidator.pruifpgxhhli(Error, UserIdText(Owner)); }
		internal void ReportName() { ArgumentValidator.ThrowObjectNotFound(Error, Name); }
		internal void ReportSource() { ArgumentValidator.InvalidContentId(Error, Source); }
	}

	private sealed class FileTouchScope
	{
		public OracleDatabase Owner; public string Name; public Exception Error;
		internal void ReportIndex() { ArgumentValidator.pruifpgxhhli(Error, UserIdText(Owner)); }
		internal void ReportName() { ArgumentValidator.ThrowObjectNotFound(Error, Name); }
	}

	// --- other helpers the driver's files call ---

	/// <summary>Checks and parses the qualification ids of PolicyQualificationAssignmentGet.</summary>
	private sealed class AttrDefFilters
	{
		/// <summary>
		/// The class has no fields, so this single instance serves every call.
		/// </summary>
		public static readonly AttrDefFilters Instance = new AttrDefFilters();
		/// <summary>
		/// index is unused; it is there to match the Action&lt;T, int&gt; that NotNullArray takes.
		/// The reported name is always "aQualiIds", and an empty item is refused as well as null.
		/// </summary>
		internal void CheckQualiIdItem(string qualiId, int index) { ArgumentValidator.CheckString("aQualiIds", qualiId, true); }
		/// <summary>
		/// A qualification id that does not parse raises qualification not found (4800) with the
		/// text. Otherwise the parsed id is returned.
		/// </summary>
		internal int FindQualiIdIndex(string qualiId) { return DbConversions.ParseIdOrThrow(qualiId, ArgumentValidator.ThrowQualificationNotFound); }
	}

	/// <summary>Debug dump of the driver state after a traced call (LogCallerIfDebugEnabled).</summary>
	private static class DatabaseTracer
	{
		/// <summary>
		/// A non-null Options is what the dump shows as an open transaction.
		/// </summary>
		internal static void DebugDump(OracleDatabase db) { logger.DebugFormat("Database [{0}]: transaction {1}", db.Id, db.Options != null ? "open" : "none"); }
	}
}
