namespace RaltaDor.IceNet.Studio.Web.Api
{
	/// <summary>
	/// Class holding information about protocol parameters of an IceNet Studio file vault.
	/// The server side creates an instance of this class on request. This request can be issued
	/// without any knowledge about the specific Studio file vault to be used. Client-side code
	/// can query the protocol parameters and can then determine, if a specific additional
	/// feature can be used. The logic assumes that the Studio file vault with the given name
	/// exists. If not, an exception is raised when trying to create the protocol information
	/// object. If there is no specific case limitation regarding support for some protocol
	/// parameter, the vault type is used as the deciding factor.
	/// </summary>
  public class VaultProtocolInfo
  {
    /// <summary>
    /// Minimum and maximum part size for transfers split into parts.
    /// </summary>
    public long partSizeMin { get; set; }
    public long partSizeMax { get; set; }
    /// <summary>
    /// When false, the HTTP interface type does not apply.
    /// </summary>
    public bool isHttpVault { get; set; }
    public string httpInterfaceType { get; set; }
  }
}
