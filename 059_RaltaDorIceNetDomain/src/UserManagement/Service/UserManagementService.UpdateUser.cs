/*
 * Updates a stored user from a UserManagementPartyInfo. The direct method finds the user by Id,
 * throwing if it is absent, and overwrites the name, description, external ID, inactive flag and
 * the user data fields. PasswordInfo, PartyType and read-only fields such as CreatedOn are not
 * read, so the stored password stays as it is. The public UpdateUser sends the info through the
 * default pipeline with the model context from GetModelContext.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.ComponentModel;
namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	public partial class UserManagementService
	{
		/// <summary>
		/// <para></para>
		/// <para><b>Service</b>: IceNet.UserManagement.UserManagementService.UpdateUser</para>
		/// <para><b>Method</b>: UpdateUser</para>
		/// <para><b>Request</b>: IIceNetServiceContext, UserManagementPartyInfo</para>
		/// <para><b>Response</b>: </para>
		/// </summary>
		/// <param name="request">The request object.</param>
		/// <param name="response"></param>
		/// <param name="modelObjects">The whole model object tree.</param>
		[Description("")]
		private void UpdateUser_Direct(RaltaDor.IceNet.Sdk.Service.IceNetRequest<UserManagementPartyInfo> request, RaltaDor.IceNet.Sdk.Service.IceNetResponse<object> response, System.Collections.Generic.Dictionary<RaltaDor.IceNet.Sdk.Service.IceNetObjectDescriptor, RaltaDor.IceNet.Core.Model.IObject> modelObjects)
		{
			// <NotGenerated>
			var user = Repository.GetObjectById<IUser>(request.RequestBody.Id) ?? throw new ApplicationException($"The user with id '{request.RequestBody.Id}' cannot be found.");
			// Every field is copied exactly as sent, so a null value in the info clears the stored
			// one; send back a complete info as read rather than a partial one.
			user.Name = request.RequestBody.Name;
			user.Description = request.RequestBody.Description;
			user.ExternalId = request.RequestBody.ExternalId;
			// UserData must not be null, since every user-specific field below dereferences it.
			user.FirstName = request.RequestBody.UserData.FirstName;
			user.LastName = request.RequestBody.UserData.LastName;
			user.Email = request.RequestBody.UserData.EmailAddress;
			user.PhoneNumber = request.RequestBody.UserData.PhoneNumber;
			user.MobilePhoneNumber = request.RequestBody.UserData.MobilePhoneNumber;
			user.Department = request.RequestBody.UserData.Department;
			user.Company = request.RequestBody.UserData.Company;
			user.IsInactive = request.RequestBody.IsInactive;
			// The flag and the date are copied as a pair, because a DateTime ActiveUntil cannot
			// itself mark that no date is set.
			user.IsActiveUntilAssigned = request.RequestBody.UserData.IsActiveUntilAssigned;
			user.ActiveUntil = request.RequestBody.UserData.ActiveUntil;
			user.Timezone = request.RequestBody.UserData.Timezone;
			user.Language = request.RequestBody.UserData.Language;
			// </NotGenerated>
			return;
		}

		/// <summary>
		/// <para>Updates a user.</para>
		/// </summary>
		/// <param name="arg0"></param>
		/// <param name="arg1">Provides the basic properties of a party (user, group or role). The password is ignored. Use 'ResetUserPassword' instead.</param>
		[Description("Updates a user.")]
		public void UpdateUser(IIceNetServiceContext arg0, UserManagementPartyInfo arg1)
		{
			var response = new RaltaDor.IceNet.Sdk.Service.IceNetResponse<object>();
			var metaInfo = RaltaDor.IceNet.Sdk.Service.IceNetService.GetMetaInfo<IUserManagementService>(nameof(UpdateUser));
			var request = new RaltaDor.IceNet.Sdk.Service.IceNetRequest<UserManagementPartyInfo>();
			request.ServiceContext = arg0;
			request.RequestBody = arg1;
			// Unlike GetSetUserAttributes and ListUsers, this passes GetModelContext() as the
			// model context; nothing is returned.
			RaltaDor.IceNet.Sdk.Service.IceNetPipeline.Process(request, response, GetModelContext(), RaltaDor.IceNet.Sdk.Service.IceNetPipeline.CreateDefaultStages(metaInfo));
		}
	}
}
