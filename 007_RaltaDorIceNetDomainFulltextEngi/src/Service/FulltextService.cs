/*
 * Exposes two service operations in the "IceNet.Fulltext" category, both rooted at the configured
 * IndexBasePath. Submitting tasks does no indexing itself; it writes the whole batch as one new
 * task file in the queue folder through StorageUtils. Searching creates a fresh
 * LuceneClient.LuceneSearch over the same base path on every call and returns its result list.
 */
using System.Collections.Generic;
using System.ComponentModel;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model.Implementation;

using RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Storage;


namespace RaltaDor.IceNet.Domain.Fulltext.Engine.Service
{
  public class FulltextService : IceNetService
  {
    [ServiceMethod]
    [ServiceCategory("IceNet.Fulltext")]
    [Description("Submits a task to be processed by the fulltext index.")]
    public void FulltextSubmitIndexTasks([ServiceParameter("Tasks")] List<FulltextIndexTask> ltTasks)
    {
      // Every task in the list goes into a single queue file; nothing is processed before this
      // method returns.
      StorageUtils.EnqueueTasks(FulltextEngineConfig.Settings.IndexBasePath, ltTasks);
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.Fulltext")]
    [Description("Submits a search query to the fulltext index service.")]
    [return: ServiceParameter("SearchResults")]
    [return: Description("The fulltext search result.")]
    public List<FulltextSearchResult> FulltextSearch([ServiceParameter("Parameters")][Description("The fulltext search parameters.")] FulltextSearchParameters pParameters)
    {
      // The search object is built per request from the current configuration and not cached
      // between calls.
      LuceneClient.LuceneSearch pSearch = new LuceneClient.LuceneSearch(FulltextEngineConfig.Settings.IndexBasePath);
      return pSearch.Search(pParameters);
    }
  }
}
