/*
 * Wraps the Oracle stored procedures that delete, update, retype, move, reposition and list the
 * attribute definitions of object types. Each method runs the same sequence: trace the caller,
 * check the arguments, parse the string ids into integers, build a stored-procedure command on a
 * new connection, open it, execute, and release the connection in finally. The five changing
 * methods also require an active transaction, but the listing method does not. Low-level failures
 * go through ModelDbMappings.HandleOracleError with codes chosen per method, each paired with a
 * callback that throws DatabaseImplException, and then to HandleDatabaseException. The listing
 * method reads cursor rows into ObjAttrDefRecord objects and returns them through an out array.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.XPath;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace App.Data
{
    //
    // Определяет информацию о базе данных Oracle.
    //
    public partial class OracleDatabase : IDatabase, ICommandFactory
    {
        /// <summary>
        /// Removes one attribute definition from one object type by calling a stored procedure with
        /// both numeric ids.
        /// </summary>
        public void ObjTypeDeleteAttrDef(string objTypeId, string attrDefId)
        {
            //
            // Проверки проводим как можно раньше, чтобы отследить ошибки.
            //
            TraceCaller();

            // Both ids are checked before the transaction check and before parsing, so a missing
            // argument is reported before anything else is looked at.
            ArgumentChecker.RequireArgument("objTypeId", objTypeId, true);
            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);

            // The delete runs only inside an active transaction. The check comes before any
            // connection is created, so a call outside a transaction opens nothing.
            RequireActiveTransaction();

            // The object type id and the attribute definition id are parsed with different
            // patterns. Swapping the two arguments can therefore fail here instead of reaching the
            // database.
            int objTypeIdL = ModelDbMappings.ParseId(objTypeId, ArgumentChecker.ObjTypeIdFormat);
            int attrDefIdL = ModelDbMappings.ParseId(attrDefId, ArgumentChecker.AttrDefIdPattern);

            //
            // Выполним настроенные взаимодействия с источником данных.
            //
            OracleConnection oracleConnection = CreateConnection();

            // The connection is created before the try, so the finally block always has a
            // connection to release once the try has been entered.
            try
            {
                OracleCommand oracleCommand = CreateStoredProcedureCommand(oracleConnection, "spdm_procs.up_spdm_objtype_attrdef_delete");

                // Parameters are bound by name. Their order here does not have to match the
                // procedure's declaration order, but the names must match it.
                AddInputParameter(oracleCommand, "p_objtypeid", IdParam,
                    objTypeIdL);
                AddInputParameter(oracleCommand, "p_attrdefid", IdParam,
                    attrDefIdL);

                // The connection is opened only after the command and its parameters are built. A
                // failure while building the command never opens a connection.
                OpenConnectionInternal(oracleConnection);

                oracleCommand.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                // Exceptions already of this runtime type are rethrown unchanged. Without this
                // catch, the general Exception handler below would handle them a second time.
                throw;
            }
            catch (DatabaseImplException)
            {
                // A DatabaseImplException raised inside the try by a helper is already in its
                // final form, so it passes straight through.
                throw;
            }
            catch (Exception exc)
            {
                //
                // Отбработка прочих ошибок, которые характерны для низкого уровня обработки.
                //
                string message = string.Format(CultureInfo.InvariantCulture,
                    "Невозможно удалить определение атрибута объекта с идентификатором={0} из типа с идентификатором={1}",
                    attrDefId, objTypeId);

                // Each HandleOracleError call gets one Oracle code and a callback that throws
                // DatabaseImplException, wrapping exc with the message built from the original
                // string ids.
                ModelDbMappings.HandleOracleError(exc, ErrorCode20006,
                    () => { throw new DatabaseImplException(message, exc); });
                ModelDbMappings.HandleOracleError(exc, AttrFailureCode,
                    () => { throw new DatabaseImplException(message, exc); });
                // Runs after the code-specific checks, for exceptions that none of the listed
                // codes claimed.
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                //
                // Освобождение неуправляемых ресурсов в любом случае.
                //
                ReleaseConnectionInternal(oracleConnection);
            }
        }

        /// <summary>
        /// Overwrites the name, display name, description, storage type and index flag of an
        /// existing attribute definition. It is found by its id alone, with no object type id.
        /// </summary>
        public void ObjTypeUpdateAttrDef(string attrDefId, string name, string displayName, string description,
            AttrStorageType storageType, bool isIndexed)
        {
            //
            // Проверки проводим как можно раньше, чтобы отследить ошибки.
            //
            TraceCaller();

            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);
            ArgumentChecker.RequireArgument("name", name, true);
            ArgumentChecker.RequireArgument("displayName", displayName, true);

            // The description is checked with the two-argument overload, unlike the three required
            // text fields above.
            ArgumentChecker.RequireArgument("description", description);

            RequireActiveTransaction();

            // Only the attribute definition id is numeric; every other argument is sent as given
            // or after a simple conversion.
            int cAttrDefId = ModelDbMappings.ParseId(attrDefId, ArgumentChecker.AttrDefIdPattern);

            //
            // Выполним настроенные взаимодействия с источником данных.
            //
            OracleConnection oracleConnection = CreateConnection();

            try
            {
                OracleCommand oracleCommand = CreateStoredProcedureCommand(oracleConnection, "spdm_procs.up_spdm_objtype_attrdef_update");

                AddInputParameter(oracleCommand, "p_attrdefid", IdParam,
                    cAttrDefId);
                AddInputParameter(oracleCommand, "p_name", NameParam,
                    name);
                AddInputParameter(oracleCommand, "p_dispname", DisplayNameParam,
                    displayName);
                AddInputParameter(oracleCommand, "p_descr", DescriptionParam,
                    description);
                // The enum is turned into its database form by FormatAttrStorageType. The listing
                // method reverses this with ParseAttrStorageType.
                AddInputParameter(oracleCommand, "p_storagetype", StorageTypeParam,
                    ModelDbMappings.FormatAttrStorageType(storageType));
                // The bool is sent as a number: true becomes 1 and false becomes 0. The listing
                // method reads any nonzero value back as true.
                AddInputParameter(oracleCommand, "p_is_indexed", FlagParam,
                    isIndexed ? 1 : 0);

                OpenConnectionInternal(oracleConnection);

                oracleCommand.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception exc)
            {
                //
                // Отбработка прочих ошибок, которые характерны для низкого уровня обработки.
                //
                string message = string.Format(CultureInfo.InvariantCulture,
                    "Невозможно обновить определение атрибута объекта с идентификатором={0}",
                    attrDefId);

                // Two codes are checked here, AttrFailureCode and ErrorCode20014. Any other Oracle
                // code falls through to HandleDatabaseException.
                ModelDbMappings.HandleOracleError(exc, AttrFailureCode,
                    () => { throw new DatabaseImplException(message, exc); });
                ModelDbMappings.HandleOracleError(exc, ErrorCode20014,
                    () => { throw new DatabaseImplException(message, exc); });
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                //
                // Освобождение неуправляемых ресурсов в любом случае.
                //
                ReleaseConnectionInternal(oracleConnection);
            }
        }

        /// <summary>
        /// Points an existing attribute definition at a different attribute type. Both ids are
        /// parsed to integers and passed to the procedure.
        /// </summary>
        public void ObjTypeChangeAttrDefAttrType(string attrDefId, string attrTypeId)
        {
            //
            // Проверки проводим как можно раньше, чтобы отследить ошибки.
            //
            TraceCaller();

            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);
            ArgumentChecker.RequireArgument("attrTypeId", attrTypeId, true);

            RequireActiveTransaction();

            int cAttrDefId = ModelDbMappings.ParseId(attrDefId, ArgumentChecker.AttrDefIdPattern);
            // The attribute type id has its own pattern, AttrTypeIdPattern, separate from the one
            // used for attribute definition ids.
            int cAttrTypeId = ModelDbMappings.ParseId(attrTypeId, ArgumentChecker.AttrTypeIdPattern);

            //
            // Выполним настроенные взаимодействия с источником данных.
            //
            OracleConnection oracleConnection = CreateConnection();

            try
            {
                OracleCommand oracleCommand = CreateStoredProcedureCommand(oracleConnection, "spdm_procs.up_spdm_objtype_attrdef_chatp");

                AddInputParameter(oracleCommand, "p_attrdefid", IdParam,
                    cAttrDefId);
                AddInputParameter(oracleCommand, "p_attrtypeid", IdParam,
                    cAttrTypeId);

                OpenConnectionInternal(oracleConnection);

                oracleCommand.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception exc)
            {
                //
                // Отбработка прочих ошибок, которые характерны для низкого уровня обработки.
                //
                string message = string.Format(CultureInfo.InvariantCulture,
                    "Невозможно изменить тип атрибута с идентификатором={0} определению атрибута объекта с идентификатором={1}",
                    attrTypeId, attrDefId);

                ModelDbMappings.HandleOracleError(exc, AttrFailureCode,
                    () => { throw new DatabaseImplException(message, exc); });
                // This method checks ErrorCode20002 where the others check different codes, so
                // each method maps its own set of codes.
                ModelDbMappings.HandleOracleError(exc, ErrorCode20002,
                    () => { throw new DatabaseImplException(message, exc); });
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                //
                // Освобождение неуправляемых ресурсов в любом случае.
                //
                ReleaseConnectionInternal(oracleConnection);
            }
        }

        /// <summary>
        /// Moves an attribute definition into an object type at a given position, sending the
        /// definition id, the target type id and the position together.
        /// </summary>
        public void ObjTypeMoveAttrDef(string attrDefId, string objTypeId, int position)
        {
            //
            // Проверки проводим как можно раньше, чтобы отследить ошибки.
            //
            TraceCaller();

            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);
            ArgumentChecker.RequireArgument("objTypeId", objTypeId, true);

            RequireActiveTransaction();

            int cAttrDefId = ModelDbMappings.ParseId(attrDefId, ArgumentChecker.AttrDefIdPattern);
            int cObjTypeId = ModelDbMappings.ParseId(objTypeId, ArgumentChecker.ObjTypeIdFormat);

            //
            // Выполним настроенные взаимодействия с источником данных.
            //
            OracleConnection oracleConnection = CreateConnection();

            try
            {
                OracleCommand oracleCommand = CreateStoredProcedureCommand(oracleConnection, "spdm_procs.up_spdm_objtype_attrdef_move");

                AddInputParameter(oracleCommand, "p_attrdefid", IdParam,
                    cAttrDefId);
                AddInputParameter(oracleCommand, "p_objtypeid", IdParam,
                    cObjTypeId);
                // The position is passed as given; no range check is made on it here.
                AddInputParameter(oracleCommand, "p_pos", PositionParam,
                    position);

                OpenConnectionInternal(oracleConnection);

                oracleCommand.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception exc)
            {
                //
                // Отбработка прочих ошибок, которые характерны для низкого уровня обработки.
                //
                string message = string.Format(CultureInfo.InvariantCulture,
                    "Невозможно переместить определение атрибута объекта с идентификатором={0} в тип с идентификатором={1}",
                    attrDefId, objTypeId);

                // Three Oracle codes are checked in turn. They throw the same
                // DatabaseImplException with the same message, so their order changes nothing
                // about the result.
                ModelDbMappings.HandleOracleError(exc, AttrFailureCode,
                    () => { throw new DatabaseImplException(message, exc); });
                ModelDbMappings.HandleOracleError(exc, ErrorCode20006,
                    () => { throw new DatabaseImplException(message, exc); });
                ModelDbMappings.HandleOracleError(exc, ErrorCode20014,
                    () => { throw new DatabaseImplException(message, exc); });
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                //
                // Освобождение неуправляемых ресурсов в любом случае.
                //
                ReleaseConnectionInternal(oracleConnection);
            }
        }

        /// <summary>
        /// Changes only the position of an attribute definition, without naming an object type;
        /// compare ObjTypeMoveAttrDef, which also sends the target type.
        /// </summary>
        public void ObjTypeSetAttrDefPos(string attrDefId, int position)
        {
            //
            // Проверки проводим как можно раньше, чтобы отследить ошибки.
            //
            TraceCaller();

            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);

            RequireActiveTransaction();

            int cAttrDefId = ModelDbMappings.ParseId(attrDefId, ArgumentChecker.AttrDefIdPattern);

            //
            // Выполним настроенные взаимодействия с источником данных.
            //
            OracleConnection oracleConnection = CreateConnection();

            try
            {
                OracleCommand oracleCommand = CreateStoredProcedureCommand(oracleConnection, "spdm_procs.up_spdm_objtype_attrdef_setpos");

                AddInputParameter(oracleCommand, "p_attrdefid", IdParam,
                    cAttrDefId);

                AddInputParameter(oracleCommand, "p_pos", PositionParam,
                    position);

                OpenConnectionInternal(oracleConnection);

                oracleCommand.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception exc)
            {
                //
                // Отбработка прочих ошибок, которые характерны для низкого уровня обработки.
                //
                string message = string.Format(CultureInfo.InvariantCulture,
                    "Невозможно установить позицию определению атрибута объекта с идентификатором={0}",
                    attrDefId);

                // Only AttrFailureCode is mapped here. Every other failure goes straight to
                // HandleDatabaseException.
                ModelDbMappings.HandleOracleError(exc, AttrFailureCode,
                    () => { throw new DatabaseImplException(message, exc); });
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                //
                // Освобождение неуправляемых ресурсов в любом случае.
                //
                ReleaseConnectionInternal(oracleConnection);
            }
        }

        /// <summary>
        /// Lists attribute definitions together with their attribute types. Unlike the methods
        /// above, it does not require an active transaction.
        /// </summary>
        public void ObjTypeGetAttrDefs(string id,
            out ObjAttrDefRecord[] aAttrDefs)
        {
            //
            // Проверки проводим как можно раньше, чтобы отследить ошибки.
            //
            TraceCaller();

            // Called with false as the third argument, unlike the other checks in this class, and
            // the next line handles a null or empty id explicitly.
            ArgumentChecker.RequireArgument("id", id, false);

            // A null or empty id becomes -1 without parsing; for example, "" sends p_id = -1. Any
            // other value must match ObjTypeIdFormat.
            int cId = string.IsNullOrEmpty(id) ? -1 : ModelDbMappings.ParseId(id, ArgumentChecker.ObjTypeIdFormat);

            //
            // Выполним настроенные взаимодействия с источником данных.
            //

            var res = new List<ObjAttrDefRecord>();

            OracleConnection oracleConnection = CreateConnection();

            try
            {
                OracleCommand oracleCommand = CreateStoredProcedureCommand(oracleConnection, "spdm_procs.up_spdm_objtype_atrdf_getlist");

                AddInputParameter(oracleCommand, "p_id", IdParam,
                    cId);
                // The rows come back through the io_cursor output parameter. ExecuteReader then
                // reads that cursor's result set.
                AddOutputParameter(oracleCommand, "io_cursor", CursorParam);

                OpenConnectionInternal(oracleConnection);

                // The reader is disposed when the loop ends, whether or not an exception occurs,
                // before the finally block releases the connection.
                using (OracleDataReader oracleDataReader = oracleCommand.ExecuteReader())
                {
                    while (oracleDataReader.Read())
                    {
                        var attrDef = new ObjAttrDefRecord();

                        // Columns are read by fixed position, 0 to 15, so the order of columns in
                        // the cursor must match these indexes exactly. Numeric ids are turned back
                        // into invariant-culture strings.
                        attrDef.ObjTypeId = oracleDataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        attrDef.AttrTypeId = oracleDataReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        attrDef.Id = oracleDataReader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                        attrDef.Name = oracleDataReader.GetString(3);
                        attrDef.DisplayName = oracleDataReader.GetString(4);
                        // Description, unit of measure and range spec are the nullable columns. A
                        // database NULL becomes an empty string, so these fields are never null on
                        // the record.
                        attrDef.Description = oracleDataReader.IsDBNull(5)
                            ? ""
                            : oracleDataReader.GetString(5);
                        // Trailing whitespace is trimmed before the storage type is parsed, so a
                        // value padded with spaces still matches.
                        attrDef.StorageType =
                            ModelDbMappings.ParseAttrStorageType(oracleDataReader.GetString(6).TrimEnd());
                        // Any nonzero number counts as indexed: for example, 1 or 2 gives true and
                        // only 0 gives false.
                        attrDef.IsIndexed = oracleDataReader.GetInt32(7) != 0;
                        attrDef.Position = oracleDataReader.GetInt32(8);

                        // The attribute type's id comes from column 1, already stored on the
                        // record, rather than from a separate column. This line relies on a new
                        // record already holding an AttrType instance.
                        attrDef.AttrType.Id = attrDef.AttrTypeId;
                        attrDef.AttrType.Name = oracleDataReader.GetString(9);
                        attrDef.AttrType.DisplayName = oracleDataReader.GetString(10);
                        attrDef.AttrType.Description = oracleDataReader.IsDBNull(11)
                            ? ""
                            : oracleDataReader.GetString(11);
                        // The value type string is trimmed of trailing whitespace before parsing,
                        // in the same way as the storage type above.
                        attrDef.AttrType.ValueType =
                            ModelDbMappings.ParseAttrValueType(oracleDataReader.GetString(12).TrimEnd());
                        attrDef.AttrType.Uom = oracleDataReader.IsDBNull(13)
                            ? ""
                            : oracleDataReader.GetString(13);
                        attrDef.AttrType.RangeSpec = oracleDataReader.IsDBNull(14)
                            ? ""
                            : oracleDataReader.GetString(14);
                        attrDef.AttrType.PackageId = oracleDataReader.GetInt32(15).ToString(CultureInfo.InvariantCulture);

                        res.Add(attrDef);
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
            catch (Exception exc)
            {
                // No code-specific mapping is done when reading fails; every other exception goes
                // straight to HandleDatabaseException.
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                //
                // Освобождение неуправляемых ресурсов в любом случае.
                //
                ReleaseConnectionInternal(oracleConnection);
            }

            // The out array is assigned only after the finally block has run, from every row added
            // to res up to that point.
            aAttrDefs = res.ToArray();
        }
    }
}
