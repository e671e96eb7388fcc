/*
 * Builds fulltext index implementations from string key-value configuration parameters.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.FullText.Interface
{
    public interface IFulltextIndexFactory
    {
        IFulltextIndex CreateFulltextIndex(IDictionary<string, string> dcParameters);
    }
}
