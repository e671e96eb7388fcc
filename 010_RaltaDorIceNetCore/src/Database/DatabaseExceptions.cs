/*
 * Defines the database and security exception families. Both are rooted in IceNetRuntimeException,
 * so each exception carries an error code and an ErrorValues string array. The authorization
 * exceptions keep their details only in ErrorValues and read them back through typed properties,
 * so whoever throws one must fill the array in the order the matching class reads it. Permission
 * classes expect the item id or name, then the held score, then the needed score; qualification
 * classes expect the qualification name first and the item id second. DatabaseException and
 * IceNetSecurityException are separate branches, so a catch for one does not see the other.
 */
using System;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Core.Database;

/// <summary>
/// General database error. The message-only and message-plus-inner constructors both end with code
/// 1000 and an empty ErrorValues array, and the parameterless one takes the base default message.
/// </summary>
public class DatabaseException : IceNetRuntimeException
{
  public DatabaseException() {}
  public DatabaseException(string message) : base(message, null) {}
  public DatabaseException(string message, Exception inner) : base(message, inner, 1000, new string[0]) {}
  public DatabaseException(string message, int errorCode, params string[] aErrorValues) : base(message, null, errorCode, aErrorValues) {}
  public DatabaseException(string message, Exception inner, int errorCode, params string[] aErrorValues) : base(message, inner, errorCode, aErrorValues) {}
}

/// <summary>
/// The name given to a party is already taken by another party (error 4302).
/// </summary>
public class DatabaseNameConflictException : DatabaseException
{
  /// <summary>
  /// Resolves to the (name, inner) constructor with a null inner, so the result is code 4302 with
  /// ErrorValues holding just the name.
  /// </summary>
  public DatabaseNameConflictException(string name) : this(name, null) {}
  public DatabaseNameConflictException(string name, Exception inner) : base(CoreTexts.E_PartyNameAlreadyExists(name), inner, 4302, name) {}
  /// <summary>
  /// Passes any message, code and values straight through, bypassing the 4302 default.
  /// </summary>
  public DatabaseNameConflictException(string message, Exception inner, int errorCode, params string[] aErrorValues) : base(message, inner, errorCode, aErrorValues) {}
}

/// <summary>
/// Root of the security branch here; it adds nothing to IceNetRuntimeException and takes every
/// constructor argument explicitly.
/// </summary>
public class IceNetSecurityException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : IceNetRuntimeException(message, inner, errorCode, aErrorValues) {
}

public class AuthenticationException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : IceNetSecurityException(message, inner, errorCode, aErrorValues);

/// <summary>
/// Each concrete subclass fixes AuthorizedItemType to a constant, so the item kind comes from the
/// class thrown, not from ErrorValues.
/// </summary>
public abstract class AuthorizationException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : IceNetSecurityException(message, inner, errorCode, aErrorValues) {
  public abstract AuthorizedItemType AuthorizedItemType { get; }
}

/// <summary>
/// Both scores are abstract; every subclass shown parses them from ErrorValues[1] and
/// ErrorValues[2].
/// </summary>
public abstract class PermissionException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : AuthorizationException(message, inner, errorCode, aErrorValues) {
  public abstract int HaveAuthorizationScore { get; }
  public abstract int NeedAuthorizationScore { get; }
}

/// <summary>
/// Expects ErrorValues as [object id, held score, needed score]; for example ["A7", "10", "30"]
/// gives ObjectId A7, HaveAuthorizationScore 10 and NeedAuthorizationScore 30.
/// </summary>
public class ObjectAuthorizationException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : PermissionException(message, inner, errorCode, aErrorValues) {
  public string ObjectId => ErrorValues[0];
  public override AuthorizedItemType AuthorizedItemType => Database.AuthorizedItemType.Object;
  /// <summary>
  /// int.Parse runs on every read, so a non-numeric entry throws FormatException and fewer than
  /// three entries throw IndexOutOfRangeException when the property is read, not when the exception
  /// is built.
  /// </summary>
  public override int HaveAuthorizationScore => int.Parse(ErrorValues[1]);
  public override int NeedAuthorizationScore => int.Parse(ErrorValues[2]);
}

public class FolderAuthorizationException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : PermissionException(message, inner, errorCode, aErrorValues) {
  public string FolderId => ErrorValues[0];
  public override AuthorizedItemType AuthorizedItemType => Database.AuthorizedItemType.Folder;
  public override int HaveAuthorizationScore => int.Parse(ErrorValues[1]);
  public override int NeedAuthorizationScore => int.Parse(ErrorValues[2]);
}

public class ProfileAuthorizationException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : PermissionException(message, inner, errorCode, aErrorValues) {
  public string ProfileName => ErrorValues[0];
  public override AuthorizedItemType AuthorizedItemType => Database.AuthorizedItemType.Profile;
  public override int HaveAuthorizationScore => int.Parse(ErrorValues[1]);
  public override int NeedAuthorizationScore => int.Parse(ErrorValues[2]);
}

public class PartyAuthorizationException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : PermissionException(message, inner, errorCode, aErrorValues) {
  public string PartyName => ErrorValues[0];
  public override AuthorizedItemType AuthorizedItemType => Database.AuthorizedItemType.Party;
  public override int HaveAuthorizationScore => int.Parse(ErrorValues[1]);
  public override int NeedAuthorizationScore => int.Parse(ErrorValues[2]);
}

public class PackageAuthorizationException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : PermissionException(message, inner, errorCode, aErrorValues) {
  public string PackageName => ErrorValues[0];
  public override AuthorizedItemType AuthorizedItemType => Database.AuthorizedItemType.Profile;
  public override int HaveAuthorizationScore => int.Parse(ErrorValues[1]);
  public override int NeedAuthorizationScore => int.Parse(ErrorValues[2]);
}

public class PolicyAuthorizationException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : PermissionException(message, inner, errorCode, aErrorValues) {
  public string PolicyName => ErrorValues[0];
  public override AuthorizedItemType AuthorizedItemType => Database.AuthorizedItemType.Policy;
  public override int HaveAuthorizationScore => int.Parse(ErrorValues[1]);
  public override int NeedAuthorizationScore => int.Parse(ErrorValues[2]);
}

public abstract class QualificationException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : AuthorizationException(message, inner, errorCode, aErrorValues) {
  /// <summary>
  /// Every subclass shown reads this from ErrorValues[0] and its item id from ErrorValues[1], the
  /// reverse of the permission classes' order.
  /// </summary>
  public abstract string QualificationName { get; }
}

/// <summary>
/// Expects ErrorValues as [qualification name, object id]; ["Approver", "A7"] gives
/// QualificationName Approver and ObjectId A7. No score is parsed, so two entries are enough.
/// </summary>
public class ObjectQualificationException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : QualificationException(message, inner, errorCode, aErrorValues) {
  public string ObjectId => ErrorValues[1];
  public override AuthorizedItemType AuthorizedItemType => Database.AuthorizedItemType.Object;
  public override string QualificationName => ErrorValues[0];
}

public class FolderQualificationException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : QualificationException(message, inner, errorCode, aErrorValues) {
  public string FolderId => ErrorValues[1];
  public override AuthorizedItemType AuthorizedItemType => Database.AuthorizedItemType.Folder;
  public override string QualificationName => ErrorValues[0];
}

public class PolicyQualificationException(string message, global::System.Exception inner, int errorCode, params string[] aErrorValues) : QualificationException(message, inner, errorCode, aErrorValues) {
  public string PolicyId => ErrorValues[1];
  public override AuthorizedItemType AuthorizedItemType => Database.AuthorizedItemType.Policy;
  public override string QualificationName => ErrorValues[0];
}
