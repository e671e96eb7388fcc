/*
 * Holds the three public string fields, Name, DisplayName and Description, that the qualification
 * service reads on create and update and fills on every response.
 */
using System;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    [Description("Represents a qualification for qualification administration purpose.")]
    public class QualificationAdminQualificationBaseInfo
    {
        [Description("The qualification name.")] public String Name;
        [Description("The qualification display name.")] public String DisplayName;
        [Description("The qualification description.")] public String Description;
    }
}
