using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
	public partial class SqlDatabase : IDatabase, RaltaDor.IceNet.Core.Database.Query.ICommandFactory
	{
	}
}
