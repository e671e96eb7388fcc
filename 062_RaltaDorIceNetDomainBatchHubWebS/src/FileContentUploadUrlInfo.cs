using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	/// File content upload url structure. 
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class FileContentUploadUrlInfo
	{
		/// <summary>
		/// 	VaultName
		/// </summary>
		public string VaultName;
		/// <summary>
		/// 	VaultInterfaceType
		/// </summary>
		public string VaultInterfaceType;
		/// <summary>
		/// 	ContentUuid
		/// </summary>
		public string ContentUuid;
		/// <summary>
		/// 	UploadUrls
		/// </summary>
		public System.String[] UploadUrls;
		/// <summary>
		/// 	PartSizeMin
		/// </summary>
		public long PartSizeMin;
		/// <summary>
		/// 	PartSizeMax
		/// </summary>
		public long PartSizeMax;
		}        
}
