using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
    /// <summary>
    /// Field types of a party selection info.
    /// </summary>
    [Description("Field types of a party selection info.")]
    public enum UserManagementPartySelectionFieldType
    {
        /// <summary>
        /// Values are explicit because the field is passed by number.
        /// </summary>
        [Description("The user name field.")]
        Name = 0,

        [Description("The user display text field.")]
        DisplayText = 1,
    }
}
