using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.Core.Database
{
	public partial class SqlDatabase : IDatabase, RaltaDor.IceNet.Core.Database.Query.ICommandFactory
	{
	}
}
