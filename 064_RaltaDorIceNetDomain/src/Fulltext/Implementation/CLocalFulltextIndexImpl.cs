using System;
using System.IO;
using System.Collections.Generic;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Domain.Fulltext.Interface;
using RaltaDor.IceNet.Domain.Fulltext.LuceneClient;

namespace RaltaDor.IceNet.Domain.Fulltext.Implementation
{
	public class CLocalFulltextIndexImpl : IFulltextIndex
	{
		private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft");

		private string m_basePath;

		/// <summary>
		/// </summary>
		/// <param name="basePath">either an absolute or a relative (to application base directory) path</param>
		public CLocalFulltextIndexImpl(String basePath)
		{
			s_pLog.Debug("Creates FulltextIndex (Base Path = " + basePath + ")");

			// set the base path
			m_basePath = PathUtils.GetAbsolutePathRelativeToApplication(basePath);
		}

		/// <summary>
		/// Add a fulltext indexing task into the given container queue
		/// </summary>
		public void AddTask(string container, FulltextIndexTask task)
		{
			// This only enqueues the task under the base path and container. No index is written
			// here.
			LuceneUtils.EnqueueTask(m_basePath, container, task);
		}

		public List<FulltextSearchResult> Search(FulltextSearchParameters pParameters)
		{
			// A new searcher is built for every call, so nothing is cached between searches.
			LuceneSearch pLuceneSearcher = new LuceneSearch(m_basePath);
			List<FulltextSearchResult> ltKeys = pLuceneSearcher.Search(pParameters);
			return ltKeys;
		}
	}
}
