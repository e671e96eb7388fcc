/*
 * Nests the request and response shapes for the Vault calls of the studio service client, plus two
 * shared enums. A call pairs a Request class holding its inputs with a Response class holding its
 * payload and a ServiceResult. VaultSetParametersResponse and VaultUpdateResponse carry only the
 * ServiceResult. Property names here are lowercase, unlike the PascalCase data classes they
 * reference.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using RestSharp;
using Annotation = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient.AnnotationInfo;
using ObjType = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient.ObjTypeInfo;
using Attr = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient.AttrDefInfo;
using RelType = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient.RelTypeInfo;
using RelAttr = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient.RelAttrDefInfo;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
	public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
	{
		#region WIP Member Methods


		#region Vault

		public partial class VaultGetFileContentInventoryResponse
		{
		}

		/// <summary>
		/// Unlike VaultGetFileContentsRequest, which takes a whole FileContentFilterInfo, this
		/// request carries only a vault name, a UUID bound, an unreferenced-only flag and a result
		/// cap.
		/// </summary>
		public class VaultGetFileContentInventory2Request
		{
			public string vaultName { get; set; }
			public string fileContentUuidGreaterThan { get; set; }
			public bool unreferencedOnly { get; set; }
			public int maxResults { get; set; }
		}

		public class VaultGetFileContentInventory2Response
		{
			public List<FileContentInfo> fileContentInventory { get; set; }
			public ServiceResult serviceResult { get; set; }
		}


		public class VaultGetFileContentsRequest
		{
			public string vaultName { get; set; }
			public FileContentFilterInfo fileContentFilter { get; set; }
			public int maxResults { get; set; }
		}

		/// <summary>
		/// This response and VaultGetFileContentInventory2Response both name their list
		/// fileContentInventory.
		/// </summary>
		public class VaultGetFileContentsResponse
		{
			public List<FileContentInfo> fileContentInventory { get; set; }
			public ServiceResult serviceResult { get; set; }
		}


		public class VaultGetInfoRequest
		{
			public string id { get; set; }
		}

		public class VaultGetInfoResponse
		{
			public VaultInfo vaultInfo { get; set; }
			public ServiceResult serviceResult { get; set; }
		}


		/// <summary>
		/// Empty, because listing vaults takes no inputs, unlike the id-keyed info and parameter
		/// requests.
		/// </summary>
		public class VaultGetListRequest
		{
		}

		public class VaultGetListResponse
		{
			public List<VaultInfo> vaultList { get; set; }
			public ServiceResult serviceResult { get; set; }
		}


		public class VaultGetParametersRequest
		{
			public string id { get; set; }
		}

		public class VaultGetParametersResponse
		{
			public List<VaultParameter> vaultParameters { get; set; }
			public ServiceResult serviceResult { get; set; }
		}


		public class VaultGetProtocolInfoByNameRequest
		{
			public string name { get; set; }
		}

		public class VaultGetProtocolInfoByNameResponse
		{
			public VaultProtocolInfo vaultProtocolInfo { get; set; }
			public ServiceResult serviceResult { get; set; }
		}


		/// <summary>
		/// Carries the vault id with a parameter list of the same VaultParameter name/value type
		/// that VaultGetParametersResponse returns.
		/// </summary>
		public class VaultSetParametersRequest
		{
			public string id { get; set; }
			public List<VaultParameter> vaultParameters { get; set; }
		}

		public class VaultSetParametersResponse
		{
			public ServiceResult serviceResult { get; set; }
		}


		public class VaultUpdateRequest
		{
			public VaultInfo vaultInfo { get; set; }
		}

		public class VaultUpdateResponse
		{
			public ServiceResult serviceResult { get; set; }
		}


		#endregion



		#endregion






		#region Shared Member Methods

		/// <summary>
		/// Enum members take the values 0 and 1 in the order declared, so reordering them changes
		/// the numbers they map to.
		/// </summary>
		public enum FailedServiceResultType
		{
			Service,
			Technical
		}

		public enum MethodParametersType
		{
			Request,
			Response
		}

		#endregion

	}
}
