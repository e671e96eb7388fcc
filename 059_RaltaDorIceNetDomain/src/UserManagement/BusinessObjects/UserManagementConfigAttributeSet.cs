/*
 * Holds a user-management configuration's settings as plain fields: display-text formats for users
 * and teams, a party visibility mode, and a default timezone and language, each paired with a flag
 * telling whether it was assigned.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    /// <summary>
    /// AttribtueSet for UserManagementConfig
    /// </summary>
    public class UserManagementConfigAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
        public string UserDisplayTextFormat;
        public bool IsUserDisplayTextFormatAssigned;
        public string TeamDisplayTextFormat;
        public bool IsTeamDisplayTextFormatAssigned;
        public string PartyVisibilityMode;
        public bool IsPartyVisibilityModeAssigned;
        public string DefaultTimezone;
        public bool IsDefaultTimezoneAssigned;
        public string DefaultLanguage;
        public bool IsDefaultLanguageAssigned;
    }
}
