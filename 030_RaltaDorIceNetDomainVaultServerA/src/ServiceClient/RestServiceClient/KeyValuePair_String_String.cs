namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A string pair as a class, so it serializes as an object with Key and Value members.
    /// </summary>
    public class KeyValuePair_String_String
    {
        // constructors
        public KeyValuePair_String_String() { }

        // public member fields

        // serialized member fields --------------------------------------
        public string Key { get; set; }
        public string Value { get; set; }
        // end of serialized member fields -------------------------------

        // public member methods

        // private member methods
    }
}
