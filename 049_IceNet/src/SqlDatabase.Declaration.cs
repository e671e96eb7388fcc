using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

using Microsoft.Data.SqlClient;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

/// <summary>
/// Microsoft SQL Server
/// </summary>
public partial class SqlDatabase: IDatabase,
									           ICommandFactory
{
}
