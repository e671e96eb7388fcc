using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Compares two paths using <see cref="StringComparer.OrdinalIgnoreCase"/>.
    /// </summary>
    /// <remarks>
    /// <para>This comparer is useful anywhere, where comparing paths is needed. For example dictionaries, sets, etc.</para>
    /// <para>Paths are really compared to be expanded using <see cref="Path.GetFullPath(string)"/> and then compared using <see cref="StringComparer.OrdinalIgnoreCase"/>.</para>
    /// </remarks>
    [Obsolete]
    public class PathComparer : IComparer<string>
    {
        /// <summary>
        /// Case-insensitive ordinal comparison, so "C:\A" and "c:\a" compare equal once normalised.
        /// </summary>
        StringComparer comparer = StringComparer.OrdinalIgnoreCase;

        /// <summary>
        /// Determines whether two paths are equal or not.
        /// </summary>
        /// <param name="path1">The first path to compare.</param>
        /// <param name="path2">The second path to compare.</param>
        public bool Equals(string path1, string path2)
        {
            // Both paths are expanded first, so a relative path and its absolute form compare
            // equal; a relative path resolves against the current directory at call time.
            path1 = Normalize(path1);
            path2 = Normalize(path2);
            return comparer.Equals(path1, path2);
        }

        /// <summary>
        /// Compares two paths.
        /// </summary>
        /// <param name="path1">The first path to compare.</param>
        /// <param name="path2">The second path to compare.</param>
        /// <returns>
        /// Negative number if path1 is less than path2.
        /// Positive number if path1 is greater than path2.
        /// Zero if path1 and path2 are the same.
        /// </returns>
        public int Compare(string path1, string path2)
        {
            path1 = Normalize(path1);
            path2 = Normalize(path2);
            return comparer.Compare(path1, path2);
        }

        /// <summary>
        /// Gets the hash code of the given path.
        /// </summary>
        /// <param name="path">A path to hash.</param>
        /// <returns>A hash code of the path.</returns>
        public int GetHashCode(string path)
        {
            // A null path hashes as an empty string, so null and "" share a hash code, though
            // Equals still tells them apart.
            return comparer.GetHashCode(Normalize(path) ?? "");
        }

        /// <summary>
        /// Normalizes the path for comparison.
        /// </summary>
        /// <param name="path">A path to normalize.</param>
        /// <returns>A normalized path.</returns>
        public static string Normalize(string path)
        {
            // Null passes through unchanged so callers can compare null paths; an empty or
            // malformed path makes GetFullPath throw.
            if (path == null)
            {
                return null;
            }
            path = Path.GetFullPath(path);
            // LastOrDefault yields '\0' on an empty string, which matches neither separator.
            char lastChar = path.LastOrDefault();
            if (lastChar == Path.DirectorySeparatorChar || lastChar == Path.AltDirectorySeparatorChar)
            {
                // Every trailing separator is removed, so "C:\dir\\" becomes "C:\dir" and "dir"
                // and "dir\" compare equal. A root such as "C:\" also loses its separator and
                // becomes "C:".
                path = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
            return path;
        }
    }

    /// <summary>
    /// Utilitires for working with file system paths..
    /// </summary>
    public static class PathUtils
    {
        /// <summary>
        /// Concatenates the multiple paths passed as parititions.
        /// </summary>
        /// <param name="pathSegments">Partitions of the path to be combined.</param>
        [Obsolete]
        public static string Combine(params string[] pathSegments)
        {
            // Path.Combine throws on a null array or a null segment, and a later rooted segment
            // discards the earlier ones.
            return Path.Combine(pathSegments);
        }

        /// <summary>
        /// Returns full path to xml config file.
        /// </summary>
        /// <returns></returns>
        public static string GetConfigFilePath()
        {
            // The PathUtils methods below forward to the core's ConfigPathUtils and PathUtils.
            return ConfigPathUtils.GetConfigFilePath();
        }

        /// <summary>
        /// Returns path to directory which contains app executable.
        /// </summary>
        /// <returns>Returns path to execute directory.</returns>
        public static string GetApplicationBasePath()
        {
            return ConfigPathUtils.GetApplicationBasePath();
        }

        /// <summary>
        /// Returns absolute path from relative path.
        /// </summary>
        /// <param name="path">Path that should be returned as an absolute path.</param>
        /// <returns>Absolute path.</returns>
        public static string GetAbsolutePathRelativeToApplication(string path)
        {
            return CoreImpl.Utils.PathUtils.GetAbsolutePath(path);
        }

        /// <summary>
        /// Returns path with expanded special folders.
        /// </summary>
        /// <param name="path">Path that should be expanded.</param>
        /// <example>PathUtils.ExpandSpecialFolders(@"|CommonApplicationData|\RaltaDor\BackupClient") would under windows return path: "C:\ProgramData\RaltaDor\BackupClient" </example>
        /// <returns>Path with expanded special folders.</returns>
        public static string ExpandSpecialFolders(string path)
        {
            return CoreImpl.Utils.PathUtils.PathInterpolate(path);
        }

        /// <summary>
        /// Convert supplied file name by replacing all invalid characters with specified character.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="replacementChar">Replacement character (default '_')</param>
        /// <returns>New valid file name.</returns>
        public static string MakeValidFileName(string fileName, char replacementChar = '_')
        {
            return CoreImpl.Utils.PathUtils.ToCleanFileName(fileName, replacementChar);
        }
    }
}
