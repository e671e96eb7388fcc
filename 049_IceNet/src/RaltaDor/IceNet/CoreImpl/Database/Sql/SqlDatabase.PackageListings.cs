/*
 * Lists what belongs to or depends on one package: the packages that depend on it, and its
 * attribute types, object types and relationship types. Each method parses the package id with
 * ParseIntId, so a non-numeric id fails through Guard.PackageIdInvalid before a connection exists.
 * It then runs one stored procedure with @id as its only input and turns each reader row into a
 * record by column ordinal. The connection is opened with ConnOpen right before execution and
 * closed in finally, and none of these methods calls LazyOpen. The library's own exception types
 * pass through, and only the dependent-packages listing maps a database error id, for a missing
 * package.
 */
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database.Implementation;
using System;
using System.Collections.Generic;

#pragma warning disable CA1305

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    public partial class SqlDatabase
    {
        #region 'public' methods
        /// <summary>
        /// Collects the packages the procedure reports as dependent on the given package; no rows
        /// give an empty array.
        /// </summary>
        public void PackageGetDependentPackages(string id, out PackageRecord[] aDependentPackages)
        {
            SignalOnError();

            // precondition checks
            Guard.ArgumentNotEmpty(nameof(id), id);

            // Parsed outside the try, so an invalid id is reported through Guard.PackageIdInvalid
            // and never reaches the error-id mapping below.
            int iId = SqlDatabaseHelper.ParseIntId(id, Guard.PackageIdInvalid);

            List<PackageRecord> otPackages = [];

            SqlConnection con = CreateConnection();

            try
            {
                SqlCommand otCmd = CmdPrep(con, "up_spdm_package_getdependent");

                CmdAddInput(otCmd, "@id", xsbynebqtoqi, iId);

                ConnOpen(con);

                using (SqlDataReader dbReader = otCmd.ExecuteReader())
                {
                    while (dbReader.Read())
                    {
                        // Columns 0 to 4 must be id, name, display name, description and version
                        // in that order; GetString throws if any of them is DBNull.
                        PackageRecord package = default;
                        package.Id = dbReader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        package.Name = dbReader.GetString(1);
                        package.DisplayName = dbReader.GetString(2);
                        package.Description = dbReader.GetString(3);
                        package.Version = dbReader.GetString(4);

                        otPackages.Add(package);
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
                // This is the only listing in this file that maps a database error id, turning a
                // missing package into Guard.PackageNotExist with the caller's id string.
                SqlDatabaseHelper.ThrowOnErrorId(ex, "PDTX_SCM_PACKG_NEX", () => Guard.PackageNotExist(id, ex));
                SqlDatabaseHelper.HandleNativeEx(ex);
            }
            finally
            {
                ConnClose(con);
            }

            // Built after finally, from the rows read before the method leaves normally.
            aDependentPackages = otPackages.ToArray();
        }

        /// <summary>
        /// Returns the attribute types the procedure lists for the package, read with the same
        /// eight-column layout as AttrTypeGetList.
        /// </summary>
        public void PackageGetAttrTypes(string id, out AttrTypeRecord[] aAttrTypes)
        {
            SignalOnError();

            // precondition checks
            Guard.ArgumentNotEmpty(nameof(id), id);

            int iId = SqlDatabaseHelper.ParseIntId(id, Guard.PackageIdInvalid);

            List<AttrTypeRecord> otAttrTypes = [];

            SqlConnection con = CreateConnection();

            try
            {
                SqlCommand otCmd = CmdPrep(con, "up_spdm_package_getattrtypes");

                CmdAddInput(otCmd, "@id", xsbynebqtoqi, iId);

                ConnOpen(con);

                using (SqlDataReader dbReader = otCmd.ExecuteReader())
                {
                    while (dbReader.Read())
                    {
                        AttrTypeRecord attr = default;
                        attr.Id = dbReader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        attr.Name = dbReader.GetString(1);
                        attr.DisplayName = dbReader.GetString(2);
                        attr.Description = dbReader.GetString(3);
                        // Value-type text is trimmed of trailing spaces before parsing, as in the
                        // other attribute-type reads.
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
                // No error id is mapped here, so an unknown package id is handled only by whatever
                // the procedure and HandleNativeEx do.
                SqlDatabaseHelper.HandleNativeEx(ex);
            }
            finally
            {
                ConnClose(con);
            }

            aAttrTypes = otAttrTypes.ToArray();
        }

        /// <summary>
        /// Returns the object types the procedure lists for the package.
        /// </summary>
        public void PackageGetObjTypes(string id, out ObjTypeRecord[] aObjTypes)
        {
            SignalOnError();

            // precondition checks
            Guard.ArgumentNotEmpty(nameof(id), id);

            int iId = SqlDatabaseHelper.ParseIntId(id, Guard.PackageIdInvalid);

            List<ObjTypeRecord> otObjTypes = [];

            SqlConnection con = CreateConnection();

            try
            {
                SqlCommand otCmd = CmdPrep(con, "up_spdm_package_getobjtypes");

                CmdAddInput(otCmd, "@id", xsbynebqtoqi, iId);

                ConnOpen(con);

                using (SqlDataReader dbReader = otCmd.ExecuteReader())
                {
                    while (dbReader.Read())
                    {
                        ObjTypeRecord objType = default;
                        objType.Id = dbReader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        objType.Name = dbReader.GetString(1);
                        objType.DisplayName = dbReader.GetString(2);
                        objType.Description = dbReader.GetString(3);
                        // Columns 4, 5 and 7 are read as booleans and column 6 as the int package
                        // id, so the procedure's column order must match this layout exactly.
                        objType.IsAbstract = dbReader.GetBoolean(4);
                        objType.IsBulk = dbReader.GetBoolean(5);
                        objType.PackageId = dbReader.GetInt32(6).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        objType.IsExtended = dbReader.GetBoolean(7);

                        otObjTypes.Add(objType);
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

            aObjTypes = otObjTypes.ToArray();
        }

        /// <summary>
        /// Returns the relationship types the procedure lists for the package.
        /// </summary>
        public void PackageGetRelTypes(string id, out RelTypeRecord[] aRelTypes)
        {
            SignalOnError();

            // precondition checks
            Guard.ArgumentNotEmpty(nameof(id), id);

            int iId = SqlDatabaseHelper.ParseIntId(id, Guard.PackageIdInvalid);

            List<RelTypeRecord> otRelTypes = [];

            SqlConnection con = CreateConnection();

            try
            {
                SqlCommand otCmd = CmdPrep(con, "up_spdm_package_getreltypes");

                CmdAddInput(otCmd, "@id", xsbynebqtoqi, iId);

                ConnOpen(con);

                using (SqlDataReader dbReader = otCmd.ExecuteReader())
                {
                    while (dbReader.Read())
                    {
                        RelTypeRecord relType = default;
                        relType.Id = dbReader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        relType.Name = dbReader.GetString(1);
                        relType.DisplayName = dbReader.GetString(2);
                        relType.Description = dbReader.GetString(3);
                        relType.DescriptionFrom = dbReader.GetString(4);
                        relType.DescriptionTo = dbReader.GetString(5);
                        // Both cardinality columns are trimmed of trailing spaces before
                        // ParseCardinality, so padded text parses the same as unpadded text.
                        relType.CardinalityFrom = SqlDatabaseHelper.ParseCardinality(dbReader.GetString(6).TrimEnd());
                        relType.CardinalityTo = SqlDatabaseHelper.ParseCardinality(dbReader.GetString(7).TrimEnd());
                        relType.IsOrderedFrom = dbReader.GetBoolean(8);
                        relType.IsOrderedTo = dbReader.GetBoolean(9);
                        // Column 10 is the package id and column 11 a boolean, following the two
                        // ordering flags read from columns 8 and 9.
                        relType.PackageId = dbReader.GetInt32(10).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        relType.IsExtended = dbReader.GetBoolean(11);

                        otRelTypes.Add(relType);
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

            // Like the other listings, the array comes from the rows gathered before the method
            // leaves normally, and is empty rather than null when there were none.
            aRelTypes = otRelTypes.ToArray();
        }
        #endregion 'public' methods
    }
}
