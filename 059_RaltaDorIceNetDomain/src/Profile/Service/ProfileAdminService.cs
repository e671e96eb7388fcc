using System.ComponentModel;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Platform.Service;

namespace RaltaDor.IceNet.Domain.Profile.Service
{
	/// <summary>
	/// Implementation for the IProfileAdminService.
	/// 
	/// The <see cref="ProfileAdminService"/> class holds all service methods that support
	/// the profile administration service interface.
	/// </summary>
	public class ProfileAdminService : IceNetService, IProfileAdminService
	{
	#region Members

		/// <summary>
		/// Shares the logger name used by PlatformAdminService.
		/// </summary>
		protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.pf.sv");

	#endregion
	#region Service methods

		/// <summary>
		/// Creates a profile.
		///
		/// This method includes a check for the system right "System.Management"
		/// with a minimum level of 30.
		/// </summary>
		/// <param name="pProfileCreateInfo">ProfileCreateInfo.</param>
		/// <returns>The profile.</returns>
		[ServiceMethod]
		[ServiceCategory("IceNet.Administration")]
		[ServiceCategory("IceNet.ProfileAdmin")]
		[Description("Creates a profile.")]
		[return: ServiceParameter("Profile"), ServiceRequired]
		[return: Description("The profile.")]
		public ProfileAdminProfileInfo ProfileAdminProfileCreate([ServiceParameter("ProfileCreateInfo"), ServiceRequired]
			[Description("ProfileCreateInfo.")] ProfileAdminProfileCreateInfo pProfileCreateInfo)
		{
			// Check method parameters.
			ExceptionUtils.CheckParamNotNull("ProfileCreateInfo", pProfileCreateInfo);

			// The true flag also rejects an empty name, while Description only has to be non-null.
			ExceptionUtils.CheckParamNotNull("ProfileCreateInfo.Name",
				pProfileCreateInfo.Name, true);
			// With false, an empty description is accepted.
			ExceptionUtils.CheckParamNotNull("ProfileCreateInfo.Description",
				pProfileCreateInfo.Description, false);

			// Check caller's System.Management rights. Level 30 is at least required.
			CheckAuthorization("System.Management", AuthorizationLevel.Write);

			// Begin a new transaction for the database repository.
			IProfile pProfile = null;
			// The profile is captured from the lambda; if the transaction throws, the exception
			// leaves this method before the result is read.
			Repository.ExecuteTransaction(() =>
			{
				// Create profile.
				pProfile = Repository.CreateProfile(
					pProfileCreateInfo.Name,
					pProfileCreateInfo.Description);
			});

			// Built after the transaction, so the returned values are the ones stored.
			return new ProfileAdminProfileInfo()
			{
				Id = pProfile.Id,
				Name = pProfile.Name,
				Description = pProfile.Description,
			};
		}

		/// <summary>
		/// Updates a profile.
		///
		/// This method includes a check for the system right "System.Management"
		/// with a minimum level of 30.
		/// </summary>
		/// <param name="pProfileUpdateInfo">ProfileUpdateInfo.</param>
		/// <returns>The profile.</returns>
		[ServiceMethod]
		[ServiceCategory("IceNet.Administration")]
		[ServiceCategory("IceNet.ProfileAdmin")]
		[Description("Updates a profile.")]
		[return: ServiceParameter("Profile"), ServiceRequired]
		[return: Description("The profile.")]
		public ProfileAdminProfileInfo ProfileAdminProfileUpdate([ServiceParameter("ProfileUpdateInfo"), ServiceRequired]
			[Description("ProfileUpdateInfo.")] ProfileAdminProfileInfo pProfileUpdateInfo)
		{
			// Check method parameters.
			ExceptionUtils.CheckParamNotNull("ProfileUpdateInfo", pProfileUpdateInfo);

			// Id and Name must be non-empty; Description only non-null.
			ExceptionUtils.CheckParamNotNull("ProfileUpdateInfo.Id",
				pProfileUpdateInfo.Id, true);
			// No uniqueness check on the name is made here.
			ExceptionUtils.CheckParamNotNull("ProfileUpdateInfo.Name",
				pProfileUpdateInfo.Name, true);
			// An empty description is accepted and overwrites the old one.
			ExceptionUtils.CheckParamNotNull("ProfileUpdateInfo.Description",
				pProfileUpdateInfo.Description, false);

			// Check caller's System.Management rights. Level 30 is at least required.
			CheckAuthorization("System.Management", AuthorizationLevel.Write);

			// Begin a new transaction for the database repository.
			IProfile pProfile = Repository.GetProfileById(pProfileUpdateInfo.Id);

			// The profile is loaded outside the transaction; only the two assignments run inside
			// it.
			Repository.ExecuteTransaction(() =>
			{
				// Update profile name and description.
				pProfile.Name = pProfileUpdateInfo.Name;
				// Both fields are always overwritten; there is no partial update.
				pProfile.Description = pProfileUpdateInfo.Description;
			});

			// Returns the profile's values after the transaction completes.
			return new ProfileAdminProfileInfo()
			{
				Id = pProfile.Id,
				Name = pProfile.Name,
				Description = pProfile.Description,
			};
		}

		/// <summary>
		/// Deletes a profile.
		///
		/// This method includes a check for the system right "System.Management"
		/// with a minimum level of 30.
		/// </summary>
		/// <param name="id">Profile ID.</param>
		[ServiceMethod]
		[ServiceCategory("IceNet.Administration")]
		[ServiceCategory("IceNet.ProfileAdmin")]
		[Description("Deletes a profile.")]
		[return: ServiceParameter("Profile")]
		[return: Description("The profile.")]
		public void ProfileAdminProfileDelete([ServiceParameter("ID"), ServiceRequired]
			[Description("Profile ID.")] string id)
		{
			// Check method parameters.
			ExceptionUtils.CheckParamNotNull("ID", id, true);

			// Check the caller's System.Management rights. Level 30 is at least required.
			CheckAuthorization("System.Management", AuthorizationLevel.Write);

			// Loaded before the transaction; only Destroy runs inside it.
			IProfile pProfile = Repository.GetProfileById(id);

			// Begin a new transaction for the database repository.
			Repository.ExecuteTransaction(() =>
			{
				// Delete the profile.
				pProfile.Destroy();
			});
		}

		/// <summary>
		/// Retrieves a profile by ID.
		///
		/// This method includes a check for the system right "System.Management"
		/// with a minimum level of 10.
		/// </summary>
		/// <param name="id">Profile ID.</param>
		/// <returns>The profile.</returns>
		[ServiceMethod]
		[ServiceCategory("IceNet.Administration")]
		[ServiceCategory("IceNet.ProfileAdmin")]
		[Description("Retrieves a profile by ID.")]
		[return: ServiceParameter("Profile"), ServiceRequired]
		[return: Description("The profile.")]
		public ProfileAdminProfileInfo ProfileAdminProfileGet([ServiceParameter("ID"), ServiceRequired]
			[Description("Profile ID.")] string id)
		{
			// Check method parameters.
			ExceptionUtils.CheckParamNotNull("ID", id, true);

			// Check the caller's System.Management rights. Level 10 is at least required.
			CheckAuthorization("System.Management", AuthorizationLevel.Read);

			// Reading needs only level 10, lower than the 30 needed for changes.
			IProfile pProfile = Repository.GetProfileById(id);

			// The same three fields as in the other mappings.
			return new ProfileAdminProfileInfo()
			{
				Id = pProfile.Id,
				Name = pProfile.Name,
				Description = pProfile.Description,
			};
		}

		/// <summary>
		/// Retrieves a profile by name.
		///
		/// This method includes a check for the system right "System.Management"
		/// with a minimum level of 10.
		/// </summary>
		/// <param name="name">Profile Name.</param>
		/// <returns>The profile.</returns>
		[ServiceMethod]
		[ServiceCategory("IceNet.Administration")]
		[ServiceCategory("IceNet.ProfileAdmin")]
		[Description("Retrieves a profile by name.")]
		[return: ServiceParameter("Profile"), ServiceRequired]
		[return: Description("The profile.")]
		public ProfileAdminProfileInfo ProfileAdminProfileGetByName([ServiceParameter("Name"), ServiceRequired]
			[Description("Profile Name.")] string name)
		{
			// Check method parameters.
			ExceptionUtils.CheckParamNotNull("Name", name, true);

			// Check the caller's System.Management rights. Level 10 is at least required.
			CheckAuthorization("System.Management", AuthorizationLevel.Read);

			// Lookup by exact name, at the same level 10 as reading by ID.
			IProfile pProfile = Repository.GetProfileByName(name);

			return new ProfileAdminProfileInfo()
			{
				Id = pProfile.Id,
				Name = pProfile.Name,
				Description = pProfile.Description,
			};
		}

		/// <summary>
		/// Retrieves all profiles.
		///
		/// This method includes a check for the system right "System.Management"
		/// with a minimum level of 10.
		/// </summary>
		/// <returns>The profiles.</returns>
		[ServiceMethod]
		[ServiceCategory("IceNet.Administration")]
		[ServiceCategory("IceNet.ProfileAdmin")]
		[Description("Retrieves all profiles.")]
		[return: ServiceParameter("Profiles"), ServiceRequired]
		[return: Description("The profiles.")]
		public ProfileAdminProfileInfo[] ProfileAdminProfileGetList()
		{
			// Check the caller's System.Management rights. Level 10 is at least required.
			CheckAuthorization("System.Management", AuthorizationLevel.Read);

			// Each profile is mapped to its Id, Name and Description, in the order the repository
			// returns them; with none, this is an empty array, not null.
			return Repository.GetProfiles()
				.Select(pItem => new ProfileAdminProfileInfo()
				{
					Id = pItem.Id,
					Name = pItem.Name,
					Description = pItem.Description,
				})
				.ToArray();
		}

	#endregion
	}
}
