/*
 * Implements the package, attribute-type and enum-value operations of SqlDatabase over SQL Server,
 * running one named command such as up_spdm_attrtype_create per method. Most methods follow the
 * same order: dgixps, argument checks through qwqhki, string ids converted to int through rlrgli,
 * a connection from dgixpj, a command from dgixpm, parameters bound through dgixpo (with a value)
 * or dgixpq (read back after execution), dgixpk, execution, and dgixpl in finally. Lookups read
 * rows by column ordinal or read parameter values back, format int ids as invariant-culture
 * strings and return results through out parameters. Exceptions other than IceNetRuntimeException
 * and DatabaseImplException go to rlrgli helpers, and the methods that change data first pair them
 * with specific IceNetRuntimeException codes.
 */
namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    using Microsoft.Data.SqlClient;
    using RaltaDor.IceNet.Core.Database.Implementation;
    using RaltaDor.IceNet.Core.Database.Query;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Runtime;
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public partial class SqlDatabase : IDatabase, ICommandFactory
    {
        /// <summary>
        /// Converts the package id, runs up_spdm_package_getobjtypes and builds one ObjTypeRecord
        /// per row; with no rows the caller gets an empty array, not null.
        /// </summary>
        public void PackageGetObjTypes(string id, out ObjTypeRecord[] aObjTypes)
        {
            // dgixps comes first in every method here, before any argument check, and its result
            // is discarded.
            _ = dgixps();
            qwqhki.cwiber(nameof(id), id, true);

            // gujekb turns the string id into the int the command binds; package ids go through
            // cwibfc, while attribute-type ids elsewhere go through cwibfg.
            int packageId = rlrgli.gujekb(id, qwqhki.cwibfc);
            List<ObjTypeRecord> items = new();
            // The connection is taken before the try so that finally has it to pass to dgixpl; if
            // dgixpj itself throws, no finally block runs.
            SqlConnection conn = dgixpj();

            try
            {
                SqlCommand cmd = dgixpm(conn, "up_spdm_package_getobjtypes");
                _ = dgixpo(cmd, "@id", wqydmd, packageId);

                // dgixpk comes after all parameters are bound and just before execution, as in
                // every method here; the reader declared next with using is disposed when the try
                // block ends, before finally passes the connection to dgixpl.
                _ = dgixpk(conn);
                using SqlDataReader result = cmd.ExecuteReader();

                while (result.Read())
                {
                    ObjTypeRecord rec = new();
                    // Ordinals 0 to 7 must match the column order of the result set; int ids are
                    // formatted with the invariant culture so that, for example, 42 becomes "42"
                    // whatever the thread culture. A NULL in a GetString column makes
                    // SqlDataReader throw SqlNullValueException, which reaches the generic catch.
                    rec.Id = result.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rec.Name = result.GetString(1);
                    rec.DisplayName = result.GetString(2);
                    rec.Description = result.GetString(3);
                    rec.IsAbstract = result.GetBoolean(4);
                    rec.IsBulk = result.GetBoolean(5);
                    rec.PackageId = result.GetInt32(6).ToString(CultureInfo.InvariantCulture);
                    rec.IsExtended = result.GetBoolean(7);
                    items.Add(rec);
                }
            }
            catch (IceNetRuntimeException)
            {
                // The library's own exception types pass through unchanged instead of being handed
                // to gujekj.
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception e)
            {
                // If gujekj returns instead of throwing, control continues after finally and the
                // rows read before the failure are returned.
                rlrgli.gujekj(e);
            }
            finally
            {
                // dgixpl runs on success and failure alike, once for the one dgixpj call above.
                _ = dgixpl(conn);
            }

            // The array is built only after finally, from every row added before the reader
            // stopped.
            aObjTypes = items.ToArray();
        }
        /// <summary>
        /// Follows the same steps as PackageGetObjTypes against up_spdm_package_getreltypes,
        /// reading twelve columns per row, with description, cardinality and ordering stored
        /// separately for each direction.
        /// </summary>
        public void PackageGetRelTypes(string id, out RelTypeRecord[] aRelTypes)
        {
            _ = dgixps();
            qwqhki.cwiber(nameof(id), id, true);

            int packageId = rlrgli.gujekb(id, qwqhki.cwibfc);
            List<RelTypeRecord> items = new();
            SqlConnection conn = dgixpj();

            try
            {
                SqlCommand cmd = dgixpm(conn, "up_spdm_package_getreltypes");
                _ = dgixpo(cmd, "@id", wqydmd, packageId);

                _ = dgixpk(conn);
                using SqlDataReader result = cmd.ExecuteReader();

                while (result.Read())
                {
                    RelTypeRecord rec = new();
                    rec.Id = result.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rec.Name = result.GetString(1);
                    rec.DisplayName = result.GetString(2);
                    rec.Description = result.GetString(3);
                    rec.DescriptionFrom = result.GetString(4);
                    rec.DescriptionTo = result.GetString(5);
                    // TrimEnd strips trailing whitespace before gujeju converts the text, so a
                    // padded value such as "ab  " arrives as "ab".
                    rec.CardinalityFrom = rlrgli.gujeju(result.GetString(6).TrimEnd());
                    rec.CardinalityTo = rlrgli.gujeju(result.GetString(7).TrimEnd());
                    rec.IsOrderedFrom = result.GetBoolean(8);
                    rec.IsOrderedTo = result.GetBoolean(9);
                    rec.PackageId = result.GetInt32(10).ToString(CultureInfo.InvariantCulture);
                    rec.IsExtended = result.GetBoolean(11);
                    items.Add(rec);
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
            catch (Exception e)
            {
                rlrgli.gujekj(e);
            }
            finally
            {
                _ = dgixpl(conn);
            }

            aRelTypes = items.ToArray();
        }
        public void AttrTypeCreate(string name, string displayName, string description,
            AttrValueType valueType, string uom, string rangeSpec, string packId, out string id)
        {
            _ = dgixps();
            // name, displayName and packId go through cwiber with true, while description, uom and
            // rangeSpec go through cwibeq.
            qwqhki.cwiber(nameof(name), name, true);
            qwqhki.cwiber(nameof(displayName), displayName, true);
            qwqhki.cwibeq(nameof(description), description);
            qwqhki.cwibeq(nameof(uom), uom);
            qwqhki.cwibeq(nameof(rangeSpec), rangeSpec);
            qwqhki.cwiber(nameof(packId), packId, true);

            // dgixpt is called by the create, delete, update, move and enum-changing methods,
            // never by the lookups.
            _ = dgixpt();
            // The out value is set up front, so it holds "" if control leaves the catch block
            // without the @id value having been read.
            id = "";
            int packageId = rlrgli.gujekb(packId, qwqhki.cwibfc);
            SqlConnection conn = dgixpj();

            try
            {
                SqlCommand cmd = dgixpm(conn, "up_spdm_attrtype_create");
                _ = dgixpo(cmd, "@name", wqydme, name);
                _ = dgixpo(cmd, "@dispname", wqydmf, displayName);
                _ = dgixpo(cmd, "@descr", wqydmh, description);
                // valueType is bound after conversion by gujejl; the lookups turn the stored text
                // back into an AttrValueType with gujejk.
                _ = dgixpo(cmd, "@valtype", wqydmn, rlrgli.gujejl(valueType));
                _ = dgixpo(cmd, "@uom", wqydmo, uom);
                _ = dgixpo(cmd, "@rangespec", wqydmp, rangeSpec);
                _ = dgixpo(cmd, "@packid", wqydmd, packageId);
                // @id is bound with no value and cast to int after execution, so if the command
                // leaves it DBNull the cast throws and the exception reaches the generic catch.
                SqlParameter param = dgixpq(cmd, "@id", wqydmd);

                _ = dgixpk(conn);
                _ = cmd.ExecuteNonQuery();

                id = ((int)param.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Each gujeki call pairs a code string with a factory; the lambda builds its
                // IceNetRuntimeException, carrying the NOTX code and packId or name, only if
                // gujeki invokes it, and gujekj runs after both.
                rlrgli.gujeki(e, "PDTX_SCM_PACKG_NEX", () => new IceNetRuntimeException("PDTX_SCM_NOTX_PACKG_NEX", e, packId));
                rlrgli.gujeki(e, "PDTX_SCM_ATRTP_AEX", () => new IceNetRuntimeException("PDTX_SCM_NOTX_ATRTP_AEX", e, name));
                rlrgli.gujekj(e);
            }
            finally
            {
                _ = dgixpl(conn);
            }
        }
        /// <summary>
        /// Deletes an attribute type by id; both gujeki factories report the caller's id string,
        /// not the converted int.
        /// </summary>
        public void AttrTypeDelete(string id)
        {
            _ = dgixps();
            qwqhki.cwiber(nameof(id), id, true);

            _ = dgixpt();
            int attrTypeId = rlrgli.gujekb(id, qwqhki.cwibfg);
            SqlConnection conn = dgixpj();

            try
            {
                SqlCommand cmd = dgixpm(conn, "up_spdm_attrtype_delete");
                _ = dgixpo(cmd, "@id", wqydmd, attrTypeId);
                // dgixph is applied to the command only in this method, after binding and before
                // dgixpk.
                _ = dgixph(cmd);
                _ = dgixpk(conn);
                _ = cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception e)
            {
                rlrgli.gujeki(e, "PDTX_SCM_ATRTP_NEX", () => new IceNetRuntimeException("PDTX_SCM_NOTX_ATRTP_NEX", e, id));
                rlrgli.gujeki(e, "PDTX_SCM_ATRTP_RFD", () => new IceNetRuntimeException("PDTX_SCM_NOTX_ATRTP_RFD", e, id));
                rlrgli.gujekj(e);
            }
            finally
            {
                _ = dgixpl(conn);
            }
        }
        /// <summary>
        /// Rewrites name, display name, description, uom and range spec of an existing type; value
        /// type and package are not sent, and a change of package goes through
        /// AttrTypeMoveToPackage.
        /// </summary>
        public void AttrTypeUpdate(string id, string name, string displayName, string description,
            string uom, string rangeSpec)
        {
            _ = dgixps();
            qwqhki.cwiber(nameof(id), id, true);
            qwqhki.cwiber(nameof(name), name, true);
            qwqhki.cwiber(nameof(displayName), displayName, true);
            qwqhki.cwibeq(nameof(description), description);
            qwqhki.cwibeq(nameof(uom), uom);
            qwqhki.cwibeq(nameof(rangeSpec), rangeSpec);

            _ = dgixpt();
            int attrTypeId = rlrgli.gujekb(id, qwqhki.cwibfg);
            SqlConnection conn = dgixpj();

            try
            {
                SqlCommand cmd = dgixpm(conn, "up_spdm_attrtype_update");
                _ = dgixpo(cmd, "@id", wqydmd, attrTypeId);
                _ = dgixpo(cmd, "@name", wqydme, name);
                _ = dgixpo(cmd, "@dispname", wqydmf, displayName);
                _ = dgixpo(cmd, "@descr", wqydmh, description);
                _ = dgixpo(cmd, "@uom", wqydmo, uom);
                _ = dgixpo(cmd, "@rangespec", wqydmp, rangeSpec);
                _ = dgixpk(conn);
                _ = cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception e)
            {
                rlrgli.gujeki(e, "PDTX_SCM_ATRTP_NEX", () => new IceNetRuntimeException("PDTX_SCM_NOTX_ATRTP_NEX", e, id));
                // A failure matching the AEX code reports the new name rather than the id.
                rlrgli.gujeki(e, "PDTX_SCM_ATRTP_AEX", () => new IceNetRuntimeException("PDTX_SCM_NOTX_ATRTP_AEX", e, name));
                rlrgli.gujekj(e);
            }
            finally
            {
                _ = dgixpl(conn);
            }
        }
        public void AttrTypeMoveToPackage(string id, string packId)
        {
            _ = dgixps();
            qwqhki.cwiber(nameof(id), id, true);
            qwqhki.cwiber(nameof(packId), packId, true);

            _ = dgixpt();
            int attrTypeId = rlrgli.gujekb(id, qwqhki.cwibfg);
            int packageId = rlrgli.gujekb(packId, qwqhki.cwibfc);
            SqlConnection conn = dgixpj();

            try
            {
                SqlCommand cmd = dgixpm(conn, "up_spdm_attrtype_movetopack");
                _ = dgixpo(cmd, "@id", wqydmd, attrTypeId);
                _ = dgixpo(cmd, "@packid", wqydmd, packageId);
                _ = dgixpk(conn);
                _ = cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception e)
            {
                // The first factory reports the attribute-type id, the second the package id, each
                // as the caller passed it.
                rlrgli.gujeki(e, "PDTX_SCM_ATRTP_NEX", () => new IceNetRuntimeException("PDTX_SCM_NOTX_ATRTP_NEX", e, id));
                rlrgli.gujeki(e, "PDTX_SCM_PACKG_NEX", () => new IceNetRuntimeException("PDTX_SCM_NOTX_PACKG_NEX", e, packId));
                rlrgli.gujekj(e);
            }
            finally
            {
                _ = dgixpl(conn);
            }
        }
        /// <summary>
        /// Looks an attribute type up by id through values read back from parameters rather than
        /// through a reader; isFound tells the caller whether a row came back.
        /// </summary>
        public void AttrTypeGetDetails(string id, out bool isFound, out AttrTypeRecord sAttrType)
        {
            _ = dgixps();
            qwqhki.cwiber(nameof(id), id, true);

            // Both outs are assigned before any check, so the caller always gets a non-null
            // record, left empty when nothing is found.
            isFound = false;
            sAttrType = new AttrTypeRecord();
            // When gujekc returns false, the method returns at once with isFound false and makes
            // no database call, unlike the gujekb conversion used by the other methods.
            if (!rlrgli.gujekc(id, out int attrTypeId))
            {
                return;
            }

            SqlConnection conn = dgixpj();

            try
            {
                SqlCommand cmd = dgixpm(conn, "up_spdm_attrtype_getdetail");
                // @id carries the lookup value; the other seven parameters are bound through
                // dgixpq and read after execution.
                SqlParameter pidR = dgixpo(cmd, "@id", wqydmd, attrTypeId);
                SqlParameter pnmeR = dgixpq(cmd, "@name", wqydme);
                SqlParameter pdspR = dgixpq(cmd, "@dispname", wqydmf);
                SqlParameter pdscR = dgixpq(cmd, "@descr", wqydmh);
                SqlParameter pvalR = dgixpq(cmd, "@valtype", wqydmn);
                SqlParameter puomR = dgixpq(cmd, "@uom", wqydmo);
                SqlParameter prngR = dgixpq(cmd, "@rangespec", wqydmp);
                SqlParameter ppidR = dgixpq(cmd, "@packid", wqydmd);
                _ = dgixpk(conn);
                _ = cmd.ExecuteNonQuery();

                // A DBNull @name marks a miss; only on a hit are the other values cast, and a
                // DBNull in any of them still makes its cast throw into the generic catch.
                isFound = !Convert.IsDBNull(pnmeR.Value);
                if (isFound)
                {
                    sAttrType.Id = ((int)pidR.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrType.Name = (string)pnmeR.Value;
                    sAttrType.DisplayName = (string)pdspR.Value;
                    sAttrType.Description = (string)pdscR.Value;
                    // Trailing whitespace is stripped before gujejk converts the stored text into
                    // an AttrValueType.
                    sAttrType.ValueType = rlrgli.gujejk(((string)pvalR.Value).TrimEnd());
                    sAttrType.Uom = (string)puomR.Value;
                    sAttrType.RangeSpec = (string)prngR.Value;
                    sAttrType.PackageId = ((int)ppidR.Value).ToString(CultureInfo.InvariantCulture);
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
            catch (Exception e)
            {
                rlrgli.gujekj(e);
            }
            finally
            {
                _ = dgixpl(conn);
            }

        }
        public void AttrTypeGetDetailsByName(string name, out bool isFound, out AttrTypeRecord sAttrType)
        {
            _ = dgixps();
            qwqhki.cwiber(nameof(name), name, true);

            isFound = false;
            sAttrType = new AttrTypeRecord();
            SqlConnection conn = dgixpj();

            try
            {
                SqlCommand cmd = dgixpm(conn, "up_spdm_attrtype_getdetail_byname");
                SqlParameter pidR = dgixpq(cmd, "@id", wqydmd);
                SqlParameter pnmeR = dgixpo(cmd, "@name", wqydme, name);
                SqlParameter pdspR = dgixpq(cmd, "@dispname", wqydmf);
                SqlParameter pdscR = dgixpq(cmd, "@descr", wqydmh);
                SqlParameter pvalR = dgixpq(cmd, "@valtype", wqydmn);
                SqlParameter puomR = dgixpq(cmd, "@uom", wqydmo);
                SqlParameter prngR = dgixpq(cmd, "@rangespec", wqydmp);
                SqlParameter ppidR = dgixpq(cmd, "@packid", wqydmd);
                _ = dgixpk(conn);
                _ = cmd.ExecuteNonQuery();

                isFound = !Convert.IsDBNull(pidR.Value);
                if (isFound)
                {
                    sAttrType.Id = ((int)pidR.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrType.Name = (string)pnmeR.Value;
                    sAttrType.DisplayName = (string)pdspR.Value;
                    sAttrType.Description = (string)pdscR.Value;
                    sAttrType.ValueType = rlrgli.gujejk(((string)pvalR.Value).TrimEnd());
                    sAttrType.Uom = (string)puomR.Value;
                    sAttrType.RangeSpec = (string)prngR.Value;
                    sAttrType.PackageId = ((int)ppidR.Value).ToString(CultureInfo.InvariantCulture);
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
            catch (Exception e)
            {
                rlrgli.gujekj(e);
            }
            finally
            {
                _ = dgixpl(conn);
            }
        }
        /// <summary>
        /// Takes no arguments and reads every row of up_spdm_attrtype_getlist, columns 0 to 7, into
        /// the same record fields the detail lookups fill.
        /// </summary>
        public void AttrTypeGetList(out AttrTypeRecord[] aAttrTypes)
        {
            _ = dgixps();
            List<AttrTypeRecord> items = new();
            SqlConnection conn = dgixpj();

            try
            {
                SqlCommand cmd = dgixpm(conn, "up_spdm_attrtype_getlist");
                _ = dgixpk(conn);
                using SqlDataReader result = cmd.ExecuteReader();

                while (result.Read())
                {
                    AttrTypeRecord rec = new();
                    rec.Id = result.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    rec.Name = result.GetString(1);
                    rec.DisplayName = result.GetString(2);
                    rec.Description = result.GetString(3);
                    rec.ValueType = rlrgli.gujejk(result.GetString(4).TrimEnd());
                    rec.Uom = result.GetString(5);
                    rec.RangeSpec = result.GetString(6);
                    rec.PackageId = result.GetInt32(7).ToString(CultureInfo.InvariantCulture);
                    items.Add(rec);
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
            catch (Exception e)
            {
                rlrgli.gujekj(e);
            }
            finally
            {
                _ = dgixpl(conn);
            }

            aAttrTypes = items.ToArray();
        }
        public void AttrTypeAddEnum(string id, string enumValue)
        {
            _ = dgixps();
            qwqhki.cwiber(nameof(id), id, true);
            qwqhki.cwiber(nameof(enumValue), enumValue, true);

            _ = dgixpt();
            int attrTypeId = rlrgli.gujekb(id, qwqhki.cwibfg);
            SqlConnection conn = dgixpj();

            try
            {
                SqlCommand cmd = dgixpm(conn, "up_spdm_attrtype_add_enum");
                _ = dgixpo(cmd, "@atid", wqydmd, attrTypeId);
                _ = dgixpo(cmd, "@value", wqydnf, enumValue);
                _ = dgixpo(cmd, "@pos", wqydne, -1);
                _ = dgixpk(conn);
                _ = cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception e)
            {
                rlrgli.gujeki(e, "PDTX_SCM_ATRTP_NEX", () => new IceNetRuntimeException("PDTX_SCM_NOTX_ATRTP_NEX", e, id));
                // The second factory carries enumValue, not the attribute-type id.
                rlrgli.gujeki(e, "PDTX_SCM_ENMVL_AEX", () => new IceNetRuntimeException("PDTX_SCM_NOTX_ENMVL_AEX", e, enumValue));
                rlrgli.gujekj(e);
            }
            finally
            {
                _ = dgixpl(conn);
            }
        }
        public void AttrTypeRemoveEnum(string id, string enumValue)
        {
            _ = dgixps();
            qwqhki.cwiber(nameof(id), id, true);
            qwqhki.cwiber(nameof(enumValue), enumValue, true);

            _ = dgixpt();
            int attrTypeId = rlrgli.gujekb(id, qwqhki.cwibfg);
            SqlConnection conn = dgixpj();

            try
            {
                SqlCommand cmd = dgixpm(conn, "up_spdm_attrtype_remove_enum");
                _ = dgixpo(cmd, "@atid", wqydmd, attrTypeId);
                _ = dgixpo(cmd, "@value", wqydnf, enumValue);
                _ = dgixpk(conn);
                _ = cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception e)
            {
                rlrgli.gujeki(e, "PDTX_SCM_ATRTP_NEX", () => new IceNetRuntimeException("PDTX_SCM_NOTX_ATRTP_NEX", e, id));
                rlrgli.gujeki(e, "PDTX_SCM_ENMVL_NEX", () => new IceNetRuntimeException("PDTX_SCM_NOTX_ENMVL_NEX", e, enumValue));
                rlrgli.gujekj(e);
            }
            finally
            {
                _ = dgixpl(conn);
            }
        }
        /// <summary>
        /// Returns the first column of each row as a string, in the order the rows arrive; nothing
        /// is sorted or deduplicated here.
        /// </summary>
        public void AttrTypeGetEnums(string id, out string[] aEnumValues)
        {
            _ = dgixps();
            qwqhki.cwiber(nameof(id), id, true);

            // This lookup converts the id through cwibfg like the methods that change enums, but
            // does not call dgixpt.
            int attrTypeId = rlrgli.gujekb(id, qwqhki.cwibfg);
            List<string> items = new();
            SqlConnection conn = dgixpj();

            try
            {
                SqlCommand cmd = dgixpm(conn, "up_spdm_attrtype_get_enums");
                _ = dgixpo(cmd, "@atid", wqydmd, attrTypeId);

                _ = dgixpk(conn);
                using SqlDataReader result = cmd.ExecuteReader();

                while (result.Read())
                {
                    string enumValue = result.GetString(0);
                    items.Add(enumValue);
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
            catch (Exception e)
            {
                rlrgli.gujekj(e);
            }
            finally
            {
                _ = dgixpl(conn);
            }

            aEnumValues = items.ToArray();
        }
        /// <summary>
        /// Binds position unchecked to up_spdm_attrtype_enum_setpos, so any range rule for it lives
        /// in the command; failures map to the same NEX codes that AttrTypeRemoveEnum uses.
        /// </summary>
        public void AttrTypeSetEnumPos(string id, string enumValue, int position)
        {
            _ = dgixps();
            qwqhki.cwiber(nameof(id), id, true);
            qwqhki.cwiber(nameof(enumValue), enumValue, true);

            _ = dgixpt();
            int attrTypeId = rlrgli.gujekb(id, qwqhki.cwibfg);
            SqlConnection conn = dgixpj();

            try
            {
                SqlCommand cmd = dgixpm(conn, "up_spdm_attrtype_enum_setpos");
                _ = dgixpo(cmd, "@atid", wqydmd, attrTypeId);
                _ = dgixpo(cmd, "@value", wqydnf, enumValue);
                _ = dgixpo(cmd, "@pos", wqydne, position);
                _ = dgixpk(conn);
                _ = cmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException)
            {
                throw;
            }
            catch (Exception e)
            {
                rlrgli.gujeki(e, "PDTX_SCM_ATRTP_NEX", () => new IceNetRuntimeException("PDTX_SCM_NOTX_ATRTP_NEX", e, id));
                rlrgli.gujeki(e, "PDTX_SCM_ENMVL_NEX", () => new IceNetRuntimeException("PDTX_SCM_NOTX_ENMVL_NEX", e, enumValue));
                rlrgli.gujekj(e);
            }
            finally
            {
                _ = dgixpl(conn);
            }
        }
    }
}
