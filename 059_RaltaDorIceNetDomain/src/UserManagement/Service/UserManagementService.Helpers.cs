using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.UserManagement.CommonCache;
using RaltaDor.IceNet.Sdk.CommonCache;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CoreUser = RaltaDor.IceNet.Core.Database.UserManagement.IUser;
using UserObject = RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	public partial class UserManagementService
	{
		/// <summary>
		/// Matches an input attribute value against a model attribute value by subject and attribute name.
		/// </summary>
		private static bool IsMatchingAttributeValue(UserManagementUserAttributeValueInfo valueInfo, string subject, RelAttrValue relAttrValue)
		{
			// Matching is by exact, case-sensitive string equality on both subject and attribute
			// name; a null Subject or Name matches only a null counterpart.
			return valueInfo.Subject == subject && valueInfo.Name == relAttrValue.AttrDef.Name;
		}

		/// <summary>
		/// Gives the primary user the external ID and all other users the external ID with a running number suffix.
		/// </summary>
		private static void AssignExternalIds(List<CoreUser> users, CoreUser primaryUser, string externalId)
		{
			// Only non-primary users consume a suffix, so numbering starts at 1 and has no gaps.
			// For example, users A (primary), B and C with "X" give A "X", B "X:1" and C "X:2".
			int suffix = 1;
			foreach (CoreUser user in users)
			{
				// Identity is compared by Id, not by reference, so primaryUser may be a different
				// instance of the same user. If it is not in the list, every user gets a suffixed
				// ID.
				if (user.Id == primaryUser.Id)
				{
					user.ExternalId = externalId;
					continue;
				}
				user.ExternalId = externalId + ":" + suffix.ToString(CultureInfo.InvariantCulture);
				suffix++;
			}
		}

		/// <summary>
		/// Sorts party infos by display text, compared as the party search index compares it. Infos
		/// with the same display text (for example incomplete infos, which have none) keep a
		/// stable order by name.
		/// </summary>
		private void SortByDisplayText(List<UserManagementPartyInfo> parties)
		{
			parties.Sort((l, r) =>
			{
				int result = string.Compare(l.DisplayText, r.DisplayText);
				return result != 0 ? result : string.Compare(l.Name, r.Name);
			});
		}

		/// <summary>
		/// Returns the single row of a user attributes or user settings relationship type. The
		/// business user object and the row are created on demand.
		/// </summary>
		private IRelationship GetOrCreateUserRelationship(CoreUser user, IRelType relType)
		{
			UserObject userObject = UserManagementUtils.GetOrCreateUserObject(Repository, user);
			IRelationship relationship;
			if (!userObject.TryGetSingleRelationship(relType, RelDirection.Reverse, out relationship))
			{
				relationship = relType.CreateRelationship(userObject, userObject, "");
			}
			return relationship;
		}

		/// <summary>
		/// Writes user settings. The fixed settings of subject "User" (Language and Timezone) go to
		/// the business user object; all other settings go to the single row of their
		/// "[Subject]UserSettings" relationship type and are matched by subject and attribute name.
		/// Only the typed value that matches the attribute's value type is read. Settings that are
		/// not sent keep their values.
		/// </summary>
		private void UpdateUserSettings(CoreUser user, UserManagementUserAttributeValueInfo[] settings)
		{
			UserObject userObject = UserManagementUtils.GetOrCreateUserObject(Repository, user);
			foreach (UserManagementUserAttributeValueInfo settingInfo in settings)
			{
				if (settingInfo.Subject != "User")
				{
					continue;
				}
				if (settingInfo.Name == "Language")
				{
					if (settingInfo.IsValueAssigned)
						userObject.Language = settingInfo.StringValue;
					else
						userObject.IsLanguageAssigned = false;
				}
				else if (settingInfo.Name == "Timezone")
				{
					if (settingInfo.IsValueAssigned)
						userObject.Timezone = settingInfo.StringValue;
					else
						userObject.IsTimezoneAssigned = false;
				}
			}
			IObjType userObjType = Repository.GetObjTypeByName("IceNet.UserManagement.User");
			foreach (IRelType relType in userObjType.GetRelTypes(RelDirection.Reverse, false))
			{
				// Same selection as UserManagementUserGetUserSettings: single-row settings types
				// between user objects only.
				if (!relType.Name.EndsWith("UserSettings") || relType.CardinalityTo != Cardinality.C0_1)
				{
					continue;
				}
				IObjType[] relatedTypes = relType.GetRelatedTypes(Direction.From);
				int dotIndex = relType.Name.LastIndexOf('.');
				if (relatedTypes.Length != 1 || relatedTypes[0] != userObjType || dotIndex < 0)
				{
					continue;
				}
				string subject = relType.Name.Substring(dotIndex + 1, relType.Name.Length - dotIndex - 1 - "UserSettings".Length);
				// The row is created only when a setting of this subject is sent.
				if (!settings.Any(v => v.Subject == subject))
				{
					continue;
				}
				IRelationship relationship = GetOrCreateUserRelationship(user, relType);
				foreach (RelAttrValue relAttrValue in relationship.GetAttrValues())
				{
					UserManagementUserAttributeValueInfo valueInfo = settings.FirstOrDefault(v => IsMatchingAttributeValue(v, subject, relAttrValue));
					if (valueInfo == null)
					{
						continue;
					}
					// An integer-enum setting comes back as its enum text and is turned into its
					// integer first.
					MapAttributeEnumFinalStep(relAttrValue.AttrDef, valueInfo);
					object value;
					if (!valueInfo.IsValueAssigned)
					{
						value = null;
					}
					else
					{
						switch (relAttrValue.AttrDef.AttrType.ValueType)
						{
							case AttrValueType.String:
							case AttrValueType.Enum:
								value = valueInfo.StringValue;
								break;
							case AttrValueType.Bool:
								value = valueInfo.BoolValue;
								break;
							case AttrValueType.Integer:
								value = valueInfo.IntegerValue;
								break;
							case AttrValueType.Real:
								value = valueInfo.RealValue;
								break;
							case AttrValueType.DateTime:
								value = valueInfo.DateTimeValue;
								break;
							default:
								// Other value types keep their stored value.
								continue;
						}
					}
					relationship.SetAttrValue(relAttrValue.AttrDef, value);
				}
			}
			// The user's data cache holds the settings, the session data cache the language.
			CommonCacheBase<UserDataCache>.Reset(Repository, user.Name);
			CommonCacheBase<UserSessionDataCache>.Reset(Repository, null);
		}

		/// <summary>
		/// Synchronizes the rows of a user settings table with the given input rows.
		/// </summary>
		private void UpdateUserSettingsTable(CoreUser user, IRelType rowRelType, UserManagementUserAttributeTableRowInfo[] rows)
		{
			// The settings rows hang off the business user object, so one is created on demand
			// when the user has none yet.
			UserObject userObject;
			if (!UserManagementUtils.TryGetUserObject(Repository, user, out userObject))
			{
				userObject = UserManagementUtils.CreateUserObject(Repository, user);
			}
			List<IRelationship> relationships = userObject.GetRelationships(rowRelType, RelDirection.Forward).ToList();
			// Existing rows are reused in their current order and only the count is adjusted.
			// Input row i overwrites whatever row i held before.
			while (relationships.Count < rows.Length)
			{
				relationships.Add(rowRelType.CreateRelationship(userObject, userObject, ""));
			}
			// Surplus rows are removed from the end, so trailing rows are dropped. An empty input
			// array deletes every row.
			while (relationships.Count > rows.Length)
			{
				relationships[relationships.Count - 1].Destroy();
				relationships.RemoveAt(relationships.Count - 1);
			}
			for (int rowIndex = 0; rowIndex < rows.Length; rowIndex++)
			{
				RelAttrValue[] attrValues = relationships[rowIndex].GetAttrValues();
				var rowValues = rows[rowIndex].Values;
				// Input values are matched to model attributes by position, not by name, so the
				// input must list every value in model order.
				if (attrValues.Length != rowValues.Length)
				{
					// Throwing here leaves the rows already resized and any earlier rows already
					// written.
					throw new ApplicationException($"UserManagementUserSetUserSettingsTable error: row size mismatch: Model row has [{attrValues.Length}] values, input row has [{rowValues.Length}] values.");
				}
				for (int i = 0; i < attrValues.Length; i++)
				{
					var valueInfo = rowValues[i];
					var attrDef = attrValues[i].AttrDef;
					object value;
					if (!valueInfo.IsValueAssigned)
					{
						// An unassigned input leaves an unassigned model value untouched and
						// clears an assigned one by writing null.
						if (!attrValues[i].IsValueAssigned)
						{
							continue;
						}
						value = null;
					}
					else
					{
						switch (attrDef.AttrType.ValueType)
						{
							case AttrValueType.String:
							case AttrValueType.Enum:
								value = valueInfo.StringValue;
								break;
							case AttrValueType.Bool:
								value = valueInfo.BoolValue;
								break;
							case AttrValueType.Integer:
								value = valueInfo.IntegerValue;
								break;
							case AttrValueType.Real:
								value = valueInfo.RealValue;
								break;
							case AttrValueType.DateTime:
								value = valueInfo.DateTimeValue;
								break;
							default:
								// Value types not listed here are skipped, so their stored value
								// is kept unchanged.
								continue;
						}
					}
					relationships[rowIndex].SetAttrValue(attrDef, value);
				}
			}
			// Caches are reset only after all rows are written, and not at all if an exception is
			// thrown. The user's data cache is cleared by name, while the session data cache is
			// cleared for all users.
			CommonCacheBase<UserDataCache>.Reset(Repository, user.Name);
			CommonCacheBase<UserSessionDataCache>.Reset(Repository, null);
		}
	}
}
