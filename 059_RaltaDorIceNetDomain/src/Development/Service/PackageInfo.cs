namespace RaltaDor.IceNet.Domain.Development.Service
{
    using System.ComponentModel;
    using RaltaDor.IceNet.Core.Model.Implementation;

    /// <summary>
    /// Defines a data model package.
    /// </summary>
    [Description("The data model package.")]
    public struct PackageInfo
    {
        /// <summary>
        /// The ID.
        /// </summary>
        [Description("The ID.")]
        [ServiceRequired()]
        public string Id;

        /// <summary>
        /// The name.
        /// </summary>
        [Description("The name.")]
        [ServiceRequired()]
        public string Name;

        /// <summary>
        /// The display name.
        /// </summary>
        [Description("The display name.")]
        [ServiceRequired()]
        public string DisplayName;

        /// <summary>
        /// The description.
        /// </summary>
        [Description("The description.")]
        [ServiceRequired(AllowEmptyStrings = true)]
        public string Description;

        /// <summary>
        /// The version.
        /// </summary>
        [Description("The version.")]
        [ServiceRequired()]
        public string Version;
    }
}
