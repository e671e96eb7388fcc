/*
 * Serves Oracle connection diagnostics, per-user session ids, and per-user favorites for objects
 * and folders, and passes query compilation on to the specification. Each method that reaches the
 * database takes a connection from GetConnection, builds one or more OracleCommands, opens the
 * connection, executes, and returns the connection through ReleaseConnection in a finally block.
 * The commands run either stored procedures in the spdm_procs package or inline SQL and PL/SQL.
 * Methods that change data call EnsureTransactionActive before they parse ids or take a
 * connection. The two IceNet exception types pass through unchanged, and any other exception goes
 * to DbConversions.HandleDatabaseException. Session methods that take a user parse it as a numeric
 * id, while favorite methods pass the user name and resolve it inside the SQL through t_partyinfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using Oracle.ManagedDataAccess.Client;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory
{
    //***********************************************************************************************************************
    // Public Methods
    //***************************************************************************************************************************
    #region Public Methods

    //*** GetDbParameters **********************************************************************************

    /// <summary>
    ///   Returns a dictionary containing additional implementation specific parameters about the database connection
    /// </summary>
    public IDictionary<string, string> GetDbParameters() 
    {
        LogCallerIfDebugEnabled();

        // Entries go under prefixed keys so the sources cannot collide: the implementation class,
        // numbered v$version lines, numbered product_component_version lines, and NLS parameters
        // prefixed with Session. or Database.
        IDictionary<string, string>  dictDbParams = new Dictionary<string, string>();
        // AssemblyQualifiedName comes from the runtime type, so a subclass reports its own type
        // and assembly rather than OracleDatabase.
        dictDbParams["IceNet.DatabaseImplementationClass"] = GetType().AssemblyQualifiedName;
        OracleConnection dbConn = GetConnection();
        try
        {
            // The connection is opened once before any command is built, and the four commands
            // below then run one after another on it.
            OpenConnection(dbConn);

            //*** Version info     
            using(OracleCommand dbCmdVersion = CreateCommand2(dbConn))
            {
                // SELECT * is read only through column 0, so only the first column of each
                // v$version row is kept.
                dbCmdVersion.CommandText = "SELECT * FROM v$version";
                using (OracleDataReader dbRVersion = dbCmdVersion.ExecuteReader())    
                {
                    // Keys follow read order, so the first row becomes v$version.0, the second
                    // v$version.1, and so on.
                    int nIndex = 0;
                    while(dbRVersion.Read())
                    {
                        dictDbParams["v$version." + nIndex.ToString()] = dbRVersion.GetString(0);
                        nIndex++;
                    }
                }
            }
            using(OracleCommand dbCmdProdCVersion = CreateCommand2(dbConn))
            {
                // Each row is flattened to one string: product P, version V and status S become
                // "P: V (S)". GetString is called on all three columns without a null check.
                dbCmdProdCVersion.CommandText = "SELECT product, version, status FROM product_component_version";
                using (OracleDataReader dbRProdCVersion = dbCmdProdCVersion.ExecuteReader())    
                {
                    // This counter starts again at 0, independent of the v$version numbering
                    // above.
                    int nIndex = 0;
                    while(dbRProdCVersion.Read())
                    {                       
                        dictDbParams["product_component_version." + nIndex.ToString()]  = 
                            dbRProdCVersion.GetString(0) + ": " + 
                            dbRProdCVersion.GetString(1) + 
                            " (" + dbRProdCVersion.GetString(2) + ")";
                        nIndex++;
                    }                
                }
            }
            //*** Key Values     
            using(OracleCommand dbCmdNLSPSession = CreateCommand2(dbConn))
            {
                // Keys are the NLS parameter names, so a session value lands under a key such as
                // Session.NLS_DATE_FORMAT. The indexer overwrites rather than throwing if a name
                // repeats.
                dbCmdNLSPSession.CommandText = "SELECT parameter, value FROM nls_session_parameters ORDER BY parameter";
                using (OracleDataReader dbRNLSPSession = dbCmdNLSPSession.ExecuteReader())    
                {
                    while(dbRNLSPSession.Read())
                    {
                        dictDbParams["Session." + dbRNLSPSession.GetString(0)] = dbRNLSPSession.GetString(1);
                    }
                }
            }
            using(OracleCommand dbCmdNLSPDatabase = CreateCommand2(dbConn))
            {
                // Database-level NLS values get their own prefix, so they sit beside the session
                // values of the same parameter name instead of replacing them.
                dbCmdNLSPDatabase.CommandText = "SELECT parameter, value FROM nls_database_parameters ORDER BY parameter";
                using (OracleDataReader dbRNLSPDatabase = dbCmdNLSPDatabase.ExecuteReader())    
                {
                    while(dbRNLSPDatabase.Read())
                    {
                        dictDbParams["Database." + dbRNLSPDatabase.GetString(0)] = dbRNLSPDatabase.GetString(1);
                    }
                }
            }
       } 
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            // If HandleDatabaseException returns instead of throwing, control falls through to the
            // return below with only the entries gathered before the failure.
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            // Runs on success and on every exception path, so the connection taken from
            // GetConnection is handed back in all cases.
            ReleaseConnection(dbConn);
        }
        return(dictDbParams);
    }
    
    //*** GetDbStats ******************************************************************************************
    
    /// <summary>
    ///   Returns the current Database Statistics
    /// </summary>
    public void GetDbStats(out DatabaseStatistics sDbStats)
    {              
        LogCallerIfDebugEnabled();

        // The out parameter is assigned a new DatabaseStatistics before any database work, so it
        // is set even if a failure is handled without throwing.
        sDbStats = new DatabaseStatistics();
        OracleConnection dbConn = GetConnection();
        try
        {
            // The procedure reports the four counts only through output parameters. No result set
            // is read.
            OracleCommand dbCmd = CreateProcedureCommand(dbConn, "spdm_procs.up_spdm_get_db_stats");
            // Output parameters are registered before execution. The same OracleParameter objects
            // are read back after ExecuteNonQuery.
            OracleParameter dbParamFolderCount  = AddOutputParameter2(dbCmd, "p_folder_count",  CountParamType);
            OracleParameter dbParamObjectCount  = AddOutputParameter2(dbCmd, "p_object_count",  CountParamType);
            OracleParameter dbParamRelCount     = AddOutputParameter2(dbCmd, "p_rel_count",     CountParamType);
            OracleParameter dbParamAttrValCount = AddOutputParameter2(dbCmd, "p_attrvalue_count", CountParamType);

            // The connection is opened only after the command and its parameters are fully built.
            OpenConnection(dbConn);
            dbCmd.ExecuteNonQuery();

            // The (int) cast unboxes Value, so it succeeds only when the provider hands back a
            // boxed Int32 for CountParamType. A DBNull or any other numeric type throws
            // InvalidCastException, which ends up in the generic catch.
            sDbStats.FolderCount        = (int)   dbParamFolderCount.Value;
            sDbStats.ObjectCount        = (int)   dbParamObjectCount.Value;
            sDbStats.RelationshipCount  = (int)   dbParamRelCount.Value;
            sDbStats.AttrValueCount     = (int)   dbParamAttrValCount.Value;
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(dbConn);
        }
        return;
    }

    //*** SessionGetSid ***************************************************************************************
    
    /// <summary>
    ///   Gets the Sid for a user.
    /// </summary>
    public void SessionGetSid(string userId, out string sessionId, out DateTime timestamp)
    {    
        LogCallerIfDebugEnabled();

        ArgumentValidator.ValidateString("userId",     userId,     true);

        // Defaults are set first. They remain when the procedure returns DBNull for an output.
        sessionId   = "";
        timestamp   = DateConverter.NullDate;

        // The id is parsed and checked by ValidateUserId before a connection is taken, so a bad id
        // throws with no connection to release.
        int nUserId = DbConversions.ParseIdOrThrow(userId, ArgumentValidator.ValidateUserId);

        OracleConnection dbConn = GetConnection();
        try
        {
            OracleCommand dbCmd = CreateProcedureCommand(dbConn, "spdm_procs.up_spdm_session_get_sid");
            AddInputParameter2    (dbCmd, "p_uid",        IdParam,          nUserId);
            // The session id and timestamp come back only as output parameters of the procedure.
            OracleParameter dbParamSid      = AddOutputParameter2(dbCmd, "p_sid",        SessionIdParam);
            OracleParameter dbParamTimestamp= AddOutputParameter2(dbCmd, "p_timestamp",  TimestampParam);
            OpenConnection(dbConn);
            dbCmd.ExecuteNonQuery();

            // DBNull maps to "" and NullDate. A real timestamp goes through
            // DateConverter.FromDatabase, as the reads in SessionGetList do.
            sessionId   = Convert.IsDBNull(dbParamSid.Value)       ? "" : (string)  dbParamSid.Value;
            timestamp   = Convert.IsDBNull(dbParamTimestamp.Value) ? DateConverter.NullDate
                : DateConverter.FromDatabase((DateTime) dbParamTimestamp.Value);
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(dbConn);
        }
        return;
    }
    
    //*** SessionSetSid ***************************************************************************************
    
    /// <summary>
    ///   Sets the Sid for a user ( Insert if not existing )
    /// </summary>
    public void SessionSetSid(string userId, string sessionId, DateTime timestamp)
    {
        LogCallerIfDebugEnabled();

        ArgumentValidator.ValidateString("userId",        userId,      true);
        ArgumentValidator.ValidateString("sessionId",     sessionId,   true);

        // Called before the id is parsed and the connection is taken, the same order used by every
        // data-changing method in this class.
        EnsureTransactionActive();
        int nUserId = DbConversions.ParseIdOrThrow(userId, ArgumentValidator.ValidateUserId);

        OracleConnection dbConn = GetConnection();
        try
        {
            OracleCommand dbCmd = CreateProcedureCommand(dbConn, "spdm_procs.up_spdm_session_set_sid");
            AddInputParameter2      (dbCmd, "p_uid", IdParam,        nUserId);
            // sessionId and timestamp are bound as given. Unlike the read paths, the timestamp is
            // not passed through DateConverter.
            AddInputParameter2(dbCmd, "p_sid", SessionIdParam,      sessionId);
            AddInputParameter2(dbCmd, "p_timestamp",   TimestampParam, timestamp);

            OpenConnection(dbConn);
            // Whether a row is inserted or updated is decided inside the procedure. This side only
            // executes it.
            dbCmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(dbConn);
        }
        return;
    }

    //*** SessionDelSid ***************************************************************************************
    
    /// <summary>
    ///   Deletes the Sid for a user
    /// </summary>
    public void SessionDelSid(string userId)
    {
        LogCallerIfDebugEnabled();

        ArgumentValidator.ValidateString("userId",     userId,     true);

        // Required before the delete, in the same position as in the other writing methods.
        EnsureTransactionActive();
        int nUserId = DbConversions.ParseIdOrThrow(userId, ArgumentValidator.ValidateUserId);

        OracleConnection dbConn = GetConnection();
        try
        {
            // Only the numeric user id is sent. The procedure chooses the rows to remove.
            OracleCommand dbCmd = CreateProcedureCommand(dbConn, "spdm_procs.up_spdm_session_del_sid");
            AddInputParameter2(dbCmd, "p_uid", IdParam, nUserId);
            OpenConnection(dbConn);
            dbCmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(dbConn);
        }
        return;
    }

    //*** SessionGetList **************************************************************************************
    
    public void SessionGetList(DateTime timestamp, out SessionEntry[] aSessions)
    {
        LogCallerIfDebugEnabled();

        // aSessions stays null until the reader has finished and the list is turned into an array.
        aSessions = null;

        List<SessionEntry> listSess = new List<SessionEntry>();
        OracleConnection dbConn = GetConnection();
        try
        {
            OracleCommand dbCmd = CreateCommand2(dbConn);
            // The inner join turns c_uid into the user's name. A session whose c_uid has no
            // t_partyinfo row is left out of the result.
            dbCmd.CommandText = "SELECT p.c_name, s.c_sid, s.c_timestamp" + 
                " FROM t_aspsid s INNER JOIN t_partyinfo p ON p.c_id = s.c_uid" + 
                " WHERE s.c_timestamp > :p_rel_ts";
            // The filter is strict, so a session stamped exactly at timestamp is excluded. The
            // bound value is not passed through DateConverter, while the timestamps read below
            // are.
            AddInputParameter2(dbCmd, ":p_rel_ts", TimestampParam,  timestamp);
            OpenConnection(dbConn);

            using(OracleDataReader dbROE = dbCmd.ExecuteReader())
            {
                while(dbROE.Read())
                {
                    SessionEntry sseEntry = new SessionEntry();
                    // The user name is read without a null check, while the sid and timestamp fall
                    // back to "" and NullDate when NULL.
                    sseEntry.UserName       = dbROE.GetString(0);
                    sseEntry.SessionId      = dbROE.IsDBNull(1)  ? "" : dbROE.GetString(1);
                    sseEntry.Timestamp      = dbROE.IsDBNull(2)  ? DateConverter.NullDate : DateConverter.FromDatabase(dbROE.GetDateTime(2));

                    listSess.Add(sseEntry);
                }
            }
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(dbConn);
        }

        // Returns an empty array, not null, when no session is newer than timestamp.
        aSessions = listSess.ToArray();
    }

    //*** FavoriteAdd ****************************************************************************************

    /// <summary>
    ///   Stores this Object as a favorite for the user with the given description.
    ///   If objId is already stored as favourite, its nothing done.
    /// </summary>
    public void FavoriteAdd(string userName, string objectId, string description)
    {
        LogCallerIfDebugEnabled();

        ArgumentValidator.ValidateString("userName",      userName,       true);
        ArgumentValidator.ValidateString("objectId",      objectId,       true);
        ArgumentValidator.ValidateString("description",   description,    false);

        EnsureTransactionActive();
        // Only the object id is parsed here. The user stays a name and is resolved inside the SQL.
        int nObjId = DbConversions.ParseIdOrThrow(objectId, ArgumentValidator.ValidateObjectId);

        OracleConnection dbConn = GetConnection();
        try
        {
            OracleCommand dbCmd = CreateCommand2(dbConn);
            // The anonymous PL/SQL block makes the insert conditional. The FOR loop iterates over
            // DUAL only when no t_favobj row already links this object to a user with this name,
            // so its body runs zero times or once. For example, if the named user already has
            // object 7 as a favorite, NOT EXISTS is false, DUAL yields no row, and nothing is
            // inserted. The INSERT…SELECT takes the user id from t_partyinfo by name, so an
            // unknown name inserts nothing.
            dbCmd.CommandText = "BEGIN\n" +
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

            AddInputParameter2(dbCmd, ":p_username", UserNameParam, userName);
            AddInputParameter2(dbCmd, ":p_objid",   IdParam, nObjId);
            AddInputParameter2(dbCmd, ":p_descr",    DescriptionParam,  description);

            OpenConnection(dbConn);
            // No affected-row count is checked, so an existing favorite or an unknown user name
            // both return normally.
            dbCmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(dbConn);
        }
        return;
    }

    //*** FavoriteSetDescription ****************************************************************************

    /// <summary>
    ///   Stores this description for the favorites.
    /// </summary>
    public void FavoriteSetDescription(string userName, string objectId, string description)
    {
        LogCallerIfDebugEnabled();

        ArgumentValidator.ValidateString("userName",      userName,       true);
        ArgumentValidator.ValidateString("objectId",      objectId,       true);
        ArgumentValidator.ValidateString("description",   description,    false);

        EnsureTransactionActive();
        int nObjId = DbConversions.ParseIdOrThrow(objectId, ArgumentValidator.ValidateObjectId);

        OracleConnection dbConn = GetConnection();
        try
        {
            OracleCommand dbCmd = CreateCommand2(dbConn);
            // Changes c_descr only on an existing favorite row for this object whose user resolves
            // to this name. With no such row, zero rows change and no error is raised.
            dbCmd.CommandText = 
                "UPDATE t_favobj\n" + 
                "SET    c_descr = :p_descr\n" + 
                "WHERE EXISTS\n" +
                "  ( SELECT *\n" +
                "    FROM   t_partyinfo pi\n" +
                "    WHERE  c_userid   = pi.c_id\n" +
                "    AND    pi.c_name  = :p_username )\n" + 
                "AND    c_objid = :p_objid";

            AddInputParameter2 (dbCmd, ":p_username", UserNameParam, userName);
            AddInputParameter2(dbCmd, ":p_objid",   IdParam, nObjId);
            AddInputParameter2 (dbCmd, ":p_descr",    DescriptionParam,  description);
            
            OpenConnection(dbConn);
            // Like FavoriteAdd, this never creates a favorite. It only rewrites the description of
            // one that exists.
            dbCmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(dbConn);
        }
        return;
    }

    //*** FavoriteGetList ***********************************************************************************

    /// <summary>
    ///   Gets the stored favorites for this user.
    /// </summary>
    public void FavoriteGetList(string userId, out FavoriteObjectEntry[] aFavorites)
        => FavoriteGetList(userId, "", out aFavorites);

    //*** FavoriteGetList ***********************************************************************************

    /// <summary>
    ///   Gets the stored favorites tor this user. Filter out the objects for this object type.
    /// </summary>
    public void FavoriteGetList(string userName, string objTypeId, out FavoriteObjectEntry[] aFavorites)
    {
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateString("userName",   userName,   true);
        // objTypeId may be empty. An empty value selects the unfiltered query below.
        ArgumentValidator.ValidateString("objTypeId",  objTypeId,  false);

        // Called with ToggleState.Off before parsing or taking a connection. Among the read
        // methods in this class, only this one calls it.
        ExecutePreCommitAction(ToggleState.Off);

        // -1 stays unused when objTypeId is empty, because the type parameter is bound only in the
        // filtered case.
        int nObjTypeId = -1;
        if (!String.IsNullOrEmpty(objTypeId))
        {
            nObjTypeId = DbConversions.ParseIdOrThrow(objTypeId, ArgumentValidator.ValidateObjTypeId);
        }

        aFavorites = null;

        List<FavoriteObjectEntry> listFavs = new List<FavoriteObjectEntry>();
        OracleConnection dbConn = GetConnection();
        try
        {
            OracleCommand dbCmd = CreateCommand2(dbConn);
            if(!String.IsNullOrEmpty(objTypeId))
            {
                // The filtered query joins t_objtype_cache on c_subtypeid and matches its
                // c_objtypeid to the requested id. A favorite is returned when the cache holds a
                // row pairing the requested type with the object's own type. An object whose type
                // has no such row is left out, even if its type id equals the requested one.
                dbCmd.CommandText = 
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
                // Unfiltered query: every favorite of the named user whose object and object type
                // still exist, since all joins are inner.
                dbCmd.CommandText = 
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
            AddInputParameter2(dbCmd, ":p_username", UserNameParam, userName);
            // The type id is bound only for the filtered SQL, the only text that refers to the
            // type parameter.
            if(!String.IsNullOrEmpty(objTypeId))
            {
                AddInputParameter2(dbCmd, "p_objtypeid", IdParam, nObjTypeId);
            }

            OpenConnection(dbConn);

            // Columns are read by position, so the ordinals below must match the SELECT list of
            // both query variants.
            using(OracleDataReader dbROE = dbCmd.ExecuteReader())
            {
                while(dbROE.Read())
                {
                    FavoriteObjectEntry fsEntry = new FavoriteObjectEntry();
                    // Integer ids are turned back into strings with InvariantCulture, so the text
                    // does not depend on the current thread culture.
                    fsEntry.ObjectId            = dbROE.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    fsEntry.ObjectName          = dbROE.GetString(1);
                    fsEntry.ObjTypeId           = dbROE.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                    fsEntry.ObjTypeName         = dbROE.GetString(3);
                    fsEntry.ObjTypeDispName     = dbROE.GetString(4);
                    // Only the favorite description is treated as nullable. Object and type names
                    // are read with GetString directly.
                    fsEntry.FavoriteDescription = dbROE.IsDBNull(5)  ? "" : dbROE.GetString(5);

                    listFavs.Add(fsEntry);
                }
            }
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(dbConn);
        }

        // An empty array, not null, when the user has no matching favorites.
        aFavorites = listFavs.ToArray();
    }

    //*** FavoriteDelete **********************************************************************************

    /// <summary>
    ///   Deletes a favorite for this user.
    /// </summary>
    public void FavoriteDelete(string userName, string objectId)
    {
        LogCallerIfDebugEnabled();

        ArgumentValidator.ValidateString("userName",      userName, true);
        ArgumentValidator.ValidateString("objectId",      objectId, true);
        
        EnsureTransactionActive();
        int nObjId = DbConversions.ParseIdOrThrow(objectId, ArgumentValidator.ValidateObjectId);

        OracleConnection dbConn = GetConnection();
        try
        {
            OracleCommand dbCmd = CreateCommand2(dbConn);
            // Deletes the row for this object only if its c_userid belongs to a t_partyinfo row
            // with this name. If nothing matches, nothing is deleted and no error is raised.
            dbCmd.CommandText = 
                "DELETE\n" + 
                "FROM t_favobj fo\n" + 
                "WHERE fo.c_objid  = :p_objid\n" +
                "AND EXISTS ( SELECT * from t_partyinfo pi WHERE pi.c_id = fo.c_userid AND pi.c_name = :p_username )";
            AddInputParameter2(dbCmd, ":p_username", UserNameParam, userName);
            AddInputParameter2(dbCmd, ":p_objid",   IdParam, nObjId);

            OpenConnection(dbConn);
            dbCmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(dbConn);
        }
        return;
    }

    //*** FavoriteFolderAdd ****************************************************************************************

    /// <summary>
    ///   Stores this Folder as a favorite for the user with the given description.
    ///   If Folder is already stored as favourite, its nothing done.
    /// </summary>
    public void FavoriteFolderAdd(string userName, string folderId, string description)
    {
        LogCallerIfDebugEnabled();

        ArgumentValidator.ValidateString("userName",      userName,       true);
        ArgumentValidator.ValidateString("folderId",      folderId,       true);
        ArgumentValidator.ValidateString("description",   description,    false);

        EnsureTransactionActive();
        // The folder id is checked with ValidateFolderId, then held in nObjId and bound with
        // IdParam like an object id.
        int nObjId = DbConversions.ParseIdOrThrow(folderId, ArgumentValidator.ValidateFolderId);

        OracleConnection dbConn = GetConnection();
        try
        {
            OracleCommand dbCmd = CreateCommand2(dbConn);
            // The same conditional insert as FavoriteAdd, against t_favfolder and c_folderid. The
            // DUAL loop runs its INSERT…SELECT only when no favorite row for this folder and user
            // name exists, and an unknown name inserts nothing.
            dbCmd.CommandText = "BEGIN\n" +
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

            AddInputParameter2(dbCmd, ":p_username", UserNameParam, userName);
            AddInputParameter2(dbCmd, ":p_folderid", IdParam, nObjId);
            AddInputParameter2(dbCmd, ":p_descr",    DescriptionParam, description);

            OpenConnection(dbConn);
            // As with object favorites, a folder that is already a favorite returns without error
            // or change.
            dbCmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(dbConn);
        }
        return;
    }

    //*** FavoriteFolderSetDescription ****************************************************************************

    /// <summary>
    ///   Stores this description for the favorites.
    /// </summary>
    public void FavoriteFolderSetDescription(string userName, string folderId, string description)
    {
        LogCallerIfDebugEnabled();

        ArgumentValidator.ValidateString("userName",      userName,       true);
        ArgumentValidator.ValidateString("folderId",      folderId,       true);
        ArgumentValidator.ValidateString("description",   description,    false);

        EnsureTransactionActive();
        int nObjId = DbConversions.ParseIdOrThrow(folderId, ArgumentValidator.ValidateFolderId);

        OracleConnection dbConn = GetConnection();
        try
        {
            OracleCommand dbCmd = CreateCommand2(dbConn);
            // Sets c_descr on the user's existing folder favorite. A folder that is not a favorite
            // updates zero rows without error.
            dbCmd.CommandText = 
                "UPDATE t_favfolder\n" + 
                "SET    c_descr = :p_descr\n" + 
                "WHERE EXISTS\n" +
                "  ( SELECT *\n" +
                "    FROM   t_partyinfo pi\n" +
                "    WHERE  c_userid   = pi.c_id\n" +
                "    AND    pi.c_name  = :p_username )\n" + 
                "AND    c_folderid = :p_folderid";

            AddInputParameter2(dbCmd, ":p_username", UserNameParam, userName);
            AddInputParameter2(dbCmd, ":p_folderid", IdParam, nObjId);
            AddInputParameter2(dbCmd, ":p_descr",    DescriptionParam,  description);
            
            OpenConnection(dbConn);
            dbCmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(dbConn);
        }
        return;
    }

    //*** FavoriteFolderGetList ***********************************************************************************

    /// <summary>
    ///   Gets the stored favorites for this user.
    /// </summary>
    public void FavoriteFolderGetList(string userName, out FavoriteFolderEntry[] aFavorites)
    {
        LogCallerIfDebugEnabled();
        // Unlike FavoriteGetList, there is no ExecutePreCommitAction call and no type filter.
        ArgumentValidator.ValidateString("userName",   userName,   true);

        aFavorites = null;

        List<FavoriteFolderEntry> listFavs = new List<FavoriteFolderEntry>();
        OracleConnection dbConn = GetConnection();
        try
        {
            OracleCommand dbCmd = CreateCommand2(dbConn);
            // Returns both the folder's own description (fol.c_descr) and the favorite's
            // description (ff.c_descr). Favorites whose folder no longer exists in t_folder drop
            // out through the inner join.
            dbCmd.CommandText = 
                "SELECT     fol.c_id,\n" +
                "           fol.c_name,\n" + 
                "           fol.c_descr,\n" +
                "           ff.c_descr\n" +
                "FROM       t_favfolder ff\n" +
                "INNER JOIN t_partyinfo pi  ON ff.c_userid   = pi.c_id\n" +
                "INNER JOIN t_folder    fol ON ff.c_folderid = fol.c_id\n" +
                "WHERE      pi.c_name   = :p_username";
            AddInputParameter2(dbCmd, ":p_username", UserNameParam, userName);

            OpenConnection(dbConn);

            using(OracleDataReader dbROE = dbCmd.ExecuteReader())
            {
                while(dbROE.Read())
                {
                    FavoriteFolderEntry fsEntry = new FavoriteFolderEntry();
                    fsEntry.FolderId              = dbROE.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    fsEntry.FolderName            = dbROE.GetString(1);
                    // Both descriptions may be NULL and map to "", while the folder name is read
                    // directly.
                    fsEntry.FolderDescription     = dbROE.IsDBNull(2)  ? "" : dbROE.GetString(2);
                    fsEntry.FavoriteDescription   = dbROE.IsDBNull(3)  ? "" : dbROE.GetString(3);

                    listFavs.Add(fsEntry);
                }
            }
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(dbConn);
        }

        // An empty array, not null, when the user has no folder favorites.
        aFavorites = listFavs.ToArray();
    }

    //*** FavoriteFolderDelete ********************************************************************************

    /// <summary>
    ///   Deletes a favorite. If the objid is not a favorite, nothing done.
    /// </summary>
    public void FavoriteFolderDelete(string userName, string folderId)
    {
        LogCallerIfDebugEnabled();

        ArgumentValidator.ValidateString("userName",      userName, true);
        ArgumentValidator.ValidateString("folderId",      folderId, true);
        
        EnsureTransactionActive();
        int nObjId = DbConversions.ParseIdOrThrow(folderId, ArgumentValidator.ValidateFolderId);

        OracleConnection dbConn = GetConnection();
        try
        {
            OracleCommand dbCmd = CreateCommand2(dbConn);
            // Removes the favorite for this folder only where its c_userid resolves to this name.
            // Zero matching rows is not an error.
            dbCmd.CommandText = 
                "DELETE\n" + 
                "FROM t_favfolder ff\n" + 
                "WHERE ff.c_folderid  = :p_folderid\n" +
                "AND EXISTS ( SELECT * from t_partyinfo pi WHERE pi.c_id = ff.c_userid AND pi.c_name = :p_username )";
            AddInputParameter2(dbCmd, ":p_username", UserNameParam, userName);
            AddInputParameter2(dbCmd, ":p_folderid", IdParam, nObjId);

            OpenConnection(dbConn);
            dbCmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception e)
        {
            DbConversions.HandleDatabaseException(e);
        }
        finally
        {
            ReleaseConnection(dbConn);
        }
        return;
    }
    
    //*** CompileQuery********************************************************************************************
    
    /// <summary>
    /// Compiles a Query Specification to a Compiled Query
    /// </summary>
    public ICompiledQuery CompileQuery(IDatabaseRepository pRepository, IQuerySpecification pSpecification)
    {
        // Only specifications that also implement IQuerySpecificationImpl can be compiled. The
        // work is done by the specification itself with pRepository, and this method opens no
        // connection.
        IQuerySpecificationImpl pSpecificationImpl = pSpecification as IQuerySpecificationImpl;
        // A failed cast is reported through ErrorLogger.ThrowError with the message below before
        // Compile is reached.
        if(pSpecificationImpl == null) {ErrorLogger.ThrowError(null, "Specification does not implement IQuerySpecificationImpl");}
        return(pSpecificationImpl.Compile(pRepository));
    }

    #endregion
}
