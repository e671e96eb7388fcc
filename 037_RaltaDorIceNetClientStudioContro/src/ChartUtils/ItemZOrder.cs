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
        Back
    }
}
