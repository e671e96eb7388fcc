
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// A number range and its bounds. Written from the converter's members (Convert.ToWS_NumberRangeInfo).
    /// </summary>
    public class NumberRangeInfo
    {
        // constructors
        public NumberRangeInfo() {}

        // serialized member fields --------------------------------------
        public string Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public long MinValue { get; set; }
        public long MaxValue { get; set; }
        // end of serialized member fields -------------------------------
    }
}
