using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    /// <summary>
    /// AttribtueSet for User
    /// </summary>
    public class UserAttributeSet
    {
        /// <summary>
        /// Every profile field has an Is…Assigned flag; the default value alone cannot tell unset
        /// from empty or zero.
        /// </summary>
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
        /// <summary>
        /// DateTime fields read as the default value when their flag is false.
        /// </summary>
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
    }
}
