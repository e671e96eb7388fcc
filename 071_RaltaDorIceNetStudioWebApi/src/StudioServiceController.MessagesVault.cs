using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Web.Rest;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Web API controller class that implements the IceNet Studio service for remote procedure calls (RPC).
  /// </summary>
  public partial class StudioServiceController : IceNetApiController
  {
    #region Method-specific request/response classes
    #region Method 'VaultGetFileContentInventory'

    /// <summary>
    ///   Request parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetFileContentInventory'.
    /// </summary>
    public class VaultGetFileContentInventoryRequest
    {
      /// <summary>
      /// Property names are lower camel case because they are serialized as they stand into the
      /// JSON body, so renaming one changes the wire contract.
      /// </summary>
      public string vaultName { get; set; }
      /// <summary>
      /// Only file contents whose UUID begins with this prefix are listed.
      /// </summary>
      public string fileContentUuidPrefix { get; set; }
    }

    /// <summary>
    ///   Response parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetFileContentInventory'.
    /// </summary>
    public class VaultGetFileContentInventoryResponse
    {
      /// <summary>
      /// Holds one entry per matching file content in the named vault.
      /// </summary>
      public List<FileContentInfo> fileContentInventory { get; set; }
      /// <summary>
      /// Carries the outcome of the call, so the list is only meaningful when this reports success.
      /// </summary>
      public ServiceResult serviceResult { get; set; }
    }
    #endregion // Method 'VaultGetFileContentInventory'
    #region Method 'VaultGetFileContentInventory2'

    /// <summary>
    ///   Request parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetFileContentInventory2'.
    /// </summary>
    public class VaultGetFileContentInventory2Request
    {
      public string vaultName { get; set; }
      /// <summary>
      /// Paging cursor: pass the last UUID of the previous page so that only later UUIDs come back.
      /// </summary>
      public string fileContentUuidGreaterThan { get; set; }
      /// <summary>
      /// When true, only contents that no file object references are returned.
      /// </summary>
      public bool unreferencedOnly { get; set; }
      /// <summary>
      /// Caps the page size, and together with the UUID cursor it allows the inventory to be walked
      /// in chunks.
      /// </summary>
      public int maxResults { get; set; }
    }

    /// <summary>
    ///   Response parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetFileContentInventory2'.
    /// </summary>
    public class VaultGetFileContentInventory2Response
    {
      public List<FileContentInfo> fileContentInventory { get; set; }
      public ServiceResult serviceResult { get; set; }
    }
    #endregion // Method 'VaultGetFileContentInventory2'
    #region Method 'VaultGetFileContents'

    /// <summary>
    ///   Request parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetFileContents'.
    /// </summary>
    public class VaultGetFileContentsRequest
    {
      public string vaultName { get; set; }
      /// <summary>
      /// The filter carries its own on/off flag per criterion, so an unset flag leaves its value
      /// ignored.
      /// </summary>
      public FileContentFilterInfo fileContentFilter { get; set; }
      /// <summary>
      /// Limits how many entries the filtered list may hold.
      /// </summary>
      public int maxResults { get; set; }
    }

    /// <summary>
    ///   Response parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetFileContents'.
    /// </summary>
    public class VaultGetFileContentsResponse
    {
      public List<FileContentInfo> fileContentInventory { get; set; }
      public ServiceResult serviceResult { get; set; }
    }
    #endregion // Method 'VaultGetFileContents'
    #region Method 'VaultGetInfo'

    /// <summary>
    ///   Request parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetInfo'.
    /// </summary>
    public class VaultGetInfoRequest
    {
      /// <summary>
      /// Identifies the vault whose details are requested.
      /// </summary>
      public string id { get; set; }
    }

    /// <summary>
    ///   Response parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetInfo'.
    /// </summary>
    public class VaultGetInfoResponse
    {
      public VaultInfo vaultInfo { get; set; }
      public ServiceResult serviceResult { get; set; }
    }
    #endregion // Method 'VaultGetInfo'
    #region Method 'VaultGetList'

    /// <summary>
    ///   Request parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetList'.
    /// </summary>
    public class VaultGetListRequest
    {
    }

    /// <summary>
    ///   Response parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetList'.
    /// </summary>
    public class VaultGetListResponse
    {
      /// <summary>
      /// Returned as an array, unlike the inventory responses, which use a list.
      /// </summary>
      public VaultInfo[] vaultList { get; set; }
      public ServiceResult serviceResult { get; set; }
    }
    #endregion // Method 'VaultGetList'
    #region Method 'VaultGetParameters'

    /// <summary>
    ///   Request parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetParameters'.
    /// </summary>
    public class VaultGetParametersRequest
    {
      public string id { get; set; }
    }

    /// <summary>
    ///   Response parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetParameters'.
    /// </summary>
    public class VaultGetParametersResponse
    {
      /// <summary>
      /// Each parameter is a plain name and value pair of strings.
      /// </summary>
      public VaultParameter[] vaultParameters { get; set; }
      public ServiceResult serviceResult { get; set; }
    }
    #endregion // Method 'VaultGetParameters'
    #region Method 'VaultGetProtocolInfoByName'

    /// <summary>
    ///   Request parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetProtocolInfoByName'.
    /// </summary>
    public class VaultGetProtocolInfoByNameRequest
    {
      /// <summary>
      /// The protocol info is looked up by vault name, not by id.
      /// </summary>
      public string name { get; set; }
    }

    /// <summary>
    ///   Response parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultGetProtocolInfoByName'.
    /// </summary>
    public class VaultGetProtocolInfoByNameResponse
    {
      public VaultProtocolInfo vaultProtocolInfo { get; set; }
      public ServiceResult serviceResult { get; set; }
    }
    #endregion // Method 'VaultGetProtocolInfoByName'
    #region Method 'VaultSetParameters'

    /// <summary>
    ///   Request parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultSetParameters'.
    /// </summary>
    public class VaultSetParametersRequest
    {
      public string id { get; set; }
      /// <summary>
      /// The same name and value pairs as those returned by VaultGetParameters.
      /// </summary>
      public VaultParameter[] vaultParameters { get; set; }
    }

    /// <summary>
    ///   Response parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultSetParameters'.
    /// </summary>
    public class VaultSetParametersResponse
    {
      public ServiceResult serviceResult { get; set; }
    }
    #endregion // Method 'VaultSetParameters'
    #region Method 'VaultUpdate'

    /// <summary>
    ///   Request parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultUpdate'.
    /// </summary>
    public class VaultUpdateRequest
    {
      /// <summary>
      /// The vault to update is taken from this object as a whole.
      /// </summary>
      public VaultInfo vaultInfo { get; set; }
    }

    /// <summary>
    ///   Response parameter class for the RPC method group 'Vault'
    ///   and the method 'VaultUpdate'.
    /// </summary>
    public class VaultUpdateResponse
    {
      public ServiceResult serviceResult { get; set; }
    }
    #endregion // Method 'VaultUpdate'
    #endregion // Method-specific request/response classes
    #region Enum types

    /// <summary>
    ///   Type of method parameters (i.e., request or response).
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MethodParametersType
    {
      /// <summary>
      /// StringEnumConverter writes the member names, so renaming a member changes the JSON, while
      /// reordering changes nothing on the wire.
      /// </summary>
      Request,
      Response
    }
    #endregion // Enum types
  }
}
