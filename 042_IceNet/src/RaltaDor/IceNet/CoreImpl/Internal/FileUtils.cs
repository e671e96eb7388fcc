using System;
using System.IO;

namespace RaltaDor.IceNet.CoreImpl.Internal {
    public static class FileUtils
    {
        /// <summary>
        /// Gets the working directory of the executing application.
        /// </summary>
        /// <returns>The working directory.</returns>
        public static string GetWorkingDirectory()
        {
            return Environment.CurrentDirectory;
        }

        /// <summary>
        /// Gets the file path of the executing application.
        /// </summary>
        /// <returns>The file path of the executing application.</returns>
        public static string GetAppFilePath()
        {
            return ConfigPathUtils.GetApplicationBasePath();
        }

        /// <summary>
        /// Resolves the given overwriteExpression into a valid file path relative to the given reference file path.
        /// Supported overwriteExpression formats are:
        /// 1. **/(&lt;Path&gt;/)*&lt;File&gt;
        ///    Any subpath of the __parent__ directory of the reference file path ending in given File name.
        /// 2. &lt;Absolute Path&gt;
        ///    An absolute path of a file that exists on disk.
        /// 3. (&lt;Path&gt;/)*&lt;File&gt;
        ///    Any subpath of the __current__ directory of the reference file path ending in given File name.
        /// If resolving succeeds, true is returned and resolved file path can be retrieved via overwriteFilePath.
        /// </summary>
        /// <param name="referenceFilePath">Reference file path.</param>
        /// <param name="overwriteExpression">Overwrite expression.</param>
        /// <param name="overwriteFilePath">Resolved file path.</param>
        /// <returns>True in case of successful resolving; otherwise false.</returns>
        public static bool ResolveFilePath(string referenceFilePath, string overwriteExpression, out string overwriteFilePath)
        {
            ExceptionHelper.CheckStringParameter(nameof(referenceFilePath), referenceFilePath, true);
            ExceptionHelper.CheckStringParameter(nameof(overwriteExpression), overwriteExpression, true);

            overwriteFilePath = null;
            // GetDirectoryName returns null for a root path, which makes the DirectoryInfo
            // constructor throw.
            DirectoryInfo currentDir = new DirectoryInfo(Path.GetDirectoryName(referenceFilePath));
            // Both slash forms are accepted; the remainder after the three-character prefix is
            // combined with each ancestor folder.
            if (overwriteExpression.StartsWith("**/") || overwriteExpression.StartsWith("**\\"))
            {
                // Format 1.
                string relativePath = overwriteExpression.Substring(3);
                // The search walks from the reference file's folder up to the root and takes the
                // first match, so the nearest file wins.
                for (DirectoryInfo dir = currentDir; dir != null; dir = dir.Parent)
                {
                    string candidatePath = Path.Combine(dir.FullName, relativePath);
                    if (File.Exists(candidatePath))
                    {
                        overwriteFilePath = candidatePath;
                        break;
                    }
                }
            }
            else if (Path.IsPathRooted(overwriteExpression))
            {
                // Format 2.
                string candidatePath = overwriteExpression;
                if (File.Exists(candidatePath))
                {
                    overwriteFilePath = candidatePath;
                }
            }
            else
            {
                // Format 3.
                string candidatePath = Path.Combine(currentDir.FullName, overwriteExpression);
                if (File.Exists(candidatePath))
                {
                    overwriteFilePath = candidatePath;
                }
            }

            // The result is true only if a file exists at the chosen path; a missing file leaves
            // the out value null.
            return overwriteFilePath != null;
        }
    }
}
