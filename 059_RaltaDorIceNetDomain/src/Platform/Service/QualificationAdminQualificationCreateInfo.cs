/*
 * Argument type for qualification creation; it adds no fields, so the caller cannot supply an Id.
 */
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    [Description("Represents a qualification for qualification administration purpose.")]
    public class QualificationAdminQualificationCreateInfo : QualificationAdminQualificationBaseInfo
    {
    }
}
