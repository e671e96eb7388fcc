/*
 * Carries the Name and Description shared by profile administration records; the create and full
 * info types inherit both fields.
 */
using System;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    [Description("Represents a profile for profile administration purpose.")]
    public class ProfileAdminProfileBaseInfo
    {
        [Description("The profile name.")] public String Name;
        [Description("The profile description.")] public String Description;
    }
}
