using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects{
	/// <summary>
	///  BatchHub configuration - Holds the configuration for the BatchHub Engine.
	/// </summary>
	public interface IBatchHubEngineConfigBase : IObject {
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.BatchHubEngineConfig.DefaultVault"/>
		/// </summary>
		string DefaultVault{
			// The default vault may hold an empty string, so an empty value does not by itself
			// mean the attribute is unassigned.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.BatchHubEngineConfig.DefaultVault"/>
		/// </summary>
		bool TryGetDefaultVault(out string value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.BatchHubEngineConfig.DefaultVault"/> is assigned a value.
		/// </summary>
		bool IsDefaultVaultAssigned{
			// Use this or the try-get method to tell an unassigned default vault apart from an
			// assigned empty one.
			get;
			set;
		}


		/// <summary>
		/// Sets the object's attribute values. Only assigned attributes are processed for updating.
		/// </summary>
		void SetAttributes(BatchHubEngineConfigAttributeSet pAttributes);

		/// <summary>
		/// Gets the object's attribute values.
		/// </summary>
		BatchHubEngineConfigAttributeSet GetAttributes();
	}
}
