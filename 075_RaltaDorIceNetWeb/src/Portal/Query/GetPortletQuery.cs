/*
 * Reads one portlet's name, display name and description from t_ptl_portlet by its numeric id and
 * returns them in a Result. Compile hands back a CompiledQuery and GetParameters a fresh
 * Parameters object. Execute picks one of three SQL texts from the repository's database family.
 * For Oracle and SQL Server it runs a statement that writes the columns into output parameters,
 * while for Postgres it runs a plain SELECT and reads the row through a data reader. Any other
 * family throws before a command is created.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using System;
using System.Data;
using System.Data.Common;

namespace RaltaDor.IceNet.Web.Portal.Query
{
    public class GetPortletQuery : IQuerySpecificationImpl
    {
        public class Parameters : IQueryParameters
        {
            /// <summary>
            /// Held as text and turned into an int by int.Parse in Execute, so a null or
            /// non-numeric value throws there before any SQL runs.
            /// </summary>
            public string PortletId;
        }

        public class Result : IQueryResult
        {
            public PortletInfo Portlet;
        }

        public class CompiledQuery : ICompiledQueryImpl
        {
            /// <summary>
            /// T-SQL assigns the columns to output variables, so ExecuteNonQuery returns no rows
            /// and the values come back through the command's parameters.
            /// </summary>
            internal const string sSQLTSQL =
@"SELECT		@name     = pt.c_name,
			@dispname = pt.c_dispname,
			@descr    = pt.c_descr
FROM		t_ptl_portlet pt
WHERE 		pt.c_id   = @id
";

            /// <summary>
            /// Wrapped in an anonymous PL/SQL block because SELECT INTO is PL/SQL only in Oracle;
            /// an id with no row raises NO_DATA_FOUND from the block.
            /// </summary>
            internal const string sSQLPLSQL =
@"BEGIN
    SELECT		pt.c_name,
    			pt.c_dispname,
    			pt.c_descr
    INTO       :name,
               :dispname,
               :descr
    FROM		t_ptl_portlet pt
    WHERE 		pt.c_id  = :id;
END;
";

            /// <summary>
            /// Postgres text returns a result set instead of output parameters, so its branch below
            /// reads the columns by position 0 to 2.
            /// </summary>
            internal const string sSQLPGSQL =
@"SELECT		pt.c_name,
			pt.c_dispname,
			pt.c_descr
FROM		t_ptl_portlet pt
WHERE 		pt.c_id  = @id;
";

            /// <summary>
            /// Casts pParameters to this class's Parameters, so any other IQueryParameters type
            /// throws InvalidCastException. Each branch creates, runs and disposes its own command
            /// on the already open connection it is given.
            /// </summary>
            public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Result Result = new Result();

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
                {
                    DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                    Command.CommandType = CommandType.Text;
                    Command.CommandText = sSQLPLSQL;
                    // The id is bound as a 4-byte int; the three outputs get sizes 128, 64 and 256
                    // for name, display name and description.
                    pCommandFactory.AddInputParameter(Command, ":id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    pCommandFactory.AddOutputParameter(Command, ":name", ParameterType.String, 128);
                    pCommandFactory.AddOutputParameter(Command, ":dispname", ParameterType.String, 64);
                    pCommandFactory.AddOutputParameter(Command, ":descr", ParameterType.String, 256);
                    Command.ExecuteNonQuery();
                    // Id is read back from the input parameter, so it is the parsed number rather
                    // than the caller's text: a PortletId of "007" comes back as "7".
                    Result.Portlet.Id = ((int)Command.Parameters[":id"].Value).ToString();
                    Result.Portlet.Name = (string)Command.Parameters[":name"].Value;
                    Result.Portlet.DisplayName = (string)Command.Parameters[":dispname"].Value;
                    // Only the Oracle branch turns a database null description into an empty
                    // string.
                    Result.Portlet.Description = Convert.IsDBNull(Command.Parameters[":descr"].Value) ? "" : (string)Command.Parameters[":descr"].Value;
                    Command.Dispose();
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
                {
                    DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                    Command.CommandType = CommandType.Text;
                    Command.CommandText = sSQLTSQL;
                    pCommandFactory.AddInputParameter(Command, "@id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    pCommandFactory.AddOutputParameter(Command, "@name", ParameterType.String, 128);
                    pCommandFactory.AddOutputParameter(Command, "@dispname", ParameterType.String, 64);
                    pCommandFactory.AddOutputParameter(Command, "@descr", ParameterType.String, 256);
                    Command.ExecuteNonQuery();
                    Result.Portlet.Id = ((int)Command.Parameters["@id"].Value).ToString();
                    Result.Portlet.Name = (string)Command.Parameters["@name"].Value;
                    Result.Portlet.DisplayName = (string)Command.Parameters["@dispname"].Value;
                    Result.Portlet.Description = (string)Command.Parameters["@descr"].Value;
                    Command.Dispose();
                }
                else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
                {
                    DbCommand Command = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
                    Command.CommandType = CommandType.Text;
                    Command.CommandText = sSQLPGSQL;
                    pCommandFactory.AddInputParameter(Command, "@id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
                    using (IDataReader Reader = Command.ExecuteReader())
                    {
                        // With no matching row the loop never runs and Portlet keeps the values it
                        // had when Result was built; with several rows the last row's values win.
                        while (Reader.Read())
                        {
                            Result.Portlet.Id = ((int)Command.Parameters["@id"].Value).ToString();
                            Result.Portlet.Name = Reader.GetString(0);
                            Result.Portlet.DisplayName = Reader.GetString(1);
                            Result.Portlet.Description = Reader.GetString(2);
                        }
                    }
                    Command.Dispose();
                }
                else
                {
                    // Reached for any family other than Oracle, SQL Server or Postgres.
                    throw new ApplicationException("Database implementation not supported by query ");
                }
                return Result;

            }

            public IQueryParameters GetParameters()
            {
                // Returns a new, empty Parameters on each call, the same as the outer
                // GetParameters.
                return new Parameters();
            }
        }

        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        /// <summary>
        /// pRepository is not used here; the dialect is chosen later in Execute, each time it runs.
        /// </summary>
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }
    }
}
