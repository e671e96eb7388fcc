/*
 * Lists GUID-named content files stored in a three-level tree: two-character top directories,
 * four-character subdirectories that start with their parent's name, and files that start with
 * that subdirectory's name. Results come back in case-insensitive name order and are capped at
 * maxResults. Paging works by passing the last UUID returned; listing resumes strictly after it.
 * Temporary .crt and .rep files met on the way are deleted when doCleanup is set and they are more
 * than a day old. The obsolete overload walks any tree without these naming rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Sdk.Utils
{
	public class VaultFileLister
	{
		/// <summary>
		/// depth 0 is the base directory, 1 a two-character directory, 2 a four-character directory
		/// holding files; any other depth returns an empty list.
		/// </summary>
		public static List<FileContentListItem> ListFiles(string basePath, int depth, int maxResults, bool doCleanup, string lastContentUuid = null)
		{
			VaultFileLister.Logger.DebugFormat("ListFiles directory [{0}]...", basePath);
			// Requiring a bare 36-character GUID also guarantees the Substring calls below never
			// run past its end.
			if (lastContentUuid != null && !VaultFileLister.Regex1.IsMatch(lastContentUuid))
			{
				throw new ArgumentException("VaultFileLister.ListFiles: Invalid format of lastContentUuid.", "lastContentUuid");
			}
			List<FileContentListItem> list = new List<FileContentListItem>();
			DirectoryInfo parentDirectory = new DirectoryInfo(basePath);
			if (depth == 0 || depth == 1)
			{
				// depth 0 gives 2 and depth 1 gives 4, so under "ab" only four-character names
				// like "ab12" are accepted.
				int prefixLength = (depth + 1) * 2;
				DirectoryInfo[] directories = parentDirectory.GetDirectories()
					.Where(ij => ij.Name.Length == prefixLength && (depth == 0 || ij.Name.StartsWith(parentDirectory.Name)))
					.ToArray();
				if (!string.IsNullOrEmpty(lastContentUuid))
				{
					// With lastContentUuid "ab12…", directory "aa" is dropped but "ab" is kept (<=
					// rather than <), because files after the resume point may still sit in the
					// same directory.
					string substring = lastContentUuid.Substring(0, prefixLength);
					directories = directories
						.Where(ij => string.Compare(substring, ij.Name, StringComparison.OrdinalIgnoreCase) <= 0)
						.ToArray();
				}
				Array.Sort<DirectoryInfo>(directories, (DirectoryInfo l, DirectoryInfo r) => string.Compare(l.Name, r.Name, StringComparison.OrdinalIgnoreCase));
				for (int i = 0; i < directories.Length && list.Count < maxResults; i++)
				{
					// Each recursive call only gets the remaining capacity, so the total never
					// exceeds maxResults.
					List<FileContentListItem> collection = VaultFileLister.ListFiles(directories[i].FullName, depth + 1, maxResults - list.Count, doCleanup, lastContentUuid);
					list.AddRange(collection);
				}
			}
			else if (depth == 2)
			{
				FileInfo[] files = parentDirectory.GetFiles()
					.Where(file => file.Name.StartsWith(parentDirectory.Name))
					.ToArray();
				if (!string.IsNullOrEmpty(lastContentUuid))
				{
					// Strict < excludes the last returned UUID itself, so the next page starts
					// right after it.
					files = files
						.Where(file => string.Compare(lastContentUuid, file.Name, StringComparison.OrdinalIgnoreCase) < 0)
						.ToArray();
				}
				Array.Sort<FileInfo>(files, (FileInfo l, FileInfo r) => string.Compare(l.Name, r.Name, StringComparison.OrdinalIgnoreCase));
				foreach (FileInfo fileInfo in files)
				{
					// The limit check sits here, so reaching maxResults also stops cleanup of
					// temporary files that sort later in this directory.
					if (VaultFileLister.Regex1.IsMatch(fileInfo.Name))
					{
						if (list.Count >= maxResults)
						{
							break;
						}
						list.Add(new FileContentListItem
						{
							ContentUuid = fileInfo.Name,
							ContentSize = fileInfo.Length
						});
					}
					else if (VaultFileLister.Regex2.IsMatch(fileInfo.Name) || VaultFileLister.Regex3.IsMatch(fileInfo.Name))
					{
						// Files matching none of the three patterns are neither listed nor
						// deleted.
						if (doCleanup)
						{
							VaultFileLister.CleanupTempFile(fileInfo);
						}
					}
				}
			}
			return list;
		}

		private static void CleanupTempFile(FileInfo fileInfo)
		{
			VaultFileLister.Logger.DebugFormat("Temporary file detected: [{0}]", fileInfo.Name);
			// A file written 10 hours ago gets 1 day added, which is still in the future, so it is
			// kept.
			if (fileInfo.LastWriteTimeUtc.AddDays(1.0) > DateTime.UtcNow)
			{
				VaultFileLister.Logger.DebugFormat(" -> File [{0}] too new, skip cleanup.", fileInfo.Name);
				return;
			}
			try
			{
				VaultFileLister.Logger.DebugFormat(" -> Cleanup file [{0}]...", fileInfo.Name);
				fileInfo.Delete();
				VaultFileLister.Logger.Debug("    ...done.");
			}
			catch (Exception ex)
			{
				// Delete failures are only logged, so one locked file does not abort the listing.
				VaultFileLister.Logger.InfoFormat(ex, "Cannot cleanup file [{0}]: {1}", new object[]
				{
					fileInfo.Name,
					ex.Message
				});
			}
		}

		/// <summary>
		/// Lists every file name of a directory regardless of format, then recurses into
		/// subdirectories in name order, so a directory's own files come before its subdirectories'
		/// files.
		/// </summary>
		[Obsolete]
		public static List<FileContentListItem> ListFiles(string basePath, int maxResults, string lastContentUuid = null)
		{
			List<FileContentListItem> list = new List<FileContentListItem>();
			DirectoryInfo directoryInfo = new DirectoryInfo(basePath);
			// The list is still empty here, so this only skips the work when maxResults is 0 or
			// less.
			if (list.Count < maxResults)
			{
				FileInfo[] files = directoryInfo.GetFiles();
				if (!string.IsNullOrEmpty(lastContentUuid))
				{
					files = files
						.Where(file => string.Compare(lastContentUuid, file.Name, StringComparison.OrdinalIgnoreCase) < 0)
						.ToArray();
				}
				Array.Sort<FileInfo>(files, (FileInfo l, FileInfo r) => string.Compare(l.Name, r.Name, StringComparison.OrdinalIgnoreCase));
				list.AddRange(files.Take(maxResults - list.Count).Select(file => new FileContentListItem
				{
					ContentUuid = file.Name,
					ContentSize = file.Length
				}));
			}
			if (list.Count < maxResults)
			{
				DirectoryInfo[] directories = directoryInfo.GetDirectories();
				if (!string.IsNullOrEmpty(lastContentUuid))
				{
					// lastContentUuid is cut to the directory name length, so directory "ab"
					// compared with "ab12…" compares "ab" to "ab" and is kept.
					directories = directories
						.Where(ij => string.Compare((lastContentUuid.Length > ij.Name.Length) ? lastContentUuid.Substring(0, ij.Name.Length) : lastContentUuid, ij.Name, StringComparison.OrdinalIgnoreCase) <= 0)
						.ToArray();
				}
				Array.Sort<DirectoryInfo>(directories, (DirectoryInfo l, DirectoryInfo r) => string.Compare(l.Name, r.Name, StringComparison.OrdinalIgnoreCase));
				for (int i = 0; i < directories.Length && list.Count < maxResults; i++)
				{
					List<FileContentListItem> collection = VaultFileLister.ListFiles(directories[i].FullName, maxResults - list.Count, lastContentUuid);
					list.AddRange(collection);
				}
			}
			return list;
		}

		/// <summary>
		/// A bare GUID in either letter case, with no extension.
		/// </summary>
		private static readonly Regex Regex1 = new Regex("^[a-fA-F\\d]{8}-[a-fA-F\\d]{4}-[a-fA-F\\d]{4}-[a-fA-F\\d]{4}-[a-fA-F\\d]{12}$");

		private static readonly Regex Regex2 = new Regex("^[a-fA-F\\d]{8}-[a-fA-F\\d]{4}-[a-fA-F\\d]{4}-[a-fA-F\\d]{4}-[a-fA-F\\d]{12}\\.crt$");

		/// <summary>
		/// Two GUIDs joined by an underscore, ending in .rep.
		/// </summary>
		private static readonly Regex Regex3 = new Regex("^[a-fA-F\\d]{8}-[a-fA-F\\d]{4}-[a-fA-F\\d]{4}-[a-fA-F\\d]{4}-[a-fA-F\\d]{12}_[a-fA-F\\d]{8}-[a-fA-F\\d]{4}-[a-fA-F\\d]{4}-[a-fA-F\\d]{4}-[a-fA-F\\d]{12}\\.rep$");

		private const string cGuidRegexString = "[a-fA-F\\d]{8}-[a-fA-F\\d]{4}-[a-fA-F\\d]{4}-[a-fA-F\\d]{4}-[a-fA-F\\d]{12}";

		private static readonly ILogger Logger = LoggingUtils.GetLogger("ic.sk.vl");
	}
}
