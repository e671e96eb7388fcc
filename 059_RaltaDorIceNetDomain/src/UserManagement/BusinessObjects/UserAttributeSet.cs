/*
 * Holds a user's attribute values, with most values paired with an Is...Assigned flag. The flag
 * lets callers tell a value that was never given from an empty or default one. The parameterless
 * constructor leaves every value at its default and every flag false. The other constructor fills
 * the values from a party's user data info and derives each flag from that input.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.UserManagement.Service;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    /// <summary>
    /// AttribtueSet for User
    /// </summary>
    public class UserAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
        public string FirstName;
        public bool IsFirstNameAssigned;
        public string LastName;
        public bool IsLastNameAssigned;
        public string EmailAddress;
        public bool IsEmailAddressAssigned;
        public string PhoneNumber;
        public bool IsPhoneNumberAssigned;
        public string MobilePhoneNumber;
        public bool IsMobilePhoneNumberAssigned;
        public string Department;
        public bool IsDepartmentAssigned;
        public string Company;
        public bool IsCompanyAssigned;
        public string Timezone;
        public bool IsTimezoneAssigned;
        public string Language;
        public bool IsLanguageAssigned;
        public DateTime ActiveUntil;
        public bool IsActiveUntilAssigned;
        public long FailedLogonAttempts;
        public bool IsFailedLogonAttemptsAssigned;
        public DateTime LastLogonAttempt;
        public bool IsLastLogonAttemptAssigned;
        public DateTime LastPasswordUpdate;
        public bool IsLastPasswordUpdateAssigned;
        public string PasswordHistory;
        public bool IsPasswordHistoryAssigned;

        public UserAttributeSet()
        {
        }

        /// <summary>
        /// Takes the user data of a party create or update info. A text is assigned when it is not
        /// null, ActiveUntil as its flag says; the logon state is taken as reported, the last logon
        /// attempt only when it is set. LastPasswordUpdate and PasswordHistory are not part of the
        /// user data and stay unassigned.
        /// </summary>
        public UserAttributeSet(UserManagementUserDataInfo pUserData)
        {
            // Id, Name and Description are not set by this constructor and stay null.
            FirstName = pUserData.FirstName;
            // A null text leaves the flag false, while an empty string counts as assigned; the
            // same rule holds for each text field below.
            IsFirstNameAssigned = pUserData.FirstName != null;
            LastName = pUserData.LastName;
            IsLastNameAssigned = pUserData.LastName != null;
            EmailAddress = pUserData.EmailAddress;
            IsEmailAddressAssigned = pUserData.EmailAddress != null;
            PhoneNumber = pUserData.PhoneNumber;
            IsPhoneNumberAssigned = pUserData.PhoneNumber != null;
            MobilePhoneNumber = pUserData.MobilePhoneNumber;
            IsMobilePhoneNumberAssigned = pUserData.MobilePhoneNumber != null;
            Department = pUserData.Department;
            IsDepartmentAssigned = pUserData.Department != null;
            Company = pUserData.Company;
            IsCompanyAssigned = pUserData.Company != null;
            Timezone = pUserData.Timezone;
            IsTimezoneAssigned = pUserData.Timezone != null;
            Language = pUserData.Language;
            IsLanguageAssigned = pUserData.Language != null;
            ActiveUntil = pUserData.ActiveUntil;
            // A DateTime cannot be null, so the flag is copied from the input rather than derived
            // from the value.
            IsActiveUntilAssigned = pUserData.IsActiveUntilAssigned;
            FailedLogonAttempts = pUserData.FailedLogonAttempts;
            // Set without a condition, so zero failed attempts is stored as an assigned zero
            // rather than left out.
            IsFailedLogonAttemptsAssigned = true;
            LastLogonAttempt = pUserData.LastLogonAttempt;
            // default(DateTime) stands for no attempt: a LastLogonAttempt of DateTime.MinValue
            // leaves the flag false, and any later moment sets it.
            IsLastLogonAttemptAssigned = pUserData.LastLogonAttempt != default(DateTime);
        }
    }
}
