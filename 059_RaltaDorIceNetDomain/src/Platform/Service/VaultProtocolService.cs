using System;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.Resources;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.CoreImpl.Base.Database;
using RaltaDor.IceNet.Domain.BatchHub;
using RaltaDor.IceNet.Domain.VaultServer;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Platform;
using RaltaDor.IceNet.Sdk.Service;
using IVaultUrlBuilder = RaltaDor.IceNet.Core.Database.IVaultUrlBuilder;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
   /// <summary>Service to protocol Vault Storage</summary>
   public class VaultProtocolService : IceNetService, IVaultProtocolService
   {
      /// <summary>
      /// Chooses the repository for the request. The BatchHub repository is used only when options
      /// are given and IsBatchHubVault is set; null options or a false flag fall back to the
      /// service's own repository.
      /// </summary>
      private IDatabaseRepository GetRepository(VaultProtocolServiceOptionsInfo options)
      {
         IDatabaseRepository repo = null;
         if (options != null && options.IsBatchHubVault)
         {
            repo = BatchHubRepositoryFactory.CreateRepository();
         }
         else
         {
            repo = base.Repository;
         }
         return repo;
      }
      /// <summary>
      /// Resolves the vault that holds a FileContent in two steps. It looks up the content by UUID,
      /// then looks up the vault by the VaultName stored on that content, so the vault always comes
      /// from the content record and never from the caller.
      /// </summary>
      private IVault GetVault(VaultProtocolServiceOptionsInfo options, string uuid)
      {
         IDatabaseRepository repo = GetRepository(options);
         // Both lookups here go through the repository chosen from the options.
         var content = repo.GetFileContentByUuid(uuid);
         return repo.GetVaultByName(content.VaultName);
      }

      /// <summary>
      /// Shared by the direct upload, read, size and delete methods, so they all use the protocol
      /// of the vault recorded on the content.
      /// </summary>
      private IVaultProtocol GetProtocol(VaultProtocolServiceOptionsInfo options, string uuid)
      {
         return GetVault(options, uuid).GetProtocol();
      }

      /// <summary>
      /// Builds the base URL for app-server vault links. The first non-empty source wins: the
      /// AppServerVaultBaseUrl option, then the IceNet.AppsVaultBaseClientUrl app setting, then the
      /// platform client base URL. The first two are returned unchanged, with no slash or path
      /// added.
      /// </summary>
      private string GetApplicationBaseUrl(VaultProtocolServiceOptionsInfo options)
      {
         // If an application's base URL is passed in as option, use it as is.
         if (options != null && !string.IsNullOrEmpty(options.AppServerVaultBaseUrl))
         {
            return options.AppServerVaultBaseUrl;
         }
         //If the configuration has the base url, use it as is, do not concatenate platform or the https.
         string configuredUrl = System.Configuration.ConfigurationManager.AppSettings["IceNet.AppsVaultBaseClientUrl"];
         // A null or empty app setting counts as absent and falls through to the platform client
         // URL.
         if (!string.IsNullOrEmpty(configuredUrl))
         {
            return configuredUrl;
         }
         //otherwise, use client base url +platform/appsvault
         //get the client base platform url
         string clientBaseUrl = RepositoryConfigBase<PlatformConfig>.Settings[base.Repository].GetBaseClientUrl(base.Repository, base.Repository.UpdateContext.UserName);
         //make sure it ends within a /
         if (!clientBaseUrl.EndsWith("/"))
         {
            clientBaseUrl += "/";
         }
         //append the apps vault endpoint, and return it
         return clientBaseUrl + "platform/appsvault";
      }

      /// <summary>
      /// Maps the interface type string reported by a URL builder to the enum. Matching ignores
      /// case, so "aws/s3" and "AWS/S3" both map to AmazonS3Vault.
      /// </summary>
      private VaultProtocolInterfaceType GetVaultInterfaceTypeEnum(string vaultInterfaceType)
      {
         if (string.Equals(vaultInterfaceType, "IceVault", StringComparison.OrdinalIgnoreCase))
         {
            return VaultProtocolInterfaceType.IceVault;
         }
         else if (string.Equals(vaultInterfaceType, "AWS/S3", StringComparison.OrdinalIgnoreCase))
         {
            return VaultProtocolInterfaceType.AmazonS3Vault;
         }
         else if (string.Equals(vaultInterfaceType, "Azure/Blob", StringComparison.OrdinalIgnoreCase))
         {
            return VaultProtocolInterfaceType.AzureBlobVault;
         }
         // Any other string, including null, throws. VaultProtocolVaultGetInfo then fails for a
         // URL builder whose type is not one of the three listed.
         throw new ArgumentException("Invalid vault type.", "vaultInterfaceType");
      }

      /// <summary>Get interface information about a vault.</summary>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="vaultName">The Vault Name.</param>
      /// <returns>The Vault information.</returns>
      [ServiceMethod]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Get detailed interface information about a vault.")]
      [return: ServiceParameter("VaultInfo")]
      [return: Description("The Vault information.")]
      public VaultProtocolVaultInfo VaultProtocolVaultGetInfo([ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")] VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("VaultName"), Description("The Vault Name.")] string vaultName)
      {
         // This method takes the vault name directly, so it uses the repository chosen from the
         // options and does not go through a FileContent.
         IVault vaultDb = GetRepository(options).GetVaultByName(vaultName);
         IVaultProtocol protocol = vaultDb.GetProtocol();
         VaultProtocolVaultInfo vaultInfo = new VaultProtocolVaultInfo();
         vaultInfo.Id = vaultDb.Id;
         vaultInfo.Name = vaultDb.Name;
         // A protocol that does not implement IVaultUrlBuilder is served through the application
         // server. This is why it is reported as AppServerVault and not mapped from a type string.
         IVaultUrlBuilder vaultUrlBuilder = protocol as IVaultUrlBuilder;
         if (vaultUrlBuilder != null)
         {
            vaultInfo.InterfaceType = GetVaultInterfaceTypeEnum(vaultUrlBuilder.VaultInterfaceType);
         }
         else
         {
            vaultInfo.InterfaceType = VaultProtocolInterfaceType.AppServerVault;
         }
         // The part size limits are copied from the protocol so that clients can size their
         // multipart uploads.
         vaultInfo.PartSizeMin = protocol.PartSizeMin;
         vaultInfo.PartSizeMax = protocol.PartSizeMax;
         return vaultInfo;
      }

      /// <summary>Creates a FileContent on the vault storage and uploads binary content.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-create" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <param name="aContent">The binary file content.</param>
      [ServiceMethod]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Creates a FileContent on the vault storage and uploads binary content.")]
      public void VaultProtocolFileContentCreate([ServiceRequired(), ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-create\" and the FileContent UUID as subject parameter")] string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")] VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")] string uuid, [ServiceRequired, ServiceParameter("Content"), Description("The binary file content.")] byte[] aContent)
      {
         // The token is checked before any vault or content lookup. A token for another subject or
         // another UUID stops the call before storage is touched.
         CheckAuthorizationToken(token, "filecontent-create", uuid);
         IVaultProtocol protocol = GetProtocol(options, uuid);
         protocol.CreateFileContent(uuid, aContent);
      }

      /// <summary>Starts the creation of a FileContent on the vault storage.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-create" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      [ServiceMethod]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Starts the creation of a FileContent on the vault storage.")]
      [return: ServiceParameter("CorrelationId")]
      [return: Description("The upload correlation ID to be provided to the VaultProtocolFileContentCreatePart... methods.")]
      public string VaultProtocolFileContentCreatePartStart([ServiceRequired(), ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-create\" and the FileContent UUID as subject parameter")] string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")] VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")] string uuid)
      {
         // The returned correlation ID must be passed to the Continue, Complete and Cancel calls
         // for the same UUID.
         CheckAuthorizationToken(token, "filecontent-create", uuid);
         IVaultProtocol protocol = GetProtocol(options, uuid);
         return protocol.CreateFileContentPartStart(uuid);
      }

      /// <summary>Continues the creation of a FileContent on the vault storage by uploading a part of the binary content.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-create" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <param name="correlationId">The upload correlation ID returned by the VaultProtocolFileContentCreatePartStart method.</param>
      /// <param name="sequenceNumber">The sequence number of this part. The count starts with 0.</param>
      /// <param name="offset">The total size of the previously uploaded content. This can be used to check the upload consistency. To disable the check, set this parameter to -1.</param>
      /// <param name="aContent">The binary file content.</param>
      [ServiceMethod]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Continues the creation of a FileContent on the vault storage by uploading a part of the binary content.")]
      public void VaultProtocolFileContentCreatePartContinue([ServiceRequired(), ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-create\" and the FileContent UUID as subject parameter")] string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")] VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")] string uuid, [ServiceRequired, ServiceParameter("CorrelationId"), Description("The upload correlation ID returned by the VaultProtocolFileContentCreatePartStart method.")] string correlationId, [ServiceRequired, ServiceParameter("SequenceNumber"), Description("The sequence number of this part. The count starts with 0.")] int sequenceNumber, [ServiceRequired, ServiceParameter("Offset"), Description("The total size of the previously uploaded content. This can be used to check the upload consistency. To disable the check, set this parameter to -1.")] long offset, [ServiceRequired, ServiceParameter("Content"), Description("The binary file content.")] byte[] aContent)
      {
         // Parts are numbered from 0. An offset of -1 turns off the consistency check against the
         // bytes already uploaded.
         CheckAuthorizationToken(token, "filecontent-create", uuid);
         IVaultProtocol protocol = GetProtocol(options, uuid);
         protocol.CreateFileContentPartContinue(uuid, correlationId, sequenceNumber, offset, aContent);
      }

      /// <summary>Completes the creation of a FileContent on the vault storage.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-create" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <param name="correlationId">The upload correlation ID to be provided to the VaultProtocolFileContentCreatePart... methods.</param>
      /// <param name="sequenceCount">The number of parts uploaded.</param>
      [ServiceMethod]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Completes the creation of a FileContent on the vault storage.")]
      public void VaultProtocolFileContentCreatePartComplete([ServiceRequired(), ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-create\" and the FileContent UUID as subject parameter")] string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")] VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")] string uuid, [ServiceRequired, ServiceParameter("CorrelationId"), Description("The upload correlation ID to be provided to the VaultProtocolFileContentCreatePart... methods.")] string correlationId, [ServiceRequired, ServiceParameter("SequenceCount"), Description("The number of parts uploaded.")] int sequenceCount)
      {
         // Uploading needs the "filecontent-create" subject, the same as for the other create-part
         // calls.
         CheckAuthorizationToken(token, "filecontent-create", uuid);
         IVaultProtocol protocol = GetProtocol(options, uuid);
         // Completion always passes -1 as the last argument, whatever the client uploaded.
         protocol.CreateFileContentPartComplete(uuid, correlationId, sequenceCount, -1);
      }

      /// <summary>Cancels the creation of a FileContent on the vault storage.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-create" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <param name="correlationId">The upload correlation ID to be provided to the VaultProtocolFileContentCreatePart... methods.</param>
      /// <param name="sequenceCount">The number of parts uploaded.</param>
      [ServiceMethod]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Cancels the creation of a FileContent on the vault storage.")]
      public void VaultProtocolFileContentCreatePartCancel([ServiceRequired(), ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-create\" and the FileContent UUID as subject parameter")] string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")] VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")] string uuid, [ServiceRequired, ServiceParameter("CorrelationId"), Description("The upload correlation ID to be provided to the VaultProtocolFileContentCreatePart... methods.")] string correlationId, [ServiceRequired, ServiceParameter("SequenceCount"), Description("The number of parts uploaded.")] int sequenceCount)
      {
         // Cancelling also needs the "filecontent-create" subject, so any holder of an upload
         // token for this UUID can cancel the upload.
         CheckAuthorizationToken(token, "filecontent-create", uuid);
         IVaultProtocol protocol = GetProtocol(options, uuid);
         protocol.CreateFileContentPartCancel(uuid, correlationId, sequenceCount);
      }

      /// <summary>Retrieves the binary content of a FileContent.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-read" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <returns>The binary content.</returns>
      [ServiceMethod]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Retrieves the binary content of a FileContent.")]
      [return: ServiceParameter("Content")]
      [return: Description("The binary content.")]
      public Byte[] VaultProtocolFileContentRead([ServiceRequired(), ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-read\" and the FileContent UUID as subject parameter")] string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")] VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")] string uuid)
      {
         // Reading needs the "filecontent-read" subject. A create or delete token for the same
         // UUID is not accepted.
         CheckAuthorizationToken(token, "filecontent-read", uuid);
         IVaultProtocol protocol = GetProtocol(options, uuid);
         byte[] fileContent;
         // The content is returned through the out parameter and not as a return value.
         protocol.RetrieveFileContent(uuid, out fileContent);
         return fileContent;
      }

      /// <summary>Retrieves a part of the the binary content of a FileContent.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-read" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <param name="offset">The offset.</param>
      /// <param name="size">The size.</param>
      /// <returns>The binary content.</returns>
      [ServiceMethod]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Retrieves a part of the the binary content of a FileContent.")]
      [return: ServiceParameter("Content")]
      [return: Description("The binary content.")]
      public Byte[] VaultProtocolFileContentReadPart([ServiceRequired(), ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-read\" and the FileContent UUID as subject parameter")] string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")] VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")] string uuid, [ServiceRequired, ServiceParameter("Offset"), Description("The offset.")] Int64 offset, [ServiceParameter("Size"), Description("The size.")] Int32 size)
      {
         CheckAuthorizationToken(token, "filecontent-read", uuid);
         IVaultProtocol protocol = GetProtocol(options, uuid);
         byte[] fileContentPart;
         // Offset and size are handed to the protocol unchanged. Size is optional, so a caller
         // that omits it passes 0.
         protocol.RetrieveFileContentPart(uuid, offset, size, out fileContentPart);
         return fileContentPart;
      }

      /// <summary>Retrieves the size of a FileContent.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-read" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <returns>The content size.</returns>
      [ServiceMethod]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Retrieves the size of a FileContent.")]
      [return: ServiceParameter("Size")]
      [return: Description("The content size.")]
      public Int64 VaultProtocolFileContentGetSize([ServiceRequired(), ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-read\" and the FileContent UUID as subject parameter")] string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")] VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")] string uuid)
      {
         // Getting the size uses the read subject, so a read token also allows size queries.
         CheckAuthorizationToken(token, "filecontent-read", uuid);
         IVaultProtocol protocol = GetProtocol(options, uuid);
         return protocol.GetFileContentSize(uuid);
      }

      /// <summary>Deletes a FileContent from the vault storage.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-delete" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      [ServiceMethod]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Deletes a FileContent from the vault storage.")]
      [return: ServiceParameter("Size")]
      [return: Description("The content size.")]
      public void VaultProtocolFileContentDelete([ServiceRequired(), ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-delete\" and the FileContent UUID as subject parameter")] string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")] VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")] string uuid)
      {
         // Deleting needs its own "filecontent-delete" subject. A read or create token for the
         // same UUID is rejected.
         CheckAuthorizationToken(token, "filecontent-delete", uuid);
         IVaultProtocol protocol = GetProtocol(options, uuid);
         protocol.DeleteFileContent(uuid);
      }

      /// <summary>Creates a pre-signed URL to upload a FileContent on the vault storage.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-create" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <returns>The pre-signed URL.</returns>
      [ServiceMethod()]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Creates a pre-signed URL to upload a FileContent on the vault storage.")]
      public string VaultProtocolBuildUploadUrl([ServiceRequired, ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-create\" and the FileContent UUID as subject parameter")]string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")]VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")]string uuid)
      {
         // Every Build...Url method checks the token for the matching operation first. Holding the
         // token is what allows the caller to get a link for that operation.
         CheckAuthorizationToken(token, "filecontent-create", uuid);
         IVault vault = GetVault(options, uuid);

         IVaultUrlBuilder vaultUrlBuilder = vault.GetProtocol() as IVaultUrlBuilder;
         string url = null;
         // Vaults whose protocol can build URLs get links from the protocol itself. All other
         // vaults get links to the application server endpoint under the base URL from
         // GetApplicationBaseUrl.
         if (vaultUrlBuilder != null)
         {
            // Signed links expire 60 minutes after they are built, measured in UTC, so a client
            // must start using the link within that time.
            url = vaultUrlBuilder.BuildUploadUrl(true, uuid, DateTime.UtcNow.AddMinutes(60));
         }
         else
         {
            string appServerBaseUrl = GetApplicationBaseUrl(options);
            // App-server links are built from the vault name and the UUID, together with the
            // repository.
            url = AppServerVaultUrlBuilder.CreateUploadUrl(base.Repository, appServerBaseUrl, vault.Name, uuid);
         }
         return url;
      }

      /// <summary>Creates a pre-signed URL to append to a FileContent on the vault storage. This method is available for IceVault interface type.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-create" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <param name="offset">The total size of the previously uploaded content. This can be used to check the upload consistency. To disable the check, set this parameter to -1.</param>
      /// <returns>The pre-signed URL.</returns>
      [ServiceMethod()]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Creates a pre-signed URL to append to a FileContent on the vault storage. This method is available for IceVault interface type.")]
      public string VaultProtocolBuildAppendUrl([ServiceRequired, ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-create\" and the FileContent UUID as subject parameter")]string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")]VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")]string uuid, [ServiceRequired, ServiceParameter("Offset"), Description("The total size of the previously uploaded content. This can be used to check the upload consistency. To disable the check, set this parameter to -1.")]Int64 offset)
      {
         CheckAuthorizationToken(token, "filecontent-create", uuid);
         IVault vault = GetVault(options, uuid);

         IVaultUrlBuilder vaultUrlBuilder = vault.GetProtocol() as IVaultUrlBuilder;
         string url = null;
         if (vaultUrlBuilder != null)
         {
            // The URL builder is not given the offset. For IceVault it is added afterwards as a
            // query parameter.
            url = vaultUrlBuilder.BuildAppendUrl(true, uuid, DateTime.UtcNow.AddMinutes(60));
            // This is an exact, case-sensitive comparison, unlike the case-insensitive matching in
            // GetVaultInterfaceTypeEnum. The offset is added only when it is greater than 0, so 0
            // and -1 leave the URL without an offset parameter.
            if (vaultUrlBuilder.VaultInterfaceType == "IceVault" && offset > 0)
            {
               // The parameter is joined with '&', which expects the built URL to already carry a
               // query string. Invariant culture keeps the number as plain digits; for example,
               // 1048576 is written as "1048576" with no group separators.
               url += "&offset=" + offset.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
         }
         else
         {
            string appServerBaseUrl = GetApplicationBaseUrl(options);
            // The app-server append link is always built with -1, so the caller's offset is not
            // carried into it.
            url = AppServerVaultUrlBuilder.CreateAppendUrl(base.Repository, appServerBaseUrl, vault.Name, uuid, -1);
         }
         return url;
      }

      /// <summary>Creates a pre-signed URL to upload a part of a FileContent on the vault storage.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-create" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <param name="correlationId">The upload correlation ID to be provided to the VaultProtocolFileContentCreatePart... methods.</param>
      /// <param name="sequenceNumber">The sequence number of this part. The count starts with 0.</param>
      /// <param name="offset">The total size of the previously uploaded content. This can be used to verify the upload consistency. To disable the check, set this parameter to -1.</param>
      /// <returns>The pre-signed URL.</returns>
      [ServiceMethod()]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Creates a pre-signed URL to upload a part of a FileContent on the vault storage.")]
      public string VaultProtocolBuildMultipartUploadUrl([ServiceRequired, ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-create\" and the FileContent UUID as subject parameter")]string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")]VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")]string uuid, [ServiceRequired, ServiceParameter("CorrelationId"), Description("The upload correlation ID to be provided to the VaultProtocolFileContentCreatePart... methods.")]string correlationId, [ServiceRequired, ServiceParameter("SequenceNumber"), Description("The sequence number of this part. The count starts with 0.")]int sequenceNumber, [ServiceRequired, ServiceParameter("Offset"), Description("The total size of the previously uploaded content. This can be used to verify the upload consistency. To disable the check, set this parameter to -1.")]Int64 offset)
      {
         CheckAuthorizationToken(token, "filecontent-create", uuid);
         IVault vault = GetVault(options, uuid);

         IVaultUrlBuilder vaultUrlBuilder = vault.GetProtocol() as IVaultUrlBuilder;
         string url = null;
         if (vaultUrlBuilder != null)
         {
            // The correlation ID and sequence number go into the signed link. The link therefore
            // targets one part of one upload, and each part needs its own link.
            url = vaultUrlBuilder.BuildMultipartUploadUrl(true, uuid, correlationId, sequenceNumber, DateTime.UtcNow.AddMinutes(60));
            // The same IceVault rule as for append links applies: the offset is added only when it
            // is positive, and the type name must match exactly.
            if (vaultUrlBuilder.VaultInterfaceType == "IceVault" && offset > 0)
            {
               url += "&offset=" + offset.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
         }
         else
         {
            string appServerBaseUrl = GetApplicationBaseUrl(options);
            // The app-server part link receives the offset but not the correlation ID or the
            // sequence number.
            url = AppServerVaultUrlBuilder.CreateMultipartUploadContinueUrl(base.Repository, appServerBaseUrl, vault.Name, uuid, offset);
         }
         return url;
      }

      /// <summary>Creates a pre-signed URL to delete a FileContent on the vault storage.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-delete" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <returns>The pre-signed URL.</returns>
      [ServiceMethod()]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Creates a pre-signed URL to delete a FileContent on the vault storage.")]
      public string VaultProtocolBuildDeleteUrl([ServiceRequired, ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-delete\" and the FileContent UUID as subject parameter")]string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")]VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")]string uuid)
      {
         CheckAuthorizationToken(token, "filecontent-delete", uuid);
         IVault vault = GetVault(options, uuid);

         IVaultUrlBuilder vaultUrlBuilder = vault.GetProtocol() as IVaultUrlBuilder;
         string url = null;
         if (vaultUrlBuilder != null)
         {
            // The delete link needs the delete subject, matching VaultProtocolFileContentDelete.
            url = vaultUrlBuilder.BuildDeleteUrl(true, uuid, DateTime.UtcNow.AddMinutes(60));
         }
         else
         {
            string appServerBaseUrl = GetApplicationBaseUrl(options);
            url = AppServerVaultUrlBuilder.CreateDeleteUrl(base.Repository, appServerBaseUrl, vault.Name, uuid);
         }
         return url;
      }

      /// <summary>Creates a pre-signed URL to download a FileContent from the vault storage.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-read" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <param name="fileName">Optional file name..</param>
      /// <param name="mimeType">Optional MIME type.</param>
      /// <param name="contentDisposition">Optional content disposition.</param>
      /// <returns>The pre-signed URL.</returns>
      [ServiceMethod()]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Creates a pre-signed URL to download a FileContent from the vault storage.")]
      public string VaultProtocolBuildDownloadUrl([ServiceRequired, ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-read\" and the FileContent UUID as subject parameter")]string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")]VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")]string uuid, [ServiceParameter("FileName"), Description("Optional file name..")]string fileName, [ServiceParameter("MimeType"), Description("Optional MIME type.")]string mimeType, [ServiceRequired, ServiceParameter("ContentDisposition"), Description("Optional content disposition.")]string contentDisposition)
      {
         CheckAuthorizationToken(token, "filecontent-read", uuid);
         IVault vault = GetVault(options, uuid);

         IVaultUrlBuilder vaultUrlBuilder = vault.GetProtocol() as IVaultUrlBuilder;
         string url = null;
         if (vaultUrlBuilder != null)
         {
            // File name, MIME type and content disposition are passed through as given and may be
            // null or empty.
            url = vaultUrlBuilder.BuildDownloadUrl(true, uuid, DateTime.UtcNow.AddMinutes(60), fileName, mimeType, contentDisposition);
         }
         else
         {
            string appServerBaseUrl = GetApplicationBaseUrl(options);
            // The same optional values are passed to the app-server download link.
            url = AppServerVaultUrlBuilder.CreateDownloadUrl(base.Repository, appServerBaseUrl, vault.Name, uuid, fileName, mimeType, contentDisposition);
         }
         return url;
      }

      /// <summary>Creates a pre-signed URL to download a part of a FileContent from the vault storage. This method is available for IceVault and AppServerVault interface type only. For AmazonS3Vault and AzureBlobVault use the regular download URL with a range HTTP header.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-read" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <param name="offset">The offset.</param>
      /// <param name="size">The size.</param>
      /// <returns>The pre-signed URL.</returns>
      [ServiceMethod()]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Creates a pre-signed URL to download a part of a FileContent from the vault storage. This method is available for IceVault and AppServerVault interface type only. For AmazonS3Vault and AzureBlobVault use the regular download URL with a range HTTP header.")]
      public string VaultProtocolBuildDownloadPartUrl([ServiceRequired, ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-read\" and the FileContent UUID as subject parameter")]string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")]VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")]string uuid, [ServiceRequired, ServiceParameter("Offset"), Description("The offset.")]Int64 offset, [ServiceParameter("Size"), Description("The size.")]Int32 size)
      {
         CheckAuthorizationToken(token, "filecontent-read", uuid);
         IVault vault = GetVault(options, uuid);

         IVaultUrlBuilder vaultUrlBuilder = vault.GetProtocol() as IVaultUrlBuilder;
         string url = null;
         if (vaultUrlBuilder != null)
         {
            // This overload of BuildDownloadUrl carries offset and size, so the link covers only
            // that range.
            url = vaultUrlBuilder.BuildDownloadUrl(true, uuid, offset, size, DateTime.UtcNow.AddMinutes(60));
         }
         else
         {
            string appServerBaseUrl = GetApplicationBaseUrl(options);
            // App-server part links carry the offset and size in the same way.
            url = AppServerVaultUrlBuilder.CreateDownloadPartUrl(base.Repository, appServerBaseUrl, vault.Name, uuid, offset, size);
         }
         return url;
      }

      /// <summary>Creates a pre-signed URL to get the size of a FileContent from the vault storage.</summary>
      /// <param name="token">Authorization token provided by CreateAuthorizationToken method. Need to provide subject "filecontent-read" and the FileContent UUID as subject parameter</param>
      /// <param name="options">The optional Vault Protocol Service options.</param>
      /// <param name="uuid">UUID of the FileContent.</param>
      /// <returns>The pre-signed URL.</returns>
      [ServiceMethod()]
      [ServiceCategory("IceNet.VaultProtocol")]
      [Description("Creates a pre-signed URL to get the size of a FileContent from the vault storage.")]
      public string VaultProtocolBuildGetSizeUrl([ServiceRequired, ServiceParameter("AuthToken"), Description("Authorization token provided by CreateAuthorizationToken method. Need to provide subject \"filecontent-read\" and the FileContent UUID as subject parameter")]string token, [ServiceParameter("Options"), Description("The optional Vault Protocol Service options.")]VaultProtocolServiceOptionsInfo options, [ServiceRequired, ServiceParameter("FileContentUUID"), Description("UUID of the FileContent.")]string uuid)
      {
         CheckAuthorizationToken(token, "filecontent-read", uuid);
         IVault vault = GetVault(options, uuid);

         IVaultUrlBuilder vaultUrlBuilder = vault.GetProtocol() as IVaultUrlBuilder;
         string url = null;
         if (vaultUrlBuilder != null)
         {
            // The size link needs only the read subject, the same as
            // VaultProtocolFileContentGetSize.
            url = vaultUrlBuilder.BuildGetSizeUrl(true, uuid, DateTime.UtcNow.AddMinutes(60));
         }
         else
         {
            string appServerBaseUrl = GetApplicationBaseUrl(options);
            url = AppServerVaultUrlBuilder.CreateGetSizeUrl(base.Repository, appServerBaseUrl, vault.Name, uuid);
         }
         return url;
      }
   }

}
