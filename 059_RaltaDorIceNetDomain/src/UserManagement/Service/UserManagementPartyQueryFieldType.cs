/*
 * Lists the fields a party query can refer to, numbered 0 to 16. Id through ExternalId are general
 * object fields, and FirstName through Language match IUserBase properties.
 */
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
    /// <summary>
    /// Field types of a party query.
    /// </summary>
    [Description("Field types of a party query.")]
    public enum UserManagementPartyQueryFieldType
    {
        Id = 0,
        Name = 1,
        Description = 2,
        CreatedBy = 3,
        CreatedOn = 4,
        ChangedBy = 5,
        ChangedOn = 6,
        ExternalId = 7,
        FirstName = 8,
        LastName = 9,
        EmailAddress = 10,
        PhoneNumber = 11,
        MobilePhoneNumber = 12,
        Department = 13,
        Company = 14,
        Timezone = 15,
        Language = 16,
    }
}
