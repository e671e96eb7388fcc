/*
 * Removes attribute values from an object and creates, deletes, updates and touches relationship
 * rows in an Oracle database. Each method builds one anonymous PL/SQL block: table and column
 * names are spliced in from type ids, and values are bound as parameters. Every public method
 * follows the same order: record the request in a state object, trace, check arguments, require an
 * active transaction and parse string ids into integers. It then creates a connection, builds and
 * logs the SQL, binds parameters, opens the connection, executes, and releases the connection in a
 * finally block. The PL/SQL checks that referenced rows exist and raises application errors
 * numbered by the negated code constants of this class. The catch blocks pass those codes to
 * ModelDbMappings with a matching handler on a per-method error context, and Session2 supplies the
 * user id and timestamp written to audit columns.
 */
using System;
using System.Linq;
using System.Text;

using System.Data.OracleClient;
using System.Globalization;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace App.Data
{
    public partial class OracleDatabase
        : IDatabase,
          ICommandFactory
    {
        /// <summary>
        /// Sets the given attribute columns to NULL in the row for one object in
        /// t_xo_&lt;declTypeId&gt;, after checking that the object exists in t_objinst. If the
        /// object has no row in that type table, the block ends without changing anything and
        /// without raising an error.
        /// </summary>
        public void ObjectRemoveAttrValues_Xpm(
            string id,
            string declTypeId,
            AttrValueRecord[] aAttrValues)
        {
            // The state holds only the id; it becomes the Request of the error context if
            // execution fails.
            ObjectRemoveState state = new ObjectRemoveState();
            state.Id = id;

            TraceCaller();

            ArgumentChecker.RequireArgument(
                @"id", 
                state.Id,
                true);

            ArgumentChecker.RequireArgument(
                @"declTypeId", 
                declTypeId,
                true);

            ArgumentChecker.RequireArgument(
                @"aAttrValues", 
                aAttrValues);


            // Checked before parsing and before any connection is created, so a call outside a
            // transaction fails without touching the database.
            RequireActiveTransaction();

            // Parsing happens before any connection exists, so a malformed id goes to the
            // IdPattern handler without a round trip.
            Int32 objectId = ModelDbMappings.ParseIntOrNotify(
                state.Id, 
                new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));


            // An empty array returns after the id and transaction checks, so no SQL runs and the
            // object's existence is not verified.
            if (aAttrValues.Length == 0)
                return;

            // declTypeId and each AttrDefId are concatenated into table and column names instead
            // of being bound, because Oracle bind variables cannot stand for identifiers; these
            // checks limit those pieces to letters, digits and underscores.
            if (!IsPlainIdentifier(declTypeId))
                throw new ArgumentException("The type id contains invalid characters.", "declTypeId");

            foreach (AttrValueRecord attrValue in aAttrValues)
            {
                // Null entries are passed over by this check.
                if (attrValue != null && !IsPlainIdentifier(attrValue.AttrDefId))
                    throw new ArgumentException("An attribute definition id contains invalid characters.", "aAttrValues");
            }


            // Declared before the try so the finally block can release it; the connection is
            // opened only after the command is fully built.
            OracleConnection connection = CreateConnection();

            try
            {
                StringBuilder sb = new StringBuilder();

                // The first count raises ObjectNotFoundCode, negated by the leading minus, when no
                // t_objinst row has the id. The second count looks for the object's row in the
                // type table, and only a positive count enters the UPDATE whose SET list is
                // appended next.
                sb.Append(
    @"DECLARE
    l_nb_entries NUMBER;
BEGIN

    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_objinst oi
    WHERE  oi.c_id = :id;

    IF l_nb_entries = 0 THEN
        raise_application_error(-" + ObjectNotFoundCode + @", 'PDTX_INS_OBJCT_NEX');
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

                // Appends one assignment per entry, with a comma after all but the last. For
                // declTypeId "12" and ids "5" and "7" this yields UPDATE t_xo_12 SET c_a_5 = NULL,
                // c_a_7 = NULL WHERE c_id = :id.
                for (int index = 0; index < aAttrValues.Length; index++)
                {
                    sb.Append(
    @"            c_a_" + aAttrValues[index].AttrDefId + @" = NULL" + (index < aAttrValues.Length - 1 ? @"," : @"") + @"
");
                }

                sb.Append(
    @"        WHERE c_id = :id;
    END IF;
END;");

                String sql = sb.ToString();

                // Logged before execution, so the text is recorded even when execution later
                // fails.
                LogSql(sql);

                OracleCommand command = CreateCommand(connection);

                command.CommandText = sql;

                // The single :id parameter is bound by name and serves every :id reference in the
                // block.
                AddInputParameter(
                    command,
                    @":id",
                    IdParam,
                    objectId);

                OpenConnectionInternal(connection);

                // The whole block runs as one command; an application error raised inside it
                // surfaces here as an exception handled below.
                command.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                // Exceptions already of the runtime or database layer types are rethrown unchanged
                // and skip the generic mapping below.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception exception)
            {
                // Any other exception is paired with the request state in an error context, whose
                // methods are the handlers passed below.
                ObjectRemoveErrorContext errorContext = new ObjectRemoveErrorContext();
                errorContext.Request = state;
                errorContext.Error = exception;

                // ObjectNotFoundCode is the same constant the PL/SQL raised, linking that error to
                // OnObjectNotFound; HandleDatabaseException is called afterwards with the same
                // exception.
                ModelDbMappings.HandleOracleError(
                    errorContext.Error,
                    ObjectNotFoundCode,
                    new ModelDbMappings.ErrorAction(errorContext.OnObjectNotFound));

                ModelDbMappings.HandleDatabaseException(
                    errorContext.Error);

            }
            finally
            {
                // Runs on success and on every failure path, including exceptions thrown while the
                // SQL is being built.
                ReleaseConnectionInternal(connection);
            }

        }

        /// <summary>
        /// Inserts one row into t_xr_&lt;relTypeId&gt; linking objFromId to objToId and returns its
        /// id as "&lt;relTypeId&gt;.&lt;localId&gt;". A position of -1 asks the block to compute
        /// the next position, and any other value is stored as given.
        /// </summary>
        public void RelationshipCreate_Xpm(
            string relTypeId,
            string objFromId,
            string objToId,
            string description,
            Int32 posFrom,
            Int32 posTo,
            out string id)
        {
            // Owner and the three ids are kept so the error context can hand them to its handlers.
            RelationshipCreateState state = new RelationshipCreateState();
            state.Owner = this;
            state.RelTypeId = relTypeId;
            state.ObjFromId = objFromId;
            state.ObjToId = objToId;

            TraceCaller();

            ArgumentChecker.RequireArgument(
                @"relTypeId", 
                state.RelTypeId,
                true);

            ArgumentChecker.RequireArgument(
                @"objFromId", 
                state.ObjFromId,
                true);

            ArgumentChecker.RequireArgument(
                @"objToId", 
                state.ObjToId,
                true);

            // The cast selects the object overload, which takes no boolean flag, unlike the id
            // checks above.
            ArgumentChecker.RequireArgument(
                @"description", 
                (object) description);


            RequireActiveTransaction();

            // Each id is parsed with its own format handler before any connection is made.
            // relTypeId must parse as an integer here, while the SQL still uses the original
            // string in the table name.
            Int32 relTypeLocalId = ModelDbMappings.ParseIntOrNotify(state.RelTypeId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.RelTypeIdFormat));
            Int32 objFromLocalId = ModelDbMappings.ParseIntOrNotify(state.ObjFromId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));
            Int32 objToLocalId = ModelDbMappings.ParseIntOrNotify(state.ObjToId, new ModelDbMappings.NotFoundHandler(ArgumentChecker.IdPattern));

            // Assigned before the try because an out parameter must be set on every return path;
            // it stays empty unless execution reaches the formatting after the insert.
            id = string.Empty;

            OracleConnection connection = CreateConnection();

            try
            {
                // The checks run in this order: session user in t_party, relation type in
                // t_reltype, then source and target in t_objinst. The first missing row raises its
                // code, so only that one is reported. For an automatic position, existing
                // c_posfrom values 0, 1 and 2 for this type and target give 3, and no matching
                // rows make MAX return NULL and give 0. NEXTVAL then goes into :localid, and both
                // audit pairs receive the session user and timestamp.
                String sql =
    @"DECLARE
    l_nb_entries NUMBER;
    l_posfrom    NUMBER;
    l_posto      NUMBER;
BEGIN

    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_party py
    WHERE  py.c_id = :userid;

    IF l_nb_entries = 0 THEN
        raise_application_error(-" + ErrorCode20066 + @", 'PDTX_ADM_USRID_NEX');
    END IF;
" + @"
    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_reltype rt
    WHERE  rt.c_id = :reltypeid;
" + @"
    IF l_nb_entries = 0 THEN
        raise_application_error(-" + ErrorCode20017 + @", 'PDTX_SCM_RELTP_NEX');
    END IF;
" + @"
    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_objinst oi
    WHERE  oi.c_id = :objfromid;
" + @"
    IF l_nb_entries = 0 THEN
        raise_application_error(-" + ErrorCode20033 + @", 'PDTX_INS_OBJFR_NEX');
    END IF;
" + @"
    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_objinst oi
    WHERE  oi.c_id = :objtoid;
" + @"
    IF l_nb_entries = 0 THEN
        raise_application_error(-" + ErrorCode20034 + @", 'PDTX_INS_OBJTO_NEX');
    END IF;
" + @"
    l_posfrom := :posfrom;
    IF l_posfrom = -1 THEN
        BEGIN
            SELECT MAX(ri.c_posfrom)
            INTO   l_posfrom
            FROM   t_relinst ri
            WHERE  ri.c_reltypeid = :reltypeid
            AND    ri.c_objtoid = :objtoid;
" + @"
            IF l_posfrom IS NULL THEN
                l_posfrom := 0;
            ELSE
                l_posfrom := l_posfrom + 1;
            END IF;
" + @"
        EXCEPTION
            WHEN no_data_found THEN
                l_posfrom := 0;
" + @"
            WHEN OTHERS THEN
                RAISE;
        END;
    END IF;
    
    l_posto := :posto;
    IF l_posto = -1 THEN
        BEGIN
            SELECT MAX(ri.c_posto)
            INTO   l_posto
            FROM   t_relinst ri
            WHERE  ri.c_reltypeid = :reltypeid
            AND    ri.c_objfromid = :objfromid;
" + @"
            IF l_posto IS NULL THEN
                l_posto := 0;
            ELSE
                l_posto := l_posto + 1;
            END IF;
" + @"
        EXCEPTION
            WHEN no_data_found THEN
                l_posto := 0;
" + @"
            WHEN OTHERS THEN
                RAISE;
        END;
    END IF;
" + @"
    SELECT sq_relationship.NEXTVAL
    INTO   :localid
    FROM   dual;
" + @"
    INSERT INTO t_xr_" + state.RelTypeId + @" (
        c_localid,
        c_descr,
        c_objfromid,
        c_objtoid,
        c_posfrom,
        c_posto,
        c_crtd_by,
        c_crtd_on,
        c_mdfd_by,
        c_mdfd_on )
    VALUES (
        :localid,
        :descr,
        :objfromid,
        :objtoid,
        l_posfrom,
        l_posto,
        :userid,
        :timestamp,
        :userid,
        :timestamp );
END;
";

                LogSql(sql);

                OracleCommand command = CreateCommand(connection);

                command.CommandText = sql;

                // Named binds appear several times in the block; :reltypeid, :objfromid, :objtoid
                // and :userid are each bound once and serve every reference.
                AddInputParameter(
                    command,
                    @":reltypeid",
                    IdParam,
                    relTypeLocalId);

                AddInputParameter(
                    command,
                    @":objfromid",
                    IdParam,
                    objFromLocalId);

                AddInputParameter(
                    command,
                    @":objtoid",
                    IdParam,
                    objToLocalId);

                AddInputParameter(
                    command,
                    @":descr",
                    DescriptionParam,
                    description);

                // Positions are bound as given; the block, not this code, interprets the -1
                // sentinel.
                AddInputParameter(
                    command,
                    @":posfrom",
                    PositionParam,
                    posFrom);

                AddInputParameter(
                    command,
                    @":posto",
                    PositionParam,
                    posTo);

                // This user is checked against t_party and written to both created-by and
                // modified-by.
                AddInputParameter(
                    command,
                    @":userid",
                    IdParam,
                    Session2.UserId);

                AddInputParameter(
                    command,
                    @":timestamp",
                    DateParam,
                    Session2.Timestamp);

                // Receives the sequence value that the block selects into :localid.
                OracleParameter localIdParameter = AddOutputParameter(
                    command,
                    @":localid",
                    IdParam);

                OpenConnectionInternal(connection);

                command.ExecuteNonQuery();

                // For type "12" and local id 345 this yields "12.345"; the cast unboxes the output
                // value as Int32.
                id = String.Format(CultureInfo.InvariantCulture, @"{0}.{1}",
                    state.RelTypeId,
                    (Int32) localIdParameter.Value);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception exception)
            {
                RelationshipCreateErrorContext errorContext = new RelationshipCreateErrorContext();
                errorContext.Request = state;
                errorContext.Error = exception;

                // Four codes map to four handlers, one for each existence check in the block;
                // HandleDatabaseException is called last with the same exception.
                ModelDbMappings.HandleOracleError(
                    errorContext.Error,
                    ErrorCode20066,
                    new ModelDbMappings.ErrorAction(errorContext.OnUserNotFound));

                ModelDbMappings.HandleOracleError(
                    errorContext.Error,
                    ErrorCode20017,
                    new ModelDbMappings.ErrorAction(errorContext.OnRelTypeNotFound));

                ModelDbMappings.HandleOracleError(
                    errorContext.Error,
                    ErrorCode20033,
                    new ModelDbMappings.ErrorAction(errorContext.OnObjFromNotFound));
                
                ModelDbMappings.HandleOracleError(
                    errorContext.Error,
                    ErrorCode20034,
                    new ModelDbMappings.ErrorAction(errorContext.OnObjToNotFound));

                ModelDbMappings.HandleDatabaseException(
                    errorContext.Error);

            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

        }

        /// <summary>
        /// Deletes one relationship row by its dotted id and raises AppErrorCode from the block
        /// when no row in t_xr_&lt;relTypeId&gt; has that local id.
        /// </summary>
        public void RelationshipDelete_Xpm(
            string id)
        {
            RelationshipDeleteState state = new RelationshipDeleteState();
            state.Id = id;

            TraceCaller();

            ArgumentChecker.RequireArgument(
                @"id", 
                state.Id,
                true);

            RequireActiveTransaction();

            Int32 localId;
            String relTypeId;
            // Splits the dotted id into an integer local id and a type id string; the type id
            // becomes part of the table name in the SQL.
            ModelDbMappings.ParseDottedOrNotify(
                state.Id,
                new ModelDbMappings.NotFoundHandler(ArgumentChecker.RelationshipIdFormat),
                out localId,
                out relTypeId);

            OracleConnection connection = CreateConnection();

            try
            {
                StringBuilder sb = new StringBuilder();

                // The count runs before the delete, so a missing row raises an error instead of
                // deleting nothing silently.
                sb.Append(
    @"DECLARE
    l_nb_entries NUMBER;
BEGIN

    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_xr_" + relTypeId + @" ri
    WHERE  ri.c_localid = :localid;
" + @"
    IF l_nb_entries = 0 THEN
        raise_application_error(-" + AppErrorCode + @", 'PDTX_INS_RELTN_NEX');
    END IF;
" + @"
    DELETE
    FROM t_xr_" + relTypeId + @"
    WHERE c_localid = :localid;
END;
");

                String sql = sb.ToString();

                LogSql(sql);

                OracleCommand command = CreateCommand(connection);

                command.CommandText = sql;

                AddInputParameter(
                    command,
                    @":localid",
                    IdParam,
                    localId);

                OpenConnectionInternal(connection);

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
            catch (Exception exception)
            {
                RelationshipDeleteErrorContext errorContext = new RelationshipDeleteErrorContext();
                errorContext.Request = state;
                errorContext.Error = exception;

                // The update and touch blocks also raise AppErrorCode for a missing relationship,
                // and each maps it to OnRelationshipNotFound.
                ModelDbMappings.HandleOracleError(
                    errorContext.Error,
                    AppErrorCode,
                    new ModelDbMappings.ErrorAction(errorContext.OnRelationshipNotFound));

                ModelDbMappings.HandleDatabaseException(
                    errorContext.Error);

            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

        }

        /// <summary>
        /// Replaces a relationship's description and stamps the modifying user and time; the
        /// created-by and created-on columns are left unchanged.
        /// </summary>
        public void RelationshipUpdate_Xpm(
            string id,
            string description)
        {
            RelationshipUpdateState state = new RelationshipUpdateState();
            state.Owner = this;
            state.Id = id;

            TraceCaller();

            ArgumentChecker.RequireArgument(
                @"id", 
                state.Id,
                true);

            // Only the object-overload check is applied to the description, the same as at
            // creation.
            ArgumentChecker.RequireArgument(
                @"description", 
                (object) description);


            RequireActiveTransaction();

            Int32 localId;
            String relTypeId;
            ModelDbMappings.ParseDottedOrNotify(
                state.Id,
                new ModelDbMappings.NotFoundHandler(ArgumentChecker.RelationshipIdFormat),
                out localId,
                out relTypeId);
            
            OracleConnection connection = CreateConnection();

            try
            {
                StringBuilder sb = new StringBuilder();

                // The user check comes first, so an unknown session user is reported even when the
                // relationship is also missing. The UPDATE runs only after both checks pass.
                sb.Append(
    @"DECLARE
    l_nb_entries NUMBER;
BEGIN

    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_party py
    WHERE  py.c_id = :userid;

    IF l_nb_entries = 0 THEN
        raise_application_error(-" + ErrorCode20066 + @", 'PDTX_ADM_USRID_NEX');
    END IF;
" + @"
    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_xr_" + relTypeId + @" ri
    WHERE  ri.c_localid = :localid;
" + @"
    IF l_nb_entries = 0 THEN
        raise_application_error(-" + AppErrorCode + @", 'PDTX_INS_RELTN_NEX');
    END IF;
" + @"
    UPDATE t_xr_" + relTypeId + @"
    SET c_descr   = :descr,
        c_mdfd_by = :userid,
        c_mdfd_on = :timestamp
    WHERE c_localid = :localid;
END;
");

                String sql = sb.ToString();

                LogSql(sql);

                OracleCommand command = CreateCommand(connection);

                command.CommandText = sql;

                AddInputParameter(
                    command,
                    @":localid",
                    IdParam,
                    localId);

                AddInputParameter(
                    command,
                    @":descr",
                    DescriptionParam,
                    description);

                // The same :userid bind is checked against t_party and then written to c_mdfd_by.
                AddInputParameter(
                    command,
                    @":userid",
                    IdParam,
                    Session2.UserId);

                AddInputParameter(
                    command,
                    @":timestamp",
                    DateParam,
                    Session2.Timestamp);

                OpenConnectionInternal(connection);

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
            catch (Exception exception)
            {
                RelationshipUpdateErrorContext errorContext = new RelationshipUpdateErrorContext();
                errorContext.Request = state;
                errorContext.Error = exception;

                ModelDbMappings.HandleOracleError(
                    errorContext.Error,
                    ErrorCode20066,
                    new ModelDbMappings.ErrorAction(errorContext.OnUserNotFound));
                
                ModelDbMappings.HandleOracleError(
                    errorContext.Error,
                    AppErrorCode,
                    new ModelDbMappings.ErrorAction(errorContext.OnRelationshipNotFound));

                ModelDbMappings.HandleDatabaseException(
                    errorContext.Error);

            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

        }

        /// <summary>
        /// Stamps a relationship as modified by the session user at the session timestamp, without
        /// changing its description, endpoints or positions.
        /// </summary>
        public void RelationshipTouch_Xpm(
            string id)
        {
            RelationshipTouchState state = new RelationshipTouchState();
            state.Owner = this;
            state.Id = id;

            TraceCaller();

            ArgumentChecker.RequireArgument(
                @"id", 
                state.Id,
                true);

            RequireActiveTransaction();

            Int32 localId;
            String relTypeId;
            ModelDbMappings.ParseDottedOrNotify(
                state.Id,
                new ModelDbMappings.NotFoundHandler(ArgumentChecker.RelationshipIdFormat),
                out localId,
                out relTypeId);

            OracleConnection connection = CreateConnection();

            try
            {
                StringBuilder sb = new StringBuilder();

                // Uses the same two checks as the update block; only the SET list differs, holding
                // just the two modification columns.
                sb.Append(
    @"DECLARE
    l_nb_entries NUMBER;
BEGIN

    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_party py
    WHERE  py.c_id = :userid;

    IF l_nb_entries = 0 THEN
        raise_application_error(-" + ErrorCode20066 + @", 'PDTX_ADM_USRID_NEX');
    END IF;
" + @"
    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_xr_" + relTypeId + @" ri
    WHERE  ri.c_localid = :localid;
" + @"
    IF l_nb_entries = 0 THEN
        raise_application_error(-" + AppErrorCode + @", 'PDTX_INS_RELTN_NEX');
    END IF;
" + @"
    UPDATE t_xr_" + relTypeId + @"
    SET c_mdfd_by = :userid,
        c_mdfd_on = :timestamp
    WHERE c_localid = :localid;
END;
");

                String sql = sb.ToString();

                LogSql(sql);

                OracleCommand command = CreateCommand(connection);

                command.CommandText = sql;
                
                AddInputParameter(
                    command,
                    @":localid",
                    IdParam,
                    localId);

                AddInputParameter(
                    command,
                    @":userid",
                    IdParam,
                    Session2.UserId);

                AddInputParameter(
                    command,
                    @":timestamp",
                    DateParam,
                    Session2.Timestamp);

                OpenConnectionInternal(connection);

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
            catch (Exception exception)
            {
                RelationshipTouchErrorContext errorContext = new RelationshipTouchErrorContext();
                errorContext.Request = state;
                errorContext.Error = exception;

                ModelDbMappings.HandleOracleError(
                    errorContext.Error,
                    ErrorCode20066,
                    new ModelDbMappings.ErrorAction(errorContext.OnUserNotFound));
                
                ModelDbMappings.HandleOracleError(
                    errorContext.Error,
                    AppErrorCode,
                    new ModelDbMappings.ErrorAction(errorContext.OnRelationshipNotFound));

                ModelDbMappings.HandleDatabaseException(
                    errorContext.Error);

            }
            finally
            {
                ReleaseConnectionInternal(connection);
            }

        }

        /// <summary>
        /// Returns true when every character of the value's invariant-culture string form is a
        /// letter, a decimal digit or an underscore, with Unicode letters counted and not only
        /// ASCII. For example, "t_12" passes and "12 x" fails at the space.
        /// </summary>
        private static bool IsPlainIdentifier(object value)
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);

            if (text == null)
                return true;

            foreach (char ch in text)
            {
                // Stops at the first character outside the allowed set.
                if (!char.IsLetterOrDigit(ch) && ch != '_')
                    return false;
            }

            return true;
        }
    }
}
