/*
 * Profile record holding the inherited Name and Description plus a public Id string field.
 */
using System;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    [Description("Represents a profile for profile administration purpose.")]
    public class ProfileAdminProfileInfo : ProfileAdminProfileBaseInfo
    {
        [Description("The profile name.")] public String Id;
    }
}
