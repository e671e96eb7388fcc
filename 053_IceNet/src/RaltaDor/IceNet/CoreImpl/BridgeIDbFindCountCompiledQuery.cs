/*
 * Runs the count form of a find query on SQL Server or Oracle and returns the first column of the
 * first row as the count. Execute binds parameters onto a new text command with InitCommand, reads
 * a single value through a reader disposed by using, and leaves Count at -1 when no row comes
 * back. Any other database family is passed to ThrowDatabaseError4701.
 */
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;
using System.Text;
using System.Data;

////////////////////////////////////////////////////////////////////////////////

namespace RaltaDor.IceNet.CoreImpl
{
    internal class BridgeIDbFindCountCompiledQuery : ICompiledQueryImpl, ICompiledQuery
    {
        internal static readonly ILogger Logger = qwqhmi.semqkr ("ic.db.qy"); // Logger.

        internal SqlBridgeFindQuerySpecification schema;
        /// <summary>
        /// Passed unchanged as the last InitCommand argument, as in the find query.
        /// </summary>
        internal QueryParameterMap database;
        internal string sql;

        public BridgeIDbFindCountCompiledQuery (SqlBridgeFindQuerySpecification schema, string sql, QueryParameterMap database)
        {
            this.schema = schema;
            this.sql = sql;
            this.database = database;
        }

        public IQueryResult Execute (IDatabaseRepository repo, IDbConnection conn, ICommandFactory factory, IQueryParameters queryParameters)
        {
            // The concrete cast is needed for the logging below, while InitCommand uses the Sdk
            // interface, so the passed object must satisfy both casts.
            SqlBridgeFindQueryParameters parameters = (SqlBridgeFindQueryParameters) queryParameters;

            // debug:
            if (Logger.IsDebugEnabled) {
                StringBuilder buff = new StringBuilder ();
                // Paging values are logged although this class never reads them itself; any effect
                // they have comes through InitCommand.
                buff.AppendLine ("MaxResults   = [" + parameters.MaxResults + "]");
                buff.AppendLine ("PagingOffset = [" + parameters.PagingOffset + "]");
                foreach (SqlBridgeFindConstraintValue cv in parameters.ConstraintValues) {
                    buff.AppendLine ("ConstraintValue [" + cv.Name + "] = [" + cv.Value + "]");
                }
                Logger.Debug ("SqlBridgeFindCountCompiledQuery.Execute(...); SQL:\n\n" + sql + "\nParameters:\n\n" + buff.ToString ());
            }

            SqlBridgeFindCountQueryResult result = new SqlBridgeFindCountQueryResult ();
            // -1 marks that the reader returned no row, so callers can tell it apart from a real
            // count of 0.
            result.Count = -1;

            if (repo.Database.DatabaseFamily == DatabaseFamily.SqlServer) {
                IDbCommand cmd = factory.CreateCommand (conn);
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                ((Sdk.ISqlBridgeFindQueryParameters) queryParameters).InitCommand (repo, cmd, factory, schema, null, database);

                using (IDataReader reader = cmd.ExecuteReader ()){
                    if (reader.Read ()) {
                        // The SQL must put the count in column 0 as a value the reader can return
                        // through GetInt32; any further rows are ignored.
                        result.Count = reader.GetInt32 (0);
                    }
                }
            } else if (repo.Database.DatabaseFamily == DatabaseFamily.Oracle) {
                // Identical to the SQL Server branch; both bind the same way and read the same
                // first column.
                IDbCommand cmd = factory.CreateCommand (conn);
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                ((Sdk.ISqlBridgeFindQueryParameters) queryParameters).InitCommand (repo, cmd, factory, schema, null, database);

                using (IDataReader reader = cmd.ExecuteReader ()) {
                    if (reader.Read ()) {
                        result.Count = reader.GetInt32 (0);
                    }
                }
            } else {
                ExceptionHelper.ThrowDatabaseError4701 (null, schema.Name, "Database implementation not supported by SqlBridgeFindCountQuery ");
            }

            // The result is returned for both supported families; its Count is either the value
            // read or -1.
            return result;
        } // IQueryResult Execute()
        //-----------------------------------------------------------------------
        public IQueryParameters GetParameters ()
        {
            return schema.GetParameters ();
        }
    } // class BridgeIDbFindCountCompiledQuery
} // RaltaDor.IceNet.CoreImpl
