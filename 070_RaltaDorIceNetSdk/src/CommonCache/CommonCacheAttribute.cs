namespace RaltaDor.IceNet.Sdk.CommonCache
{
    using System;

    /// <summary>
    /// An attribute that may be applied to a common cache data to
    /// controls the cache expiration and local memory cache behavior.
    /// </summary>
    [AttributeUsage( AttributeTargets.Class, AllowMultiple = false )]
    public sealed class CommonCacheAttribute : Attribute
    {
        /// <summary>
        /// Creates a new instance of the <see cref="CommonCacheAttribute"/> class.
        /// </summary>
        public CommonCacheAttribute()
        {
            // 86400 seconds is 24 hours, the same value CommonCacheBase uses when TData has no
            // attribute.
            Expiration = 86400;
            UseMemoryCache = false;
            // With 0, every Load queries the version key in the common cache before it reuses the
            // in-memory copy.
            DelayMemorySync = 0;
        }

        /// <summary>
        /// Gets or sets the time in seconds after which the common cache data expires and must be reloaded.
        /// </summary>
        public double Expiration { get; set; }

        /// <summary>
        /// Gets or sets a flag that specifies whether to enable a local in-memory copy of the common cache data
        /// (for single system environments only).
        /// </summary>
        public bool UseMemoryCache { get; set; }

        /// <summary>
        /// Gets or sets the time in seconds after which the in-memory common cache data is always checked for
        /// being up-to-date (0 = no delay, create one in-memory copy locking for ever).
        /// </summary>
        public double DelayMemorySync { get; set; }
    }
}
