/*
 * Runs a raw SQL string after rewriting it for the target database family, binds its named
 * parameters, and then either passes each result row to a callback or runs the command as a
 * non-query. Execute first scans the text for '@' and '$' markers and builds the rewritten command
 * text, then adds one command parameter per name/value pair, with '@' in names turned into ':' on
 * Oracle. Rows reach the caller only through the callback; Execute itself returns null.
 */
using System;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database;
using System.Data;
using RaltaDor.IceNet.Core.Runtime;
using System.Text;
using RaltaDor.IceNet.CoreImpl.Utils;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
	/// <summary>
	/// Holds one SQL text and its parameter pairs; the optional row callback chosen at construction
	/// decides whether Execute reads rows or runs a non-query.
	/// </summary>
	internal class AdHocQuery : ICompiledQueryImpl
	{
        private static readonly ILogger cLog = qwqhmi.semqkr("ic.db.sq");

		private string sqlCode;
        private UsefulPair<string, object>[] namedParams;
        private CRecreateReaderCallback readRowCallback; // may be null, indicating that ExecuteNonQuery should be used
		
		public AdHocQuery(string pSqlCode, UsefulPair<string,object>[] pNamedParams)
		{
			sqlCode = pSqlCode;
            namedParams = pNamedParams;
            readRowCallback = null;
		}

        public AdHocQuery(string pSqlCode, UsefulPair<string,object>[] pNamedParams, CRecreateReaderCallback pReadRowCallback)
        {
            sqlCode = pSqlCode;
            namedParams = pNamedParams;
            readRowCallback = pReadRowCallback;
        }

        public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection connection, ICommandFactory factory, IQueryParameters parameters)
	    {
            IDbCommand command = factory.CreateCommand(connection);

            // A very primitive sanitizer is applied inside the SQL code:
            //    1. The '@' symbol (usual prefix for parameters in MSSql) is replaced by ':' for Oracle
            //    2. "COLLATE {COLLATE}" is replaced by "COLLATE <Oracle_default>" for Oracle

            cLog.Debug("AdHocQuery:\n" + sqlCode);
            // Twice the source length is reserved because a ${COLLATE} placeholder can expand into
            // a longer clause than the ten characters it replaces.
            StringBuilder sbCode = new StringBuilder(2 * sqlCode.Length);
            bool stopDecoding = false;
            int posStart = 0;

            // Each pass copies the plain text up to the next '@' or '$' and then handles that one
            // marker. For example, "WHERE N = @n ${COLLATE}" becomes "WHERE N = :n " on Oracle and
            // "WHERE N = @n COLLATE database_default" elsewhere. The loop ends once no marker is
            // left and the tail has been copied.
            while (!stopDecoding && posStart < sqlCode.Length)
            {
                int posClosing;
                int posColon = sqlCode.IndexOfAny(new char[]{'@', '$'}, posStart);
                if (posColon >= 0)
                {
                    sbCode.Append(sqlCode.Substring(posStart, posColon - posStart));
                    if (sqlCode[posColon] == '@')
                    {
                        // Every '@' in the text is rewritten, including one inside a string
                        // literal, because the scan does not track quoting.
                        sbCode.Append(pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle ? ':' : '@');
                        posStart = posColon + 1;
                    }
                    else if (posColon + 1 < sqlCode.Length && sqlCode[posColon + 1] == '{' && sqlCode.IndexOf('}', posColon + 2) >= 0)
                    {
                        // Skips the '$' and the following '{', then reads up to the next '}'.
                        posStart = posColon + 2;
                        posClosing = sqlCode.IndexOf('}', posStart);
                        string key = sqlCode.Substring(posStart, posClosing - posStart);
                        posStart = posClosing + 1;
                        // Keys other than COLLATE are dropped from the text and nothing is put in
                        // their place.
                        if (key == "COLLATE")
                        {
                            sbCode.Append(pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle ? "" : "COLLATE database_default");
                        }
                    }
                    else
                    {
                        // A '$' that starts no ${KEY} placeholder, as in an Oracle view name such
                        // as V$SESSION, is kept as it is.
                        sbCode.Append('$');
                        posStart = posColon + 1;
                    }
                }
                else
                {
                    sbCode.Append(sqlCode.Substring(posStart));
                    stopDecoding = true;
                }
            }

            string sqlCodePrepared = sbCode.ToString();

            cLog.Debug("AdHocQuery (SQL):\n" + sqlCodePrepared);

            command.CommandText = sqlCodePrepared;
            // Each pair's First is the parameter name and its Second is the bound value; the name
            // must use the same prefix as the text, since both get the same '@' to ':' rewrite on
            // Oracle.
            foreach (var pair in namedParams)
            {
                IDataParameter param = command.CreateParameter();
                param.ParameterName = pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle ? pair.First.Replace("@", ":") : pair.First;
                param.Value = pair.Second;
                command.Parameters.Add(param);
            }

            if (readRowCallback != null)
            {
                // The reader is disposed before Execute returns, so the callback must copy any
                // values it needs while it is handling the current row.
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        readRowCallback(reader);
                }
            }
            else
                command.ExecuteNonQuery();

            return null;
	    }

	    public IQueryParameters GetParameters()
        {
            throw IceNetException.ThrowNotImplemented(null, "AdHocQuery.GetParameters(): The method or operation is not implemented.");
        }
	}
}
