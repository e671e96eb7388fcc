#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Oracle.ManagedDataAccess.Types;
using Oracle.ManagedDataAccess.Client;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;
using Core = global::RaltaDor.IceNet.Core;
using ServerCore = global::RaltaDor.IceNet.CoreImpl.Base;


/// <summary>
/// Implementation of database operations for RaltaDor Core when using an OracleDB database implementation. For details about the individual methods see Core, namespace RaltaDor.IceNet.Core.Database.Implementation.IDatabase
/// </summary>
public partial class OracleDatabase : global::RaltaDor.IceNet.Core.Database.Implementation.IDatabase, global::RaltaDor.IceNet.Core.Database.Query.ICommandFactory
{

    #region Methoden von IDatabase

    /// <summary>
    /// Die Details (Grunddaten sowie Definition der Outgoing Arcs) zu einem Beziehungstyp ermitteln
    /// </summary>
    /// <param name="id">Id des Beziehungstyps, dessen Details ermittelt werden soll</param>
    /// <param name="isFound">[out] Gibt an, ob ein Datensatz mit der angegebenen Id gefunden wurde</param>
    /// <param name="sRelType">[out] Die Details zum Beziehungstyp (nur gültig, wenn isFound = true)</param>
    /// <param name="aArcTypes">[out] Die Definition der Outgoing Arcs (nur gültig, wenn isFound = true)</param>
    /// <exception cref="IceNetRuntimeException">Laufzeitfehler</exception>
    /// <exception cref="DatabaseImplException">HelpLink enthält SYS-Fehlernummer, falls ein anwendungsseitiger Fehler ausgelöst wurde</exception>
    public void RelTypeGetDetails(string id, out bool isFound, out Core.Database.Implementation.RelTypeRecord sRelType, out Core.Database.Implementation.ArcTypeRecord[] aArcTypes)
    {
        // Logging and argument validation happen before any out parameter is assigned, so a
        // rejected id throws without the outputs being touched by this method's own code.
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("id", id, true);
        //
        isFound = false;
        // The out values are set to their defaults up front because the method can leave early on
        // several paths; callers must test isFound before reading sRelType or aArcTypes.
        sRelType = default;
        aArcTypes = default;
        //
        if (!DbConversions.TryParseId(id, out var sRelTypeIdAsInt))
        {
            // An id that does not parse as an integer is treated as not found: no connection is
            // taken, isFound stays false and aArcTypes stays null.
            return; // Wegen der ganzen Oueries (Verweise) hier zu überspringen; isFound gibt relvant an
        }
        // Arc rows are collected here and turned into an array only after the finally block, at
        // the end of the method.
        var lstArcTypeResults = new global::System.Collections.Generic.List<Core.Database.Implementation.ArcTypeRecord>();
        // The connection is taken outside the try block, so the finally block only runs once a
        // connection object actually exists.
        var oConnection = GetConnection();
        try
        {
            // The first call fills the base data of the relationship type through output
            // parameters; the second call further down reads the role arcs through a cursor.
            var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_reltype_getdetail");
            // The integer id is bound as the only input; pid is kept so the returned Id can be
            // rebuilt from the value that was bound.
            var pid = AddInputParameter2(oCommand, "p_id", IdParam, sRelTypeIdAsInt);
            var pname = AddOutputParameter2(oCommand, "p_name", NameParam);
            var pdispname = AddOutputParameter2(oCommand, "p_dispname", DisplayNameParam);
            var pdescr = AddOutputParameter2(oCommand, "p_descr", DescriptionParam);
            // Both role descriptions use the BinarySpec256D parameter definition rather than
            // DescriptionParam; their values are still read back as strings below.
            var proledescrfrom = AddOutputParameter2(oCommand, "p_roledescr_from", BinarySpec256D);
            var proledescrto = AddOutputParameter2(oCommand, "p_roledescr_to", BinarySpec256D);
            var pcardfrom = AddOutputParameter2(oCommand, "p_card_from", CardinalityParam);
            var pcardto = AddOutputParameter2(oCommand, "p_card_to", CardinalityParam);
            // The ordered flags and p_is_extended come back as integer flags and are turned into
            // booleans by comparing with zero.
            var pfrom = AddOutputParameter2(oCommand, "p_ordered_from", FlagParamType);
            var pto = AddOutputParameter2(oCommand, "p_ordered_to", FlagParamType);
            var ppackid = AddOutputParameter2(oCommand, "p_packid", IdParam);
            var pisextended = AddOutputParameter2(oCommand, "p_is_extended", FlagParamType);
            //
            OpenConnection(oConnection);
            // The connection is opened only after every parameter is bound; the later cursor call
            // reuses this open connection without opening it again.
            oCommand.ExecuteNonQuery();
            //
            isFound = !global::System.Convert.IsDBNull(pname.Value);
            // A DBNull name is the not-found signal for this procedure, so the name output must
            // always be filled for an existing relationship type.
            if (isFound)
            {
                // The Id is rebuilt from the bound integer, so it is the invariant-culture text of
                // the parsed number and not necessarily the caller's exact string.
                sRelType.Id = ((int)pid.Value).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                sRelType.Name = (string)pname.Value;
                sRelType.DisplayName = (string)pdispname.Value;
                // Nullable text outputs become empty strings, so callers get "" and never DBNull
                // for the description and both role descriptions.
                sRelType.Description = global::System.Convert.IsDBNull(pdescr.Value) ? "" : (string)pdescr.Value;
                sRelType.DescriptionFrom = global::System.Convert.IsDBNull(proledescrfrom.Value) ? "" : (string)proledescrfrom.Value;
                sRelType.DescriptionTo = global::System.Convert.IsDBNull(proledescrto.Value) ? "" : (string)proledescrto.Value;
                // Trailing blanks are stripped before ParseCardinality, so a blank-padded value
                // parses the same as its trimmed text.
                sRelType.CardinalityFrom = DbConversions.ParseCardinality(((string)pcardfrom.Value).TrimEnd());
                sRelType.CardinalityTo = DbConversions.ParseCardinality(((string)pcardto.Value).TrimEnd());
                // Any non-zero flag means true; for example 1 gives true and 0 gives false.
                sRelType.IsOrderedFrom = (int)pfrom.Value != 0;
                sRelType.IsOrderedTo = (int)pto.Value != 0;
                sRelType.PackageId = ((int)ppackid.Value).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                sRelType.IsExtended = (int)pisextended.Value != 0;
            }
            else
            {
                // Returning here skips the role query and the array assignment at the end, so a
                // missing relationship type yields aArcTypes == null rather than an empty array;
                // the finally block still releases the connection.
                return;
            }
            //
            var oCommand2 = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_reltype_getroles");
            AddInputParameter2(oCommand2, "p_id", IdParam, sRelTypeIdAsInt);
            // io_cursor is an output cursor; ExecuteReader exposes its rows through the data
            // reader.
            AddOutputParameter2(oCommand2, "io_cursor", CursorParam);
            // The reader is disposed before the connection is released in the finally block.
            using (var dr = oCommand2.ExecuteReader())
            {
                while (dr.Read())
                {
                    var oArcTypeRes = default(Core.Database.Implementation.ArcTypeRecord);
                    // Cursor columns are read by position: column 1 holds the relationship type
                    // id, column 0 the object type id and column 2 the direction, so a change to
                    // the procedure's column order breaks this mapping.
                    oArcTypeRes.RelTypeId = dr.GetInt32(1).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                    oArcTypeRes.ObjTypeId = dr.GetInt32(0).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                    // The direction text is trimmed and then parsed into the Core direction value.
                    oArcTypeRes.Direction = DbConversions.ParseDirection(dr.GetString(2).TrimEnd());
                    lstArcTypeResults.Add(oArcTypeRes);
                }
            }
        }
        catch (Core.Runtime.IceNetRuntimeException)
        {
            // Exceptions already in the Core runtime or database implementation types are rethrown
            // unchanged, so only other exceptions reach the generic handler below.
            throw;
        }
        catch (Core.Database.Implementation.DatabaseImplException)
        {
            throw;
        }
        catch (global::System.Exception eUnexpected)
        {
            // Every other exception, including driver errors, is passed to HandleDatabaseException
            // for conversion.
            DbConversions.HandleDatabaseException(eUnexpected);
        }
        finally
        {
            // Releasing in finally covers the normal path, both early returns and every exception
            // path.
            ReleaseConnection(oConnection);
        }
        // Reached only when the relationship type was found and the role query completed, or when
        // the catch block returned without rethrowing; an empty cursor gives an empty array.
        aArcTypes = lstArcTypeResults.ToArray();
    }


    /// <summary>
    /// Die Details (Grunddaten sowie Definition der Outgoing Arcs) zu einem Beziehungstyp ermitteln
    /// </summary>
    /// <param name="name">Name des Objekttyps, dessen Details ermittelt werden soll</param>
    /// <param name="isFound">[out] Gibt an, ob ein Datensatz mit der angegebenen Id gefunden wurde</param>
    /// <param name="sRelType">[out] Die Details zum Beziehungstyp (nur gültig, wenn isFound = true)</param>
    /// <param name="aArcTypes">[out] Die Definition der Outgoing Arcs (nur gültig, wenn isFound = true)</param>
    /// <exception cref="IceNetRuntimeException">Laufzeitfehler</exception>
    /// <exception cref="DatabaseImplException">HelpLink enthält SYS-Fehlernummer, falls ein anwendungsseitiger Fehler ausgelöst wurde</exception>
    public void RelTypeGetDetailsByName(string name, out bool isFound, out Core.Database.Implementation.RelTypeRecord sRelType, out Core.Database.Implementation.ArcTypeRecord[] aArcTypes)
    {
        // Same flow as RelTypeGetDetails, but the lookup key is the name and the id comes back as
        // an output parameter.
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("name", name, true);
        //
        isFound = false;
        // The outputs start at their defaults, so on not-found isFound is false and aArcTypes
        // stays null.
        sRelType = default;
        aArcTypes = default;
        //
        var lstArcTypeResults = new global::System.Collections.Generic.List<Core.Database.Implementation.ArcTypeRecord>();
        var oConnection = GetConnection();
        try
        {
            // No parse step is needed before this call because the name is bound directly as text.
            var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_reltype_getdetail_bn");
            // p_id is an output here; its DBNull value below is the not-found signal.
            var pid = AddOutputParameter2(oCommand, "p_id", IdParam);
            // The name is the input; reading pname.Value later returns the value bound here, which
            // is the caller's name as given.
            var pname = AddInputParameter2(oCommand, "p_name", NameParam, name);
            var pdispname = AddOutputParameter2(oCommand, "p_dispname", DisplayNameParam);
            var pdescr = AddOutputParameter2(oCommand, "p_descr", DescriptionParam);
            var proledescrfrom = AddOutputParameter2(oCommand, "p_roledescr_from", BinarySpec256D);
            var proledescrto = AddOutputParameter2(oCommand, "p_roledescr_to", BinarySpec256D);
            var pcardfrom = AddOutputParameter2(oCommand, "p_card_from", CardinalityParam);
            var pcardto = AddOutputParameter2(oCommand, "p_card_to", CardinalityParam);
            var pfrom = AddOutputParameter2(oCommand, "p_ordered_from", FlagParamType);
            var pto = AddOutputParameter2(oCommand, "p_ordered_to", FlagParamType);
            var ppackid = AddOutputParameter2(oCommand, "p_packid", IdParam);
            var pisextended = AddOutputParameter2(oCommand, "p_is_extended", FlagParamType);
            //
            OpenConnection(oConnection);
            oCommand.ExecuteNonQuery();
            //
            isFound = !global::System.Convert.IsDBNull(pid.Value);
            if (isFound)
            {
                // The returned integer id is formatted with the invariant culture, so "42" and not
                // a locale-specific form.
                sRelType.Id = ((int)pid.Value).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                // The name is copied from the input parameter, so it is the caller's name exactly
                // as passed and not the spelling stored in the database.
                sRelType.Name = (string)pname.Value;
                sRelType.DisplayName = (string)pdispname.Value;
                sRelType.Description = global::System.Convert.IsDBNull(pdescr.Value) ? "" : (string)pdescr.Value;
                sRelType.DescriptionFrom = global::System.Convert.IsDBNull(proledescrfrom.Value) ? "" : (string)proledescrfrom.Value;
                sRelType.DescriptionTo = global::System.Convert.IsDBNull(proledescrto.Value) ? "" : (string)proledescrto.Value;
                sRelType.CardinalityFrom = DbConversions.ParseCardinality(((string)pcardfrom.Value).TrimEnd());
                sRelType.CardinalityTo = DbConversions.ParseCardinality(((string)pcardto.Value).TrimEnd());
                sRelType.IsOrderedFrom = (int)pfrom.Value != 0;
                sRelType.IsOrderedTo = (int)pto.Value != 0;
                sRelType.PackageId = ((int)ppackid.Value).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                sRelType.IsExtended = (int)pisextended.Value != 0;
            }
            else
            {
                // Leaving here keeps aArcTypes null and skips the role query; the finally block
                // still releases the connection.
                return;
            }
            //
            var oCommand2 = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_reltype_getroles");
            // The role query takes the id string obtained from the first call, since no integer id
            // was parsed from the caller's input in this method.
            AddInputParameter2(oCommand2, "p_id", IdParam, sRelType.Id);
            AddOutputParameter2(oCommand2, "io_cursor", CursorParam);
            using (var dr = oCommand2.ExecuteReader())
            {
                while (dr.Read())
                {
                    var oArcTypeRes = default(Core.Database.Implementation.ArcTypeRecord);
                    // Same positional column mapping as in RelTypeGetDetails: column 1 is the
                    // relationship type id, column 0 the object type id, column 2 the direction.
                    oArcTypeRes.RelTypeId = dr.GetInt32(1).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                    oArcTypeRes.ObjTypeId = dr.GetInt32(0).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                    oArcTypeRes.Direction = DbConversions.ParseDirection(dr.GetString(2).TrimEnd());
                    lstArcTypeResults.Add(oArcTypeRes);
                }
            }
        }
        catch (Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (Core.Database.Implementation.DatabaseImplException)
        {
            throw;
        }
        catch (global::System.Exception eUnexpected)
        {
            // Unknown exceptions go through the same generic conversion as in the id lookup.
            DbConversions.HandleDatabaseException(eUnexpected);
        }
        finally
        {
            ReleaseConnection(oConnection);
        }
        // An empty role cursor yields an empty array here, not null.
        aArcTypes = lstArcTypeResults.ToArray();
    }


    /// <summary>
    /// Anlegen einer neuen Attributdefinition für eine bestimmte Beziehungstyp-Definition
    /// </summary>
    /// <param name="relTypeId">Die Id des Beziehungstyps, für den die Attributdefinition angelegt werden soll</param>
    /// <param name="attrTypeId">Die Id des Attributtyps, auf dem die Attributdefinition basieren soll</param>
    /// <param name="name">Der Name für die neue Attributdefinition</param>
    /// <param name="displayName">Der Anzeigenname für die neue Attributdefinition</param>
    /// <param name="description">Die Beschreibung für die neue Attributdefinition</param>
    /// <param name="storageType">Der Speicherungstyp der Definition, d.h.: Wird der Attributwert als Link-Attribut oder als Anker-Attribut gespeichert?</param>
    /// <param name="isIndexed">Gibt an, ob die Attributdef indiziert werden soll</param>
    /// <param name="position">Die Position der Attributdefinition für die Anzeige</param>
    /// <param name="id">[out] Die Id der neuen Attributdefinition</param>
    /// <exception cref="IceNetRuntimeException">Laufzeitfehler</exception>
    /// <exception cref="DatabaseImplException">HelpLink enthält SYS-Fehlernummer, falls ein anwendungsseitiger Fehler ausgelöst wurde</exception>
    public void RelTypeCreateAttrDef(string relTypeId, string attrTypeId, string name, string displayName, string description, Core.Model.AttrStorageType storageType, bool isIndexed, int position, out string id)
    {
        // The state object holds the three key arguments (relTypeId in Name, attrTypeId in Label,
        // name in Alias), so the catch block can tie an Oracle error code to the matching argument
        // through its Report members.
        var oState = new AttrDefCreateState2();
        oState.Name = relTypeId;
        oState.Label = attrTypeId;
        oState.Alias = name;
        //
        LogCallerIfDebugEnabled();
        // Validation reads back from the state object, so the argument names in the messages and
        // the values reported on errors come from one place.
        ArgumentValidator.CheckString("relTypeId", oState.Name, true);
        ArgumentValidator.CheckString("attrTypeId", oState.Label, true);
        ArgumentValidator.CheckString("name", oState.Alias, true);
        ArgumentValidator.CheckString("displayName", displayName, true);
        // The description may be missing; all other strings are required.
        ArgumentValidator.CheckOptional("description", description);
        //
        EnsureTransactionActive();
        //
        var iRelTypeId = DbConversions.ParseIdOrThrow(oState.Name, ArgumentValidator.CreateRelTypeIdError);
        var iAttrTypeId = DbConversions.ParseIdOrThrow(oState.Label, ArgumentValidator.CreateAttrTypeIdError);
        // id is given a value before the try block so the out parameter is assigned on every path
        // that leaves the method normally.
        id = "";
        var oConnection = GetConnection();
        try
        {
            var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_reltype_attrdef_create");
            AddInputParameter2(oCommand, "p_reltypeid", IdParam, iRelTypeId);
            AddInputParameter2(oCommand, "p_attrtypeid", IdParam, iAttrTypeId);
            AddInputParameter2(oCommand, "p_name", NameParam, oState.Alias);
            AddInputParameter2(oCommand, "p_dispname", DisplayNameParam, displayName);
            AddInputParameter2(oCommand, "p_descr", DescriptionParam, description);
            // The storage type enum is converted to its database flag form by
            // FormatAttrStorageType; RelTypeGetAttrDefs reverses this with ParseAttrStorageType.
            AddInputParameter2(oCommand, "p_storagetype", FlagSpec, DbConversions.FormatAttrStorageType(storageType));
            // The boolean is stored as 1 or 0, matching the != 0 test used when the definitions
            // are read back.
            AddInputParameter2(oCommand, "p_is_indexed", FlagParamType, isIndexed ? 1 : 0);
            // The position is passed through unchanged; no range check is made here.
            AddInputParameter2(oCommand, "p_pos", PositionParam, position);
            // The new attribute definition id is produced by the procedure and read back after
            // execution.
            var pid = AddOutputParameter2(oCommand, "p_id", IdParam);
            //
            OpenConnection(oConnection);
            oCommand.ExecuteNonQuery();
            //
            id = ((int)pid.Value).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (Core.Database.Implementation.DatabaseImplException)
        {
            throw;
        }
        catch (global::System.Exception eUnexpected)
        {
            // The exception is kept in the state object so each HandleOracleError call below sees
            // the same error.
            oState.Error = eUnexpected;
            // The Oracle codes are checked in order: ErrorCode20017 is reported against relTypeId,
            // ErrorCode20002 against attrTypeId and ErrorCode20014 against the name; anything else
            // falls through to the generic handler on the last line.
            DbConversions.HandleOracleError(oState.Error, ErrorCode20017, oState.ReportName);
            DbConversions.HandleOracleError(oState.Error, ErrorCode20002, oState.ReportLabel);
            DbConversions.HandleOracleError(oState.Error, ErrorCode20014, oState.ReportAlias);
            DbConversions.HandleDatabaseException(oState.Error);
        }
        finally
        {
            // The connection is released on success and on every exception path.
            ReleaseConnection(oConnection);
        }
    }


    /// <summary>
    /// Löscht eine Attributdefinition
    /// </summary>
    /// <param name="id">Die Id des Beziehungstyps, von dem die Attributdefinition gelöscht werden soll</param>
    /// <param name="attrDefId">Die Id der Attributdefinition, die gelöscht werden soll</param>
    /// <exception cref="IceNetRuntimeException">Laufzeitfehler</exception>
    /// <exception cref="DatabaseImplException">HelpLink enthält SYS-Fehlernummer, falls ein anwendungsseitiger Fehler ausgelöst wurde</exception>
    public void RelTypeDeleteAttrDef(string id, string attrDefId)
    {
        // The state object holds id in Key and attrDefId in Text, so the two error codes in the
        // catch block can be reported against the argument each concerns.
        var oState = new AttrDefDeleteState2();
        oState.Key = id;
        oState.Text = attrDefId;
        //
        LogCallerIfDebugEnabled();
        // Only the relationship type id goes through CheckString; attrDefId is checked only by the
        // ParseIdOrThrow call below.
        ArgumentValidator.CheckString("id", oState.Key, true);
        //
        EnsureTransactionActive();
        //
        var iId = DbConversions.ParseIdOrThrow(oState.Key, ArgumentValidator.CreateRelTypeIdError);
        var iAttrDefId = DbConversions.ParseIdOrThrow(oState.Text, ArgumentValidator.CreateAttrDefIdError);
        var oConnection = GetConnection();
        try
        {
            // The procedure takes both the relationship type id and the attribute definition id,
            // so the definition is addressed within its relationship type.
            var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_reltype_attrdef_delete");
            AddInputParameter2(oCommand, "p_reltypeid", IdParam, iId);
            AddInputParameter2(oCommand, "p_attrdefid", IdParam, iAttrDefId);
            //
            OpenConnection(oConnection);
            oCommand.ExecuteNonQuery();
        }
        catch (Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (Core.Database.Implementation.DatabaseImplException)
        {
            throw;
        }
        catch (global::System.Exception eUnexpected)
        {
            oState.Error = eUnexpected;
            // ErrorCode20017 is reported against the relationship type id, as in
            // RelTypeCreateAttrDef, and AttrDefErrorCode against the attribute definition id.
            DbConversions.HandleOracleError(oState.Error, ErrorCode20017, oState.ReportKey);
            DbConversions.HandleOracleError(oState.Error, AttrDefErrorCode, oState.ReportText);
            DbConversions.HandleDatabaseException(oState.Error);
        }
        finally
        {
            ReleaseConnection(oConnection);
        }
    }


    /// <summary>
    /// Ändert die Definition einer Attributdefinition (Name, Anzeigenname, Beschreibung, Speicherungstyp, Indiziert)
    /// </summary>
    /// <param name="attrDefId">Die Id der Attributdefinition, die geändert werden soll</param>
    /// <param name="name">Der Name für die Attributdefinition</param>
    /// <param name="displayName">Der Anzeigenname für die Attributdefinition</param>
    /// <param name="description">Die Beschreibung für die Attributdefinition</param>
    /// <param name="storageType">Der Speicherungstyp der Definition, d.h.: Wird der Attributwert als Link-Attribut oder als Anker-Attribut gespeichert?</param>
    /// <param name="isIndexed">Gibt an, ob die Attributdef indiziert werden soll</param>
    /// <exception cref="IceNetRuntimeException">Laufzeitfehler</exception>
    /// <exception cref="DatabaseImplException">HelpLink enthält SYS-Fehlernummer, falls ein anwendungsseitiger Fehler ausgelöst wurde</exception>
    public void RelTypeUpdateAttrDef(string attrDefId, string name, string displayName, string description, Core.Model.AttrStorageType storageType, bool isIndexed)
    {
        // Title holds attrDefId and Detail holds the new name, which the catch block reports
        // against.
        var oState = new AttrDefUpdateState2();
        oState.Title = attrDefId;
        oState.Detail = name;
        //
        LogCallerIfDebugEnabled();
        // Display name is required and description is optional, the same rules as when creating a
        // definition.
        ArgumentValidator.CheckString("attrDefId", oState.Title, true);
        ArgumentValidator.CheckString("name", oState.Detail, true);
        ArgumentValidator.CheckString("displayName", displayName, true);
        ArgumentValidator.CheckOptional("description", description);
        //
        EnsureTransactionActive();
        //
        var iAttrDefId = DbConversions.ParseIdOrThrow(oState.Title, ArgumentValidator.CreateAttrDefIdError);
        var oConnection = GetConnection();
        try
        {
            // The attribute type and the position are not part of this update;
            // RelTypeChangeAttrDefAttrType and RelTypeSetAttrDefPos change those.
            var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_reltype_attrdef_update");
            AddInputParameter2(oCommand, "p_attrdefid", IdParam, iAttrDefId);
            AddInputParameter2(oCommand, "p_name", NameParam, oState.Detail);
            AddInputParameter2(oCommand, "p_dispname", DisplayNameParam, displayName);
            AddInputParameter2(oCommand, "p_descr", DescriptionParam, description);
            // Storage type and indexed flag are encoded the same way as in RelTypeCreateAttrDef,
            // so create and update store the same formats.
            AddInputParameter2(oCommand, "p_storagetype", FlagSpec, DbConversions.FormatAttrStorageType(storageType));
            AddInputParameter2(oCommand, "p_is_indexed", FlagParamType, isIndexed ? 1 : 0);
            //
            OpenConnection(oConnection);
            oCommand.ExecuteNonQuery();
        }
        catch (Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (Core.Database.Implementation.DatabaseImplException)
        {
            throw;
        }
        catch (global::System.Exception eUnexpected)
        {
            oState.Error = eUnexpected;
            // AttrDefErrorCode is reported against the attribute definition id and ErrorCode20014
            // against the name, the same pairing for the name as in create.
            DbConversions.HandleOracleError(oState.Error, AttrDefErrorCode, oState.ReportTitle);
            DbConversions.HandleOracleError(oState.Error, ErrorCode20014, oState.ReportDetail);
            DbConversions.HandleDatabaseException(oState.Error);
        }
        finally
        {
            ReleaseConnection(oConnection);
        }
    }


    /// <summary>
    /// Ändert den Attributtyp, auf dem eine Attributdefinition für einen Beziehungstyp basiert
    /// </summary>
    /// <param name="attrDefId">Die Id der Attributdefinition, für die der Attributtyp geändert werden soll</param>
    /// <param name="attrTypeId">Die Id des neuen Attributtyps</param>
    /// <exception cref="IceNetRuntimeException">Laufzeitfehler</exception>
    /// <exception cref="DatabaseImplException">HelpLink enthält SYS-Fehlernummer, falls ein anwendungsseitiger Fehler ausgelöst wurde</exception>
    public void RelTypeChangeAttrDefAttrType(string attrDefId, string attrTypeId)
    {
        // Title holds attrDefId and Summary holds the new attrTypeId for error reporting.
        var oState = new AttrDefTypeChangeState2();
        oState.Title = attrDefId;
        oState.Summary = attrTypeId;
        //
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("attrDefId", oState.Title, true);
        ArgumentValidator.CheckString("attrTypeId", oState.Summary, true);
        //
        EnsureTransactionActive();
        //
        var iId = DbConversions.ParseIdOrThrow(oState.Title, ArgumentValidator.CreateAttrDefIdError);
        var iAttrTypeId = DbConversions.ParseIdOrThrow(oState.Summary, ArgumentValidator.CreateAttrTypeIdError);
        var oConnection = GetConnection();
        try
        {
            // Only the attribute type reference of the definition is changed by this procedure;
            // the other fields stay as they are.
            var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_reltype_attrdef_chatp");
            AddInputParameter2(oCommand, "p_attrdefid", IdParam, iId);
            AddInputParameter2(oCommand, "p_attrtypeid", IdParam, iAttrTypeId);
            //
            OpenConnection(oConnection);
            oCommand.ExecuteNonQuery();
        }
        catch (Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (Core.Database.Implementation.DatabaseImplException)
        {
            throw;
        }
        catch (global::System.Exception eUnexpected)
        {
            oState.Error = eUnexpected;
            // AttrDefErrorCode maps to the definition id and ErrorCode20002 to the attribute type
            // id, matching how ErrorCode20002 is reported in RelTypeCreateAttrDef.
            DbConversions.HandleOracleError(oState.Error, AttrDefErrorCode, oState.ReportTitle);
            DbConversions.HandleOracleError(oState.Error, ErrorCode20002, oState.ReportSummary);
            DbConversions.HandleDatabaseException(oState.Error);
        }
        finally
        {
            ReleaseConnection(oConnection);
        }
    }


    /// <summary>
    /// Setzt die Position einer Attributdefinition
    /// </summary>
    /// <param name="attrDefId">Die Id der Attributdefinition, die gesetzt werden soll</param>
    /// <param name="position">Die Position für die Attributdefinition</param>
    /// <exception cref="IceNetRuntimeException">Laufzeitfehler</exception>
    /// <exception cref="DatabaseImplException">HelpLink enthält SYS-Fehlernummer, falls ein anwendungsseitiger Fehler ausgelöst wurde</exception>
    public void RelTypeSetAttrDefPos(string attrDefId, int position)
    {
        // Only the attribute definition id needs error reporting here, so the state object gets
        // just Name.
        var oState = new AttrDefPosState2();
        oState.Name = attrDefId;
        //
        LogCallerIfDebugEnabled();
        ArgumentValidator.CheckString("attrDefId", oState.Name, true);
        //
        EnsureTransactionActive();
        //
        var iAttrDefId = DbConversions.ParseIdOrThrow(oState.Name, ArgumentValidator.CreateAttrDefIdError);
        var oConnection = GetConnection();
        try
        {
            var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_reltype_attrdef_setpos");
            AddInputParameter2(oCommand, "p_attrdefid", IdParam, iAttrDefId);
            // The position is passed as given, so any integer, including zero or a negative value,
            // reaches the procedure.
            AddInputParameter2(oCommand, "p_pos", PositionParam, position);
            //
            OpenConnection(oConnection);
            oCommand.ExecuteNonQuery();
        }
        catch (Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (Core.Database.Implementation.DatabaseImplException)
        {
            throw;
        }
        catch (global::System.Exception eUnexpected)
        {
            oState.Error = eUnexpected;
            // AttrDefErrorCode is reported against the attribute definition id; every other error
            // goes to the generic handler.
            DbConversions.HandleOracleError(oState.Error, AttrDefErrorCode, oState.ReportName);
            DbConversions.HandleDatabaseException(oState.Error);
        }
        finally
        {
            ReleaseConnection(oConnection);
        }
    }


    /// <summary>
    /// Ermittelt die Attributdefinitionen zu einem bestimmten Beziehungstyp (null für alle gefundenen Beziehungstypen)
    /// </summary>
    /// <param name="id">Die Id des Beziehungstyps, für den die Attributdefinitionen abgefragt werden sollen</param>
    /// <param name="aAttrDefs">[out] Ein Array der Attributdefinitionen zum angegebenen Beziehungstyp</param>
    /// <exception cref="IceNetRuntimeException">Laufzeitfehler</exception>
    /// <exception cref="DatabaseImplException">HelpLink enthält SYS-Fehlernummer, falls ein anwendungsseitiger Fehler ausgelöst wurde</exception>
    public void RelTypeGetAttrDefs(string id, out Core.Database.Implementation.RelAttrDefRecord[] aAttrDefs)
    {
        // This is a read: there is no transaction check and no state object for error mapping.
        LogCallerIfDebugEnabled();
        // The false flag makes id optional, so null or empty is accepted here.
        ArgumentValidator.CheckString("id", id, false);
        //
        var sRelTypeIdAsInt = string.IsNullOrEmpty(id) ? -1 : DbConversions.ParseIdOrThrow(id, ArgumentValidator.CreateRelTypeIdError);
        //
        var lstResults = new global::System.Collections.Generic.List<Core.Database.Implementation.RelAttrDefRecord>();
        var oConnection = GetConnection();
        try
        {
            // One cursor call returns each attribute definition joined with the data of its
            // attribute type.
            var oCommand = CreateProcedureCommand(oConnection, "spdm_procs.up_spdm_reltype_atrdf_getlist");
            AddInputParameter2(oCommand, "p_id", IdParam, sRelTypeIdAsInt);
            AddOutputParameter2(oCommand, "io_cursor", CursorParam);
            //
            OpenConnection(oConnection);
            //
            using (var dr = oCommand.ExecuteReader())
            {
                // Columns are read by position: 0 to 8 belong to the attribute definition and 9 to
                // 15 to its attribute type, so the procedure's column order must stay as it is.
                while (dr.Read())
                {
                    var oRes = default(Core.Database.Implementation.RelAttrDefRecord);
                    oRes.RelTypeId = dr.GetInt32(0).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                    oRes.AttrTypeId = dr.GetInt32(1).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                    oRes.Id = dr.GetInt32(2).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                    oRes.Name = dr.GetString(3);
                    oRes.DisplayName = dr.GetString(4);
                    // Nullable text columns (5, 11, 13 and 14) are mapped to empty strings rather
                    // than DBNull.
                    oRes.Description = dr.IsDBNull(5) ? "" : dr.GetString(5);
                    // Storage type and value type text are trimmed before parsing, the reverse of
                    // the format used when the definition was written.
                    oRes.StorageType = DbConversions.ParseAttrStorageType(dr.GetString(6).TrimEnd());
                    // A non-zero indexed flag means true, matching the 1 or 0 written by create
                    // and update.
                    oRes.IsIndexed = dr.GetInt32(7) != 0;
                    oRes.Position = dr.GetInt32(8);
                    // The attribute type's Id is taken from column 1 and not read from a separate
                    // column.
                    oRes.AttrType.Id = oRes.AttrTypeId;
                    oRes.AttrType.Name = dr.GetString(9);
                    oRes.AttrType.DisplayName = dr.GetString(10);
                    oRes.AttrType.Description = dr.IsDBNull(11) ? "" : dr.GetString(11);
                    oRes.AttrType.ValueType = DbConversions.ParseAttrValueType(dr.GetString(12).TrimEnd());
                    oRes.AttrType.Uom = dr.IsDBNull(13) ? "" : dr.GetString(13);
                    oRes.AttrType.RangeSpec = dr.IsDBNull(14) ? "" : dr.GetString(14);
                    oRes.AttrType.PackageId = dr.GetInt32(15).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                    lstResults.Add(oRes);
                }
            }
        }
        catch (Core.Runtime.IceNetRuntimeException)
        {
            throw;
        }
        catch (Core.Database.Implementation.DatabaseImplException)
        {
            throw;
        }
        catch (global::System.Exception eUnexpected)
        {
            // Unknown exceptions go through the same generic conversion as the other methods.
            DbConversions.HandleDatabaseException(eUnexpected);
        }
        finally
        {
            ReleaseConnection(oConnection);
        }
        // The array is built after the finally block, so the connection has already been released
        // when the result is assigned.
        aAttrDefs = lstResults.ToArray();
    }
    #endregion

}

#pragma warning restore 1591
