/*
 * Carries one user's data as a query row, as plain public fields with no behaviour. Only
 * ActiveUntil has an assigned flag.
 */
using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries
{
    /// <summary>
    /// Query instance for FindUserData
    /// </summary>
    public class FindUserDataQueryResult
    {
        public string Id;
        public string Name;
        /// <summary>
        /// PartySearchIndexCache puts rows in a dictionary by this Key and looks them up by a fixed
        /// prefix plus the party name, so keys must be distinct and non-null there.
        /// </summary>
        public string Key;
        public string FirstName;
        public string LastName;
        public string EmailAddress;
        public string PhoneNumber;
        public string MobilePhoneNumber;
        public string Department;
        public string Company;
        public DateTime ActiveUntil;
        public bool IsActiveUntilAssigned;
        public DateTime LastLogonAttempt;
        public long FailedLogonAttempts;
        public string Timezone;
        public string Language;
    }
}
