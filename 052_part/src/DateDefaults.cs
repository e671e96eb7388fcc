using System;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

/// <summary>
/// Date values the in-process model uses where no date is known.
/// </summary>
public static class DateDefaults
{
    public static readonly DateTime Undefined = DateTime.MinValue;

    public static readonly DateTime MinimumUtcDate = DateTimeExtensions.MIN_UTC_VALUE;
}
