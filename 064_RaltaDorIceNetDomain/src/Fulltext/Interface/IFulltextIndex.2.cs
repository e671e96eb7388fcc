/*
 * Describes the operations a fulltext index offers: adding and updating items, deleting a whole
 * object or one file version of it, and searching.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Exceptions;

namespace RaltaDor.IceNet.Domain.FullText.Interface
{
    public interface IFulltextIndex
    {
        void AddItem(FulltextIndexItem pItem);

        void UpdateItem(FulltextIndexItem pItem);

        void DeleteObject(String objectId);

        void DeleteFile(String objectId, int version);

        List<FulltextSearchResult> Search(FulltextSearchParameters pParameters);
    }
}
