/*
 * Holds the fixed name strings of the user-management model: attribute types, enum values, the
 * folder, attribute definitions for each type, object types, a user object prefix and package
 * names. Qualified names start with "IceNet.UserManagement." while attribute definition names are
 * bare and equal the property names of IUserBase and IUserManagementConfigBase.
 * Folder.UserManagement and Package.UserManagement hold the same string.
 */
namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    public static class UserManagementConstants
    {
        public static class AttrType
        {
            /// <summary>
            /// AttrType has fewer entries than ObjAttrDef.User, so several attribute definitions,
            /// MobilePhoneNumber and ActiveUntil among them, have no AttrType of the same name.
            /// </summary>
            public const string CompanyName = "IceNet.UserManagement.CompanyName";
            public const string Counter = "IceNet.UserManagement.Counter";
            public const string DepartmentName = "IceNet.UserManagement.DepartmentName";
            public const string DisplayTextFormat = "IceNet.UserManagement.DisplayTextFormat";
            public const string EmailAddress = "IceNet.UserManagement.EmailAddress";
            public const string EnumValue = "IceNet.UserManagement.EnumValue";
            public const string FirstName = "IceNet.UserManagement.FirstName";
            public const string IntegerValue = "IceNet.UserManagement.IntegerValue";
            public const string Language = "IceNet.UserManagement.Language";
            public const string LastName = "IceNet.UserManagement.LastName";
            public const string PartyVisibilityMode = "IceNet.UserManagement.PartyVisibilityMode";
            public const string PasswordHistory = "IceNet.UserManagement.PasswordHistory";
            public const string PhoneNumber = "IceNet.UserManagement.PhoneNumber";
            public const string Timestamp = "IceNet.UserManagement.Timestamp";
            public const string Timezone = "IceNet.UserManagement.Timezone";
        }

        public static class EnumValue
        {
            public static class PartyVisibilityMode
            {
                /// <summary>
                /// These are the two values for PartyVisibilityMode, which
                /// IUserManagementConfigBase types as a string and not as an enum.
                /// </summary>
                public const string Collaborative = "Collaborative";
                public const string Competitive = "Competitive";
            }
        }

        public static class Folder
        {
            public const string UserManagement = "IceNet.UserManagement";
        }

        public static class ObjAttrDef
        {
            public static class IntegerEnumAnnotation
            {
                public const string IntegerValue = "IntegerValue";
                public const string EnumValue = "EnumValue";
            }

            public static class User
            {
                public const string FirstName = "FirstName";
                public const string LastName = "LastName";
                public const string EmailAddress = "EmailAddress";
                public const string PhoneNumber = "PhoneNumber";
                public const string MobilePhoneNumber = "MobilePhoneNumber";
                public const string Department = "Department";
                public const string Company = "Company";
                public const string Timezone = "Timezone";
                public const string Language = "Language";
                /// <summary>
                /// In IUserBase, ActiveUntil, LastLogonAttempt and LastPasswordUpdate are DateTime
                /// properties and FailedLogonAttempts is a long, while the other User names here
                /// are strings.
                /// </summary>
                public const string ActiveUntil = "ActiveUntil";
                public const string FailedLogonAttempts = "FailedLogonAttempts";
                public const string LastLogonAttempt = "LastLogonAttempt";
                public const string LastPasswordUpdate = "LastPasswordUpdate";
                public const string PasswordHistory = "PasswordHistory";
            }

            public static class UserManagementConfig
            {
                public const string UserDisplayTextFormat = "UserDisplayTextFormat";
                public const string TeamDisplayTextFormat = "TeamDisplayTextFormat";
                public const string PartyVisibilityMode = "PartyVisibilityMode";
                public const string DefaultTimezone = "DefaultTimezone";
                public const string DefaultLanguage = "DefaultLanguage";
            }
        }

        public static class ObjType
        {
            /// <summary>
            /// ConfidentialAnnotation has a type name but no ObjAttrDef entry, matching
            /// IConfidentialAnnotationBase, which declares only attribute-set functions.
            /// </summary>
            public const string ConfidentialAnnotation = "IceNet.UserManagement.ConfidentialAnnotation";
            public const string IntegerEnumAnnotation = "IceNet.UserManagement.IntegerEnumAnnotation";
            public const string User = "IceNet.UserManagement.User";
            public const string UserManagementConfig = "IceNet.UserManagement.UserManagementConfig";
        }

        public static class Object
        {
            /// <summary>
            /// Ends with a dot, so appending a name gives a dotted string such as
            /// "IceNet.User.name". This prefix differs from the "IceNet.UserManagement." prefix of
            /// the type names.
            /// </summary>
            public const string UserPrefix = "IceNet.User.";
        }

        public static class Package
        {
            /// <summary>
            /// This is the same string as Package.Core in SubscriptionConstants and
            /// VaultPackConstants.
            /// </summary>
            public const string Core = "Core";
            public const string UserManagement = "IceNet.UserManagement";
        }
    }
}
