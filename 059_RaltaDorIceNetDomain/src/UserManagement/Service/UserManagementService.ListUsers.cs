/*
 * Lists users. The direct method loads every IUser from the repository, drops the one whose name
 * equals IceNetUserName, and maps the rest to party infos through
 * UserManagementUtils.GetPartyInfo. The public ListUsers runs this through the default pipeline
 * with no request body and no model context.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	public partial class UserManagementService
	{
		/// <summary>
		/// <para></para>
		/// <para><b>Service</b>: IceNet.UserManagement.UserManagementService.ListUsers</para>
		/// <para><b>Method</b>: ListUsers</para>
		/// <para><b>Request</b>: IIceNetServiceContext</para>
		/// <para><b>Response</b>: UserManagementPartyInfo[], string[]</para>
		/// </summary>
		/// <param name="request">The request object.</param>
		/// <param name="response"></param>
		/// <param name="modelObjects">The whole model object tree.</param>
		[Description("")]
		private void ListUsers_Direct(RaltaDor.IceNet.Sdk.Service.IceNetRequest<object> request, RaltaDor.IceNet.Sdk.Service.IceNetResponse<Tuple<UserManagementPartyInfo[], string[]>> response, System.Collections.Generic.Dictionary<RaltaDor.IceNet.Sdk.Service.IceNetObjectDescriptor, RaltaDor.IceNet.Core.Model.IObject> modelObjects)
		{
			// <NotGenerated>
			List<IUser> users = Repository.GetObjects<IUser>().Where(subject => IceNetUserName != subject.Name).ToList();
			// The second tuple item is always null here. The order is the repository's enumeration
			// order, with no sorting applied.
			response.ResponseBody = new Tuple<UserManagementPartyInfo[], string[]>(users.Select(subject => UserManagementUtils.GetPartyInfo(Repository, subject)).ToArray(), null);
			// </NotGenerated>
		}

		public Tuple<UserManagementPartyInfo[], string[]> ListUsers(IIceNetServiceContext arg0)
		{
			var response = new RaltaDor.IceNet.Sdk.Service.IceNetResponse<Tuple<UserManagementPartyInfo[], string[]>>();
			var metaInfo = RaltaDor.IceNet.Sdk.Service.IceNetService.GetMetaInfo<IUserManagementService>(nameof(ListUsers));
			var request = new RaltaDor.IceNet.Sdk.Service.IceNetRequest<object>();
			request.ServiceContext = arg0;
			// No request body is set; the service context is the only input.
			RaltaDor.IceNet.Sdk.Service.IceNetPipeline.Process(request, response, null, RaltaDor.IceNet.Sdk.Service.IceNetPipeline.CreateDefaultStages(metaInfo));
			return response.ResponseBody;
		}
	}
}
