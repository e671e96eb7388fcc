/*
 * Exposes user-management service operations backed by the repository: finding and reading or
 * writing per-user settings tables, switching which user holds a shared ExternalID, reading and
 * updating one configuration object, and resetting the common caches. A settings table is any
 * reverse relationship type of "IceNet.UserManagement.User" whose name ends in "UserSettings",
 * whose only From type is the user type and whose To cardinality is 0..n. The three settings-table
 * methods repeat this discovery on every call. Methods that act on a user skip the
 * "System.Management" authorization check when the caller's IceNetUserName matches that user.
 * Every write runs inside Repository.ExecuteTransaction. A nested PartyQuery type supplies fresh
 * parameter, result and compiled-query objects for party searches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Model.Base;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.CommonCache;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using IUser = RaltaDor.IceNet.Core.Database.UserManagement.IUser;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
  public partial class UserManagementService : IceNetService, IUserManagementService
  {
    /// <summary>
    /// One static logger under the category "ic.dm.um", shared by all service instances.
    /// </summary>
    protected static readonly ILogger s_pLog = LoggingUtils.GetLogger($"ic.dm.um");

    [ServiceMethod, ServiceCategory("IceNet.UserManagement")]
    [Description("Gets the application-specific user settings tables. In contrast to user attributes these can be updated by the users themselves.")]
    [return: ServiceParameter("UserSettingsTables"), ServiceRequired, Description("The application-specific user settings tables.")]
    public UserManagementUserAttributeTableInfo[] UserManagementGetUserSettingsTables()
    {
      var aSettingsTables = new List<UserManagementUserAttributeTableInfo>();
      var pUserType = Repository.GetObjTypeByName("IceNet.UserManagement.User");

      // Walks the relationship types that point at the user type, the same scan that the get and
      // set table methods repeat for a single subject.
      foreach (var pPartRelType in pUserType.GetRelTypes(RelDirection.Reverse, false))
      {
        if (pPartRelType.Name.EndsWith("UserSettings"))
        {
          var aPartRelatedTypes = pPartRelType.GetRelatedTypes(Direction.From);

          // Only relationships whose single From type is exactly the user type count, so a
          // settings relationship shared with other source types is left out.
          if (aPartRelatedTypes.Length == 1 && aPartRelatedTypes[0] == pUserType)
          {
            int iTypeSep = pPartRelType.Name.LastIndexOf('.');
            // A name without a dot yields no subject and is skipped.
            if (iTypeSep >= 0)
            {
              // Cuts the text between the last dot and the "UserSettings" suffix. For example,
              // "App.ThemeUserSettings" has length 21 and its dot at 3, so the substring starts at
              // 4 with length 21-3-1-12=5, giving "Theme".
              string sSubject = pPartRelType.Name.Substring(iTypeSep + 1, pPartRelType.Name.Length - iTypeSep - 1 - "UserSettings".Length);

              // Only 0..n relationships are offered as tables, because one user may hold many
              // rows.
              if (pPartRelType.CardinalityTo == Cardinality.C0_n)
              {
                var pSettingsTable = new UserManagementUserAttributeTableInfo
                {
                  Subject = sSubject,
                  DisplaySubject = ModelUtils.GetDisplayName(pPartRelType)
                };
                aSettingsTables.Add(pSettingsTable);
              }
            }
          }
        }
      }
      return aSettingsTables.ToArray();
    }

    [ServiceMethod, ServiceCategory("IceNet.UserManagement")]
    [Description("Gets the application-specific user settings table values. In contrast to user attributes these can be updated by the users themselves.")]
    public void UserManagementUserGetUserSettingsTable(
      [ServiceParameter("ID"), ServiceRequired, Description("The user ID.")] string id,
      [ServiceParameter("Subject"), ServiceRequired, Description("The settings subject.")] string subject,
      [ServiceParameter("TableColumns"), ServiceRequired, Description("The table columns.")] out UserManagementUserAttributeTableColumnInfo[] aColumns,
      [ServiceParameter("TableRows"), ServiceRequired, Description("The table rows.")] out UserManagementUserAttributeTableRowInfo[] aRows
    )
    {
      ExceptionUtils.CheckParamNotNull("ID", id);
      ExceptionUtils.CheckParamNotNull("Subject", subject);

      IUser pUser;
      // Callers reading their own settings need no management right. Any other target, including
      // an id that TryGetUserById cannot resolve, requires Read on "System.Management".
      if (!(Repository.TryGetUserById(id, out pUser) && IceNetUserName == pUser.Name))
        CheckAuthorization("System.Management", AuthorizationLevel.Read);

      var pCompUser = Repository.GetUserById(id);
      // The boolean result is ignored. When no user object exists, pIceNetUser stays null and the
      // method returns the columns with zero rows.
      UserManagementUtils.TryGetUserObject(Repository, pCompUser, out BusinessObjects.IUser pIceNetUser);

      var pUserType = Repository.GetObjTypeByName("IceNet.UserManagement.User");
      IRelType pSettingsTable = null;
      foreach (var pPartRelType in pUserType.GetRelTypes(RelDirection.Reverse, false))
      {
        // The leading dot in the suffix makes "Theme" match "App.ThemeUserSettings" but not
        // "App.DarkThemeUserSettings".
        if (pPartRelType.Name.EndsWith($".{subject}UserSettings"))
        {
          var aPartRelatedTypes = pPartRelType.GetRelatedTypes(Direction.From);

          if (aPartRelatedTypes.Length == 1 && aPartRelatedTypes[0] == pUserType)
          {
            if (pPartRelType.CardinalityTo == Cardinality.C0_n)
            {
              // The loop does not stop at a match, so if several relationship types qualify, the
              // last one enumerated is used.
              pSettingsTable = pPartRelType;
            }
          }
        }
      }
      // An unknown or non-table subject fails before any output parameter is assigned.
      if (pSettingsTable == null)
        throw new System.ApplicationException($"UserManagementUserGetUserSettingsTable error: Subject [{subject}] not found.");

      {
        var aTableColumns = new List<UserManagementUserAttributeTableColumnInfo>();
        // Columns follow the relationship's attribute definition order.
        foreach (var pAttrDef in pSettingsTable.GetAttrDefs())
        {
          var pColumn = ToUserAttributeTableColumnInfo(pAttrDef);
          aTableColumns.Add(pColumn);
        }
        aColumns = aTableColumns.ToArray();
      }

      {
        var aTableRows = new List<UserManagementUserAttributeTableRowInfo>();
        if (pIceNetUser != null)
        {
          // Each forward relationship of the user over this type becomes one row.
          var aRelationships = pIceNetUser.GetRelationships(pSettingsTable, RelDirection.Forward);
          foreach (var pRelationship in aRelationships)
          {
            var aValues = pRelationship.GetAttrValues();
            var pRow = new UserManagementUserAttributeTableRowInfo
            {
              Values = new UserManagementUserAttributeTableValueInfo[aValues.Length]
            };
            // Values are converted by position. IsValueAssigned is passed along so that an
            // unassigned value can be told apart from an assigned empty one.
            for (int iColumn = 0; iColumn < aValues.Length; iColumn++)
            {
              var pValue = ToUserAttributeTableValueInfo(aValues[iColumn].AttrDef, aValues[iColumn].IsValueAssigned, aValues[iColumn].Value);
              pRow.Values[iColumn] = pValue;
            }
            aTableRows.Add(pRow);
          }
        }
        aRows = aTableRows.ToArray();
      }
    }

    [ServiceMethod, ServiceCategory("IceNet.UserManagement")]
    [Description("Sets the application-specific user settings table. In contrast to user attributes these can be updated by the users themselves.")]
    public void UserManagementUserSetUserSettingsTable(
      [ServiceParameter("ID"), ServiceRequired, Description("The user ID.")] string id,
      [ServiceParameter("Subject"), ServiceRequired, Description("The settings subject.")] string subject,
      [ServiceParameter("TableRows"), ServiceRequired, Description("The table rows.")] UserManagementUserAttributeTableRowInfo[] aRows
    )
    {
      ExceptionUtils.CheckParamNotNull("ID", id);
      ExceptionUtils.CheckParamNotNull("TableRows", aRows);

      IUser pUser;
      // Same self-access rule as the read method, but a foreign user requires Write rather than
      // Read.
      if (!(Repository.TryGetUserById(id, out pUser) && IceNetUserName == pUser.Name))
        CheckAuthorization("System.Management", AuthorizationLevel.Write);

      var pCompUser = Repository.GetUserById(id);

      var pUserType = Repository.GetObjTypeByName("IceNet.UserManagement.User");
      IRelType pSettingsTable = null;
      foreach (var pPartRelType in pUserType.GetRelTypes(RelDirection.Reverse, false))
      {
        if (pPartRelType.Name.EndsWith($".{subject}UserSettings"))
        {
          var aPartRelatedTypes = pPartRelType.GetRelatedTypes(Direction.From);

          if (aPartRelatedTypes.Length == 1 && aPartRelatedTypes[0] == pUserType)
          {
            if (pPartRelType.CardinalityTo == Cardinality.C0_n)
            {
              pSettingsTable = pPartRelType;
            }
          }
        }
      }
      // The subject is resolved before the transaction opens, so an unknown subject changes
      // nothing.
      if (pSettingsTable == null)
        throw new System.ApplicationException($"UserManagementUserSetUserSettingsTable error: Subject [{subject}] not found.");

      // The rows hang off the user object and are written positionally by the helper, which
      // also resets the user's cached data.
      Repository.ExecuteTransaction(delegate
      {
        UpdateUserSettingsTable(pCompUser, pSettingsTable, aRows);
      });
    }

    [ServiceMethod, ServiceCategory("IceNet.UserManagement")]
    [Description("Retrieves mapping alternatives based on ExternalID pattern, including itself.")]
    [return: ServiceParameter("MappingAlternatives"), ServiceRequired, Description("The mapping alternatives based on ExternalID pattern, including itself.")]
    public UserManagementPartyInfo[] UserManagementUserGetExternalIdAlternatives(
      [ServiceParameter("ID"), ServiceRequired, Description("The ID of the user.")] string id
    )
    {
      ExceptionUtils.CheckParamNotNull("ID", id);

      var pBaseUser = Repository.GetUserById(id);

      // Only the user themselves may list alternatives without Write on "System.Management".
      // GetUserById is called before the check, so the id is resolved first.
      if (IceNetUserName != pBaseUser.Name)
        CheckAuthorization("System.Management", AuthorizationLevel.Write);

      // The candidate users come from GetInactiveUsers for the base user, and each is converted
      // with ToPartyInfo.
      var aUsers = GetInactiveUsers(pBaseUser);
      return aUsers.Select(u => ToPartyInfo(Repository, u)).ToArray();
    }

    [ServiceMethod, ServiceCategory("IceNet.UserManagement")]
    [Description("Sets a specific user as currently mapped user among all mapping alternatives based on ExternalID pattern. This method fails, if the ExternalID is empty.")]
    public void UserManagementUserSetExternalIdMapping(
      [ServiceParameter("ID"), ServiceRequired, Description("The ID of the user.")] string id
    )
    {
      ExceptionUtils.CheckParamNotNull("ID", id);

      var pNewUser = Repository.GetUserById(id);
      // The alternatives are collected before authorization because the check depends on them.
      var pUserAlternatives = GetInactiveUsers(pNewUser);

      // A caller whose own account is among the alternatives may switch the mapping without the
      // management right.
      if (!pUserAlternatives.Any(u => IceNetUserName == u.Name))
        CheckAuthorization("System.Management", AuthorizationLevel.Write);

      string sCommonPattern;

      // The shared pattern is taken from the target user's current ExternalId. A null or empty
      // result aborts at the next check before any user is modified.
      sCommonPattern = ExtractPersonId(pNewUser.ExternalId);
      if (string.IsNullOrEmpty(sCommonPattern))
        throw new ApplicationException($"Unable to set alternative user: common ExternalID must not be empty.");

      // All ExternalId changes happen in one transaction, so the alternatives and the mapped user
      // are renamed together or not at all.
      Repository.ExecuteTransaction(delegate
      {
        foreach (var pUserAlternative in pUserAlternatives)
        {
          // The alternatives keep the common pattern with a number of their own ("u1:7"), so they
          // stay alternatives of the mapped user, which alone gets the bare pattern.
          pUserAlternative.ExternalId = sCommonPattern + ":" + pUserAlternative.Id;
        }
        // This is assigned after the loop, so if the target also appears among the alternatives,
        // it ends up with the bare pattern rather than a numbered one.
        pNewUser.ExternalId = sCommonPattern;
      });
    }

    [ServiceMethod, ServiceCategory("IceNet.UserManagement")]
    [Description("Gets the user management configuration settings.")]
    [return: ServiceParameter("Config"), ServiceRequired, Description("The user management configuration settings.")]
    public UserManagementConfigInfo UserManagementConfigGetInfo()
    {
      // Unlike the user-level methods, there is no self-access shortcut here: reading the config
      // always needs management Read.
      CheckAuthorization("System.Management", AuthorizationLevel.Read);

      var pConfigInfo = new UserManagementConfigInfo();
      // When no config object exists under the key, a default-constructed info object with unset
      // fields is returned.
      if (Repository.TryGetByKey("Config.IceNet.UserManagement", out IUserManagementConfig pConfig))
      {
        pConfigInfo.UserDisplayTextFormat = pConfig.UserDisplayTextFormat;
        pConfigInfo.TeamDisplayTextFormat = pConfig.TeamDisplayTextFormat;
        pConfigInfo.DefaultLanguage = pConfig.DefaultLanguage;
        pConfigInfo.DefaultTimezone = pConfig.DefaultTimezone;
      }
      return pConfigInfo;
    }

    [ServiceMethod, ServiceCategory("IceNet.UserManagement")]
    [Description("Updates the user management configuration settings.")]
    public void UserManagementConfigUpdate(
      [ServiceParameter("Config"), ServiceRequired, Description("The user management configuration settings.")] UserManagementConfigInfo pConfigInfo
    )
    {
      ExceptionUtils.CheckParamNotNull("Config", pConfigInfo);

      CheckAuthorization("System.Management", AuthorizationLevel.Write);

      Repository.ExecuteTransaction(delegate
      {
        // A missing config object is created inside the same transaction, so it exists before the
        // fields are written.
        if (!Repository.TryGetByKey("Config.IceNet.UserManagement", out IUserManagementConfig pConfig))
          pConfig = ConfigUtils.GetOrCreateConfigObject<IUserManagementConfig>(Repository, "Config.IceNet.UserManagement",
            Repository.GetObjTypeByName("IceNet.UserManagement.UserManagementConfig"), "Config.IceNet.UserManagement", "");

        // All four fields are overwritten from the input, including any that the caller left null.
        pConfig.UserDisplayTextFormat = pConfigInfo.UserDisplayTextFormat;
        pConfig.TeamDisplayTextFormat = pConfigInfo.TeamDisplayTextFormat;
        pConfig.DefaultLanguage = pConfigInfo.DefaultLanguage;
        pConfig.DefaultTimezone = pConfigInfo.DefaultTimezone;
      });
    }

    [ServiceMethod, ServiceCategory("IceNet.UserManagement")]
    [Description("Resets all user management common cache data.")]
    public void UserManagementCacheReset()
    {
      CheckAuthorization("System.Management", AuthorizationLevel.Write);

      Repository.ExecuteTransaction(delegate 
      {
        // UserDataCache is keyed by user name, so each user's entry is reset separately.
        foreach (var pUser in Repository.GetUsers())
        {
          CommonCacheBase<CommonCache.UserDataCache>.Reset(Repository, pUser.Name);
        }
        // The search index and session caches are reset with a null key, clearing each as a whole
        // rather than per user.
        CommonCacheBase<CommonCache.PartySearchIndexCache>.Reset(Repository, null);
        CommonCacheBase<CommonCache.UserSessionDataCache>.Reset(Repository, null);
      });
    }

    public UserManagementService() { }

    internal partial class PartyQuery : IQuerySpecificationImpl
    {
      /// <summary>
      /// The repository argument is not used. Every call returns a new CompiledQuery.
      /// </summary>
      public ICompiledQuery Compile(IDatabaseRepository pRepository)
      {
        return new CompiledQuery();
      }

      /// <summary>
      /// Returns a fresh Parameters object with default field values, ready for the caller to fill
      /// in.
      /// </summary>
      public IQueryParameters GetParameters()
      {
        return new Parameters();
      }

      public class Parameters : IQueryParameters
      {
        public UserManagementPartyQueryKind Kind;
        public string SearchText;
        public bool ExactMatch;
        public bool IncludeInactive;
        public string Filter;
        /// <summary>
        /// Starts as an empty list, so callers can append (field, order) pairs without creating it
        /// first.
        /// </summary>
        public List<Tuple<UserManagementPartyQueryFieldType, SortOrder>> SortFields = new List<Tuple<UserManagementPartyQueryFieldType, SortOrder>>();
        public int Offset;
        public int Limit;
      }

      public class Result : IQueryResult
      {
        /// <summary>
        /// Starts as an empty list, so an empty result still has a non-null Parties collection.
        /// </summary>
        public List<UserManagementPartyInfo> Parties = new List<UserManagementPartyInfo>();
      }

      public partial class CompiledQuery : ICompiledQueryImpl
      {
        /// <summary>
        /// Gives the compiled query the same fresh Parameters type as PartyQuery.GetParameters.
        /// </summary>
        public IQueryParameters GetParameters()
        {
          return new Parameters();
        }
      }
    }
  }
}
