using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.UserManagement;

namespace RaltaDor.IceNet.CoreImpl.Base;

/// <summary>
/// Helpers shared by the database layer: transactions, existence checks, membership resolution,
/// name validation, result dumps and driver loading.
/// </summary>
public static class DbHelper
{
  /// <summary>
  /// Runs the delegate in a new transaction and commits only if it returns normally. Any exception
  /// is rethrown after a rollback attempt, except a DatabaseException with code 4107, which leaves
  /// the transaction open.
  /// </summary>
  public static void RunAsTransaction(IDatabase pDatabase, Transactional dTransactional)
  {
    using (ITransactionContext t = pDatabase.BeginTransaction())
    {
      try
      {
        dTransactional();
        t.Commit();

      }
      catch (DatabaseException dbex) when (dbex.ErrorCode == 4107)
      {
        // Errors with this code are not rolled back, because the outer transaction can continue.
        throw;
      }
      catch (Exception exInner)
      {
        try
        {
          // A failing rollback must not hide the exception that caused it, so it is only traced.
          t.Rollback();
        }
        catch (Exception exRollback)
        {
          System.Diagnostics.Trace.TraceError("{0} {1}", exRollback.Message, exInner.Message);
        }
        // Rethrows the original exception with its stack trace, not the rollback failure.
        throw;
      }
    }
  } // RunAsTransaction

  private static readonly string[] ReservedUserNames = new string[] { "Everyone", "Administrators", "Administrator" };

  public static bool IsReservedName(string name)
  {
    // Comparison is ordinal and case-sensitive, so "administrator" is not reserved.
    return Array.IndexOf(ReservedUserNames, name) >= 0;
  }


  /// <summary>
  /// The existence checks below discard the object found and report only whether the repository
  /// lookup succeeded.
  /// </summary>
  public static bool DoesPartyIdExist(IDatabaseRepository pRepository, string partyId)
  {
    IParty __ = null;
    return pRepository.TryGetPartyById(partyId, out __);
  } // DoesPartyIdExist

  public static bool DoesPartyNameExist(IDatabaseRepository pRepository, string partyName)
  {
    IParty __ = null;
    return pRepository.TryGetPartyByName(partyName, out __);
  } // DoesPartyNameExist

  public static bool DoesUserIdExist(IDatabaseRepository pRepository, string userId)
  {
    IUser __ = null;
    return pRepository.TryGetUserById(userId, out __);
  } // DoesUserIdExist

  public static bool DoesUserNameExist(IDatabaseRepository pRepository, string userName)
  {
    IUser __ = null;
    return pRepository.TryGetUserByName(userName, out __);
  } // DoesUserNameExist

  public static bool DoesTeamIdExist(IDatabaseRepository pRepository, string teamId)
  {
    ITeam __ = null;
    return pRepository.TryGetTeamById(teamId, out __);
  } // DoesTeamIdExist

  public static bool DoesTeamNameExist(IDatabaseRepository pRepository, string teamName)
  {
    ITeam __ = null;
    return pRepository.TryGetTeamByName(teamName, out __);
  } // DoesTeamNameExist

  public static bool DoesProfileIdExist(IDatabaseRepository pRepository, string ProfileId)
  {
    IProfile __ = null;
    return pRepository.TryGetProfileById(ProfileId, out __);
  }

  public static bool DoesProfileNameExist(IDatabaseRepository pRepository, string ProfileName)
  {
    IProfile __ = null;
    return pRepository.TryGetProfileByName(ProfileName, out __);
  }

  public static bool DoesVaultIdExist(IDatabaseRepository pRepository, string VaultId)
  {
    IVault __ = null;
    return pRepository.TryGetVaultById(VaultId, out __);
  }

  public static bool DoesVaultNameExist(IDatabaseRepository pRepository, string VaultName)
  {
    IVault __ = null;
    return pRepository.TryGetVaultByName(VaultName, out __);
  }


  //
  // TraceResultToTableDebug
  //
  /// <summary>
  /// Dumps all columnds and rows of a DataTable to a textwriter in tabular format.
  /// </summary>
  ///
  /// <param name="pWriter">The TextWriter to write to.</param>
  /// <param name="pResultTable">The DataTable that holds the resultset to dump.</param>
  /// <param name="columnWidth">The maximum width of a column when dumped.  Longer strings
  /// will be truncated.</param>
  public static void TraceResultToTableDebug(TextWriter pWriter, DbTable pResultTable, int columnWidth)
  {
    int colIndex, rowIndex;
    string tmp;

    for (colIndex = 0; colIndex < pResultTable.Columns.Count; colIndex++)
    {
      tmp = pResultTable.Columns[colIndex].Name;
      // Truncates to the column width so that every cell starts at a fixed offset. With a width of
      // 8, "Description" is written as "Descript".
      tmp = tmp.Substring(0, Math.Min(tmp.Length, columnWidth));
      // Builds a format such as "{0,-8} ", which left-aligns and pads to the width and adds one
      // space as a separator.
      pWriter.Write("{0,-" + columnWidth.ToString() + "} ", tmp);
    } // foreach col

    pWriter.WriteLine();

    for (colIndex = 0; colIndex < pResultTable.Columns.Count; colIndex++)
    {
      for (int charIndex = 0; charIndex < columnWidth; charIndex++)
      {
        pWriter.Write("-");
      }
      pWriter.Write(" ");
    }

    pWriter.WriteLine();

    for (rowIndex = 0; rowIndex < pResultTable.Rows.Count; rowIndex++)
    {
      for (colIndex = 0; colIndex < pResultTable.Columns.Count; colIndex++)
      {
        // Null cells print as "(null)", so they are not confused with empty strings.
        tmp = (pResultTable[rowIndex][colIndex] != null) ? pResultTable[rowIndex][colIndex].ToString() : "(null)";
        tmp = tmp.Substring(0, Math.Min(tmp.Length, columnWidth));
        pWriter.Write("{0,-" + columnWidth.ToString() + "} ", tmp);
      } // foreach col

      pWriter.WriteLine();
    }

    return;
  } // TraceResultToTableDebug

  /// <summary>
  /// Traces all public fields of the given array to a textwriter in tabular format.
  /// The fields are retrieved by reflecting on the given type.
  /// </summary>
  ///
  /// <param name="pWriter">The TextWriter to write to.</param>
  /// <param name="aQueryResult">The result table to trace.</param>
  /// <param name="columnWidth">The maximum width of a column when dumped.  Longer strings will be truncated.</param>

  public static void TraceResultToTableDebug<I>(TextWriter pWriter, I[] aQueryResult, int columnWidth)
  {
    int colIndex, rowIndex;
    string tmp;

    // Get data about the return array:
    FieldInfo[] fields = typeof(I).GetFields(BindingFlags.Public | BindingFlags.Instance);

    for (colIndex = 0; colIndex < fields.Length; colIndex++)
    {
      tmp = fields[colIndex].Name;
      tmp = tmp.Substring(0, Math.Min(tmp.Length, columnWidth));
      pWriter.Write("{0,-" + columnWidth.ToString() + "} ", tmp);
    } // foreach col

    pWriter.WriteLine();

    for (colIndex = 0; colIndex < fields.Length; colIndex++)
    {
      for (int charIndex = 0; charIndex < columnWidth; charIndex++)
      {
        pWriter.Write("-");
      }
      pWriter.Write(" ");
    }

    pWriter.WriteLine();

    for (rowIndex = 0; rowIndex < aQueryResult.Length; rowIndex++)
    {
      for (colIndex = 0; colIndex < fields.Length; colIndex++)
      {
        var raw = fields[colIndex].GetValue(aQueryResult[rowIndex]);
        // The invariant culture keeps numbers and dates in the dump the same on every host.
        tmp = (raw != null) ? string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", raw) : "(null)";
        tmp = tmp.Substring(0, Math.Min(tmp.Length, columnWidth));
        pWriter.Write("{0,-" + columnWidth.ToString() + "} ", tmp);
      } // foreach col

      pWriter.WriteLine();
    }

    return;
  } // TraceResultToTableDebug

  /// <summary>
  /// Traces all public fields of the given array to a logger.
  /// The fields are retrieved by reflecting on the given type.
  /// </summary>
  ///
  /// <param name="pLog">The log to write to.</param>
  /// <param name="logLevel">Requested LogLevel.</param>
  /// <param name="aQueryResult">The result table to trace.</param>
  /// <param name="columnWidth">The maximum width of a column when dumped.  Longer strings will be truncated.</param>

  public static void TraceResultToTableDebug<I>(ILogger pLog, LogLevel logLevel, I[] aQueryResult, int columnWidth)
  {
    // The table is built only when the level is enabled, which avoids reflection and formatting
    // cost otherwise.
    if (pLog.IsLoggingEnabled(logLevel))
    {
      using (StringWriter writer = new StringWriter())
      {
        string header = typeof(I).Name;
        TraceResultToTableDebug<I>(writer, aQueryResult, columnWidth);
        // The text is always sent through Debug, whatever level was checked above.
        pLog.Debug(header + " (" + aQueryResult.Length.ToString() + " rows):\n" + "\n" + writer.GetStringBuilder().ToString());
      }
    }
  } // TraceResultToTableDebug


  /// <summary>
  /// Returns each user reachable through the team and its nested teams once, keyed by Id. The order
  /// follows first discovery.
  /// </summary>
  public static List<IUser> GetAllUsers(ITeam pTeam)
  {
    Dictionary<string, IUser> mapUsers = new Dictionary<string, IUser>();
    _GetAllUsersRecursive(mapUsers, pTeam);
    return new List<IUser>(mapUsers.Values);
  } // GetAllUsers

  static internal void _GetAllUsersRecursive(Dictionary<string, IUser> mapUsers, ITeam pTeam)
  {
    _GetAllUsersRecursive(mapUsers, pTeam, new HashSet<string>());
  } // _GetAllUsersRecursive

  private static void _GetAllUsersRecursive(Dictionary<string, IUser> mapUsers, ITeam pTeam, HashSet<string> visitedTeamIds)
  {
    IParty[] members = pTeam.GetMembers();
    foreach (IParty memberParty in members)
    {
      IUser memberAsUser = memberParty as IUser;
      if (memberAsUser != null)
      {
        // A user reached through several teams is kept only once.
        if (!mapUsers.ContainsKey(memberParty.Id))
        {
          mapUsers.Add(memberParty.Id, memberAsUser);
        }
      }
      else
      {
        // Nested teams are walked once each, so a cycle of teams ends. Parties that are neither
        // users nor teams are skipped.
        ITeam memberAsTeam = memberParty as ITeam;
        if (memberAsTeam != null && visitedTeamIds.Add(memberParty.Id))
        {
          _GetAllUsersRecursive(mapUsers, memberAsTeam, visitedTeamIds);
        }
      }
    }
  } // _GetAllUsersRecursive


  /// <summary>
  /// Returns teams and users reachable through the team, each once. The team itself is included
  /// only if a cycle leads back to it.
  /// </summary>
  public static List<IParty> GetTransitiveMembers(ITeam pTeam)
  {
    Dictionary<string, IParty> members = new Dictionary<string, IParty>();
    _GetTransitiveMembersRecursive(members, pTeam);
    return new List<IParty>(members.Values);
  } // GetTransitiveMembers

  static internal void _GetTransitiveMembersRecursive(Dictionary<string, IParty> members, ITeam pTeam)
  {
    IParty[] moreMembers = pTeam.GetMembers();
    foreach (IParty memberParty in moreMembers)
    {
      // Recursion happens only on first sight of an Id, which stops cycles and repeated work in
      // shared subteams.
      if (!members.ContainsKey(memberParty.Id))
      {
        members.Add(memberParty.Id, memberParty);
        if (memberParty is ITeam)
        {
          _GetTransitiveMembersRecursive(members, (ITeam)memberParty);
        }
      }
    }
  } // GetTransitiveMembers


  /// <summary>
  /// Returns every party that the given party is a member of, directly or through nested teams,
  /// each once.
  /// </summary>
  public static List<IParty> GetTransitiveMemberships(IParty pParty)
  {
    Dictionary<string, IParty> members = new Dictionary<string, IParty>();
    _GetTransitiveMembershipsRecursive(members, pParty);
    return new List<IParty>(members.Values);
  }

  static internal void _GetTransitiveMembershipsRecursive(Dictionary<string, IParty> members, IParty pParty)
  {
    IParty[] memberships = pParty.GetMemberships();
    foreach (IParty memberParty in memberships)
    {
      if (!members.ContainsKey(memberParty.Id))
      {
        members.Add(memberParty.Id, memberParty);
        _GetTransitiveMembershipsRecursive(members, memberParty);
      }
    }
  } // GetTransitiveMemberships


  /// <summary>
  /// Same walk as GetTransitiveMemberships, but through database queries and by Id. It issues one
  /// query per team found.
  /// </summary>
  public static List<string> GetTransitiveMemberTeamIds(IDatabase pDatabase, string partyId)
  {
    List<string> teamIds = new List<string>();
    _GetTransitiveMemberTeamIdsRecursive(pDatabase, partyId, teamIds);
    return teamIds;
  }

  static internal void _GetTransitiveMemberTeamIdsRecursive(IDatabase pDatabase, string partyId, List<string> teamIds)
  {
    pDatabase.PartyGetList(PartyRole.Super, partyId, out PartyRecord[] teamRecords);
    foreach (PartyRecord teamRecord in teamRecords)
    {
      // List.Contains is linear, so the cost grows with the square of the team count. It also
      // guards against cycles.
      if (!teamIds.Contains(teamRecord.Id))
      {
        teamIds.Add(teamRecord.Id);
        _GetTransitiveMemberTeamIdsRecursive(pDatabase, teamRecord.Id, teamIds);
      }
    }
  } // _GetTransitiveMemberTeamIdsRecursive


  /// <summary>
  /// A valid name is non-empty, has no leading or trailing whitespace, uses only letters, digits or
  /// VALID_NAME_CHARS, and has every character code at most 255. For example, "Team A-1" passes and
  /// " Team" fails.
  /// </summary>
  public static bool IsValidName(string name)
  {
    if (string.IsNullOrEmpty(name)) return false;
    if (char.IsWhiteSpace(name[0]) || char.IsWhiteSpace(name[name.Length - 1])) return false;

    foreach (char c in name)
    {
      if (!char.IsLetterOrDigit(c) && VALID_NAME_CHARS.IndexOf(c) < 0) return false;
    }

    // Only characters with a code up to 255 are allowed.
    for (int i = 0; i < name.Length; i++)
    {
      // IsLetterOrDigit accepts any Unicode letter, so this limits names to the Latin-1 range;
      // "Zoë" passes and "Ωmega" fails.
      if (name[i] > 255)
      {
        return false;
      }
    }

    return true;
  }

  private const string VALID_NAME_CHARS = " !$%&/()=?\\+*~#',;.:-_@";


  /// <summary>
  /// Loads the driver factory by name. For a name N, the type is
  /// "RaltaDor.IceNet.Database.N.NDatabaseFactory" in assembly "RaltaDor.IceNet.Database.N". For
  /// example, "SQLServer" becomes Sql.SqlDatabaseFactory. Other names are used as given, case
  /// included.
  /// </summary>
  public static IDatabaseFactory CreateDatabaseFactory(string serviceName)
  {
    ExceptionHelper.CheckStringParameter("serviceName", serviceName, true);
    // Normalize well-known DBMS shorthand to the actual assembly name suffix.
    string normalized = string.Equals(serviceName, "SQLServer", StringComparison.OrdinalIgnoreCase)
        ? "Sql"
        : string.Equals(serviceName, "Oracle", StringComparison.OrdinalIgnoreCase)
            ? "OracleMD"
            : serviceName;
    return ReflectionHelper.LoadClassAndCreateInstance<IDatabaseFactory>(
        string.Format("RaltaDor.IceNet.Database.{0}.{0}DatabaseFactory,RaltaDor.IceNet.Database.{0}", normalized));
  }
} // DbHelper
