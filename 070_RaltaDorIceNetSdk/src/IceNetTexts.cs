/*
 * Exposes static string properties and a few formatting methods that forward each read straight to
 * the same-named member of TextResources, plus two EventArgs types that carry values for resolving
 * vault locations. IceNetTexts holds no state of its own: every getter evaluates its TextResources
 * member again on each access, and each formatting method passes its arguments through in the
 * order received. ResolveVaultDirectoryEventArgs holds one settable Directory value.
 * ResolveVaultFilePathEventArgs fixes ContentUuid and FileName at construction and leaves
 * VaultFilePath settable. The event argument types share no state with IceNetTexts or with each
 * other.
 */
using System;
namespace RaltaDor.IceNet.Sdk
{
  /// <summary>
  /// Being static, the class cannot be instantiated or subclassed, and callers reach every member
  /// as IceNetTexts.Member. Each member reads the TextResources member of the same name, so adding
  /// a text here means adding that member to TextResources first; otherwise this file does not
  /// compile.
  /// </summary>
  public static class IceNetTexts
  {
    public static string Abstract
    {
      get
      {
        // No fallback, null check or caching sits in between: the value TextResources.Abstract
        // yields at the moment of the call, null included, goes to the caller unchanged, and any
        // exception it throws surfaces here. The same holds for every other getter in this class.
        return TextResources.Abstract;
      }
    }
    public static string Active
    {
      get
      {
        return TextResources.Active;
      }
    }
    public static string ActiveUntil
    {
      get
      {
        return TextResources.ActiveUntil;
      }
    }
    public static string Annotation
    {
      get
      {
        return TextResources.Annotation;
      }
    }
    public static string Annotations
    {
      get
      {
        return TextResources.Annotations;
      }
    }
    public static string AttrDef
    {
      get
      {
        return TextResources.AttrDef;
      }
    }
    public static string AttrDefs
    {
      get
      {
        return TextResources.AttrDefs;
      }
    }
    public static string Attribute
    {
      get
      {
        return TextResources.Attribute;
      }
    }
    public static string Attributes
    {
      get
      {
        return TextResources.Attributes;
      }
    }
    public static string AttrType
    {
      get
      {
        return TextResources.AttrType;
      }
    }
    public static string AttrTypes
    {
      get
      {
        return TextResources.AttrTypes;
      }
    }
    public static string AttrValue
    {
      get
      {
        return TextResources.AttrValue;
      }
    }
    public static string AttrValues
    {
      get
      {
        return TextResources.AttrValues;
      }
    }
    public static string Bulk
    {
      get
      {
        return TextResources.Bulk;
      }
    }
    public static string Cardinalities
    {
      get
      {
        return TextResources.Cardinalities;
      }
    }
    public static string Cardinality
    {
      get
      {
        return TextResources.Cardinality;
      }
    }
    public static string Changed
    {
      get
      {
        return TextResources.Changed;
      }
    }
    public static string ChangedBy
    {
      get
      {
        return TextResources.ChangedBy;
      }
    }
    public static string ChangedOn
    {
      get
      {
        return TextResources.ChangedOn;
      }
    }
    /// <summary>
    /// Both arguments are typed as System.Object, so any value is accepted: value types are boxed
    /// and null is forwarded without a check. They are passed in the order they arrive, so swapping
    /// them at a call site changes the text TextResources.ChangedOnBy builds without any compile
    /// error.
    /// </summary>
    public static string ChangedOnBy(Object param1, Object param2)
    {
      return TextResources.ChangedOnBy(param1, param2);
    }
    public static string ChildFolder
    {
      get
      {
        return TextResources.ChildFolder;
      }
    }
    public static string ChildFolders
    {
      get
      {
        return TextResources.ChildFolders;
      }
    }
    public static string Company
    {
      get
      {
        return TextResources.Company;
      }
    }
    public static string Created
    {
      get
      {
        return TextResources.Created;
      }
    }
    public static string CreatedBy
    {
      get
      {
        return TextResources.CreatedBy;
      }
    }
    public static string CreatedOn
    {
      get
      {
        return TextResources.CreatedOn;
      }
    }
    /// <summary>
    /// Forwards exactly like ChangedOnBy but to TextResources.CreatedOnBy; the two are independent,
    /// so changing one leaves the other's output as it was.
    /// </summary>
    public static string CreatedOnBy(Object param1, Object param2)
    {
      return TextResources.CreatedOnBy(param1, param2);
    }
    public static string CryptoVault
    {
      get
      {
        return TextResources.CryptoVault;
      }
    }
    public static string DatabaseVault
    {
      get
      {
        return TextResources.DatabaseVault;
      }
    }
    /// <summary>
    /// Inside this class the simple name DateTime in an expression binds to this string property,
    /// not to System.DateTime, so code added here must write System.DateTime in full to reach
    /// members such as Now.
    /// </summary>
    public static string DateTime
    {
      get
      {
        return TextResources.DateTime;
      }
    }
    public static string Day
    {
      get
      {
        return TextResources.Day;
      }
    }
    public static string Days
    {
      get
      {
        return TextResources.Days;
      }
    }
    public static string Department
    {
      get
      {
        return TextResources.Department;
      }
    }
    public static string DependentPackage
    {
      get
      {
        return TextResources.DependentPackage;
      }
    }
    public static string DependentPackages
    {
      get
      {
        return TextResources.DependentPackages;
      }
    }
    public static string Description
    {
      get
      {
        return TextResources.Description;
      }
    }
    public static string Direction
    {
      get
      {
        return TextResources.Direction;
      }
    }
    public static string DisplayName
    {
      get
      {
        return TextResources.DisplayName;
      }
    }
    public static string DisplayText
    {
      get
      {
        return TextResources.DisplayText;
      }
    }
    public static string EffectiveMembers
    {
      get
      {
        return TextResources.EffectiveMembers;
      }
    }
    public static string EffectiveMemberships
    {
      get
      {
        return TextResources.EffectiveMemberships;
      }
    }
    public static string EmailAddress
    {
      get
      {
        return TextResources.EmailAddress;
      }
    }
    public static string Enumeration
    {
      get
      {
        return TextResources.Enumeration;
      }
    }
    public static string ExternalAuthentication
    {
      get
      {
        return TextResources.ExternalAuthentication;
      }
    }
    public static string ExternalId
    {
      get
      {
        return TextResources.ExternalId;
      }
    }
    /// <summary>
    /// C# keywords are lowercase, so False is an ordinary identifier; it returns text from
    /// TextResources, not a bool, and comparing it with false does not compile.
    /// </summary>
    public static string False
    {
      get
      {
        return TextResources.False;
      }
    }
    public static string Favorite
    {
      get
      {
        return TextResources.Favorite;
      }
    }
    public static string Favorites
    {
      get
      {
        return TextResources.Favorites;
      }
    }
    public static string File
    {
      get
      {
        return TextResources.File;
      }
    }
    public static string FileContent
    {
      get
      {
        return TextResources.FileContent;
      }
    }
    public static string FileContents
    {
      get
      {
        return TextResources.FileContents;
      }
    }
    public static string FileName
    {
      get
      {
        return TextResources.FileName;
      }
    }
    public static string Files
    {
      get
      {
        return TextResources.Files;
      }
    }
    public static string FileSize
    {
      get
      {
        return TextResources.FileSize;
      }
    }
    public static string FileVault
    {
      get
      {
        return TextResources.FileVault;
      }
    }
    public static string FirstName
    {
      get
      {
        return TextResources.FirstName;
      }
    }
    public static string Folder
    {
      get
      {
        return TextResources.Folder;
      }
    }
    public static string Folders
    {
      get
      {
        return TextResources.Folders;
      }
    }
    public static string Forward
    {
      get
      {
        return TextResources.Forward;
      }
    }
    public static string From
    {
      get
      {
        return TextResources.From;
      }
    }
    public static string Group
    {
      get
      {
        return TextResources.Group;
      }
    }
    public static string Groups
    {
      get
      {
        return TextResources.Groups;
      }
    }
    public static string Hour
    {
      get
      {
        return TextResources.Hour;
      }
    }
    public static string Hours
    {
      get
      {
        return TextResources.Hours;
      }
    }
    public static string Id
    {
      get
      {
        return TextResources.Id;
      }
    }
    public static string Inactive
    {
      get
      {
        return TextResources.Inactive;
      }
    }
    public static string Inheritance
    {
      get
      {
        return TextResources.Inheritance;
      }
    }
    public static string Inheritances
    {
      get
      {
        return TextResources.Inheritances;
      }
    }
    public static string Inherited
    {
      get
      {
        return TextResources.Inherited;
      }
    }
    public static string Integer
    {
      get
      {
        return TextResources.Integer;
      }
    }
    public static string Key
    {
      get
      {
        return TextResources.Key;
      }
    }
    public static string Keys
    {
      get
      {
        return TextResources.Keys;
      }
    }
    public static string Language
    {
      get
      {
        return TextResources.Language;
      }
    }
    public static string LastActive
    {
      get
      {
        return TextResources.LastActive;
      }
    }
    public static string LastName
    {
      get
      {
        return TextResources.LastName;
      }
    }
    public static string Lock
    {
      get
      {
        return TextResources.Lock;
      }
    }
    public static string Locked
    {
      get
      {
        return TextResources.Locked;
      }
    }
    public static string LockedBy
    {
      get
      {
        return TextResources.LockedBy;
      }
    }
    public static string LockedOn
    {
      get
      {
        return TextResources.LockedOn;
      }
    }
    /// <summary>
    /// Same pass-through rules as ChangedOnBy: two arguments of any type, null allowed, forwarded
    /// in order to TextResources.LockedOnBy.
    /// </summary>
    public static string LockedOnBy(Object param1, Object param2)
    {
      return TextResources.LockedOnBy(param1, param2);
    }
    public static string Locks
    {
      get
      {
        return TextResources.Locks;
      }
    }
    public static string Member
    {
      get
      {
        return TextResources.Member;
      }
    }
    public static string Members
    {
      get
      {
        return TextResources.Members;
      }
    }
    public static string Membership
    {
      get
      {
        return TextResources.Membership;
      }
    }
    public static string Memberships
    {
      get
      {
        return TextResources.Memberships;
      }
    }
    public static string Minute
    {
      get
      {
        return TextResources.Minute;
      }
    }
    public static string Minutes
    {
      get
      {
        return TextResources.Minutes;
      }
    }
    /// <summary>
    /// Four arguments go to TextResources.MissingPermissionOnItem in the order received. Because
    /// each is System.Object, the compiler checks only their count, not what each position holds,
    /// so a call with the arguments in the wrong order still compiles.
    /// </summary>
    public static string MissingPermissionOnItem(Object param1, Object param2, Object param3, Object param4)
    {
      return TextResources.MissingPermissionOnItem(param1, param2, param3, param4);
    }
    /// <summary>
    /// Takes one argument more than MissingPermissionOnItem and forwards all five positionally to
    /// TextResources.MissingPermissionOnItemWithId; the two have different names rather than being
    /// overloads, so the caller picks one by name, not by argument count.
    /// </summary>
    public static string MissingPermissionOnItemWithId(Object param1, Object param2, Object param3, Object param4, Object param5)
    {
      return TextResources.MissingPermissionOnItemWithId(param1, param2, param3, param4, param5);
    }
    /// <summary>
    /// Same four-argument pass-through as MissingPermissionOnItem, aimed at
    /// TextResources.MissingQualificationOnItemWithId; it takes four arguments, not five like
    /// MissingPermissionOnItemWithId.
    /// </summary>
    public static string MissingQualificationOnItemWithId(Object param1, Object param2, Object param3, Object param4)
    {
      return TextResources.MissingQualificationOnItemWithId(param1, param2, param3, param4);
    }
    public static string MobilePhoneNumber
    {
      get
      {
        return TextResources.MobilePhoneNumber;
      }
    }
    public static string Model
    {
      get
      {
        return TextResources.Model;
      }
    }
    public static string Month
    {
      get
      {
        return TextResources.Month;
      }
    }
    public static string Months
    {
      get
      {
        return TextResources.Months;
      }
    }
    public static string Name
    {
      get
      {
        return TextResources.Name;
      }
    }
    public static string No
    {
      get
      {
        return TextResources.No;
      }
    }
    public static string NoPassword
    {
      get
      {
        return TextResources.NoPassword;
      }
    }
    public static string NotLocked
    {
      get
      {
        return TextResources.NotLocked;
      }
    }
    public static string NumberRange
    {
      get
      {
        return TextResources.NumberRange;
      }
    }
    public static string NumberRanges
    {
      get
      {
        return TextResources.NumberRanges;
      }
    }
    /// <summary>
    /// Parameters in this class declared with type Object still mean System.Object, because C#
    /// type-name lookup considers only nested types and skips this property. In an expression,
    /// though, Object.ReferenceEquals or similar binds to this string property and does not
    /// compile.
    /// </summary>
    public static string Object
    {
      get
      {
        return TextResources.Object;
      }
    }
    public static string Objects
    {
      get
      {
        return TextResources.Objects;
      }
    }
    public static string ObjType
    {
      get
      {
        return TextResources.ObjType;
      }
    }
    public static string ObjTypes
    {
      get
      {
        return TextResources.ObjTypes;
      }
    }
    public static string Package
    {
      get
      {
        return TextResources.Package;
      }
    }
    public static string PackageDependencies
    {
      get
      {
        return TextResources.PackageDependencies;
      }
    }
    public static string PackageDependency
    {
      get
      {
        return TextResources.PackageDependency;
      }
    }
    public static string Packages
    {
      get
      {
        return TextResources.Packages;
      }
    }
    public static string Parameter
    {
      get
      {
        return TextResources.Parameter;
      }
    }
    public static string Parameters
    {
      get
      {
        return TextResources.Parameters;
      }
    }
    public static string ParentFolder
    {
      get
      {
        return TextResources.ParentFolder;
      }
    }
    public static string Parties
    {
      get
      {
        return TextResources.Parties;
      }
    }
    public static string Party
    {
      get
      {
        return TextResources.Party;
      }
    }
    public static string PartyHistory
    {
      get
      {
        return TextResources.PartyHistory;
      }
    }
    public static string PartyType
    {
      get
      {
        return TextResources.PartyType;
      }
    }
    public static string Password
    {
      get
      {
        return TextResources.Password;
      }
    }
    public static string Permission
    {
      get
      {
        return TextResources.Permission;
      }
    }
    public static string PermissionAdministration
    {
      get
      {
        return TextResources.PermissionAdministration;
      }
    }
    public static string PermissionNone
    {
      get
      {
        return TextResources.PermissionNone;
      }
    }
    public static string PermissionRead
    {
      get
      {
        return TextResources.PermissionRead;
      }
    }
    public static string Permissions
    {
      get
      {
        return TextResources.Permissions;
      }
    }
    public static string PermissionWrite
    {
      get
      {
        return TextResources.PermissionWrite;
      }
    }
    public static string PhoneNumber
    {
      get
      {
        return TextResources.PhoneNumber;
      }
    }
    public static string Policies
    {
      get
      {
        return TextResources.Policies;
      }
    }
    public static string Policy
    {
      get
      {
        return TextResources.Policy;
      }
    }
    public static string PolicyClass
    {
      get
      {
        return TextResources.PolicyClass;
      }
    }
    public static string PolicyClasses
    {
      get
      {
        return TextResources.PolicyClasses;
      }
    }
    public static string Profile
    {
      get
      {
        return TextResources.Profile;
      }
    }
    public static string Profiles
    {
      get
      {
        return TextResources.Profiles;
      }
    }
    public static string Qualification
    {
      get
      {
        return TextResources.Qualification;
      }
    }
    public static string Qualifications
    {
      get
      {
        return TextResources.Qualifications;
      }
    }
    public static string Range
    {
      get
      {
        return TextResources.Range;
      }
    }
    public static string Real
    {
      get
      {
        return TextResources.Real;
      }
    }
    public static string Relationship
    {
      get
      {
        return TextResources.Relationship;
      }
    }
    public static string Relationships
    {
      get
      {
        return TextResources.Relationships;
      }
    }
    public static string RelAttrDef
    {
      get
      {
        return TextResources.RelAttrDef;
      }
    }
    public static string RelAttrDefs
    {
      get
      {
        return TextResources.RelAttrDefs;
      }
    }
    public static string RelType
    {
      get
      {
        return TextResources.RelType;
      }
    }
    public static string RelTypes
    {
      get
      {
        return TextResources.RelTypes;
      }
    }
    public static string Repository
    {
      get
      {
        return TextResources.Repository;
      }
    }
    public static string Reverse
    {
      get
      {
        return TextResources.Reverse;
      }
    }
    public static string Role
    {
      get
      {
        return TextResources.Role;
      }
    }
    public static string Roles
    {
      get
      {
        return TextResources.Roles;
      }
    }
    public static string RootFolder
    {
      get
      {
        return TextResources.RootFolder;
      }
    }
    public static string Second
    {
      get
      {
        return TextResources.Second;
      }
    }
    public static string Seconds
    {
      get
      {
        return TextResources.Seconds;
      }
    }
    public static string StorageType
    {
      get
      {
        return TextResources.StorageType;
      }
    }
    /// <summary>
    /// Unlike Object and DateTime, this property's type is string itself, and C# lets a name reach
    /// static members of its type when a property of that same type shares the name, so
    /// String.Format still works inside this class.
    /// </summary>
    public static string String
    {
      get
      {
        return TextResources.String;
      }
    }
    public static string Subfolder
    {
      get
      {
        return TextResources.Subfolder;
      }
    }
    public static string Subfolders
    {
      get
      {
        return TextResources.Subfolders;
      }
    }
    public static string Subtype
    {
      get
      {
        return TextResources.Subtype;
      }
    }
    public static string Subtypes
    {
      get
      {
        return TextResources.Subtypes;
      }
    }
    public static string Supertype
    {
      get
      {
        return TextResources.Supertype;
      }
    }
    public static string Supertypes
    {
      get
      {
        return TextResources.Supertypes;
      }
    }
    public static string Table
    {
      get
      {
        return TextResources.Table;
      }
    }
    public static string TableAttribute
    {
      get
      {
        return TextResources.TableAttribute;
      }
    }
    public static string TableAttributes
    {
      get
      {
        return TextResources.TableAttributes;
      }
    }
    public static string Team
    {
      get
      {
        return TextResources.Team;
      }
    }
    public static string Teams
    {
      get
      {
        return TextResources.Teams;
      }
    }
    public static string Timestamp
    {
      get
      {
        return TextResources.Timestamp;
      }
    }
    public static string Timezone
    {
      get
      {
        return TextResources.Timezone;
      }
    }
    public static string To
    {
      get
      {
        return TextResources.To;
      }
    }
    /// <summary>
    /// Like False, this is a property name rather than the keyword, and it yields whatever text
    /// TextResources.True holds.
    /// </summary>
    public static string True
    {
      get
      {
        return TextResources.True;
      }
    }
    public static string Unit
    {
      get
      {
        return TextResources.Unit;
      }
    }
    public static string Usage
    {
      get
      {
        return TextResources.Usage;
      }
    }
    public static string Usages
    {
      get
      {
        return TextResources.Usages;
      }
    }
    public static string User
    {
      get
      {
        return TextResources.User;
      }
    }
    public static string Users
    {
      get
      {
        return TextResources.Users;
      }
    }
    public static string Value
    {
      get
      {
        return TextResources.Value;
      }
    }
    public static string ValueType
    {
      get
      {
        return TextResources.ValueType;
      }
    }
    public static string ValueTypes
    {
      get
      {
        return TextResources.ValueTypes;
      }
    }
    public static string Vault
    {
      get
      {
        return TextResources.Vault;
      }
    }
    public static string VaultProtocol
    {
      get
      {
        return TextResources.VaultProtocol;
      }
    }
    public static string Vaults
    {
      get
      {
        return TextResources.Vaults;
      }
    }
    public static string VaultType
    {
      get
      {
        return TextResources.VaultType;
      }
    }
    public static string VaultTypes
    {
      get
      {
        return TextResources.VaultTypes;
      }
    }
    public static string Version
    {
      get
      {
        return TextResources.Version;
      }
    }
    public static string Versions
    {
      get
      {
        return TextResources.Versions;
      }
    }
    public static string Week
    {
      get
      {
        return TextResources.Week;
      }
    }
    public static string Weeks
    {
      get
      {
        return TextResources.Weeks;
      }
    }
    public static string Year
    {
      get
      {
        return TextResources.Year;
      }
    }
    public static string Years
    {
      get
      {
        return TextResources.Years;
      }
    }
    /// <summary>
    /// Yes and No read different TextResources members from True and False, so changing the wording
    /// of one pair leaves the other untouched.
    /// </summary>
    public static string Yes
    {
      get
      {
        return TextResources.Yes;
      }
    }
  }
  /// <summary>
  /// Carries a single directory value between whatever raises the event and its handlers; the class
  /// adds no validation, so any string, empty or null, is accepted and returned exactly as stored.
  /// </summary>
  public class ResolveVaultDirectoryEventArgs : EventArgs
  {
    /// <summary>
    /// Stays null from construction until Directory is assigned, so a reader must handle null when
    /// nothing set it.
    /// </summary>
    string directory;
    /// <summary>
    /// Sets nothing, so a new instance starts with Directory equal to null.
    /// </summary>
    public ResolveVaultDirectoryEventArgs()
    {
    }
    /// <summary>
    /// Reads and writes the field directly; a later assignment replaces an earlier one, so when
    /// several handlers write to the same instance the last write wins.
    /// </summary>
    public string Directory
    {
      get
      {
        return directory;
      }
      set
      {
        directory = value;
      }
    }
  }
  /// <summary>
  /// ContentUuid and FileName can only be set through the constructor, while VaultFilePath can be
  /// set by any code holding the instance.
  /// </summary>
  public class ResolveVaultFilePathEventArgs : EventArgs
  {
    /// <summary>
    /// Assigned only in the constructor; the field is not readonly, but no member of this class
    /// writes it afterwards.
    /// </summary>
    string contentUuid;
    string fileName;
    /// <summary>
    /// The constructor does not set this field, so it is null until VaultFilePath is assigned.
    /// </summary>
    string vaultFilePath;
    /// <summary>
    /// Stores both arguments as given, with no null or format check. For example, passing null and
    /// an empty string yields ContentUuid null and FileName empty, and both come back that way
    /// later.
    /// </summary>
    public ResolveVaultFilePathEventArgs(string contentUuid, string fileName)
    {
      this.contentUuid = contentUuid;
      this.fileName = fileName;
    }
    /// <summary>
    /// Get-only, so code outside the class cannot replace the value after construction.
    /// </summary>
    public string ContentUuid
    {
      get
      {
        return contentUuid;
      }
    }
    /// <summary>
    /// Returns the file name given to the constructor unchanged; no path or extension handling
    /// happens here.
    /// </summary>
    public string FileName
    {
      get
      {
        return fileName;
      }
    }
    /// <summary>
    /// The only settable member of this class; it returns null until assigned and then the most
    /// recently assigned value.
    /// </summary>
    public string VaultFilePath
    {
      get
      {
        return vaultFilePath;
      }
      set
      {
        vaultFilePath = value;
      }
    }
  }
}
