using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

/// <summary>
/// The main ICE-Net class for PostgreSQL.  
/// </summary>
public partial class CDatabase: RaltaDor.IceNet.Core.Database.Implementation.IDatabase, ICommandFactory
{
}
