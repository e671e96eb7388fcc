/*
 * Reads and writes object relationship rows and per-type attribute rows in Oracle, building SQL
 * text whose table and column names come from relation type, object type and attribute ids. Those
 * ids are pasted into the SQL, while object ids travel as the bound :id parameter. Each public
 * method follows one sequence: trace and check arguments, parse the id to an int, create a
 * connection, build and log the SQL, add parameters, open the connection, execute, then release
 * the connection in a finally block. The two writing methods first require an active transaction,
 * and the readers turn NULL columns into defaults or leave them out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OracleClient;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        /// <summary>
        /// Guards a name fragment that will be spliced into SQL text. Every character must be a
        /// letter or digit as char.IsLetterOrDigit judges it, so non-ASCII letters pass too, or one
        /// of '_', '$' and '#'. For example "owns_2" passes, while "a b" or "x;y" throws
        /// ArgumentException naming the value.
        /// </summary>
        private static void CheckSqlIdentifier(string value)
        {
            // Null or empty input returns at once without raising.
            if (string.IsNullOrEmpty(value))
                return;

            foreach (char ch in value)
            {
                if (! char.IsLetterOrDigit(ch) && ch != '_' && ch != '$' && ch != '#')
                    throw new ArgumentException("invalid identifier: " + value);
            }
        }

        /// <summary>
        /// Lists the relationship arcs of one object for relation type relTypeId, reading table
        /// t_xr_&lt;relTypeId&gt; joined to the object at the other end of each arc, with creator,
        /// modifier and lock details. The direction picks which end column must match the id and
        /// which end is described. For Forward, rows with c_objfromid = id are read, the object in
        /// c_objtoid is returned, and rows are sorted by c_posto. Backward swaps from and to.
        /// </summary>
        public void ObjectGetRels_Xpm(
            string                      id,
            string                      relTypeId,
            RelDirection                direction,
            out RelArcRecord[]          aArcs)
        {
            TraceCaller();
            // Both ids are required. The id is parsed to an int for binding, while relTypeId is
            // only ever used as text inside the SQL.
            ArgumentChecker.Require(nameof(id), id, true);
            ArgumentChecker.Require(nameof(relTypeId), relTypeId, true);

            // The parsed int is what gets bound to :id. The list collects one record per row and
            // becomes the out array only after the connection is released.
            int   iObjId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.IdPattern);
            List<RelArcRecord> tplArcs = new List<RelArcRecord>();
            OracleConnection   con     = CreateConnection();

            try
            {
                string       cmdText;
                OracleCommand cmd;
                OracleDataReader reader;

                // relTypeId becomes part of a table name, so it is checked before any SQL is
                // built. Because this runs inside the try, a rejection reaches the general catch
                // below like a database error.
                CheckSqlIdentifier(relTypeId);

                // For example, relTypeId "owns" with Forward gives FROM t_xr_owns, joins oi on
                // ri.c_objtoid, filters on ri.c_objfromid = :id and orders by ri.c_posto. The four
                // t_partyinfo inner joins resolve creator and modifier names for both the arc and
                // the object. The lock and its owner are outer-joined because an object need not
                // be locked.
                cmdText =
@"SELECT			 ri.c_localid,
				 ri.c_descr,
				 oi.c_id,
				 rc.c_name,
				 ri.c_crtd_on,
				 rm.c_name,
				 ri.c_mdfd_on,
				 oi.c_objtypeid,
				 oi.c_name,
				 oi.c_descr,
				 oi.c_folderid,
				 oc.c_name,
				 oi.c_crtd_on,
				 om.c_name,
				 oi.c_mdfd_on,
				 ol.c_name,
				 lk.c_timestamp
FROM			 t_xr_" + relTypeId + @" ri
INNER JOIN		 t_objinst oi ON ri.c_obj" + (direction == RelDirection.Forward ? "to" : "from")
                                            + @"id = oi.c_id
INNER JOIN      t_partyinfo   rc ON ri.c_crtd_by = rc.c_id
INNER JOIN      t_partyinfo   rm ON ri.c_mdfd_by = rm.c_id
INNER JOIN      t_partyinfo   oc ON oi.c_crtd_by = oc.c_id
INNER JOIN      t_partyinfo   om ON oi.c_mdfd_by = om.c_id
LEFT OUTER JOIN t_lock        lk ON oi.c_id      = lk.c_objid
LEFT OUTER JOIN t_partyinfo   ol ON lk.c_userid  = ol.c_id
WHERE			 ri.c_obj" + (direction == RelDirection.Forward ? "from" : "to")
                          + @"id = :id
ORDER BY		 ri.c_pos" + (direction == RelDirection.Forward ? "to" : "from");
                LogSql(cmdText);

                cmd             = CreateCommand(con);
                cmd.CommandText = cmdText;
                // Only the object id is bound. Relation type and direction are already fixed in
                // the text.
                AddInputParameter(cmd, ":id", IdParam, iObjId);

                // The connection is opened only after the command is fully set up. The finally
                // block releases it whether or not this point is reached.
                OpenConnectionInternal(con);

                using (reader = cmd.ExecuteReader())
                {
                    while (reader.Read() == true)
                    {
                        // Column ordinals below follow the order of the SELECT list, so changing
                        // the query means renumbering these reads.
                        RelArcRecord rec = default(RelArcRecord);

                        rec.RelTypeId       = relTypeId;
                        // RelId joins the relation type and the arc's local id with a dot, so
                        // "owns" and c_localid 7 give "owns.7". Invariant culture keeps the number
                        // free of locale formatting.
                        rec.RelId           = relTypeId + "." + reader.GetInt32(0).ToString(
                                              System.Globalization.CultureInfo.InvariantCulture);
                        // Description columns may be NULL and map to an empty string. Name and
                        // date columns from inner-joined tables are read without a NULL check.
                        rec.RelDescription  = reader.IsDBNull(1)  ? ""       : reader.GetString(1);
                        rec.Direction       = direction;
                        rec.ObjId           = reader.GetInt32(2).ToString(
                                              System.Globalization.CultureInfo.InvariantCulture);
                        rec.CreatedBy       = reader.GetString(3);
                        rec.CreatedOn       = DateConverter.NormalizeDate(reader.GetDateTime(4));
                        rec.ChangedBy       = reader.GetString(5);
                        rec.ChangedOn       = DateConverter.NormalizeDate(reader.GetDateTime(6));
                        rec.ObjTypeId       = reader.GetInt32(7).ToString(
                                              System.Globalization.CultureInfo.InvariantCulture);
                        rec.ObjName         = reader.GetString(8);
                        rec.ObjDescription  = reader.IsDBNull(9)  ? ""       : reader.GetString(9);
                        rec.ObjFolderId     = reader.GetInt32(10).ToString(
                                              System.Globalization.CultureInfo.InvariantCulture);
                        rec.ObjCreatedBy    = reader.GetString(11);
                        rec.ObjCreatedOn    = DateConverter.NormalizeDate(reader.GetDateTime(12));
                        rec.ObjChangedBy    = reader.GetString(13);
                        rec.ObjChangedOn    = DateConverter.NormalizeDate(reader.GetDateTime(14));
                        // Columns 15 and 16 come from the outer joins, so an unlocked object
                        // yields NULL here. That maps to an empty locker name and
                        // DateConverter.NullDate.
                        rec.ObjLockedBy     = reader.IsDBNull(15) ? ""       : reader.GetString(15);
                        rec.ObjLockedOn     = reader.IsDBNull(16) ? DateConverter.NullDate
                                                                  : DateConverter.NormalizeDate(
                                              reader.GetDateTime(16));

                        tplArcs.Add(rec);
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                // Exceptions of the library's own kinds pass through unchanged. Anything else,
                // such as an Oracle error, is handed to ModelDbMappings.HandleDatabaseException.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception xcp)
            {
                ModelDbMappings.HandleDatabaseException(xcp);
            }
            finally
            {
                // Runs on success and failure alike, so the connection created above is released
                // on every exit from the try.
                ReleaseConnectionInternal(con);
            }

            // Reached only when no exception escaped. With no matching rows the result is an empty
            // array.
            aArcs = tplArcs.ToArray();
        }

        /// <summary>
        /// Deletes every arc of relation type relTypeId whose source end (Forward) or target end
        /// (Backward) is the given object; the object rows themselves stay. For "owns" and Forward
        /// the statement is DELETE FROM t_xr_owns WHERE c_objfromid = :id. The end column chosen
        /// matches the WHERE clause of ObjectGetRels_Xpm for the same direction, so this removes
        /// the arcs that method lists.
        /// </summary>
        public void ObjectDeleteRels_Xpm(
            string       id,
            string       relTypeId,
            RelDirection direction)
        {
            TraceCaller();
            ArgumentChecker.Require(nameof(id),        id,        true);
            ArgumentChecker.Require(nameof(relTypeId), relTypeId, true);
            // Deleting is a write, so a transaction must already be active. The reading methods
            // here do not ask for one.
            RequireActiveTransaction();

            int        iObjId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.IdPattern);
            OracleConnection con    = CreateConnection();

            try
            {
                string       cmdText;
                OracleCommand cmd;

                // As in ObjectGetRels_Xpm, the relation type becomes a table name and is checked
                // first.
                CheckSqlIdentifier(relTypeId);

                cmdText = @"DELETE
FROM   t_xr_" + relTypeId + @"
WHERE  c_obj" + (direction == RelDirection.Forward ? "from" : "to")
                          + @"id = :id";
                LogSql(cmdText);

                cmd             = CreateCommand(con);
                cmd.CommandText = cmdText;
                AddInputParameter(cmd, ":id", IdParam, iObjId);

                OpenConnectionInternal(con);

                // The affected row count is not inspected, so an object with no arcs is not an
                // error.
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
            catch (Exception xcp)
            {
                // Same routing as the other methods: library exceptions pass through, all others
                // go to HandleDatabaseException.
                ModelDbMappings.HandleDatabaseException(xcp);
            }
            finally
            {
                ReleaseConnectionInternal(con);
            }
        }

        /// <summary>
        /// Reads one attribute value of one object from column c_a_&lt;attrDefId&gt; of the
        /// per-type table t_xo_&lt;declTypeId&gt;, through an anonymous PL/SQL block with a single
        /// output parameter. attrValueType decides both the parameter type bound for :value and how
        /// the returned object is converted. isAttrValueAssigned is false both when the column is
        /// NULL and when the object has no row; attrValue then holds a type default.
        /// </summary>
        public void ObjectGetAttrValue_Xpm(
            string               id,
            string               declTypeId,
            string               attrDefId,
            AttrValueType        attrValueType,
            out object           attrValue,
            out bool             isAttrValueAssigned)
        {
            TraceCaller();
            ArgumentChecker.Require(nameof(id),        id,        true);
            ArgumentChecker.Require(nameof(attrDefId), attrDefId, true);

            // Out parameters must be assigned on every path that returns. These defaults stay in
            // place if the general catch returns without throwing.
            attrValue           = null;
            isAttrValueAssigned = false;

            int        iObjId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.IdPattern);
            OracleConnection con    = CreateConnection();

            try
            {
                string       cmdText;
                OracleCommand cmd;

                // Both ids are spliced into the SQL as a column name and a table name, so both are
                // checked.
                CheckSqlIdentifier(attrDefId);
                CheckSqlIdentifier(declTypeId);

                // The no_data_found handler turns a missing row into a NULL output rather than an
                // error, so such an object reads as unassigned. Other errors are re-raised to the
                // client. For example, attrDefId "size" and declTypeId "part" select ai.c_a_size
                // from t_xo_part.
                cmdText =
@"DECLARE
BEGIN
    SELECT ai.c_a_" + attrDefId + @"
    INTO :value
    FROM t_xo_" + declTypeId + @" ai
    WHERE ai.c_id	= :id;
EXCEPTION
    WHEN no_data_found THEN
        :value := NULL;
    WHEN OTHERS THEN
        RAISE;
END;
";
                LogSql(cmdText);

                cmd             = CreateCommand(con);
                cmd.CommandText = cmdText;
                // The parameter type follows the value type. Bool and Integer share
                // ColumnDefinition30, Real uses ColumnDefinition31 and DateTime uses
                // DateValueType. Every other type keeps ColumnDefinition29.
                OracleParamType
                               isetValueParam = ColumnDefinition29;

                if (attrValueType == AttrValueType.Bool    || attrValueType == AttrValueType.Integer)
                {
                    isetValueParam = ColumnDefinition30;
                }
                else if (attrValueType == AttrValueType.Real)
                {
                    isetValueParam = ColumnDefinition31;
                }
                else if (attrValueType == AttrValueType.DateTime)
                {
                    isetValueParam = DateValueType;
                }
                AddInputParameter(cmd, ":id", IdParam, iObjId);
                OracleParameter value
                               = AddOutputParameter(cmd, ":value",   isetValueParam);

                OpenConnectionInternal(con);

                // After execution the output parameter holds either the column value or DBNull.
                cmd.ExecuteNonQuery();

                if (attrValueType == AttrValueType.String || attrValueType == AttrValueType.DateTime)
                {
                    attrValue            = Convert.IsDBNull(value.Value)
                                         ? "" : (string      )value.Value;
                    isAttrValueAssigned  = ! Convert.IsDBNull(value.Value);
                }
                else if (attrValueType == AttrValueType.Bool)
                {
                    // Numeric output is cast to decimal before conversion, and any nonzero stored
                    // number reads as true: 1 or 5 give true, 0 gives false. NULL gives false and
                    // marks the value unassigned.
                    attrValue            = ! Convert.IsDBNull(value.Value)
                                         && Convert.ToInt64((decimal     )value.Value) != 0L;
                    isAttrValueAssigned  = ! Convert.IsDBNull(value.Value);
                }
                else if (attrValueType == AttrValueType.Integer)
                {
                    // Integers come back as long, with 0 for NULL. Callers need
                    // isAttrValueAssigned to tell a stored zero from no value.
                    attrValue            = Convert.IsDBNull(value.Value)
                                         ? 0L : Convert.ToInt64((decimal     )value.Value);
                    isAttrValueAssigned  = ! Convert.IsDBNull(value.Value);
                }
                else if (attrValueType == AttrValueType.Real)
                {
                    // Real output is cast straight to double, with 0.0 standing in for NULL.
                    attrValue            = Convert.IsDBNull(value.Value)
                                         ? 0.0 : (double      )value.Value;
                    isAttrValueAssigned  = ! Convert.IsDBNull(value.Value);
                }
                else if (attrValueType == AttrValueType.DateTime)
                {
                    attrValue            = Convert.IsDBNull(value.Value)
                                         ? DateConverter.NullDate
                                         : DateConverter.NormalizeDate((DateTime)value.Value);
                    isAttrValueAssigned  = ! Convert.IsDBNull(value.Value);
                }
                else
                {
                    // Other value types are reported through DatabaseErrors.Report, and the outs
                    // are not changed here.
                    DatabaseErrors.Report(null, "CDatabaseImpl.ObjectGetAttrValue_Xpm: " +
                                              "unknown attribute value type");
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
            catch (Exception xcp)
            {
                ModelDbMappings.HandleDatabaseException(xcp);
            }
            finally
            {
                ReleaseConnectionInternal(con);
            }
        }

        /// <summary>
        /// Reads in one round trip every attribute of pDeclType that the AttrQuery selects for one
        /// object, from t_xo_&lt;type id&gt;. One PL/SQL block selects all chosen c_a_ columns into
        /// one output parameter per attribute, named :value_&lt;attr id&gt;. Each non-NULL result
        /// becomes an AttrValueRecord, while NULL attributes and a missing row produce no record at
        /// all.
        /// </summary>
        public void ObjectGetAttrValues_Xpm(
            string                      id,
            IObjType                    pDeclType,
            out AttrValueRecord[]       aAttrValues)
        {
            // The query wraps the declared type, and its IsSelected filter decides which attribute
            // definitions take part.
            AttrQuery   query    = new AttrQuery();

            query.DeclType = pDeclType;
            TraceCaller();
            ArgumentChecker.Require(nameof(id),        id,        true);
            ArgumentChecker.Require(nameof(pDeclType), query.DeclType);

            int                 iObjId     = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.IdPattern);
            List<AttrValueRecord>
                                tplValues  = new List<AttrValueRecord>();
            // The array order fixes the order of both the SELECT list and the INTO list, which
            // must match one to one.
            IAttrDef[]               aAttrDefs  = query.DeclType.GetAttrDefs(false).Where(
                                             query.IsSelected)
                                                 .ToArray();

            // With no selected attributes no connection is made and the result is an empty array.
            if (aAttrDefs.Length != 0)
            {
                OracleConnection    con    = CreateConnection();
                try
                {
                    System.Text.StringBuilder
                                sbCmdText  = new System.Text.StringBuilder();

                    sbCmdText.Append   (@"DECLARE
BEGIN
    SELECT
");
                    // A comma follows every item but the last. For ids "size" and "color" this
                    // writes ai.c_a_size, then ai.c_a_color.
                    for (int iAttr = 0; iAttr < aAttrDefs.Length; iAttr += 1)
                        sbCmdText.Append ("        ai.c_a_"        + aAttrDefs[iAttr].Id   + (
                                                   iAttr        <   aAttrDefs.Length - 1
                                                ? ","    : "")      + "\n");
                    sbCmdText.Append   (@"    INTO
");
                    // The INTO targets are built in the same order, giving :value_size and then
                    // :value_color, so each column lands in its own parameter.
                    for (int iAttr = 0; iAttr < aAttrDefs.Length; iAttr += 1)
                        sbCmdText.Append ("        :value_"        + aAttrDefs[iAttr].Id   + (
                                                   iAttr          < aAttrDefs.Length - 1
                                                ? ","    : "")      + "\n");
                    sbCmdText.Append   (@"    FROM t_xo_" + query.DeclType.Id + @" ai
    WHERE ai.c_id	= :id;
");
                    sbCmdText.Append   (@"EXCEPTION
    WHEN no_data_found THEN
");
                    // If the object has no row, every output is set to NULL. The read loop below
                    // skips NULLs, so the result is then empty.
                    for (int iAttr = 0; iAttr < aAttrDefs.Length; iAttr += 1)
                        sbCmdText.Append ( "        :value_"        + aAttrDefs[iAttr].Id + @" := NULL;
");
                    sbCmdText.Append   (@"    WHEN OTHERS THEN
        RAISE;
END;
");
                    string       cmdText    = sbCmdText.ToString();

                    LogSql(cmdText);

                    OracleCommand     cmd        = CreateCommand(con);

                    cmd.CommandText = cmdText;
                    AddInputParameter(cmd, ":id", IdParam, iObjId);
                    // Adds one output parameter per attribute, typed with the same mapping as
                    // ObjectGetAttrValue_Xpm. The parameter names must equal the :value_
                    // placeholders in the text.
                    foreach (IAttrDef aAttrDef in aAttrDefs)
                    {
                        OracleParamType
                                    isetValueParam = ColumnDefinition29;

                        if (aAttrDef.AttrType.ValueType == AttrValueType.Bool    ||
                            aAttrDef.AttrType.ValueType == AttrValueType.Integer)
                        {
                            isetValueParam = ColumnDefinition30;
                        }
                        else if (aAttrDef.AttrType.ValueType == AttrValueType.Real)
                        {
                            isetValueParam = ColumnDefinition31;
                        }
                        else if (aAttrDef.AttrType.ValueType == AttrValueType.DateTime)
                        {
                            isetValueParam = DateValueType;
                        }
                        AddOutputParameter(cmd, ":value_" + aAttrDef.Id,     isetValueParam);
                    }

                    OpenConnectionInternal(con);

                    cmd.ExecuteNonQuery();

                    // Outputs are read back by name, so their position in Parameters does not
                    // matter.
                    foreach (IAttrDef aAttrDef in aAttrDefs)
                    {
                        OracleParameter     paramValue
                            = cmd.Parameters[":value_" + aAttrDef.Id];

                        // Only assigned values become records, so callers cannot tell a NULL
                        // column from a missing row.
                        if (! Convert.IsDBNull(paramValue.Value))
                        {
                            AttrValueRecord     rec = default(AttrValueRecord);

                            // ObjId keeps the caller's string form of the id, not the parsed int.
                            rec.ObjId           = id;
                            rec.AttrDefId       = aAttrDef.Id;
                            rec.ValueType       = aAttrDef.AttrType.ValueType;

                            if (aAttrDef.AttrType.ValueType == AttrValueType.String ||
                                aAttrDef.AttrType.ValueType == AttrValueType.DateTime)
                            {
                                rec.AttrValue     = (string      )paramValue.Value;
                            }
                            else if (aAttrDef.AttrType.ValueType == AttrValueType.Bool)
                            {
                                // Bool uses the same nonzero test as the single-value read.
                                rec.AttrValue     = Convert.ToInt64((decimal     )paramValue.Value) !=
                                                                                                0L;
                            }
                            else if (aAttrDef.AttrType.ValueType == AttrValueType.Integer)
                            {
                                rec.AttrValue     = Convert.ToInt64((decimal     )paramValue.Value);
                            }
                            else if (aAttrDef.AttrType.ValueType == AttrValueType.Real)
                            {
                                rec.AttrValue     = (double      )paramValue.Value;
                            }
                            else if (aAttrDef.AttrType.ValueType == AttrValueType.DateTime)
                            {
                                rec.AttrValue     = DateConverter.NormalizeDate((DateTime)paramValue.Value);
                            }
                            else
                            {
                                DatabaseErrors.Report(null, "CDatabaseImpl.ObjectGetAttrValues_Xpm: " +
                                                       "unknown attribute value type");
                            }
                            tplValues.Add(rec);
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
                catch (Exception xcp)
                {
                    ModelDbMappings.HandleDatabaseException(xcp);
                }
                finally
                {
                    ReleaseConnectionInternal(con);
                }
            }
            // Outside the if, so an empty or all-NULL result still yields an empty array rather
            // than null.
            aAttrValues = tplValues.ToArray();
        }

        /// <summary>
        /// Writes a set of attribute values for one object into t_xo_&lt;declTypeId&gt; in one
        /// PL/SQL block. It updates the object's row if one exists and inserts one otherwise. The
        /// block first confirms the object exists in t_objinst and raises an application error
        /// numbered minus ObjectNotFoundCode when it does not. Only the columns named in
        /// aAttrValues are set; other columns of an existing row are not touched.
        /// </summary>
        public void ObjectSetAttrValues_Xpm(
            string                    id,
            string                    declTypeId,
            AttrValueRecord[]         aAttrValues)
        {
            // The context carries the object id so the failure handling in the catch can refer to
            // this request.
            ObjectContext       context   = new ObjectContext();

            context.ObjectId = id;
            TraceCaller();
            ArgumentChecker.Require(nameof(id),         context.ObjectId, true);
            ArgumentChecker.Require(nameof(declTypeId), declTypeId,  true);
            ArgumentChecker.Require(nameof(aAttrValues), aAttrValues);
            // Writing requires an active transaction.
            RequireActiveTransaction();

            int                 iObjId    = ModelDbMappings.ParseIntOrNotify(context.ObjectId, ArgumentChecker.IdPattern);

            // An empty array ends the call after the id has been parsed, so no connection is
            // opened and no existence check runs.
            if (aAttrValues.Length == 0)
                return;

            OracleConnection    con       = CreateConnection();
            try
            {
                // The type id and every attribute id are spliced into table and column names, so
                // each is checked before the text is built.
                CheckSqlIdentifier(declTypeId);
                foreach (AttrValueRecord aAttrValue in aAttrValues)
                    CheckSqlIdentifier(aAttrValue.AttrDefId);

                System.Text.StringBuilder
                                    sbCmdText = new System.Text.StringBuilder();

                // The block counts t_objinst rows for :id and raises if there are none. It then
                // counts t_xo_<type> rows for :id and runs UPDATE when one exists, INSERT
                // otherwise. :id appears several times in the text but is added as one parameter.
                // The leading minus in the text makes the raised error number negative.
                sbCmdText.Append   (@"DECLARE
    l_nb_entries NUMBER;
BEGIN

    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_objinst oi
    WHERE  oi.c_id = :id;

    IF l_nb_entries = 0 THEN
        raise_application_error(-" + ObjectNotFoundCode.ToString() +
                                        @", 'PDTX_INS_OBJCT_NEX');
    END IF;
" + @"
    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_xo_" + declTypeId + @" oi
    WHERE  oi.c_id = :id;
" + @"
    IF l_nb_entries > 0 THEN
        UPDATE t_xo_" + declTypeId + @"
        SET
");
                // SET lines pair each column with its parameter, such as c_a_size = :value_size,
                // comma-separated except after the last.
                for (int iAttr = 0; iAttr < aAttrValues.Length; iAttr += 1)
                    sbCmdText.Append (
@"            c_a_" + aAttrValues[iAttr].AttrDefId  + " = :value_" + aAttrValues[iAttr].AttrDefId
                    + (iAttr < aAttrValues.Length - 1   ? ","        : "") + @"
");
                sbCmdText.Append   (@"        WHERE c_id = :id;
    ELSE
        INSERT INTO t_xo_" + declTypeId + @"
        (
            c_id,
");
                // INSERT columns start with c_id, then list the attribute columns in array order.
                // The VALUES list below must keep the same order.
                for (int iAttr = 0; iAttr < aAttrValues.Length; iAttr += 1)
                    sbCmdText.Append ("            c_a_"   + aAttrValues[iAttr].AttrDefId
                                                   + (iAttr < aAttrValues.Length - 1   ? ","    : "")
                                           + "\n");
                sbCmdText.Append   (@"        )
        VALUES
        (
            :id,
");
                // VALUES starts with :id, then each :value_ parameter in the same order as the
                // column list.
                for (int iAttr = 0; iAttr < aAttrValues.Length; iAttr += 1)
                    sbCmdText.Append ("            :value_"   + aAttrValues[iAttr].AttrDefId
                                                   + (iAttr < aAttrValues.Length - 1   ? ","    : "")
                                           + "\n");
                sbCmdText.Append   (@"        );
    END IF;
END;");
                string           cmdText = sbCmdText.ToString();

                LogSql(cmdText);

                OracleCommand         cmd     = CreateCommand(con);

                cmd.CommandText    = cmdText;
                AddInputParameter(cmd, ":id", IdParam, iObjId);
                // Each value is bound with a type matching its ValueType. Bool becomes 1 or 0 as a
                // long, which the readers turn back into true or false with their nonzero test.
                foreach (AttrValueRecord aAttrValue in aAttrValues)
                {
                    if (aAttrValue.ValueType == AttrValueType.String ||
                        aAttrValue.ValueType == AttrValueType.DateTime)
                    {
                        AddInputParameter(cmd, ":value_" + aAttrValue.AttrDefId, ColumnDefinition29,
                                      (string      )aAttrValue.AttrValue);
                    }
                    else if (aAttrValue.ValueType == AttrValueType.Bool)
                    {
                        AddInputParameter(cmd, ":value_" + aAttrValue.AttrDefId, ColumnDefinition30,
                                     ((bool        )aAttrValue.AttrValue) ? 1L  : 0L);
                    }
                    else if (aAttrValue.ValueType == AttrValueType.Integer)
                    {
                        // The casts here unbox, so AttrValue must hold exactly the named type; a
                        // boxed int under Integer would fail the long cast.
                        AddInputParameter(cmd, ":value_" + aAttrValue.AttrDefId, ColumnDefinition30,
                                      (long        )aAttrValue.AttrValue);
                    }
                    else if (aAttrValue.ValueType == AttrValueType.Real)
                    {
                        AddInputParameter(cmd, ":value_" + aAttrValue.AttrDefId, ColumnDefinition31,
                                      (double      )aAttrValue.AttrValue);
                    }
                    else if (aAttrValue.ValueType == AttrValueType.DateTime)
                    {
                        AddInputParameter(cmd, ":value_" + aAttrValue.AttrDefId, DateValueType,
                                      (DateTime    )aAttrValue.AttrValue);
                    }
                    else
                    {
                        // Other value types are reported and get no parameter bound.
                        DatabaseErrors.Report(null, "CDatabaseImpl.ObjectSetAttrValues_Xpm: " +
                                               "unknown attribute value type");
                    }
                }

                OpenConnectionInternal(con);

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
            catch (Exception xcp)
            {
                // Failures are first offered to HandleOracleError together with ObjectNotFoundCode
                // and the context's OnObjectNotFound, so the block's own not-found error can be
                // recognised. The error is then also passed to HandleDatabaseException.
                FailureContext  failure = new FailureContext();

                failure.Request = context;
                failure.Error   = xcp;
                ModelDbMappings.HandleOracleError(failure.Error, ObjectNotFoundCode,
                                                  failure.OnObjectNotFound);
                ModelDbMappings.HandleDatabaseException(failure.Error);
            }
            finally
            {
                ReleaseConnectionInternal(con);
            }
        }
    }
}
