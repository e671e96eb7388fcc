using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

/// <summary>
/// The main ICE-Net class for PostgreSQL.  
/// </summary>
public partial class CDatabase: RaltaDor.IceNet.Core.Database.Implementation.IDatabase, ICommandFactory
{
    // Schema version: must match the DBSCHEMA row of db_data.sql.
    internal const string sVersion = "8.2.0.0";
    // Service name: the facade suffix (RaltaDor.IceNet.Database.PostgreSQL).
    internal const string jqpvwb = "PostgreSQL";
    internal const string jqpvwc = sVersion;
    private string jqpvwd;
    internal string mConnectionString;
    internal CTransactionContext mDatabaseContext;
    internal CUpdateContext mUpdateContext;
    private int jqpvwh;
    private List<ktayop> jqpvwi;
}

internal enum ktayop { eoxhrn, eoxhro }
