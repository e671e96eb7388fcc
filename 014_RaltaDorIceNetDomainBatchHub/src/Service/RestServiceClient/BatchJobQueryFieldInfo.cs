namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// One column of a job query. PropertyName is only read when FieldType selects a property.
    /// SortPriority orders the tie breaks, and later fields are compared only when the earlier ones
    /// are equal.
    /// </summary>
    public class BatchJobQueryFieldInfo
    {
        /// <summary>
        /// The type of the field, see BatchJobQueryFieldType for details.
        /// </summary>
        public BatchJobQueryFieldType FieldType { get; set; }

        /// <summary>
        /// The name of the BatchJob property that shall be returned. Used only if property field type.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// The ranking of the sorting of the field. When two results evaluate to the same values in the
        /// field with the highest sort ranking, then the next field with the rank is evaluated until
        /// a the results are sorted or there are no mor fields to evaluate.
        /// </summary>
        public int SortPriority { get; set; }

        /// <summary>
        /// Determines whether the data is sorted ascending, descending or not at all.
        /// </summary>
        public SortOrder SortOrder { get; set; }
    }
}
