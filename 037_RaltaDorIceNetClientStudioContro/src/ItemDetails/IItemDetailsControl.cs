namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails
{
    #region Usings

    using UI;

    #endregion Usings

    /// <summary>
    ///     Interface which should be implemented by all controls which intend to put item information into the ItemDetails Tab
    /// </summary>
    public interface IItemDetailsControl : IControl
    {
        /// <returns> Returns true when the details were loaded successfully otherwise false. </returns>
        bool ShowDetails(ItemType itemType, string itemId);

        /// <summary>
        /// Takes no preview flag, unlike IChartControl.Synchronize. This contract does not extend
        /// IControl.
        /// </summary>
        bool Synchronize();
    }
}
