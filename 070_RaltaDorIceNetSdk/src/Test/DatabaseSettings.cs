namespace RaltaDor.IceNet.Sdk.Test
{
    /// <summary>
    /// Database service and connection string the database tests run against (config file or
    /// appSettings Test.Database.*).
    /// </summary>
    public static class DatabaseSettings
    {
        public static string Service { get; set; }
        public static string ConnectionString { get; set; }
    }
}
