using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

// The core of the SQL Server driver class that none of its fragments holds: connection string,
// transaction and update context, connection and command helpers. Written after the PostgreSQL
// driver (048 CDatabase) over Microsoft.Data.SqlClient.

/// <summary>Base of the driver objects handed out by reference (the transaction context knobesavewan).</summary>
public abstract class fddllecnpdlb : MarshalByRefObject
{
}

// Types of the driver's settings, session and shared-parameter fields (CDatabaseImpl.cs); nothing uses their members.
public sealed class CDatabaseSettings { }
public sealed class CDatabaseSession { }
public sealed class CCommandParm { }
