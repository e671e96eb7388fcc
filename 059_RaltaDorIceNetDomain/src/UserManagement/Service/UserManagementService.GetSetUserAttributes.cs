/*
 * Reads and optionally writes a user's attribute values. The direct method finds the user from
 * Item1 and writes each sent value onto the matching existing attribute value of that user. It
 * then returns all of the user's attribute values and resets that user's data cache. The public
 * method packs its arguments into a tuple request and runs the default pipeline with no model
 * context. Item3 and Item4 travel in the request, but the direct method never reads them.
 */
using RaltaDor.IceNet.Core.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RaltaDor.IceNet.Sdk.Service;
using System.Linq;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using System.Security.Cryptography;
using RaltaDor.IceNet.Sdk.CommonCache;
using RaltaDor.IceNet.Domain.UserManagement.CommonCache;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	public partial class UserManagementService
	{
		/// <summary>
		/// <para></para>
		/// <para><b>Service</b>: IceNet.UserManagement.UserManagementService.GetSetUserAttributes</para>
		/// <para><b>Method</b>: GetSetUserAttributes</para>
		/// <para><b>Request</b>: IIceNetServiceContext, string, UserManagementUserAttributeValueInfo[], string, UserManagementUserAttributeValueInfo</para>
		/// <para><b>Response</b>: UserManagementUserAttributeValueInfo[]</para>
		/// </summary>
		/// <param name="request">The request object.</param>
		/// <param name="response"></param>
		/// <param name="modelObjects">The whole model object tree.</param>
		[Description("")]
		private void GetSetUserAttributes_Direct(RaltaDor.IceNet.Sdk.Service.IceNetRequest<Tuple<string, UserManagementUserAttributeValueInfo[], string, UserManagementUserAttributeValueInfo>> request, RaltaDor.IceNet.Sdk.Service.IceNetResponse<UserManagementUserAttributeValueInfo[]> response, System.Collections.Generic.Dictionary<RaltaDor.IceNet.Sdk.Service.IceNetObjectDescriptor, RaltaDor.IceNet.Core.Model.IObject> modelObjects)
		{
			{
				IUser user;
				// A missing user throws before anything is written; the same Item1 string later
				// keys the cache reset.
				if (!UserManagementUtils.TryGetUserObject(Repository, request.RequestBody.Item1, out user))
				{
					throw new ApplicationException($"The user '{request.RequestBody.Item1}' could not be found.");
				}
				// A null Item2 makes the call read-only: nothing is written, but the full list is
				// still returned and the cache still reset.
				if (request.RequestBody.Item2 != null)
				{
					foreach (UserManagementUserAttributeValueInfo userAttributeValueInfo in request.RequestBody.Item2)
					{
						// A value matches by the user's ID and the attribute definition name only;
						// the input's Subject is not compared, so with a name shared across
						// attribute types FirstOrDefault takes the first one found.
						bool isCurrentAttr(RelAttrValue subject) => subject.Subject.Id == user.Id && subject.AttrDef.Name == userAttributeValueInfo.Name;
						RelAttrValue relAttrValue = user.GetAttrDefs().SelectMany(attrDef => user.GetRelValues(attrDef)).FirstOrDefault(isCurrentAttr);
						// Names with no existing value are skipped silently; this method never
						// creates rows, unlike UpdateUserSettings.
						if (relAttrValue == null)
						{
							continue;
						}
						// A false IsValueAssigned clears the value whatever its type; the typed
						// fields are read only when it is true.
						if (!userAttributeValueInfo.IsValueAssigned)
						{
							relAttrValue.Value = null;
						}
						else if (
							relAttrValue.AttrDef.AttrType.ValueType == AttrValueType.String ||
							relAttrValue.AttrDef.AttrType.ValueType == AttrValueType.Enum)
						{
							// Only the field matching the attribute's value type is read, e.g. an
							// Integer attribute takes IntegerValue and ignores StringValue; value
							// types not listed here keep their stored value.
							relAttrValue.Value = userAttributeValueInfo.StringValue;
						}
						else if (relAttrValue.AttrDef.AttrType.ValueType == AttrValueType.Bool)
						{
							relAttrValue.Value = userAttributeValueInfo.BoolValue;
						}
						else if (relAttrValue.AttrDef.AttrType.ValueType == AttrValueType.Integer)
						{
							relAttrValue.Value = userAttributeValueInfo.IntegerValue;
						}
						else if (relAttrValue.AttrDef.AttrType.ValueType == AttrValueType.Real)
						{
							relAttrValue.Value = userAttributeValueInfo.RealValue;
						}
						else if (relAttrValue.AttrDef.AttrType.ValueType == AttrValueType.DateTime)
						{
							relAttrValue.Value = userAttributeValueInfo.DateTimeValue;
						}
					}
				}
				// The response holds every attribute value of the user after the writes, converted
				// by GetUserAttributeSetter, not only the ones sent.
				response.ResponseBody = user.GetAttrDefs().SelectMany(user.GetRelValues).Select(subject => UserManagementUtils.GetUserAttributeSetter(subject)).ToArray();
			}
			// Runs after the writes so that the next read of this user's data cache sees them.
			CommonCacheBase<UserDataCache>.Reset(Repository, request.RequestBody.Item1);
		}

		public UserManagementUserAttributeValueInfo[] GetSetUserAttributes(IIceNetServiceContext arg0, string arg1, UserManagementUserAttributeValueInfo[] arg2, string arg3, UserManagementUserAttributeValueInfo arg4)
		{
			var response = new RaltaDor.IceNet.Sdk.Service.IceNetResponse<UserManagementUserAttributeValueInfo[]>();
			var metaInfo = RaltaDor.IceNet.Sdk.Service.IceNetService.GetMetaInfo<IUserManagementService>(nameof(GetSetUserAttributes));
			var request = new RaltaDor.IceNet.Sdk.Service.IceNetRequest<Tuple<string, UserManagementUserAttributeValueInfo[], string, UserManagementUserAttributeValueInfo>>();
			request.ServiceContext = arg0;
			request.RequestBody = new Tuple<string, UserManagementUserAttributeValueInfo[], string, UserManagementUserAttributeValueInfo>(arg1, arg2, arg3, arg4);
			// Unlike UpdateUser, this passes null as the model context; the result is whatever the
			// stages leave in response.ResponseBody.
			RaltaDor.IceNet.Sdk.Service.IceNetPipeline.Process(request, response, null, RaltaDor.IceNet.Sdk.Service.IceNetPipeline.CreateDefaultStages(metaInfo));
			return response.ResponseBody;
		}
	}
}
