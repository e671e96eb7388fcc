/*
 * Maps the relationship operations of the data model onto stored procedures in the spdm_procs
 * package. The operations are create, delete, update description, touch, set position, read
 * details and read one attribute value. Each method traces its caller, checks its arguments and
 * turns string ids into integer row ids. It then builds a stored-procedure command on a new
 * connection, adds parameters, opens the connection, executes, and releases the connection in a
 * finally block. Exceptions of type IceNetRuntimeException or DatabaseImplException pass through
 * unchanged; any other exception goes to Oracle-error-code handlers and then to generic database
 * handling. Row ids returned by the procedures go back to callers as invariant-culture strings.
 */
using System;
using System.Data.OracleClient;
using System.Globalization;

using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;

namespace App.Data
{
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        // *******************************************
        // relationships
        // *******************************************
        public void RelationshipCreate(string relTypeId, string objFromId, string objToId, string description, int posFrom, int posTo, out string id)
        {
            // The context holds the request arguments so that the failure object built in the
            // generic catch block can carry them; it is filled before the try so it exists by the
            // time that block runs.
            CreateRelationshipContext _context = new CreateRelationshipContext();
            _context.Owner = this;
            _context.RelTypeId = relTypeId;
            _context.ObjFromId = objFromId;
            _context.ObjToId = objToId;

            TraceCaller();

            // check
            ArgumentChecker.RequireArgument("relTypeId", relTypeId, true);
            ArgumentChecker.RequireArgument("objFromId", objFromId, true);
            ArgumentChecker.RequireArgument("objToId", objToId, true);
            // The cast selects the object overload, so description is checked differently from the
            // three id strings, which pass true as a third argument.
            ArgumentChecker.RequireArgument("description", (object)description);

            // Only the writing methods call this; RelationshipGetDetails and
            // RelationshipGetAttrValue skip it. It runs before parsing and before a connection is
            // created, so a missing transaction stops the call early.
            RequireActiveTransaction();

            // Each string id becomes the integer row key the procedure expects, for example "42"
            // becomes 42. The relationship type id is parsed with its own format argument, while
            // both object ids share IdPattern.
            int relTypeRowId = ModelDbMappings.ParseIntOrNotify(relTypeId, ArgumentChecker.RelTypeIdFormat);
            int objFromRowId = ModelDbMappings.ParseIntOrNotify(objFromId, ArgumentChecker.IdPattern);
            int objToRowId = ModelDbMappings.ParseIntOrNotify(objToId, ArgumentChecker.IdPattern);
            // Assigned before the try so the out parameter holds an empty string on any path that
            // leaves without reaching the read of p_id.
            id = "";

            // Created outside the try so the finally block can release it on every path; it is
            // opened only after the command and all parameters are built.
            OracleConnection _conn = CreateConnection();
            try
            {
                OracleCommand _cmd = CreateStoredProcedureCommand(_conn, "spdm_procs.up_spdm_rel_create");

                AddInputParameter(_cmd, "p_reltypeid", IdParam, relTypeRowId);
                AddInputParameter(_cmd, "p_objfromid", IdParam, objFromRowId);
                AddInputParameter(_cmd, "p_objtoid", IdParam, objToRowId);
                AddInputParameter(_cmd, "p_descr", DescriptionParam, description);
                AddInputParameter(_cmd, "p_posfrom", PositionParam, posFrom);
                AddInputParameter(_cmd, "p_posto", PositionParam, posTo);
                // User and timestamp come from the session, not from the caller.
                AddInputParameter(_cmd, "p_userid", IdParam, Session2.UserId);
                AddInputParameter(_cmd, "p_timestamp", DateParam, Session2.Timestamp);
                // The procedure fills p_id with the row id of the new relationship; it is read
                // back after execution.
                OracleParameter _prmtId = AddOutputParameter(_cmd, "p_id", IdParam);

                OpenConnectionInternal(_conn);

                _cmd.ExecuteNonQuery();

                // The output value is cast to int and formatted with invariant culture, so row
                // 1234 comes back as "1234" with no group separators, whatever the thread culture
                // is.
                id = ((int)_prmtId.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException)
            {
                // The two layer-specific exception types are rethrown as they are, so the generic
                // block below does not handle them a second time.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is wrapped in a failure object that carries the request
                // context and the exception. Each HandleOracleError call compares the exception
                // against one error code and is paired with its own callback on the failure
                // object. HandleDatabaseException runs last, after all the code-specific checks.
                CreateRelationshipFailure _failure = new CreateRelationshipFailure();
                _failure.Request = _context;
                _failure.Exception2 = ex;
                // Create checks four codes in turn; it is the only method here that checks 20017,
                // 20033 and 20034.
                ModelDbMappings.HandleOracleError(_failure.Exception2, ErrorCode20066, _failure.OnError20066);
                ModelDbMappings.HandleOracleError(_failure.Exception2, ErrorCode20017, _failure.OnError20017);
                ModelDbMappings.HandleOracleError(_failure.Exception2, ErrorCode20033, _failure.OnError20033);
                ModelDbMappings.HandleOracleError(_failure.Exception2, ErrorCode20034, _failure.OnError20034);
                ModelDbMappings.HandleDatabaseException(_failure.Exception2);
            }
            finally
            {
                // Runs on success, on rethrow and after the generic handlers, so the connection is
                // given back on every exit.
                ReleaseConnectionInternal(_conn);
            }
        }

        public void RelationshipDelete(string id)
        {
            DeleteRelationshipContext _context = new DeleteRelationshipContext();
            _context.Id2 = id;

            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);

            RequireActiveTransaction();

            // Relationship ids use RelIdFormat, unlike the object ids in RelationshipCreate.
            int rowId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.RelIdFormat);

            OracleConnection _conn = CreateConnection();
            try
            {
                OracleCommand _cmd = CreateStoredProcedureCommand(_conn, "spdm_procs.up_spdm_rel_delete");

                AddInputParameter(_cmd, "p_id", IdParam, rowId);

                OpenConnectionInternal(_conn);

                _cmd.ExecuteNonQuery();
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
                DeleteRelationshipFailure _failure = new DeleteRelationshipFailure();
                _failure.Request = _context;
                _failure.Exception2 = ex;
                // Delete maps only AppErrorCode before falling back to generic handling.
                ModelDbMappings.HandleOracleError(_failure.Exception2, AppErrorCode, _failure.OnAppError);
                ModelDbMappings.HandleDatabaseException(_failure.Exception2);
            }
            finally
            {
                ReleaseConnectionInternal(_conn);
            }
        }

        public void RelationshipUpdate(string id, string description)
        {
            UpdateRelationshipContext _context = new UpdateRelationshipContext();
            _context.Owner = this;
            _context.Id2 = id;

            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);
            ArgumentChecker.RequireArgument("description", (object)description);

            RequireActiveTransaction();

            // The description is passed as given; the procedure receives the session user and
            // timestamp as well.
            int rowId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.RelIdFormat);

            OracleConnection _conn = CreateConnection();
            try
            {
                OracleCommand _cmd = CreateStoredProcedureCommand(_conn, "spdm_procs.up_spdm_rel_update");

                AddInputParameter(_cmd, "p_id", IdParam, rowId);
                AddInputParameter(_cmd, "p_descr", DescriptionParam, description);
                AddInputParameter(_cmd, "p_userid", IdParam, Session2.UserId);
                AddInputParameter(_cmd, "p_timestamp", DateParam, Session2.Timestamp);

                OpenConnectionInternal(_conn);

                _cmd.ExecuteNonQuery();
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
                UpdateRelationshipFailure _failure = new UpdateRelationshipFailure();
                _failure.Request = _context;
                _failure.Exception2 = ex;
                // Update and touch both check ErrorCode20066 first and AppErrorCode second, in
                // that order.
                ModelDbMappings.HandleOracleError(_failure.Exception2, ErrorCode20066, _failure.OnError20066);
                ModelDbMappings.HandleOracleError(_failure.Exception2, AppErrorCode, _failure.OnAppError);
                ModelDbMappings.HandleDatabaseException(_failure.Exception2);
            }
            finally
            {
                ReleaseConnectionInternal(_conn);
            }
        }

        public void RelationshipTouch(string id)
        {
            TouchRelationshipContext _context = new TouchRelationshipContext();
            _context.Owner = this;
            _context.Id2 = id;

            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);

            RequireActiveTransaction();

            int rowId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.RelIdFormat);

            OracleConnection _conn = CreateConnection();
            try
            {
                // Only the id and the session audit values are sent, so the procedure gets no data
                // besides user and timestamp.
                OracleCommand _cmd = CreateStoredProcedureCommand(_conn, "spdm_procs.up_spdm_rel_touch");

                AddInputParameter(_cmd, "p_id", IdParam, rowId);
                AddInputParameter(_cmd, "p_userid", IdParam, Session2.UserId);
                AddInputParameter(_cmd, "p_timestamp", DateParam, Session2.Timestamp);

                OpenConnectionInternal(_conn);

                _cmd.ExecuteNonQuery();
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
                TouchRelationshipFailure _failure = new TouchRelationshipFailure();
                _failure.Request = _context;
                _failure.Exception2 = ex;
                ModelDbMappings.HandleOracleError(_failure.Exception2, ErrorCode20066, _failure.OnError20066);
                ModelDbMappings.HandleOracleError(_failure.Exception2, AppErrorCode, _failure.OnAppError);
                ModelDbMappings.HandleDatabaseException(_failure.Exception2);
            }
            finally
            {
                ReleaseConnectionInternal(_conn);
            }
        }

        public void RelationshipSetPos(string id, Direction direction, int pos)
        {
            SetRelationshipPosContext _context = new SetRelationshipPosContext();
            _context.Id2 = id;

            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);

            RequireActiveTransaction();

            int rowId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.RelIdFormat);

            OracleConnection _conn = CreateConnection();
            try
            {
                OracleCommand _cmd = CreateStoredProcedureCommand(_conn, "spdm_procs.up_spdm_rel_setpos");

                AddInputParameter(_cmd, "p_id", IdParam, rowId);
                // The direction enum is turned into its database form by FormatDirection; pos is
                // sent unchanged, with no range check here.
                AddInputParameter(_cmd, "p_direction", DirectionParam, ModelDbMappings.FormatDirection(direction));
                AddInputParameter(_cmd, "p_pos", PositionParam, pos);

                OpenConnectionInternal(_conn);

                _cmd.ExecuteNonQuery();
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
                SetRelationshipPosFailure _failure = new SetRelationshipPosFailure();
                _failure.Request = _context;
                _failure.Exception2 = ex;
                // Set position maps only AppErrorCode, like delete.
                ModelDbMappings.HandleOracleError(_failure.Exception2, AppErrorCode, _failure.OnAppError);
                ModelDbMappings.HandleDatabaseException(_failure.Exception2);
            }
            finally
            {
                ReleaseConnectionInternal(_conn);
            }
        }

        public void RelationshipGetDetails(string id, out bool isFound, out RelRecord sRelationship)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);

            // Defaults are set first so callers always receive a non-null record and isFound
            // false, even on early return.
            isFound = false;
            sRelationship = new RelRecord();

            int relRowId;
            // An id that does not parse as an integer counts as not found and returns without
            // touching the database. The writing methods use ParseIntOrNotify instead.
            if (!ModelDbMappings.TryParseInt(id, out relRowId))
                return;

            OracleConnection _conn = CreateConnection();
            try
            {
                OracleCommand _cmd = CreateStoredProcedureCommand(_conn, "spdm_procs.up_spdm_rel_getdetail");

                // p_id is an input parameter, but its Value is read back after execution to fill
                // RelId.
                OracleParameter _prmtId = AddInputParameter(_cmd, "p_id", IdParam, relRowId);
                OracleParameter _prmtRelTypeId = AddOutputParameter(_cmd, "p_reltypeid", IdParam);
                OracleParameter _prmtObjFromId = AddOutputParameter(_cmd, "p_objfromid", IdParam);
                OracleParameter _prmtObjToId = AddOutputParameter(_cmd, "p_objtoid", IdParam);
                OracleParameter _prmtDescription = AddOutputParameter(_cmd, "p_descr", DescriptionParam);
                OracleParameter _prmtCreatedBy = AddOutputParameter(_cmd, "p_crtd_by", NameParam2);
                OracleParameter _prmtCreatedOn = AddOutputParameter(_cmd, "p_crtd_on", DateParam);
                OracleParameter _prmtChangedBy = AddOutputParameter(_cmd, "p_mdfd_by", NameParam2);
                OracleParameter _prmtChangedOn = AddOutputParameter(_cmd, "p_mdfd_on", DateParam);

                OpenConnectionInternal(_conn);

                _cmd.ExecuteNonQuery();

                // A null relationship type output means no row matched; the other outputs are read
                // only when it is present.
                isFound = !Convert.IsDBNull(_prmtRelTypeId.Value);
                if (isFound)
                {
                    sRelationship.RelId = ((int)_prmtId.Value).ToString(CultureInfo.InvariantCulture);
                    sRelationship.RelTypeId = ((int)_prmtRelTypeId.Value).ToString(CultureInfo.InvariantCulture);
                    // Description is the only text output mapped from null to an empty string;
                    // CreatedBy and ChangedBy are cast directly.
                    sRelationship.Description = Convert.IsDBNull(_prmtDescription.Value) ? "" : (string)_prmtDescription.Value;
                    sRelationship.ObjIdFrom = ((int)_prmtObjFromId.Value).ToString(CultureInfo.InvariantCulture);
                    sRelationship.ObjIdTo = ((int)_prmtObjToId.Value).ToString(CultureInfo.InvariantCulture);
                    sRelationship.CreatedBy = (string)_prmtCreatedBy.Value;
                    // Both audit dates are passed through NormalizeDate before they are stored in
                    // the record.
                    sRelationship.CreatedOn = DateConverter.NormalizeDate((DateTime)_prmtCreatedOn.Value);
                    sRelationship.ChangedBy = (string)_prmtChangedBy.Value;
                    sRelationship.ChangedOn = DateConverter.NormalizeDate((DateTime)_prmtChangedOn.Value);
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
                // Reads have no failure object or code-specific mapping; every other exception
                // goes straight to generic handling.
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(_conn);
            }
        }

        public void RelationshipGetAttrValue(string id, string attrDefId, AttrValueType attrValueType, out object attrValue, out bool isAttrValueAssigned)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);
            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);

            attrValue = null;
            isAttrValueAssigned = false;

            // Unlike RelationshipGetDetails, a malformed id here goes through ParseIntOrNotify
            // rather than returning not found.
            int relRowId = ModelDbMappings.ParseIntOrNotify(id, ArgumentChecker.RelIdFormat);
            int attrRowId = ModelDbMappings.ParseIntOrNotify(attrDefId, ArgumentChecker.AttrDefIdFormat);

            OracleConnection _conn = CreateConnection();
            try
            {
                OracleCommand _cmd = CreateStoredProcedureCommand(_conn, "spdm_procs.up_spdm_rel_getattrval");

                AddInputParameter(_cmd, "p_id", IdParam, relRowId);
                AddInputParameter(_cmd, "p_attrdefid", IdParam, attrRowId);
                // The value type tells the procedure which typed output to fill; all four outputs
                // are declared whatever type is asked for.
                AddInputParameter(_cmd, "p_valuetype", ValueTypeParam, ModelDbMappings.FormatAttrValueType(attrValueType));
                OracleParameter _prmtValueString = AddOutputParameter(_cmd, "p_value_string", ColumnDefinition29);
                OracleParameter _prmtValueInteger = AddOutputParameter(_cmd, "p_value_integer", ColumnDefinition30);
                OracleParameter _prmtValueReal = AddOutputParameter(_cmd, "p_value_real", ColumnDefinition31);
                OracleParameter _prmtValueDate = AddOutputParameter(_cmd, "p_value_date", DateValueType);

                OpenConnectionInternal(_conn);

                _cmd.ExecuteNonQuery();

                if (attrValueType == AttrValueType.String || attrValueType == AttrValueType.String)
                {
                    // A missing string comes back as an empty string with isAttrValueAssigned
                    // false, so callers can tell an unset value from one stored as empty.
                    attrValue = Convert.IsDBNull(_prmtValueString.Value) ? "" : (string)_prmtValueString.Value;

                    isAttrValueAssigned = !Convert.IsDBNull(_prmtValueString.Value);
                }
                else if (attrValueType == AttrValueType.Bool)
                {
                    // Booleans are read from the integer output, which arrives as decimal: 1 gives
                    // true, 0 gives false, and a null gives false with isAttrValueAssigned false.
                    attrValue = !Convert.IsDBNull(_prmtValueInteger.Value) && Convert.ToInt64((decimal)_prmtValueInteger.Value) != 0;
                    isAttrValueAssigned = !Convert.IsDBNull(_prmtValueInteger.Value);
                }
                else if (attrValueType == AttrValueType.Integer)
                {
                    // Both branches of the conditional type as long, so a null yields a boxed 0L
                    // and a stored 7 yields 7L; Convert.ToInt64 on the decimal rounds any fraction
                    // to the nearest integer, ties to even.
                    attrValue = Convert.IsDBNull(_prmtValueInteger.Value) ? 0 : Convert.ToInt64((decimal)_prmtValueInteger.Value);
                    isAttrValueAssigned = !Convert.IsDBNull(_prmtValueInteger.Value);
                }
                else if (attrValueType == AttrValueType.Real)
                {
                    // The real output is cast straight to double; a null gives 0.0.
                    attrValue = Convert.IsDBNull(_prmtValueReal.Value) ? 0.0 : (double)_prmtValueReal.Value;
                    isAttrValueAssigned = !Convert.IsDBNull(_prmtValueReal.Value);
                }
                else if (attrValueType == AttrValueType.DateTime)
                {
                    // A null date returns DateConverter.NullDate; a stored date goes through
                    // NormalizeDate, as in RelationshipGetDetails.
                    attrValue = Convert.IsDBNull(_prmtValueDate.Value) ? DateConverter.NullDate : DateConverter.NormalizeDate((DateTime)_prmtValueDate.Value);
                    isAttrValueAssigned = !Convert.IsDBNull(_prmtValueDate.Value);
                }
                else
                    DatabaseErrors.Report(null, "CDatabaseImpl.RelationshipGetAttrValue: unknown attribute value type");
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
                // As in RelationshipGetDetails, any other exception goes only to generic handling,
                // with no error-code mapping.
                ModelDbMappings.HandleDatabaseException(ex);
            }
            finally
            {
                ReleaseConnectionInternal(_conn);
            }
        }
    }
}
