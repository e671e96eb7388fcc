/*
 * Rebuilds a full-text index from item dump files stored under a base path. The public
 * RebuildIndex opens one LuceneIndexUpdater on the target directory and passes it to a private
 * recursive walk over the "data" subfolder. For each "*.iceftitem" file, the walk reads the item,
 * gets its authorized parties either from the repository or from a cached ".iceftauth" file, loads
 * the raw text and adds all three to the index. The public fields are read during the walk, so set
 * them before calling RebuildIndex.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using System.Xml.Serialization;
using RaltaDor.IceNet.Domain.Fulltext.LuceneClient;

namespace RaltaDor.IceNet.Domain.Fulltext.QueueIndexer
{
	/// <summary>
	/// Klasse zur Kontrolle des IceLuceneIndex
	/// </summary>
	public class IndexRebuilder
	{
		/// <summary>
		/// Defefault Logging-Objekt
		/// </summary>
		private static readonly RaltaDor.IceNet.Core.Runtime.ILogger s_pLog = RaltaDor.IceNet.Sdk.Utils.LoggingUtils.GetLogger("ic.dm.ft.ri");

		private string m_basePath;

		/// <summary>
		/// Konstruktor für die Benutzung in den Beispielen.
		/// </summary>
		/// <param name="basePath"> Pfad zum ItemDumpDateien </param>
		public IndexRebuilder(string basePath)
		{
			this.m_basePath = basePath;
		}

		/// <summary>
		/// Passed unchanged to ItemAuthUtils.GetAuthorizedParties together with
		/// AuthorizationTarget.
		/// </summary>
		public string[] AuthorizedProfiles = null;
		public bool ReloadAuthorization = true;
		public AuthorizationTarget AuthorizationTarget = AuthorizationTarget.Folder;

		/// <summary>
		/// Erstellung des Suchindex aus ItemDumps
		/// </summary>
		/// <param name="targetDirectory"> Verzeichnis des Suchindexes </param>
		public void RebuildIndex(string targetDirectory)
		{
			DirectoryInfo pDataDirectory = new DirectoryInfo(PathUtils.Combine(m_basePath, "data"));

			// The using block disposes the updater only after the whole directory tree has been
			// processed.
			using (var indexer = new LuceneIndexUpdater(targetDirectory, true))
			{
				RebuildIndex(pDataDirectory, indexer);
			}
		}

		/// <summary>
		/// Erstellung des Suchindex aus ItemDumps
		/// </summary>
		private void RebuildIndex(DirectoryInfo pDataDirectory, LuceneIndexUpdater indexer)
		{
			DirectoryInfo[] pDirectories = pDataDirectory.GetDirectories();

			foreach (DirectoryInfo pDirectory in pDirectories)
			{
				// Subdirectories are handled depth-first, before the files of the current
				// directory, and all of them share this one indexer.
				RebuildIndex(pDirectory, indexer);
			}

			FileInfo[] pFileDumps;



			using (var r = IceNetApplication.AccessRepository())
			{
				pFileDumps = pDataDirectory.GetFiles("*.iceftitem");
				foreach (FileInfo pFileDump in pFileDumps)
				{
					s_pLog.Info("Processing " + pFileDump.Name);
					var item = FulltextIndexItem.ReadFromXml(pFileDump.FullName);

					var authorizedParties = new List<string>();

					// When checking is off, the list stays empty and is still passed to AddItem.
					if (FulltextServiceConfig.Settings.CheckAuthorization)
					{
						var authFile = PathUtils.Combine(LuceneUtils.GenerateDataPath(m_basePath, item), LuceneUtils.GetIndexDocumentKey(item.ObjectId, item.FileVersion) + ".iceftauth");
						// With ReloadAuthorization true, the parties are always fetched again and
						// the cache file is overwritten. With false, the cache is read whenever it
						// exists.
						if (ReloadAuthorization || !File.Exists(authFile))
						{
							authorizedParties = ItemAuthUtils.GetAuthorizedParties(IceNetApplication.Repository, item.ObjectId,
								AuthorizationTarget, AuthorizedProfiles);
							File.WriteAllLines(authFile, authorizedParties);
						}
						else
						{
							authorizedParties = File.ReadAllLines(authFile).ToList();
						}
					}

					// In debug mode the whole item is written to the console as XML instead of the
					// progress dot.
					if (s_pLog.IsDebugEnabled)
					{
						XmlSerializer xmlSerializer = new XmlSerializer(typeof(FulltextIndexItem));
						xmlSerializer.Serialize(Console.Out, item);
					}
					else
					{
						// Statusanzeige: es wird gearbeitet...
						Console.Write(".");
					}



					var rawText = LuceneUtils.GetRawText(m_basePath, item);

					indexer.AddItem(item, rawText, authorizedParties);
				}
			}
		}
	}
}
