using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

/// <summary>
/// Length limits of the model (as in the repository schema) and default attribute values.
/// </summary>
public static class DefaultValues
{
    public const int MaxNameLength = 128;
    public const int MaxDisplayNameLength = 64;
    public const int MaxDescriptionLength = 256;
    public const int MaxFolderNameLength = 256;
    public const int MaxObjectNameLength = 256;
    public const int MaxFolderKeyLength = 256;
    public const int MaxKeyLength = 256;
    public const int MaxNumberRangeNameLength = 128;
    public const int MaxAttrValueLength = 256;
    public const int CMaxTextLengthInline = 4000;

    /// <summary>
    /// The value an unassigned attribute of the given value type reads as.
    /// </summary>
    public static object GetDefaultValue(AttrValueType valueType)
    {
        switch (valueType)
        {
            case AttrValueType.Bool: return false;
            case AttrValueType.Integer: return 0L;
            case AttrValueType.Real: return 0.0;
            case AttrValueType.DateTime: return DateDefaults.Undefined;
            default: return string.Empty;
        }
    }

    public static bool AreSameObjType(IObjType a, IObjType b)
    {
        return a.Id == b.Id;
    }
}
