/*
 * Contract for showing search results: an untyped info tagged with its item type, or arrays of
 * object or relationship infos.
 */
#region Usings

using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.Search
{
    public interface ISearchResultControl : IControl
    {
        void ShowInfo(ItemType pItemType, object sInfo);

        void ShowObjectInfos(ObjectInfo[] aObjectInfos);

        void ShowRelationshipInfos(RelationshipInfo[] relationshipInfo);
    }
}
