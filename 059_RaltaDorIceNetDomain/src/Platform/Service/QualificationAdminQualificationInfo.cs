/*
 * Full qualification record, the three inherited fields plus Id, used as the update argument and
 * as every result of QualificationAdminService.
 */
using System;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    [Description("Represents a qualification for qualification administration purpose.")]
    public class QualificationAdminQualificationInfo : QualificationAdminQualificationBaseInfo
    {
        [Description("The qualification name.")] public String Id;
    }
}
