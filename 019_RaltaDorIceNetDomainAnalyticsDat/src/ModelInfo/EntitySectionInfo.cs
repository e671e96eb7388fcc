namespace RaltaDor.IceNet.Domain.Analytics.DataVisualization.ModelInfo
{
    /// <summary>
    /// Display descriptor of one entity section; sections are ordered by ascending Order.
    /// </summary>
    public struct EntitySectionInfo
    {
        /// <summary>
        /// The API Name of the Section
        /// </summary>
        public string Name;
        /// <summary>
        /// The Translated Caption of the Section
        /// </summary>
        public string Caption;
        /// <summary>
        /// The Ordinal No that determines the position of the sections with respect to each other
        /// </summary>
        public int Order;
    }
}
