/*
 * Inserts one row into t_ptl_portletdata for each name/value pair in the parameters, all with the
 * same user and portlet. The outer specification only returns a fresh Parameters and a
 * CompiledQuery. Execute on the compiled query does the work: it picks the bind prefix from the
 * repository's database family, fills the shared SQL template with it, and runs one command per
 * pair. The returned Result carries no data.
 */
using System;
using System.Collections.Generic;
using System.Data;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Web.Portal.Query
{
	public class SetPortletDataQuery : IQuerySpecificationImpl, IQuerySpecification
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
			public string UserId;
			public string PortletId;
			public List<PortletDataInfo> PortletData;
		}

		public class Result : IQueryResult
		{
		}

		public class CompiledQuery : ICompiledQueryImpl, ICompiledQuery
		{
			/// <summary>
			/// Uses the caller's already open connection as it is. pParameters must be a
			/// SetPortletDataQuery.Parameters, or the casts throw InvalidCastException.
			/// </summary>
			public IQueryResult Execute(IDatabaseRepository pRepository,
										IDbConnection pOpenConnection,
										ICommandFactory pCommandFactory,
										IQueryParameters pParameters)
			{
				Result result = new Result();

				if(pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
				{
					// Fills the {0} slots with the Oracle bind prefix, giving VALUES (:userid,
					// :portletid, :name, :value), which matches the parameter names added below.
					string SQLStatement = String.Format(SQLInsert, ":");

					// Runs one command per entry, so three entries mean three separate INSERTs. An
					// empty list runs none and still returns the empty Result.
					for(int i = 0; i < ((Parameters) pParameters).PortletData.Count; i++)
					{
						var cmd = (System.Data.Common.DbCommand) pCommandFactory.CreateCommand(pOpenConnection);
						cmd.CommandType = CommandType.Text;
						cmd.CommandText = SQLStatement;

						pCommandFactory.AddInputParameter(cmd, ":userid", ParameterType.String, 16, ((Parameters)pParameters).UserId);
						// PortletId is held as a string but bound as an integer, so it must parse
						// as one, e.g. "42"; otherwise int.Parse throws before the command runs.
						pCommandFactory.AddInputParameter(cmd, ":portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
						pCommandFactory.AddInputParameter(cmd, ":name", ParameterType.NString, 64, ((Parameters)pParameters).PortletData[i].Name);
						pCommandFactory.AddInputParameter(cmd, ":value", ParameterType.NString, 1024, ((Parameters)pParameters).PortletData[i].Value);

						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}
				}
				else if(pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
				{
					// SQL Server and MySQL share the @ prefix, so these two branches build
					// identical statements and bind the same names.
					string SQLStatement = String.Format(SQLInsert, "@");

					for(int i = 0; i < ((Parameters) pParameters).PortletData.Count; i++)
					{
						var cmd = (System.Data.Common.DbCommand) pCommandFactory.CreateCommand(pOpenConnection);
						cmd.CommandType = CommandType.Text;
						cmd.CommandText = SQLStatement;

						pCommandFactory.AddInputParameter(cmd, "@userid", ParameterType.String, 16, ((Parameters)pParameters).UserId);
						pCommandFactory.AddInputParameter(cmd, "@portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
						pCommandFactory.AddInputParameter(cmd, "@name", ParameterType.NString, 64, ((Parameters)pParameters).PortletData[i].Name);
						pCommandFactory.AddInputParameter(cmd, "@value", ParameterType.NString, 1024, ((Parameters)pParameters).PortletData[i].Value);

						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}
				}
				else if(pRepository.Database.DatabaseFamily == DatabaseFamily.MySql)
				{
					string SQLStatement = String.Format(SQLInsert, "@");

					for(int i = 0; i < ((Parameters) pParameters).PortletData.Count; i++)
					{
						var cmd = (System.Data.Common.DbCommand) pCommandFactory.CreateCommand(pOpenConnection);
						cmd.CommandType = CommandType.Text;
						cmd.CommandText = SQLStatement;

						pCommandFactory.AddInputParameter(cmd, "@userid", ParameterType.String, 16, ((Parameters)pParameters).UserId);
						pCommandFactory.AddInputParameter(cmd, "@portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
						pCommandFactory.AddInputParameter(cmd, "@name", ParameterType.NString, 64, ((Parameters)pParameters).PortletData[i].Name);
						pCommandFactory.AddInputParameter(cmd, "@value", ParameterType.NString, 1024, ((Parameters)pParameters).PortletData[i].Value);

						cmd.ExecuteNonQuery();
						cmd.Dispose();
					}
				}
				else
				{
					// Any other database family reaches here before a command is created, so
					// nothing is inserted.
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
					/// This template is shared by every branch. {0} stands for the bind prefix and
					/// is filled by String.Format, so literal braces must not be added here.
					/// </summary>
					internal static string SQLInsert = 
("INSERT INTO t_ptl_portletdata ( c_userid,  c_portletid,  c_name,  c_value)" + "\n"+
"VALUES                        ({0}userid, {0}portletid, {0}name, {0}value)" + "\n"
);
			#endregion
		}
	}
}
