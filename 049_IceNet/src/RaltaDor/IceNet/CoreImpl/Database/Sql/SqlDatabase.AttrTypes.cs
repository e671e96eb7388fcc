/*
 * Implements the attribute-type operations of SqlDatabase as calls to SQL Server stored
 * procedures: create, delete, update, move to another package, look up by id or by name, list all,
 * and append an enumeration value. Every method starts with SignalOnError, then runs argument
 * guards and parses string ids to int where it takes arguments. It gets a fresh connection from
 * CreateConnection and builds the command with CmdPrep plus CmdAddInput or CmdAddParamOut. It
 * calls ConnOpen just before execution and ConnClose in finally. The methods that change data also
 * call LazyOpen and map known database error ids to specific Guard exceptions before falling back
 * to HandleNativeEx, while the read methods skip both.
 */
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using System;

#pragma warning disable CA1305

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    public partial class SqlDatabase
    {
        #region 'public' methods
        public void AttrTypeCreate(string name, string displayName, string description,
                                   AttrValueType valueType, string uom, string rangeSpec,
                                   string packId, out string id)
        {
            // Called before the guards, so it runs even when the arguments turn out to be invalid.
            SignalOnError();

            // precondition checks
            Guard.ArgumentNotEmpty(nameof(name), name);
            Guard.ArgumentNotEmpty(nameof(displayName), displayName);
            Guard.ArgumentNotNull(nameof(description), description);
            Guard.ArgumentNotNull(nameof(uom), uom);
            Guard.ArgumentNotNull(nameof(rangeSpec), rangeSpec);
            Guard.ArgumentNotEmpty(nameof(packId), packId);

            // LazyOpen comes after the guards, so bad arguments are rejected before it is reached.
            LazyOpen();

            // The out parameter must be assigned on every path that returns normally; it stays
            // empty unless execution reaches the assignment after the procedure has run.
            id = "";

            // Parsing happens before the connection exists and outside the try block, so a
            // non-numeric packId fails through Guard.PackageIdInvalid without any database call
            // and without the error-id mapping below.
            int iPackId = SqlDatabaseHelper.ParseIntId(packId, Guard.PackageIdInvalid);

            // Created outside the try but closed in its finally, so every path after this line
            // releases the connection.
            SqlConnection con = CreateConnection();

            try
            {
                SqlCommand otCmd = CmdPrep(con, "up_spdm_attrtype_create");

                CmdAddInput(otCmd, "@name", xsbynebqtoqj, name);
                CmdAddInput(otCmd, "@dispname", xsbynebqtoqk, displayName);
                CmdAddInput(otCmd, "@descr", xsbynebqtoqm, description);
                // The enum is sent as text produced by ValueTypeToString; the read methods turn
                // that text back into the enum with ParseValueType.
                CmdAddInput(otCmd, "@valtype", xsbynebqtoqs, SqlDatabaseHelper.ValueTypeToString(valueType));
                CmdAddInput(otCmd, "@uom", xsbynebqtoqt, uom);
                CmdAddInput(otCmd, "@rangespec", xsbynebqtoqu, rangeSpec);
                CmdAddInput(otCmd, "@packid", xsbynebqtoqi, iPackId);

                // @id is an output parameter whose Value is only filled in once ExecuteNonQuery
                // has returned.
                SqlParameter paramId = CmdAddParamOut(otCmd, "@id", xsbynebqtoqi);

                ConnOpen(con);

                _ = otCmd.ExecuteNonQuery();

                // The cast assumes the procedure set @id to an int; a DBNull there raises
                // InvalidCastException, which lands in the generic catch below.
                id = ((int)paramId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException)
            {
                // Exceptions already in the library's own types are rethrown unchanged, so the
                // generic handler below never processes them a second time.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Each ThrowOnErrorId call pairs one database error id with the Guard exception
                // built by its factory; the missing-package check comes before the duplicate-name
                // check, and anything unmatched goes to HandleNativeEx.
                SqlDatabaseHelper.ThrowOnErrorId(ex, "PDTX_SCM_PACKG_NEX", () => Guard.PackageNotExist(packId, ex));
                SqlDatabaseHelper.ThrowOnErrorId(ex, "PDTX_SCM_ATRTP_AEX", () => Guard.AttrTypeExist(name, ex));
                SqlDatabaseHelper.HandleNativeEx(ex);
            }
            finally
            {
                // Runs on success and on every exception path, including the rethrown ones.
                ConnClose(con);
            }
        }

        /// <summary>
        /// Deletes one attribute type by id; besides the not-found case, the database can refuse
        /// the delete with an error id that is mapped to Guard.AttrTypeReferenced.
        /// </summary>
        public void AttrTypeDelete(string id)
        {
            SignalOnError();

            // precondition checks
            Guard.ArgumentNotEmpty(nameof(id), id);

            LazyOpen();

            // A non-numeric id fails here through Guard.AttrTypeIdInvalid, before any connection
            // is created.
            int iId = SqlDatabaseHelper.ParseIntId(id, Guard.AttrTypeIdInvalid);

            SqlConnection con = CreateConnection();

            try
            {
                SqlCommand otCmd = CmdPrep(con, "up_spdm_attrtype_delete");

                CmdAddInput(otCmd, "@id", xsbynebqtoqi, iId);
                CmdAddParamRetVal(otCmd);

                ConnOpen(con);

                _ = otCmd.ExecuteNonQuery();
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The not-found mapping is tried before the still-referenced mapping, and both
                // report the caller's original id string rather than the parsed int.
                SqlDatabaseHelper.ThrowOnErrorId(ex, "PDTX_SCM_ATRTP_NEX", () => Guard.AttrTypeNotExist(id, ex));
                SqlDatabaseHelper.ThrowOnErrorId(ex, "PDTX_SCM_ATRTP_RFD", () => Guard.AttrTypeReferenced(id, ex));
                SqlDatabaseHelper.HandleNativeEx(ex);
            }
            finally
            {
                ConnClose(con);
            }
        }

        /// <summary>
        /// Rewrites name, display name, description, unit and range spec of an existing attribute
        /// type. The value type and the package are not parameters here; the package is changed
        /// through AttrTypeMoveToPackage.
        /// </summary>
        public void AttrTypeUpdate(string id, string name, string displayName, string description,
                                   string uom, string rangeSpec)
        {
            SignalOnError();

            // precondition checks
            Guard.ArgumentNotEmpty(nameof(id), id);
            Guard.ArgumentNotEmpty(nameof(name), name);
            Guard.ArgumentNotEmpty(nameof(displayName), displayName);
            Guard.ArgumentNotNull(nameof(description), description);
            Guard.ArgumentNotNull(nameof(uom), uom);
            Guard.ArgumentNotNull(nameof(rangeSpec), rangeSpec);

            LazyOpen();

            // The id is parsed before connecting, so an invalid id string never reaches the
            // procedure.
            int iId = SqlDatabaseHelper.ParseIntId(id, Guard.AttrTypeIdInvalid);

            SqlConnection con = CreateConnection();

            try
            {
                SqlCommand otCmd = CmdPrep(con, "up_spdm_attrtype_update");

                CmdAddInput(otCmd, "@id", xsbynebqtoqi, iId);
                CmdAddInput(otCmd, "@name", xsbynebqtoqj, name);
                CmdAddInput(otCmd, "@dispname", xsbynebqtoqk, displayName);
                CmdAddInput(otCmd, "@descr", xsbynebqtoqm, description);
                CmdAddInput(otCmd, "@uom", xsbynebqtoqt, uom);
                CmdAddInput(otCmd, "@rangespec", xsbynebqtoqu, rangeSpec);

                ConnOpen(con);

                _ = otCmd.ExecuteNonQuery();
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                SqlDatabaseHelper.ThrowOnErrorId(ex, "PDTX_SCM_ATRTP_NEX", () => Guard.AttrTypeNotExist(id, ex));
                // A rename that collides with an existing attribute type's name maps to
                // Guard.AttrTypeExist and is reported with the new name.
                SqlDatabaseHelper.ThrowOnErrorId(ex, "PDTX_SCM_ATRTP_AEX", () => Guard.AttrTypeExist(name, ex));
                SqlDatabaseHelper.HandleNativeEx(ex);
            }
            finally
            {
                ConnClose(con);
            }
        }

        /// <summary>
        /// Reassigns an attribute type to another package; both ids are parsed before connecting,
        /// so either invalid string fails without a database call.
        /// </summary>
        public void AttrTypeMoveToPackage(string id, string packId)
        {
            SignalOnError();

            // precondition checks
            Guard.ArgumentNotEmpty(nameof(id), id);
            Guard.ArgumentNotEmpty(nameof(packId), packId);

            LazyOpen();

            int iId = SqlDatabaseHelper.ParseIntId(id, Guard.AttrTypeIdInvalid);
            int iPackId = SqlDatabaseHelper.ParseIntId(packId, Guard.PackageIdInvalid);

            SqlConnection con = CreateConnection();

            try
            {
                SqlCommand otCmd = CmdPrep(con, "up_spdm_attrtype_movetopack");

                CmdAddInput(otCmd, "@id", xsbynebqtoqi, iId);
                CmdAddInput(otCmd, "@packid", xsbynebqtoqi, iPackId);

                ConnOpen(con);

                _ = otCmd.ExecuteNonQuery();
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Either the attribute type or the target package can be missing, and the checks
                // run in that order.
                SqlDatabaseHelper.ThrowOnErrorId(ex, "PDTX_SCM_ATRTP_NEX", () => Guard.AttrTypeNotExist(id, ex));
                SqlDatabaseHelper.ThrowOnErrorId(ex, "PDTX_SCM_PACKG_NEX", () => Guard.PackageNotExist(packId, ex));
                SqlDatabaseHelper.HandleNativeEx(ex);
            }
            finally
            {
                ConnClose(con);
            }
        }

        /// <summary>
        /// Looks up one attribute type by id and reports absence through isFound instead of
        /// throwing.
        /// </summary>
        public void AttrTypeGetDetails(string id, out bool isFound,
                                       out AttrTypeRecord sAttrType)
        {
            SignalOnError();

            // precondition checks
            Guard.ArgumentNotEmpty(nameof(id), id);

            // Both outs are set first, so an early return or a failure that HandleNativeEx handles
            // without throwing leaves isFound false and a default record.
            isFound = false;
            sAttrType = default;

            // Unlike the writing methods, a non-numeric id counts as not found rather than as an
            // invalid-id error, and LazyOpen is not called; for example, "abc" returns isFound
            // false with no database call.
            if (!SqlDatabaseHelper.TryParseIntId(id, out int iId))
            {
                return;
            }

            SqlConnection con = CreateConnection();

            try
            {
                SqlCommand otCmd = CmdPrep(con, "up_spdm_attrtype_getdetail");

                // @id is an input, so after execution its Value still holds iId, which is reused
                // below to build the record's Id.
                SqlParameter paramId = CmdAddInput(otCmd, "@id", xsbynebqtoqi, iId);
                SqlParameter paramName = CmdAddParamOut(otCmd, "@name", xsbynebqtoqj);
                SqlParameter paramDispName = CmdAddParamOut(otCmd, "@dispname", xsbynebqtoqk);
                SqlParameter paramDescription = CmdAddParamOut(otCmd, "@descr", xsbynebqtoqm);
                SqlParameter paramValueType = CmdAddParamOut(otCmd, "@valtype", xsbynebqtoqs);
                SqlParameter paramUom = CmdAddParamOut(otCmd, "@uom", xsbynebqtoqt);
                SqlParameter paramRangeSpec = CmdAddParamOut(otCmd, "@rangespec", xsbynebqtoqu);
                SqlParameter paramPackId = CmdAddParamOut(otCmd, "@packid", xsbynebqtoqi);

                ConnOpen(con);

                _ = otCmd.ExecuteNonQuery();

                // A missing row shows up as a DBNull @name after execution, and the remaining
                // outputs are read only when it is not null.
                isFound = !Convert.IsDBNull(paramName.Value);

                if (isFound)
                {
                    sAttrType.Id = ((int)paramId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    sAttrType.Name = ((string)paramName.Value);
                    sAttrType.DisplayName = (string)paramDispName.Value;
                    sAttrType.Description = (string)paramDescription.Value;
                    // Trailing spaces are trimmed from the stored value-type text before
                    // ParseValueType, so padded database text still parses.
                    sAttrType.ValueType = SqlDatabaseHelper.ParseValueType(((string)paramValueType.Value).TrimEnd());
                    sAttrType.Uom = (string)paramUom.Value;
                    sAttrType.RangeSpec = (string)paramRangeSpec.Value;
                    sAttrType.PackageId = ((int)paramPackId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // No error ids are mapped in this method; every other failure goes straight to
                // HandleNativeEx.
                SqlDatabaseHelper.HandleNativeEx(ex);
            }
            finally
            {
                ConnClose(con);
            }
        }

        /// <summary>
        /// Same lookup as AttrTypeGetDetails but keyed by name, so the id and every field except
        /// the name come back as output parameters.
        /// </summary>
        public void AttrTypeGetDetailsByName(string name, out bool isFound,
                                             out AttrTypeRecord sAttrType)
        {
            SignalOnError();

            // precondition checks
            Guard.ArgumentNotEmpty(nameof(name), name);

            isFound = false;
            sAttrType = default;

            SqlConnection con = CreateConnection();

            try
            {
                SqlCommand otCmd = CmdPrep(con, "up_spdm_attrtype_getdetail_byname");

                SqlParameter paramId = CmdAddParamOut(otCmd, "@id", xsbynebqtoqi);
                // @name is the only input; after execution its Value is still the caller's string,
                // which becomes the record's Name exactly as given.
                SqlParameter paramName = CmdAddInput(otCmd, "@name", xsbynebqtoqj, name);
                SqlParameter paramDispName = CmdAddParamOut(otCmd, "@dispname", xsbynebqtoqk);
                SqlParameter paramDescription = CmdAddParamOut(otCmd, "@descr", xsbynebqtoqm);
                SqlParameter paramValueType = CmdAddParamOut(otCmd, "@valtype", xsbynebqtoqs);
                SqlParameter paramUom = CmdAddParamOut(otCmd, "@uom", xsbynebqtoqt);
                SqlParameter paramRangeSpec = CmdAddParamOut(otCmd, "@rangespec", xsbynebqtoqu);
                SqlParameter paramPackId = CmdAddParamOut(otCmd, "@packid", xsbynebqtoqi);

                ConnOpen(con);

                _ = otCmd.ExecuteNonQuery();

                // Absence is detected from a DBNull @id here, since @name is the input and always
                // holds a value.
                isFound = !Convert.IsDBNull(paramId.Value);

                if (isFound)
                {
                    sAttrType.Id = ((int)paramId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    sAttrType.Name = ((string)paramName.Value);
                    sAttrType.DisplayName = (string)paramDispName.Value;
                    sAttrType.Description = (string)paramDescription.Value;
                    sAttrType.ValueType = SqlDatabaseHelper.ParseValueType(((string)paramValueType.Value).TrimEnd());
                    sAttrType.Uom = (string)paramUom.Value;
                    sAttrType.RangeSpec = (string)paramRangeSpec.Value;
                    sAttrType.PackageId = ((int)paramPackId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                SqlDatabaseHelper.HandleNativeEx(ex);
            }
            finally
            {
                ConnClose(con);
            }
        }

        /// <summary>
        /// Returns every attribute type the procedure lists, with no arguments to guard; with no
        /// rows the array is empty, not null.
        /// </summary>
        public void AttrTypeGetList(out AttrTypeRecord[] aAttrTypes)
        {
            SignalOnError();

            System.Collections.Generic.List<AttrTypeRecord> otAttrTypes = new System.Collections.Generic.List<AttrTypeRecord>();

            SqlConnection con = CreateConnection();

            try
            {
                SqlCommand otCmd = CmdPrep(con, "up_spdm_attrtype_getlist");

                ConnOpen(con);

                // The reader is disposed when the using block ends, before the finally block
                // closes the connection.
                using (SqlDataReader dbReader = otCmd.ExecuteReader())
                {
                    while (dbReader.Read())
                    {
                        AttrTypeRecord attr = default;
                        // Columns are read by ordinal, so the procedure must return id, name,
                        // display name, description, value type, uom, range spec and package id in
                        // that order; GetString and GetInt32 throw on a DBNull column.
                        attr.Id = dbReader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        attr.Name = dbReader.GetString(1);
                        attr.DisplayName = dbReader.GetString(2);
                        attr.Description = dbReader.GetString(3);
                        attr.ValueType = SqlDatabaseHelper.ParseValueType(dbReader.GetString(4).TrimEnd());
                        attr.Uom = dbReader.GetString(5);
                        attr.RangeSpec = dbReader.GetString(6);
                        attr.PackageId = dbReader.GetInt32(7).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        otAttrTypes.Add(attr);
                    }
                }

            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                SqlDatabaseHelper.HandleNativeEx(ex);
            }
            finally
            {
                ConnClose(con);
            }

            // The array is built after the finally block, from the rows added before the method
            // leaves normally.
            aAttrTypes = otAttrTypes.ToArray();
        }

        /// <summary>
        /// Appends one enumeration value to an existing attribute type.
        /// </summary>
        public void AttrTypeAddEnum(string id, string enumValue)
        {
            SignalOnError();

            // precondition checks
            Guard.ArgumentNotEmpty(nameof(id), id);
            Guard.ArgumentNotEmpty(nameof(enumValue), enumValue);

            LazyOpen();

            int iId = SqlDatabaseHelper.ParseIntId(id, Guard.AttrTypeIdInvalid);

            SqlConnection con = CreateConnection();

            try
            {
                SqlCommand otCmd = CmdPrep(con, "up_spdm_attrtype_add_enum");

                CmdAddInput(otCmd, "@atid", xsbynebqtoqi, iId);
                CmdAddInput(otCmd, "@value", xsbynebqtork, enumValue);
                // @pos is always sent as -1 by this method, because the position is not a
                // parameter of AttrTypeAddEnum.
                CmdAddInput(otCmd, "@pos", xsbynebqtorj, -1);

                ConnOpen(con);

                _ = otCmd.ExecuteNonQuery();
            }
            catch (IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception ex)
            {
                SqlDatabaseHelper.ThrowOnErrorId(ex, "PDTX_SCM_ATRTP_NEX", () => Guard.AttrTypeNotExist(id, ex));
                // A duplicate value maps to Guard.EnumValueExist and is reported with the value
                // the caller passed, after the missing-type check has been tried.
                SqlDatabaseHelper.ThrowOnErrorId(ex, "PDTX_SCM_ENMVL_AEX", () => Guard.EnumValueExist(enumValue, ex));
                SqlDatabaseHelper.HandleNativeEx(ex);
            }
            finally
            {
                ConnClose(con);
            }
        }
        #endregion 'public' methods
    }
}
