using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
	/// <summary>
	/// Implementation for the IPlatformAdminService.
	/// 
	/// The <see cref="PlatformAdminService"/> class holds all service methods that support
	/// the platform administration service interface.
	/// </summary>
	public class PlatformAdminService : IceNetService, IPlatformAdminService
	{
		#region Members

		/// <summary>
		/// Both admin services log under the same "ic.dm.pf.sv" logger name, so their warnings
		/// cannot be told apart by logger alone.
		/// </summary>
		protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.pf.sv");

		#endregion

		#region Service methods

		/// <summary>
		/// Gets the platform configuration settings.
		/// 
		/// The caller must have the "System.All" right with minimum level 30.
		/// </summary>
		/// <returns>The platform configuration settings.</returns>
		[ServiceMethod]
		[ServiceCategory("IceNet.PlatformAdmin")]
		[Description("Gets the platform configuration settings.")]
		[return: ServiceParameter("Config"), ServiceRequired]
		[return: Description("The platform configuration settings.")]
		public PlatformAdminPlatformConfigInfo PlatformAdminPlatformConfigGetInfo()
		{
			// Check the caller's System.All rights. Level 30 is at least required.
			CheckAuthorization("System.All", AuthorizationLevel.Write);

			// Assigned on both branches below; a missing config object yields an empty info rather
			// than an error, so callers must cope with null fields.
			PlatformAdminPlatformConfigInfo pConfigInfo;

			// Get the configuration object.
			IObject pConfigObj;

			// Reading never creates the config object; only the update and reset methods do,
			// through GetOrCreateConfigObject.
			if (Repository.TryGetByKey("Config.IceNet.Platform", out pConfigObj))
			{
				// The stage is stored as the enum name string, matching the ToString() written by
				// PlatformAdminPlatformConfigUpdate.
				string systemStageStr = (string)pConfigObj.GetAttrValue("IceNet.Platform.PlatformConfig", "SystemStage");
				PlatformAdminSystemStage systemStage;
				try
				{
					// Any unparsable or missing stage string falls back to Development instead of
					// failing the whole read.
					systemStage = CollectionUtils.ParseEnum<PlatformAdminSystemStage>(systemStageStr, false);
				}
				catch (Exception)
				{
					// Development is the fallback, so a corrupted stage value reads back as the
					// least strict stage.
					systemStage = PlatformAdminSystemStage.Development;
				}

				// The direct casts assume stored types; a null ErrorDetails value would make the
				// bool unboxing throw.
				pConfigInfo = new PlatformAdminPlatformConfigInfo
				{
					SystemID = (string)pConfigObj.GetAttrValue("IceNet.Platform.PlatformConfig", "SystemID"),
					SystemStage = systemStage,
					BaseClientUrl = (string)pConfigObj.GetAttrValue("IceNet.Platform.PlatformConfig", "BaseClientUrl"),
					ErrorDetails = (bool)pConfigObj.GetAttrValue("IceNet.Platform.PlatformConfig", "ErrorDetails"),
					CommonKey = (string)pConfigObj.GetAttrValue("IceNet.Platform.PlatformConfig", "CommonKey"),
				};

				// Collect membership-specific base client URLs within the tabular attribute.
				List<PlatformAdminMembershipBaseClientUrlInfo> membershipBaseClientUrls =
					new List<PlatformAdminMembershipBaseClientUrlInfo>();

				// Assume the optional MembershipBaseClientUrls table (and maybe others).
				foreach (AttrValue[] aAttrValueRow in pConfigObj.GetTableAttrValues())
				{
					// FirstOrDefault returns null when a row lacks the column, and the trailing
					// .Value then throws rather than skipping the row.
					string membership = (string)aAttrValueRow.FirstOrDefault(aAttrValue => aAttrValue.AttrDef.Name == "Membership")
						.Value;
					string membershipBaseClientUrl = (string)aAttrValueRow.FirstOrDefault(aAttrValue =>
						aAttrValue.AttrDef.Name == "MemberBaseClientUrl").Value;

					// Rows with an empty membership or URL are dropped with a warning, so the read
					// can return fewer entries than are stored.
					if (!String.IsNullOrEmpty(membership) && !String.IsNullOrEmpty(membershipBaseClientUrl))
					{
						membershipBaseClientUrls.Add(new PlatformAdminMembershipBaseClientUrlInfo
						{
							Membership = membership,
							BaseClientUrl = membershipBaseClientUrl,
						});
					}
					else
					{
						// The warning carries no row data; the skipped values are not logged.
						s_pLog.Warn("PlatformConfig error: invalid Membership/MemberBaseClientUrl table attribute values.");
					}
				}

				// Set only when the object exists; in the else branch this stays null rather than
				// an empty array.
				pConfigInfo.MembershipBaseClientUrls = membershipBaseClientUrls.ToArray();
			}
			else
			{
				// Default instance: null strings, ErrorDetails false and SystemStage at the enum's
				// default value.
				pConfigInfo = new PlatformAdminPlatformConfigInfo();
			}

			// Nothing is cached; every call reads the repository again.
			return pConfigInfo;
		}

		/// <summary>
		/// Updates the platform configuration settings.
		/// 
		/// The caller must have the "System.All" right with minimum level 30.
		/// </summary>
		/// <param name="pConfigInfo">The platform configuration settings.</param>
		[ServiceMethod]
		[ServiceCategory("IceNet.PlatformAdmin")]
		[Description("Updates the platform configuration settings.")]
		public void PlatformAdminPlatformConfigUpdate([ServiceParameter("Config"), ServiceRequired]
			[Description("The platform configuration settings.")] PlatformAdminPlatformConfigInfo pConfigInfo)
		{
			// Check the method parameters.
			ExceptionUtils.CheckParamNotNull("Config", pConfigInfo);

			// Check the caller's System.All rights. Level 30 is at least required.
			CheckAuthorization("System.All", AuthorizationLevel.Write);

			// Begin a new transaction for the repository.
			Repository.ExecuteTransaction(() =>
			{
				// First, get or create the platform configuration instance.
				IObject pConfigObj = ConfigUtils.GetOrCreateConfigObject<IObject>(Repository,
					"Config.IceNet.Platform",
					Repository.GetObjTypeByName("IceNet.Platform.PlatformConfig"),
					"Config.IceNet.Platform", "");

				// Update the ordinary (simple) attributes.
				pConfigObj.SetAttrValue("IceNet.Platform.PlatformConfig", "SystemID", pConfigInfo.SystemID);
				// Written as the enum name so the parser in PlatformAdminPlatformConfigGetInfo can
				// read it back.
				pConfigObj.SetAttrValue("IceNet.Platform.PlatformConfig", "SystemStage", pConfigInfo.SystemStage.ToString());
				pConfigObj.SetAttrValue("IceNet.Platform.PlatformConfig", "BaseClientUrl", pConfigInfo.BaseClientUrl);
				pConfigObj.SetAttrValue("IceNet.Platform.PlatformConfig", "ErrorDetails", pConfigInfo.ErrorDetails);
				// The key is overwritten with whatever the caller sends, including null;
				// PlatformAdminPlatformConfigResetCommonKey generates one instead.
				pConfigObj.SetAttrValue("IceNet.Platform.PlatformConfig", "CommonKey", pConfigInfo.CommonKey);

				// Update the tabular attribute for member-specific base URLs.
				List<AttrValue[]> membershipBaseClientUrlRows = new List<AttrValue[]>();

				// A null array clears all membership rows, because the empty list is still written
				// below.
				if (pConfigInfo.MembershipBaseClientUrls != null)
				{
					// Entries are not checked for duplicates or empty values here; empty ones are
					// only filtered out on read.
					foreach(PlatformAdminMembershipBaseClientUrlInfo pMemberBaseClientUrlInfo in pConfigInfo.MembershipBaseClientUrls)
					{
						// A fresh template row per entry, so the rows do not share AttrValue
						// instances.
						AttrValue[] aAttrValueRow = pConfigObj.GetTableAttrTemplateRow();

						// FindIndex returns -1 when the template has no such column, making this
						// indexer throw.
						aAttrValueRow[Array.FindIndex(aAttrValueRow, aAttrValue => aAttrValue.AttrDef.Name == "Membership")].Value =
							pMemberBaseClientUrlInfo.Membership;
						// IsValueAssigned must be set as well, or the assigned value may not count
						// as given.
						aAttrValueRow[Array.FindIndex(aAttrValueRow, aAttrValue => aAttrValue.AttrDef.Name == "Membership")]
							.IsValueAssigned = true;
						aAttrValueRow[Array.FindIndex(aAttrValueRow, aAttrValue => aAttrValue.AttrDef.Name == "MemberBaseClientUrl")].Value
							= pMemberBaseClientUrlInfo.BaseClientUrl;
						aAttrValueRow[Array.FindIndex(aAttrValueRow, aAttrValue => aAttrValue.AttrDef.Name == "MemberBaseClientUrl")]
							.IsValueAssigned = true;

						// Rows keep the order of the input array.
						membershipBaseClientUrlRows.Add(aAttrValueRow);
					}
				}

				// Replaces the whole table with these rows; the update is a full overwrite, not a
				// merge.
				pConfigObj.SetTableAttrValues(membershipBaseClientUrlRows);

				// Finish (and commit) the configuration update.
				ConfigUtils.UpdatedConfig(Repository);
			});
		}

		/// <summary>
		/// Resets the common key in the platform configuration settings.
		/// 
		/// The caller must have the "System.All" right with minimum level 30.
		/// </summary>
		[ServiceMethod]
		[ServiceCategory("IceNet.PlatformAdmin")]
		[Description("Resets the common key in the platform configuration settings.")]
		public void PlatformAdminPlatformConfigResetCommonKey()
		{
			// Check the caller's System.All rights. Level 30 is at least required.
			CheckAuthorization("System.All", AuthorizationLevel.Write);

			// Begin a new transaction for the repository.
			Repository.ExecuteTransaction(() =>
			{
				// First, get or create the platform configuration instance.
				IObject pConfigObj = ConfigUtils.GetOrCreateConfigObject<IObject>(Repository,
					"Config.IceNet.Platform",
					Repository.GetObjTypeByName("IceNet.Platform.PlatformConfig"),
					"Config.IceNet.Platform", "");

				// Generate and update the common key HMAC key string.
				string commonKey = SecurityUtils.HmacCreateKeyString();
				// Only CommonKey changes; all other settings stay as they were.
				pConfigObj.SetAttrValue("IceNet.Platform.PlatformConfig", "CommonKey", commonKey);

				// Finish (and commit) the configuration update.
				ConfigUtils.UpdatedConfig(Repository);
			});
		}

		/// <summary>
		/// Gets the CommonCache configuration settings.
		/// 
		/// The caller must have the "System.All" right with minimum level 30.
		/// </summary>
		/// <returns>The CommonCache configuration settings.</returns>
		[ServiceMethod]
		[ServiceCategory("IceNet.PlatformAdmin")]
		[Description("Gets the CommonCache configuration settings.")]
		[return: ServiceParameter("Config"), ServiceRequired]
		[return: Description("The CommonCache configuration settings.")]
		public PlatformAdminCommonCacheConfigInfo PlatformAdminCommonCacheConfigGetInfo()
		{
			// Check the caller's System.All rights. Level 30 is at least required.
			CheckAuthorization("System.All", AuthorizationLevel.Write);

			// Assigned on both branches, as in PlatformAdminPlatformConfigGetInfo.
			PlatformAdminCommonCacheConfigInfo pConfigInfo;

			// Get the configuration object.
			if (Repository.TryGetByKey("Config.IceNet.CommonCache", out IObject pConfigObj))
			{
				// Reading never creates the object; a missing one returns an empty info with both
				// values null.
				pConfigInfo = new PlatformAdminCommonCacheConfigInfo
				{
					ProviderFactoryClass = (string)pConfigObj.GetAttrValue("IceNet.Platform.CommonCacheConfig", "ProviderFactoryClass"),
					ProviderConnectionString = (string)pConfigObj.GetAttrValue("IceNet.Platform.CommonCacheConfig", "ProviderConnectionString")
				};
			}
			else
			{
				// Both properties stay null here, which the info class documents as cache
				// disabled.
				pConfigInfo = new PlatformAdminCommonCacheConfigInfo();
			}

			// Null values are returned unchanged.
			return pConfigInfo;
		}

		/// <summary>
		/// Updates the CommonCache configuration settings.
		/// 
		/// The caller must have the "System.All" right with minimum level 30.
		/// </summary>
		/// <param name="pConfigInfo">The CommonCache configuration settings.</param>
		[ServiceMethod]
		[ServiceCategory("IceNet.PlatformAdmin")]
		[Description("Updates the CommonCache configuration settings.")]
		public void PlatformAdminCommonCacheConfigUpdate([ServiceParameter("Config"), ServiceRequired]
			[Description("The CommonCache configuration settings.")] PlatformAdminCommonCacheConfigInfo pConfigInfo)
		{
			// Check the method parameters.
			ExceptionUtils.CheckParamNotNull("Config", pConfigInfo);

			// Check the caller's System.All rights. Level 30 is at least required.
			CheckAuthorization("System.All", AuthorizationLevel.Write);

			// Begin a new transaction for the repository.
			Repository.ExecuteTransaction(() =>
			{
				// First, get or create the configuration instance.
				IObject pConfigObj = ConfigUtils.GetOrCreateConfigObject<IObject>(Repository,
					"Config.IceNet.CommonCache",
					Repository.GetObjTypeByName("IceNet.Platform.CommonCacheConfig"),
					"Config.IceNet.CommonCache", "");

				// Update the attributes.
				pConfigObj.SetAttrValue("IceNet.Platform.CommonCacheConfig", "ProviderFactoryClass", pConfigInfo.ProviderFactoryClass);
				// Null is stored as given; null values disable the cache per the info class, so
				// clearing both fields turns caching off.
				pConfigObj.SetAttrValue("IceNet.Platform.CommonCacheConfig", "ProviderConnectionString", pConfigInfo.ProviderConnectionString);

				// Finish (and commit) the configuration update.
				ConfigUtils.UpdatedConfig(Repository);
			});
		}
		#endregion
	}
}
