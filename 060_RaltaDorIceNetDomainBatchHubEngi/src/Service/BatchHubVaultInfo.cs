/*
 * Carries a BatchHub vault's name, display name, description, type and availability, plus its HTTP
 * support and largest allowed POST size.
 */
using System.ComponentModel;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
	[Description("Represents a BatchHub vault.")]
	public class BatchHubVaultInfo
	{
		[Description("The vault name.")]
		[ServiceRequired]
		public string Name;
		[Description("The vault display name.")]
		[ServiceRequired]
		public string DisplayName;
		/// <summary>
		/// Only Description sets AllowEmptyStrings on its ServiceRequired marker, so an empty
		/// description is allowed where the other strings are plainly required.
		/// </summary>
		[Description("The vault description.")]
		[ServiceRequired(AllowEmptyStrings = true)]
		public string Description;

		[Description("The vault type.")]
		[ServiceRequired]
		public VaultType VaultType;
		[Description("Indicates whether the vault is available, i.e. properly configured.")]
		[ServiceRequired]
		public bool IsAvailable;
		[Description("Indicates whether the vault supports the IceVault/CryptoVault HTTP/S interface.")]
		[ServiceRequired]
		public bool IsHttpSupported;
		[Description("The maximum HTTP/S POST request size for creating/appending content.")]
		[ServiceRequired]
		public long MaxRequestSize;
	}
}
