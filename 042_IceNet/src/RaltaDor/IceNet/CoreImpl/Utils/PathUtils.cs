using System;
using System.IO;
using RaltaDor.IceNet.CoreImpl.Internal;

namespace RaltaDor.IceNet.CoreImpl.Utils {
    /// <summary>
    /// Utils for path resolving.
    /// </summary>
    public static class PathUtils
    {
        /// <summary>
        /// Gets the working directory of the executing application.
        /// </summary>
        /// <returns>The working directory.</returns>
        public static string GetWorkingDirectory()
        {
            return FileUtils.GetWorkingDirectory();
        }

        /// <summary>
        /// Gets the path of the executing application.
        /// </summary>
        /// <returns>The path of the executing application.</returns>
        public static string GetApplicationPath()
        {
            return FileUtils.GetAppFilePath();
        }

        /// <summary>
        /// Gets the absolute file path corresponding to the given input path.
        /// </summary>
        /// <param name="path">file/path.</param>
        /// <returns>Resolved file path.</returns>
        public static string GetAbsolutePath(string path)
        {
            var absolutePath = path;
            // Relative paths are taken against the application path, not the working directory,
            // and normalized by GetFullPath.
            if (!Path.IsPathRooted(absolutePath))
            {
                absolutePath = Path.GetFullPath(Path.Combine(GetApplicationPath(), absolutePath));
            }
            return absolutePath;
        }

        /// <summary>
        /// Interpolates the given path containing zero or more tokens, delimited by
        /// the surrounding pipe symbols.
        /// Supported tokens:
        /// - ApplicationData
        /// - CommonApplicationData
        /// - LocalApplicationData
        /// - ProgramFiles
        /// - Desktop
        /// - DesktopDirectory
        /// - MyDocuments
        /// - System
        /// - UserProfile
        /// - Temp
        /// </summary>
        /// <param name="path">The path to interpolate.</param>
        /// <returns>The interpolated path.</returns>
        public static string PathInterpolate(string path)
        {
            // Tokens are matched case-sensitively and an unknown token is left as it is; a folder
            // missing on this platform is replaced by an empty string.
            path = path.Replace("|ApplicationData|", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            path = path.Replace("|CommonApplicationData|", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            path = path.Replace("|LocalApplicationData|", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            path = path.Replace("|ProgramFiles|", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
            path = path.Replace("|Desktop|", Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            path = path.Replace("|DesktopDirectory|", Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            path = path.Replace("|MyDocuments|", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            path = path.Replace("|System|", Environment.GetFolderPath(Environment.SpecialFolder.System));
            path = path.Replace("|UserProfile|", Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
            // Temp comes from GetTempPath, which may end in a separator, so the following text
            // might hold a doubled separator.
            path = path.Replace("|Temp|", Path.GetTempPath());
            return path;
        }

        /// <summary>
        /// Cleans a string so that it can be used as a file name.
        /// </summary>
        /// <param name="fileName">The string to transform.</param>
        /// <param name="replacementChar">The character to use for replacing a sequence of illegal characters.</param>
        /// <returns>The transformed string.</returns>
        public static string ToCleanFileName(string fileName, char replacementChar = IceCoreConstants.Underscore)
        {
            // Null input is rejected here rather than failing later in Replace.
            ExceptionHelper.CheckStringParameter("fileName", fileName, true);
            foreach (var nextIllegalChar in Path.GetInvalidFileNameChars())
            {
                // Each invalid character is replaced one for one, so a run of invalid characters
                // becomes a run of replacements and the length is kept.
                fileName = fileName.Replace(nextIllegalChar, replacementChar);
            }
            return fileName;
        }
    }
}
