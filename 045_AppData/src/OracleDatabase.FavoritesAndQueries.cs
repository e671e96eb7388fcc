/*
 * Reads and writes per-user favorites (objects and folders) and recent sessions in an Oracle
 * schema, compiles and runs query specifications, and creates number ranges through a stored
 * procedure. Users are always identified by name, and the SQL resolves each name to an id by
 * joining t_partyinfo, so no method looks up the id in C#. The methods share one sequence: trace
 * the caller, check the arguments, require an active transaction for writes, create a connection,
 * build a command with named bind variables, open the connection, execute, then release the
 * connection in a finally block. Two library exception types pass through unchanged, and every
 * other exception goes to ModelDbMappings for translation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data.OracleClient;
using RaltaDor.IceNet.Core.Database;

namespace App.Data
{
    #region Interface Implementation

    /// <summary>
    /// This class is the IDatabase interface implementation for Oracle. 
    /// </summary>
    public partial class OracleDatabase : RaltaDor.IceNet.Core.Database.Implementation.IDatabase, 
        RaltaDor.IceNet.Core.Database.Query.ICommandFactory 
    {
        #region IDatabase Interface Implementation

        /// <summary>
        /// Lists the sessions whose stored timestamp is strictly later than the given one, with the
        /// owner's user name taken from t_partyinfo. A session stamped exactly at the given time is
        /// left out.
        /// </summary>
        public void SessionGetList (System.DateTime timestamp, out RaltaDor.IceNet.Core.Database.SessionEntry[] aSessions)
        {
            TraceCaller();

            // The out array is cleared first, so the caller's variable holds null if an exception
            // leaves the method before the array is built.
            aSessions = null;
            List<RaltaDor.IceNet.Core.Database.SessionEntry> aList = new List<SessionEntry>();

            // The connection is created outside the try, but it is opened inside it. The finally
            // block therefore releases it even when opening or executing fails.
            OracleConnection dbConn = CreateConnection();

            try
            {
                OracleCommand dbQuery = CreateCommand(dbConn);
                dbQuery.CommandText =
                 "SELECT p.c_name, s.c_sid, s.c_timestamp FROM t_aspsid s INNER JOIN t_partyinfo p ON p.c_id = s.c_uid WHERE s.c_timestamp > :p_rel_ts";

                // The timestamp is bound as a parameter rather than formatted into the SQL, so
                // date formatting and culture play no part in the comparison.
                AddInputParameter(dbQuery, ":p_rel_ts", DateParam, timestamp);

                OpenConnectionInternal(dbConn);

                using (OracleDataReader resultSet = dbQuery.ExecuteReader())
                {
                    while (resultSet.Read())
                    {
                        RaltaDor.IceNet.Core.Database.SessionEntry aSession = new SessionEntry();
                        // The user name is read without a null check, so a NULL c_name would make
                        // GetString throw, and the catch clauses below would handle it. The
                        // session id and timestamp do get null checks.
                        aSession.UserName = resultSet.GetString(0);
                        aSession.SessionId = resultSet.IsDBNull(1) ? "" : resultSet.GetString(1);
                        // A NULL timestamp becomes DateConverter.NullDate, and any other value is
                        // passed through NormalizeDate before it is stored on the entry.
                        aSession.Timestamp = resultSet.IsDBNull(2) ? DateConverter.NullDate : 
                            DateConverter.NormalizeDate(resultSet.GetDateTime(2));

                        aList.Add(aSession);
                    }
                }
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(dbConn);
            }

            // The collected rows become the out array only after the connection has been released.
            // An empty result gives an empty array, not null.
            aSessions = aList.ToArray();
        }

        /// <summary>
        /// Adds an object to a user's favorites unless that user already has it, so adding the same
        /// favorite twice has no effect.
        /// </summary>
        public void FavoriteAdd(string userName, string objectId, string description)
        {
            TraceCaller();

            // The user name and object id are checked with the flag true, and the description with
            // false, which is how each of these methods marks its optional argument.
            ArgumentChecker.RequireArgument("userName", userName, true);
            ArgumentChecker.RequireArgument("objectId", objectId, true); 
            ArgumentChecker.RequireArgument("description", description, false);

            // A write is allowed only inside an active transaction. The check comes before parsing
            // and before any connection is created.
            RequireActiveTransaction();

            // The object id arrives as a string and is parsed to an int. Text that cannot be
            // parsed is reported through the IdPattern handler.
            int nObjectId = ModelDbMappings.ParseIntOrNotify(objectId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            OracleConnection dbConn = CreateConnection();

            try
            {
                OracleCommand dbQuery = CreateCommand(dbConn);
                // The FOR loop runs over DUAL, which has one row, so the INSERT runs at most once,
                // and only when NOT EXISTS finds no favorite for this user and object. For
                // example, if user "alice" already has object 42, the loop body is skipped. The
                // INSERT takes the user id from t_partyinfo by name, so an unknown name inserts
                // nothing.
                dbQuery.CommandText =
                   "BEGIN\n" + 
                   "    FOR l_dummy IN ( SELECT * FROM DUAL WHERE NOT EXISTS\n" +
                   "        ( SELECT * \n" +
                   "          FROM       t_favobj    fo\n" +
                   "          INNER JOIN t_partyinfo pi ON fo.c_userid = pi.c_id\n" +
                   "          WHERE      fo.c_objid = :p_objid\n" +
                   "          AND        pi.c_name  = :p_username ) )\n" +
                   "    LOOP\n" + 
                   "        INSERT\t\n" +
                   "        INTO  t_favobj ( c_userid,  c_objid, c_descr)\n" +
                   "        SELECT pi.c_id, :p_objid, :p_descr FROM t_partyinfo pi WHERE pi.c_name = :p_username;\n" +
                   "    END LOOP;\n" +
                   "END;";

                // :p_username and :p_objid each appear twice in the block but are bound once,
                // because the parameters are matched by name.
                AddInputParameter(dbQuery, ":p_username", NameParam2, userName);
                AddInputParameter(dbQuery, ":p_objid",    IdParam, nObjectId);
                AddInputParameter(dbQuery, ":p_descr",    DescriptionParam, description);
                
                OpenConnectionInternal(dbConn);

                dbQuery.ExecuteNonQuery();
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(dbConn);
            }
        }

        /// <summary>
        /// Sets the description on an existing object favorite. If the user name and object id
        /// match no row, the UPDATE changes zero rows and this code raises no error.
        /// </summary>
        public void FavoriteSetDescription (string userName, string objectId, string description)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("userName", userName, true);
            ArgumentChecker.RequireArgument("objectId", objectId, true); 
            ArgumentChecker.RequireArgument("description", description, false);

            RequireActiveTransaction();

            int nObjectId = ModelDbMappings.ParseIntOrNotify(objectId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));
            
            OracleConnection dbConn = CreateConnection();

            try
            {
                OracleCommand dbQuery = CreateCommand(dbConn);
                // The correlated EXISTS limits the update to rows whose c_userid belongs to a
                // t_partyinfo entry with the given name. The update therefore needs no separate
                // lookup of the user id.
                dbQuery.CommandText =
                    "UPDATE t_favobj\n" +
                    "SET    c_descr = :p_descr\n" +
                    "WHERE EXISTS\n" +
                    "  ( SELECT *\n" +
                    "    FROM   t_partyinfo pi\n" +
                    "    WHERE  c_userid   = pi.c_id\n" +
                    "    AND    pi.c_name  = :p_username )\n" +
                    "AND    c_objid = :p_objid";

                AddInputParameter(dbQuery, ":p_username", NameParam2, userName); 
                AddInputParameter(dbQuery, ":p_objid",    IdParam, nObjectId); 
                AddInputParameter(dbQuery, ":p_descr",    DescriptionParam, description); 

                OpenConnectionInternal(dbConn);
                
                dbQuery.ExecuteNonQuery();
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(dbConn);
            }
        }

        /// <summary>
        /// Takes an empty type id, which the other overload treats as no type filter, so every
        /// favorite of the user is returned.
        /// </summary>
        public void FavoriteGetList(string userId, out RaltaDor.IceNet.Core.Database.FavoriteObjectEntry[] aFavorites)
        {
            FavoriteGetList(userId, "", out aFavorites);
        }

        /// <summary>
        /// Lists a user's object favorites, together with each object's type id, name and display
        /// name. An optional type id filters the list.
        /// </summary>
        public void FavoriteGetList(string userName, string objTypeId, out RaltaDor.IceNet.Core.Database.FavoriteObjectEntry[] aFavorites)
        {
            TraceCaller();

            // ObjTypId is optional - all favorites should be retrieved in this case
            ArgumentChecker.RequireArgument("userName", userName, true);
            ArgumentChecker.RequireArgument("objTypeId", objTypeId, false);

            // Check wether the objTypeId is supported
            ExecutePreCommitAction(AccessMode.Interfaces);

            // Get objTypId
            int nObjTypeId = -1;
            // nObjTypeId keeps the value -1 when no type id is given. It is then never bound,
            // because the filtered query is not used.
            if (!string.IsNullOrEmpty(objTypeId))
            {
                nObjTypeId = ModelDbMappings.ParseIntOrNotify(objTypeId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.ObjTypeIdFormat));
            }

            aFavorites = null;
            List<FavoriteObjectEntry> aList = new List<FavoriteObjectEntry>();
            
            OracleConnection dbConn = CreateConnection();

            try
            {
                OracleCommand dbQuery = CreateCommand(dbConn);
                // There are two different queries for interfaces and classes
                if (!string.IsNullOrEmpty(objTypeId))
                { 
                    // Take favorites of interfaces into account
                    dbQuery.CommandText =
                        "SELECT     oi.c_id,\n" +
                        "           oi.c_name,\n" +
                        "           ot.c_id,\n" +
                        "           ot.c_name,\n" +
                        "           ot.c_dispname,\n" +
                        "           fo.c_descr\n" +
                        "FROM       t_favobj        fo\n" +
                        "INNER JOIN t_partyinfo     pi  ON fo.c_userid    = pi.c_id\n" +
                        "INNER JOIN t_objinst       oi  ON fo.c_objid     = oi.c_id\n" +
                        "INNER JOIN t_objtype       ot  ON oi.c_objtypeid = ot.c_id\n" +
                        "INNER JOIN t_objtype_cache otc ON ot.c_id        = otc.c_subtypeid\n" +
                        "WHERE      pi.c_name       = :p_username\n" +
                        "AND        otc.c_objtypeid = :p_objtypeid";
                }
                else
                {
                    // Only considers favorites for classes
                    dbQuery.CommandText =
                        "SELECT     oi.c_id,\n" +
                        "           oi.c_name,\n" +
                        "           ot.c_id,\n" +
                        "           ot.c_name,\n" +
                        "           ot.c_dispname,\n" +
                        "           fo.c_descr\n" +
                        "FROM       t_favobj    fo\n" +
                        "INNER JOIN t_partyinfo pi ON fo.c_userid    = pi.c_id\n" +
                        "INNER JOIN t_objinst   oi ON fo.c_objid     = oi.c_id\n" +
                        "INNER JOIN t_objtype   ot ON oi.c_objtypeid = ot.c_id\n" +
                        "WHERE      pi.c_name   = :p_username";
                }
                
                AddInputParameter(dbQuery, ":p_username", NameParam2, userName);
                // The type parameter is bound under the same condition that chose the query text,
                // so the bound parameters always match the chosen query.
                if (!string.IsNullOrEmpty(objTypeId))
                {
                    AddInputParameter(dbQuery, "p_objtypeid", IdParam, nObjTypeId);
                }

                OpenConnectionInternal(dbConn);

                using (OracleDataReader resultSet = dbQuery.ExecuteReader())
                {
                    while (resultSet.Read())
                    {
                        RaltaDor.IceNet.Core.Database.FavoriteObjectEntry aFavorite = new FavoriteObjectEntry();
                        // Ids are read as ints and turned into strings with the invariant culture,
                        // so 42 always becomes "42". The result does not depend on the thread's
                        // culture.
                        aFavorite.ObjectId            = resultSet.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        aFavorite.ObjectName          = resultSet.GetString(1);
                        aFavorite.ObjTypeId           = resultSet.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                        aFavorite.ObjTypeName         = resultSet.GetString(3);
                        aFavorite.ObjTypeDispName     = resultSet.GetString(4);
                        // Only the favorite description is checked for NULL and mapped to "". The
                        // object and type names are read directly.
                        aFavorite.FavoriteDescription = resultSet.IsDBNull(5) ? "" : resultSet.GetString(5);

                        aList.Add(aFavorite);
                    }
                }
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(dbConn);
            }

            aFavorites = aList.ToArray();
        }

        /// <summary>
        /// Removes the favorite that matches this object id and user name. If nothing matches, the
        /// DELETE affects no rows and the method returns normally.
        /// </summary>
        public void FavoriteDelete(string userName, string objectId)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("userName", userName, true);
            ArgumentChecker.RequireArgument("objectId", objectId, true); 

            RequireActiveTransaction();
            // The transaction check runs before the id is parsed, so a call outside a transaction
            // fails there even when the id text is bad.
            int nObjectId = ModelDbMappings.ParseIntOrNotify(objectId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            OracleConnection dbConn = CreateConnection();

            try
            {
                OracleCommand dbQuery = CreateCommand(dbConn);
                // The EXISTS subquery limits the delete to rows owned by the named user, so other
                // users' favorites for the same object are left alone.
                dbQuery.CommandText =
                    "DELETE\n" +
                    "FROM t_favobj fo\n" +
                    "WHERE fo.c_objid  = :p_objid\n" +
                    "AND EXISTS ( SELECT * from t_partyinfo pi WHERE pi.c_id = fo.c_userid AND pi.c_name = :p_username )";

                AddInputParameter(dbQuery, ":p_username", NameParam2, userName); 
                AddInputParameter(dbQuery, ":p_objid",    IdParam, nObjectId); 

                OpenConnectionInternal(dbConn);
                
                dbQuery.ExecuteNonQuery();
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(dbConn);
            }
        }

        /// <summary>
        /// Adds a folder to a user's favorites using the same insert-if-absent block as object
        /// favorites, but against t_favfolder and folder ids.
        /// </summary>
        public void FavoriteFolderAdd(string userName, string folderId, string description)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("userName", userName, true);
            ArgumentChecker.RequireArgument("folderId", folderId, true);
            ArgumentChecker.RequireArgument("description", description, false);

            RequireActiveTransaction();

            // The folder id is parsed with the NonNullCheck handler, whereas the object favorite
            // methods use IdPattern.
            int nFolderId = ModelDbMappings.ParseIntOrNotify(folderId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.NonNullCheck));

            OracleConnection dbConn = CreateConnection();

            try
            {
                OracleCommand dbQuery = CreateCommand(dbConn);
                // As with object favorites, the single-row DUAL loop inserts one row only when
                // this user and folder pair is absent, and an unknown user name inserts nothing.
                dbQuery.CommandText =
                   "BEGIN\n" +
                   "    FOR l_dummy IN ( SELECT * FROM DUAL WHERE NOT EXISTS\n" + 
                   "        ( SELECT * \n" + 
                   "          FROM       t_favfolder    ff\n" + 
                   "          INNER JOIN t_partyinfo pi ON ff.c_userid = pi.c_id\n" + 
                   "          WHERE      ff.c_folderid = :p_folderid\n" +
                   "          AND        pi.c_name  = :p_username ) )\n" +
                   "    LOOP\n" + 
                   "        INSERT\t\n" + 
                   "        INTO  t_favfolder ( c_userid,  c_folderid, c_descr)\n" + 
                   "        SELECT pi.c_id, :p_folderid, :p_descr FROM t_partyinfo pi WHERE pi.c_name = :p_username;\n" +
                   "    END LOOP;\n" +
                   "END;";

                AddInputParameter(dbQuery, ":p_username", NameParam2, userName);
                AddInputParameter(dbQuery, ":p_folderid", IdParam, nFolderId);
                AddInputParameter(dbQuery, ":p_descr",    DescriptionParam, description);
                
                OpenConnectionInternal(dbConn);

                dbQuery.ExecuteNonQuery();
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(dbConn);
            }
        }

        /// <summary>
        /// Updates the description on a folder favorite. The UPDATE matches rows by folder id and
        /// by owner name through the correlated EXISTS, and zero matching rows raise no error here.
        /// </summary>
        public void FavoriteFolderSetDescription (string userName, string folderId, string description)
        {

            TraceCaller();

	        ArgumentChecker.RequireArgument("userName",     userName,     true);
	        ArgumentChecker.RequireArgument("folderId",     folderId,     true);
	        ArgumentChecker.RequireArgument("description",  description,  false);

            RequireActiveTransaction();

            int nFolderId = ModelDbMappings.ParseIntOrNotify(folderId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.NonNullCheck));

            OracleConnection dbConn = CreateConnection();

            try
            {
                OracleCommand dbQuery = CreateCommand(dbConn);
                dbQuery.CommandText =
                    "UPDATE t_favfolder\n" +
                    "SET    c_descr = :p_descr\n" +
                    "WHERE EXISTS\n" +
                    "  ( SELECT *\n" +
                    "    FROM   t_partyinfo pi\n" +
                    "    WHERE  c_userid   = pi.c_id\n" +
                    "    AND    pi.c_name  = :p_username )\n" +
                    "AND    c_folderid = :p_folderid";

                AddInputParameter(dbQuery, ":p_username", NameParam2, userName); 
                AddInputParameter(dbQuery, ":p_folderid", IdParam, nFolderId); 
                AddInputParameter(dbQuery, ":p_descr",    DescriptionParam, description); 

                OpenConnectionInternal(dbConn);
                
                dbQuery.ExecuteNonQuery();

            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(dbConn);
            }


        }

        /// <summary>
        /// Lists a user's favorite folders. This method changes nothing, so it neither requires a
        /// transaction nor parses an id.
        /// </summary>
        public void FavoriteFolderGetList(string userName, out RaltaDor.IceNet.Core.Database.FavoriteFolderEntry[] aFavorites)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("userName", userName, true);
            
            aFavorites = null;
            List<RaltaDor.IceNet.Core.Database.FavoriteFolderEntry> aList = new List<FavoriteFolderEntry>();

            OracleConnection dbConn = CreateConnection();

            try
            {
                OracleCommand dbQuery = CreateCommand(dbConn);
                // The folder's own description (fol.c_descr) and the description saved with the
                // favorite (ff.c_descr) are selected as separate columns.
                dbQuery.CommandText =
                    "SELECT     fol.c_id,\n" +
                    "           fol.c_name,\n" +
                    "           fol.c_descr,\n" +
                    "           ff.c_descr\n" +
                    "FROM       t_favfolder ff\n" +
                    "INNER JOIN t_partyinfo pi  ON ff.c_userid   = pi.c_id\n" +
                    "INNER JOIN t_folder    fol ON ff.c_folderid = fol.c_id\n" +
                    "WHERE      pi.c_name   = :p_username";
                
                AddInputParameter(dbQuery, ":p_username", NameParam2, userName);

                OpenConnectionInternal(dbConn);

                using (OracleDataReader resultSet = dbQuery.ExecuteReader())
                {
                    while (resultSet.Read())
                    {
                        RaltaDor.IceNet.Core.Database.FavoriteFolderEntry aFavorite = new FavoriteFolderEntry();
                        aFavorite.FolderId            = resultSet.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        aFavorite.FolderName          = resultSet.GetString(1);
                        // Each description column is checked for NULL separately and becomes ""
                        // when NULL. The folder name is read without a check.
                        aFavorite.FolderDescription   = resultSet.IsDBNull(2) ? "" : resultSet.GetString(2);
                        aFavorite.FavoriteDescription = resultSet.IsDBNull(3) ? "" : resultSet.GetString(3);

                        aList.Add(aFavorite);
                    }
                }
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(dbConn);
            }

            aFavorites = aList.ToArray();
        }

        /// <summary>
        /// Removes a folder favorite for the named user. Other users' favorites of the same folder
        /// are kept because of the ownership EXISTS, and nothing raises an error when no row
        /// matches.
        /// </summary>
        public void FavoriteFolderDelete(string userName, string folderId)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("userName", userName, true);
            ArgumentChecker.RequireArgument("folderId", folderId, true); 

            RequireActiveTransaction();
            int nFolderId = ModelDbMappings.ParseIntOrNotify(folderId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.NonNullCheck));
            
            OracleConnection dbConn = CreateConnection();

            try
            {
                OracleCommand dbQuery = CreateCommand(dbConn);
                dbQuery.CommandText =
                    "DELETE\n" +
                    "FROM t_favfolder ff\n" +
                    "WHERE ff.c_folderid  = :p_folderid\n" +
                    "AND EXISTS ( SELECT * from t_partyinfo pi WHERE pi.c_id = ff.c_userid AND pi.c_name = :p_username )";

                AddInputParameter(dbQuery, ":p_username", NameParam2, userName); 
                AddInputParameter(dbQuery, ":p_folderid", IdParam, nFolderId); 

                OpenConnectionInternal(dbConn);
                
                dbQuery.ExecuteNonQuery();
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(dbConn);
            }
        }

        #endregion
        
        #region ICommandFactory Interface Implementation

        /// <summary>
        /// Compiles a query specification for the given repository by handing it to the
        /// specification's own Compile method. No connection is opened here.
        /// </summary>
        public RaltaDor.IceNet.Core.Database.Query.ICompiledQuery CompileQuery (RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository, 
                                                                             RaltaDor.IceNet.Core.Database.Query.IQuerySpecification pSpecification) 
        {
            // The as cast gives null when the specification does not implement
            // IQuerySpecificationImpl, and that case is reported to ErrorLogger.
            RaltaDor.IceNet.Core.Database.Query.IQuerySpecificationImpl pSpecificationImpl = 
                pSpecification as RaltaDor.IceNet.Core.Database.Query.IQuerySpecificationImpl;
            if (pSpecificationImpl == null)
            {
                ErrorLogger.Report(null, "Specification does not implement IQuerySpecificationImpl");
            }
            
            return pSpecificationImpl.Compile(pRepository);
        }

        /// <summary>
        /// Runs a compiled query and returns its result. The method opens a connection and passes
        /// it, along with this instance, to the compiled query's Execute method.
        /// </summary>
        public RaltaDor.IceNet.Core.Database.Query.IQueryResult ExecuteQuery (RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository, 
                                                                           RaltaDor.IceNet.Core.Database.Query.ICompiledQuery pQuery, 
                                                                           RaltaDor.IceNet.Core.Database.Query.IQueryParameters pParameters) 
        {
            TraceCaller();

            // Check wether the implementation of ExecuteQuery is supported for this type of interface
            ExecutePreCommitAction(AccessMode.Interfaces);
            // Both the Interfaces check and the Query check run before the compiled query is cast
            // or any connection is created.
            ExecutePreCommitAction(AccessMode.Query);

            // pResult starts as null and is returned as it stands if execution does not assign it.
            RaltaDor.IceNet.Core.Database.Query.IQueryResult pResult = null;

            // As in CompileQuery, a compiled query that does not implement ICompiledQueryImpl
            // yields null from the cast and is reported to ErrorLogger.
            RaltaDor.IceNet.Core.Database.Query.ICompiledQueryImpl pQueryImpl = pQuery as RaltaDor.IceNet.Core.Database.Query.ICompiledQueryImpl;
            if (pQueryImpl == null)
            {
                ErrorLogger.Report(null, "Compiled query does not implement ICompiledQueryImpl");
            }
            
            OracleConnection dbConn = CreateConnection();

            try
            {
                // The connection is opened here and released in the finally block once Execute
                // returns. The compiled query therefore has it only for the length of that call.
                OpenConnectionInternal(dbConn);

                // The compiled query receives the repository, the open connection, this instance
                // and the parameters, and it returns the IQueryResult.
                pResult = pQueryImpl.Execute(pRepository, dbConn, this, pParameters);

                Log.Debug("ExecuteQuery completed.");
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(dbConn);
            }

            return pResult;
        }

         #endregion

        #region IDatabaseOperations Interface Implementation

        /// <summary>
        ///  Creates a new numberrange.
        /// </summary>
        /// <param name="name">The name of the NumberRange.</param>
        /// <param name="displayName">The display name of the NumberRange.</param>
        /// <param name="description">The description of the NumberRange</param>
        /// <param name="minValue">The minimum number of the NumberRange</param>
        /// <param name="maxValue">The maximum number of the NumberRange</param>
        /// <param name="id">The id of the newly created NumberRange is returned in this parameter.</param>
        public void NumberRangeCreate(string name, string displayName, string description,
            long minValue, long maxValue, out string id)
        {
            // The arguments object is built before any check, so the failure handler below can
            // attach the requested name to a NumberRangeFailure.
            NumberRangeArgs rangeArgs = new NumberRangeArgs();
            rangeArgs.Name = name;

            TraceCaller();

            {
                // The name is checked through rangeArgs.Name, the same value that is later bound
                // to p_name and attached to a failure.
                ArgumentChecker.RequireArgument("name",         rangeArgs.Name, true);
                ArgumentChecker.RequireArgument("displayName",  displayName,  true);
                ArgumentChecker.RequireArgument("description",  description);

                // The transaction check and MarkRangeUpdated both run before the stored procedure
                // is called, so the range is marked updated even when the procedure later fails.
                RequireActiveTransaction();

                MarkRangeUpdated();

                // id is set to "" here so the out parameter is always assigned. It keeps that
                // value unless the procedure returns an id.
                id = "";

                OracleConnection conDB = CreateConnection();

                try
                {
                    // Unlike the favorite methods, this method calls a stored procedure instead of
                    // SQL text, and its parameters are named without a colon.
                    OracleCommand cmd = CreateStoredProcedureCommand(conDB, "spdm_procs.up_spdm_numberrange_create");

                    AddInputParameter(cmd, "p_name",     NameParam, rangeArgs.Name);
                    AddInputParameter(cmd, "p_dispname", DisplayNameParam, displayName);
                    AddInputParameter(cmd, "p_descr",    DescriptionParam, description);
                    // minValue and maxValue are longs and are both bound with ColumnDefinition30.
                    AddInputParameter(cmd, "p_minval",   ColumnDefinition30, minValue);
                    AddInputParameter(cmd, "p_maxval",   ColumnDefinition30, maxValue);

                    // p_id is an output parameter. Its value can be read only after
                    // ExecuteNonQuery has run.
                    OracleParameter outputparam = AddOutputParameter(cmd, "p_id", IdParam);

                    OpenConnectionInternal(conDB);

                    cmd.ExecuteNonQuery();
                    
                    // The output value is unboxed as an int, then formatted with the invariant
                    // culture, so id 7 becomes "7".
                    id = ((int)outputparam.Value).ToString(CultureInfo.InvariantCulture);
                }
                catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
                {
                    throw;
                }
                catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Other exceptions are wrapped in a NumberRangeFailure that carries the
                    // request, then given to HandleOracleError with ErrorCode20071 and
                    // ReportNumberRangeError as the action.
                    NumberRangeFailure failure = new NumberRangeFailure();
                    failure.Request = rangeArgs;
                    failure.Exception2 = ex;
                    ModelDbMappings.HandleOracleError(failure.Exception2, ErrorCode20071, 
                        new ModelDbMappings.ErrorAction(failure.ReportNumberRangeError));
                    // The exception then goes on to HandleDatabaseException, just as in the other
                    // methods, after the Oracle-specific handling.
                    ModelDbMappings.HandleDatabaseException(failure.Exception2);
                }
                finally
                {
                    ReleaseConnectionInternal(conDB);
                }
            }
        }

        #endregion
        #endregion
    }
}
