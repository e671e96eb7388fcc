namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    /// <summary>
    /// The explicit int base changes nothing; the values are 0, 1 and 2.
    /// </summary>
    public enum NameTextStyle:int
    {
        Name,
        DisplayName,
        Presentation,
        // spellings of the callers: the technical name
        Internal = Name,
        Technical = Name
    }
}
