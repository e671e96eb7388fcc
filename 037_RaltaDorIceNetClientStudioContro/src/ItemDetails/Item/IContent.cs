/*
 * Internal contract for an item details section: it reports its title and required height,
 * refreshes through UpdateContent, raises ForceUpdateContent, and supplies attributes per item
 * type.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item
{
    #region Usings

    using System;
    using UI;

    #endregion Usings

    internal interface IContent
    {
        event EventHandler ForceUpdateContent;

        bool UpdateContent();

        int HeightRequired { get; }

        string Title { get; }

        ItemDetailsContentAttribute GetAttributes(
            ItemType itemType);

        bool DefinesAttributesFor(ItemType itemType);
    }
}
