using System;

using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    /// <summary>
    ///  Defines a common interface for business classes that represent a User object.
    /// </summary>
    public interface IUserBase : IObject
    {
        #region Property FirstName

        /// <summary>
        /// Gets or sets the attribute value FirstName.
        /// </summary>
        string FirstName { get; set; }

        /// <summary>
        /// Tries to get the attribute value FirstName.
        /// </summary>
        bool TryGetFirstName(out string value);

        /// <summary>
        /// Gets or sets the attribute existence FirstName.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsFirstNameAssigned { get; set; }

        #endregion Property FirstName

        #region Property LastName

        /// <summary>
        /// Gets or sets the attribute value LastName.
        /// </summary>
        string LastName { get; set; }

        /// <summary>
        /// Tries to get the attribute value LastName.
        /// </summary>
        bool TryGetLastName(out string value);

        /// <summary>
        /// Gets or sets the attribute existence LastName.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsLastNameAssigned { get; set; }

        #endregion Property LastName

        #region Property EmailAddress

        /// <summary>
        /// Gets or sets the attribute value EmailAddress.
        /// </summary>
        string EmailAddress { get; set; }

        /// <summary>
        /// Tries to get the attribute value EmailAddress.
        /// </summary>
        bool TryGetEmailAddress(out string value);

        /// <summary>
        /// Gets or sets the attribute existence EmailAddress.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsEmailAddressAssigned { get; set; }

        #endregion Property EmailAddress

        #region Property PhoneNumber

        /// <summary>
        /// Gets or sets the attribute value PhoneNumber.
        /// </summary>
        string PhoneNumber { get; set; }

        /// <summary>
        /// Tries to get the attribute value PhoneNumber.
        /// </summary>
        bool TryGetPhoneNumber(out string value);

        /// <summary>
        /// Gets or sets the attribute existence PhoneNumber.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsPhoneNumberAssigned { get; set; }

        #endregion Property PhoneNumber

        #region Property MobilePhoneNumber

        /// <summary>
        /// Gets or sets the attribute value MobilePhoneNumber.
        /// </summary>
        string MobilePhoneNumber { get; set; }

        /// <summary>
        /// Tries to get the attribute value MobilePhoneNumber.
        /// </summary>
        bool TryGetMobilePhoneNumber(out string value);

        /// <summary>
        /// Gets or sets the attribute existence MobilePhoneNumber.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsMobilePhoneNumberAssigned { get; set; }

        #endregion Property MobilePhoneNumber

        #region Property Department

        /// <summary>
        /// Gets or sets the attribute value Department.
        /// </summary>
        string Department { get; set; }

        /// <summary>
        /// Tries to get the attribute value Department.
        /// </summary>
        bool TryGetDepartment(out string value);

        /// <summary>
        /// Gets or sets the attribute existence Department.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsDepartmentAssigned { get; set; }

        #endregion Property Department

        #region Property Company

        /// <summary>
        /// Gets or sets the attribute value Company.
        /// </summary>
        string Company { get; set; }

        /// <summary>
        /// Tries to get the attribute value Company.
        /// </summary>
        bool TryGetCompany(out string value);

        /// <summary>
        /// Gets or sets the attribute existence Company.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsCompanyAssigned { get; set; }

        #endregion Property Company

        #region Property Timezone

        /// <summary>
        /// Gets or sets the attribute value Timezone.
        /// </summary>
        string Timezone { get; set; }

        /// <summary>
        /// Tries to get the attribute value Timezone.
        /// </summary>
        bool TryGetTimezone(out string value);

        /// <summary>
        /// Gets or sets the attribute existence Timezone.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsTimezoneAssigned { get; set; }

        #endregion Property Timezone

        #region Property Language

        /// <summary>
        /// Gets or sets the attribute value Language.
        /// </summary>
        string Language { get; set; }

        /// <summary>
        /// Tries to get the attribute value Language.
        /// </summary>
        bool TryGetLanguage(out string value);

        /// <summary>
        /// Gets or sets the attribute existence Language.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsLanguageAssigned { get; set; }

        #endregion Property Language

        #region Property ActiveUntil

        /// <summary>
        /// Gets or sets the attribute value ActiveUntil.
        /// </summary>
        DateTime ActiveUntil { get; set; }

        /// <summary>
        /// Tries to get the attribute value ActiveUntil.
        /// </summary>
        bool TryGetActiveUntil(out DateTime value);

        /// <summary>
        /// Gets or sets the attribute existence ActiveUntil.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsActiveUntilAssigned { get; set; }

        #endregion Property ActiveUntil

        #region Property FailedLogonAttempts

        /// <summary>
        /// Gets or sets the attribute value FailedLogonAttempts.
        /// </summary>
        long FailedLogonAttempts { get; set; }

        /// <summary>
        /// Tries to get the attribute value FailedLogonAttempts.
        /// </summary>
        bool TryGetFailedLogonAttempts(out long value);

        /// <summary>
        /// Gets or sets the attribute existence FailedLogonAttempts.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsFailedLogonAttemptsAssigned { get; set; }

        #endregion Property FailedLogonAttempts

        #region Property LastLogonAttempt

        /// <summary>
        /// Gets or sets the attribute value LastLogonAttempt.
        /// </summary>
        DateTime LastLogonAttempt { get; set; }

        /// <summary>
        /// Tries to get the attribute value LastLogonAttempt.
        /// </summary>
        bool TryGetLastLogonAttempt(out DateTime value);

        /// <summary>
        /// Gets or sets the attribute existence LastLogonAttempt.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsLastLogonAttemptAssigned { get; set; }

        #endregion Property LastLogonAttempt

        #region Property LastPasswordUpdate

        /// <summary>
        /// Gets or sets the attribute value LastPasswordUpdate.
        /// </summary>
        DateTime LastPasswordUpdate { get; set; }

        /// <summary>
        /// Tries to get the attribute value LastPasswordUpdate.
        /// </summary>
        bool TryGetLastPasswordUpdate(out DateTime value);

        /// <summary>
        /// Gets or sets the attribute existence LastPasswordUpdate.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsLastPasswordUpdateAssigned { get; set; }

        #endregion Property LastPasswordUpdate

        #region Property PasswordHistory

        /// <summary>
        /// Gets or sets the attribute value PasswordHistory.
        /// </summary>
        string PasswordHistory { get; set; }

        /// <summary>
        /// Tries to get the attribute value PasswordHistory.
        /// </summary>
        bool TryGetPasswordHistory(out string value);

        /// <summary>
        /// Gets or sets the attribute existence PasswordHistory.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsPasswordHistoryAssigned { get; set; }

        #endregion Property PasswordHistory

        #region Attribute Set Functions

        /// <summary>
        /// Sets the specified attribute set.
        /// </summary>
        void SetAttributes(UserAttributeSet pAttributes);

        /// <summary>
        /// Gets the specified attribute set.
        /// </summary>
        UserAttributeSet GetAttributes();

        #endregion Attribute Set Functions
    }
}
