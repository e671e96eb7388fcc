/*
 * Implements the package operations of the Oracle database class by calling stored procedures in
 * the spdm_procs package. Every method follows the same path: it validates arguments, and for
 * writes it requires an active transaction. It then turns string ids into integers, takes a
 * connection, builds a procedure command with its parameters, opens the connection, executes, and
 * releases the connection in finally. Single-record reads return values through output parameters
 * and treat a DB null output as not found, while list reads walk a cursor output parameter and
 * build records whose ids are strings. The two library exception types pass through unchanged;
 * other exceptions go to DbConversions helpers, and writes first offer specific Oracle error codes
 * together with a context holding the arguments for logging.
 */
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

/// <summary>
/// Represents the native Oracle database implementation.
/// </summary>
public partial class OracleDatabase : IDatabase, ICommandFactory
{
    #region Package handling

    //------------------------------------------------------------------------------------------

    public void PackageDelete(string id)
    {
        // Deletes one package by id; the id string is kept in a DeleteContext so that the logger
        // bound to that context can report it if the procedure raises an error.
        var context = new DeleteContext();
        context.Message = id;

        #region Paramvalidation
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateString(nameof(id), context.Message, true);
        // Deleting is a write, so a transaction must already be active; none of the read methods
        // in this file call this.
        EnsureTransactionActive();
        // Registered after the transaction check and before the id is parsed, so the registration
        // has already happened when ParseIdOrThrow rejects the id.
        RegisterPreCommitAction(ToggleState.Off);
        #endregion

        // The id is parsed only after validation, and no connection is taken yet; a string that
        // does not parse goes to ArgumentValidator.CreateArgumentError for the error.
        var p_id = DbConversions.ParseIdOrThrow(context.Message, ArgumentValidator.CreateArgumentError);

        // The connection is obtained outside the try but released in finally, so every path after
        // this line gives it back, including failures while building the command or opening it.
        OracleConnection conn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_package_delete");
            // p_id is bound with the integer returned by ParseIdOrThrow, not the caller's string.
            AddInputParameter2(cmd, "p_id", IdParam, p_id);
            // Opening happens only after the command is fully built, and inside the try, so an
            // open failure goes through the same catch clauses as an execution failure.
            OpenConnection(conn);
            // The affected row count is ignored; success here means only that the procedure
            // returned without raising.
            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            // The two library exception types are rethrown untouched so the general Exception
            // clause below does not hand them to the conversion helpers a second time.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception execExc)
        {
            // The exception is stored on the context before the handlers run; each handler then
            // gets the exception together with a logging method bound to this same context.
            context.Error = execExc;
            // In each of the four writing methods in this file, ErrorCode20043 is paired with a
            // logger from a context holding the package id; HandleDatabaseException is called last
            // with the same exception.
            DbConversions.HandleOracleError(context.Error, ErrorCode20043, context.LogError);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }

    //------------------------------------------------------------------------------------------

    public void PackageUpdate(string id, string name, string displayName, string description, string version)
    {
        // Updates name, display name, description and version of the package given by id; both id
        // and the new name go into the context, so whichever one matches the raised error code can
        // be logged.
        var context = new FirstSecondErrorContext();
        context.FirstMessage = id;
        context.SecondMessage = name;

        #region Paramvalidation
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateString(nameof(id), context.FirstMessage, true);
        ArgumentValidator.ValidateString(nameof(name), context.SecondMessage, true);
        ArgumentValidator.ValidateString(nameof(displayName), displayName, true);
        // description only has to be non-null, while the other four strings go through
        // ValidateString with the same flag as id.
        ArgumentValidator.ValidateNotNull(nameof(description), description);
        ArgumentValidator.ValidateString(nameof(version), version, true);
        // All five arguments are validated before the transaction check, so an invalid argument is
        // reported even when no transaction is active.
        EnsureTransactionActive();
        #endregion

        var p_id = DbConversions.ParseIdOrThrow(context.FirstMessage, ArgumentValidator.CreateArgumentError);

        OracleConnection conn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_package_update");
            AddInputParameter2(cmd, "p_id", IdParam, p_id);
            AddInputParameter2(cmd, "p_name", NameParam, context.SecondMessage);
            AddInputParameter2(cmd, "p_dispname", DisplayNameParam, displayName);
            AddInputParameter2(cmd, "p_descr", DescriptionParam, description);
            // version is bound with the TextSpec64 parameter spec, the same spec PackageGetDetails
            // uses to read it back.
            AddInputParameter2(cmd, "p_version", TextSpec64, version);
            OpenConnection(conn);
            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception execExc)
        {
            context.Error = execExc;
            // Two codes are offered in turn for the same exception: ErrorCode20043 with the id
            // logger, then ErrorCode20042 with the name logger.
            DbConversions.HandleOracleError(context.Error, ErrorCode20043, context.LogFirstMessage);
            DbConversions.HandleOracleError(context.Error, ErrorCode20042, context.LogSecondMessage);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }

    //------------------------------------------------------------------------------------------

    public void PackageGetDetails(string id, out bool isFound, out PackageRecord sRecord)
    {
        #region Paramvalidation
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateString(nameof(id), id, true);
        #endregion

        // Both out values are set before the early return and before any database call, so a
        // caller receives isFound false and an empty record on every not-found path.
        isFound = false;
        sRecord = new PackageRecord();
        // Unlike PackageGetDependencies and the other id-based reads below, which use
        // ParseIdOrThrow, this method treats an unparsable id as not found rather than as an
        // argument error.
        if (!DbConversions.TryParseId(id, out int pkgId))  // in that case there cannot be any record in DB
        {
            return;
        }                            
        OracleConnection conn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_package_getdetail");
            AddInputParameter2(cmd, "p_id", IdParam, pkgId);
            // Every field comes back through an output parameter; after execution, p_name being DB
            // null is the only signal that no row matched.
            OracleParameter spName = AddOutputParameter2(cmd, "p_name", NameParam);
            OracleParameter spDispName = AddOutputParameter2(cmd, "p_dispname", DisplayNameParam);
            OracleParameter spDescr = AddOutputParameter2(cmd, "p_descr", DescriptionParam);
            OracleParameter spVersion = AddOutputParameter2(cmd, "p_version", TextSpec64);
            OpenConnection(conn);
            cmd.ExecuteNonQuery();
            isFound = !Convert.IsDBNull(spName.Value); // in such case fields have to be filled                
            if (isFound)
            {
                // The caller's id string is stored as given rather than rebuilt from pkgId, unlike
                // PackageGetDetailsByName, which formats the returned integer.
                sRecord.Id = id;
                sRecord.Name = (string) spName.Value;
                sRecord.DisplayName = (string) spDispName.Value;
                // Only the description output may be DB null and becomes an empty string; name,
                // display name and version are cast straight to string, so they must hold values
                // whenever p_name does.
                sRecord.Description = Convert.IsDBNull(spDescr.Value) ? "" : (string)spDescr.Value;
                sRecord.Version = (string) spVersion.Value;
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
        catch (Exception execExc)
        {
            // No Oracle error codes are mapped for reads; every exception other than the two
            // library types goes straight to HandleDatabaseException.
            DbConversions.HandleDatabaseException(execExc);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }

    //------------------------------------------------------------------------------------------

    public void PackageGetDetailsByName(string name, out bool isFound, out PackageRecord sRecord)
    {
        #region Paramvalidation
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateString(nameof(name), name, true);
        #endregion

        isFound = false;
        sRecord = new PackageRecord();
        OracleConnection conn = GetConnection();
        try
        {
            // For the lookup by name, p_id is the output and the name is the only input, so
            // existence is judged from p_id instead of p_name.
            OracleCommand cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_package_getdetail_bn");
            OracleParameter spId = AddOutputParameter2(cmd, "p_id", IdParam);
            // The returned parameter is kept so that sRecord.Name can be filled from its Value
            // below, which is the name as it was passed in.
            OracleParameter spName = AddInputParameter2(cmd, "p_name", NameParam, name);
            OracleParameter spDispName = AddOutputParameter2(cmd, "p_dispname", DisplayNameParam);
            OracleParameter spDescr = AddOutputParameter2(cmd, "p_descr", DescriptionParam);
            OracleParameter spVersion = AddOutputParameter2(cmd, "p_version", TextSpec64);
            OpenConnection(conn);
            cmd.ExecuteNonQuery();
            isFound = !Convert.IsDBNull(spId.Value); // in such case fields have to be filled                
            if (isFound)
            {
                // The id output is cast to int and formatted with the invariant culture, so for
                // example 42 becomes "42" whatever the thread culture is; the cast needs the
                // parameter's Value to be an int.
                sRecord.Id = ((int)spId.Value).ToString(CultureInfo.InvariantCulture);                    
                sRecord.Name = (string)spName.Value;
                sRecord.DisplayName = (string)spDispName.Value;
                sRecord.Description = Convert.IsDBNull(spDescr.Value) ? "" : (string)spDescr.Value;
                sRecord.Version = (string)spVersion.Value;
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
        catch (Exception execExc)
        {
            DbConversions.HandleDatabaseException(execExc);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }

    //------------------------------------------------------------------------------------------

    public void PackageGetList(out PackageRecord[] aPackages)
    {
        #region Paramvalidation
        // No transaction check is made: reads in this file work with or without an active
        // transaction.
        LogCallerIfDebugEnabled();
        #endregion

        // Rows are gathered in a list and copied into the out array only after finally has
        // released the connection; when the cursor yields no rows, the result is an empty array
        // rather than null.
        List<PackageRecord> tempPackages = new List<PackageRecord>();    
        OracleConnection conn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_package_getlist");
            // The procedure returns its rows through the io_cursor output parameter, which
            // ExecuteReader exposes as the data reader.
            AddOutputParameter2(cmd, "io_cursor", CursorParam);
            OpenConnection(conn);
            // The using block disposes the reader before finally releases the connection.
            using (var dr = cmd.ExecuteReader())
            {
                while (dr.Read())
                {
                    // Columns are read by ordinal, so the cursor must yield id, name, display
                    // name, description and version in positions 0 to 4; only description may be
                    // null, and it maps to an empty string.
                    PackageRecord tempPkg = new PackageRecord
                    {
                        Id = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                        Name = dr.GetString(1),
                        DisplayName = dr.GetString(2),
                        Description = dr.IsDBNull(3) ? "" : dr.GetString(3),
                        Version = dr.GetString(4)
                    };
                    tempPackages.Add(tempPkg);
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
        catch (Exception execExc)
        {
            DbConversions.HandleDatabaseException(execExc);                
        }
        finally
        {
            ReleaseConnection(conn);
        }
        aPackages = tempPackages.ToArray();
    }

    //------------------------------------------------------------------------------------------

    public void PackageAddDependency(string id, string targetId)
    {
        // Adds a dependency from package id to package targetId; both strings are kept in the
        // context so the matching one, or both, can be logged on error.
        var context = new AddDependencyContext();
        context.FirstMessage = id;
        context.SecondMessage = targetId;

        #region Paramvalidation
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateString(nameof(id), context.FirstMessage, true);
        ArgumentValidator.ValidateString(nameof(targetId), context.SecondMessage, true);
        EnsureTransactionActive();
        #endregion

        // Both ids are parsed before a connection is taken, id first, so an unparsable id is
        // reported before targetId is looked at.
        var p_id = DbConversions.ParseIdOrThrow(context.FirstMessage, ArgumentValidator.CreateArgumentError);
        var p_tgtid = DbConversions.ParseIdOrThrow(context.SecondMessage, ArgumentValidator.CreateArgumentError);

        OracleConnection conn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_package_dpcy_add");
            AddInputParameter2(cmd, "p_id", IdParam, p_id);
            AddInputParameter2(cmd, "p_tgtid", IdParam, p_tgtid);
            OpenConnection(conn);
            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception execExc)
        {
            context.Error = execExc;
            // Three codes are offered for one exception: ErrorCode20043 with the id logger and
            // ErrorCode20060 with the target logger, the same pairing PackageRemoveDependency
            // uses, then ErrorCode20061 with a logger for both ids.
            DbConversions.HandleOracleError(context.Error, ErrorCode20043, context.LogFirstMessage);
            DbConversions.HandleOracleError(context.Error, ErrorCode20060, context.LogSecondMessage);
            DbConversions.HandleOracleError(context.Error, ErrorCode20061, context.LogBothMessages);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }

    //------------------------------------------------------------------------------------------

    public void PackageRemoveDependency(string id, string targetId)
    {
        // Same flow as PackageAddDependency, with a different context type and ErrorCode20062 in
        // place of ErrorCode20061 for the pair of ids.
        var context = new PairErrorContext();
        context.Message1 = id;
        context.Message2 = targetId;

        #region Paramvalidation
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateString(nameof(id), context.Message1, true);
        ArgumentValidator.ValidateString(nameof(targetId), context.Message2, true);
        EnsureTransactionActive();
        #endregion

        var p_id = DbConversions.ParseIdOrThrow(context.Message1, ArgumentValidator.CreateArgumentError);
        var p_tgtid = DbConversions.ParseIdOrThrow(context.Message2, ArgumentValidator.CreateArgumentError);

        OracleConnection conn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_package_dpcy_remove");
            AddInputParameter2(cmd, "p_id", IdParam, p_id);
            AddInputParameter2(cmd, "p_tgtid", IdParam, p_tgtid);
            OpenConnection(conn);
            cmd.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception execExc)
        {
            context.Error = execExc;
            DbConversions.HandleOracleError(context.Error, ErrorCode20043, context.LogFirst);
            DbConversions.HandleOracleError(context.Error, ErrorCode20060, context.LogSecond);
            DbConversions.HandleOracleError(context.Error, ErrorCode20062, context.LogPair);
            DbConversions.HandleDatabaseException(context.Error);
        }
        finally
        {
            ReleaseConnection(conn);
        }
    }        

    //------------------------------------------------------------------------------------------
    
    public void PackageGetDependencies(string id, out PackageRecord[] aTargetPackages)
    {
        #region Paramvalidation
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateString(nameof(id), id, true);
        // Here the id is parsed inside the validation region, and an unparsable id raises an error
        // before any list or connection exists, unlike PackageGetDetails, which reports not found.
        var p_id = DbConversions.ParseIdOrThrow(id, ArgumentValidator.CreateArgumentError);
        #endregion
                    
        List<PackageRecord> tempPackages = new List<PackageRecord>();

        OracleConnection conn = GetConnection();
        try
        {
            // Uses the same five-column cursor layout as PackageGetList, with p_id bound as input
            // ahead of the cursor parameter.
            OracleCommand cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_package_dpcy_getlist");
            AddInputParameter2(cmd, "p_id", IdParam, p_id);
            AddOutputParameter2(cmd, "io_cursor", CursorParam);
            OpenConnection(conn);
            using (var dr = cmd.ExecuteReader())
            {
                while (dr.Read())
                {
                    PackageRecord tempPkg = new PackageRecord
                    {
                        Id = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                        Name = dr.GetString(1),
                        DisplayName = dr.GetString(2),
                        Description = dr.IsDBNull(3) ? "" : dr.GetString(3),
                        Version = dr.GetString(4)
                    };
                    tempPackages.Add(tempPkg);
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
        catch (Exception execExc)
        {
            DbConversions.HandleDatabaseException(execExc);                
        }
        finally
        {
            ReleaseConnection(conn);
        }
        aTargetPackages = tempPackages.ToArray();
    }

    //------------------------------------------------------------------------------------------
    
    public void PackageGetDependentPackages(string id, out PackageRecord[] aDependentPackages)
    {
        #region Paramvalidation            
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateString(nameof(id), id, true);
        var p_id = DbConversions.ParseIdOrThrow(id, ArgumentValidator.CreateArgumentError);
        #endregion
                    
        List<PackageRecord> tempPackages = new List<PackageRecord>();
        
        OracleConnection conn = GetConnection();
        try
        {
            // Same input, cursor and column layout as PackageGetDependencies; only the procedure
            // name differs.
            OracleCommand cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_package_getdependent");
            AddInputParameter2(cmd, "p_id", IdParam, p_id);
            AddOutputParameter2(cmd, "io_cursor", CursorParam);
            OpenConnection(conn);
            using (var dr = cmd.ExecuteReader())
            {
                while (dr.Read())
                {
                    PackageRecord tempPkg = new PackageRecord
                    {
                        Id = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                        Name = dr.GetString(1),
                        DisplayName = dr.GetString(2),
                        Description = dr.IsDBNull(3) ? "" : dr.GetString(3),
                        Version = dr.GetString(4)
                    };
                    tempPackages.Add(tempPkg);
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
        catch (Exception execExc)
        {
            DbConversions.HandleDatabaseException(execExc);                
        }
        finally
        {
            ReleaseConnection(conn);
        }
        aDependentPackages = tempPackages.ToArray();
    }

    //------------------------------------------------------------------------------------------
    
    public void PackageGetAttrTypes(string id, out AttrTypeRecord[] aAttrTypes)
    {
        #region Paramvalidation  
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateString(nameof(id), id, true);
        var p_id = DbConversions.ParseIdOrThrow(id, ArgumentValidator.CreateArgumentError);
        #endregion
                    
        List<AttrTypeRecord> tempAttrTypes = new List<AttrTypeRecord>();
        
        OracleConnection conn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_package_getattrtypes");
            AddInputParameter2(cmd, "p_id", IdParam, p_id);
            AddOutputParameter2(cmd, "io_cursor", CursorParam);
            OpenConnection(conn);
            using (var dr = cmd.ExecuteReader())
            {
                while (dr.Read())
                {
                    // Eight columns are read by ordinal: id, name, display name, description,
                    // value type, unit, range spec and package id; description, unit and range
                    // spec map DB null to an empty string. The value type text has trailing
                    // whitespace trimmed before ParseAttrValueType, so a value padded with
                    // trailing blanks parses like its unpadded form.
                    AttrTypeRecord tempAttrType = new AttrTypeRecord
                    {
                        Id = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                        Name = dr.GetString(1),
                        DisplayName = dr.GetString(2),
                        Description = dr.IsDBNull(3) ? "" : dr.GetString(3),
                        ValueType = DbConversions.ParseAttrValueType(dr.GetString(4).TrimEnd()),
                        Uom = dr.IsDBNull(5) ? "" : dr.GetString(5),
                        RangeSpec = dr.IsDBNull(6) ? "" : dr.GetString(6),
                        PackageId = dr.GetInt32(7).ToString(CultureInfo.InvariantCulture)
                    };
                    tempAttrTypes.Add(tempAttrType);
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
        catch (Exception execExc)
        {
            DbConversions.HandleDatabaseException(execExc);                
        }
        finally
        {
            ReleaseConnection(conn);
        }
        aAttrTypes = tempAttrTypes.ToArray();
    }

    //------------------------------------------------------------------------------------------
    
    public void PackageGetObjTypes(string id, out ObjTypeRecord[] aObjTypes)
    {
        #region Paramvalidation  
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateString(nameof(id), id, true);
        var p_id = DbConversions.ParseIdOrThrow(id, ArgumentValidator.CreateArgumentError);
        #endregion
                    
        List<ObjTypeRecord> tempObjTypes = new List<ObjTypeRecord>();
        
        OracleConnection conn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_package_getobjtypes");
            AddInputParameter2(cmd, "p_id", IdParam, p_id);
            AddOutputParameter2(cmd, "io_cursor", CursorParam);
            OpenConnection(conn);
            using (var dr = cmd.ExecuteReader())
            {
                while (dr.Read())
                {
                    // Columns 4, 5 and 7 are integers turned into booleans by comparing them with
                    // zero: 0 gives false, while 1 or any other value gives true. Column 6 holds
                    // the package id, which is formatted with the invariant culture like the
                    // record id.
                    ObjTypeRecord tempObjType = new ObjTypeRecord
                    {
                        Id = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                        Name = dr.GetString(1),
                        DisplayName = dr.GetString(2),
                        Description = dr.IsDBNull(3) ? "" : dr.GetString(3),
                        IsAbstract = dr.GetInt32(4) != 0,
                        IsBulk = dr.GetInt32(5) != 0,
                        PackageId = dr.GetInt32(6).ToString(CultureInfo.InvariantCulture),
                        IsExtended = dr.GetInt32(7) != 0
                    };
                    tempObjTypes.Add(tempObjType);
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
        catch (Exception execExc)
        {
            DbConversions.HandleDatabaseException(execExc);                
        }
        finally
        {
            ReleaseConnection(conn);
        }
        aObjTypes = tempObjTypes.ToArray();
    }

    //------------------------------------------------------------------------------------------
    
    public void PackageGetRelTypes(string id, out RelTypeRecord[] aRelTypes)
    {
        #region Paramvalidation  
        LogCallerIfDebugEnabled();
        ArgumentValidator.ValidateString(nameof(id), id, true);
        var p_id = DbConversions.ParseIdOrThrow(id, ArgumentValidator.CreateArgumentError);
        #endregion
                    
        List<RelTypeRecord> tempRelTypes = new List<RelTypeRecord>();
        
        OracleConnection conn = GetConnection();
        try
        {
            OracleCommand cmd = CreateProcedureCommand(conn, "spdm_procs.up_spdm_package_getreltypes");
            AddInputParameter2(cmd, "p_id", IdParam, p_id);
            AddOutputParameter2(cmd, "io_cursor", CursorParam);
            OpenConnection(conn);
            using (var dr = cmd.ExecuteReader())
            {
                while (dr.Read())
                {
                    // Twelve columns are read by ordinal: descriptions in 3 to 5 map DB null to an
                    // empty string, cardinality texts in 6 and 7 are trimmed at the end before
                    // ParseCardinality, and flags in 8, 9 and 11 are nonzero tests, so 0 gives
                    // false and anything else gives true.
                    RelTypeRecord tempRelType = new RelTypeRecord
                    {
                        Id = dr.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                        Name = dr.GetString(1),
                        DisplayName = dr.GetString(2),
                        Description = dr.IsDBNull(3) ? "" : dr.GetString(3),
                        DescriptionFrom = dr.IsDBNull(4) ? "" : dr.GetString(4),
                        DescriptionTo = dr.IsDBNull(5) ? "" : dr.GetString(5),
                        CardinalityFrom = DbConversions.ParseCardinality(dr.GetString(6).TrimEnd()),
                        CardinalityTo = DbConversions.ParseCardinality(dr.GetString(7).TrimEnd()),
                        IsOrderedFrom = dr.GetInt32(8) != 0,
                        IsOrderedTo = dr.GetInt32(9) != 0,
                        PackageId = dr.GetInt32(10).ToString(CultureInfo.InvariantCulture),
                        IsExtended = dr.GetInt32(11) != 0
                    };
                    tempRelTypes.Add(tempRelType);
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
        catch (Exception execExc)
        {
            DbConversions.HandleDatabaseException(execExc);                
        }
        finally
        {
            ReleaseConnection(conn);
        }
        aRelTypes = tempRelTypes.ToArray();
    }
    #endregion
}
