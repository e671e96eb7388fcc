namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// A custom job property whose value is always carried as a string. A BINARY value is base64, a
    /// DATETIME value is ISO8601, a boolean is the XML form "true" or "false", and a number uses
    /// the invariant culture, so 1.5 is written as "1.5" and never "1,5". IsValueAssigned tells an
    /// unset property apart from one that was set to an empty value.
    /// </summary>
    public class BatchJobPropertyInfo
    {
        /// <summary>
        /// The name that identifies the property within its batch job.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// An optional, custom display name of the property. If there is no custom display name set
        /// the display name is equal to the (internal) name.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The type of the custom property attribute value.
        /// </summary>
        public AttrValueType ValueType { get; set; }

        /// <summary>
        /// The value of the custom property attribute. NOTE: This value is encoded in a serialized form as string.
        /// If ValueType is BINARY then the value is Base64 encoded.
        /// If ValueType is DATETIME then the value is encoded in ISO8601 datetime format.
        /// For any type other than BINARY or DATETIME the value is simply converted to a string. Booleans are
        /// represented as XML booleans so that they can be parsed by standard libraries such as .Net
        /// Numeric values are converted by using their invariant culture number string format.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Indicates whether a property value was specified when the property attribute was set or it is empty.
        /// </summary>
        public bool IsValueAssigned { get; set; }
    }
}
