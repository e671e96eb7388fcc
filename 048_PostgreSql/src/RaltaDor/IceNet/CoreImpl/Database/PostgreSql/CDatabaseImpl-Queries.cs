using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Npgsql;
using NpgsqlTypes;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

/// <summary>
/// CDatabaseImpl-Queries.cs
/// </summary>
public partial class CDatabase : IDatabase, ICommandFactory
{
    #region public method

    /// <summary>
    /// Gets the relationship records of objects in the repository.
    /// </summary>
    /// <param name="id">The id of object.</param>
    /// <param name="relTypeId">The id of object relationship type to query.</param>
    /// <param name="direction">The direction of query.</param>
    /// <param name="aArcs">The relarc issued collection is written in the array.</param>
    /// <returns>Not used.</returns>
    public void ObjectGetRels_Xpm(string id, string relTypeId, RelDirection direction,
        out RelArcRecord[] aArcs)
    {
        TraceFncApi();
        #region checking begin

        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("relTypeId", relTypeId, true);

        #endregion
        #region body

        var objId = ktayok.fubqht(id, qwqhki.cwibgb);

        // Initialize the result
        var records = new List<RelArcRecord>();
        // Establish a connection to the database
        var connection = CreateConnectionInternally();
        try
        {
            // Get the issued rel+issuer data from the database
            var commandText =
                "SELECT\t\t\t ri.c_localid,\n" +
                "\t\t\t\t ri.c_descr,\n" +
                "\t\t\t\t oi.c_id,\n" +
                "\t\t\t\t rc.c_name,\n" +
                "\t\t\t\t ri.c_crtd_on,\n" +
                "\t\t\t\t rm.c_name,\n" +
                "\t\t\t\t ri.c_mdfd_on,\n" +
                "\t\t\t\t oi.c_objtypeid,\n" +
                "\t\t\t\t oi.c_name,\n" +
                "\t\t\t\t oi.c_descr,\n" +
                "\t\t\t\t oi.c_folderid,\n" +
                "\t\t\t\t oc.c_name,\n" +
                "\t\t\t\t oi.c_crtd_on,\n" +
                "\t\t\t\t om.c_name,\n" +
                "\t\t\t\t oi.c_mdfd_on,\n" +
                "\t\t\t\t ol.c_name,\n" +
                "\t\t\t\t lk.c_timestamp\n" +
                $"FROM\t\t\t t_xr_{SqlName(relTypeId)} ri\n" +
                $"INNER JOIN\t\t t_objinst oi ON ri.c_obj{((direction == RelDirection.Forward) ? "to" : "from")}id = oi.c_id\n" +
                "INNER JOIN      t_partyinfo   rc ON ri.c_crtd_by = rc.c_id\n" +
                "INNER JOIN      t_partyinfo   rm ON ri.c_mdfd_by = rm.c_id\n" +
                "INNER JOIN      t_partyinfo   oc ON oi.c_crtd_by = oc.c_id\n" +
                "INNER JOIN      t_partyinfo   om ON oi.c_mdfd_by = om.c_id\n" +
                "LEFT OUTER JOIN t_lock        lk ON oi.c_id      = lk.c_objid\n" +
                "LEFT OUTER JOIN t_partyinfo   ol ON lk.c_userid  = ol.c_id\n" +
                $"WHERE\t\t\t ri.c_obj{((direction == RelDirection.Forward) ? "from" : "to")}id = @id\n" +
                $"ORDER BY\t\t ri.c_pos{((direction == RelDirection.Forward) ? "to" : "from")}";
            logger.Debug(commandText);
            var command = CreateBlankSqlCommand(connection);
            command.CommandText = commandText;
            AddInputParam(command, "@id", IntegerParam1, objId);
            // Log sql statement and parameters
            OpenConnectionInternally(connection);
            using (var reader = command.ExecuteReader(CommandBehavior.Default))
            {
                while (reader.Read())
                {
                    RelArcRecord record = default;

                    record.RelTypeId = relTypeId;
                    // The relationship id combines the type id and the local row id, as
                    // "<relTypeId>.<c_localid>".
                    record.RelId = relTypeId + "." + reader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    record.RelDescription = reader.GetString(1);
                    record.Direction = direction;
                    record.ObjId = reader.GetInt32(2).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    record.CreatedBy = reader.GetString(3);
                    record.CreatedOn = qwqhkk.pypmtc(reader.GetDateTime(4));
                    record.ChangedBy = reader.GetString(5);
                    record.ChangedOn = qwqhkk.pypmtc(reader.GetDateTime(6));
                    record.ObjTypeId = reader.GetInt32(7).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    record.ObjName = reader.GetString(8);
                    record.ObjDescription = reader.GetString(9);
                    record.ObjFolderId = reader.GetInt32(10).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    record.ObjCreatedBy = reader.GetString(11);
                    record.ObjCreatedOn = qwqhkk.pypmtc(reader.GetDateTime(12));
                    record.ObjChangedBy = reader.GetString(13);
                    record.ObjChangedOn = qwqhkk.pypmtc(reader.GetDateTime(14));
                    // A NULL here means the object has no lock row; it maps to an empty string,
                    // and the lock time below maps to INVALIDDATETIME.
                    record.ObjLockedBy = (reader.IsDBNull(15)) ? "" : reader.GetString(15);
                    record.ObjLockedOn = (reader.IsDBNull(16)) ? qwqhkk.sjfjjl : qwqhkk.pypmtc(reader.GetDateTime(16));

                    records.Add(record);
                }
            }
        }
        // Rethrow if this was already encapsulated
        catch (IceNetRuntimeException)
        {
            throw;
        }
        // Rethrow if this was already encapsulated
        catch (DatabaseImplException)
        {
            throw;
        }
        // Encapsulate general exception
        catch (Exception ex)
        {
            // Any other exception is wrapped, so callers only ever see IceNet runtime or
            // DatabaseImpl exceptions. The finally block closes the connection on every path.
            ktayok.fubqib(ex);
        }
        finally
        {
            // Close the database connection
            ReleaseConnectionInternally(connection);
        }
        // Copy the result to the out parameters
        aArcs = records.ToArray();

        #endregion
    }

    /// <summary>
    /// Deletes all issued relationships to a specific object.
    /// </summary>
    /// <param name="id">The id of object.</param>
    /// <param name="relTypeId">The id of object relationship type to query.</param>
    /// <param name="direction">The direction of delete.</param>
    /// <returns>Not used.</returns>
    public void ObjectDeleteRels_Xpm(string id, string relTypeId, RelDirection direction)
    {
        TraceFncApi();
        #region checking begin

        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("relTypeId", relTypeId, true);
        // Deleting requires an active transaction, so the removal can be rolled back with the rest
        // of the transaction.
        NotifyDbModification();

        #endregion
        #region body

        var objId = ktayok.fubqht(id, qwqhki.cwibgb);

        // Establish a connection to the database
        var connection = CreateConnectionInternally();
        try
        {
            // Delete relations from the database
            var commandText =
                $"DELETE\n" +
                $"FROM   t_xr_{SqlName(relTypeId)}\n" +
                $"WHERE  c_obj{((direction == RelDirection.Forward) ? "from" : "to")}id = @id;";
            logger.Debug(commandText);
            var command = CreateBlankSqlCommand(connection);
            command.CommandText = commandText;
            AddInputParam(command, "@id", IntegerParam1, objId);
            // Log sql statement and parameters
            OpenConnectionInternally(connection);
            command.ExecuteNonQuery();
        }
        // Rethrow if this was already encapsulated
        catch (IceNetRuntimeException)
        {
            throw;
        }
        // Rethrow if this was already encapsulated
        catch (DatabaseImplException)
        {
            throw;
        }
        // Encapsulate general exception
        catch (Exception ex)
        {
            ktayok.fubqib(ex);
        }
        finally
        {
            // Close the database connection
            ReleaseConnectionInternally(connection);
        }

        #endregion
    }

    /// <summary>
    /// Gets a single attribute value of an object from the repository.
    /// </summary>
    /// <remarks>
    /// <para>Precondition(s):</para>
    /// <para>(1) Assert('id' is a valid object id)</para>
    /// <para>(2) Assert('attrDefId' is a valid attribute definition id)</para>
    /// <para><paramref name="pAttrValue" /> has been initialized with the type of the attribute</para>
    /// <para>(4) Assert( 'pAttrValue' holds scalar type [TYPE_BOOLEAN, ..., TYPE_TIME] )</para>
    /// </remarks>
    /// <param name="id">The id of object.</param>
    /// <param name="declTypeId">The id of the declared object type of the attribute.</param>
    /// <param name="attrDefId">The id of attribute value.</param>
    /// <param name="attrValueType">The type of the attribute.</param>
    /// <param name="attrValue">
    /// Between call and return the attribute value is read
    /// of the objects of the repository and assigned to the method parameter.
    /// </param>
    /// <param name="isAttrValueAssigned">
    /// <para>Is true if the attribute value is 'not null', otherwise
    /// the attribute value is 'null'.</para>
    /// </param>
    public void ObjectGetAttrValue_Xpm(string id, string declTypeId, string attrDefId, AttrValueType attrValueType,
        out object attrValue, out bool isAttrValueAssigned)
    {
        TraceFncApi();
        #region checking begin

        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("attrDefId", attrDefId, true);

        #endregion
        #region body

       // attrValue starts as a typed default from CreateAttrValue and stays that way when no row
       // exists or the column is NULL. In both of those cases isAttrValueAssigned stays false.
       attrValue = ktayok.DefaultValue(attrValueType);
        isAttrValueAssigned = false;

        var objId = ktayok.fubqht(id, qwqhki.cwibgb);

        // Create a reader of the attribute data
        var connection = CreateConnectionInternally();
        try
        {
            // Prepares application of database query
            var commandText =
                $"SELECT ai.c_a_{SqlName(attrDefId)}\n" +
                $"FROM t_xo_{SqlName(declTypeId)} ai\n" +
                "WHERE ai.c_id	= @id;";
            logger.Debug(commandText);
            var command = CreateBlankSqlCommand(connection);
            command.CommandText = commandText;
            AddInputParam(command, "@id", IntegerParam1, objId);
            // Log sql statement and parameters
            OpenConnectionInternally(connection);
            using (var reader = command.ExecuteReader(CommandBehavior.Default))
            {
                // Only the first row is read; a missing row for the object is not an error here.
                if (reader.Read())
                {
                    isAttrValueAssigned = !reader.IsDBNull(0);
                    if (isAttrValueAssigned)
                    {
                        // Time values are stored and read as text, like strings; booleans are
                        // stored as 64-bit integers, where any non-zero value reads as true. The
                        // mapping must match the parameter types used in ObjectSetAttrValues_Xpm.
                        if (attrValueType == AttrValueType.Enum || attrValueType == AttrValueType.String)
                        {
                            attrValue = reader.GetString(0);
                        }
                        else if (attrValueType == AttrValueType.Bool)
                        {
                            attrValue = (reader.GetInt64(0) != 0);
                        }
                        else if (attrValueType == AttrValueType.Integer)
                        {
                            attrValue = reader.GetInt64(0);
                        }
                        else if (attrValueType == AttrValueType.Real)
                        {
                            attrValue = reader.GetDouble(0);
                        }
                        else if (attrValueType == AttrValueType.DateTime)
                        {
                            attrValue = qwqhkk.pypmtc(reader.GetDateTime(0));
                        }
                        else
                        {
                            qwqhkm.gpnvzf(null, "CDatabaseImpl.ObjectGetAttrValue_Xpm: unknown attribute value type");
                        }
                    }
                }
            }
        }
        // Rethrow if this was already encapsulated
        catch (IceNetRuntimeException)
        {
            throw;
        }
        // Rethrow if this was already encapsulated
        catch (DatabaseImplException)
        {
            throw;
        }
        // Encapsulate general exception
        catch (Exception ex)
        {
            ktayok.fubqib(ex);
        }
        finally
        {
            // Close the database connection
            ReleaseConnectionInternally(connection);
        }

        #endregion
    }

    /// <summary>
    /// Gets a collection of attribute values of an object from the repository.
    /// </summary>
    /// <param name="id">The id of object.</param>
    /// <param name="pDeclType">The declared object type.</param>
    /// <param name="aAttrValues">Between call and return the attribute hosting
    /// classes are initialized with the next actual attribute hosting
    /// class of the repository</param>
    public void ObjectGetAttrValues_Xpm(string id, IObjType pDeclType,
        out AttrValueRecord[] aAttrValues)
    {
        TraceFncApi();
        #region checking begin

        qwqhki.cwiber("id", id, true);
        qwqhki.cwibeq("pDeclType", pDeclType);

        #endregion
        #region body

        var objId = ktayok.fubqht(id, qwqhki.cwibgb);

        // Initialize the result
        var records = new List<AttrValueRecord>();
        // Retrieve declared attributes of the object type without collection attrs
        var aAttrDefs = pDeclType.GetAttrDefs(false).Where(a =>
                (a.StorageType == AttrStorageType.Standard)).ToArray();
        if (aAttrDefs.Length != 0)
        {
            // Establish a connection to the database
            var connection = CreateConnectionInternally();
            try
            {
                // Get the attributes from the database
                var strBuilder = new StringBuilder();
                strBuilder.Append("    SELECT\n");
                for (var i = 0; i < aAttrDefs.Length; i++)
                {
                    // The column order follows aAttrDefs, so reader index i matches aAttrDefs[i]
                    // in the read loop below.
                    strBuilder.Append($"        ai.c_a_{SqlName(aAttrDefs[i].Id)}{((i < (aAttrDefs.Length - 1)) ? "," : "")}\n");
                }
                strBuilder.Append($"    FROM t_xo_{SqlName(pDeclType.Id)} ai\n");
                strBuilder.Append( "    WHERE ai.c_id	= @id;\n");
                var commandText = strBuilder.ToString();
                logger.Debug(commandText);
                var command = CreateBlankSqlCommand(connection);
                command.CommandText = commandText;
                AddInputParam(command, "@id", IntegerParam1, objId);
                OpenConnectionInternally(connection);
                using (var reader = command.ExecuteReader(CommandBehavior.Default))
                {
                    if (reader.Read())
                    {
                        for (var i = 0; i < aAttrDefs.Length; i++)
                        {
                            // NULL columns produce no record, so the result holds only assigned
                            // attributes and can be shorter than aAttrDefs.
                            if (reader.IsDBNull(i))
                            {
                                continue;
                            }
                            AttrValueRecord record = default;

                            record.ObjId = id;
                            record.AttrDefId = aAttrDefs[i].Id;
                            record.ValueType = aAttrDefs[i].AttrType.ValueType;
                            if (record.ValueType == AttrValueType.Enum
                                || record.ValueType == AttrValueType.String)
                            {
                                record.AttrValue = reader.GetString(i);
                            }
                            else if (record.ValueType == AttrValueType.Bool)
                            {
                                record.AttrValue = (reader.GetInt64(i) != 0);
                            }
                            else if (record.ValueType == AttrValueType.Integer)
                            {
                                record.AttrValue = reader.GetInt64(i);
                            }
                            else if (record.ValueType == AttrValueType.Real)
                            {
                                record.AttrValue = reader.GetDouble(i);
                            }
                            else if (record.ValueType == AttrValueType.DateTime)
                            {
                                record.AttrValue = qwqhkk.pypmtc(reader.GetDateTime(i));
                            }
                            else
                            {
                                qwqhkm.gpnvzf(null, "CDatabaseImpl.ObjectGetAttrValues_Xpm: unknown attribute value type");
                            }

                            records.Add(record);
                        }
                    }
                }
            }
            // Rethrow if this was already encapsulated
            catch (IceNetRuntimeException)
            {
                throw;
            }
            // Rethrow if this was already encapsulated
            catch (DatabaseImplException)
            {
                throw;
            }
            // Encapsulate general exception
            catch (Exception ex)
            {
                ktayok.fubqib(ex);
            }
            finally
            {
                // Close the database connection
                ReleaseConnectionInternally(connection);
            }
        }
        // Copy the result to the out parameters
        aAttrValues = records.ToArray();

        #endregion
    }

    /// <summary>
    /// Changes the values of the given attributes of an object.
    /// </summary>
    /// <remarks>
    /// <para>Precondition(s):</para>
    /// <para>(1) Assert('id' is a valid object id)</para>
    /// <para>(2) Assert('declTypeId' is a valid id of an object type)</para>
    /// <para>(3) Assert( Assert( array: 'AttrDefId's are not collection attribute ids)</para>
    /// <para>(4) Assert( array: the types of the attribute values corresponds to </para>
    /// <para>        the types of AttrDefId in array)</para>
    /// </remarks>
    /// <param name="id">The id of object.</param>
    /// <param name="declTypeId">The declared object type.</param>
    /// <param name="aAttrValues">The non collection attribute collection
    /// assigned to the repository.</param>
    public void ObjectSetAttrValues_Xpm(string id, string declTypeId,
        AttrValueRecord[] aAttrValues)
    {
        TraceFncApi();
        #region checking begin

        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("declTypeId", declTypeId, true);
        qwqhki.cwibeq("aAttrValues", aAttrValues);
        NotifyDbModification();

        #endregion
        #region body

        var objId = ktayok.fubqht(id, qwqhki.cwibgb);

        // Trace changing of an object
        DB_CHECK_OBJINST_EXISTS("t_objinst", objId, ExceptionHelper.ThrowModelError2800);

        // Do nothing if there is nothing
        if (aAttrValues.Length == 0)
        {
            return;
        }
        // Establish a connection to the database
        var connection = CreateConnectionInternally();
        try
        {
            // Build column names and values
            var strBuilder = new StringBuilder();
            strBuilder.Append($"INSERT INTO t_xo_{SqlName(declTypeId)}\n(\n    c_id,\n");
            for (var i = 0; i < aAttrValues.Length; i++)
            {
                strBuilder.Append($"    c_a_{SqlName(aAttrValues[i].AttrDefId)}{((i < (aAttrValues.Length - 1)) ? "," : "")}\n");
            }
            strBuilder.Append( ")\nVALUES\n(\n    @id,\n");
            for (var i = 0; i < aAttrValues.Length; i++)
            {
                // Parameter names use the same AttrDefId as the column names. The names are run
                // through SqlName here but not where the parameters are added below, so both must
                // carry the same text.
                strBuilder.Append($"    @value_{SqlName(aAttrValues[i].AttrDefId)}{((i < (aAttrValues.Length - 1)) ? "," : "")}\n");
            }
            // This upsert creates the t_xo_ row on the first write and otherwise overwrites only
            // the listed columns, leaving all other attribute columns as they are. A duplicate
            // AttrDefId in the array would repeat a column and a parameter name, and the statement
            // would fail.
            strBuilder.Append(")\nON CONFLICT (c_id) DO\nUPDATE\nSET\n");
            for (var i = 0; i < aAttrValues.Length; i++)
            {
                strBuilder.Append($"    c_a_{SqlName(aAttrValues[i].AttrDefId)} = EXCLUDED.c_a_{SqlName(aAttrValues[i].AttrDefId)}{((i < (aAttrValues.Length - 1)) ? "," : "")}\n");
            }
            strBuilder.Append( ";");
            var commandText = strBuilder.ToString();
            logger.Debug(commandText);
            var command = CreateBlankSqlCommand(connection);
            // Build command
            command.CommandText = commandText;
            AddInputParam(command, "@id", IntegerParam1, objId);
            // Add values
            foreach (var value in aAttrValues)
            {
                // The casts assume AttrValue holds the .NET type that matches ValueType; a
                // mismatch throws InvalidCastException, which is wrapped by the general catch.
                if (value.ValueType == AttrValueType.Enum || value.ValueType == AttrValueType.String)
                {
                    AddInputParam(command, $"@value_{value.AttrDefId}", Varchar256Param9, (string)value.AttrValue);
                }
                else if (value.ValueType == AttrValueType.Bool)
                {
                    // Booleans are written as 1 or 0 in a 64-bit column, to match the read side,
                    // where any non-zero value is true.
                    AddInputParam(command, $"@value_{value.AttrDefId}", BigintParam3, (long)(((bool)value.AttrValue == true) ? 1 : 0));
                }
                else if (value.ValueType == AttrValueType.Integer)
                {
                    AddInputParam(command, $"@value_{value.AttrDefId}", BigintParam3, (long)value.AttrValue);
                }
                else if (value.ValueType == AttrValueType.Real)
                {
                    AddInputParam(command, $"@value_{value.AttrDefId}", DoubleParam, (double)value.AttrValue);
                }
                else if (value.ValueType == AttrValueType.DateTime)
                {
                    AddInputParam(command, $"@value_{value.AttrDefId}", TimestampParam1, (DateTime)value.AttrValue);
                }
                else
                {
                    qwqhkm.gpnvzf(null, "CDatabaseImpl.ObjectSetAttrValues_Xpm: unknown attribute value type");
                }
            }
            OpenConnectionInternally(connection);
            command.ExecuteNonQuery();
        }
        // Rethrow if this was already encapsulated
        catch (IceNetRuntimeException)
        {
            throw;
        }
        // Rethrow if this was already encapsulated
        catch (DatabaseImplException)
        {
            throw;
        }
        // Encapsulate general exception
        catch (Exception ex)
        {
            // The error is first matched against the missing-object key and only then wrapped as a
            // generic runtime error.
            ktayok.fubqia(ex, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(ex, id));
            ktayok.fubqib(ex);
        }
        finally
        {
            // Close the database connection
            ReleaseConnectionInternally(connection);
        }

        #endregion
    }

    /// <summary>
    /// Removes a collection of attributes values from an object.
    /// </summary>
    /// <remarks>
    /// <para>Precondition(s):</para>
    /// <para>(1) Assert('id' is a valid object id)</para>
    /// <para>(2) Assert('declTypeId' is a valid id of an object type)</para>
    /// <para>(3) Assert( Assert( array: 'aAttrValues[].AttrDefId'</para>
    /// <para>        is a valid attribute definition id of non collection data) )</para>
    /// </remarks>
    /// <param name="id">The id of object.</param>
    /// <param name="declTypeId">The declared object type.</param>
    /// <param name="aAttrValues">The collection of attribute values to remove
    /// from the repository. The attribute values are specified by
    /// its attribute definition id.</param>
    public void ObjectRemoveAttrValues_Xpm(string id, string declTypeId,
        AttrValueRecord[] aAttrValues)
    {
        TraceFncApi();
        #region checking begin

        qwqhki.cwiber("id", id, true);
        qwqhki.cwiber("declTypeId", declTypeId, true);
        qwqhki.cwibeq("aAttrValues", aAttrValues);
        NotifyDbModification();

        #endregion
        #region body

        var objId = ktayok.fubqht(id, qwqhki.cwibgb);

        // Trace changing of an object
        DB_CHECK_OBJINST_EXISTS("t_objinst", objId, ExceptionHelper.ThrowModelError2800);

        // Do nothing if there is nothing
        if (aAttrValues.Length == 0)
        {
            return;
        }
        // Establish a connection to the database
        var connection = CreateConnectionInternally();
        try
        {
            // Remove all choosen attribute values using update statement
            var strBuilder = new StringBuilder();
            strBuilder.Append($"    UPDATE t_xo_{SqlName(declTypeId)}\n    SET\n");
            for (var i = 0; i < aAttrValues.Length; i++)
            {
                // Clearing sets the columns to NULL instead of deleting the row, so the other
                // attributes are kept. When no row exists for the object, zero rows are updated
                // and no error is raised.
                strBuilder.Append($"        c_a_{SqlName(aAttrValues[i].AttrDefId)} = NULL{((i < (aAttrValues.Length - 1)) ? "," : "")}\n");
            }
            strBuilder.Append("    WHERE c_id = @id;");
            var commandText = strBuilder.ToString();
            logger.Debug(commandText);
            var command = CreateBlankSqlCommand(connection);
            // Build command
            command.CommandText = commandText;
            AddInputParam(command, "@id", IntegerParam1, objId);
            OpenConnectionInternally(connection);
            command.ExecuteNonQuery();
        }
        // Rethrow if this was already encapsulated
        catch (IceNetRuntimeException)
        {
            throw;
        }
        // Rethrow if this was already encapsulated
        catch (DatabaseImplException)
        {
            throw;
        }
        // Encapsulate general exception
        catch (Exception ex)
        {
            ktayok.fubqia(ex, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(ex, id));
            ktayok.fubqib(ex);
        }
        finally
        {
            // Close the database connection
            ReleaseConnectionInternally(connection);
        }

        #endregion
    }

    /// <summary>
    /// Creates a new issued relationship.
    /// </summary>
    /// <remarks>
    /// <para>Precondition(s):</para>
    /// <para>(1) Assert('relTypeId' is a valid relationship type)</para>
    /// <para>(2) Assert('objFromId' is a valid object id)</para>
    /// <para>(3) Assert('objToId' is a valid object id)</para>
    /// </remarks>
    /// <param name="relTypeId">The relationship type.</param>
    /// <param name="objFromId">The id of the object issuing the relationship.</param>
    /// <param name="objToId">The id of the object to which the
    /// relationship is issued.</param>
    /// <param name="description">The description.</param>
    /// <param name="posFrom">The virtual position of the relationship from object to</param>
    /// <param name="posTo">The virtual position of the relationship from object to</param>
    /// <param name="id">The id of the created relationship is written into
    /// the string buffer.</param>
    public void RelationshipCreate_Xpm(string relTypeId, string objFromId, string objToId,
        string description, int posFrom, int posTo, out string id)
    {
        TraceFncApi();
        #region checking begin

        qwqhki.cwiber("relTypeId", relTypeId, true);
        qwqhki.cwiber("objFromId", objFromId, true);
        qwqhki.cwiber("objToId", objToId, true);
        qwqhki.cwibeq("description", description);

        NotifyDbModification();

        #endregion
        #region body

        var relTypeIdNum = ktayok.fubqht(relTypeId, qwqhki.cwibfr);
        var objFromIdNum = ktayok.fubqht(objFromId, qwqhki.cwibgb);
        var objToIdNum = ktayok.fubqht(objToId, qwqhki.cwibgb);
        var userId = updateContext.UserIdInteger;

        // Trace changing of the related relation type, objects and the transaction
        DB_CHECK_OBJINST_EXISTS("t_reltype", relTypeIdNum, ExceptionHelper.ThrowModelError2500);
        DB_CHECK_OBJINST_EXISTS("t_objinst", objFromIdNum, ExceptionHelper.ThrowModelError2800);
        DB_CHECK_OBJINST_EXISTS("t_objinst", objToIdNum, ExceptionHelper.ThrowModelError2800);
        // The relationship type, both objects and the current user are stamped as changed before
        // the insert.
        DB_CHECK_OBJINST_EXISTS("t_party", userId, ExceptionHelper.ThrowDatabaseError4320);

        // Initialize id
        id = "";

        // Establish a connection to the database
        var connection = CreateConnectionInternally();
        try
        {
            // Execute a generic insert statement
            var strBuilder = new StringBuilder();
            // Here relTypeId goes into the table name as it stands, without SqlName, so its
            // characters are not checked in this method.
            strBuilder.Append($"INSERT INTO t_xr_{relTypeId} (\n" +
                              "    c_descr,\n" +
                              "    c_objfromid,\n" +
                              "    c_objtoid,\n" +
                              "    c_posfrom,\n" +
                              "    c_posto,\n" +
                              "    c_crtd_by,\n" +
                              "    c_crtd_on,\n" +
                              "    c_mdfd_by,\n" +
                              "    c_mdfd_on )\n" +
                              "VALUES (\n" +
                              "    @descr,\n" +
                              "    @objfromid,\n" +
                              "    @objtoid,\n");
            if (posFrom < 0) {
                // With a negative posFrom the position is computed in the database as one more than
                // the current highest c_posfrom among rows pointing to the same target object, or 0
                // when there are none. For example, existing positions 1, 2 and 5 give 6, so the new
                // row takes the next position. The @posfrom
                // parameter is still added but is not referenced in this case.
                strBuilder.Append($"    ( SELECT COALESCE(MAX(ri.c_posfrom) + 1, 0) FROM t_xr_{relTypeId} ri WHERE ri.c_objtoid = @objtoid ),\n");
            } else {
                strBuilder.Append(            "    @posfrom,\n");
            }
            if (posTo < 0) {
                // With a negative posTo the position is computed in the same way over rows issued
                // by the same source object, using c_posto; the @posto parameter is then unused.
                strBuilder.Append($"    ( SELECT COALESCE(MAX(ri.c_posto) + 1, 0) FROM t_xr_{relTypeId} ri WHERE ri.c_objfromid = @objfromid ),\n");
            } else {
                strBuilder.Append(            "    @posto,\n");
            }
            strBuilder.Append( "    @userid,\n" +
                               "    @timestamp,\n" +
                               "    @userid,\n" +
                               "    @timestamp )\n" +
                               "RETURNING c_localid;");
            var commandText = strBuilder.ToString();
            logger.Debug(commandText);
            var command = CreateBlankSqlCommand(connection);
            command.CommandText = commandText;
            // @reltypeid does not appear in the statement text; it is added to the command all the
            // same.
            AddInputParam(command, "@reltypeid", IntegerParam1, relTypeIdNum);
            AddInputParam(command, "@objfromid", IntegerParam1, objFromIdNum);
            AddInputParam(command, "@objtoid", IntegerParam1, objToIdNum);
            AddInputParam(command, "@descr", Varchar256Param2, description);
            AddInputParam(command, "@posfrom", IntegerParam3, posFrom);
            AddInputParam(command, "@posto", IntegerParam3, posTo);
            AddInputParam(command, "@userid", IntegerParam1, userId);
            AddInputParam(command, "@timestamp", TimestampParam2, updateContext.Timestamp);
            OpenConnectionInternally(connection);
            using (var reader = command.ExecuteReader(CommandBehavior.Default))
            {
                while (reader.Read())
                {
                    // The loop keeps the last c_localid returned; a single-row INSERT ...
                    // RETURNING yields one row. The id is built as "<relTypeId>.<localid>", for
                    // example "12.345" for relTypeId "12" and local id 345, the same form
                    // ObjectGetRels_Xpm returns.
                    id = relTypeId + "." + reader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }
        // Rethrow if this was already encapsulated
        catch (IceNetRuntimeException)
        {
            throw;
        }
        // Rethrow if this was already encapsulated
        catch (DatabaseImplException)
        {
            throw;
        }
        // Encapsulate general exception
        catch (Exception ex)
        {
            ktayok.fubqia(ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(ex, updateContext.UserName));
            // The error is checked against each missing-reference key in turn (user, relationship
            // type, source object, target object) before falling back to the generic wrapper.
            ktayok.fubqia(ex, "PDTX_SCM_RELTP_NEX", () => qwqhki.cwibfr(ex, relTypeId));
            ktayok.fubqia(ex, "PDTX_INS_OBJFR_NEX", () => qwqhki.cwibgb(ex, objFromId));
            ktayok.fubqia(ex, "PDTX_INS_OBJTO_NEX", () => qwqhki.cwibgb(ex, objToId));
            ktayok.fubqib(ex);
        }
        finally
        {
            // Close the database connection
            ReleaseConnectionInternally(connection);
        }

        #endregion
    }

    /// <summary>
    /// Deletes an existing issued relationship.
    /// </summary>
    /// <param name="id">The id of relationship.</param>
    public void RelationshipDelete_Xpm(string id)
    {
        TraceFncApi();
        #region checking begin

        qwqhki.cwiber("id", id, true);
        NotifyDbModification();

        #endregion
        #region body

        // Evaluate id
        ktayok.DeconcatenateRelationship(id, v => ExceptionHelper.ThrowModelError2900(null, v), out var idNum, out var relTypeId);

        // The existence of id has to be assured
        DB_CHECK_OBJECTINSTXR_EXISTS(relTypeId, idNum, () => ExceptionHelper.ThrowModelError2900(null, id));
        // Establish a connection to the database
        var connection = CreateConnectionInternally();
        try
        {
            // Delete the entry in the database that belongs to the id
            var commandText =
                $"DELETE\n" +
                $"FROM t_xr_{relTypeId}\n" +
                "WHERE c_localid = @localid;";
            logger.Debug(commandText);
            var command = CreateBlankSqlCommand(connection);
            command.CommandText = commandText;
            AddInputParam(command, "@localid", IntegerParam1, idNum);
            OpenConnectionInternally(connection);
            command.ExecuteNonQuery();
        }
        // Rethrow if this was already encapsulated
        catch (IceNetRuntimeException)
        {
            throw;
        }
        // Rethrow if this was already encapsulated
        catch (DatabaseImplException)
        {
            throw;
        }
        // Encapsulate general exception
        catch (Exception ex)
        {
            ktayok.fubqia(ex, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900(ex, id));
            ktayok.fubqib(ex);
        }
        finally
        {
            // Close the database connection
            ReleaseConnectionInternally(connection);
        }

        #endregion
    }

    /// <summary>
    /// Updates an existing issued relationship.
    /// </summary>
    /// <param name="id">The id of the relationship.</param>
    /// <param name="description">The new description.</param>
    public void RelationshipUpdate_Xpm(string id, string description)
    {
        TraceFncApi();
        #region checking begin

        qwqhki.cwiber("id", id, true);
        qwqhki.cwibeq("description", description);
        NotifyDbModification();

        #endregion
        #region body

        // Evaluate id
        ktayok.DeconcatenateRelationship(id, v => ExceptionHelper.ThrowModelError2900(null, v), out var idNum, out var relTypeId);

        // Trace changing of the transaction
        var userId = updateContext.UserIdInteger;
        // The user is stamped as changed before the existence check, so that stamp is written even
        // when the relationship is then not found.
        DB_CHECK_OBJINST_EXISTS("t_party", userId, ExceptionHelper.ThrowDatabaseError4320);

        // The existence of id has to be assured
        DB_CHECK_OBJECTINSTXR_EXISTS(relTypeId, idNum, () => ExceptionHelper.ThrowModelError2900(null, id));

        // Establish a connection to the database
        var connection = CreateConnectionInternally();
        try
        {
            // Update the database
            var commandText =
                $"UPDATE t_xr_{relTypeId}\n" +
                $"SET c_descr   = @descr,\n" +
                $"    c_mdfd_by = @userid,\n" +
                $"    c_mdfd_on = @timestamp\n" +
                "WHERE c_localid = @localid;";
            logger.Debug(commandText);
            var command = CreateBlankSqlCommand(connection);
            command.CommandText = commandText;
            AddInputParam(command, "@localid", IntegerParam1, idNum);
            AddInputParam(command, "@descr", Varchar256Param2, description);
            AddInputParam(command, "@userid", IntegerParam1, userId);
            AddInputParam(command, "@timestamp", TimestampParam2, updateContext.Timestamp);
            OpenConnectionInternally(connection);
            command.ExecuteNonQuery();
        }
        // Rethrow if this was already encapsulated
        catch (IceNetRuntimeException)
        {
            throw;
        }
        // Rethrow if this was already encapsulated
        catch (DatabaseImplException)
        {
            throw;
        }
        // Encapsulate general exception
        catch (Exception ex)
        {
            ktayok.fubqia(ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320(ex, updateContext.UserName));
            ktayok.fubqia(ex, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900(ex, id));
            ktayok.fubqib(ex);
        }
        finally
        {
            // Close the database connection
            ReleaseConnectionInternally(connection);
        }

        #endregion
    }

    #endregion

    #region private method

    /// <summary>
    /// Ensures that a value built into a table or column name holds only identifier characters.
    /// </summary>
    /// <param name="value">The name part.</param>
    /// <returns>The unchanged name part.</returns>
    private static string SqlName(string value)
    {
        // Only non-empty values are checked, so null or "" passes through unchanged and yields a
        // name such as "t_xr_". Any character other than a letter, a digit, '_' or '$' throws
        // ArgumentException before any SQL text is built, because table and column names cannot be
        // bound as parameters and are spliced into the statement.
        if (!string.IsNullOrEmpty(value) && !value.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '$'))
        {
            throw new ArgumentException("Invalid characters in a table or column name part.", nameof(value));
        }
        return value;
    }

    #endregion
}
