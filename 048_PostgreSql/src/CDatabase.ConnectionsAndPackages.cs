/*
 * Implements schema-version lookup and package management for PostgreSQL on top of Npgsql: create,
 * update, delete, single and list reads, dependency links and attribute types, each run as a
 * stored procedure. A package call generally logs its caller with TraceFncApi, checks arguments
 * through qwqhki, runs NotifyDbModification if it writes, and converts ids before it touches the
 * database. It then runs CreateConnectionInternally, CreateSqlCommand plus parameters,
 * OpenConnectionInternally and the execute, and calls ReleaseConnectionInternally in finally. When
 * mDatabaseContext is set, those three connection helpers share its connection and transaction and
 * leave it open; otherwise each call creates and disposes its own connection. Pre-commit actions
 * collected in jqpvwi are run later by ExecuteAllRegisteredPreCommitActions.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using Npgsql;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using NpgsqlTypes;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

public partial class CDatabase : IDatabase, ICommandFactory {
#region private methods
    /// <summary>
    /// Returns the transaction context's connection when a context exists, otherwise a new
    /// connection built from mConnectionString. The caller must pass the result through
    /// OpenConnectionInternally before executing and through ReleaseConnectionInternally
    /// afterwards, because only those two know whether the connection is shared.
    /// </summary>
    public NpgsqlConnection CreateConnectionInternally() {
        logger.Debug("Request DB connection (internally)...");
        if (mDatabaseContext != null) {
            logger.Debug("...retrieve from transaction context...");
            if (mDatabaseContext.mNpgsqlConnection == null) {
                logger.Fatal("CreateConnectionInternally(): m_pContext.m_pSqlConnection == (null)");
                qwqhkm.gpnvzf(null, "CreateConnectionInternally(): m_pContext.m_pSqlConnection == (null)");
            }
            return mDatabaseContext.mNpgsqlConnection;
        }
        logger.Debug("...create without transaction context...");
        // The new connection is not opened here, so commands and parameters can be attached first
        // and OpenConnectionInternally opens it just before execution.
        return new NpgsqlConnection(mConnectionString);
    }
    /// <summary>
    /// Under a context this never opens anything; the shared connection is expected to be open
    /// already, and the reference comparison only checks that the caller used the connection handed
    /// out by CreateConnectionInternally.
    /// </summary>
    public void OpenConnectionInternally(NpgsqlConnection pConnection) {
        if (mDatabaseContext != null) {
            // a transaction connection must already be open, assert...
            if (mDatabaseContext.mNpgsqlConnection != pConnection) {
                logger.Fatal("OpenConnectionInternally: Sql connection does not match current context.");
                qwqhkm.gpnvzf(null, "OpenConnectionInternally: Sql connection does not match current context.");
            }
        } else {
            // Only reached without a context, i.e. for a connection this call created and
            // therefore also owns.
            pConnection.Open();
        }
    }
    /// <summary>
    /// Counterpart of OpenConnectionInternally, called from finally blocks so it runs on success
    /// and failure alike. A context connection is only compared by reference and stays open for
    /// later calls in the same transaction; a private connection is disposed.
    /// </summary>
    public void ReleaseConnectionInternally(NpgsqlConnection pConnection) {
        logger.Debug("...release DB connection (internally)...");
        if (mDatabaseContext != null) {
            // leave (transaction) connection open, assert it...
            if (mDatabaseContext.mNpgsqlConnection != pConnection) {
                logger.Fatal("ReleaseConnectionInternally: Sql connection does not match current context.");
                qwqhkm.gpnvzf(null, "ReleaseConnectionInternally: Sql connection does not match current context.");
            }
        } else {
            pConnection.Dispose();
        }
    }
    /// <summary>
    /// Builds a stored-procedure command, so procedureName is the routine name rather than SQL
    /// text. The command joins the context transaction when there is one, otherwise it runs without
    /// an explicit transaction.
    /// </summary>
    protected NpgsqlCommand CreateSqlCommand(NpgsqlConnection pConnection, String procedureName) {
        NpgsqlCommand pDbCommand = new NpgsqlCommand(procedureName, pConnection);
        pDbCommand.CommandType = System.Data.CommandType.StoredProcedure;
        if (mDatabaseContext != null && mDatabaseContext.mNpgsqlTransaction != null) {
            pDbCommand.Transaction = mDatabaseContext.mNpgsqlTransaction;
        }
        // jqpvwh is applied only when positive, so zero or a negative value keeps the driver's
        // default command timeout.
        if (jqpvwh > 0) {
            pDbCommand.CommandTimeout = jqpvwh;
        }
        return pDbCommand;
    }
    /// <summary>
    /// Same transaction and timeout handling as CreateSqlCommand, but with no text and the default
    /// command type, so the caller sets CommandText to plain SQL, as GetDatabaseSchemaVersion does.
    /// </summary>
    protected NpgsqlCommand CreateBlankSqlCommand(NpgsqlConnection pConnection) {
        NpgsqlCommand pDbCommand = new NpgsqlCommand();
        pDbCommand.Connection = pConnection;
        if (mDatabaseContext != null && mDatabaseContext.mNpgsqlTransaction != null) {
            pDbCommand.Transaction = mDatabaseContext.mNpgsqlTransaction;
        }
        if (jqpvwh > 0) {
            pDbCommand.CommandTimeout = jqpvwh;
        }
        return pDbCommand;
    }
    /// <summary>
    /// Convenience overload that unpacks the DbType and Size of a predefined ParamType such as
    /// IntegerParam1 or Varchar128Param1.
    /// </summary>
    internal NpgsqlParameter AddInputParam(NpgsqlCommand pDbCommand,
                                  String name, ParamType p, object value) {
        return AddInputParam(pDbCommand, name, p.DbType, p.Size, value);
    }
    internal NpgsqlParameter AddInputParam(NpgsqlCommand pDbCommand,
                                  String name, NpgsqlDbType type, int size, object value) {
        NpgsqlParameter pDbParameter = pDbCommand.Parameters.Add(
            new NpgsqlParameter(name, type, size));
        pDbParameter.Direction = System.Data.ParameterDirection.Input;
        // Only the Kind flag changes; the date and clock value stay as given, whether they came in
        // as local or UTC.
        if (value is DateTime) {
            // trick C# into seeing the value as of type 'unspecified':
            pDbParameter.Value = DateTime.SpecifyKind((DateTime) value, DateTimeKind.Unspecified);
        } else {
            pDbParameter.Value = value;
        }
        return pDbParameter;
    }
    internal NpgsqlParameter AddOutputParam(NpgsqlCommand pDbCommand,
                                 String name, ParamType p) {
        return AddOutputParam(pDbCommand, name, p.DbType, p.Size);
    }
    /// <summary>
    /// Output parameters have no value until the command executes; callers read Value afterwards
    /// and must expect DBNull when the procedure returns nothing.
    /// </summary>
    internal NpgsqlParameter AddOutputParam(NpgsqlCommand pDbCommand,
                                 String name, NpgsqlDbType type, int size) {
        NpgsqlParameter pDbParameter = pDbCommand.Parameters.Add(
            new NpgsqlParameter(name, type, size));
        pDbParameter.Direction = System.Data.ParameterDirection.Output;
        return pDbParameter;
    }
    /// <summary>
    /// GetFrame(1) is the direct caller, so this must be called straight from the public method it
    /// traces; calling it through another helper would log the helper's name instead. The stack
    /// walk and qwqhmy.cbvggm run only when debug logging is on.
    /// </summary>
    protected void TraceFncApi() {
        if (logger.IsDebugEnabled) {
            System.Reflection.MethodBase tracingFnc = (new StackTrace()).GetFrame(1).GetMethod();
            logger.Debug("Calling " + tracingFnc.DeclaringType + "." + tracingFnc.Name);
            qwqhmy.cbvggm(this);
        }
    }
    /// <summary>
    /// Write operations call this before creating a connection. It is satisfied only by an existing
    /// context that is not yet disposed; in every other case, including no context at all,
    /// qwqhkm.gpnvzv is called.
    /// </summary>
    private void NotifyDbModification() {
        bool pred = false;
        if (mDatabaseContext != null && !mDatabaseContext.mDisposed) {
            pred = true;
        }
        if (!pred) {
            qwqhkm.gpnvzv(null);
        }
    }
    /// <summary>
    /// The list is created on first use and each action is stored once, so deleting three packages
    /// in one transaction still registers eoxhrn a single time.
    /// </summary>
    private void RegisterPreCommitAction(ktayop action) {
        if (jqpvwi == null) {
            jqpvwi = new List<ktayop>();
        }
        if (!jqpvwi.Contains(action)) {
            jqpvwi.Add(action);
        }
    }
    /// <summary>
    /// Runs the action only if it is registered and removes it only after the work returns, so an
    /// action that throws stays in jqpvwi. eoxhro maps to PartyInitializeUserCache and eoxhrn to
    /// dtocsk.
    /// </summary>
    internal void ExecuteRegisteredPreCommitAction(ktayop action) {
        if (jqpvwi != null && jqpvwi.Contains(action)) {
            if (action == ktayop.eoxhro) {
                PartyInitializeUserCache();
            } else if (action == ktayop.eoxhrn) {
                dtocsk();
            } else {
                qwqhkm.gpnvzf(null, "ExecuteRegisteredPreCommitAction: Unknown PreCommitAction.");
            }
            jqpvwi.Remove(action);
        }
    }
    /// <summary>
    /// Always takes the last entry, and each call removes that entry, so the loop shrinks the list
    /// to empty and runs actions in reverse registration order: with eoxhro registered before
    /// eoxhrn, dtocsk runs first.
    /// </summary>
    internal void ExecuteAllRegisteredPreCommitActions() {
        if (jqpvwi != null) {
            while (jqpvwi.Count > 0) {
                ExecuteRegisteredPreCommitAction(jqpvwi[jqpvwi.Count - 1]);
            }
        }
    }
    /// <summary>
    /// Marks the current context so that AssertNumberRangeUpdateOnTransactionAbort can detect it; a
    /// context is required here.
    /// </summary>
    internal void SetTransactionNumberRangeUpdated() {
        if (mDatabaseContext == null) {
            // error: no transaction context
            qwqhkm.gpnvzf(null, "SetTransactionNumberRangeUpdated: no transaction context present.");
        }
        mDatabaseContext.mNumberRangeUpdated = true;
    }
    /// <summary>
    /// Only has an effect when a context exists and has been marked by
    /// SetTransactionNumberRangeUpdated; then qwqhkm.gpnwgl is called.
    /// </summary>
    internal void AssertNumberRangeUpdateOnTransactionAbort() {
        if (mDatabaseContext != null && mDatabaseContext.mNumberRangeUpdated) {
            qwqhkm.gpnwgl(null);
        }
    }
#endregion

    /// <summary>
    /// Turns a pattern with * and ? wildcards into a LIKE pattern that uses | as its escape
    /// character. Existing | are doubled first, then literal % and _ are escaped, and only then *
    /// becomes % and ? becomes _, so the new wildcards are never escaped. Example: "a_b*" becomes
    /// "a|_b%", "50%?" becomes "50|%_", "x|y" becomes "x||y". The result matches as intended only
    /// where the LIKE clause uses | as its escape character. A null pattern throws before any
    /// replacement.
    /// </summary>
    public string BuildLikeParameterValue(string pattern)
    {
        String escape = "|";
        return pattern.Replace(escape, escape + escape).Replace("%", escape + "%").Replace("_", escape + "_").Replace("*", "%").Replace("?", "_");
    }


    /// <summary>
    /// Returns jqpvwc as stored, without consulting the database; compare it with
    /// GetDatabaseSchemaVersion.
    /// </summary>
    public string CompatibleSchemaVersion {
        get {
            return jqpvwc;
        }
    }

    /// <summary>
    /// Reads the DBSCHEMA row of t_version with plain SQL. With no such row ExecuteScalar returns
    /// null and schemaVersion becomes null; a NULL column value would fail the string cast and go
    /// to the general catch.
    /// </summary>
    public void GetDatabaseSchemaVersion(out string schemaVersion) {
        TraceFncApi();
        // The out parameter needs a value on every path, including when the catch handles an
        // exception without rethrowing.
        schemaVersion = "";
        NpgsqlConnection pConnection = CreateConnectionInternally();
        try {
            NpgsqlCommand pDbCommand = CreateBlankSqlCommand(pConnection);
            pDbCommand.CommandText = "SELECT c_version FROM t_version WHERE c_item = 'DBSCHEMA'";
            OpenConnectionInternally(pConnection);
            schemaVersion = (string) pDbCommand.ExecuteScalar();

        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception x) {
            ktayok.fubqib(x);
        } finally {
            // Disposes a private connection or leaves the context connection open, whatever
            // happened above.
            ReleaseConnectionInternally(pConnection);
        }
    }

    /// <summary>
    /// The scope object keeps the name and, in the catch, the exception, so the callback
    /// scope.ghtrsv can use both when ktayok.fubqia checks for the PDTX_SCM_PACKG_AEX case. Without
    /// a usable context NotifyDbModification intervenes before any connection is made.
    /// </summary>
    public void PackageCreate(string name, string displayName, string description, string version, out string id) {
        avulpz scope = new avulpz();
        scope.qrytlr = name;
        TraceFncApi();
        // Name, display name and version go through cwiber with true; description goes through
        // cwibeq, so it is checked by a different rule.
        qwqhki.cwiber("name", scope.qrytlr, true);
        qwqhki.cwiber("displayName", displayName, true);
        qwqhki.cwibeq("description", description);
        qwqhki.cwiber("version", version, true);
        NotifyDbModification();

        id = "";
        NpgsqlConnection pConnection = CreateConnectionInternally();
        try {
            NpgsqlCommand pDbCommand = CreateSqlCommand(pConnection, "up_spdm_package_create");
            AddInputParam(pDbCommand, "p_name", Varchar128Param1, scope.qrytlr);
            AddInputParam(pDbCommand, "p_dispname", Varchar64Param1, displayName);
            AddInputParam(pDbCommand, "p_descr", Varchar256Param2, description);
            AddInputParam(pDbCommand, "p_version", Varchar64Param2, version);
            // The new id comes back through this output parameter and is returned as an
            // invariant-culture string, the same form that fubqht converts back to an int in the
            // other calls.
            NpgsqlParameter pParamId = AddOutputParam(pDbCommand, "p_id", IntegerParam1);
            OpenConnectionInternally(pConnection);
            pDbCommand.ExecuteNonQuery();
            // If the procedure leaves p_id NULL, the int cast throws and the general catch handles
            // it, leaving id as the empty string set above unless an exception escapes.
            id = ((int) pParamId.Value).ToString(CultureInfo.InvariantCulture);

        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception x) {
            scope.qrytls = x;
            ktayok.fubqia(scope.qrytls, "PDTX_SCM_PACKG_AEX", new ktayok.pbgcis(scope.ghtrsv));
            ktayok.fubqib(scope.qrytls);
        } finally {
            ReleaseConnectionInternally(pConnection);
        }
    }

    /// <summary>
    /// The eoxhrn pre-commit action is registered before the delete runs, so it stays registered
    /// for the transaction even when the delete itself fails.
    /// </summary>
    public void PackageDelete(string id) {
        avulqa scope = new avulqa();
        scope.elnqft = id;
        TraceFncApi();
        qwqhki.cwiber("id", scope.elnqft, true);
        NotifyDbModification();
        RegisterPreCommitAction(ktayop.eoxhrn);
        // The id is converted before the try, so a conversion failure is never mapped by fubqia
        // and no connection has been taken yet.
        int packageId = ktayok.fubqht(scope.elnqft, qwqhki.cwibfc);
        NpgsqlConnection pConnection = CreateConnectionInternally();
        try {
            NpgsqlCommand pDbCommand = CreateSqlCommand(pConnection, "up_spdm_package_delete");
            AddInputParam(pDbCommand, "p_id", IntegerParam1, packageId);
            OpenConnectionInternally(pConnection);
            pDbCommand.ExecuteNonQuery();

        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception x) {
            scope.elnqfu = x;
            ktayok.fubqia(scope.elnqfu, "PDTX_SCM_PACKG_NEX", new ktayok.pbgcis(scope.osqjvy));
            ktayok.fubqib(scope.elnqfu);
        } finally {
            ReleaseConnectionInternally(pConnection);
        }
    }

    /// <summary>
    /// Same pattern as PackageCreate but with an existing id; on failure the PDTX_SCM_PACKG_NEX
    /// case is checked before the PDTX_SCM_PACKG_AEX case.
    /// </summary>
    public void PackageUpdate(string id, string name, string displayName, string description, string version) {
        avulqb scope = new avulqb();
        scope.ognajl = id;
        scope.ognajm = name;
        TraceFncApi();
        qwqhki.cwiber("id", scope.ognajl, true);
        qwqhki.cwiber("name", scope.ognajm, true);
        qwqhki.cwiber("displayName", displayName, true);
        qwqhki.cwibeq("description", description);
        qwqhki.cwiber("version", version, true);
        NotifyDbModification();
        int packageId = ktayok.fubqht(scope.ognajl, qwqhki.cwibfc);
        NpgsqlConnection pConnection = CreateConnectionInternally();
        try {
            NpgsqlCommand pDbCommand = CreateSqlCommand(pConnection, "up_spdm_package_update");
            AddInputParam(pDbCommand, "p_id", IntegerParam1, packageId);
            AddInputParam(pDbCommand, "p_name", Varchar128Param1, scope.ognajm);
            AddInputParam(pDbCommand, "p_dispname", Varchar64Param1, displayName);
            AddInputParam(pDbCommand, "p_descr", Varchar256Param2, description);
            AddInputParam(pDbCommand, "p_version", Varchar64Param2, version);
            OpenConnectionInternally(pConnection);
            pDbCommand.ExecuteNonQuery();

        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception x) {
            scope.ognajn = x;
            ktayok.fubqia(scope.ognajn, "PDTX_SCM_PACKG_NEX", new ktayok.pbgcis(scope.ewpxjx));
            ktayok.fubqia(scope.ognajn, "PDTX_SCM_PACKG_AEX", new ktayok.pbgcis(scope.ewpxjy));
            ktayok.fubqib(scope.ognajn);
        } finally {
            ReleaseConnectionInternally(pConnection);
        }
    }

    /// <summary>
    /// Unlike the other id-based calls this uses fubqhu, so an id that does not convert simply
    /// yields isFound false with no database access. A found row is detected by p_name not being
    /// DBNull.
    /// </summary>
    public void PackageGetDetails(string id, out bool isFound, out PackageRecord sRecord) {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);

        isFound = false;
        sRecord = default;
        if (! ktayok.fubqhu(id, out var packageId)) {
            return;
        }
        NpgsqlConnection pConnection = CreateConnectionInternally();
        try {
            NpgsqlCommand pDbCommand = CreateSqlCommand(pConnection, "up_spdm_package_getdetail");
            NpgsqlParameter pParamId = AddInputParam(pDbCommand, "p_id", IntegerParam1, packageId);
            NpgsqlParameter pParamName = AddOutputParam(pDbCommand, "p_name", Varchar128Param1);
            NpgsqlParameter pParamDisplayName = AddOutputParam(pDbCommand, "p_dispname", Varchar64Param1);
            NpgsqlParameter pParamDescription = AddOutputParam(pDbCommand, "p_descr", Varchar256Param2);
            NpgsqlParameter pParamVersion = AddOutputParam(pDbCommand, "p_version", Varchar64Param2);
            OpenConnectionInternally(pConnection);
            pDbCommand.ExecuteNonQuery();
            isFound = !Convert.IsDBNull(pParamName.Value);
            if (isFound) {
                // pParamId is an input parameter, so Id is the converted requested id written back
                // as an invariant-culture string, not a value returned by the procedure.
                sRecord.Id = ((int) pParamId.Value).ToString(CultureInfo.InvariantCulture);
                sRecord.Name = (string) pParamName.Value;
                sRecord.DisplayName = (string) pParamDisplayName.Value;
                sRecord.Description = (string) pParamDescription.Value;
                sRecord.Version = (string) pParamVersion.Value;
            }

        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception x) {
            ktayok.fubqib(x);
        } finally {
            ReleaseConnectionInternally(pConnection);
        }
    }


    /// <summary>
    /// The name is passed as given, with no local conversion; a found row is detected by the output
    /// p_id not being DBNull.
    /// </summary>
    public void PackageGetDetailsByName(string name, out bool isFound, out PackageRecord sRecord) {
        TraceFncApi();
        qwqhki.cwiber("name", name, true);

        isFound = false;
        sRecord = default;
        NpgsqlConnection pConnection = CreateConnectionInternally();
        try {
            NpgsqlCommand pDbCommand = CreateSqlCommand(pConnection, "up_spdm_package_getdetail_byname");
            NpgsqlParameter pParamId = AddOutputParam(pDbCommand, "p_id", IntegerParam1);
            NpgsqlParameter pParamName = AddInputParam(pDbCommand, "p_name", Varchar128Param1, name);
            NpgsqlParameter pParamDisplayName = AddOutputParam(pDbCommand, "p_dispname", Varchar64Param1);
            NpgsqlParameter pParamDescription = AddOutputParam(pDbCommand, "p_descr", Varchar256Param2);
            NpgsqlParameter pParamVersion = AddOutputParam(pDbCommand, "p_version", Varchar64Param2);
            OpenConnectionInternally(pConnection);
            pDbCommand.ExecuteNonQuery();
            isFound = !Convert.IsDBNull(pParamId.Value);
            if (isFound) {
                sRecord.Id = ((int) pParamId.Value).ToString(CultureInfo.InvariantCulture);
                // p_name is an input parameter, so Name is the name the caller passed, not
                // necessarily the stored spelling.
                sRecord.Name = (string) pParamName.Value;
                sRecord.DisplayName = (string) pParamDisplayName.Value;
                sRecord.Description = (string) pParamDescription.Value;
                sRecord.Version = (string) pParamVersion.Value;
            }

        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception x) {
            ktayok.fubqib(x);
        } finally {
            ReleaseConnectionInternally(pConnection);
        }
    }

    /// <summary>
    /// Reads every package through a data reader: column 0 is an int id, columns 1 to 4 are name,
    /// display name, description and version. A NULL in any of them makes GetString throw, which
    /// goes to the general catch.
    /// </summary>
    public void PackageGetList(out PackageRecord[] aPackages) {
        TraceFncApi();
        List<PackageRecord> listPackages = new List<PackageRecord>();
        NpgsqlConnection pConnection = CreateConnectionInternally();
        try {
            NpgsqlCommand pDbCommand = CreateSqlCommand(pConnection, "up_spdm_package_getlist");
            OpenConnectionInternally(pConnection);
            // The using block closes the reader before the finally releases the connection; a
            // shared context connection cannot run the next command while a reader is still open
            // on it.
            using (NpgsqlDataReader drPackages = pDbCommand.ExecuteReader(System.Data.CommandBehavior.Default)) {
                while (drPackages.Read()) {
                    PackageRecord rPack = default;
                    rPack.Id = drPackages.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rPack.Name = drPackages.GetString(1);
                    rPack.DisplayName = drPackages.GetString(2);
                    rPack.Description = drPackages.GetString(3);
                    rPack.Version = drPackages.GetString(4);
                    listPackages.Add(rPack);
                }
            }

        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception x) {
            ktayok.fubqib(x);
        } finally {
            ReleaseConnectionInternally(pConnection);
        }

        // The array is built outside the try, from the rows collected so far.
        aPackages = listPackages.ToArray();
    }

    /// <summary>
    /// Both ids are converted before the try, so either one failing stops the call without a
    /// database round trip. Database failures are checked against three cases in turn: source
    /// package, target package and existing dependency.
    /// </summary>
    public void PackageAddDependency(string id, string targetId) {
        avulqc scope = new avulqc();
        scope.bkyqfs = id;
        scope.bkyqft = targetId;
        TraceFncApi();
        qwqhki.cwiber("id", scope.bkyqfs, true);
        qwqhki.cwiber("targetId", scope.bkyqft, true);
        NotifyDbModification();
        int packageId = ktayok.fubqht(scope.bkyqfs, qwqhki.cwibfc);
        int targetPackageId = ktayok.fubqht(scope.bkyqft, qwqhki.cwibfc);
        NpgsqlConnection pConnection = CreateConnectionInternally();
        try {
            NpgsqlCommand pDbCommand = CreateSqlCommand(pConnection, "up_spdm_package_dpcy_add");
            AddInputParam(pDbCommand, "p_id", IntegerParam1, packageId);
            AddInputParam(pDbCommand, "p_tgtid", IntegerParam1, targetPackageId);
            OpenConnectionInternally(pConnection);
            pDbCommand.ExecuteNonQuery();

        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception x) {
            scope.bkyqfu = x;
            ktayok.fubqia(scope.bkyqfu, "PDTX_SCM_PACKG_NEX", new ktayok.pbgcis(scope.visuvb));
            ktayok.fubqia(scope.bkyqfu, "PDTX_SCM_PKTGT_NEX", new ktayok.pbgcis(scope.visuvc));
            ktayok.fubqia(scope.bkyqfu, "PDTX_SCM_PKDPC_AEX", new ktayok.pbgcis(scope.visuvd));
            ktayok.fubqib(scope.bkyqfu);
        } finally {
            ReleaseConnectionInternally(pConnection);
        }
    }

    /// <summary>
    /// Mirror of PackageAddDependency with the same conversion order; its third error case is
    /// PDTX_SCM_PKDPC_NEX instead of PDTX_SCM_PKDPC_AEX.
    /// </summary>
    public void PackageRemoveDependency(string id, string targetId) {
        avulqd scope = new avulqd();
        scope.sojooc = id;
        scope.sojood = targetId;
        TraceFncApi();
        qwqhki.cwiber("id", scope.sojooc, true);
        qwqhki.cwiber("targetId", scope.sojood, true);
        NotifyDbModification();
        int packageId = ktayok.fubqht(scope.sojooc, qwqhki.cwibfc);
        int targetPackageId = ktayok.fubqht(scope.sojood, qwqhki.cwibfc);
        NpgsqlConnection pConnection = CreateConnectionInternally();
        try {
            NpgsqlCommand pDbCommand = CreateSqlCommand(pConnection, "up_spdm_package_dpcy_remove");
            AddInputParam(pDbCommand, "p_id", IntegerParam1, packageId);
            AddInputParam(pDbCommand, "p_tgtid", IntegerParam1, targetPackageId);
            OpenConnectionInternally(pConnection);
            pDbCommand.ExecuteNonQuery();

        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception x) {
            scope.sojooe = x;
            ktayok.fubqia(scope.sojooe, "PDTX_SCM_PACKG_NEX", new ktayok.pbgcis(scope.ckvsyx));
            ktayok.fubqia(scope.sojooe, "PDTX_SCM_PKTGT_NEX", new ktayok.pbgcis(scope.ckvsyy));
            ktayok.fubqia(scope.sojooe, "PDTX_SCM_PKDPC_NEX", new ktayok.pbgcis(scope.ckvsyz));
            ktayok.fubqib(scope.sojooe);
        } finally {
            ReleaseConnectionInternally(pConnection);
        }
    }

    /// <summary>
    /// Lists the packages that the given package depends on, using the same five-column row layout
    /// as PackageGetList. Only the PDTX_SCM_PACKG_NEX case is checked on failure.
    /// </summary>
    public void PackageGetDependencies(string id, out PackageRecord[] aTargetPackages) {
        avulqe scope = new avulqe();
        scope.msbbsr = id;
        TraceFncApi();
        qwqhki.cwiber("id", scope.msbbsr, true);
        int packageId = ktayok.fubqht(scope.msbbsr, qwqhki.cwibfc);
        List<PackageRecord> listTargets = new List<PackageRecord>();
        NpgsqlConnection pConnection = CreateConnectionInternally();
        try {
            NpgsqlCommand pDbCommand = CreateSqlCommand(pConnection, "up_spdm_package_dpcy_getlist");
            AddInputParam(pDbCommand, "p_id", IntegerParam1, packageId);
            OpenConnectionInternally(pConnection);
            using (NpgsqlDataReader drPackages = pDbCommand.ExecuteReader(System.Data.CommandBehavior.Default)) {
                while (drPackages.Read()) {
                    PackageRecord rPack = default;
                    rPack.Id = drPackages.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rPack.Name = drPackages.GetString(1);
                    rPack.DisplayName = drPackages.GetString(2);
                    rPack.Description = drPackages.GetString(3);
                    rPack.Version = drPackages.GetString(4);
                    listTargets.Add(rPack);
                }
            }

        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception x) {
            scope.msbbss = x;
            ktayok.fubqia(scope.msbbss, "PDTX_SCM_PACKG_NEX", new ktayok.pbgcis(scope.svpiwo));
            ktayok.fubqib(scope.msbbss);
        } finally {
            ReleaseConnectionInternally(pConnection);
        }

        aTargetPackages = listTargets.ToArray();
    }

    /// <summary>
    /// Lists the packages that depend on the given one, with the same row layout and error handling
    /// as PackageGetDependencies.
    /// </summary>
    public void PackageGetDependentPackages(string id, out PackageRecord[] aDependentPackages) {
        avulqf scope = new avulqf();
        scope.egqgfg = id;
        TraceFncApi();
        qwqhki.cwiber("id", scope.egqgfg, true);
        int packageId = ktayok.fubqht(scope.egqgfg, qwqhki.cwibfc);
        List<PackageRecord> listDependents = new List<PackageRecord>();
        NpgsqlConnection pConnection = CreateConnectionInternally();
        try {
            NpgsqlCommand pDbCommand = CreateSqlCommand(pConnection, "up_spdm_package_getdependent");
            AddInputParam(pDbCommand, "p_id", IntegerParam1, packageId);
            OpenConnectionInternally(pConnection);
            using (NpgsqlDataReader drPackages = pDbCommand.ExecuteReader(System.Data.CommandBehavior.Default)) {
                while (drPackages.Read()) {
                    PackageRecord rPack = default;
                    rPack.Id = drPackages.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rPack.Name = drPackages.GetString(1);
                    rPack.DisplayName = drPackages.GetString(2);
                    rPack.Description = drPackages.GetString(3);
                    rPack.Version = drPackages.GetString(4);
                    listDependents.Add(rPack);
                }
            }

        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception x) {
            scope.egqgfh = x;
            ktayok.fubqia(scope.egqgfh, "PDTX_SCM_PACKG_NEX", new ktayok.pbgcis(scope.iwogmx));
            ktayok.fubqib(scope.egqgfh);
        } finally {
            ReleaseConnectionInternally(pConnection);
        }

        aDependentPackages = listDependents.ToArray();
    }

    /// <summary>
    /// Reads eight columns per attribute type: id, name, display name, description, value type,
    /// unit, range spec and package id. This call has no scope object and no fubqia mapping, so
    /// every foreign exception goes straight to fubqib.
    /// </summary>
    public void PackageGetAttrTypes(string id, out AttrTypeRecord[] aAttrTypes) {
        TraceFncApi();
        qwqhki.cwiber("id", id, true);
        int packageId = ktayok.fubqht(id, qwqhki.cwibfc);
        List<AttrTypeRecord> listAttrs = new List<AttrTypeRecord>();
        NpgsqlConnection pConnection = CreateConnectionInternally();
        try {
            NpgsqlCommand pDbCommand = CreateSqlCommand(pConnection, "up_spdm_package_getattrtypes");
            AddInputParam(pDbCommand, "p_id", IntegerParam1, packageId);
            OpenConnectionInternally(pConnection);
            using (NpgsqlDataReader drAttrTypes = pDbCommand.ExecuteReader(System.Data.CommandBehavior.Default)) {
                while (drAttrTypes.Read()) {
                    AttrTypeRecord rAttrType = default;
                    rAttrType.Id = drAttrTypes.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rAttrType.Name = drAttrTypes.GetString(1);
                    rAttrType.DisplayName = drAttrTypes.GetString(2);
                    rAttrType.Description = drAttrTypes.GetString(3);
                    // Trailing blanks are trimmed before ktayok.fubqhc converts the value type, so
                    // a padded value such as "ABC  " is handed over as "ABC".
                    rAttrType.ValueType = ktayok.fubqhc(drAttrTypes.GetString(4).TrimEnd());
                    rAttrType.Uom = drAttrTypes.GetString(5);
                    rAttrType.RangeSpec = drAttrTypes.GetString(6);
                    rAttrType.PackageId = drAttrTypes.GetInt32(7).ToString(CultureInfo.InvariantCulture);
                    listAttrs.Add(rAttrType);
                }
            }

        } catch (IceNetRuntimeException) {
            throw;
        } catch (DatabaseImplException) {
            throw;
        } catch (Exception x) {
            ktayok.fubqib(x);
        } finally {
            ReleaseConnectionInternally(pConnection);
        }

        aAttrTypes = listAttrs.ToArray();
    }
}
