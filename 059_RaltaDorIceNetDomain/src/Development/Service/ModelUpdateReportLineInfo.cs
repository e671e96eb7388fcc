namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Line info of the model update report
    /// </summary>
    public struct ModelUpdateReportLineInfo
    {
        /// <summary>
        /// Level (indent)
        /// </summary>
        public int Level;
        /// <summary>
        /// Line highlighting flag
        /// </summary>
        public bool IsHighlighted;
        /// <summary>
        /// Text line content
        /// </summary>
        public string Text;
    }
}
