/*
 * Exposes service operations for team membership, password changes and policy checks, the system
 * time-zone list, and per-user application attributes and settings. Most calls check their
 * parameters, authorize against "System.Management" at Read or Write level, resolve users or
 * parties through Repository and run any changes inside Repository.ExecuteTransaction. Attribute
 * and setting groups are not declared in this code; they are found by scanning the reverse
 * relation types of the "IceNet.UserManagement.User" object type whose names end in
 * "UserAttributes" or "UserSettings" and whose To side is that type alone. Zero-or-one relation
 * types are returned as flat name/value lists and zero-or-many ones as tables. The single-valued
 * Set methods return a fresh read, so callers see the stored values.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
  public partial class UserManagementService : IceNetService, IUserManagementService
  {
    [ServiceMethod()]
    [ServiceCategory("IceNet.UserManagement")]
    [Description("Gets the members of a team.")]
    [return: ServiceParameter("TeamMembers")]
    [return: ServiceRequired]
    [return: Description("The list of the team member parties.")]
    public UserManagementPartyInfo[] UserManagementTeamGetMembers(
      [ServiceParameter("ID"), ServiceRequired, Description("The ID of the team containing members.")] string id)
    {
      ExceptionUtils.CheckParamNotNull("id", id, true);
      // Read rights on "System.Management" are checked before the party is looked up, so an
      // unauthorized caller learns nothing about whether the ID exists.
      this.CheckAuthorization("System.Management", AuthorizationLevel.Read);
      // If GetPartyById returns null, the pattern test fails too. A null result and a party that
      // is not a team therefore both end in this ArgumentException rather than a null reference.
      if (!(this.Repository.GetPartyById(id) is ITeam partyById))
        throw new ArgumentException("Party [ID=" + id + "] is not a team.");
      List<UserManagementPartyInfo> managementPartyInfoList = new List<UserManagementPartyInfo>();
      // Each member is converted with ToIncompletePartyInfo, whatever kind of party it is. The
      // list then goes through SortByDisplayText, so the returned order is the one that sort
      // produces, not the order of GetMembers.
      foreach (IParty member in partyById.GetMembers())
        managementPartyInfoList.Add(ToIncompletePartyInfo(member));
      this.SortByDisplayText(managementPartyInfoList);
      return managementPartyInfoList.ToArray();
    }

    [ServiceMethod()]
    [ServiceCategory("IceNet.UserManagement")]
    [Description("Adds a member to a team.")]
    public void UserManagementTeamAddMember(
      [ServiceParameter("TeamID"), ServiceRequired, Description("The ID of the team the member should be added to. [required, not empty]")] string teamId,
      [ServiceParameter("MemberID"), ServiceRequired, Description("The ID of the user that should be added. [required, not empty]")] string memberId)
    {
      ExceptionUtils.CheckParamNotNull("TeamID", teamId, true);
      ExceptionUtils.CheckParamNotNull("MemberID", memberId, true);
      this.CheckAuthorization("System.Management", AuthorizationLevel.Write);
      // Both lookups run before the transaction starts. Only the membership change itself runs
      // inside ExecuteTransaction, with team and partyById captured by the lambda.
      ITeam team = this.Repository.GetTeamById(teamId);
      IParty partyById = this.Repository.GetPartyById(memberId);
      this.Repository.ExecuteTransaction((Transactional) (() => team.AddMember(partyById)));
    }

    [ServiceMethod()]
    [ServiceCategory("IceNet.UserManagement")]
    [Description("Removes a membership.")]
    public void UserManagementTeamRemoveMember(
      [ServiceParameter("TeamID"), ServiceRequired, Description("The ID of the team that should be removed of. [required, not empty]")] string teamId,
      [ServiceParameter("MemberID"), ServiceRequired, Description("The ID of the user that should be removed of a team. [required, not empty]")] string memberId)
    {
      ExceptionUtils.CheckParamNotNull("TeamID", teamId, true);
      ExceptionUtils.CheckParamNotNull("MemberID", memberId, true);
      this.CheckAuthorization("System.Management", AuthorizationLevel.Write);
      // Same shape as UserManagementTeamAddMember: lookups happen outside the transaction, and
      // only RemoveMember runs inside it.
      ITeam team = this.Repository.GetTeamById(teamId);
      IParty partyById = this.Repository.GetPartyById(memberId);
      this.Repository.ExecuteTransaction((Transactional) (() => team.RemoveMember(partyById)));
    }

    [ServiceMethod()]
    [ServiceCategory("IceNet.UserManagement")]
    [Description("Validates a password against password policy.")]
    [return: ServiceParameter(Name = "ValidationSuccess")]
    [return: ServiceRequired]
    [return: Description("A boolean value that indicates whether the password conforms to the password policy.")]
    public bool UserManagementValidatePassword(
      [ServiceParameter("Password", IsConfidential = true), ServiceRequired, Description("The new password.")] string password,
      [ServiceParameter("Message"), Description("The message that explains the policy violation.")] out string message)
    {
      ExceptionUtils.CheckParamNotNull("Password", password, true);
      // The answer and the out message come from UserManagementUtils.ValidatePasswordPolicy.
      // UserManagementUserChangePassword runs the same check before it writes anything, so a
      // password that passes here passes the policy step there as well.
      return UserManagementUtils.ValidatePasswordPolicy(this.Repository, password, out message);
    }

    [ServiceMethod()]
    [ServiceCategory("IceNet.UserManagement")]
    [Description("Changes the password of a user.")]
    public void UserManagementUserChangePassword(
      [ServiceParameter("ID"), ServiceRequired, Description("The ID of the user.")] string id,
      [ServiceParameter("PasswordInfo", IsConfidential = true), ServiceRequired, Description("The new password data.")] UserManagementPasswordUpdateInfo passwordInfo)
    {
      ExceptionUtils.CheckParamNotNull("ID", id, true);
      ExceptionUtils.CheckParamNotNull("PasswordInfo", passwordInfo);
      // The user is looked up before authorization because the check depends on it. A caller whose
      // IceNetUserName equals the user's Name may change their own password without
      // System.Management Write rights, and anyone else needs them.
      IUser userById = this.Repository.GetUserById(id);
      if (this.IceNetUserName != userById.Name)
        this.CheckAuthorization("System.Management", AuthorizationLevel.Write);
      // Only the Password type requires a plaintext value at this point. PasswordHash and
      // NoPassword get past this check with a null Password.
      if (passwordInfo.PasswordType == UserManagementPasswordUpdateType.Password && passwordInfo.Password == null)
        throw new ArgumentNullException("PasswordInfo.Password", "PasswordInfo.Password must not be null.");
      string message;
      // The policy check runs for every PasswordType, not only Password. For PasswordHash and
      // NoPassword it receives passwordInfo.Password as it was sent, which may be null, so
      // those updates also depend on how ValidatePasswordPolicy treats that value.
      if (!UserManagementUtils.ValidatePasswordPolicy(this.Repository, passwordInfo.Password, out message))
        throw new ArgumentException("Password policy violated: " + message, "Password");
      // All type-specific writes happen in one transaction, after validation has passed. A
      // PasswordType value not listed in the switch matches no case and writes nothing.
      this.Repository.ExecuteTransaction((Transactional) (() =>
      {
        switch (passwordInfo.PasswordType)
        {
          case UserManagementPasswordUpdateType.Password:
            // Repeats the earlier null check inside the transaction. If it is removed, a later
            // change to the outer check could let a null reach SetPassword, which would clear the
            // password, while a transaction is open.
            if (passwordInfo.Password == null)
              throw new ArgumentNullException("passwordInfo.Password", "PasswordInfo.Password must not be null.");
            userById.SetPassword(passwordInfo.Password);
            break;
          case UserManagementPasswordUpdateType.PasswordHash:
            // Hash and salt are stored as given.
            userById.SetPassword(passwordInfo.PasswordHash, passwordInfo.PasswordSalt);
            break;
          case UserManagementPasswordUpdateType.NoPassword:
            // A null password clears the stored hash and salt.
            userById.SetPassword(null);
            break;
        }
      }));
    }

    [ServiceMethod()]
    [ServiceCategory("IceNet.UserManagement")]
    [Description("Gets all available timezones with their display name.")]
    [return: ServiceParameter("Timezoness")]
    [return: ServiceRequired]
    [return: Description("The available timezones.")]
    public UserManagementTimezoneInfo[] UserManagementTimezoneGetList()
    {
      List<UserManagementTimezoneInfo> managementTimezoneInfoList = new List<UserManagementTimezoneInfo>();
      // Adds one entry per zone that TimeZoneInfo.GetSystemTimeZones reports on the host. The
      // display name has the Id appended in brackets, so a zone with Id "UTC" ends in " [UTC]".
      // Two zones with equal display names can still be told apart by that Id.
      foreach (TimeZoneInfo systemTimeZone in TimeZoneInfo.GetSystemTimeZones())
        managementTimezoneInfoList.Add(new UserManagementTimezoneInfo()
        {
          Id = systemTimeZone.Id,
          DisplayName = systemTimeZone.DisplayName + " [" + systemTimeZone.Id + "]"
        });
      return managementTimezoneInfoList.ToArray();
    }

    [ServiceMethod()]
    [ServiceCategory("IceNet.UserManagement")]
    [Description("Gets the application-specific user attributes.")]
    [return: ServiceParameter("UserAttributes")]
    [return: ServiceRequired]
    [return: Description("The application-specific user attributes.")]
    public UserManagementUserAttributeValueInfo[] UserManagementUserGetUserAttributes(
      [ServiceParameter("ID"), ServiceRequired, Description("The user ID.")] string id)
    {
      ExceptionUtils.CheckParamNotNull("ID", id, true);
      this.CheckAuthorization("System.Management", AuthorizationLevel.Read);
      IUser user = this.Repository.GetUserById(id);
      List<UserManagementUserAttributeValueInfo> attributeValueInfoList = new List<UserManagementUserAttributeValueInfo>();
      RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser dataObj = null;
      // When TryGetUserObject finds no business object, dataObj stays null. The method then still
      // lists every attribute definition as unassigned instead of failing.
      UserManagementUtils.TryGetUserObject(this.Repository, user, out dataObj);
      IObjType objTypeByName = this.Repository.GetObjTypeByName("IceNet.UserManagement.User");
      // A relation type qualifies only if its name ends in "UserAttributes" and its To side is
      // exactly the user object type. Names without a dot are skipped further down.
      foreach (IRelType iRelType in objTypeByName.GetRelTypes(RelDirection.Reverse, false))
      {
        if (iRelType.Name.EndsWith("UserAttributes"))
        {
          IObjType[] relatedTypes = iRelType.GetRelatedTypes(Direction.To);
          if (relatedTypes.Length == 1 && relatedTypes[0] == objTypeByName)
          {
            int num = iRelType.Name.LastIndexOf('.');
            if (num >= 0)
            {
              // The subject is the text between the last dot and the suffix. For
              // "App.ProfileUserAttributes", num is 3 and the length is 25 - 3 - 1 - 14 = 7, which
              // gives "Profile". A name such as "X.UserAttributes" gives an empty subject.
              string subject = iRelType.Name.Substring(num + 1, iRelType.Name.Length - num - 1 - "UserAttributes".Length);
              // Only zero-or-one relations are flattened into this list. Zero-or-many ones are
              // tables, listed by UserManagementGetUserAttributesTables and read by
              // UserManagementUserGetUserAttributesTable.
              if (iRelType.CardinalityTo == Cardinality.C0_1)
              {
                IRelationship relationship;
                // With a stored relationship, values and their assigned flags come from its
                // attribute values. Without one, every definition of the relation type is listed
                // as unassigned, so the caller still sees the full set of fields.
                if (dataObj != null && dataObj.TryGetSingleRelationship(iRelType, RelDirection.Reverse, out relationship))
                {
                  foreach (RelAttrValue attrValue in relationship.GetAttrValues())
                  {
                    UserManagementUserAttributeValueInfo attributeValueInfo = this.ToUserAttributeValueInfo(subject, attrValue.AttrDef, attrValue.IsValueAssigned, attrValue.Value);
                    // Called after the info is built so that an integer attribute with an
                    // integer-enum annotation gets its enum choice list, ordered by IntegerValue.
                    this.MapAttributeEnum(attrValue.AttrDef, attributeValueInfo);
                    attributeValueInfoList.Add(attributeValueInfo);
                  }
                }
                else
                {
                  foreach (IRelAttrDef attrDef in iRelType.GetAttrDefs())
                  {
                    UserManagementUserAttributeValueInfo attributeValueInfo = this.ToUserAttributeValueInfo(subject, attrDef, false, null);
                    this.MapAttributeEnum(attrDef, attributeValueInfo);
                    attributeValueInfoList.Add(attributeValueInfo);
                  }
                }
              }
            }
          }
        }
      }
      return attributeValueInfoList.ToArray();
    }

    [ServiceMethod()]
    [ServiceCategory("IceNet.UserManagement")]
    [Description("Sets the application-specific user attributes.")]
    [return: ServiceRequired]
    public UserManagementUserAttributeValueInfo[] UserManagementUserSetUserAttributes(
      [ServiceParameter("ID"), ServiceRequired, Description("The user ID.")] string id,
      [ServiceParameter("UserAttributes"), ServiceRequired, Description("The application-specific user attributes.")] UserManagementUserAttributeValueInfo[] userAttributes)
    {
      ExceptionUtils.CheckParamNotNull("ID", id, true);
      ExceptionUtils.CheckParamNotNull("UserAttributes", userAttributes);
      this.CheckAuthorization("System.Management", AuthorizationLevel.Write);
      IUser user = this.Repository.GetUserById(id);
      // The user is resolved before the transaction. The object type is looked up inside it, once
      // for the whole array.
      this.Repository.ExecuteTransaction((Transactional) (() =>
      {
        IObjType objTypeByName = this.Repository.GetObjTypeByName("IceNet.UserManagement.User");
        foreach (UserManagementUserAttributeValueInfo attributeValueInfo in userAttributes)
        {
          // The match mirrors the read side but puts a dot before the subject. Subject "Profile"
          // matches "App.ProfileUserAttributes" but not "App.MyProfileUserAttributes". If several
          // relation types qualify, the last one enumerated wins.
          IRelType relType = (IRelType) null;
          foreach (IRelType iRelType in objTypeByName.GetRelTypes(RelDirection.Reverse, false))
          {
            if (iRelType.Name.EndsWith("." + attributeValueInfo.Subject + "UserAttributes"))
            {
              IObjType[] relatedTypes = iRelType.GetRelatedTypes(Direction.To);
              if (relatedTypes.Length == 1 && relatedTypes[0] == objTypeByName && iRelType.CardinalityTo == Cardinality.C0_1)
                relType = iRelType;
            }
          }
          // An unknown subject throws inside the transaction, after the earlier entries of the
          // array have already been processed in it.
          if (relType == null)
            throw new ApplicationException(string.Format("UserManagementUserSetUserAttributes error: Attribute subject [{0}] not found.", (object) attributeValueInfo.Subject));
          // The attribute is looked up by Name within the matched relation type only, so equal
          // names under different subjects stay separate.
          IRelAttrDef attrDefByName = relType.GetAttrDefByName(attributeValueInfo.Name);
          // An unassigned entry is stored as null whatever value was sent, which clears the
          // attribute.
          if (!attributeValueInfo.IsValueAssigned)
            attributeValueInfo.Value = null;
          // The relationship is fetched for each entry, not once per subject. Every entry with the
          // same subject therefore goes through GetOrCreateUserRelationship again.
          IRelationship relationship = this.GetOrCreateUserRelationship(user, relType);
          // An integer-enum attribute comes back as its enum text; it is turned into its integer
          // before the typed value matching the attribute's own value type is written.
          this.MapAttributeEnumFinalStep(attrDefByName, attributeValueInfo);
          // Each case writes the typed property that matches the attribute's value type, for
          // example IntegerValue rather than Value for Integer, and writes null for an unassigned
          // entry. A value type not listed here falls out of the switch and writes nothing, and
          // continue moves on to the next entry.
          switch (attrDefByName.AttrType.ValueType)
          {
            case AttrValueType.String:
            case AttrValueType.Enum:
              relationship.SetAttrValue(attrDefByName, attributeValueInfo.IsValueAssigned ? attributeValueInfo.StringValue : null);
              continue;
            case AttrValueType.Integer:
              relationship.SetAttrValue(attrDefByName, attributeValueInfo.IsValueAssigned ? (object) attributeValueInfo.IntegerValue : null);
              continue;
            case AttrValueType.Real:
              relationship.SetAttrValue(attrDefByName, attributeValueInfo.IsValueAssigned ? (object) attributeValueInfo.RealValue : null);
              continue;
            case AttrValueType.DateTime:
              relationship.SetAttrValue(attrDefByName, attributeValueInfo.IsValueAssigned ? (object) attributeValueInfo.DateTimeValue : null);
              continue;
            case AttrValueType.Bool:
              relationship.SetAttrValue(attrDefByName, attributeValueInfo.IsValueAssigned ? (object) attributeValueInfo.BoolValue : null);
              continue;
            case AttrValueType.Binary:
              // Binary values cannot be written. Any entry of this type aborts the entire update.
              throw new NotSupportedException("IRelationship.SetAttrValue for binary attribute values not implemented.");
          }
        }
      }));
      // The result is a fresh read through UserManagementUserGetUserAttributes after the
      // transaction, so it shows what was stored. That call runs its own Read authorization check.
      return this.UserManagementUserGetUserAttributes(id);
    }

    [ServiceMethod()]
    [ServiceCategory("IceNet.UserManagement")]
    [Description("Gets the application-specific user attributes tables.")]
    [return: ServiceParameter("UserAttributesTables")]
    [return: ServiceRequired]
    [return: Description("The application-specific user attributes tables.")]
    public UserManagementUserAttributeTableInfo[] UserManagementGetUserAttributesTables()
    {
      // No user is involved here, because only the model is read. The same name, target and
      // subject rules as UserManagementUserGetUserAttributes apply, but only zero-or-many relation
      // types are kept.
      this.CheckAuthorization("System.Management", AuthorizationLevel.Read);
      List<UserManagementUserAttributeTableInfo> tableInfoList = new List<UserManagementUserAttributeTableInfo>();
      IObjType userObjType = this.Repository.GetObjTypeByName("IceNet.UserManagement.User");
      foreach (IRelType relType in userObjType.GetRelTypes(RelDirection.Reverse, false))
      {
        if (relType.Name.EndsWith("UserAttributes"))
        {
          IObjType[] relatedTypes = relType.GetRelatedTypes(Direction.To);
          if (relatedTypes.Length == 1 && relatedTypes[0] == userObjType)
          {
            int dotIndex = relType.Name.LastIndexOf('.');
            if (dotIndex >= 0)
            {
              string subject = relType.Name.Substring(dotIndex + 1, relType.Name.Length - dotIndex - 1 - "UserAttributes".Length);
              if (relType.CardinalityTo == Cardinality.C0_n)
              {
                // DisplaySubject comes from the relation type's display name in the model, while
                // Subject is the bare text that UserManagementUserGetUserAttributesTable expects.
                tableInfoList.Add(new UserManagementUserAttributeTableInfo()
                {
                  Subject = subject,
                  DisplaySubject = ModelUtils.GetDisplayName(relType)
                });
              }
            }
          }
        }
      }
      return tableInfoList.ToArray();
    }

    [ServiceMethod()]
    [ServiceCategory("IceNet.UserManagement")]
    [Description("Gets the application-specific user attributes table values.")]
    public void UserManagementUserGetUserAttributesTable(
      [ServiceParameter("ID"), ServiceRequired, Description("The user ID.")] string id,
      [ServiceParameter("Subject"), ServiceRequired, Description("The attributes subject.")] string subject,
      [ServiceParameter("TableColumns"), ServiceRequired, Description("The table columns.")] out UserManagementUserAttributeTableColumnInfo[] aColumns,
      [ServiceParameter("TableRows"), ServiceRequired, Description("The table rows.")] out UserManagementUserAttributeTableRowInfo[] aRows)
    {
      ExceptionUtils.CheckParamNotNull("ID", id, true);
      ExceptionUtils.CheckParamNotNull("Subject", subject, true);
      this.CheckAuthorization("System.Management", AuthorizationLevel.Read);
      IUser user = this.Repository.GetUserById(id);
      RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser dataObj = null;
      // As in UserManagementUserGetUserAttributes, a missing business object leaves dataObj null.
      // The rows step below checks for this.
      UserManagementUtils.TryGetUserObject(this.Repository, user, out dataObj);
      IObjType userObjType = this.Repository.GetObjTypeByName("IceNet.UserManagement.User");
      // The table lookup reuses the dotted-suffix match of UserManagementUserSetUserAttributes but
      // requires zero-or-many cardinality. When several types match, the last one enumerated wins.
      IRelType tableRelType = null;
      foreach (IRelType relType in userObjType.GetRelTypes(RelDirection.Reverse, false))
      {
        if (relType.Name.EndsWith("." + subject + "UserAttributes"))
        {
          IObjType[] relatedTypes = relType.GetRelatedTypes(Direction.To);
          if (relatedTypes.Length == 1 && relatedTypes[0] == userObjType && relType.CardinalityTo == Cardinality.C0_n)
            tableRelType = relType;
        }
      }
      if (tableRelType == null)
        throw new ApplicationException(string.Format("UserManagementUserGetUserAttributesTable error: Subject [{0}] not found.", subject));
      List<UserManagementUserAttributeTableColumnInfo> columnList = new List<UserManagementUserAttributeTableColumnInfo>();
      // Columns come from the relation type's attribute definitions, so they are returned even
      // when the user has no business object or no rows.
      foreach (IRelAttrDef attrDef in tableRelType.GetAttrDefs())
        columnList.Add(this.ToUserAttributeTableColumnInfo(attrDef));
      aColumns = columnList.ToArray();
      List<UserManagementUserAttributeTableRowInfo> rowList = new List<UserManagementUserAttributeTableRowInfo>();
      // Without a business object the row array is empty. Otherwise each relationship becomes one
      // row.
      if (dataObj != null)
      {
        foreach (IRelationship relationship in dataObj.GetRelationships(tableRelType, RelDirection.Reverse))
        {
          RelAttrValue[] attrValues = relationship.GetAttrValues();
          UserManagementUserAttributeTableRowInfo rowInfo = new UserManagementUserAttributeTableRowInfo()
          {
            Values = new UserManagementUserAttributeTableValueInfo[attrValues.Length]
          };
          // rowInfo.Values is sized from attrValues and filled in the order GetAttrValues returns,
          // so a row's width follows its relationship's values rather than the column count.
          for (int index = 0; index < attrValues.Length; ++index)
            rowInfo.Values[index] = this.ToUserAttributeTableValueInfo(attrValues[index].AttrDef, attrValues[index].IsValueAssigned, attrValues[index].Value);
          rowList.Add(rowInfo);
        }
      }
      aRows = rowList.ToArray();
    }

    [ServiceMethod()]
    [ServiceCategory("IceNet.UserManagement")]
    [Description("Sets the application-specific user attributes table.")]
    public void UserManagementUserSetUserAttributesTable(
      [ServiceParameter("ID"), ServiceRequired, Description("The user ID.")] string id,
      [ServiceParameter("Subject"), ServiceRequired, Description("The attributes subject.")] string subject,
      [ServiceParameter("TableRows"), ServiceRequired, Description("The table rows.")] UserManagementUserAttributeTableRowInfo[] aRows)
    {
      ExceptionUtils.CheckParamNotNull("ID", id, true);
      ExceptionUtils.CheckParamNotNull("TableRows", aRows);
      this.CheckAuthorization("System.Management", AuthorizationLevel.Write);
      IUser user = this.Repository.GetUserById(id);
      IObjType userObjType = this.Repository.GetObjTypeByName("IceNet.UserManagement.User");
      // This is the same subject lookup as the read path. An unknown subject throws before any
      // transaction starts.
      IRelType tableRelType = null;
      foreach (IRelType relType in userObjType.GetRelTypes(RelDirection.Reverse, false))
      {
        if (relType.Name.EndsWith("." + subject + "UserAttributes"))
        {
          IObjType[] relatedTypes = relType.GetRelatedTypes(Direction.To);
          if (relatedTypes.Length == 1 && relatedTypes[0] == userObjType && relType.CardinalityTo == Cardinality.C0_n)
            tableRelType = relType;
        }
      }
      if (tableRelType == null)
        throw new ApplicationException(string.Format("UserManagementUserSetUserAttributesTable error: Subject [{0}] not found.", subject));
      // The row update is handed to UpdateUserSettingsTable inside one transaction. Nothing is
      // returned, so a caller that wants the stored rows must call
      // UserManagementUserGetUserAttributesTable.
      this.Repository.ExecuteTransaction(() => this.UpdateUserSettingsTable(user, tableRelType, aRows));
    }

    [ServiceMethod()]
    [ServiceCategory("IceNet.UserManagement")]
    [Description("Gets the application-specific user settings. In contrast to user attributes these can be updated by the users themselves.")]
    [return: ServiceParameter("UserSettings")]
    [return: ServiceRequired]
    [return: Description("The application-specific user settings.")]
    public UserManagementUserAttributeValueInfo[] UserManagementUserGetUserSettings(
      [ServiceParameter("ID"), ServiceRequired, Description("The user ID.")] string id)
    {
      ExceptionUtils.CheckParamNotNull("ID", id, true);
      IUser requestedUser;
      // Authorization is skipped only when the ID resolves to the calling user. For an ID that
      // does not resolve, the Read check runs first and GetUserById is reached only after it
      // passes.
      if (!this.Repository.TryGetUserById(id, out requestedUser) || this.IceNetUserName != requestedUser.Name)
        this.CheckAuthorization("System.Management", AuthorizationLevel.Read);
      IUser user = this.Repository.GetUserById(id);
      List<UserManagementUserAttributeValueInfo> settingInfoList = new List<UserManagementUserAttributeValueInfo>();
      RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser dataObj = null;
      UserManagementUtils.TryGetUserObject(this.Repository, user, out dataObj);
      IObjType userObjType = this.Repository.GetObjTypeByName("IceNet.UserManagement.User");
      // Language and Timezone are attributes of the user object itself, not relation attributes.
      // They are therefore added by hand under subject "User", ahead of the relation-based
      // settings. Without a business object they are reported as unassigned with "" as the value,
      // not null.
      settingInfoList.Add(new UserManagementUserAttributeValueInfo()
      {
        Subject = "User",
        DisplaySubject = ModelUtils.GetDisplayName(userObjType),
        Name = "Language",
        DisplayName = ModelUtils.GetDisplayName(userObjType.GetAttrDefByName("Language")),
        Description = ModelUtils.GetDescription(userObjType.GetAttrDefByName("Language")),
        ValueType = AttrValueType.String,
        IsBulk = false,
        IsValueAssigned = dataObj != null && dataObj.IsLanguageAssigned,
        Value = dataObj != null ? dataObj.Language : "",
        StringValue = dataObj != null ? dataObj.Language : ""
      });
      settingInfoList.Add(new UserManagementUserAttributeValueInfo()
      {
        Subject = "User",
        DisplaySubject = ModelUtils.GetDisplayName(userObjType),
        Name = "Timezone",
        DisplayName = ModelUtils.GetDisplayName(userObjType.GetAttrDefByName("Timezone")),
        Description = ModelUtils.GetDescription(userObjType.GetAttrDefByName("Timezone")),
        ValueType = AttrValueType.String,
        IsBulk = false,
        IsValueAssigned = dataObj != null && dataObj.IsTimezoneAssigned,
        Value = dataObj != null ? dataObj.Timezone : "",
        StringValue = dataObj != null ? dataObj.Timezone : ""
      });
      foreach (IRelType relType in userObjType.GetRelTypes(RelDirection.Reverse, false))
      {
        // From here the logic matches UserManagementUserGetUserAttributes, but with the
        // 12-character suffix "UserSettings". For example, "App.UiUserSettings" gives 18 - 3 - 1 -
        // 12 = 2 characters, "Ui".
        if (relType.Name.EndsWith("UserSettings"))
        {
          IObjType[] relatedTypes = relType.GetRelatedTypes(Direction.To);
          if (relatedTypes.Length == 1 && relatedTypes[0] == userObjType)
          {
            int dotIndex = relType.Name.LastIndexOf('.');
            if (dotIndex >= 0)
            {
              string subject = relType.Name.Substring(dotIndex + 1, relType.Name.Length - dotIndex - 1 - "UserSettings".Length);
              if (relType.CardinalityTo == Cardinality.C0_1)
              {
                IRelationship relationship;
                if (dataObj != null && dataObj.TryGetSingleRelationship(relType, RelDirection.Reverse, out relationship))
                {
                  foreach (RelAttrValue attrValue in relationship.GetAttrValues())
                  {
                    UserManagementUserAttributeValueInfo settingInfo = this.ToUserAttributeValueInfo(subject, attrValue.AttrDef, attrValue.IsValueAssigned, attrValue.Value);
                    this.MapAttributeEnum(attrValue.AttrDef, settingInfo);
                    settingInfoList.Add(settingInfo);
                  }
                }
                else
                {
                  foreach (IRelAttrDef attrDef in relType.GetAttrDefs())
                  {
                    UserManagementUserAttributeValueInfo settingInfo = this.ToUserAttributeValueInfo(subject, attrDef, false, null);
                    this.MapAttributeEnum(attrDef, settingInfo);
                    settingInfoList.Add(settingInfo);
                  }
                }
              }
            }
          }
        }
      }
      return settingInfoList.ToArray();
    }

    [ServiceMethod()]
    [ServiceCategory("IceNet.UserManagement")]
    [Description("Sets the application-specific user settings. In contrast to user attributes these can be updated by the users themselves.")]
    [return: ServiceRequired]
    public UserManagementUserAttributeValueInfo[] UserManagementUserSetUserSettings(
      [ServiceParameter("ID"), ServiceRequired, Description("The user ID.")] string id,
      [ServiceParameter("UserSettings"), ServiceRequired, Description("The application-specific user settings.")] UserManagementUserAttributeValueInfo[] userAttributes)
    {
      ExceptionUtils.CheckParamNotNull("ID", id, true);
      ExceptionUtils.CheckParamNotNull("UserAttributes", userAttributes);
      IUser requestedUser;
      // This is the same self-or-authorized rule as the read, but at Write level. A user may
      // change their own settings without System.Management rights.
      if (!this.Repository.TryGetUserById(id, out requestedUser) || this.IceNetUserName != requestedUser.Name)
        this.CheckAuthorization("System.Management", AuthorizationLevel.Write);
      IUser user = this.Repository.GetUserById(id);
      // UpdateUserSettings does the writes in one transaction. The fresh read afterwards applies
      // its own authorization, which a self-update passes through the same name match.
      this.Repository.ExecuteTransaction(() => this.UpdateUserSettings(user, userAttributes));
      return this.UserManagementUserGetUserSettings(id);
    }
  }
}
