using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RaltaDor.IceNet.Test;

/// <summary>
/// Output helpers of the fixtures.
/// </summary>
internal static class TestExtensions
{
    /// <summary>
    /// One line per item with its public fields and properties as "Name=Value", separated by "; ".
    /// </summary>
    public static string ToSimpleText<T>(this IEnumerable<T> items)
    {
        MemberInfo[] members = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>()
            .Concat(typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)).ToArray();
        return string.Join("\n", items.Select(item => string.Join("; ", members.Select(m =>
            m.Name + "=" + (m is FieldInfo f ? f.GetValue(item) : ((PropertyInfo)m).GetValue(item))))));
    }
}
