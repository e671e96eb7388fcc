/*
 * Exposes the fourteen attributes of an object of type "IceNet.UserManagement.User" as typed C#
 * members. Every member reads and writes the base class's attribute storage through
 * TryGetAttrValue and SetAttrValue, keyed by that type name and the attribute name. Each attribute
 * gets three members: a value property, a TryGet method that also reports whether a value is
 * stored, and an Is...Assigned flag whose setter either fills in a type default or clears the
 * value to null. SetAttributes and GetAttributes move all fourteen values at once between the
 * object and a UserAttributeSet, matching attribute definitions by type name and attribute name.
 */
#nullable enable

using System;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

using RaltaDor.IceNet.Sdk.Utils;

using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation
{
    /// <summary>
    /// Abstract, so only derived types are created. It inherits attribute storage, Id, Name,
    /// Description and Repository from CObjectImplBase. Every member below addresses that storage
    /// with the literal type name "IceNet.UserManagement.User", so renaming the type in the model
    /// means changing each of these strings.
    /// </summary>
    public abstract class CUserImplBase : CObjectImplBase, IUserBase, IObject
    {
        // Constructor
        public CUserImplBase(IRepository pRepository, IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }

        /// <summary>
        /// The getter ignores the bool returned by TryGetAttrValue and returns whatever the out
        /// parameter holds. Callers therefore cannot tell a missing FirstName from a stored one;
        /// use TryGetFirstName or IsFirstNameAssigned when the difference matters.
        /// </summary>
        public String? FirstName
        {
            get { String? _Value; TryGetAttrValue("IceNet.UserManagement.User", "FirstName", out _Value); return _Value; }
            // Assigning null makes the same SetAttrValue call as IsFirstNameAssigned = false, so
            // both have the same effect on storage.
            set { SetAttrValue("IceNet.UserManagement.User", "FirstName", value); }
        }
        /// <summary>
        /// One lookup returns both the stored-or-not flag and the value. Checking
        /// IsFirstNameAssigned and then reading FirstName would take two lookups.
        /// </summary>
        public bool TryGetFirstName(out String? value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "FirstName", out value);
        }
        /// <summary>
        /// The flag has no field of its own. It is worked out on every read from whether storage
        /// reports a FirstName value, and setting it changes the stored value itself.
        /// </summary>
        public bool IsFirstNameAssigned
        {
            // The value is fetched only to obtain the success flag and is then thrown away.
            get
            {
                { String? _Value; return TryGetAttrValue("IceNet.UserManagement.User", "FirstName", out _Value); }
            }

            set
            {
                // true means make sure a value is stored; false clears the attribute by writing
                // null.
                if (value)
                {
                    // This guard keeps an existing value. Setting the flag to true when FirstName
                    // is already "Ann" leaves "Ann" in place instead of overwriting it with the
                    // default.
                    if (!IsFirstNameAssigned)
                    {
                        // The default comes from ModelUtils for the String value type, not from a
                        // literal here. It therefore follows whatever the model treats as the
                        // default string.
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.String);
                        SetAttrValue("IceNet.UserManagement.User", "FirstName", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "FirstName", null);
            }
        }
        /// <summary>
        /// Stored under the attribute name "LastName". As with FirstName, the getter cannot
        /// distinguish unassigned from assigned.
        /// </summary>
        public String? LastName
        {
            get { String? _Value; TryGetAttrValue("IceNet.UserManagement.User", "LastName", out _Value); return _Value; }
            set { SetAttrValue("IceNet.UserManagement.User", "LastName", value); }
        }
        public bool TryGetLastName(out String? value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "LastName", out value);
        }
        /// <summary>
        /// Derived from storage on every access, like the other Is...Assigned flags. Reading it and
        /// then setting LastName is two separate storage operations.
        /// </summary>
        public bool IsLastNameAssigned
        {
            get
            {
                { String? _Value; return TryGetAttrValue("IceNet.UserManagement.User", "LastName", out _Value); }
            }

            set
            {
                if (value)
                {
                    // Reading IsLastNameAssigned here performs a second lookup against storage.
                    // The default is written only when that lookup reports no value.
                    if (!IsLastNameAssigned)
                    {
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.String);
                        SetAttrValue("IceNet.UserManagement.User", "LastName", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "LastName", null);
            }
        }
        /// <summary>
        /// No format check happens in this class. Any string, including an empty one, goes straight
        /// to SetAttrValue.
        /// </summary>
        public String? EmailAddress
        {
            get { String? _Value; TryGetAttrValue("IceNet.UserManagement.User", "EmailAddress", out _Value); return _Value; }
            set { SetAttrValue("IceNet.UserManagement.User", "EmailAddress", value); }
        }
        public bool TryGetEmailAddress(out String? value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "EmailAddress", out value);
        }
        /// <summary>
        /// An empty string stored through EmailAddress still counts as assigned here, because only
        /// the lookup's success decides the flag.
        /// </summary>
        public bool IsEmailAddressAssigned
        {
            get
            {
                { String? _Value; return TryGetAttrValue("IceNet.UserManagement.User", "EmailAddress", out _Value); }
            }

            set
            {
                if (value)
                {
                    if (!IsEmailAddressAssigned)
                    {
                        // The same String default as the other text attributes. The flag setter
                        // does not build an address of its own.
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.String);
                        SetAttrValue("IceNet.UserManagement.User", "EmailAddress", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "EmailAddress", null);
            }
        }
        /// <summary>
        /// A separate attribute from MobilePhoneNumber, so writing one never changes the other.
        /// </summary>
        public String? PhoneNumber
        {
            get { String? _Value; TryGetAttrValue("IceNet.UserManagement.User", "PhoneNumber", out _Value); return _Value; }
            set { SetAttrValue("IceNet.UserManagement.User", "PhoneNumber", value); }
        }
        public bool TryGetPhoneNumber(out String? value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "PhoneNumber", out value);
        }
        /// <summary>
        /// Setting this flag to false clears only PhoneNumber. MobilePhoneNumber keeps its value.
        /// </summary>
        public bool IsPhoneNumberAssigned
        {
            get
            {
                { String? _Value; return TryGetAttrValue("IceNet.UserManagement.User", "PhoneNumber", out _Value); }
            }

            set
            {
                if (value)
                {
                    if (!IsPhoneNumberAssigned)
                    {
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.String);
                        SetAttrValue("IceNet.UserManagement.User", "PhoneNumber", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "PhoneNumber", null);
            }
        }
        /// <summary>
        /// Stored under "MobilePhoneNumber" with the same String handling as PhoneNumber. The text
        /// is neither parsed nor normalized here.
        /// </summary>
        public String? MobilePhoneNumber
        {
            get { String? _Value; TryGetAttrValue("IceNet.UserManagement.User", "MobilePhoneNumber", out _Value); return _Value; }
            set { SetAttrValue("IceNet.UserManagement.User", "MobilePhoneNumber", value); }
        }
        public bool TryGetMobilePhoneNumber(out String? value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "MobilePhoneNumber", out value);
        }
        public bool IsMobilePhoneNumberAssigned
        {
            get
            {
                { String? _Value; return TryGetAttrValue("IceNet.UserManagement.User", "MobilePhoneNumber", out _Value); }
            }

            set
            {
                if (value)
                {
                    // Skips the write when a mobile number is already stored, so setting the flag
                    // to true can never erase a number.
                    if (!IsMobilePhoneNumberAssigned)
                    {
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.String);
                        SetAttrValue("IceNet.UserManagement.User", "MobilePhoneNumber", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "MobilePhoneNumber", null);
            }
        }
        /// <summary>
        /// Free text stored as given. This class makes no link to any department object.
        /// </summary>
        public String? Department
        {
            get { String? _Value; TryGetAttrValue("IceNet.UserManagement.User", "Department", out _Value); return _Value; }
            set { SetAttrValue("IceNet.UserManagement.User", "Department", value); }
        }
        public bool TryGetDepartment(out String? value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "Department", out value);
        }
        public bool IsDepartmentAssigned
        {
            get
            {
                { String? _Value; return TryGetAttrValue("IceNet.UserManagement.User", "Department", out _Value); }
            }

            set
            {
                if (value)
                {
                    if (!IsDepartmentAssigned)
                    {
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.String);
                        SetAttrValue("IceNet.UserManagement.User", "Department", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "Department", null);
            }
        }
        /// <summary>
        /// Free text, separate from Department. Each has its own attribute definition and its own
        /// slot in SetAttributes.
        /// </summary>
        public String? Company
        {
            get { String? _Value; TryGetAttrValue("IceNet.UserManagement.User", "Company", out _Value); return _Value; }
            set { SetAttrValue("IceNet.UserManagement.User", "Company", value); }
        }
        public bool TryGetCompany(out String? value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "Company", out value);
        }
        public bool IsCompanyAssigned
        {
            get
            {
                { String? _Value; return TryGetAttrValue("IceNet.UserManagement.User", "Company", out _Value); }
            }

            set
            {
                if (value)
                {
                    if (!IsCompanyAssigned)
                    {
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.String);
                        SetAttrValue("IceNet.UserManagement.User", "Company", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "Company", null);
            }
        }
        /// <summary>
        /// Kept as a string. No conversion to a time zone object happens here, so an unknown zone
        /// name is stored without complaint.
        /// </summary>
        public String? Timezone
        {
            get { String? _Value; TryGetAttrValue("IceNet.UserManagement.User", "Timezone", out _Value); return _Value; }
            set { SetAttrValue("IceNet.UserManagement.User", "Timezone", value); }
        }
        public bool TryGetTimezone(out String? value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "Timezone", out value);
        }
        public bool IsTimezoneAssigned
        {
            get
            {
                { String? _Value; return TryGetAttrValue("IceNet.UserManagement.User", "Timezone", out _Value); }
            }

            set
            {
                if (value)
                {
                    if (!IsTimezoneAssigned)
                    {
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.String);
                        SetAttrValue("IceNet.UserManagement.User", "Timezone", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "Timezone", null);
            }
        }
        /// <summary>
        /// Kept as a string, with no culture lookup or validation in this class.
        /// </summary>
        public String? Language
        {
            get { String? _Value; TryGetAttrValue("IceNet.UserManagement.User", "Language", out _Value); return _Value; }
            set { SetAttrValue("IceNet.UserManagement.User", "Language", value); }
        }
        public bool TryGetLanguage(out String? value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "Language", out value);
        }
        public bool IsLanguageAssigned
        {
            get
            {
                { String? _Value; return TryGetAttrValue("IceNet.UserManagement.User", "Language", out _Value); }
            }

            set
            {
                if (value)
                {
                    if (!IsLanguageAssigned)
                    {
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.String);
                        SetAttrValue("IceNet.UserManagement.User", "Language", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "Language", null);
            }
        }
        /// <summary>
        /// DateTime is a value type, so when nothing is stored this getter cannot return null. It
        /// returns whatever the base lookup put in the out argument. Check IsActiveUntilAssigned
        /// before treating the result as a real date.
        /// </summary>
        public DateTime ActiveUntil
        {
            get { DateTime _Value; TryGetAttrValue("IceNet.UserManagement.User", "ActiveUntil", out _Value); return _Value; }
            set { SetAttrValue("IceNet.UserManagement.User", "ActiveUntil", value); }
        }
        /// <summary>
        /// The only way to read the date and learn in the same call whether it was ever set.
        /// </summary>
        public bool TryGetActiveUntil(out DateTime value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "ActiveUntil", out value);
        }
        public bool IsActiveUntilAssigned
        {
            get
            {
                { DateTime _Value; return TryGetAttrValue("IceNet.UserManagement.User", "ActiveUntil", out _Value); }
            }

            set
            {
                if (value)
                {
                    if (!IsActiveUntilAssigned)
                    {
                        // Uses the DateTime default from ModelUtils, not the String default used
                        // by the text attributes above.
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.DateTime);
                        SetAttrValue("IceNet.UserManagement.User", "ActiveUntil", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "ActiveUntil", null);
            }
        }
        /// <summary>
        /// A long passed to SetAttrValue as object. This class has no increment helper, so a caller
        /// counting failures reads the value, adds one and writes it back (for example, reads 2 and
        /// writes 3) in two separate calls.
        /// </summary>
        public long FailedLogonAttempts
        {
            get { long _Value; TryGetAttrValue("IceNet.UserManagement.User", "FailedLogonAttempts", out _Value); return _Value; }
            set { SetAttrValue("IceNet.UserManagement.User", "FailedLogonAttempts", value); }
        }
        /// <summary>
        /// Tells a stored count of 0 apart from no count at all, which the FailedLogonAttempts
        /// getter cannot do.
        /// </summary>
        public bool TryGetFailedLogonAttempts(out long value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "FailedLogonAttempts", out value);
        }
        public bool IsFailedLogonAttemptsAssigned
        {
            get
            {
                { long _Value; return TryGetAttrValue("IceNet.UserManagement.User", "FailedLogonAttempts", out _Value); }
            }

            set
            {
                if (value)
                {
                    if (!IsFailedLogonAttemptsAssigned)
                    {
                        // The default is requested for AttrValueType.Integer, the model type that
                        // backs this long property.
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.Integer);
                        SetAttrValue("IceNet.UserManagement.User", "FailedLogonAttempts", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "FailedLogonAttempts", null);
            }
        }
        /// <summary>
        /// Another DateTime attribute. When it is unassigned, the getter's result is the base
        /// lookup's out value, not a real timestamp.
        /// </summary>
        public DateTime LastLogonAttempt
        {
            get { DateTime _Value; TryGetAttrValue("IceNet.UserManagement.User", "LastLogonAttempt", out _Value); return _Value; }
            set { SetAttrValue("IceNet.UserManagement.User", "LastLogonAttempt", value); }
        }
        public bool TryGetLastLogonAttempt(out DateTime value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "LastLogonAttempt", out value);
        }
        public bool IsLastLogonAttemptAssigned
        {
            get
            {
                { DateTime _Value; return TryGetAttrValue("IceNet.UserManagement.User", "LastLogonAttempt", out _Value); }
            }

            set
            {
                if (value)
                {
                    if (!IsLastLogonAttemptAssigned)
                    {
                        // Only reached when no LastLogonAttempt is stored, so an existing
                        // timestamp survives setting the flag to true.
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.DateTime);
                        SetAttrValue("IceNet.UserManagement.User", "LastLogonAttempt", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "LastLogonAttempt", null);
            }
        }
        /// <summary>
        /// Independent of LastLogonAttempt. Updating one date never touches the other.
        /// </summary>
        public DateTime LastPasswordUpdate
        {
            get { DateTime _Value; TryGetAttrValue("IceNet.UserManagement.User", "LastPasswordUpdate", out _Value); return _Value; }
            set { SetAttrValue("IceNet.UserManagement.User", "LastPasswordUpdate", value); }
        }
        public bool TryGetLastPasswordUpdate(out DateTime value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "LastPasswordUpdate", out value);
        }
        public bool IsLastPasswordUpdateAssigned
        {
            get
            {
                { DateTime _Value; return TryGetAttrValue("IceNet.UserManagement.User", "LastPasswordUpdate", out _Value); }
            }

            set
            {
                if (value)
                {
                    if (!IsLastPasswordUpdateAssigned)
                    {
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.DateTime);
                        SetAttrValue("IceNet.UserManagement.User", "LastPasswordUpdate", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "LastPasswordUpdate", null);
            }
        }
        /// <summary>
        /// A single string. Any structure inside it is up to callers; this class stores and returns
        /// it unchanged.
        /// </summary>
        public String? PasswordHistory
        {
            get { String? _Value; TryGetAttrValue("IceNet.UserManagement.User", "PasswordHistory", out _Value); return _Value; }
            set { SetAttrValue("IceNet.UserManagement.User", "PasswordHistory", value); }
        }
        public bool TryGetPasswordHistory(out String? value)
        {
            return TryGetAttrValue("IceNet.UserManagement.User", "PasswordHistory", out value);
        }
        /// <summary>
        /// Setting this to false writes null and removes the whole history in one call.
        /// </summary>
        public bool IsPasswordHistoryAssigned
        {
            get
            {
                { String? _Value; return TryGetAttrValue("IceNet.UserManagement.User", "PasswordHistory", out _Value); }
            }

            set
            {
                if (value)
                {
                    if (!IsPasswordHistoryAssigned)
                    {
                        object? defaultValue = ModelUtils.GetDefaultValue(AttrValueType.String);
                        SetAttrValue("IceNet.UserManagement.User", "PasswordHistory", defaultValue);
                    }
                }
                else SetAttrValue("IceNet.UserManagement.User", "PasswordHistory", null);
            }
        }

        /// <summary>
        /// Set all attributes of object.
        /// </summary>
        public void SetAttributes(UserAttributeSet pAttributes)
        {
            // Check compatibility
            if (!String.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != Id) ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);

            // Convert object to attribute set and set object's name / description
            if (!String.IsNullOrEmpty(pAttributes.Name) && this.Name != pAttributes.Name) this.Name = pAttributes.Name;
            // Name is applied only when it is non-empty, but Description is applied whenever it is
            // non-null. A Description of "" therefore clears the object's description, while a
            // Name of "" leaves the current name unchanged. Both are skipped when already equal.
            if (pAttributes.Description != null && this.Description != pAttributes.Description) this.Description = pAttributes.Description;

            // Prepare list of object attributes
            AttrValue[] _AttrValues = new AttrValue[14];

            // Prepare attribute definition
            IAttrDef[] _AttrDefs = Repository.GetObjTypeByName("IceNet.UserManagement.User").GetAttrDefs(true);

            // Select all attributes
            foreach (IAttrDef _AttrDef in _AttrDefs)
            {
                /// Attribute FirstName
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "FirstName")
                {
                    // Slot indexes are fixed per attribute, 0 for FirstName up to 13 for
                    // PasswordHistory, whatever order the definitions come back from GetAttrDefs.
                    // The ObjType.Name test keeps a same-named attribute defined on another type
                    // from being picked.
                    _AttrValues[0].AttrDef = _AttrDef;
                    _AttrValues[0].Value = pAttributes.FirstName;
                    // The set's own assigned flag travels with the value. An unassigned entry is
                    // still passed to SetAttrValues, carrying the flag that says so.
                    _AttrValues[0].IsValueAssigned = pAttributes.IsFirstNameAssigned;
                    // Once a definition has matched, continue skips the remaining comparisons.
                    // Definitions matching none of the fourteen names leave every slot untouched.
                    continue;
                }

                /// Attribute LastName
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "LastName")
                {
                    // If the definitions held two LastName entries for this type, the later one
                    // would overwrite slot 1, because matching does not stop after the first hit.
                    _AttrValues[1].AttrDef = _AttrDef;
                    _AttrValues[1].Value = pAttributes.LastName;
                    _AttrValues[1].IsValueAssigned = pAttributes.IsLastNameAssigned;
                    continue;
                }

                /// Attribute EmailAddress
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "EmailAddress")
                {
                    _AttrValues[2].AttrDef = _AttrDef;
                    _AttrValues[2].Value = pAttributes.EmailAddress;
                    _AttrValues[2].IsValueAssigned = pAttributes.IsEmailAddressAssigned;
                    continue;
                }

                /// Attribute PhoneNumber
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "PhoneNumber")
                {
                    _AttrValues[3].AttrDef = _AttrDef;
                    _AttrValues[3].Value = pAttributes.PhoneNumber;
                    _AttrValues[3].IsValueAssigned = pAttributes.IsPhoneNumberAssigned;
                    continue;
                }

                /// Attribute MobilePhoneNumber
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "MobilePhoneNumber")
                {
                    _AttrValues[4].AttrDef = _AttrDef;
                    _AttrValues[4].Value = pAttributes.MobilePhoneNumber;
                    _AttrValues[4].IsValueAssigned = pAttributes.IsMobilePhoneNumberAssigned;
                    continue;
                }

                /// Attribute Department
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "Department")
                {
                    _AttrValues[5].AttrDef = _AttrDef;
                    _AttrValues[5].Value = pAttributes.Department;
                    _AttrValues[5].IsValueAssigned = pAttributes.IsDepartmentAssigned;
                    continue;
                }

                /// Attribute Company
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "Company")
                {
                    _AttrValues[6].AttrDef = _AttrDef;
                    _AttrValues[6].Value = pAttributes.Company;
                    _AttrValues[6].IsValueAssigned = pAttributes.IsCompanyAssigned;
                    continue;
                }

                /// Attribute Timezone
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "Timezone")
                {
                    _AttrValues[7].AttrDef = _AttrDef;
                    _AttrValues[7].Value = pAttributes.Timezone;
                    _AttrValues[7].IsValueAssigned = pAttributes.IsTimezoneAssigned;
                    continue;
                }

                /// Attribute Language
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "Language")
                {
                    _AttrValues[8].AttrDef = _AttrDef;
                    _AttrValues[8].Value = pAttributes.Language;
                    _AttrValues[8].IsValueAssigned = pAttributes.IsLanguageAssigned;
                    continue;
                }

                /// Attribute ActiveUntil
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "ActiveUntil")
                {
                    _AttrValues[9].AttrDef = _AttrDef;
                    // The DateTime is stored in the object-typed Value field together with its
                    // assigned flag.
                    _AttrValues[9].Value = pAttributes.ActiveUntil;
                    _AttrValues[9].IsValueAssigned = pAttributes.IsActiveUntilAssigned;
                    continue;
                }

                /// Attribute FailedLogonAttempts
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "FailedLogonAttempts")
                {
                    _AttrValues[10].AttrDef = _AttrDef;
                    // The long count is stored in the object-typed Value field. GetAttributes
                    // later casts it back with (long).
                    _AttrValues[10].Value = pAttributes.FailedLogonAttempts;
                    _AttrValues[10].IsValueAssigned = pAttributes.IsFailedLogonAttemptsAssigned;
                    continue;
                }

                /// Attribute LastLogonAttempt
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "LastLogonAttempt")
                {
                    _AttrValues[11].AttrDef = _AttrDef;
                    _AttrValues[11].Value = pAttributes.LastLogonAttempt;
                    _AttrValues[11].IsValueAssigned = pAttributes.IsLastLogonAttemptAssigned;
                    continue;
                }

                /// Attribute LastPasswordUpdate
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "LastPasswordUpdate")
                {
                    _AttrValues[12].AttrDef = _AttrDef;
                    _AttrValues[12].Value = pAttributes.LastPasswordUpdate;
                    _AttrValues[12].IsValueAssigned = pAttributes.IsLastPasswordUpdateAssigned;
                    continue;
                }

                /// Attribute PasswordHistory
                if (_AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrDef.Name == "PasswordHistory")
                {
                    _AttrValues[13].AttrDef = _AttrDef;
                    _AttrValues[13].Value = pAttributes.PasswordHistory;
                    _AttrValues[13].IsValueAssigned = pAttributes.IsPasswordHistoryAssigned;
                    // The last slot. After the loop, any slot whose definition never matched still
                    // has a null AttrDef, which the checks below test for.
                    continue;
                }
            }

            // Check attribute definitions
            if (_AttrValues[0].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "FirstName");
            // Each check passes the type name and the attribute name of a slot that found no
            // definition in the loop. All fourteen are checked in slot order, ahead of the single
            // SetAttrValues call.
            if (_AttrValues[1].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "LastName");
            if (_AttrValues[2].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "EmailAddress");
            if (_AttrValues[3].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "PhoneNumber");
            if (_AttrValues[4].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "MobilePhoneNumber");
            if (_AttrValues[5].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "Department");
            if (_AttrValues[6].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "Company");
            if (_AttrValues[7].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "Timezone");
            if (_AttrValues[8].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "Language");
            // ActiveUntil, FailedLogonAttempts, LastLogonAttempt and LastPasswordUpdate are the
            // non-string slots. Their definitions are checked the same way as the string slots.
            if (_AttrValues[9].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "ActiveUntil");
            if (_AttrValues[10].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "FailedLogonAttempts");
            if (_AttrValues[11].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "LastLogonAttempt");
            if (_AttrValues[12].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "LastPasswordUpdate");
            // The final check before the fourteen values are handed to SetAttrValues together.
            if (_AttrValues[13].AttrDef == null) ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "PasswordHistory");

            // Set the attributes
            SetAttrValues(_AttrValues);
        }
        /// <summary>
        /// Get all attributes of object.
        /// </summary>
        public UserAttributeSet GetAttributes()
        {
            // Create attribute set
            UserAttributeSet _AttrSet = new();

            // Get object's attribute values
            AttrValue[] _AttrValues = GetAttrValues();

            // Convert object to attribute set and set name / description
            _AttrSet.Id = Id;
            // Name and Description are copied unconditionally, including null, unlike
            // SetAttributes, which filters them.
            _AttrSet.Name = Name;
            _AttrSet.Description = Description;

            // Select all attributes
            for (int k = 0; k < _AttrValues.Length; k++)
            {
                /// Attribute FirstName
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "FirstName")
                {
                    // Matching by type and attribute name, not by array position, so the order of
                    // GetAttrValues results does not matter. A null Value becomes a null string.
                    _AttrSet.FirstName = (String?)(_AttrValues[k].Value);
                    // The assigned flag is copied from storage, so the set can tell a stored empty
                    // value from an unassigned one.
                    _AttrSet.IsFirstNameAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }

                /// Attribute LastName
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "LastName")
                {
                    _AttrSet.LastName = (String?)(_AttrValues[k].Value);
                    _AttrSet.IsLastNameAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }

                /// Attribute EmailAddress
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "EmailAddress")
                {
                    _AttrSet.EmailAddress = (String?)(_AttrValues[k].Value);
                    _AttrSet.IsEmailAddressAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }

                /// Attribute PhoneNumber
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "PhoneNumber")
                {
                    _AttrSet.PhoneNumber = (String?)(_AttrValues[k].Value);
                    _AttrSet.IsPhoneNumberAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }

                /// Attribute MobilePhoneNumber
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "MobilePhoneNumber")
                {
                    _AttrSet.MobilePhoneNumber = (String?)(_AttrValues[k].Value);
                    _AttrSet.IsMobilePhoneNumberAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }

                /// Attribute Department
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "Department")
                {
                    _AttrSet.Department = (String?)(_AttrValues[k].Value);
                    _AttrSet.IsDepartmentAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }

                /// Attribute Company
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "Company")
                {
                    _AttrSet.Company = (String?)(_AttrValues[k].Value);
                    _AttrSet.IsCompanyAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }

                /// Attribute Timezone
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "Timezone")
                {
                    _AttrSet.Timezone = (String?)(_AttrValues[k].Value);
                    _AttrSet.IsTimezoneAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }

                /// Attribute Language
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "Language")
                {
                    _AttrSet.Language = (String?)(_AttrValues[k].Value);
                    _AttrSet.IsLanguageAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }

                /// Attribute ActiveUntil
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "ActiveUntil")
                {
                    // The (DateTime) cast unboxes Value. It succeeds only when Value holds a boxed
                    // DateTime.
                    _AttrSet.ActiveUntil = (DateTime)(_AttrValues[k].Value);
                    _AttrSet.IsActiveUntilAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }

                /// Attribute FailedLogonAttempts
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "FailedLogonAttempts")
                {
                    // The (long) cast unboxes Value and needs a boxed long exactly. A boxed int 5,
                    // for example, would throw InvalidCastException.
                    _AttrSet.FailedLogonAttempts = (long)(_AttrValues[k].Value);
                    _AttrSet.IsFailedLogonAttemptsAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }

                /// Attribute LastLogonAttempt
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "LastLogonAttempt")
                {
                    // Unboxed the same way as ActiveUntil, so Value must hold a boxed DateTime.
                    _AttrSet.LastLogonAttempt = (DateTime)(_AttrValues[k].Value);
                    _AttrSet.IsLastLogonAttemptAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }

                /// Attribute LastPasswordUpdate
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "LastPasswordUpdate")
                {
                    _AttrSet.LastPasswordUpdate = (DateTime)(_AttrValues[k].Value);
                    _AttrSet.IsLastPasswordUpdateAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }

                /// Attribute PasswordHistory
                if (_AttrValues[k].AttrDef.ObjType.Name == "IceNet.UserManagement.User" && _AttrValues[k].AttrDef.Name == "PasswordHistory")
                {
                    // The last attribute matched. Values belonging to other definitions match no
                    // branch and are left out of the set, and attributes missing from
                    // GetAttrValues keep whatever the new UserAttributeSet starts with.
                    _AttrSet.PasswordHistory = (String?)(_AttrValues[k].Value);
                    _AttrSet.IsPasswordHistoryAssigned = _AttrValues[k].IsValueAssigned;
                    continue;
                }
            }

            // Return attribute set
            return _AttrSet;
        }
    }
}
