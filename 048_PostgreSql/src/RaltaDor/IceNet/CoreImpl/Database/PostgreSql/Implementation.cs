/*
 * Implements CDatabase's PostgreSQL operations for package contents and attribute types by calling
 * stored procedures through Npgsql. Each method that reaches the database follows one shape: check
 * arguments with qwqhki helpers, turn text ids into integers with ktayok.fubqht, create a
 * connection, build a command with CreateSqlCommand, bind typed parameters, open, execute, then
 * map reader rows or output parameters into records. Methods that change data call
 * NotifyDbModification before touching the database. The two library exception types are rethrown
 * as they are. Other exceptions go through ktayok.fubqia handlers keyed by message codes and end
 * in ktayok.fubqib. ReleaseConnectionInternally runs in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using Npgsql;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
    public partial class CDatabase : IDatabase, ICommandFactory
    {
        // PGSCM - SCHEMA MANAGEMENT
        public void PackageGetObjTypes(string id, out ObjTypeRecord[] aObjTypes)
        {
            TraceFncApi();
            // The id is checked by qwqhki.cwiber with true before any conversion; the methods
            // below repeat this for every required text argument.
            qwqhki.cwiber(nameof(id), id, true);

            // ktayok.fubqht gets the text id and qwqhki.cwibfc, and its result is bound as the
            // integer p_id; the same qwqhki.cwibfc is the package handler in the catch blocks of
            // AttrTypeCreate and AttrTypeMoveToPackage.
            var idValue = ktayok.fubqht(id, qwqhki.cwibfc);
            var result = new List<ObjTypeRecord>();

            // The connection is created outside the try so that the finally block can release it
            // on every path through the try, including failures while the command is being built.
            var dbConnection = CreateConnectionInternally();

            try
            {
                // Rows from up_spdm_package_getobjtypes are read by ordinal below, so the column
                // order of that procedure's result set is what the mapping depends on.
                var cmd = CreateSqlCommand(dbConnection, "up_spdm_package_getobjtypes");

                AddInputParam(cmd, "p_id", IntegerParam1, idValue);

                // The connection is opened only after all parameters are bound; if binding throws,
                // finally still releases the unopened connection.
                OpenConnectionInternally(dbConnection);

                // The using block disposes the reader before finally releases the connection, so
                // reading is complete before the release.
                using (NpgsqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        ObjTypeRecord sObjType = new ObjTypeRecord();

                        // The integer id becomes text with the invariant culture, so the result
                        // does not depend on the thread's culture; for example, 1234 becomes
                        // "1234".
                        sObjType.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        // GetString throws on a database NULL, so columns 1 to 3 must be non-null;
                        // such a cast failure ends up in the general catch.
                        sObjType.Name = reader.GetString(1);
                        sObjType.DisplayName = reader.GetString(2);
                        sObjType.Description = reader.GetString(3);
                        sObjType.IsAbstract = reader.GetBoolean(4);
                        sObjType.IsBulk = reader.GetBoolean(5);
                        sObjType.PackageId = reader.GetInt32(6).ToString(CultureInfo.InvariantCulture);
                        sObjType.IsExtended = reader.GetBoolean(7);

                        // Records are added in reader order, so the returned array keeps the
                        // procedure's row order.
                        result.Add(sObjType);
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
                // Any other exception, including Npgsql errors and cast failures from the reader,
                // is handed to ktayok.fubqib.
                ktayok.fubqib(ex);
            }
            finally
            {
                // Runs on success and on every exception path, the rethrows above included.
                ReleaseConnectionInternally(dbConnection);
            }

            // The array is built after finally, so the connection has already been released; an
            // empty result set gives an empty array, not null.
            aObjTypes = result.ToArray();
        }

        /// <summary>
        /// Same flow as PackageGetObjTypes, but it calls up_spdm_package_getreltypes and maps
        /// twelve columns per row into a RelTypeRecord.
        /// </summary>
        public void PackageGetRelTypes(string id, out RelTypeRecord[] aRelTypes)
        {
            TraceFncApi();
            qwqhki.cwiber(nameof(id), id, true);

            var idValue = ktayok.fubqht(id, qwqhki.cwibfc);
            var result = new List<RelTypeRecord>();

            var dbConnection = CreateConnectionInternally();

            try
            {
                var cmd = CreateSqlCommand(dbConnection, "up_spdm_package_getreltypes");

                AddInputParam(cmd, "p_id", IntegerParam1, idValue);

                OpenConnectionInternally(dbConnection);

                using (NpgsqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        RelTypeRecord sRelType = new RelTypeRecord();

                        sRelType.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sRelType.Name = reader.GetString(1);
                        sRelType.DisplayName = reader.GetString(2);
                        sRelType.Description = reader.GetString(3);
                        sRelType.DescriptionFrom = reader.GetString(4);
                        sRelType.DescriptionTo = reader.GetString(5);
                        // Both cardinality columns are trimmed at the end before ktayok.fubqhm
                        // sees them, so padding from a fixed-width column, such as "abc" returned
                        // as "abc" plus seven spaces, does not reach it.
                        sRelType.CardinalityFrom = ktayok.fubqhm(reader.GetString(6).TrimEnd());
                        sRelType.CardinalityTo = ktayok.fubqhm(reader.GetString(7).TrimEnd());
                        sRelType.IsOrderedFrom = reader.GetBoolean(8);
                        sRelType.IsOrderedTo = reader.GetBoolean(9);
                        // Ordinals 0 to 11 must stay in step with the procedure's column list; a
                        // reordered column breaks the typed Get calls or silently swaps fields.
                        sRelType.PackageId = reader.GetInt32(10).ToString(CultureInfo.InvariantCulture);
                        sRelType.IsExtended = reader.GetBoolean(11);

                        result.Add(sRelType);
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
                ktayok.fubqib(ex);
            }
            finally
            {
                ReleaseConnectionInternally(dbConnection);
            }

            aRelTypes = result.ToArray();
        }

        // PGSCM - ATTR TYPE MANAGEMENT
        public void AttrTypeCreate(string name, string displayName, string description, AttrValueType valueType, string uom, string rangeSpec, string packId, out string id)
        {
            TraceFncApi();
            // name, displayName and packId go through qwqhki.cwiber with true, while description,
            // uom and rangeSpec go through qwqhki.cwibeq; AttrTypeUpdate uses the same split.
            qwqhki.cwiber(nameof(name), name, true);
            qwqhki.cwiber(nameof(displayName), displayName, true);
            qwqhki.cwibeq(nameof(description), description);
            qwqhki.cwibeq(nameof(uom), uom);
            qwqhki.cwibeq(nameof(rangeSpec), rangeSpec);
            qwqhki.cwiber(nameof(packId), packId, true);

            // NotifyDbModification runs before the id conversion and the procedure call, so it is
            // reached even when those steps fail afterwards.
            NotifyDbModification();

            // id holds "" until the procedure's output parameter is read after execution.
            id = "";

            var packIdValue = ktayok.fubqht(packId, qwqhki.cwibfc);

            var dbConnection = CreateConnectionInternally();

            try
            {
                var cmd = CreateSqlCommand(dbConnection, "up_spdm_attrtype_create");

                AddInputParam(cmd, "p_name", Varchar128Param1, name);
                AddInputParam(cmd, "p_dispname", Varchar64Param1, displayName);
                AddInputParam(cmd, "p_descr", Varchar256Param2, description);
                // The enum goes in as text from ktayok.ValueTypeCode; the read methods trim the
                // same p_valtype column and turn it back with ktayok.fubqhc.
                AddInputParam(cmd, "p_valtype", Char10Param3, ktayok.ValueTypeCode(valueType));
                AddInputParam(cmd, "p_uom", Varchar50Param, uom);
                AddInputParam(cmd, "p_rangespec", Varchar512Param, rangeSpec);
                AddInputParam(cmd, "p_packid", IntegerParam1, packIdValue);

                // p_id is registered as an output parameter, and its Value is read only after
                // ExecuteNonQuery.
                var idOut = AddOutputParam(cmd, "p_id", IntegerParam1);

                OpenConnectionInternally(dbConnection);

                cmd.ExecuteNonQuery();

                // The output is cast to int and formatted with the invariant culture, so an output
                // of 57 yields id "57"; a DBNull here fails the cast and falls to the general
                // catch.
                id = ((int)idOut.Value).ToString(CultureInfo.InvariantCulture);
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
                // The PDTX_SCM_PACKG_NEX handler reuses qwqhki.cwibfc with the caller's packId,
                // the same member passed to ktayok.fubqht above, and PDTX_SCM_ATRTP_AEX goes to
                // ExceptionHelper.ThrowModelError2302 with the name.
                ktayok.fubqia(ex, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(packId, ex));
                ktayok.fubqia(ex, "PDTX_SCM_ATRTP_AEX", () => ExceptionHelper.ThrowModelError2302(ex, name));
                // ktayok.fubqib(ex) comes last, after every code-specific fubqia call.
                ktayok.fubqib(ex);
            }
            finally
            {
                ReleaseConnectionInternally(dbConnection);
            }
        }

        public void AttrTypeDelete(string id)
        {
            TraceFncApi();
            qwqhki.cwiber(nameof(id), id, true);

            NotifyDbModification();

            // Attribute-type ids are converted with qwqhki.cwibfg, and the same member is the
            // PDTX_SCM_ATRTP_NEX handler in the catch below.
            var idValue = ktayok.fubqht(id, qwqhki.cwibfg);

            var dbConnection = CreateConnectionInternally();

            try
            {
                var cmd = CreateSqlCommand(dbConnection, "up_spdm_attrtype_delete");

                AddInputParam(cmd, "p_id", IntegerParam1, idValue);

                // prepareCommand(cmd) runs before the connection opens; no other method here calls
                // it.
                prepareCommand(cmd);

                OpenConnectionInternally(dbConnection);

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
            catch (Exception ex)
            {
                ktayok.fubqia(ex, "PDTX_SCM_ATRTP_NEX", () => qwqhki.cwibfg(id, ex));
                // The PDTX_SCM_ATRTP_RFD case throws a DatabaseImplException with code
                // AttrTypeReferenced, the id as its only argument array entry and ex as the inner
                // exception. Because it is thrown from inside the general catch, the
                // DatabaseImplException clause above does not catch it again.
                ktayok.fubqia(ex, "PDTX_SCM_ATRTP_RFD", () => throw new DatabaseImplException("Attribute type [" + id + "] is referenced.", DatabaseImplErrorCode.AttrTypeReferenced, new[] { id }, "", ex));
                ktayok.fubqib(ex);
            }
            finally
            {
                ReleaseConnectionInternally(dbConnection);
            }
        }

        /// <summary>
        /// The update procedure gets no p_valtype or p_packid, so this method cannot change the
        /// value type or package; the package changes through AttrTypeMoveToPackage.
        /// </summary>
        public void AttrTypeUpdate(string id, string name, string displayName, string description, string uom, string rangeSpec)
        {
            TraceFncApi();
            qwqhki.cwiber(nameof(id), id, true);
            qwqhki.cwiber(nameof(name), name, true);
            qwqhki.cwiber(nameof(displayName), displayName, true);
            qwqhki.cwibeq(nameof(description), description);
            qwqhki.cwibeq(nameof(uom), uom);
            qwqhki.cwibeq(nameof(rangeSpec), rangeSpec);

            NotifyDbModification();

            // The id is converted after NotifyDbModification, with the same qwqhki.cwibfg member
            // used by the PDTX_SCM_ATRTP_NEX handler.
            var idValue = ktayok.fubqht(id, qwqhki.cwibfg);

            var dbConnection = CreateConnectionInternally();

            try
            {
                var cmd = CreateSqlCommand(dbConnection, "up_spdm_attrtype_update");

                AddInputParam(cmd, "p_id", IntegerParam1, idValue);
                AddInputParam(cmd, "p_name", Varchar128Param1, name);
                AddInputParam(cmd, "p_dispname", Varchar64Param1, displayName);
                AddInputParam(cmd, "p_descr", Varchar256Param2, description);
                AddInputParam(cmd, "p_uom", Varchar50Param, uom);
                AddInputParam(cmd, "p_rangespec", Varchar512Param, rangeSpec);

                OpenConnectionInternally(dbConnection);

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
            catch (Exception ex)
            {
                ktayok.fubqia(ex, "PDTX_SCM_ATRTP_NEX", () => qwqhki.cwibfg(id, ex));
                // Same code-to-error mapping as AttrTypeCreate, with the new name passed to
                // ThrowModelError2302.
                ktayok.fubqia(ex, "PDTX_SCM_ATRTP_AEX", () => ExceptionHelper.ThrowModelError2302(ex, name));
                ktayok.fubqib(ex);
            }
            finally
            {
                ReleaseConnectionInternally(dbConnection);
            }
        }

        public void AttrTypeMoveToPackage(string id, string packId)
        {
            TraceFncApi();
            qwqhki.cwiber(nameof(id), id, true);
            qwqhki.cwiber(nameof(packId), packId, true);

            NotifyDbModification();

            // Both ids are converted before the connection exists: the attribute-type id with
            // qwqhki.cwibfg and the package id with qwqhki.cwibfc, matching the two handlers in
            // the catch.
            var idValue = ktayok.fubqht(id, qwqhki.cwibfg);
            var packIdValue = ktayok.fubqht(packId, qwqhki.cwibfc);

            var dbConnection = CreateConnectionInternally();

            try
            {
                var cmd = CreateSqlCommand(dbConnection, "up_spdm_attrtype_movetopack");

                AddInputParam(cmd, "p_id", IntegerParam1, idValue);
                AddInputParam(cmd, "p_packid", IntegerParam1, packIdValue);

                OpenConnectionInternally(dbConnection);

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
            catch (Exception ex)
            {
                // The handlers run in a fixed order, the attribute-type code before the package
                // code, and ktayok.fubqib runs last.
                ktayok.fubqia(ex, "PDTX_SCM_ATRTP_NEX", () => qwqhki.cwibfg(id, ex));
                ktayok.fubqia(ex, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(packId, ex));
                ktayok.fubqib(ex);
            }
            finally
            {
                ReleaseConnectionInternally(dbConnection);
            }
        }

        public void AttrTypeGetDetails(string id, out bool isFound, out AttrTypeRecord sAttrType)
        {
            TraceFncApi();
            qwqhki.cwiber(nameof(id), id, true);

            // The out parameters start at not-found defaults, so the early return below yields
            // isFound false and an empty AttrTypeRecord.
            isFound = false;
            sAttrType = new AttrTypeRecord();

            // ktayok.fubqhu reports through its bool result and an out int; when it returns false
            // the method returns before any connection is created. Unlike the other methods, no
            // qwqhki handler is passed for this conversion.
            if (!ktayok.fubqhu(id, out int idValue))
                return;

            var dbConnection = CreateConnectionInternally();

            try
            {
                var cmd = CreateSqlCommand(dbConnection, "up_spdm_attrtype_getdetail");

                // idOut is the input parameter; its Value is read back later as the record's Id,
                // formatted with the invariant culture.
                var idOut = AddInputParam(cmd, "p_id", IntegerParam1, idValue);
                var nameOut = AddOutputParam(cmd, "p_name", Varchar128Param1);
                var displayNameOut = AddOutputParam(cmd, "p_dispname", Varchar64Param1);
                var descriptionOut = AddOutputParam(cmd, "p_descr", Varchar256Param2);
                var valueTypeOut = AddOutputParam(cmd, "p_valtype", Char10Param3);
                var uomOut = AddOutputParam(cmd, "p_uom", Varchar50Param);
                var rangeSpecOut = AddOutputParam(cmd, "p_rangespec", Varchar512Param);
                var packIdOut = AddOutputParam(cmd, "p_packid", IntegerParam1);

                OpenConnectionInternally(dbConnection);

                cmd.ExecuteNonQuery();

                // The code treats a DBNull p_name as not found and leaves every field of the new
                // record at its default; fields are read only when a name came back.
                isFound = !Convert.IsDBNull(nameOut.Value);
                if (isFound)
                {
                    sAttrType.Id = ((int)idOut.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrType.Name = (string)nameOut.Value;
                    sAttrType.DisplayName = (string)displayNameOut.Value;
                    sAttrType.Description = (string)descriptionOut.Value;
                    // The fixed-width value-type text is trimmed at the end before ktayok.fubqhc,
                    // as in the list reader.
                    sAttrType.ValueType = ktayok.fubqhc(((string)valueTypeOut.Value).TrimEnd());
                    sAttrType.Uom = (string)uomOut.Value;
                    sAttrType.RangeSpec = (string)rangeSpecOut.Value;
                    sAttrType.PackageId = ((int)packIdOut.Value).ToString(CultureInfo.InvariantCulture);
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
                ktayok.fubqib(ex);
            }
            finally
            {
                ReleaseConnectionInternally(dbConnection);
            }
        }

        /// <summary>
        /// Mirrors AttrTypeGetDetails with the roles swapped: p_name is the input and p_id an
        /// output, and no integer conversion comes first.
        /// </summary>
        public void AttrTypeGetDetailsByName(string name, out bool isFound, out AttrTypeRecord sAttrType)
        {
            TraceFncApi();
            qwqhki.cwiber(nameof(name), name, true);

            isFound = false;
            sAttrType = new AttrTypeRecord();

            var dbConnection = CreateConnectionInternally();

            try
            {
                var cmd = CreateSqlCommand(dbConnection, "up_spdm_attrtype_getdetail_byname");

                var idOut = AddOutputParam(cmd, "p_id", IntegerParam1);
                // nameOut holds the input parameter, so the record's Name is read back from the
                // parameter bound with the caller's name.
                var nameOut = AddInputParam(cmd, "p_name", Varchar128Param1, name);
                var displayNameOut = AddOutputParam(cmd, "p_dispname", Varchar64Param1);
                var descriptionOut = AddOutputParam(cmd, "p_descr", Varchar256Param2);
                var valueTypeOut = AddOutputParam(cmd, "p_valtype", Char10Param3);
                var uomOut = AddOutputParam(cmd, "p_uom", Varchar50Param);
                var rangeSpecOut = AddOutputParam(cmd, "p_rangespec", Varchar512Param);
                var packIdOut = AddOutputParam(cmd, "p_packid", IntegerParam1);

                OpenConnectionInternally(dbConnection);

                cmd.ExecuteNonQuery();

                // Here the test is a DBNull p_id, because p_name is the input and so cannot signal
                // absence.
                isFound = !Convert.IsDBNull(idOut.Value);
                if (isFound)
                {
                    sAttrType.Id = ((int)idOut.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrType.Name = (string)nameOut.Value;
                    sAttrType.DisplayName = (string)displayNameOut.Value;
                    sAttrType.Description = (string)descriptionOut.Value;
                    sAttrType.ValueType = ktayok.fubqhc(((string)valueTypeOut.Value).TrimEnd());
                    sAttrType.Uom = (string)uomOut.Value;
                    sAttrType.RangeSpec = (string)rangeSpecOut.Value;
                    sAttrType.PackageId = ((int)packIdOut.Value).ToString(CultureInfo.InvariantCulture);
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
                ktayok.fubqib(ex);
            }
            finally
            {
                ReleaseConnectionInternally(dbConnection);
            }
        }

        public void AttrTypeGetList(out AttrTypeRecord[] aAttrTypes)
        {
            TraceFncApi();

            var result = new List<AttrTypeRecord>();

            var dbConnection = CreateConnectionInternally();

            try
            {
                // The list procedure gets no parameters and needs no argument checks; every row it
                // returns is mapped.
                var cmd = CreateSqlCommand(dbConnection, "up_spdm_attrtype_getlist");

                OpenConnectionInternally(dbConnection);

                using (NpgsqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        AttrTypeRecord sAttrType = new AttrTypeRecord();

                        sAttrType.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sAttrType.Name = reader.GetString(1);
                        sAttrType.DisplayName = reader.GetString(2);
                        sAttrType.Description = reader.GetString(3);
                        // Column 4 is the value-type text, trimmed at the end before
                        // ktayok.fubqhc, the same treatment as the p_valtype output in the detail
                        // methods.
                        sAttrType.ValueType = ktayok.fubqhc(reader.GetString(4).TrimEnd());
                        sAttrType.Uom = reader.GetString(5);
                        sAttrType.RangeSpec = reader.GetString(6);
                        sAttrType.PackageId = reader.GetInt32(7).ToString(CultureInfo.InvariantCulture);

                        result.Add(sAttrType);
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
                ktayok.fubqib(ex);
            }
            finally
            {
                ReleaseConnectionInternally(dbConnection);
            }

            // An empty result set gives an empty array.
            aAttrTypes = result.ToArray();
        }

        public void AttrTypeAddEnum(string id, string enumValue)
        {
            TraceFncApi();
            qwqhki.cwiber(nameof(id), id, true);
            qwqhki.cwiber(nameof(enumValue), enumValue, true);

            NotifyDbModification();

            var idValue = ktayok.fubqht(id, qwqhki.cwibfg);

            var dbConnection = CreateConnectionInternally();

            try
            {
                var cmd = CreateSqlCommand(dbConnection, "up_spdm_attrtype_add_enum");

                AddInputParam(cmd, "p_atid", IntegerParam1, idValue);
                // The value is bound as Varchar256Param9 under p_value, the same binding used by
                // AttrTypeRemoveEnum and AttrTypeSetEnumPos.
                AddInputParam(cmd, "p_value", Varchar256Param9, enumValue);
                // p_pos gets a fixed -1 here, while AttrTypeSetEnumPos binds the caller's position
                // to the same parameter name and IntegerParam3 type.
                AddInputParam(cmd, "p_pos", IntegerParam3, -1);

                OpenConnectionInternally(dbConnection);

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
            catch (Exception ex)
            {
                ktayok.fubqia(ex, "PDTX_SCM_ATRTP_NEX", () => qwqhki.cwibfg(id, ex));
                // PDTX_SCM_ENMVL_AEX maps to ThrowModelError2307 with the id and value; the remove
                // and set-position methods map PDTX_SCM_ENMVL_NEX to ThrowModelError2306 instead.
                ktayok.fubqia(ex, "PDTX_SCM_ENMVL_AEX", () => ExceptionHelper.ThrowModelError2307(ex, id, enumValue));
                ktayok.fubqib(ex);
            }
            finally
            {
                ReleaseConnectionInternally(dbConnection);
            }
        }

        public void AttrTypeRemoveEnum(string id, string enumValue)
        {
            TraceFncApi();
            qwqhki.cwiber(nameof(id), id, true);
            qwqhki.cwiber(nameof(enumValue), enumValue, true);

            NotifyDbModification();

            var idValue = ktayok.fubqht(id, qwqhki.cwibfg);

            var dbConnection = CreateConnectionInternally();

            try
            {
                var cmd = CreateSqlCommand(dbConnection, "up_spdm_attrtype_remove_enum");

                AddInputParam(cmd, "p_atid", IntegerParam1, idValue);
                // Removal needs only the type id and the value; no position is bound.
                AddInputParam(cmd, "p_value", Varchar256Param9, enumValue);

                OpenConnectionInternally(dbConnection);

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
            catch (Exception ex)
            {
                ktayok.fubqia(ex, "PDTX_SCM_ATRTP_NEX", () => qwqhki.cwibfg(id, ex));
                ktayok.fubqia(ex, "PDTX_SCM_ENMVL_NEX", () => ExceptionHelper.ThrowModelError2306(ex, id, enumValue));
                ktayok.fubqib(ex);
            }
            finally
            {
                ReleaseConnectionInternally(dbConnection);
            }
        }

        public void AttrTypeGetEnums(string id, out string[] aEnumValues)
        {
            TraceFncApi();
            qwqhki.cwiber(nameof(id), id, true);

            // The conversion uses qwqhki.cwibfg as the write methods do, but this catch has no
            // code-specific handlers, so any other exception goes straight to ktayok.fubqib.
            var idValue = ktayok.fubqht(id, qwqhki.cwibfg);
            var result = new List<string>();

            var dbConnection = CreateConnectionInternally();

            try
            {
                var cmd = CreateSqlCommand(dbConnection, "up_spdm_attrtype_get_enums");

                AddInputParam(cmd, "p_atid", IntegerParam1, idValue);

                OpenConnectionInternally(dbConnection);

                using (NpgsqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.Default))
                {
                    while (reader.Read())
                    {
                        // Only column 0 is read, and values are added in reader order, so the
                        // array follows the procedure's ordering.
                        string enumValue = reader.GetString(0);
                        result.Add(enumValue);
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
                ktayok.fubqib(ex);
            }
            finally
            {
                ReleaseConnectionInternally(dbConnection);
            }

            aEnumValues = result.ToArray();
        }

        public void AttrTypeSetEnumPos(string id, string enumValue, int position)
        {
            TraceFncApi();
            qwqhki.cwiber(nameof(id), id, true);
            qwqhki.cwiber(nameof(enumValue), enumValue, true);

            NotifyDbModification();

            var idValue = ktayok.fubqht(id, qwqhki.cwibfg);

            var dbConnection = CreateConnectionInternally();

            try
            {
                var cmd = CreateSqlCommand(dbConnection, "up_spdm_attrtype_enum_setpos");

                AddInputParam(cmd, "p_atid", IntegerParam1, idValue);
                AddInputParam(cmd, "p_value", Varchar256Param9, enumValue);
                // position is not checked here; any int, negative values included, reaches p_pos
                // unchanged.
                AddInputParam(cmd, "p_pos", IntegerParam3, position);

                OpenConnectionInternally(dbConnection);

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
            catch (Exception ex)
            {
                // Same pair of handlers as AttrTypeRemoveEnum: an unknown type through
                // qwqhki.cwibfg, then the value code through ThrowModelError2306.
                ktayok.fubqia(ex, "PDTX_SCM_ATRTP_NEX", () => qwqhki.cwibfg(id, ex));
                ktayok.fubqia(ex, "PDTX_SCM_ENMVL_NEX", () => ExceptionHelper.ThrowModelError2306(ex, id, enumValue));
                ktayok.fubqib(ex);
            }
            finally
            {
                ReleaseConnectionInternally(dbConnection);
            }
        }
    }
}
