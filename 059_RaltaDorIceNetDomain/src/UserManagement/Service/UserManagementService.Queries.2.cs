/*
 * Runs one paged SQL query that returns party ids from t_partyinfo as invariant-culture strings.
 * Execute first finds the User type's attribute definition ids by name. It then builds the SELECT
 * in a fixed order: joins needed only by the requested sort fields, a WHERE clause chosen by the
 * query kind, an ORDER BY from the sort list, and OFFSET/FETCH paging. Postgres uses ':' parameter
 * prefixes and '||' concatenation; other databases use '@' and '+'. Parameters are bound only
 * after the text is complete, and each returned id is added to the result's _Data list.
 */
using System.Data;
using System.Globalization;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.Service;

public partial class UserManagementService
{
    internal partial class QueryPartyBaseIdsSpec : IQuerySpecificationImpl
    {
        public partial class QueryPartyBaseIdsCommand : ICompiledQueryImpl
        {
            public IQueryResult Execute(IDatabaseRepository repo,
                IDbConnection connection, ICommandFactory commandFactory, IQueryParameters parameters)
            {
                // The cast expects the caller to pass this spec's own parameters type; any other
                // IQueryParameters implementation throws InvalidCastException here.
                var queryParams = (QueryPartyBaseIdsSpec.QueryPartyBaseIdsParameters)parameters;

                // Each attribute id starts as "-1" and keeps that value when the User object type
                // or the named attribute is not found, so every join condition below still gets a
                // value.
                var attrFirstName = "-1";
                var attrLastName = "-1";
                var attrEmail = "-1";
                var attrPhoneNumber = "-1";
                var attrMobilePhoneNumber = "-1";
                var attrDepartment = "-1";
                var attrCompany = "-1";
                var attrTimezone = "-1";
                var attrLanguage = "-1";

                // Attribute ids are matched by exact attribute name, and names not listed in the
                // switch are ignored; if two definitions share a listed name, the later one wins.
                if (((IRepository)repo).TryGetObjTypeByName("IceNet.UserManagement.User", out var userObjType))
                {
                    foreach (var attrDef in userObjType.GetAttrDefs(false))
                    {
                        switch (attrDef.Name)
                        {
                            case "FirstName":
                                attrFirstName = attrDef.Id;
                                break;
                            case "LastName":
                                attrLastName = attrDef.Id;
                                break;
                            case "EmailAddress":
                                attrEmail = attrDef.Id;
                                break;
                            case "PhoneNumber":
                                attrPhoneNumber = attrDef.Id;
                                break;
                            case "MobilePhoneNumber":
                                attrMobilePhoneNumber = attrDef.Id;
                                break;
                            case "Department":
                                attrDepartment = attrDef.Id;
                                break;
                            case "Company":
                                attrCompany = attrDef.Id;
                                break;
                            case "Timezone":
                                attrTimezone = attrDef.Id;
                                break;
                            case "Language":
                                attrLanguage = attrDef.Id;
                                break;
                        }
                    }
                }

                var queryResult = new QueryPartyBaseIdsSpec.QueryPartyBaseIdsResult();

                // The database family decides both the string concatenation operator in the alias
                // join and the prefix of every bind parameter written below.
                var iscPostgreSQL = repo.Database.DatabaseFamily == DatabaseFamily.Postgres;

                var cmd = commandFactory.CreateCommand(connection);

                var query = new StringBuilder();
                // The base query pairs each party info row with its party row by the shared c_id;
                // every other join hangs off these two aliases.
                query.Append("SELECT pi.c_id\nFROM t_partyinfo pi\nINNER JOIN t_party py ON pi.c_id = py.c_id\n");
                // The pc and pm aliases exist only when sorting by CreatedBy or ChangedBy. Because
                // they are inner joins, parties whose creator or modifier has no t_partyinfo row
                // drop out of the result.
                if (queryParams.Sorting.Any((s) => s.Item1 == UserManagementPartyQueryFieldType.CreatedBy))
                    query.Append("INNER JOIN t_partyinfo pc ON py.c_crtd_by = pc.c_id\n");
                if (queryParams.Sorting.Any((s) => s.Item1 == UserManagementPartyQueryFieldType.ChangedBy))
                    query.Append("INNER JOIN t_partyinfo pm ON py.c_mdfd_by = pm.c_id\n");
                // The user's object instance is found through the alias 'IceNet.User.' plus the
                // party name, so a party named "abc" looks up alias "IceNet.User.abc". The outer
                // joins keep parties with no such object, and their attribute sort values come out
                // null.
                query.Append("LEFT OUTER JOIN t_alias_object ky ON 'IceNet.User.' " + (iscPostgreSQL ? "||" : "+") + " pi.c_name = ky.c_aliasid\n" +
                  "LEFT OUTER JOIN t_objinst OI on ky.c_id = oi.c_id\n");
                // Each attribute join is added only when its field is in Sorting, and its alias
                // must match the column used in the ORDER BY switch below. Adding a sortable
                // attribute therefore needs a join here and a case there.
                if (queryParams.Sorting.Any((s) => s.Item1 == UserManagementPartyQueryFieldType.FirstName))
                    query.Append("LEFT OUTER JOIN t_attrinst ai_fn ON oi.c_id = ai_fn.c_objid and ai_fn.c_attrdefid = " + attrFirstName + "\n");
                if (queryParams.Sorting.Any((s) => s.Item1 == UserManagementPartyQueryFieldType.LastName))
                    query.Append("LEFT OUTER JOIN t_attrinst ai_ln ON oi.c_id = ai_ln.c_objid and ai_ln.c_attrdefid = " + attrLastName + "\n");
                if (queryParams.Sorting.Any((s) => s.Item1 == UserManagementPartyQueryFieldType.EmailAddress))
                    query.Append("LEFT OUTER JOIN t_attrinst ai_em ON oi.c_id = ai_em.c_objid and ai_em.c_attrdefid = " + attrEmail + "\n");
                if (queryParams.Sorting.Any((s) => s.Item1 == UserManagementPartyQueryFieldType.PhoneNumber))
                    query.Append("LEFT OUTER JOIN t_attrinst ai_pn ON oi.c_id = ai_pn.c_objid and ai_pn.c_attrdefid = " + attrPhoneNumber + "\n");
                if (queryParams.Sorting.Any((s) => s.Item1 == UserManagementPartyQueryFieldType.MobilePhoneNumber))
                    query.Append("LEFT OUTER JOIN t_attrinst ai_mn ON oi.c_id = ai_mn.c_objid and ai_mn.c_attrdefid = " + attrMobilePhoneNumber + "\n");
                if (queryParams.Sorting.Any((s) => s.Item1 == UserManagementPartyQueryFieldType.Department))
                    query.Append("LEFT OUTER JOIN t_attrinst ai_dp ON oi.c_id = ai_dp.c_objid and ai_dp.c_attrdefid = " + attrDepartment + "\n");
                if (queryParams.Sorting.Any((s) => s.Item1 == UserManagementPartyQueryFieldType.Company))
                    query.Append("LEFT OUTER JOIN t_attrinst ai_cp ON oi.c_id = ai_cp.c_objid and ai_cp.c_attrdefid = " + attrCompany + "\n");
                if (queryParams.Sorting.Any((s) => s.Item1 == UserManagementPartyQueryFieldType.Timezone))
                    query.Append("LEFT OUTER JOIN t_attrinst ai_tz ON oi.c_id = ai_tz.c_objid and ai_tz.c_attrdefid = " + attrTimezone + "\n");
                if (queryParams.Sorting.Any((s) => s.Item1 == UserManagementPartyQueryFieldType.Language))
                    query.Append("LEFT OUTER JOIN t_attrinst ai_lg ON oi.c_id = ai_lg.c_objid and ai_lg.c_attrdefid = " + attrLanguage + "\n");

                // Kind All writes no WHERE clause, so every party is eligible before paging.
                if (queryParams.Kind != UserManagementPartyQueryKind.All)
                {
                    // Teams takes both 'G' and 'R' party types. Members lists the direct members
                    // of the base party, and Memberships reverses this to list the parties the
                    // base party belongs to. The Effective variants read t_member_cache instead
                    // and drop the row where the party is the user itself.
                    if (queryParams.Kind == UserManagementPartyQueryKind.Teams)
                        query.Append("WHERE py.c_type = 'G' OR py.c_type = 'R'\n");
                    else if (queryParams.Kind == UserManagementPartyQueryKind.Groups)
                        query.Append("WHERE py.c_type = 'G'\n");
                    else if (queryParams.Kind == UserManagementPartyQueryKind.Roles)
                        query.Append("WHERE py.c_type = 'R'\n");
                    else if (queryParams.Kind == UserManagementPartyQueryKind.Users)
                        query.Append("WHERE py.c_type = 'U'\n");
                    else if (queryParams.Kind == UserManagementPartyQueryKind.Members)
                        query.Append($"WHERE pi.c_id IN (\n" +
                          $"    SELECT mb.c_memberid FROM t_member mb\n" +
                          $"    WHERE mb.c_roleid = {(iscPostgreSQL ? ":" : "@")}base_party_id\n" +
                          $")\n");
                    else if (queryParams.Kind == UserManagementPartyQueryKind.EffectiveMembers)
                        query.Append($"WHERE pi.c_id IN (\n" +
                          $"    SELECT mc.c_userid FROM t_member_cache mc\n" +
                          $"    WHERE mc.c_partyid = {(iscPostgreSQL ? ":" : "@")}base_party_id\n" +
                          $"    AND mc.c_partyid != mc.c_userid\n" +
                          $")\n");
                    else if (queryParams.Kind == UserManagementPartyQueryKind.Memberships)
                        query.Append($"WHERE pi.c_id IN (\n" +
                          $"    SELECT mb.c_roleid FROM t_member mb\n" +
                          $"    WHERE mb.c_memberid = {(iscPostgreSQL ? ":" : "@")}base_party_id\n" +
                          $")\n");
                    else if (queryParams.Kind == UserManagementPartyQueryKind.EffectiveMemberships)
                        query.Append($"WHERE pi.c_id IN (\n" +
                          $"    SELECT mc.c_partyid FROM t_member_cache mc\n" +
                          $"    WHERE mc.c_userid = {(iscPostgreSQL ? ":" : "@")}base_party_id\n" +
                          $"    AND mc.c_partyid != mc.c_userid\n" +
                          $")\n");
                }

                // With no sort fields no sort column is written, so row order across pages is left to
                // the database.
                if (queryParams.Sorting.Count > 0)
                {
                    // The first column is written with a leading space and later ones with ", ".
                    // For example, sorting by [(Name, Ascending), (CreatedOn, Descending)] writes
                    // "ORDER BY pi.c_name ASC, py.c_crtd_on DESC".
                    query.Append("ORDER BY");

                    for (var i = 0; i < queryParams.Sorting.Count; i++)
                    {
                        var c = "";

                        // The pc, pm and ai_* columns are valid only because the same field in
                        // Sorting triggered its join above. Any field value not listed here throws
                        // before the query runs.
                        switch (queryParams.Sorting[i].Item1)
                        {
                            case UserManagementPartyQueryFieldType.Id:
                                c = "py.c_id";
                                break;
                            case UserManagementPartyQueryFieldType.Name:
                                c = "pi.c_name";
                                break;
                            case UserManagementPartyQueryFieldType.Description:
                                c = "pi.c_descr";
                                break;
                            case UserManagementPartyQueryFieldType.CreatedBy:
                                c = "pc.c_name";
                                break;
                            case UserManagementPartyQueryFieldType.CreatedOn:
                                c = "py.c_crtd_on";
                                break;
                            case UserManagementPartyQueryFieldType.ChangedBy:
                                c = "pm.c_name";
                                break;
                            case UserManagementPartyQueryFieldType.FirstName:
                                c = "ai_fn.c_value";
                                break;
                            case UserManagementPartyQueryFieldType.LastName:
                                c = "ai_ln.c_value";
                                break;
                            case UserManagementPartyQueryFieldType.EmailAddress:
                                c = "ai_em.c_value";
                                break;
                            case UserManagementPartyQueryFieldType.PhoneNumber:
                                c = "ai_pn.c_value";
                                break;
                            case UserManagementPartyQueryFieldType.MobilePhoneNumber:
                                c = "ai_mn.c_value";
                                break;
                            case UserManagementPartyQueryFieldType.Department:
                                c = "ai_dp.c_value";
                                break;
                            case UserManagementPartyQueryFieldType.Company:
                                c = "ai_cp.c_value";
                                break;
                            case UserManagementPartyQueryFieldType.Timezone:
                                c = "ai_tz.c_value";
                                break;
                            case UserManagementPartyQueryFieldType.Language:
                                c = "ai_lg.c_value";
                                break;
                            default:
                                throw new ApplicationException("Invalid UserManagementPartyQueryFieldType value.");
                        }

                        // Any SortOrder other than Ascending is written as DESC.
                        query.Append((i == 0 ? " " : ", ") + c + " " +
                          (queryParams.Sorting[i].Item2 == SortOrder.Ascending ? "ASC" : "DESC"));
                    }

                    query.Append("\n");
                }
                else if (!iscPostgreSQL)
                {
                    // SQL Server accepts OFFSET/FETCH only after an ORDER BY, and ORDER BY (SELECT
                    // NULL) meets that rule without imposing an order. Postgres needs no such
                    // clause.
                    query.Append("ORDER BY (SELECT NULL)\n");
                }

                // Paging is bound, not inlined. For example, Offset 40 with Count 20 skips 40 rows
                // and returns at most the next 20 of the ordered set.
                query.Append("OFFSET " + (iscPostgreSQL ? ":" : "@") + "pg_offset ROWS FETCH NEXT " + (iscPostgreSQL ? ":" : "@") + "pg_size ROWS ONLY\n");

                var queryText = query.ToString();

                cmd.CommandType = CommandType.Text;
                cmd.CommandText = queryText;
                // Only the four membership kinds put base_party_id in the text, so the parameter
                // is bound only for them. Binding it for other kinds would add a parameter the
                // query never uses.
                if (queryParams.Kind == UserManagementPartyQueryKind.Members ||
                  queryParams.Kind == UserManagementPartyQueryKind.EffectiveMembers ||
                  queryParams.Kind == UserManagementPartyQueryKind.Memberships ||
                  queryParams.Kind == UserManagementPartyQueryKind.EffectiveMemberships)
                {
                    // Id must parse as an int; for these kinds a value such as "abc" throws before
                    // the command runs.
                    if (!int.TryParse(queryParams.Id, out var baseRoleIntId))
                        throw new ApplicationException("Invalid Id parameter value.");

                    // The parameter is declared as a 4-byte Int, matching the 32-bit value parsed
                    // from Id.
                    commandFactory.AddInputParameter(cmd, "base_party_id", ParameterType.Int, 4, baseRoleIntId);
                }
                // pg_offset and pg_size are bound for every kind, because the OFFSET/FETCH line is
                // always appended.
                commandFactory.AddInputParameter(
                  cmd, "pg_offset", ParameterType.Int, 4, queryParams.Offset);
                commandFactory.AddInputParameter(
                  cmd, "pg_size", ParameterType.Int, 4, queryParams.Count);

                // The reader is disposed when the loop ends, including when reading throws.
                using (var reader = cmd.ExecuteReader())
                {
                    // Column 0 is read as a 32-bit integer and formatted with the invariant
                    // culture, so the id strings do not depend on the server's regional settings.
                    while (reader.Read())
                        queryResult._Data.Add(reader.GetInt32(0).ToString(CultureInfo.InvariantCulture));
                }

                // When no rows match or the page lies past the end, the result is returned with an
                // empty _Data list.
                return queryResult;
            }
        }
    }
}
