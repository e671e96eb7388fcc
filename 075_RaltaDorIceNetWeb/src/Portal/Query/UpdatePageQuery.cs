/*
 * Updates the name and description of one row in t_ptl_page, found by its id. The specification
 * returns a new Parameters and a CompiledQuery. Execute on the compiled query chooses the bind
 * prefix from the database family, formats the shared UPDATE template with it, and runs a single
 * command with the page's values. The returned Result is empty.
 */
using System;
using System.Data;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Web.Portal.Query
{
	public class UpdatePageQuery : IQuerySpecificationImpl, IQuerySpecification
	{
		public IQueryParameters GetParameters()
		{
			return new Parameters();
		}

		public ICompiledQuery Compile(IDatabaseRepository pRepository)
		{
			return new CompiledQuery();
		}

		public class Parameters : IQueryParameters
		{
			/// <summary>
			/// Supplies the id, name and description. Id is a string that Execute parses as an
			/// integer.
			/// </summary>
			public PageInfo Page;
		}

		public class Result : IQueryResult
		{
		}

		public class CompiledQuery : ICompiledQueryImpl, ICompiledQuery
		{
			/// <summary>
			/// Uses the caller's open connection as it is. pParameters must be this query's
			/// Parameters type, or the cast throws.
			/// </summary>
			public IQueryResult Execute(IDatabaseRepository pRepository,
										IDbConnection pOpenConnection,
										ICommandFactory pCommandFactory,
										IQueryParameters pParameters)
			{
				Result result = new Result();

				if(pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
				{
					// With ':' the template reads SET c_name = :name, c_descr = :descr WHERE c_id
					// = :id.
					string SQLStatement = String.Format(SQLUpdate, ":");

					var cmd = (System.Data.Common.DbCommand) pCommandFactory.CreateCommand(pOpenConnection);
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = SQLStatement;

					// A Page.Id such as "7" binds as 7. A non-numeric id makes int.Parse throw,
					// and no update runs.
					pCommandFactory.AddInputParameter(cmd, ":id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).Page.Id));
					pCommandFactory.AddInputParameter(cmd, ":name", ParameterType.NString, 256, ((Parameters)pParameters).Page.Name);
					pCommandFactory.AddInputParameter(cmd, ":descr", ParameterType.NString, 256, ((Parameters)pParameters).Page.Description);

					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
				else if(pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
				{
					// SQL Server and MySQL both use '@', so their branches produce the same text.
					string SQLStatement = String.Format(SQLUpdate, "@");

					var cmd = (System.Data.Common.DbCommand) pCommandFactory.CreateCommand(pOpenConnection);
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = SQLStatement;

					pCommandFactory.AddInputParameter(cmd, "@id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).Page.Id));
					pCommandFactory.AddInputParameter(cmd, "@name", ParameterType.NString, 256, ((Parameters)pParameters).Page.Name);
					pCommandFactory.AddInputParameter(cmd, "@descr", ParameterType.NString, 256, ((Parameters)pParameters).Page.Description);

					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
				else if(pRepository.Database.DatabaseFamily == DatabaseFamily.MySql)
				{
					string SQLStatement = String.Format(SQLUpdate, "@");

					var cmd = (System.Data.Common.DbCommand) pCommandFactory.CreateCommand(pOpenConnection);
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = SQLStatement;

					pCommandFactory.AddInputParameter(cmd, "@id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).Page.Id));
					pCommandFactory.AddInputParameter(cmd, "@name", ParameterType.NString, 256, ((Parameters)pParameters).Page.Name);
					pCommandFactory.AddInputParameter(cmd, "@descr", ParameterType.NString, 256, ((Parameters)pParameters).Page.Description);

					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
				else
				{
					// Unsupported families fail here without touching the table.
					throw new ApplicationException("Database implementation not supported by query ");
				}

				return result;
			}

			public IQueryParameters GetParameters()
			{
				return new Parameters();
			}

			#region SqlBuilder
					/// <summary>
					/// {0} is replaced by the bind prefix. The WHERE on c_id limits the change to
					/// rows with that id.
					/// </summary>
					internal static string SQLUpdate = 
("UPDATE t_ptl_page" + "\n"+
"SET    c_name     = {0}name," + "\n"+
"       c_descr    = {0}descr" + "\n"+
"WHERE  c_id       = {0}id" + "\n"
);
			#endregion
		}
	}
}
