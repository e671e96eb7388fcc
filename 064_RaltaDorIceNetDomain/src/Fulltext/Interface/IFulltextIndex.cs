using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.Fulltext.Interface
{
    /// <summary>
    /// The factory to manage fulltext indexes
    /// </summary>
    public interface IFulltextIndexFactory
    {
        /// <summary>
        /// Creates fulltext index  from the given parameters
        /// </summary>
        /// <param name="dcParameters">Parameters of the fulltext index</param>
        IFulltextIndex CreateFulltextIndex(IDictionary<string, string> dcParameters);
    }

    /// <summary>
    /// Fulltext infrastructure
    /// </summary>
    public interface IFulltextIndex
    {
        void AddTask(string queueContainer, FulltextIndexTask task);
        List<FulltextSearchResult> Search(FulltextSearchParameters pParameters);
    }
}
