/*
 * Stores and queries annotations and their attribute values in SQL Server, as part of the
 * SqlDatabase class. The operations remove typed attribute values through stored procedures, read,
 * write and delete one binary blob per annotation in a bulk table and a table-content table, list
 * annotations by type, target and package with SQL assembled at run time, and load every
 * annotation attribute value in one batch. Each operation runs in the same order:
 * CheckDbConnection, argument validation, CheckTransaction for writes only, id conversion, then
 * getting a connection, building the command, BeginTransction and executing.
 * IceNetRuntimeException and DatabaseImplException are rethrown unchanged, other exceptions go to
 * CDatabaseUtils.HandleException, and ReleaseConnection runs in finally.
 */
namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Microsoft.Data.SqlClient;
    using RaltaDor.IceNet.Core.Database.Implementation;
    using RaltaDor.IceNet.Core.Database.Query;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Runtime;

    public partial class SqlDatabase : IDatabase, ICommandFactory
    {
        #region construction

        /// <summary>
        /// Stores the connection string and derives the instance Id from it; the Id and
        /// ConnectionString properties return these two fields.
        /// </summary>
        public SqlDatabase(string connectionString)
        {
            this.heapUniqueId       = VarUtils.CreateUniqueId(connectionString);
            this.heapConnectionString = connectionString;
        }

        #endregion

        #region Annotations - Methods

        public void AnnotationRemoveAttrValues(string id, AttrValueRecord[] aAttrValues)
        {
            this.CheckDbConnection();
            VarUtils.VarNotNullOrEmpty("id", id);
            VarUtils.VarNotNull("aAttrValues", aAttrValues);

            // The transaction check and the id conversion come before the empty-array return, so
            // an invalid id still throws when aAttrValues is empty.
            this.CheckTransaction();

            int iId        = CDatabaseUtils.ConvertAnnotationIdToInteger(id, VarUtils.GetAnnotationExceptionHandler);

            // With no records, the method returns before any connection is taken or transaction
            // begun.
            if (aAttrValues.Length == 0)
                return;

            SqlConnection conn   = GetNativeConnection();
            // attrId records the attribute definition of the command about to run, so the error
            // handler below can name the attribute that was being removed when a procedure failed.
            string        attrId = "";

            try
            {
                // The transaction begins before any command is created, so all four passes share
                // it on this connection.
                BeginTransction(conn);

                // The command and its two parameters are created once per pass and reused for
                // every matching record. Only their values change inside the loop.
                SqlCommand cmdSimple = CreateCommandWithStoredProcedure(
                    conn,
                    "up_spdm_ann_obj_removeattrval");

                // The -1 is only the initial value. Both parameters are overwritten before each
                // ExecuteNonQuery.
                SqlParameter parSimpleId        = CreateCommandParameter(
                    cmdSimple,
                    "@id",
                    heapIntConverter,
                    -1);

                SqlParameter parSimpleAttrdefId = CreateCommandParameter(
                    cmdSimple,
                    "@attrdefid",
                    heapIntConverter,
                    -1);

                // iterate over all attributes and remove simple values
                foreach (AttrValueRecord attr in aAttrValues)
                {
                    // Enum and String share the plain value procedure, and Bool and Int64 share
                    // the integer one. A value type matched by none of the four loops is silently
                    // skipped.
                    if (attr.ValueType == AttrValueType.Enum ||
                        attr.ValueType == AttrValueType.String)
                    {
                        // The attribute definition id is converted per record, inside the pass
                        // that uses it. A bad id in a later record is found only after earlier
                        // procedure calls have run.
                        int iAttrDefId = CDatabaseUtils.ConvertIceNetIdToInteger(
                            attr.AttrDefId,
                            VarUtils.GetAttrDefExceptionHandler);

                        parSimpleId.Value        = iId;
                        parSimpleAttrdefId.Value = iAttrDefId;

                        // Set before the call, so if ExecuteNonQuery throws, attrId names this
                        // record rather than the previous one.
                        attrId = attr.AttrDefId;
                        cmdSimple.ExecuteNonQuery();
                    }
                }

                // The second pass uses the integer procedure. It is created even when no record is
                // Bool or Integer.
                SqlCommand cmdInteger = CreateCommandWithStoredProcedure(
                    conn,
                    "up_spdm_ann_obj_removeattrval_int");

                SqlParameter parIntegerId        = CreateCommandParameter(
                    cmdInteger,
                    "@id",
                    heapIntConverter,
                    -1);

                SqlParameter parIntegerAttrdefId = CreateCommandParameter(
                    cmdInteger,
                    "@attrdefid",
                    heapIntConverter,
                    -1);

                // iterate over all attributes and remove integer values
                foreach (AttrValueRecord attr in aAttrValues)
                {
                    // Bool values go through the same integer procedure as Integer values.
                    if (attr.ValueType == AttrValueType.Bool ||
                        attr.ValueType == AttrValueType.Integer)
                    {
                        int iAttrDefId = CDatabaseUtils.ConvertIceNetIdToInteger(
                            attr.AttrDefId,
                            VarUtils.GetAttrDefExceptionHandler);

                        parIntegerId.Value        = iId;
                        parIntegerAttrdefId.Value = iAttrDefId;

                        attrId = attr.AttrDefId;
                        cmdInteger.ExecuteNonQuery();
                    }
                }

                // The third pass uses the real procedure, for Real records only.
                SqlCommand cmdReal = CreateCommandWithStoredProcedure(
                    conn,
                    "up_spdm_ann_obj_removeattrval_real");

                SqlParameter parRealId        = CreateCommandParameter(
                    cmdReal,
                    "@id",
                    heapIntConverter,
                    -1);

                SqlParameter parRealAttrdefId = CreateCommandParameter(
                    cmdReal,
                    "@attrdefid",
                    heapIntConverter,
                    -1);

                // iterate over all attributes and remove real values
                foreach (AttrValueRecord attr in aAttrValues)
                {
                    // Each record matches at most one pass, because the four type tests do not
                    // overlap.
                    if (attr.ValueType == AttrValueType.Real)
                    {
                        int iAttrDefId = CDatabaseUtils.ConvertIceNetIdToInteger(
                            attr.AttrDefId,
                            VarUtils.GetAttrDefExceptionHandler);

                        parRealId.Value        = iId;
                        parRealAttrdefId.Value = iAttrDefId;

                        attrId = attr.AttrDefId;
                        cmdReal.ExecuteNonQuery();
                    }
                }

                // The fourth pass uses the date procedure, for DateTime records only.
                SqlCommand cmdDate = CreateCommandWithStoredProcedure(
                    conn,
                    "up_spdm_ann_obj_removeattrval_date");

                SqlParameter parDateId        = CreateCommandParameter(
                    cmdDate,
                    "@id",
                    heapIntConverter,
                    -1);

                SqlParameter parDateAttrdefId = CreateCommandParameter(
                    cmdDate,
                    "@attrdefid",
                    heapIntConverter,
                    -1);

                // iterate over all attributes and remove date values
                foreach (AttrValueRecord attr in aAttrValues)
                {
                    if (attr.ValueType == AttrValueType.DateTime)
                    {
                        int iAttrDefId = CDatabaseUtils.ConvertIceNetIdToInteger(
                            attr.AttrDefId,
                            VarUtils.GetAttrDefExceptionHandler);

                        parDateId.Value        = iId;
                        parDateAttrdefId.Value = iAttrDefId;

                        attrId = attr.AttrDefId;
                        cmdDate.ExecuteNonQuery();
                    }
                }
            }
            catch (IceNetRuntimeException)
            {
                // Exceptions already in the library's own types pass through unchanged, so the
                // general handler below sees only others.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The two HandleErrorCode calls are each given an error code string and a factory
                // that builds an exception naming the annotation id or the last attrId.
                // HandleException is called after both.
                CDatabaseUtils.HandleErrorCode(ex, "PDTX_SCM_ANOBJ_NEX", () => VarUtils.GetAnnotationExceptionHandler(id, ex));
                CDatabaseUtils.HandleErrorCode(ex, "PDTX_SCM_ATRDF_NEX", () => VarUtils.GetAttrDefExceptionHandler(attrId, ex));
                CDatabaseUtils.HandleException(ex);
            }
            finally
            {
                // The connection is released on success and on every exception path.
                ReleaseConnection(conn);
            }
        }

        /// <summary>
        /// Reads the bulk blob stored for one annotation into aDbAttrBulk. The output stays null
        /// when the annotation has no row in t_ann_attrinst_bulk.
        /// </summary>
        public void AnnotationGetAttrBulk(string id, out byte[] aDbAttrBulk)
        {
            this.CheckDbConnection();
            VarUtils.VarNotNullOrEmpty("id", id);

            int iId     = CDatabaseUtils.ConvertAnnotationIdToInteger(id, VarUtils.GetAnnotationExceptionHandler);
            // Set before the query, so a missing row leaves a null result rather than an empty
            // array.
            aDbAttrBulk = null;

            SqlConnection conn = this.GetNativeConnection();

            try
            {
                SqlCommand command = this.CreateCommandWithText(conn);
                command.CommandText = @"SELECT c_content FROM t_ann_attrinst_bulk WHERE c_objid = @id";
                // The converted integer id is bound as a parameter. The SQL text itself is fixed.
                this.CreateCommandParameter(command, "@id", heapIntConverter, iId);

                // The read also calls BeginTransction, but it does not call CheckTransaction first
                // as the write methods do.
                this.BeginTransction(conn);

                // SequentialAccess streams the single column instead of buffering the whole row;
                // the column is read with GetBytes below.
                using (SqlDataReader r = command.ExecuteReader(CommandBehavior.SequentialAccess))
                {
                    // c_objid is matched with Read called once, so at most one row is used.
                    if (r.Read())
                    {
                        // With a null buffer, GetBytes returns the field's length. For a
                        // 5,000-byte value, iSize is 5000 and the array is sized to match.
                        long iSize  = r.GetBytes(0, 0, null, 0, 0);
                        aDbAttrBulk = new byte[iSize];

                        // The second call copies the whole field from offset 0 into the array
                        // sized above.
                        r.GetBytes(0, 0, aDbAttrBulk, 0, (int)iSize);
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
            catch (Exception ex)
            {
                CDatabaseUtils.HandleException(ex);
            }
            finally
            {
                this.ReleaseConnection(conn);
            }
        }

        /// <summary>
        /// Stores the bulk blob for one annotation, replacing any existing one. Both arguments must
        /// be non-null, and id must not be empty.
        /// </summary>
        public void AnnotationSetAttrBulk(string id, byte[] aDbAttrBulk)
        {
            this.CheckDbConnection();
            VarUtils.VarNotNullOrEmpty("id", id);
            VarUtils.VarNotNull("aDbAttrBulk", aDbAttrBulk);

            // Writes check the transaction state before touching the database; the read
            // counterpart does not.
            this.CheckTransaction();

            int iId   = CDatabaseUtils.ConvertAnnotationIdToInteger(id, VarUtils.GetAnnotationExceptionHandler);
            var conn  = this.GetNativeConnection();
            try
            {
                var command = this.CreateCommandWithText(conn);
                // One batch both inserts and updates. It updates c_content when a row for @id
                // exists and otherwise inserts a new row, so each call leaves one row per id from
                // this method.
                command.CommandText = @"IF EXISTS (SELECT * FROM t_ann_attrinst_bulk WHERE c_objid = @id) BEGIN
    UPDATE t_ann_attrinst_bulk SET c_content = @bulk WHERE c_objid = @id
END ELSE BEGIN
    INSERT INTO t_ann_attrinst_bulk (c_objid, c_content) VALUES (@id, @bulk)
END";

                this.CreateCommandParameter(command, "@id",   heapIntConverter, iId);
                // The blob goes through the image converter, while the id goes through the integer
                // converter used everywhere else.
                this.CreateCommandParameter(command, "@bulk", heapImageConverter, aDbAttrBulk);

                this.BeginTransction(conn);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDatabaseUtils.HandleException(ex);
            }
            finally
            {
                this.ReleaseConnection(conn);
            }
        }

        /// <summary>
        /// Deletes the bulk blob of one annotation. A missing row makes the DELETE affect nothing.
        /// </summary>
        public void AnnotationRemoveAttrBulk(string id)
        {
            this.CheckDbConnection();
            VarUtils.VarNotNullOrEmpty("id", id);

            this.CheckTransaction();

            int iId  = CDatabaseUtils.ConvertAnnotationIdToInteger(id, VarUtils.GetAnnotationExceptionHandler);
            var conn = this.GetNativeConnection();

            try
            {
                var command = this.CreateCommandWithText(conn);
                // Only the bulk table is touched; the table-content blob in t_ann_attrinst_table
                // stays.
                command.CommandText = @"DELETE FROM t_ann_attrinst_bulk WHERE c_objid = @id";

                this.CreateCommandParameter(command, "@id",   heapIntConverter, iId);

                this.BeginTransction(conn);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDatabaseUtils.HandleException(ex);
            }
            finally
            {
                this.ReleaseConnection(conn);
            }
        }

        /// <summary>
        /// Reads the table-content blob of one annotation the same way AnnotationGetAttrBulk reads
        /// the bulk blob, but from t_ann_attrinst_table. The output is null when no row exists.
        /// </summary>
        public void AnnotationGetAttrTable(string id, out byte[] aDbAttrTable)
        {
            this.CheckDbConnection();
            VarUtils.VarNotNullOrEmpty("id", id);

            int iId      = CDatabaseUtils.ConvertAnnotationIdToInteger(id, VarUtils.GetAnnotationExceptionHandler);
            aDbAttrTable = null;

            var conn = this.GetNativeConnection();

            try
            {
                var command = this.CreateCommandWithText(conn);
                // Query against the table-content table, keyed by the annotation's integer id.
                command.CommandText = @"SELECT c_content FROM t_ann_attrinst_table WHERE c_objid = @id";
                this.CreateCommandParameter(command, "@id", heapIntConverter, iId);

                this.BeginTransction(conn);

                using (var r = command.ExecuteReader(CommandBehavior.SequentialAccess))
                {
                    if (r.Read())
                    {
                        // The null-buffer call gives the field length, and the second call fills
                        // an array of exactly that size.
                        long iSize   = r.GetBytes(0, 0, null, 0, 0);
                        aDbAttrTable = new byte[iSize];

                        r.GetBytes(0, 0, aDbAttrTable, 0, (int)iSize);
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
            catch (Exception ex)
            {
                CDatabaseUtils.HandleException(ex);
            }
            finally
            {
                this.ReleaseConnection(conn);
            }
        }

        /// <summary>
        /// Stores the table-content blob for one annotation, updating the row if present and
        /// inserting it otherwise, as AnnotationSetAttrBulk does for the bulk table.
        /// </summary>
        public void AnnotationSetAttrTable(string id, byte[] aDbAttrTable)
        {
            this.CheckDbConnection();
            VarUtils.VarNotNullOrEmpty("id", id);
            VarUtils.VarNotNull("aDbAttrTable", aDbAttrTable);

            this.CheckTransaction();

            int iId  = CDatabaseUtils.ConvertAnnotationIdToInteger(id, VarUtils.GetAnnotationExceptionHandler);
            var conn = this.GetNativeConnection();

            try
            {
                var command = this.CreateCommandWithText(conn);
                // The parameter is named @bulk here too. Only the table name differs from the bulk
                // upsert.
                command.CommandText = @"IF EXISTS (SELECT * FROM t_ann_attrinst_table WHERE c_objid = @id) BEGIN
    UPDATE t_ann_attrinst_table SET c_content = @bulk WHERE c_objid = @id
END ELSE BEGIN
    INSERT INTO t_ann_attrinst_table (c_objid, c_content) VALUES (@id, @bulk)
END";

                this.CreateCommandParameter(command, "@id",   heapIntConverter, iId);
                // The blob is bound with the image converter, as in the bulk upsert.
                this.CreateCommandParameter(command, "@bulk", heapImageConverter, aDbAttrTable);

                this.BeginTransction(conn);
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDatabaseUtils.HandleException(ex);
            }
            finally
            {
                this.ReleaseConnection(conn);
            }
        }

        /// <summary>
        /// Lists annotations matching the optional object type, target and package filters; an
        /// empty or null string means no filter. The SQL is built from fixed fragments, and the
        /// filter values are bound as integer parameters.
        /// </summary>
        public void AnnotationGetList(string objTypeId, bool inclSubtypes, AnnotationTargetType targetType, string targetId, string packageId, out AnnotationRecord[] aAnnotations)
        {
            this.CheckDbConnection();

            // Subtype matching reads the object type cache, so a pending rebuild of it runs first;
            // only when a type filter is given, because inclSubtypes has no effect without one.
            if (!string.IsNullOrEmpty(objTypeId) && inclSubtypes)
                this.CheckRuntimeFeature(RuntimeFeature.SubTypeConsideration);

            // The output stays null unless the query completes and the list is copied out at the
            // end.
            aAnnotations      = null;
            int? objTypeIdInt  = string.IsNullOrEmpty(objTypeId)  ? null : CDatabaseUtils.ConvertIceNetIdToInteger(objTypeId, VarUtils.GetObjTypeExceptionHandler);
            // The target id's conversion error handler is chosen by targetType, so a bad id is
            // reported as the matching kind of target.
            int? targetIdInt   = string.IsNullOrEmpty(targetId)   ? null : CDatabaseUtils.ConvertIceNetIdToInteger(targetId, CDatabaseUtils.GetAnnotationTargetExceptionHandler(targetType));
            int? packageIdInt  = string.IsNullOrEmpty(packageId)  ? null : CDatabaseUtils.ConvertIceNetIdToInteger(packageId, VarUtils.GetPackageExceptionHandler);
            var conn         = this.GetNativeConnection();

            try
            {
                var builder = new System.Text.StringBuilder();
                // With a target id, the query inner-joins the one association table chosen by
                // targetType and fills in TargetType and TargetId from the arguments. Without one,
                // it left-joins all six association tables and works out the target per row.
                if (!string.IsNullOrEmpty(targetId))
                {
                    string targetTable;
                    string targetCol;
                    // Maps each target type to its association table and id column. ObjAttrDef and
                    // RelAttrDef share the column name c_attrdefid but use different tables.
                    switch (targetType)
                    {
                        case AnnotationTargetType.Package:
                            targetTable = "t_ann_package_ass";
                            targetCol   = "c_packid";
                            break;
                        case AnnotationTargetType.AttrType:
                            targetTable = "t_ann_attrtype_ass";
                            targetCol   = "c_attrtypeid";
                            break;
                        case AnnotationTargetType.ObjType:
                            targetTable = "t_ann_objtype_ass";
                            targetCol   = "c_objtypeid";
                            break;
                        case AnnotationTargetType.RelType:
                            targetTable = "t_ann_reltype_ass";
                            targetCol   = "c_reltypeid";
                            break;
                        case AnnotationTargetType.ObjAttrDef:
                            targetTable = "t_ann_attrdef_ass";
                            targetCol   = "c_attrdefid";
                            break;
                        case AnnotationTargetType.RelAttrDef:
                            targetTable = "t_ann_attrdef_r_ass";
                            targetCol   = "c_attrdefid";
                            break;
                        default:
                            // Any targetType outside the six cases throws before SQL is built. It
                            // is reached only when targetId is non-empty.
                            throw ExceptionUtils.GenerateIceNetException(null, @"CDatabaseImpl.AnnotationGetList: AnnotationTargetType mismatch.");
                    }

                    // The same five annotation columns, ordinals 0 to 4, are selected in both
                    // branches, so the reader code below works for either.
                    builder.Append(@"SELECT 		oi.c_id,
				oi.c_objtypeid,
				oi.c_packid,
				oi.c_name,
				oi.c_descr
FROM 			t_ann_objinst oi
");
                    // Joining the cache on c_subtypeid lets the later filter on otc.c_objtypeid
                    // match annotations whose type is the given type or one listed as its subtype.
                    if (!string.IsNullOrEmpty(objTypeId) && inclSubtypes)
                        builder.Append(@"INNER JOIN		t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid
");

                    // For example, ObjType with targetId "12" yields INNER JOIN t_ann_objtype_ass
                    // ass ON oi.c_id = ass.c_objid WHERE ass.c_objtypeid = @targetid, with
                    // @targetid bound to 12.
                    builder.Append(
                        @"INNER JOIN		" + targetTable + @" ass ON oi.c_id  = ass.c_objid
WHERE			ass." + targetCol + @"	= @targetid
");
                    // This branch already has a WHERE, so the type filter is always appended with
                    // AND, on otc when subtypes are included and on oi otherwise.
                    if (!string.IsNullOrEmpty(objTypeId))
                    {
                        if (inclSubtypes)
                            builder.Append(
                                @"AND			otc.c_objtypeid	= @objtypeid
");
                        else
                            builder.Append(@"AND			oi.c_objtypeid	= @objtypeid
");
                    }

                    // The package filter matches the annotation's own package column, not the
                    // association target.
                    if (!string.IsNullOrEmpty(packageId))
                    {
                        builder.Append(
                            @"AND			oi.c_packid	= @packid
");
                    }
                }
                else
                {
                    // target type undefined - list all annotations
                    builder.Append(
                        @"SELECT 		oi.c_id,
				oi.c_objtypeid,
				oi.c_packid,
				oi.c_name,
				oi.c_descr,
				pck.c_packid,
				atp.c_attrtypeid,
				otp.c_objtypeid,
				rtp.c_reltypeid,
				oad.c_attrdefid,
				rad.c_attrdefid
FROM 			t_ann_objinst oi
");
                    // The cache join goes before the LEFT OUTER JOINs, so the subtype restriction
                    // still applies when all targets are listed.
                    if (!string.IsNullOrEmpty(objTypeId) && inclSubtypes)
                        builder.Append(@"INNER JOIN		t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid
");

                    // The six LEFT OUTER JOINs supply ordinals 5 to 10, in the order Package,
                    // AttrType, ObjType, RelType, ObjAttrDef, RelAttrDef. An annotation without a
                    // link in a given table gets NULL there.
                    builder.Append(
                        @"LEFT OUTER JOIN t_ann_package_ass   pck ON oi.c_id = pck.c_objid
LEFT OUTER JOIN t_ann_attrtype_ass  atp ON oi.c_id = atp.c_objid
LEFT OUTER JOIN t_ann_objtype_ass   otp ON oi.c_id = otp.c_objid
LEFT OUTER JOIN t_ann_reltype_ass   rtp ON oi.c_id = rtp.c_objid
LEFT OUTER JOIN t_ann_attrdef_ass   oad ON oi.c_id = oad.c_objid
LEFT OUTER JOIN t_ann_attrdef_r_ass rad ON oi.c_id = rad.c_objid
");

                    // Here no WHERE exists yet, so the type filter opens it.
                    if (!string.IsNullOrEmpty(objTypeId))
                    {
                        string typePrefix = inclSubtypes ? "otc" : "oi";
                        builder.Append(@"WHERE			" + typePrefix + @".c_objtypeid	= @objtypeid
");
                    }

                    if (!string.IsNullOrEmpty(packageId))
                    {
                        // The package filter starts the WHERE clause when no type filter was added
                        // and extends it with AND otherwise. With neither filter, the query has no
                        // WHERE at all.
                        string packageSQLPrefix = string.IsNullOrEmpty(objTypeId) ? "WHERE" : "AND";
                        builder.Append(packageSQLPrefix + @"	oi.c_packid	= @packid
");
                    }
                }

                string sql = builder.ToString();
                // The finished SQL text is logged at debug level before it runs. Parameter values
                // are not included.
                heapLogger.DebugFormat("SQL: \n{0}", sql);

                var command = this.CreateCommandWithText(conn);
                command.CommandText = sql;

                // Each parameter is added under the same empty check that decided whether its
                // placeholder was written, so the nullable cast runs only when conversion produced
                // a value.
                if (!string.IsNullOrEmpty(objTypeId))
                    this.CreateCommandParameter(command, "@objtypeid", heapIntConverter, (int)objTypeIdInt);

                if (!string.IsNullOrEmpty(targetId))
                    this.CreateCommandParameter(command, "@targetid", heapIntConverter, (int)targetIdInt);

                if (!string.IsNullOrEmpty(packageId))
                    this.CreateCommandParameter(command, "@packid", heapIntConverter, (int)packageIdInt);

                var result = new List<AnnotationRecord>();
                this.BeginTransction(conn);

                using (var r = command.ExecuteReader())
                {
                    while (r.Read())
                    {
                        var rec = new AnnotationRecord();

                        // The annotation id is returned with the "a." prefix, while type and
                        // package ids are plain numbers. Invariant culture keeps the digits free
                        // of group separators, so 1234 becomes "a.1234".
                        rec.ObjId       = "a." + r.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        rec.TypeId      = r.GetInt32(1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        rec.PackageId   = r.GetInt32(2).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        rec.Name        = r.GetString(3);
                        rec.Description = r.GetString(4);

                        // With a target filter, every row carries the requested target type and
                        // the caller's original id string.
                        if (!string.IsNullOrEmpty(targetId))
                        {
                            rec.TargetType = targetType;
                            rec.TargetId   = targetId;
                        }
                        else
                        {
                            // The first non-null association column wins, checked in join order.
                            // When all six are null, TargetType and TargetId are not assigned.
                            if (!r.IsDBNull(5))
                            {
                                rec.TargetType = AnnotationTargetType.Package;
                                rec.TargetId   = r.GetInt32(5).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else if (!r.IsDBNull(6))
                            {
                                rec.TargetType = AnnotationTargetType.AttrType;
                                rec.TargetId   = r.GetInt32(6).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else if (!r.IsDBNull(7))
                            {
                                rec.TargetType = AnnotationTargetType.ObjType;
                                rec.TargetId   = r.GetInt32(7).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else if (!r.IsDBNull(8))
                            {
                                rec.TargetType = AnnotationTargetType.RelType;
                                rec.TargetId   = r.GetInt32(8).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else if (!r.IsDBNull(9))
                            {
                                rec.TargetType = AnnotationTargetType.ObjAttrDef;
                                rec.TargetId   = r.GetInt32(9).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else if (!r.IsDBNull(10))
                            {
                                rec.TargetType = AnnotationTargetType.RelAttrDef;
                                rec.TargetId   = r.GetInt32(10).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }

                        result.Add(rec);
                    }
                }

                // The collected records are copied out only after the reader has been fully read.
                aAnnotations = result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDatabaseUtils.HandleException(ex);
            }
            finally
            {
                this.ReleaseConnection(conn);
            }
        }

        /// <summary>
        /// Loads every annotation attribute value in one round trip. Scalar values of all four
        /// kinds go to aAttrValues, table-content blobs to aTableAttrValues and bulk blobs to
        /// aBulkAttrValues.
        /// </summary>
        public void AnnotationsGetAllAttrValues(out AnnotationAttrValueRecord[] aAttrValues, out AnnotationTableAttrValueRecord[] aTableAttrValues, out AnnotationBulkAttrValueRecord[] aBulkAttrValues)
        {
            this.CheckDbConnection();

            aAttrValues      = null;
            aTableAttrValues = null;
            aBulkAttrValues  = null;
            
            // Six SELECT statements in one batch produce six result sets. The reader loops below
            // must follow the same order: string, date, real, integer, table, bulk.
            string sql =
                @"select c_attrdefid, c_objid, c_value as v_string from t_ann_attrinst     " + ";" +
                @"select c_attrdefid, c_objid, c_value as v_date   from t_ann_attrinst_date" + ";" +
                @"select c_attrdefid, c_objid, c_value as v_real   from t_ann_attrinst_real" + ";" +
                @"select c_attrdefid, c_objid, c_value as v_int    from t_ann_attrinst_int " + ";" +
                @"select c_objid, c_content as v_table from t_ann_attrinst_table" + ";" +
                @"select c_objid, c_content as v_bulk  from t_ann_attrinst_bulk " + ";" +
                "";

            // No id is validated or converted, and there are no parameters, because the query
            // takes no filters.
            var conn         = this.GetNativeConnection();
            
            heapLogger.DebugFormat("SQL: \n{0}", sql);
            
            try
            {
                var  localAttrValues      = new List<AnnotationAttrValueRecord>();
                var  localTableAttrValues = new List<AnnotationTableAttrValueRecord>();
                var  localBulkAttrValues  = new List<AnnotationBulkAttrValueRecord>(); 
                
                var command = this.CreateCommandWithText(conn);
                command.CommandText = sql;
                // The batch reads run after BeginTransction, like the other reads in this class.
                this.BeginTransction(conn);

                using (var r = command.ExecuteReader())
                {
                    // The first result set gives the string values, read with GetString at ordinal
                    // 2.
                    while (r.Read())
                    {
                        var rec = new AnnotationAttrValueRecord();

                        rec.AttrDefId = r.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        rec.ObjId     = "a." + r.GetInt32(1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        rec.AttrValue = r.GetString(2);
                        
                        localAttrValues.Add(rec);
                    }

                    // NextResult moves to the next statement's rows. Skipping one call would read
                    // a later loop's columns with the wrong getters.
                    r.NextResult();
                    while (r.Read())
                    {
                        var rec = new AnnotationAttrValueRecord();

                        rec.AttrDefId = r.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        rec.ObjId     = "a." + r.GetInt32(1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        // Date values pass through DateTimeUtils.ConvertDateTimeFromDb before
                        // being stored as the attribute value.
                        rec.AttrValue = DateTimeUtils.ConvertDateTimeFromDb(r.GetDateTime(2));
                        
                        localAttrValues.Add(rec);
                    }

                    r.NextResult();
                    while (r.Read())
                    {
                        var rec = new AnnotationAttrValueRecord();

                        rec.AttrDefId = r.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        rec.ObjId     = "a." + r.GetInt32(1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        // Real values are kept as double and integer values as long in the same
                        // AttrValue slot, so consumers distinguish them by runtime type.
                        rec.AttrValue = r.GetDouble(2);
                        
                        localAttrValues.Add(rec);
                    }

                    r.NextResult();
                    while (r.Read())
                    {
                        var rec = new AnnotationAttrValueRecord();

                        rec.AttrDefId = r.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        rec.ObjId     = "a." + r.GetInt32(1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        // The integer result set is read with GetInt64, so the c_value column is
                        // read as a 64-bit integer.
                        rec.AttrValue = r.GetInt64(2);
                        
                        localAttrValues.Add(rec);
                    }

                    r.NextResult();
                    // The blob result sets have no attribute definition column, so the object id
                    // is at ordinal 0 and the content at ordinal 1.
                    while (r.Read())
                    {
                        var rec = new AnnotationTableAttrValueRecord();

                        rec.ObjId       = "a." + r.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        // The reader runs without SequentialAccess here, so GetValue returns the
                        // whole content at once, cast directly to a byte array.
                        rec.ByteContent = (byte[])r.GetValue(1);
                        localTableAttrValues.Add(rec);
                    }

                    r.NextResult();
                    while (r.Read())
                    {
                        var rec = new AnnotationBulkAttrValueRecord();

                        rec.ObjId       = "a." + r.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        rec.ByteContent = (byte[])r.GetValue(1);
                        localBulkAttrValues.Add(rec);
                    }
                    // All three outputs are assigned together after the last result set has been
                    // read. If reading fails partway, all three remain null.
                    aAttrValues      = localAttrValues.ToArray();
                    aTableAttrValues = localTableAttrValues.ToArray();
                    aBulkAttrValues  = localBulkAttrValues.ToArray();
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
            catch (Exception ex)
            {
                CDatabaseUtils.HandleException(ex);
            }
            finally
            {
                this.ReleaseConnection(conn);
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// Returns the identifier that the constructor derived from the connection string.
        /// </summary>
        public string Id
        {
            get
            {
                return this.heapUniqueId;
            }
        }

        /// <summary>
        /// Returns heapServiceName, which is not set anywhere in this part of the class.
        /// </summary>
        public string Service
        {
            get
            {
                return heapServiceName;
            }
        }

        /// <summary>
        /// Returns the connection string exactly as passed to the constructor.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return this.heapConnectionString;
            }
        }

        /// <summary>
        /// Always SqlServer for this implementation, independent of the connection string.
        /// </summary>
        public DatabaseFamily DatabaseFamily
        {
            get
            {
                return DatabaseFamily.SqlServer;
            }
        }

        #endregion
    }
}
