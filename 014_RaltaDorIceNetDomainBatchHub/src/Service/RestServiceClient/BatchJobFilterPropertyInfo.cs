namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// One condition on a custom job property. PropertyValue is a string, so it has to use the same
    /// serialized form as BatchJobPropertyInfo.Value, for example ISO8601 for dates or invariant
    /// culture numbers. For isNull and isNotNull both values are ignored, and PropertyValueUpper is
    /// used only for "within".
    /// </summary>
    public class BatchJobFilterPropertyInfo
    {
        /// <summary>
        /// The name of the property that identifies it within its batch job.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// The type of constraint applied to filter the property, e.g. "equals", "less than",
        /// "greater than", "within", "notNull", "isNull".
        /// </summary>
        public BatchJobFilterConstraintType ConstraintType { get; set; }

        /// <summary>
        /// If the filter type is neither "isNull" nor "isNotNull" this is value to filter
        /// on. This is the inclusive lower bound of the value range.
        /// If the constraint type is "within" then this is the lower bound of the filter range. If the
        /// filter type is "isNull" or "isNotNull" then this parameter is ignored.
        /// </summary>
        public string PropertyValue { get; set; }

        /// <summary>
        /// Only given if the filter type is "within". This is the upper bound
        /// of the filter range. If the constraint type is not "within" this parameter should be left empty.
        /// </summary>
        public string PropertyValueUpper { get; set; }
    }
}
