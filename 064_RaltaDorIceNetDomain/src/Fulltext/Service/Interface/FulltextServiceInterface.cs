using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Domain.Fulltext.Service;

namespace RaltaDor.IceNet.Domain.Fulltext.Service.Interface
{
    /// <summary>
    /// Represents the operations of the IceNet Fulltext-Service (IceNetFulltextService endpoint).
    /// </summary>
    public interface IFulltextService
    {
        /// <summary>
        /// Authenticates the session with the given credentials.
        /// </summary>
        /// <returns>Information about the operation.</returns>
        ServiceResult Login(string user, string password);

        /// <summary>
        /// Carries out a Fulltext Search
        /// </summary>
        /// <param name="parameters">Search options</param>
        /// <param name="searchResults">Search results</param>
        /// <returns>Information about the operation.</returns>
        ServiceResult FulltextSearch(FulltextSearchParameters parameters,
            out List<FulltextSearchResult> searchResults);

        /// <summary>
        /// Appends the given <see cref="FulltextIndexTask" /> to the list of tasks to do for the safekeeping service.
        /// </summary>
        /// <param name="tasks"><see cref="FulltextIndexTask"/> to send</param>
        /// <returns>Information about the operation.</returns>
        ServiceResult FulltextSubmitIndexTasks(List<FulltextIndexTask> tasks);
    }

    /// <summary>
    /// BeginAccess returns a scope that is disposed to end the access.
    /// </summary>
    public interface IFulltextServiceImpl : IFulltextService
    {
        IDisposable BeginAccess();
    }
}
