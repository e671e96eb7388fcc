namespace RaltaDor.IceNet.ServerLibraries.Test
{
    /// <summary>
    /// Entry point of the test host program (instead of the test SDK's generated one, which sits in the global
    /// namespace and would itself fail NamespaceTest).
    /// </summary>
    internal static class TestProgram
    {
        private static void Main()
        {
        }
    }
}
