/*
 * Writes the user management configuration. It gets or creates the config object named
 * Config.IceNet.UserManagement and copies the two display text formats and the default language
 * and timezone from the request. It then reports the change through ConfigUtils.UpdatedConfig and
 * resets the party search index cache.
 */
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using RaltaDor.IceNet.Domain.UserManagement.CommonCache;
using RaltaDor.IceNet.Sdk.CommonCache;
using RaltaDor.IceNet.Sdk.Utils;
using System.ComponentModel;
using UserManagementUtils = RaltaDor.IceNet.Domain.UserManagement.Service.UserManagementUtils;
using RaltaDor.IceNet.Domain.UserManagement.Service;
namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	public partial class UserManagementService
	{
		/// <summary>
		/// <para></para>
		/// <para><b>Service</b>: IceNet.UserManagement.UserManagementService.UpdateUserConfig</para>
		/// <para><b>Method</b>: UpdateUserConfig</para>
		/// <para><b>Request</b>: IIceNetServiceContext, UserManagementConfigInfo</para>
		/// <para><b>Response</b>: </para>
		/// </summary>
		/// <param name="request">The request object.</param>
		/// <param name="response"></param>
		/// <param name="modelObjects">The whole model object tree.</param>
		[Description("")]
		private void UpdateUserConfig_Direct(RaltaDor.IceNet.Sdk.Service.IceNetRequest<UserManagementConfigInfo> request, RaltaDor.IceNet.Sdk.Service.IceNetResponse<object> response, System.Collections.Generic.Dictionary<RaltaDor.IceNet.Sdk.Service.IceNetObjectDescriptor, RaltaDor.IceNet.Core.Model.IObject> modelObjects)
		{
			// <NotGenerated>
			var config = ConfigUtils.GetOrCreateConfigObject<IUserManagementConfig>(Repository, "Config.IceNet.UserManagement", Repository.GetObjTypeByName("IceNet.UserManagement.UserManagementConfig"), "Config.IceNet.UserManagement", "");
			// All four values are overwritten as sent, so a null in the request clears that
			// setting.
			config.UserDisplayTextFormat = request.RequestBody.UserDisplayTextFormat;
			config.TeamDisplayTextFormat = request.RequestBody.TeamDisplayTextFormat;
			config.DefaultLanguage = request.RequestBody.DefaultLanguage;
			config.DefaultTimezone = request.RequestBody.DefaultTimezone;
			// Both calls come after all four writes, so the reset search index cache is rebuilt
			// from the new formats.
			ConfigUtils.UpdatedConfig(Repository);
			CommonCacheBase<PartySearchIndexCache>.Reset(Repository, null);
			// </NotGenerated>
			return;
		}
	}
}
