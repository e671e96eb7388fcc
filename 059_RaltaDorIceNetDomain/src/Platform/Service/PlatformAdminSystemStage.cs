namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>
    /// Represents system stages.
    /// </summary>
    public enum PlatformAdminSystemStage
    {
        /// <summary>
        /// Values are explicit because stages are stored as numbers.
        /// </summary>
        Development = 0,
        Test = 1,
        Production = 2,
        Training = 3,
    }
}
