using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    /// <summary>
    ///  Defines a common interface for business classes that represent a UserManagementConfig object.
    /// </summary>
    public interface IUserManagementConfigBase : IObject
    {
        #region Property UserDisplayTextFormat

        /// <summary>
        /// Gets or sets the attribute value UserDisplayTextFormat.
        /// </summary>
        string UserDisplayTextFormat { get; set; }

        /// <summary>
        /// Tries to get the attribute value UserDisplayTextFormat.
        /// </summary>
        bool TryGetUserDisplayTextFormat(out string value);

        /// <summary>
        /// Gets or sets the attribute existence UserDisplayTextFormat.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsUserDisplayTextFormatAssigned { get; set; }

        #endregion Property UserDisplayTextFormat

        #region Property TeamDisplayTextFormat

        /// <summary>
        /// Gets or sets the attribute value TeamDisplayTextFormat.
        /// </summary>
        string TeamDisplayTextFormat { get; set; }

        /// <summary>
        /// Tries to get the attribute value TeamDisplayTextFormat.
        /// </summary>
        bool TryGetTeamDisplayTextFormat(out string value);

        /// <summary>
        /// Gets or sets the attribute existence TeamDisplayTextFormat.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsTeamDisplayTextFormatAssigned { get; set; }

        #endregion Property TeamDisplayTextFormat

        #region Property PartyVisibilityMode

        /// <summary>
        /// Gets or sets the attribute value PartyVisibilityMode.
        /// </summary>
        string PartyVisibilityMode { get; set; }

        /// <summary>
        /// Tries to get the attribute value PartyVisibilityMode.
        /// </summary>
        bool TryGetPartyVisibilityMode(out string value);

        /// <summary>
        /// Gets or sets the attribute existence PartyVisibilityMode.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsPartyVisibilityModeAssigned { get; set; }

        #endregion Property PartyVisibilityMode

        #region Property DefaultTimezone

        /// <summary>
        /// Gets or sets the attribute value DefaultTimezone.
        /// </summary>
        string DefaultTimezone { get; set; }

        /// <summary>
        /// Tries to get the attribute value DefaultTimezone.
        /// </summary>
        bool TryGetDefaultTimezone(out string value);

        /// <summary>
        /// Gets or sets the attribute existence DefaultTimezone.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsDefaultTimezoneAssigned { get; set; }

        #endregion Property DefaultTimezone

        #region Property DefaultLanguage

        /// <summary>
        /// Gets or sets the attribute value DefaultLanguage.
        /// </summary>
        string DefaultLanguage { get; set; }

        /// <summary>
        /// Tries to get the attribute value DefaultLanguage.
        /// </summary>
        bool TryGetDefaultLanguage(out string value);

        /// <summary>
        /// Gets or sets the attribute existence DefaultLanguage.
        /// </summary>
        /// <value>Exists or not</value>
        bool IsDefaultLanguageAssigned { get; set; }

        #endregion Property DefaultLanguage

        #region Attribute Set Functions

        /// <summary>
        /// Sets the specified attribute set.
        /// </summary>
        void SetAttributes(UserManagementConfigAttributeSet pAttributes);

        /// <summary>
        /// Gets the specified attribute set.
        /// </summary>
        UserManagementConfigAttributeSet GetAttributes();

        #endregion Attribute Set Functions
    }
}
