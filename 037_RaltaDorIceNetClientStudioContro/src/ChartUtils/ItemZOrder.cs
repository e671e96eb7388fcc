namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    /// <summary>
    /// Internal, so only this assembly can use these z-order steps.
    /// </summary>
    internal enum ItemZOrder
    {
        Front,
        OneFront,
        OneBack,
        Back,
        /// <summary>Keeps the order (ChartOrder only groups links before parties).</summary>
        None
    }
}
