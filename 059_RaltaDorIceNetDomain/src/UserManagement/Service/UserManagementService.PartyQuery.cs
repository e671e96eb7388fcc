/*
 * Lists parties for a party query by reading them from the repository and narrowing them step by
 * step. The party sequence is first cut down lazily by activity and by name. It is then turned
 * into info objects once, with ToList, and those are filtered by display text, sorted by the
 * requested fields and paged. GetSortKey supplies the value each sort field compares by. The lazy
 * filters, sorting and paging only run when AddRange fills the result's Parties list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
    public partial class UserManagementService
    {
        internal partial class PartyQuery
        {
            public partial class CompiledQuery
            {
                /// <summary>
                /// Lists parties through the repository itself; the connection and the command
                /// factory are not used. Kind selects all parties, users, groups, roles or teams;
                /// the member kinds need a base party, which these parameters do not carry, and are
                /// refused. SearchText is matched against the party name (the whole name with
                /// ExactMatch, otherwise as a case-insensitive fragment), Filter as a
                /// case-insensitive fragment of the display text. Inactive parties are left out
                /// unless IncludeInactive is set. Sorting, Offset and Limit (0 or less: no limit)
                /// apply to the filtered list.
                /// </summary>
                public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
                {
                    // The direct cast means a parameters object of any other type fails here with
                    // an InvalidCastException, before the repository is touched.
                    Parameters parameters = (Parameters)pParameters;
                    Result result = new Result();

                    IEnumerable<IParty> parties;
                    // The default branch also catches numeric values that are not defined in the
                    // enum, so every unlisted kind ends in the same ArgumentException.
                    switch (parameters.Kind)
                    {
                        case UserManagementPartyQueryKind.All:
                            parties = pRepository.GetParties();
                            break;
                        case UserManagementPartyQueryKind.Users:
                            parties = pRepository.GetUsers();
                            break;
                        case UserManagementPartyQueryKind.Groups:
                            parties = pRepository.GetGroups();
                            break;
                        case UserManagementPartyQueryKind.Roles:
                            parties = pRepository.GetRoles();
                            break;
                        case UserManagementPartyQueryKind.Teams:
                            parties = pRepository.GetTeams();
                            break;
                        default:
                            throw new ArgumentException("Party query kind [" + parameters.Kind.ToString() + "] is not serviced.", "Kind");
                    }

                    // Where is deferred, so this filter and the name filters below only record
                    // conditions; nothing is read until ToList further down enumerates the
                    // parties.
                    if (!parameters.IncludeInactive)
                        parties = parties.Where(p => !p.IsInactive);

                    if (!string.IsNullOrEmpty(parameters.SearchText))
                    {
                        // The exact branch uses ==, which is ordinal and case-sensitive, so
                        // "Admin" matches only "Admin". The fragment branch ignores case, so "adm"
                        // also matches "SysAdmin".
                        if (parameters.ExactMatch)
                            parties = parties.Where(p => p.Name == parameters.SearchText);
                        else
                            parties = parties.Where(p => CultureInfo.InvariantCulture.CompareInfo.IndexOf(p.Name, parameters.SearchText, CompareOptions.IgnoreCase) >= 0);
                    }

                    // Display texts need the user data, so the infos are built only for the
                    // parties left after the name filters.
                    IEnumerable<UserManagementPartyInfo> partyInfos = parties.Select(p => ToPartyInfo(pRepository, p)).ToList();

                    // Filter is non-empty here, so a null display text, compared as "", never
                    // matches.
                    if (!string.IsNullOrEmpty(parameters.Filter))
                        partyInfos = partyInfos.Where(p => CultureInfo.InvariantCulture.CompareInfo.IndexOf(p.DisplayText ?? "", parameters.Filter, CompareOptions.IgnoreCase) >= 0);

                    // The first sort field is the main key; any direction other than Ascending
                    // sorts descending.
                    IOrderedEnumerable<UserManagementPartyInfo> sorted = null;
                    // When SortFields is empty, sorted stays null and the list keeps the order the
                    // repository returned.
                    foreach (Tuple<UserManagementPartyQueryFieldType, SortOrder> sortField in parameters.SortFields)
                    {
                        UserManagementPartyQueryFieldType fieldType = sortField.Item1;
                        bool ascending = sortField.Item2 == SortOrder.Ascending;
                        // The key delegates are only invoked when the sorted sequence is
                        // enumerated, and each one reads the field type from its own iteration's
                        // local.
                        Func<UserManagementPartyInfo, object> key = p => GetSortKey(p, fieldType);
                        if (sorted == null)
                            sorted = ascending ? partyInfos.OrderBy(key, Comparer<object>.Default) : partyInfos.OrderByDescending(key, Comparer<object>.Default);
                        else
                            sorted = ascending ? sorted.ThenBy(key, Comparer<object>.Default) : sorted.ThenByDescending(key, Comparer<object>.Default);
                    }
                    if (sorted != null)
                        partyInfos = sorted;

                    // Offset is skipped before Limit is taken. With Offset 20 and Limit 10 the
                    // result holds items 21 to 30 of the sorted list, and an offset past the end
                    // yields an empty list.
                    if (parameters.Offset > 0)
                        partyInfos = partyInfos.Skip(parameters.Offset);
                    if (parameters.Limit > 0)
                        partyInfos = partyInfos.Take(parameters.Limit);

                    // The display filter, the sorting and the paging all run during this call.
                    // Exceptions from GetSortKey therefore surface here.
                    result.Parties.AddRange(partyInfos);
                    return result;
                }

                /// <summary>
                /// The value a party is sorted by; ids compare as numbers, user data fields are
                /// null for groups and roles.
                /// </summary>
                private static object GetSortKey(UserManagementPartyInfo pPartyInfo, UserManagementPartyQueryFieldType fieldType)
                {
                    // Every key for a given field has the same kind of value or is null, which the
                    // default comparer needs in order to compare keys of different parties.
                    switch (fieldType)
                    {
                        case UserManagementPartyQueryFieldType.Id:
                            long id;
                            // Parsing makes "42" sort before "100", which a string comparison
                            // would reverse. An id that is not an integer, such as "abc", gets a
                            // null key and sorts with the other nulls.
                            return long.TryParse(pPartyInfo.Id, NumberStyles.Integer, CultureInfo.InvariantCulture, out id) ? id : null;
                        case UserManagementPartyQueryFieldType.Name:
                            return pPartyInfo.Name;
                        case UserManagementPartyQueryFieldType.Description:
                            return pPartyInfo.Description;
                        case UserManagementPartyQueryFieldType.CreatedBy:
                            return pPartyInfo.CreatedBy;
                        case UserManagementPartyQueryFieldType.CreatedOn:
                            return pPartyInfo.CreatedOn;
                        case UserManagementPartyQueryFieldType.ChangedBy:
                            return pPartyInfo.ChangedBy;
                        case UserManagementPartyQueryFieldType.ChangedOn:
                            return pPartyInfo.ChangedOn;
                        case UserManagementPartyQueryFieldType.ExternalId:
                            return pPartyInfo.ExternalId;
                        case UserManagementPartyQueryFieldType.FirstName:
                            // The null-conditional returns null instead of throwing for parties
                            // whose info has no user data.
                            return pPartyInfo.UserData?.FirstName;
                        case UserManagementPartyQueryFieldType.LastName:
                            return pPartyInfo.UserData?.LastName;
                        case UserManagementPartyQueryFieldType.EmailAddress:
                            return pPartyInfo.UserData?.EmailAddress;
                        case UserManagementPartyQueryFieldType.PhoneNumber:
                            return pPartyInfo.UserData?.PhoneNumber;
                        case UserManagementPartyQueryFieldType.MobilePhoneNumber:
                            return pPartyInfo.UserData?.MobilePhoneNumber;
                        case UserManagementPartyQueryFieldType.Department:
                            return pPartyInfo.UserData?.Department;
                        case UserManagementPartyQueryFieldType.Company:
                            return pPartyInfo.UserData?.Company;
                        case UserManagementPartyQueryFieldType.Timezone:
                            return pPartyInfo.UserData?.Timezone;
                        case UserManagementPartyQueryFieldType.Language:
                            return pPartyInfo.UserData?.Language;
                        default:
                            // This is raised lazily while the sort runs in Execute, not while the
                            // sort keys are set up.
                            throw new ApplicationException("Invalid UserManagementPartyQueryFieldType value.");
                    }
                }
            }
        }
    }
}
