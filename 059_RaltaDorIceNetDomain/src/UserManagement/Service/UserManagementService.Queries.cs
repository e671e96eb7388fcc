/*
 * Builds and runs one SQL query that lists parties (users, groups and roles) with their creator
 * and modifier names and the user profile attributes, then turns each row into a
 * UserManagementPartyInfo. A caller gets a CompiledQuery from Compile and a Parameters object from
 * GetParameters, fills it in, and passes both to Execute. Execute looks up the attribute
 * definition ids of the user object type and writes them into the SQL. It adapts the SQL to
 * Oracle, MySQL or SQL Server, binds the base party and paging values, and reads the rows into
 * display-ready results. When a text filter is set, filtering and paging happen in memory after
 * the rows are read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
    public partial class UserManagementService
    {
        #region Queries

        internal partial class GetPartyListQuery : IQuerySpecificationImpl, IQuerySpecification
        {
            public partial class CompiledQuery : ICompiledQueryImpl, ICompiledQuery
            {
                /// <summary>
                /// Runs one database round trip per call and keeps nothing between calls. The rows
                /// come back ordered, are paged in SQL unless a text filter is set, and each row
                /// gets its display text computed from the repository's UserManagementConfig.
                /// </summary>
                public IQueryResult Execute(IDatabaseRepository repository, IDbConnection connection, ICommandFactory commandFactory, IQueryParameters queryParameters)
                {
                    // This direct cast throws InvalidCastException unless the caller passes the
                    // Parameters instance returned by GetParameters.
                    Parameters parameters = (Parameters)queryParameters;
                    QueryResult result = new QueryResult();

                    #region Determine attribute def IDs

                    // Each id starts as "-1" and is written straight into its LEFT OUTER JOIN
                    // condition. If the user object type or a named attribute is not found, that
                    // join compares c_attrdefid with -1, and the column reads as empty or its
                    // default unless a definition has that id.
                    string attrId_FirstName = "-1";
                    string attrId_LastName = "-1";
                    string attrId_EmailAddress = "-1";
                    string attrId_PhoneNumber = "-1";
                    string attrId_MobilePhoneNumber = "-1";
                    string attrId_Department = "-1";
                    string attrId_Company = "-1";
                    string attrId_ActiveUntil = "-1";
                    string attrId_LastLogonAttempt = "-1";
                    string attrId_FailedLogonAttempts = "-1";
                    string attrId_Timezone = "-1";
                    string attrId_Language = "-1";

                    // Attribute definitions are looked up by name on the user object type each
                    // time Execute runs, because their ids are specific to the repository.
                    if (repository.TryGetObjTypeByName("IceNet.UserManagement.User", out IObjType userObjType))
                    {
                        foreach (IAttrDef attrDef in userObjType.GetAttrDefs(false))
                        {
                            // Matching is by exact, case-sensitive name. Any other attribute
                            // definition is ignored, and when a name occurs twice the later id
                            // wins.
                            if (attrDef.Name == "FirstName") attrId_FirstName = attrDef.Id;
                            else if (attrDef.Name == "LastName") attrId_LastName = attrDef.Id;
                            else if (attrDef.Name == "EmailAddress") attrId_EmailAddress = attrDef.Id;
                            else if (attrDef.Name == "PhoneNumber") attrId_PhoneNumber = attrDef.Id;
                            else if (attrDef.Name == "MobilePhoneNumber") attrId_MobilePhoneNumber = attrDef.Id;
                            else if (attrDef.Name == "Department") attrId_Department = attrDef.Id;
                            else if (attrDef.Name == "Company") attrId_Company = attrDef.Id;
                            else if (attrDef.Name == "ActiveUntil") attrId_ActiveUntil = attrDef.Id;
                            else if (attrDef.Name == "LastLogonAttempt") attrId_LastLogonAttempt = attrDef.Id;
                            else if (attrDef.Name == "FailedLogonAttempts") attrId_FailedLogonAttempts = attrDef.Id;
                            else if (attrDef.Name == "Timezone") attrId_Timezone = attrDef.Id;
                            else if (attrDef.Name == "Language") attrId_Language = attrDef.Id;
                        }
                    }

                    #endregion

                    #region Build SQL

                    // The database family decides three dialect details: the bind prefix (":" on
                    // Oracle, "@" elsewhere), the string concatenation operator, and how
                    // c_inactive is tested and read.
                    bool isOracle = repository.Database.DatabaseFamily == DatabaseFamily.Oracle;
                    bool isMySql = repository.Database.DatabaseFamily == DatabaseFamily.MySql;
                    bool usePlusConcat = repository.Database.DatabaseFamily == DatabaseFamily.SqlServer;
                    // SQL Server joins strings with "+", while the other families use "||". This
                    // is needed to build the alias key 'IceNet.User.' plus the party name that
                    // links a party to its user object instance.
                    string concatOp = usePlusConcat ? "+" : "||";

                    // Determine pagination mode: with a text filter, paging is applied after filtering
                    bool hasTextFilter = !string.IsNullOrEmpty(parameters.FilterText);
                    // With a text filter, SQL paging is turned off, giving offset 0 and no FETCH,
                    // so every matching row comes back. Paging is then redone in memory after the
                    // filter, so a page holds only filtered rows.
                    int pageOffset = hasTextFilter ? 0 : parameters.Offset;
                    int pageSize = hasTextFilter ? 0 : parameters.Count;

                    IDbCommand command = commandFactory.CreateCommand(connection);
                    StringBuilder sql = new();
                    // The SELECT order fixes the reader indices used below: 0–11 are party columns
                    // and 12–23 are user attributes. Adding or moving a column means renumbering
                    // every GetXxx call. The joins to pc and pm are INNER, so a party whose
                    // creator or modifier has no t_partyinfo row is dropped.
                    sql.Append(
"SELECT pi.c_id,\n" +
"       pi.c_name,\n" +
"       pi.c_descr,\n" +
"       py.c_type,\n" +
"       py.c_inactive,\n" +
"       py.c_lastactive,\n" +
"       py.c_externalid,\n" +
"       py.c_pwdhash,\n" +
"       pc.c_name,\n" +
"       py.c_crtd_on,\n" +
"       pm.c_name,\n" +
"       py.c_mdfd_on,\n" +
"       ai_fn.c_value,\n" +
"       ai_ln.c_value,\n" +
"       ai_em.c_value,\n" +
"       ai_pn.c_value,\n" +
"       ai_mn.c_value,\n" +
"       ai_dp.c_value,\n" +
"       ai_cp.c_value,\n" +
"       ai_au.c_value,\n" +
"       ai_ll.c_value,\n" +
"       ai_fl.c_value,\n" +
"       ai_tz.c_value,\n" +
"       ai_lg.c_value\n" +
"FROM t_partyinfo pi\n" +
"INNER JOIN t_party py ON pi.c_id = py.c_id\n" +
"INNER JOIN t_partyinfo pc ON py.c_crtd_by = pc.c_id\n" +
"INNER JOIN t_partyinfo pm ON py.c_mdfd_by = pm.c_id\n" +
"LEFT OUTER JOIN t_alias_object ky ON 'IceNet.User.' " + concatOp + " pi.c_name = ky.c_aliasid\n" +
"LEFT OUTER JOIN t_objinst OI on ky.c_id = oi.c_id\n" +
"LEFT OUTER JOIN t_attrinst ai_fn      ON oi.c_id = ai_fn.c_objid AND ai_fn.c_attrdefid = " + attrId_FirstName + "\n" +
"LEFT OUTER JOIN t_attrinst ai_ln      ON oi.c_id = ai_ln.c_objid AND ai_ln.c_attrdefid = " + attrId_LastName + "\n" +
"LEFT OUTER JOIN t_attrinst ai_em      ON oi.c_id = ai_em.c_objid AND ai_em.c_attrdefid = " + attrId_EmailAddress + "\n" +
"LEFT OUTER JOIN t_attrinst ai_pn      ON oi.c_id = ai_pn.c_objid AND ai_pn.c_attrdefid = " + attrId_PhoneNumber + "\n" +
"LEFT OUTER JOIN t_attrinst ai_mn      ON oi.c_id = ai_mn.c_objid AND ai_mn.c_attrdefid = " + attrId_MobilePhoneNumber + "\n" +
"LEFT OUTER JOIN t_attrinst ai_dp      ON oi.c_id = ai_dp.c_objid AND ai_dp.c_attrdefid = " + attrId_Department + "\n" +
"LEFT OUTER JOIN t_attrinst ai_cp      ON oi.c_id = ai_cp.c_objid AND ai_cp.c_attrdefid = " + attrId_Company + "\n" +
"LEFT OUTER JOIN t_attrinst_date ai_au ON oi.c_id = ai_au.c_objid AND ai_au.c_attrdefid = " + attrId_ActiveUntil + "\n" +
"LEFT OUTER JOIN t_attrinst_date ai_ll ON oi.c_id = ai_ll.c_objid AND ai_ll.c_attrdefid = " + attrId_LastLogonAttempt + "\n" +
"LEFT OUTER JOIN t_attrinst_int ai_fl  ON oi.c_id = ai_fl.c_objid AND ai_fl.c_attrdefid = " + attrId_FailedLogonAttempts + "\n" +
"LEFT OUTER JOIN t_attrinst ai_tz      ON oi.c_id = ai_tz.c_objid AND ai_tz.c_attrdefid = " + attrId_Timezone + "\n" +
"LEFT OUTER JOIN t_attrinst ai_lg      ON oi.c_id = ai_lg.c_objid AND ai_lg.c_attrdefid = " + attrId_Language + "\n");

                    // Every kind except All appends exactly one WHERE clause. Any AND added later
                    // relies on that.
                    if (parameters.QueryKind != UserManagementPartyQueryKind.All)
                    {
                        if (parameters.QueryKind == UserManagementPartyQueryKind.Teams)
                        {
                            // Teams covers both groups ('G') and roles ('R').
                            sql.Append("WHERE (py.c_type = 'G' OR py.c_type = 'R')\n");
                        }
                        else if (parameters.QueryKind == UserManagementPartyQueryKind.Groups)
                        {
                            sql.Append("WHERE py.c_type = 'G'\n");
                        }
                        else if (parameters.QueryKind == UserManagementPartyQueryKind.Roles)
                        {
                            sql.Append("WHERE py.c_type = 'R'\n");
                        }
                        else if (parameters.QueryKind == UserManagementPartyQueryKind.Users)
                        {
                            sql.Append("WHERE py.c_type = 'U'\n");
                        }
                        else if (parameters.QueryKind == UserManagementPartyQueryKind.Members)
                        {
                            // Members lists the direct members of the base party, that is, the
                            // t_member rows whose c_roleid is the base party.
                            sql.Append("WHERE pi.c_id IN (\n" +
"    SELECT mb.c_memberid FROM t_member mb\n" +
"    WHERE mb.c_roleid = " + (isOracle ? ":" : "@") + "base_party_id\n" +
")\n");
                        }
                        else if (parameters.QueryKind == UserManagementPartyQueryKind.EffectiveMembers)
                        {
                            // EffectiveMembers reads t_member_cache instead of t_member. Rows
                            // where the party equals the user are excluded, so the base party
                            // never lists itself.
                            sql.Append("WHERE pi.c_id IN (\n" +
"    SELECT mc.c_userid FROM t_member_cache mc\n" +
"    WHERE mc.c_partyid = " + (isOracle ? ":" : "@") + "base_party_id\n" +
"    AND mc.c_partyid != mc.c_userid\n" +
")\n");
                        }
                        else if (parameters.QueryKind == UserManagementPartyQueryKind.Memberships)
                        {
                            // Memberships goes the other way: it lists the roles and groups that
                            // the base party belongs to directly.
                            sql.Append("WHERE pi.c_id IN (\n" +
"    SELECT mb.c_roleid FROM t_member mb\n" +
"    WHERE mb.c_memberid = " + (isOracle ? ":" : "@") + "base_party_id\n" +
")\n");
                        }
                        else if (parameters.QueryKind == UserManagementPartyQueryKind.EffectiveMemberships)
                        {
                            // EffectiveMemberships reads the same cache keyed by user, again
                            // leaving out the self row.
                            sql.Append("WHERE pi.c_id IN (\n" +
"    SELECT mc.c_partyid FROM t_member_cache mc\n" +
"    WHERE mc.c_userid = " + (isOracle ? ":" : "@") + "base_party_id\n" +
"    AND mc.c_partyid != mc.c_userid\n" +
")\n");
                        }
                        else
                        {
                            // ThrowInternalError is called rather than thrown here, so any code
                            // after it depends on ExceptionUtils.ThrowInternalError never returning.
                            ExceptionUtils.ThrowInternalError(null, "Invalid QueryKind.");
                        }
                    }

                    // This is true exactly when one of the branches above appended a WHERE; the
                    // only branch that does not append one throws instead.
                    bool whereClauseAdded = parameters.QueryKind != UserManagementPartyQueryKind.All;

                    // Add filter for active / inactive parties
                    if (parameters.OnlyActive)
                    {
                        // On MySQL, c_inactive is treated as a boolean, so OnlyActive with kind
                        // All gives "WHERE NOT py.c_inactive". Other families compare with zero,
                        // giving "WHERE py.c_inactive = 0".
                        sql.Append((whereClauseAdded ? "AND" : "WHERE") + (isMySql ? " NOT" : "") + " py.c_inactive" + (!isMySql ? " = 0" : "") + "\n");
                        whereClauseAdded = true;
                    }
                    if (parameters.OnlyInactive)
                    {
                        // On MySQL this gives "AND py.c_inactive" (or WHERE); other families give
                        // "py.c_inactive != 0".
                        sql.Append((whereClauseAdded ? "AND" : "WHERE") + " py.c_inactive" + (!isMySql ? " != 0" : "") + "\n");
                        whereClauseAdded = true;
                    }

                    // Add ORDER BY
                    if (parameters.SortFields.Count > 0)
                    {
                        // Sort fields are applied in list order, so the first tuple is the main
                        // key.
                        sql.Append("ORDER BY");
                        for (int i = 0; i < parameters.SortFields.Count; i++)
                        {
                            // Each SortFields entry pairs a field (Item1) with a direction
                            // (Item2). Any direction other than Ascending becomes DESC.
                            UserManagementPartyQueryFieldType queryFieldType = parameters.SortFields[i].Item1;

                            // Only the columns mapped below can be sorted on. ActiveUntil,
                            // LastLogonAttempt and FailedLogonAttempts have no case and hit the
                            // default, which throws.
                            string field = "";
                            switch (queryFieldType)
                            {
                                case UserManagementPartyQueryFieldType.Id:
                                    field = "py.c_id";
                                    break;
                                case UserManagementPartyQueryFieldType.Name:
                                    field = "pi.c_name";
                                    break;
                                case UserManagementPartyQueryFieldType.Description:
                                    field = "pi.c_descr";
                                    break;
                                case UserManagementPartyQueryFieldType.CreatedBy:
                                    field = "pc.c_name";
                                    break;
                                case UserManagementPartyQueryFieldType.CreatedOn:
                                    field = "py.c_crtd_on";
                                    break;
                                case UserManagementPartyQueryFieldType.ChangedBy:
                                    field = "pm.c_name";
                                    break;
                                case UserManagementPartyQueryFieldType.ChangedOn:
                                    field = "py.c_mdfd_on";
                                    break;
                                case UserManagementPartyQueryFieldType.FirstName:
                                    field = "ai_fn.c_value";
                                    break;
                                case UserManagementPartyQueryFieldType.LastName:
                                    field = "ai_ln.c_value";
                                    break;
                                case UserManagementPartyQueryFieldType.EmailAddress:
                                    field = "ai_em.c_value";
                                    break;
                                case UserManagementPartyQueryFieldType.PhoneNumber:
                                    field = "ai_pn.c_value";
                                    break;
                                case UserManagementPartyQueryFieldType.MobilePhoneNumber:
                                    field = "ai_mn.c_value";
                                    break;
                                case UserManagementPartyQueryFieldType.Department:
                                    field = "ai_dp.c_value";
                                    break;
                                case UserManagementPartyQueryFieldType.Company:
                                    field = "ai_cp.c_value";
                                    break;
                                case UserManagementPartyQueryFieldType.Timezone:
                                    field = "ai_tz.c_value";
                                    break;
                                case UserManagementPartyQueryFieldType.Language:
                                    field = "ai_lg.c_value";
                                    break;
                                default:
                                    // An unmapped field type fails the whole query before any SQL
                                    // is run.
                                    throw new ApplicationException("Invalid UserManagementPartyQueryFieldType value.");
                            }

                            // Example: sorting by [(LastName, Ascending), (CreatedOn, Descending)]
                            // produces "ORDER BY ai_ln.c_value ASC, py.c_crtd_on DESC".
                            sql.Append((i == 0 ? " " : ", ") + field + " " + (parameters.SortFields[i].Item2 == SortOrder.Ascending ? "ASC" : "DESC"));
                        }
                        sql.Append("\n");
                    }
                    else
                    {
                        // Without explicit sort fields, rows are ordered by party name. This keeps
                        // the OFFSET clause below always preceded by an ORDER BY.
                        sql.Append("ORDER BY pi.c_name\n");
                    }

                    // OFFSET is always emitted, even when its value is 0, so the pg_offset
                    // parameter is always bound below.
                    sql.Append("OFFSET " + (isOracle ? ":" : "@") + "pg_offset ROWS\n");
                    // A page size of 0, from a zero Count or an active text filter, leaves out
                    // FETCH, so all rows from the offset onward are returned. Example: Offset 20
                    // and Count 10 give OFFSET 20 ROWS FETCH NEXT 10 ROWS ONLY.
                    if (pageSize > 0)
                    {
                        sql.Append("FETCH NEXT " + (isOracle ? ":" : "@") + "pg_size ROWS ONLY\n");
                    }

                    string fullSql = sql.ToString();
                    s_pLog.DebugFormat("SQL: \n" + fullSql);

                    command.CommandType = CommandType.Text;
                    command.CommandText = fullSql;

                    // Only the four membership kinds refer to base_party_id in their SQL, so it is
                    // bound only for them.
                    if (parameters.QueryKind == UserManagementPartyQueryKind.Members || parameters.QueryKind == UserManagementPartyQueryKind.EffectiveMembers || parameters.QueryKind == UserManagementPartyQueryKind.Memberships || parameters.QueryKind == UserManagementPartyQueryKind.EffectiveMemberships)
                    {
                        // BasePartyId must be an integer in invariant format. Null, empty or
                        // non-numeric text throws before the command runs.
                        if (!int.TryParse(parameters.BasePartyId, NumberStyles.Integer, CultureInfo.InvariantCulture, out int basePartyId))
                        {
                            throw new ApplicationException("Invalid BasePartyId parameter value.");
                        }
                        commandFactory.AddInputParameter(command, "base_party_id", ParameterType.Int, 4, basePartyId);
                    }

                    // The bound parameter names match the placeholders written above. The factory
                    // is given the names without the ":" or "@" prefix.
                    commandFactory.AddInputParameter(command, "pg_offset", ParameterType.Int, 4, pageOffset);
                    if (pageSize > 0)
                    {
                        // This is bound only when FETCH was emitted; in that case pageSize is
                        // greater than 0 and equals Count.
                        commandFactory.AddInputParameter(command, "pg_size", ParameterType.Int, 4, parameters.Count);
                    }

                    #endregion

                    // These repository-specific settings control how GetDisplayText builds each
                    // row's display text.
                    UserManagementConfig settings = RepositoryConfigBase<UserManagementConfig>.Settings[repository];

                    #region Execute query

                    {
                        using IDataReader reader = command.ExecuteReader();

                        // Rows are read one at a time in the SQL order, so the result list keeps
                        // the ORDER BY sequence.
                        while (reader.Read())
                        {
                            UserManagementPartyInfo part = new UserManagementPartyInfo();

                            // The numeric party id is returned as an invariant-culture string; for
                            // example, 42 becomes "42".
                            int k = reader.GetInt32(0);
                            part.Id = k.ToString(CultureInfo.InvariantCulture);
                            part.Name = reader.GetString(1);
                            part.Description = reader.IsDBNull(2) ? "" : reader.GetString(2);
                            // Any type code other than U, G or R makes ParsePartyType throw, which
                            // ends reading for the whole result.
                            part.PartyType = ParsePartyType(reader.GetString(3));
                            // Oracle returns c_inactive as a number, where any nonzero value means
                            // inactive. The other families return a boolean.
                            part.IsInactive = isOracle ? reader.GetInt32(4) != 0 : reader.GetBoolean(4);
                            part.LastActiveOn = DateTimeUtils.AsUtc(reader.GetDateTime(5));
                            part.ExternalId = reader.IsDBNull(6) ? "" : reader.GetString(6);
                            // A party counts as having a password only if the hash column is
                            // non-null and non-empty.
                            part.HasPassword = !reader.IsDBNull(7) && reader.GetString(7).Length > 0;
                            // Whether a party is built in is decided from its name alone.
                            part.IsBuiltIn = DatabaseUtils.IsBuiltInPartyName(reader.GetString(1));
                            part.CreatedBy = reader.GetString(8);
                            part.CreatedOn = DateTimeUtils.AsUtc(reader.GetDateTime(9));
                            part.ChangedBy = reader.GetString(10);
                            part.ChangedOn = DateTimeUtils.AsUtc(reader.GetDateTime(11));

                            // User attribute columns are read only for users. Missing text values
                            // become "", missing dates become DateTimeUtils.MinValueUtc, and
                            // missing counts become 0.
                            if (part.PartyType == UserManagementPartyType.User)
                            {
                                part.UserData = new UserManagementUserDataInfo()
                                {
                                    FirstName = reader.IsDBNull(12) ? "" : reader.GetString(12),
                                    LastName = reader.IsDBNull(13) ? "" : reader.GetString(13),
                                    EmailAddress = reader.IsDBNull(14) ? "" : reader.GetString(14),
                                    PhoneNumber = reader.IsDBNull(15) ? "" : reader.GetString(15),
                                    MobilePhoneNumber = reader.IsDBNull(16) ? "" : reader.GetString(16),
                                    Department = reader.IsDBNull(17) ? "" : reader.GetString(17),
                                    Company = reader.IsDBNull(18) ? "" : reader.GetString(18),
                                    ActiveUntil = reader.IsDBNull(19) ? DateTimeUtils.MinValueUtc : DateTimeUtils.AsUtc(reader.GetDateTime(19)),
                                    LastLogonAttempt = reader.IsDBNull(20) ? DateTimeUtils.MinValueUtc : DateTimeUtils.AsUtc(reader.GetDateTime(20)),
                                    FailedLogonAttempts = reader.IsDBNull(21) ? 0 : reader.GetInt64(21),
                                    Timezone = reader.IsDBNull(22) ? "" : reader.GetString(22),
                                    Language = reader.IsDBNull(23) ? "" : reader.GetString(23)
                                };
                            }

                            // Users pass their profile fields to GetDisplayText. Groups and roles
                            // pass nulls for those fields, and their type is converted with
                            // ToPartyType.
                            if (part.PartyType == UserManagementPartyType.User)
                            {
                                part.DisplayText = UserManagementUtils.GetDisplayText(
                                    settings,
                                    PartyType.User,
                                    part.Name,
                                    part.Description,
                                    part.UserData.FirstName,
                                    part.UserData.LastName,
                                    part.UserData.Department,
                                    part.UserData.Company,
                                    part.UserData.EmailAddress);
                            }
                            else
                            {
                                part.DisplayText = UserManagementUtils.GetDisplayText(
                                    settings,
                                    UserManagementService.ToPartyType(part.PartyType),
                                    part.Name,
                                    part.Description,
                                    null, null, null, null, null);
                            }

                            result.PartyInfos.Add(part);
                        }
                    }

                    // Client-side text filter fallback
                    if (!string.IsNullOrEmpty(parameters.FilterText))
                    {
                        // The text filter is a case-insensitive, invariant-culture substring match
                        // on DisplayText, not on single columns. For example, "ann" matches "Anna
                        // Smith".
                        result.PartyInfos = result.PartyInfos
                            .Where(p => CultureInfo.InvariantCulture.CompareInfo.IndexOf(p.DisplayText, parameters.FilterText, CompareOptions.IgnoreCase) >= 0)
                            .ToList();

                        // This paging runs only after filtering, in the same order as the SQL.
                        // With 35 matches, Offset 30 and Count 10, five parties are returned.
                        if (parameters.Offset > 0)
                        {
                            result.PartyInfos = result.PartyInfos.Skip(parameters.Offset).ToList();
                        }

                        // A Count of 0 means no limit here as well.
                        if (parameters.Count > 0)
                        {
                            result.PartyInfos = result.PartyInfos.Take(parameters.Count).ToList();
                        }
                    }

                    return result;
                    #endregion
                }

                /// <summary>
                /// Maps the single-letter c_type codes to the enum. Unknown codes throw an internal
                /// error, so the starting value is never returned as a fallback.
                /// </summary>
                public static UserManagementPartyType ParsePartyType(string typeCode)
                {
                    UserManagementPartyType result = UserManagementPartyType.User;
                    switch (typeCode)
                    {
                        case "U":
                            result = UserManagementPartyType.User;
                            break;
                        case "G":
                            result = UserManagementPartyType.Group;
                            break;
                        case "R":
                            result = UserManagementPartyType.Role;
                            break;
                        default:
                            throw ExceptionUtils.CreateInternalError(null, "PartyType mismatch");
                    }
                    return result;
                }
            }
        }

        internal partial class GetPartyListQuery : IQuerySpecificationImpl, IQuerySpecification
        {
            /// <summary>
            /// Returns a new CompiledQuery each time. That object holds no state, so all the work
            /// is done in Execute.
            /// </summary>
            public ICompiledQuery Compile(IDatabaseRepository repository)
            {
                return new CompiledQuery();
            }

            /// <summary>
            /// Callers fill in this fresh Parameters object and pass it back to Execute, which
            /// casts it.
            /// </summary>
            public IQueryParameters GetParameters() { return new Parameters(); }

            /// <summary>
            /// Plain mutable fields that Execute reads once. Offset and Count are ignored in SQL
            /// when FilterText is set.
            /// </summary>
            public class Parameters : IQueryParameters
            {
                /// <summary>
                /// All adds no type or membership condition. The four membership kinds also require
                /// BasePartyId.
                /// </summary>
                public UserManagementPartyQueryKind QueryKind;
                /// <summary>
                /// Used only by the Members, EffectiveMembers, Memberships and EffectiveMemberships
                /// kinds, and must parse as an integer.
                /// </summary>
                public string BasePartyId;
                /// <summary>
                /// The number of rows to skip. It is applied in SQL, or in memory after the text
                /// filter.
                /// </summary>
                public int Offset;
                /// <summary>
                /// The maximum number of rows; 0 means all remaining rows.
                /// </summary>
                public int Count;
                /// <summary>
                /// An empty list falls back to ordering by party name.
                /// </summary>
                public List<Tuple<UserManagementPartyQueryFieldType, SortOrder>> SortFields = new List<Tuple<UserManagementPartyQueryFieldType, SortOrder>>();
                /// <summary>
                /// Display text fragment; when set, paging is applied after this in-memory filter.
                /// </summary>
                public string FilterText;
                /// <summary>
                /// Both flags set together return no rows.
                /// </summary>
                public bool OnlyActive;
                /// <summary>
                /// Limits the result to parties whose c_inactive value is nonzero (true on MySQL).
                /// </summary>
                public bool OnlyInactive;
            }

            public class QueryResult : IQueryResult
            {
                public List<string> PartyIds = new List<string>();
                /// <summary>
                /// Filled by Execute in result order, and replaced by a new filtered list when
                /// FilterText is set.
                /// </summary>
                public List<UserManagementPartyInfo> PartyInfos = new List<UserManagementPartyInfo>();
            }

            public partial class CompiledQuery : ICompiledQueryImpl, ICompiledQuery
            {
                /// <summary>
                /// Same factory as on the specification, so a caller holding only the compiled
                /// query can still get a Parameters object for Execute.
                /// </summary>
                public IQueryParameters GetParameters() { return new Parameters(); }
            }
        }
        #endregion
    }
}
