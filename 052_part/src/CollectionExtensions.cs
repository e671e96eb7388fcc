using System;
using System.Collections.Generic;
using System.Linq;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

/// <summary>
/// Collection helpers of the in-process model: copies into a given target and typed arrays.
/// </summary>
internal static class CollectionExtensions
{
    /// <summary>
    /// Adds matches to target and returns that same instance, so items already in target stay. With
    /// an empty source, match is never called.
    /// </summary>
    public static TTarget FindAllInto<T, TTarget>(this IEnumerable<T> source, TTarget target, Predicate<T> match) where TTarget : ICollection<T>
    {
        foreach (T item in source)
            if (match(item))
                target.Add(item);
        return target;
    }

    public static TTarget CopyWhere<T, TTarget>(IEnumerable<T> source, TTarget target, Predicate<T> match) where TTarget : ICollection<T>
    {
        return FindAllInto(source, target, match);
    }

    /// <summary>
    /// Like CopyWhere, this only copies matches into target; source is read, never changed.
    /// </summary>
    public static TTarget StaticRemoveAll<T, TTarget>(IEnumerable<T> source, TTarget target, Predicate<T> match) where TTarget : ICollection<T>
    {
        return FindAllInto(source, target, match);
    }

    public static TTarget ConvertInto<TIn, TOut, TTarget>(this IEnumerable<TIn> source, TTarget target, Converter<TIn, TOut> convert) where TTarget : ICollection<TOut>
    {
        foreach (TIn item in source)
            target.Add(convert(item));
        return target;
    }

    /// <summary>
    /// The TIn : TOut constraint makes each cast an upcast that cannot fail. A new array is built
    /// even when source already is one.
    /// </summary>
    public static TOut[] ToArrayOf<TIn, TOut>(this IEnumerable<TIn> source) where TIn : TOut
    {
        return source.Select(item => (TOut)item).ToArray();
    }

    public static TOut[] CastToArray<TIn, TOut>(IEnumerable<TIn> source) where TIn : TOut
    {
        return ToArrayOf<TIn, TOut>(source);
    }

    public static TOut[] ConvertToArray<TIn, TOut>(IEnumerable<TIn> source) where TIn : TOut
    {
        return ToArrayOf<TIn, TOut>(source);
    }

    /// <summary>
    /// Enumerable.Concat throws ArgumentNullException if either array is null.
    /// </summary>
    public static T[] ConcatArrays<T>(T[] first, T[] second)
    {
        return first.Concat(second).ToArray();
    }
}
