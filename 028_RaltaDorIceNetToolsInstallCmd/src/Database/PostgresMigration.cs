/*
 * Copies a repository's tables from a source database, chosen by service name with Oracle
 * recognised specially, into a PostgreSQL target. DeleteTables and DropXpm empty the target first.
 * MigrateTables then copies ordinary tables, MigrateBlobDataTables copies large content,
 * MigrateXpm creates and fills per-type extended tables, and ReseedTables moves the identity
 * sequences past the copied ids. Each table is read in pages ordered by its key columns into a
 * fresh DataTable. Each page is written either by a binary COPY or by repeated stored-procedure
 * calls carrying 1 MB slices. The source and target connection strings, the parameter prefix and
 * the empty-string value chosen in the constructor are shared by every step, and each step opens
 * its own connections.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Npgsql;
using NpgsqlTypes;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Tools.InstallCmd.Database
{
    /// <summary>
    /// Holds one migration run's settings: the source service name, both connection strings, the
    /// dialect details derived from the source, chunk sizes, the timeout and the batch flag. The
    /// public methods share only these fields, so they can be called one after another on the same
    /// instance.
    /// </summary>
    public class PostgresMigration
    {
        /// <summary>
        /// Receives each generated source SELECT at debug level, so the exact paging SQL for a
        /// table can be inspected when a read fails.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.to.in");

        /// <summary>
        /// Passed to DbItemFactory to open source connections and create source commands. It is
        /// also compared with ORACLE, ORACLEMD and POSTGRESQL to pick dialect details: Oracle
        /// detection in the constructor, and lo_get in MigrateBlobDataTable.
        /// </summary>
        private string m_sourceServiceName;

        /// <summary>
        /// Used only for reads; every page opens a new connection with it.
        /// </summary>
        private string m_sourceConnectionString;

        /// <summary>
        /// Every write, DDL statement, delete and reseed goes to this connection string, and
        /// MigrateXpm also builds its repository from it.
        /// </summary>
        private string m_PostgresConnectionString;

        /// <summary>
        /// Selects the bind-parameter prefix and the empty-string value, NLSSORT ordering for
        /// string keys, skipping the SQL Server minimum-date check, and reading doubles through
        /// GetDouble.
        /// </summary>
        private bool m_isOracle;

        private string m_dbIdPrefix;
        /// <summary>
        /// The starting lower bound when a table's only key column is a string. Oracle treats an
        /// empty string as NULL, and a comparison with NULL matches no row, so a single space is
        /// used there. Other sources start from "".
        /// </summary>
        private string m_dbEmptyString;

        /// <summary>
        /// Converts text that a source returns for a byte[] column into bytes in
        /// MigrateBlobDataTable.
        /// </summary>
        private static readonly Encoding s_UTF8withoutBOM = new UTF8Encoding(false);

        /// <summary>
        /// The steps call PostgreSQL functions as stored procedures and open the repository for XPM,
        /// so the switch is set before Npgsql first reads it, as PostgreSQLDatabaseSetup does.
        /// </summary>
        static PostgresMigration()
        {
            // A static constructor runs once, before any instance is created or any static member
            // is used, so the switch is already set when the first Npgsql connection in this class
            // is made.
            AppContext.SetSwitch("Npgsql.EnableStoredProcedureCompatMode", true);
        }

        /// <summary>
        /// Command timeout for every source page read, in both MigrateTable and
        /// MigrateBlobDataTable. DeleteTables and ReseedTables use their own fixed 3600 seconds
        /// instead.
        /// </summary>
        public int Timeout { get; set; } = 3600;   // seconds
        /// <summary>
        /// Rows fetched per page for most tables. It becomes the n in "FETCH NEXT n ROWS ONLY". Six
        /// tables (t_version through t_attrtype_enum) pass no size and get MigrateTable's default
        /// of 100000.
        /// </summary>
        public int ChunkSizeData { get; set; } = 10000;
        /// <summary>
        /// Rows per page for tables that carry byte[] content, both in MigrateTable and in
        /// MigrateBlobDataTable. With the defaults, a binary page holds a tenth of the rows of a
        /// data page: 1000 against 10000.
        /// </summary>
        public int ChunkSizeBinary { get; set; } = 1000;

        /// <summary>
        /// Stores the three connection inputs and derives the Oracle flag, the parameter prefix and
        /// the empty-string value once. Every later SQL string is built from these.
        /// </summary>
        public PostgresMigration(string sourceServiceName, string sourceConnectionString, string PostgresConnectionString)
        {
            m_sourceServiceName = sourceServiceName;
            m_sourceConnectionString = sourceConnectionString;
            m_PostgresConnectionString = PostgresConnectionString;

            // The comparison ignores case, so "oracle" or "OracleMD" also count as Oracle. Any
            // other name, including POSTGRESQL, takes the "@" prefix and "" as the empty string.
            m_isOracle = string.Equals(sourceServiceName, "ORACLE", StringComparison.OrdinalIgnoreCase)
                ||
                string.Equals(sourceServiceName, "ORACLEMD", StringComparison.OrdinalIgnoreCase)
            ;
            // Oracle binds named parameters with a colon; the other branch uses the "@" form.
            m_dbIdPrefix = m_isOracle ? ":" : "@";
            m_dbEmptyString = m_isOracle ? " " : "";
        }

        /// <summary>
        /// Must be set before DeleteTables, MigrateTables and MigrateBlobDataTables are called.
        /// Each of them reads the flag to add the batch job, dependency and log tables.
        /// </summary>
        public bool IsBatchHub { get; set; }

        #region Delete Tables

        /// <summary>
        /// Empties every listed target table with one multi-statement command. The list runs
        /// roughly in reverse of MigrateTables' insert order: rows that name others, such as
        /// t_attrinst_int with its c_objid, go before t_objinst, and t_version and t_scmts go last.
        /// The t_xo_ and t_xr_ tables are not touched here; DropXpm removes them.
        /// </summary>
        public void DeleteTables()
        {
            var itemFactory = new DbItemFactory("POSTGRESQL");
            using (var conn = itemFactory.CreateConnection(m_PostgresConnectionString))
            {
                conn.Open();

                // Blank lines group the deletes: portal tables, access and ACL tables, file
                // storage tables, instance data, parties, annotations, type definitions, then
                // version rows.
                string sql = @"
                    DELETE FROM t_common_cache;

                    DELETE FROM t_ptl_portletdata;
                    DELETE FROM t_ptl_pagecontent;
                    DELETE FROM t_ptl_page;
                    DELETE FROM t_ptl_portlet;

                    DELETE FROM t_aspsid;
                    DELETE FROM t_favfolder;
                    DELETE FROM t_favobj;
                    DELETE FROM t_project;
                    DELETE FROM t_pol_qlass;
                    DELETE FROM t_fol_qlass;
                    DELETE FROM t_obj_qlass;
                    DELETE FROM t_quali;
                    DELETE FROM t_pck_acl;
                    DELETE FROM t_pty_acl;
                    DELETE FROM t_fol_acl;
                    DELETE FROM t_obj_acl;
                    DELETE FROM t_pol_acl;
                    DELETE FROM t_sys_acl;
                    DELETE FROM t_policy_obj_ass;
                    DELETE FROM t_policy;
                    DELETE FROM t_policy_class;
                    DELETE FROM t_sys_auth;

                    DELETE FROM t_alias_object;
                    DELETE FROM t_alias_folder;
                    DELETE FROM t_numberrange_ctr;
                    DELETE FROM t_numberrange;
                    DELETE FROM t_fctrack;
                    DELETE FROM t_dbfcontent;
                    DELETE FROM t_file;
                    DELETE FROM t_filecontent;
                    DELETE FROM t_vaultparam;
                    DELETE FROM t_vault;

                    DELETE FROM t_trail;
                    DELETE FROM t_lock;
                    DELETE FROM t_attrinst_r_bulk;
                    DELETE FROM t_attrinst_r_date;
                    DELETE FROM t_attrinst_r_real;
                    DELETE FROM t_attrinst_r_int;
                    DELETE FROM t_attrinst_r;
                    DELETE FROM t_attrinst_table;
                    DELETE FROM t_attrinst_bulk;
                    DELETE FROM t_attrinst_date;
                    DELETE FROM t_attrinst_real;
                    DELETE FROM t_attrinst_int;
                    DELETE FROM t_attrinst;
                    DELETE FROM t_relinst;
                    DELETE FROM t_objinst;
                    DELETE FROM t_folder;

                    DELETE FROM t_member_cache;
                    DELETE FROM t_member;
                    DELETE FROM t_party;
                    DELETE FROM t_partyinfo;

                    DELETE FROM t_ann_attrdef_r_ass;
                    DELETE FROM t_ann_attrdef_ass;
                    DELETE FROM t_ann_reltype_ass;
                    DELETE FROM t_ann_objtype_ass;
                    DELETE FROM t_ann_attrtype_ass;
                    DELETE FROM t_ann_package_ass;
                    DELETE FROM t_ann_attrinst_table;
                    DELETE FROM t_ann_attrinst_bulk;
                    DELETE FROM t_ann_attrinst_date;
                    DELETE FROM t_ann_attrinst_real;
                    DELETE FROM t_ann_attrinst_int;
                    DELETE FROM t_ann_attrinst;
                    DELETE FROM t_ann_objinst;

                    DELETE FROM t_attrdef_r;
                    DELETE FROM t_roletype;
                    DELETE FROM t_reltype;
                    DELETE FROM t_attrdef;
                    DELETE FROM t_objtype_cache;
                    DELETE FROM t_inherit;
                    DELETE FROM t_objtype;
                    DELETE FROM t_attrtype_enum;
                    DELETE FROM t_attrtype;
                    DELETE FROM t_packdepend;
                    DELETE FROM t_package;

                    DELETE FROM t_scmts;
                    DELETE FROM t_version;
                    ";
                // Insert at position 0 puts the batch deletes before everything else, with
                // dependencies and logs ahead of t_batch_job itself.
                if (IsBatchHub)
                {
                    sql = sql.Insert(0, @"                        
                        DELETE FROM t_batch_jobdep;
                        DELETE FROM t_batch_joblog;
                        DELETE FROM t_batch_job;
                        ");
                }

                // All statements travel in one command, so one execution clears the whole target.
                using (var cmd = itemFactory.CreateCommand(sql, conn))
                {
                    // The fixed hour applies here regardless of the Timeout property.
                    cmd.CommandTimeout = 3600;  // seconds
                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region Reseed Tables

        /// <summary>
        /// Call after MigrateTables. Ids are copied explicitly, so each identity sequence is still
        /// where it started. SETVAL moves it to the column's current maximum, so the next generated
        /// id follows the copied ones. Example: if t_objinst holds c_id up to 5000, the next insert
        /// gets 5001. Only the tables listed here are realigned.
        /// </summary>
        public void ReseedTables()
        {
            var itemFactory = new DbItemFactory("POSTGRESQL");
            using (var conn = itemFactory.CreateConnection(m_PostgresConnectionString))
            {
                conn.Open();

                // pg_get_serial_sequence finds the sequence behind each table's c_id column, and
                // the subquery supplies its highest value.
                string sql = @"
                    SELECT SETVAL(pg_get_serial_sequence('t_ptl_page', 'c_id'), (SELECT MAX(c_id) FROM t_ptl_page));
                    SELECT SETVAL(pg_get_serial_sequence('t_ptl_portlet', 'c_id'), (SELECT MAX(c_id) FROM t_ptl_portlet));
                    
                    SELECT SETVAL(pg_get_serial_sequence('t_project', 'c_id'), (SELECT MAX(c_id) FROM t_project));
                    SELECT SETVAL(pg_get_serial_sequence('t_quali', 'c_id'), (SELECT MAX(c_id) FROM t_quali));
                    SELECT SETVAL(pg_get_serial_sequence('t_sys_auth', 'c_id'), (SELECT MAX(c_id) FROM t_sys_auth));

                    SELECT SETVAL(pg_get_serial_sequence('t_policy_class', 'c_id'), (SELECT MAX(c_id) FROM t_policy_class));
                    SELECT SETVAL(pg_get_serial_sequence('t_policy', 'c_id'), (SELECT MAX(c_id) FROM t_policy));

                    SELECT SETVAL(pg_get_serial_sequence('t_numberrange', 'c_id'), (SELECT MAX(c_id) FROM t_numberrange));
                    SELECT SETVAL(pg_get_serial_sequence('t_filecontent', 'c_id'), (SELECT MAX(c_id) FROM t_filecontent));
                    SELECT SETVAL(pg_get_serial_sequence('t_vault', 'c_id'), (SELECT MAX(c_id) FROM t_vault));

                    SELECT SETVAL(pg_get_serial_sequence('t_relinst', 'c_id'), (SELECT MAX(c_id) FROM t_relinst));
                    SELECT SETVAL(pg_get_serial_sequence('t_objinst', 'c_id'), (SELECT MAX(c_id) FROM t_objinst));
                    SELECT SETVAL(pg_get_serial_sequence('t_folder', 'c_id'), (SELECT MAX(c_id) FROM t_folder));

                    SELECT SETVAL(pg_get_serial_sequence('t_partyinfo', 'c_id'), (SELECT MAX(c_id) FROM t_partyinfo));

                    SELECT SETVAL(pg_get_serial_sequence('t_ann_objinst', 'c_id'), (SELECT MAX(c_id) FROM t_ann_objinst));

                    SELECT SETVAL(pg_get_serial_sequence('t_attrdef_r', 'c_id'), (SELECT MAX(c_id) FROM t_attrdef_r));
                    SELECT SETVAL(pg_get_serial_sequence('t_reltype', 'c_id'), (SELECT MAX(c_id) FROM t_reltype));
                    SELECT SETVAL(pg_get_serial_sequence('t_attrdef', 'c_id'), (SELECT MAX(c_id) FROM t_attrdef));
                    SELECT SETVAL(pg_get_serial_sequence('t_objtype', 'c_id'), (SELECT MAX(c_id) FROM t_objtype));
                    SELECT SETVAL(pg_get_serial_sequence('t_attrtype', 'c_id'), (SELECT MAX(c_id) FROM t_attrtype));
                    SELECT SETVAL(pg_get_serial_sequence('t_package', 'c_id'), (SELECT MAX(c_id) FROM t_package));
                    ";

                // Like DeleteTables, this sends every SETVAL in a single command on one
                // connection.
                using (var cmd = itemFactory.CreateCommand(sql, conn))
                {
                    cmd.CommandTimeout = 3600;  // seconds
                    cmd.ExecuteNonQuery();
                }
            }
        }
        #endregion



        #region Table Migration

        /// <summary>
        /// Copies the ordinary tables one at a time, in a fixed order that puts type definitions
        /// before instances, and instances before ACLs, portal data and batch jobs. Each call
        /// finishes its whole table before the next starts. The large-content tables t_dbfcontent,
        /// t_trail and t_batch_joblog are left to MigrateBlobDataTables.
        /// </summary>
        public void MigrateTables()
        {
            #region Version, SCMTS, Package, Package Depend, Attribute Type, Attribute Type Enum, Object Type, Inherit, Object Type Cache, Attribute Definition, Role Type, Relation Type, Attribute Definition Relation

            // No column is marked IsId, so MigrateTable issues a single SELECT without WHERE or
            // FETCH and copies all rows in one page.
            MigrateTable(new TableSpec()
            {
                Name = "t_version",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_item", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_version", IsId = false, Type = typeof(string) }
                }
            });

            // c_id is a string here but is not marked as a key, so this table is also read unpaged
            // in one pass.
            MigrateTable(new TableSpec()
            {
                Name = "t_scmts",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_timestamp", IsId = false, Type = typeof(DateTime) }
                }
            });

            // No chunk size is passed, so pages hold up to MigrateTable's default of 100000 rows.
            MigrateTable(new TableSpec()
            {
                Name = "t_package",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_dispname", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_version", IsId = false, Type = typeof(string) }
                }
            });

            // Two key columns select the composite paging condition, ordered by c_depsrcid and
            // then c_deptgtid.
            MigrateTable(new TableSpec()
            {
                Name = "t_packdepend",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_depsrcid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_deptgtid", IsId = true, Type = typeof(int) }
                }
            });

            MigrateTable(new TableSpec()
            {
                Name = "t_attrtype",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_dispname", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_type", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_uom", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_rangespec", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_packid", IsId = false, Type = typeof(int) }
                }
            });

            // Without a key column, the whole table is read in one SELECT.
            MigrateTable(new TableSpec()
            {
                Name = "t_attrtype_enum",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_atid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_pos", IsId = false, Type = typeof(int) }
                }
            });

            // From here on, tables pass ChunkSizeData explicitly, so the property controls their
            // page size.
            MigrateTable(new TableSpec()
            {
                Name = "t_objtype",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_dispname", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_abstract", IsId = false, Type = typeof(bool) },
                    new ColumnSpec() { Name = "c_bulk", IsId = false, Type = typeof(bool) },
                    new ColumnSpec() { Name = "c_extended", IsId = false, Type = typeof(bool) },
                    new ColumnSpec() { Name = "c_packid", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            // A pair key, paged on (c_super, c_sub).
            MigrateTable(new TableSpec()
            {
                Name = "t_inherit",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_super", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_sub", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_objtype_cache",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objtypeid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_subtypeid", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_attrdef",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_dispname", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_storagetype", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_indexed", IsId = false, Type = typeof(bool) },
                    new ColumnSpec() { Name = "c_objtypeid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_attrtypeid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_pos", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_reltype",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_dispname", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descrfrom", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descrto", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_cardfrom", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_cardto", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_orderedfrom", IsId = false, Type = typeof(bool) },
                    new ColumnSpec() { Name = "c_orderedto", IsId = false, Type = typeof(bool) },
                    new ColumnSpec() { Name = "c_extended", IsId = false, Type = typeof(bool) },
                    new ColumnSpec() { Name = "c_packid", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            // No key column, so it is read in one unpaged pass despite the chunk size passed.
            MigrateTable(new TableSpec()
            {
                Name = "t_roletype",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objtypeid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_reltypeid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_direction", IsId = false, Type = typeof(string) }
                }
            }, ChunkSizeData);

            // Same layout as t_attrdef, except that it points at a relation type through
            // c_reltypeid.
            MigrateTable(new TableSpec()
            {
                Name = "t_attrdef_r",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_dispname", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_storagetype", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_indexed", IsId = false, Type = typeof(bool) },
                    new ColumnSpec() { Name = "c_reltypeid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_attrtypeid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_pos", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);
            #endregion


            #region Annotation, Partyinfo, Party, Member, Member_Cache, Folder, Object Instance, Relation Instance, Attribute Instance

            // Annotation objects are copied before their attribute and association tables below,
            // which carry c_objid.
            MigrateTable(new TableSpec()
            {
                Name = "t_ann_objinst",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_objtypeid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_packid", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            // Keyed on (c_attrdefid, c_objid), so pages advance through attribute definition first
            // and object second.
            MigrateTable(new TableSpec()
            {
                Name = "t_ann_attrinst",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(string) }
                }
            }, ChunkSizeData);

            // The long type makes the DataTable hold Int64 values, which the binary COPY writes as
            // 64-bit integers.
            MigrateTable(new TableSpec()
            {
                Name = "t_ann_attrinst_int",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(long) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_ann_attrinst_real",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(double) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_ann_attrinst_date",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(DateTime) }
                }
            }, ChunkSizeData);

            // The byte[] content travels through the ordinary COPY path, unlike the blob tables,
            // so each page keeps all its values in memory. The smaller ChunkSizeBinary page limits
            // that.
            MigrateTable(new TableSpec()
            {
                Name = "t_ann_attrinst_bulk",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_content", IsId = false, Type = typeof(byte[]) }
                }
            }, ChunkSizeBinary);

            MigrateTable(new TableSpec()
            {
                Name = "t_ann_attrinst_table",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_content", IsId = false, Type = typeof(byte[]) }
                }
            }, ChunkSizeBinary);

            MigrateTable(new TableSpec()
            {
                Name = "t_ann_package_ass",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_packid", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_ann_attrtype_ass",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_attrtypeid", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_ann_objtype_ass",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objtypeid", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_ann_reltype_ass",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_reltypeid", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_ann_attrdef_ass",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_ann_attrdef_r_ass",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            // Party info rows are copied ahead of t_party and the other tables that refer to party
            // ids.
            MigrateTable(new TableSpec()
            {
                Name = "t_partyinfo",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) }
                }
            }, ChunkSizeData);

            // Several DateTime columns here go through the DateTime branch of MigrateTable,
            // including the SQL Server minimum-date mapping.
            MigrateTable(new TableSpec()
            {
                Name = "t_party",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_type", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_externalid", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_pwdhash", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_pwdsalt", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_inactive", IsId = false, Type = typeof(bool) },
                    new ColumnSpec() { Name = "c_lastactive", IsId = false, Type = typeof(DateTime) },
                    new ColumnSpec() { Name = "c_crtd_by", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },
                    new ColumnSpec() { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_member",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_roleid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_memberid", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_member_cache",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_userid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_partyid", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            // MigrateTable recognises this table by name and switches the target session to
            // replica mode around the COPY, because c_parentid refers back into t_folder.
            MigrateTable(new TableSpec()
            {
                Name = "t_folder",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_parentid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_pos", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_crtd_by", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },
                    new ColumnSpec() { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) }
                }
            }, ChunkSizeData);

            // Object instances follow folders because each one carries a c_folderid.
            MigrateTable(new TableSpec()
            {
                Name = "t_objinst",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_objtypeid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_folderid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_crtd_by", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },
                    new ColumnSpec() { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_relinst",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_reltypeid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objfromid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objtoid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_posfrom", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_posto", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_crtd_by", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },
                    new ColumnSpec() { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) }
                }
            }, ChunkSizeData);

            // The string-valued attribute rows. A NULL c_value becomes "" on reading, because this
            // spec doesn't set IsXpmAttr.
            MigrateTable(new TableSpec()
            {
                Name = "t_attrinst",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(string) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_attrinst_int",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(long) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_attrinst_real",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(double) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_attrinst_date",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(DateTime) }
                }
            }, ChunkSizeData);

            // Copied with ChunkSizeBinary because each row carries a byte[] content value.
            MigrateTable(new TableSpec()
            {
                Name = "t_attrinst_bulk",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_content", IsId = false, Type = typeof(byte[]) }
                }
            }, ChunkSizeBinary);

            MigrateTable(new TableSpec()
            {
                Name = "t_attrinst_table",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_content", IsId = false, Type = typeof(byte[]) }
                }
            }, ChunkSizeBinary);

            MigrateTable(new TableSpec()
            {
                Name = "t_attrinst_r",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_relid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(string) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_attrinst_r_int",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_relid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(long) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_attrinst_r_real",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_relid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(double) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_attrinst_r_date",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_relid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(DateTime) }
                }
            }, ChunkSizeData);

            // Keyed only by c_relid, so paging uses the single-column integer condition starting
            // above -1.
            MigrateTable(new TableSpec()
            {
                Name = "t_attrinst_r_bulk",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_relid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_content", IsId = false, Type = typeof(byte[]) }
                }
            }, ChunkSizeBinary);

            // One lock row per object, paged on c_objid.
            MigrateTable(new TableSpec()
            {
                Name = "t_lock",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_userid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_timestamp", IsId = false, Type = typeof(DateTime) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_vault",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_dispname", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_vaulttype", IsId = false, Type = typeof(int) },
                }
            }, ChunkSizeData);

            // No key column, so all parameter rows are read in one pass.
            MigrateTable(new TableSpec()
            {
                Name = "t_vaultparam",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_vaultid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(string) },
                }
            }, ChunkSizeData);

            // Carries file metadata only; the content itself lives in t_dbfcontent, which
            // MigrateBlobDataTables copies.
            MigrateTable(new TableSpec()
            {
                Name = "t_filecontent",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_vaultid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_uuid", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_size", IsId = false, Type = typeof(long) },
                    new ColumnSpec() { Name = "c_hash", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_cryptokey", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_crtd_by", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },
                    new ColumnSpec() { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) }
                }
            }, ChunkSizeData);

            // A single string key. Paging starts from the empty-string value, and for an Oracle
            // source both the comparison and the ordering go through NLSSORT with BINARY.
            MigrateTable(new TableSpec()
            {
                Name = "t_fctrack",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_uuid", IsId = true, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_vaultname", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_path", IsId = false, Type = typeof(string) }
                }
            }, ChunkSizeData);

            // c_version is a long key column. When MigrateTable stores it as the next lower bound
            // it goes through Convert.ToInt32, which throws OverflowException for a value above
            // Int32.MaxValue.
            MigrateTable(new TableSpec()
            {
                Name = "t_file",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_version", IsId = true, Type = typeof(long) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_filename", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_contentid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_crtd_by", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },
                    new ColumnSpec() { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_numberrange",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_dispname", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_minval", IsId = false, Type = typeof(long) },
                    new ColumnSpec() { Name = "c_maxval", IsId = false, Type = typeof(long) }
                }
            }, ChunkSizeData);

            // Counter values are long, so they are copied as 64-bit integers.
            MigrateTable(new TableSpec()
            {
                Name = "t_numberrange_ctr",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_nextval", IsId = false, Type = typeof(long) }
                }
            }, ChunkSizeData);

            // Keyed by the string alias, so this uses the string paging path like t_fctrack.
            MigrateTable(new TableSpec()
            {
                Name = "t_alias_folder",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_aliasid", IsId = true, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_id", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_alias_object",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_aliasid", IsId = true, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_id", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            #endregion


            #region AuthObject, Policy Class, Policy, Policy-Object Assignment, System ACL, Object ACL, Folder ACL, Policy ACL, Party ACL, Package ACL, Qualification, Object Qualification, Folder Qualification, Policy Qualification

            // Authorisation objects come before the ACL tables that reference c_authid.
            MigrateTable(new TableSpec()
            {
                Name = "t_sys_auth",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_policy_class",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_dispname", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_policy",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_classid", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_policy_obj_ass",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_policyid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            // The ACL tables share one shape: a (party, target) pair key plus an integer c_auth.
            MigrateTable(new TableSpec()
            {
                Name = "t_sys_acl",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_partyid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_authid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_auth", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_obj_acl",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_partyid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_auth", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_fol_acl",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_partyid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_folderid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_auth", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_pol_acl",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_partyid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_policyid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_auth", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_pty_acl",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_partyid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_authptyid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_auth", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_pck_acl",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_partyid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_packid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_auth", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_quali",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_dispname", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) }
                }
            }, ChunkSizeData);

            // Three key columns select the three-part paging condition, ordered by object,
            // qualification and party.
            MigrateTable(new TableSpec()
            {
                Name = "t_obj_qlass",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_qualiid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_partyid", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_fol_qlass",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_folderid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_qualiid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_partyid", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_pol_qlass",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_policyid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_qualiid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_partyid", IsId = true, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_project",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_folderid", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            #endregion


            #region Favorites, SID Mapping

            // Favorites are keyed per user and object, with a free-text description.
            MigrateTable(new TableSpec()
            {
                Name = "t_favobj",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_userid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_favfolder",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_userid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_folderid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) }
                }
            }, ChunkSizeData);

            // Keyed by the integer c_uid.
            MigrateTable(new TableSpec()
            {
                Name = "t_aspsid",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_uid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_sid", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_timestamp", IsId = false, Type = typeof(DateTime) }
                }
            }, ChunkSizeData);

            #endregion


            #region Portlets

            // Portlets are copied before pages and page contents, which refer to c_portletid.
            MigrateTable(new TableSpec()
            {
                Name = "t_ptl_portlet",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_dispname", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_type", IsId = false, Type = typeof(string) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_ptl_page",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_userid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_pos", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            MigrateTable(new TableSpec()
            {
                Name = "t_ptl_pagecontent",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_pageid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_portletid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_pos", IsId = false, Type = typeof(int) }
                }
            }, ChunkSizeData);

            // No key column, so all portlet data is read in one unpaged pass.
            MigrateTable(new TableSpec()
            {
                Name = "t_ptl_portletdata",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_userid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_portletid", IsId = false, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_name", IsId = false, Type = typeof(string) },
                    new ColumnSpec() { Name = "c_value", IsId = false, Type = typeof(string) }
                }
            }, ChunkSizeData);
            #endregion


            #region Batch

            // Batch tables exist only on a batch hub. t_batch_joblog is handled by
            // MigrateBlobDataTables under the same flag.
            if (IsBatchHub)
            {
                // c_lane is a long and c_smtd_on a DateTime; both keep their spec types through
                // the COPY.
                MigrateTable(new TableSpec()
                {
                    Name = "t_batch_job",
                    Columns = new List<ColumnSpec>()
                    {
                        new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                        new ColumnSpec() { Name = "c_queueid", IsId = false, Type = typeof(int) },
                        new ColumnSpec() { Name = "c_lane", IsId = false, Type = typeof(long) },
                        new ColumnSpec() { Name = "c_uuid", IsId = false, Type = typeof(string) },
                        new ColumnSpec() { Name = "c_status", IsId = false, Type = typeof(int) },
                        new ColumnSpec() { Name = "c_priority", IsId = false, Type = typeof(int) },
                        new ColumnSpec() { Name = "c_smtd_on", IsId = false, Type = typeof(DateTime) }
                    }
                }, ChunkSizeData);

                // A job-pair key, paged on (c_fromjobid, c_tojobid).
                MigrateTable(new TableSpec()
                {
                    Name = "t_batch_jobdep",
                    Columns = new List<ColumnSpec>()
                    {
                        new ColumnSpec() { Name = "c_fromjobid", IsId = true, Type = typeof(int) },
                        new ColumnSpec() { Name = "c_tojobid", IsId = true, Type = typeof(int) }
                    }
                }, ChunkSizeData);
            }
            #endregion
        }

        /// <summary>
        /// Copies the tables whose second column holds potentially large binary content. Rows are
        /// not sent through COPY; each one goes through target stored procedures in 1 MB slices.
        /// The batch log is included only when IsBatchHub is set.
        /// </summary>
        public void MigrateBlobDataTables()
        {
            // The only table that also gets the prepare procedure in WriteBlobData before its
            // content is appended.
            MigrateBlobDataTable(new TableSpec()
            {
                Name = "t_dbfcontent",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_contentid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_content", IsId = false, Type = typeof(byte[]) }
                }
            }, ChunkSizeBinary);

            // Audit trail content, appended per object through the trail procedure.
            MigrateBlobDataTable(new TableSpec()
            {
                Name = "t_trail",
                Columns = new List<ColumnSpec>()
                {
                    new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec() { Name = "c_content", IsId = false, Type = typeof(byte[]) }
                }
            }, ChunkSizeBinary);

            if (IsBatchHub)
            {
                // The content column here is c_log rather than c_content. WriteBlobData reads it
                // by position, so the name doesn't matter there.
                MigrateBlobDataTable(new TableSpec()
                {
                    Name = "t_batch_joblog",
                    Columns = new List<ColumnSpec>()
                    {
                        new ColumnSpec() { Name = "c_objid", IsId = true, Type = typeof(int) },
                        new ColumnSpec() { Name = "c_log", IsId = false, Type = typeof(byte[]) }
                    }
                }, ChunkSizeBinary);
            }
        }

        /// <summary>
        /// Copies one table by keyset paging. It reads up to chunkSize rows whose key is above the
        /// last key seen, in key order, then writes them to the target with a binary COPY, and
        /// repeats until a read returns no rows. Each page uses new source and target connections.
        /// Up to three key columns are handled. A spec with no key column is read once, unpaged.
        /// The column order in tableSpec fixes the SELECT list, the reader ordinals, the DataTable
        /// layout and the COPY list alike.
        /// </summary>
        private void MigrateTable(TableSpec tableSpec, int chunkSize = 100000)
        {
            Console.WriteLine("Migrating table {0}...", tableSpec.Name);

            // Erstelle Datenbankstatement

            var sb = new StringBuilder();
            // The SELECT list follows spec order, so reader ordinal i matches tableSpec.Columns[i]
            // in the read loop. For t_lock it reads "SELECT c_objid, c_userid, c_timestamp".
            sb.Append("SELECT");
            for (int i = 0; i < tableSpec.Columns.Count; ++i)
            {
                sb.Append((i == 0 ? "" : ",") + " " + tableSpec.Columns[i].Name);
            }
            sb.AppendLine();
            // The table name is used verbatim, so source and target tables must share names.
            sb.AppendLine("FROM " + tableSpec.Name);

            // Key columns keep their spec order; the first one marked IsId is the major sort key
            // and id1 always binds to it.
            var idColumns = tableSpec.Columns.Where(c => c.IsId).ToList();

            // A page's last row must be the greatest key under the same order the next WHERE
            // compares with. Otherwise rows would be skipped or repeated between pages.
            if (idColumns.Count == 1)
            {
                // for oracle and required id dertermined by a string column, tweak the statement by using a non-linguistic sorting
                if (m_isOracle && idColumns[0].Type == typeof(string))
                {
                    // NLSSORT with BINARY gives the comparison and the ORDER BY the same byte-wise
                    // key, so the last string of a page is the right lower bound for the next
                    // page.
                    sb.AppendLine("WHERE NLSSORT(" + idColumns[0].Name + ", 'NLS_SORT=BINARY') > NLSSORT(" + m_dbIdPrefix + @"id1, 'NLS_SORT=BINARY')");
                    sb.AppendLine("ORDER BY NLSSORT(" + idColumns[0].Name + ", 'NLS_SORT=BINARY')");
                    // The standard row-limiting clause takes the first chunkSize rows of the
                    // ordered result. With the default 10000 it reads "OFFSET 0 ROWS FETCH NEXT
                    // 10000  ROWS ONLY".
                    sb.AppendLine("OFFSET 0 ROWS FETCH NEXT " + chunkSize.ToString() + " " + " ROWS ONLY");
                }
                else
                {
                    // For an integer key the first page starts above -1, so it returns every key
                    // of 0 or more.
                    sb.AppendLine("WHERE " + idColumns[0].Name + " > " + m_dbIdPrefix + @"id1");
                    sb.AppendLine("ORDER BY " + idColumns[0].Name);
                    sb.AppendLine("OFFSET 0 ROWS FETCH NEXT " + chunkSize.ToString() + " " + " ROWS ONLY");
                }
            }
            else if (idColumns.Count == 2)
            {
                // AND binds tighter than OR, so this reads c1 > id1 OR (c1 = id1 AND c2 > id2).
                // Example for t_member: if a page ends at (12, 340), the next page continues with
                // role 12 and members above 340, then with roles above 12.
                sb.AppendLine("WHERE " + idColumns[0].Name + " > " + m_dbIdPrefix + @"id1 OR " + idColumns[0].Name + " = " + m_dbIdPrefix + @"id1_ AND " + idColumns[1].Name + " > " + m_dbIdPrefix + @"id2");
                sb.AppendLine("ORDER BY " + idColumns[0].Name + ", " + idColumns[1].Name);
                sb.AppendLine("OFFSET 0 ROWS FETCH NEXT " + chunkSize.ToString() + " ROWS ONLY");
            }
            else if (idColumns.Count == 3)
            {
                // The three-column condition follows the same pattern as the two-column one, with
                // a last branch that requires c1 = id1 and c2 = id2 together with c3 > id3.
                // The parameters id1__ and id2_ carry the same values as id1 and id2 under
                // distinct names.
                sb.AppendLine("WHERE " + idColumns[0].Name + " > " + m_dbIdPrefix + @"id1 OR " + idColumns[0].Name + " = " + m_dbIdPrefix + @"id1_ AND " + idColumns[1].Name + " > " + m_dbIdPrefix + @"id2 OR " + idColumns[0].Name + " = " + m_dbIdPrefix + @"id1__ AND " + idColumns[1].Name + " = " + m_dbIdPrefix + @"id2_ AND " + idColumns[2].Name + " > " + m_dbIdPrefix + @"id3");
                // Example for t_obj_qlass: a page ending at (5, 2, 9) continues with objects above
                // 5, object 5 with qualifications above 2, or object 5, qualification 2 with
                // parties above 9.
                sb.AppendLine("ORDER BY " + idColumns[0].Name + ", " + idColumns[1].Name + ", " + idColumns[2].Name);
                sb.AppendLine("OFFSET 0 ROWS FETCH NEXT " + chunkSize.ToString() + " ROWS ONLY");
            }

            // The SQL text stays the same for every page; only the bound key values change.
            var sql = sb.ToString();
            s_pLog.DebugFormat("SQL:\n{0}\n", sql);

            // read data from source database
            DbItemFactory sourceDbItemFactory = new DbItemFactory(m_sourceServiceName);
            // The first lower bound is "" (or " " for Oracle) when the only key is a string, and
            // -1 otherwise. So t_fctrack starts from the empty-string value and t_objinst from -1.
            object sqlid1 = idColumns.Count == 1 && idColumns[0].Type == typeof(string) ? m_dbEmptyString : -1;
            // Lower bounds for the second and third key columns, which also start at -1. They stay
            // -1 for tables with fewer keys and only show up in the progress output.
            int sqlid2 = -1;
            int sqlid3 = -1;
            bool finished = false;
            // Each pass reads one page from the source and writes it to the target.
            while (!finished)
            {
                // Erstelle DataTable zum migrieren

                var table = new DataTable(tableSpec.Name);
                foreach (var column in tableSpec.Columns)
                {
                    // Typed columns make each cell hold the spec's .NET type. The binary COPY
                    // later writes each value in the format of that type.
                    table.Columns.Add(new DataColumn(column.Name, column.Type));
                }

                // The source connection is opened and closed within each page, so no reader stays
                // open while the target is being written.
                using (var conn = sourceDbItemFactory.CreateConnection(m_sourceConnectionString))
                {
                    conn.Open();

                    using (var cmd = sourceDbItemFactory.CreateCommand(sql, conn))
                    {
                        // The parameter sets mirror the WHERE branches above. Separate names carry
                        // the same value where the SQL uses it more than once.
                        if (idColumns.Count >= 1)
                        {
                            sourceDbItemFactory.AddDataParameter(cmd, m_dbIdPrefix + @"id1", sqlid1);
                        }
                        if (idColumns.Count >= 2)
                        {
                            sourceDbItemFactory.AddDataParameter(cmd, m_dbIdPrefix + @"id1_", sqlid1);
                            sourceDbItemFactory.AddDataParameter(cmd, m_dbIdPrefix + @"id2", sqlid2);
                        }
                        if (idColumns.Count == 3)
                        {
                            sourceDbItemFactory.AddDataParameter(cmd, m_dbIdPrefix + @"id1__", sqlid1);
                            sourceDbItemFactory.AddDataParameter(cmd, m_dbIdPrefix + @"id2_", sqlid2);
                            sourceDbItemFactory.AddDataParameter(cmd, m_dbIdPrefix + @"id3", sqlid3);
                        }

                        // Applied per page, so a large table may take many times this long in
                        // total.
                        cmd.CommandTimeout = Timeout;   // seconds

                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var row = table.NewRow();
                                for (int i = 0; i < tableSpec.Columns.Count; ++i)
                                {
                                    // Extended-table attributes keep a NULL as DBNull instead of
                                    // being turned into "" by the string branch.
                                    if (tableSpec.Columns[i].IsXpmAttr && reader.IsDBNull(i))
                                    {
                                        row[tableSpec.Columns[i].Name] = Convert.DBNull; // on insert nothing is set, so the database sets NULL
                                    }
                                    else if (tableSpec.Columns[i].Type == typeof(string))
                                    {
                                        // For other string columns a NULL becomes "". With an
                                        // Oracle source, empty strings arrive as NULL and so
                                        // reappear as "" in the target.
                                        row[tableSpec.Columns[i].Name] = reader.IsDBNull(i) ? "" : reader.GetString(i);
                                    }
                                    else if (tableSpec.Columns[i].Type == typeof(DateTime))
                                    {
                                        // Date values pass through DateTimeUtils.AsUtc before
                                        // storage.
                                        var dtm = DateTimeUtils.AsUtc(reader.GetDateTime(i));

                                        // Applies to every source that is not Oracle, including
                                        // SQL Server and PostgreSQL sources.
                                        if (!m_isOracle && dtm == (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue)
                                        {
                                            // queuing routines on MSSQL quietly set out-of-range datetimes to MSSQL's min
                                            dtm = DateTime.MinValue;
                                        }

                                        row[tableSpec.Columns[i].Name] = dtm;
                                    }
                                    else if (tableSpec.Columns[i].Type == typeof(double) && m_isOracle)
                                    {
                                        // For an Oracle source, GetDouble asks the reader for a
                                        // double instead of the provider's default value type.
                                        row[tableSpec.Columns[i].Name] = reader.GetDouble(i);
                                    }
                                    else
                                    {
                                        // Ints, longs, bools, byte arrays and non-Oracle doubles
                                        // go through GetValue, and a NULL arrives as DBNull.
                                        // Storing the value in the typed DataColumn converts it to
                                        // the spec type.
                                        row[tableSpec.Columns[i].Name] = reader.GetValue(i);
                                    }
                                }
                                // Rows keep the source's key order, which the lower-bound update
                                // below relies on.
                                table.Rows.Add(row);
                            }
                        }
                    } 
                }



                // A table without key columns finishes after its single read. A paged table
                // finishes when a page comes back empty. That empty page still goes through the
                // COPY below with zero rows.
                if (idColumns.Count == 0 || table.Rows.Count == 0)
                {
                    finished = true;
                }
                else
                {
                    if (idColumns.Count >= 1)
                    {
                        // Because the page is sorted ascending, its last row holds the greatest
                        // keys, and these become the lower bounds for the next page.
                        sqlid1 = table.Rows[table.Rows.Count - 1][idColumns[0].Name];
                    }
                    if (idColumns.Count >= 2)
                    {
                        // Key columns after the first are converted with Convert.ToInt32, so they
                        // must be integers within Int32 range.
                        sqlid2 = Convert.ToInt32(table.Rows[table.Rows.Count - 1][idColumns[1].Name]);
                    }
                    if (idColumns.Count == 3)
                    {
                        sqlid3 = Convert.ToInt32(table.Rows[table.Rows.Count - 1][idColumns[2].Name]);
                    }
                }

                // write data to PostgreSQL database
                Console.Write("{0}: {1}/{2}/{3} ", tableSpec.Name, sqlid1, sqlid2, sqlid3);

                var sqlserviceNameSql = "PostgreSQL";
                var sqlDbItemFactory = new DbItemFactory(sqlserviceNameSql);

                // The cast gives access to BeginBinaryImport. The factory is created with
                // "PostgreSQL", so it must return an NpgsqlConnection or the cast throws.
                using (var sqlconn = (NpgsqlConnection)sqlDbItemFactory.CreateConnection(m_PostgresConnectionString))
                {
                    sqlconn.Open();

                    // special code section: temporarily disable constraint checking for this connection;
                    // only required for table t_folder due to self-referencing constraint (c_parentid)
                    // which gets invalidated by the import routine
                    // NOTE: this statement only affects the current database connection
                    if (tableSpec.Name == "t_folder")
                    {
                        // In replica mode PostgreSQL skips ordinary triggers, including those that
                        // enforce foreign keys. Folders can therefore arrive before the parent
                        // that c_parentid names. Setting this parameter requires superuser rights
                        // on the target.
                        string sqlconstraints = "SET session_replication_role = 'replica';";
                        using (var cmd = sqlDbItemFactory.CreateCommand(sqlconstraints, sqlconn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }

                    // Listing the columns lets COPY match them by name rather than table position.
                    // For t_lock: "COPY t_lock(c_objid, c_userid, c_timestamp) FROM STDIN (FORMAT
                    // BINARY)".
                    var statementBeginBinaryImport = "COPY " + tableSpec.Name +
                        "(" + string.Join(", ", tableSpec.Columns.Select(col => col.Name)) + ") " +
                        "FROM STDIN (FORMAT BINARY)";

                    // The binary importer streams all rows of this page within one COPY operation.
                    using (var writer = sqlconn.BeginBinaryImport(statementBeginBinaryImport))
                    {
                        // write DataTable's rows
                        foreach (DataRow row in table.Rows)
                        {
                            writer.StartRow();

                            // write row's columns
                            for (int i = 0; i < row.ItemArray.Length; ++i)
                            {
                                // Write with an object argument picks the PostgreSQL binary format
                                // from the value's runtime type, and DBNull is written as NULL.
                                // The binary format has no implicit casts, so the spec types must
                                // match the target column types, for example long for BIGINT.
                                writer.Write(row.ItemArray[i]);
                            }
                        }

                        // Complete ends the COPY and commits its rows. Disposing the importer
                        // without it cancels the import, and nothing from this page is kept.
                        writer.Complete();
                    }

                    // special code section: reenable constraint checking
                    if (tableSpec.Name == "t_folder")
                    {
                        // Back to normal trigger behaviour on this connection before it is closed.
                        string sqlconstraints = "SET session_replication_role = 'origin';";
                        using (var cmd = sqlDbItemFactory.CreateCommand(sqlconstraints, sqlconn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }

                Console.WriteLine("[x]");
            }
        }

        /// <summary>
        /// Pages through a table by its first key column like MigrateTable, but hands each page to
        /// WriteBlobData instead of COPY. The spec must have at least one IsId column, because
        /// idColumns[0] is used unconditionally, and its key must be an integer, since paging
        /// starts at -1. Column 0 must be the key and column 1 the content.
        /// </summary>
        private void MigrateBlobDataTable(TableSpec tableSpec, int chunkSize = 100000)
        {
            Console.WriteLine("Migrating blob data table {0}...", tableSpec.Name);

            // create migration sql statement
            var sb = new StringBuilder();
            sb.Append("SELECT");
            for (int i = 0; i < tableSpec.Columns.Count; ++i)
            {
                // A PostgreSQL source holds the content as a large object (an OID column): lo_get reads its bytes.
                bool isLargeObject = tableSpec.Columns[i].Type == typeof(byte[]) && string.Equals(m_sourceServiceName, "POSTGRESQL", StringComparison.OrdinalIgnoreCase);
                // For a PostgreSQL source the byte[] column is wrapped in lo_get, so it reads
                // "SELECT c_contentid, lo_get(c_content)"; other sources select the column as it
                // is.
                sb.Append((i == 0 ? "" : ",") + " " + (isLargeObject ? "lo_get(" + tableSpec.Columns[i].Name + ")" : tableSpec.Columns[i].Name));
            }
            sb.AppendLine();
            sb.AppendLine("FROM " + tableSpec.Name);

            var idColumns = tableSpec.Columns.Where(c => c.IsId).ToList();

            // Only the first key column drives paging here, with the same single-column condition
            // as MigrateTable's integer path.
            sb.AppendLine("WHERE " + idColumns[0].Name + " > " + m_dbIdPrefix + @"id1");
            sb.AppendLine("ORDER BY " + idColumns[0].Name);
            sb.AppendLine("OFFSET 0 ROWS FETCH NEXT " + chunkSize.ToString() + " " + " ROWS ONLY");

            var sql = sb.ToString();
            s_pLog.DebugFormat("SQL:\n{0}\n", sql);

            // read data from source database
            DbItemFactory sourceDbItemFactory = new DbItemFactory(m_sourceServiceName);
            // Starts below every non-negative key; there is no string-key variant in this method.
            object sqlid1 = -1;
            bool finished = false;
            while (!finished)
            {
                // Erstelle DataTable zum migrieren
                var table = new DataTable(tableSpec.Name);
                foreach (var column in tableSpec.Columns)
                {
                    table.Columns.Add(new DataColumn(column.Name, column.Type));
                }

                using (var conn = sourceDbItemFactory.CreateConnection(m_sourceConnectionString))
                {
                    conn.Open();

                    using (var cmd = sourceDbItemFactory.CreateCommand(sql, conn))
                    {
                        // Only one bound parameter is needed, since the WHERE uses only id1.
                        sourceDbItemFactory.AddDataParameter(cmd, m_dbIdPrefix + @"id1", sqlid1);

                        cmd.CommandTimeout = Timeout;   // seconds

                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var row = table.NewRow();
                                for (int i = 0; i < tableSpec.Columns.Count; ++i)
                                {
                                    // Values are taken raw, without the null and type handling of
                                    // MigrateTable, so a NULL content stays DBNull.
                                    var val = reader.GetValue(i);
                                    // A source that returns text for a byte[] column has it
                                    // converted to UTF-8 bytes, so "ab" becomes the two bytes 0x61
                                    // 0x62.
                                    if (tableSpec.Columns[i].Type == typeof(byte[]) && val is string)
                                    {
                                        // xpm attributes cannot be typed byte[], so it's get a string right now
                                        val = s_UTF8withoutBOM.GetBytes((string)val);
                                    }
                                    // The row is built in spec order, which WriteBlobData relies
                                    // on when it reads ItemArray[0] and ItemArray[1].
                                    row[tableSpec.Columns[i].Name] = val;
                                }
                                table.Rows.Add(row);
                            }
                        }
                    }
                } 



                // Same termination as MigrateTable. The final empty page reaches WriteBlobData
                // too, where its empty row loop does nothing.
                if (idColumns.Count == 0 || table.Rows.Count == 0)
                {
                    finished = true;
                }
                else
                {
                    if (idColumns.Count >= 1)
                    {
                        // The last row's key becomes the lower bound for the next page.
                        sqlid1 = table.Rows[table.Rows.Count - 1][idColumns[0].Name];
                    }
                }

                // write data to PostgreSQL database
                Console.Write("{0}: {1} ", tableSpec.Name, sqlid1);

                var serviceNameSql = "PostgreSQL";
                var DbItemFactory = new DbItemFactory(serviceNameSql);
                // One target connection serves all procedure calls for this page.
                using (var conn = (NpgsqlConnection)DbItemFactory.CreateConnection(m_PostgresConnectionString))
                {
                    conn.Open();
                    WriteBlobData(DbItemFactory, conn, tableSpec, table);
                }

                Console.WriteLine("[x]");
            }
        }

        /// <summary>
        /// Writes each row of a page through target stored procedures. For t_dbfcontent a prepare
        /// call comes first. Then the row's content is sent in 1 MB slices, one append call per
        /// slice, so a 2.5 MB value becomes calls of 1 MB, 1 MB and 0.5 MB. No transaction is
        /// opened here, so each call stands on its own.
        /// </summary>
        private void WriteBlobData(DbItemFactory postgreSQLDbItemFactory, NpgsqlConnection postgreSQLConnection, TableSpec tableSpec, DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                // Only file content needs the prepare call before its slices are appended.
                if (tableSpec.Name == "t_dbfcontent")
                {
                    string preparECmdn = "up_spdm_filecontent_prepare_content";
                    // The procedure name is the command text, and CommandType.StoredProcedure
                    // makes Npgsql call it; the compatibility switch set in the static constructor
                    // governs how.
                    var prepCmdn = (NpgsqlCommand)postgreSQLDbItemFactory.CreateCommand(preparECmdn, postgreSQLConnection);
                    prepCmdn.CommandType = CommandType.StoredProcedure;
                    var prepIdPrmt = new NpgsqlParameter("p_id", NpgsqlDbType.Integer, 4);
                    prepIdPrmt.Direction = ParameterDirection.Input;
                    // ItemArray[0] is the key column, here c_contentid.
                    prepIdPrmt.Value = row.ItemArray[0];
                    prepCmdn.Parameters.Add(prepIdPrmt);
                    prepCmdn.ExecuteNonQuery();
                }

                // Picks the append procedure and the name of its id parameter from the table name.
                // The batch log's procedure takes p_objid rather than p_id.
                string cmdTxt = "";
                string idPrmName = "";

                if (tableSpec.Name == "t_dbfcontent")
                {
                    cmdTxt = "up_spdm_filecontent_append_content";
                    idPrmName = "p_id";
                }
                else if (tableSpec.Name == "t_trail")
                {
                    cmdTxt = "up_spdm_object_audit_trail_append";
                    idPrmName = "p_id";
                }
                else if (tableSpec.Name == "t_batch_joblog")
                {
                    cmdTxt = "up_spdm_batch_log_append";
                    idPrmName = "p_objid";
                }

                // send content as chunks of 1MB
                int rangeSize = 1024/*kB*/ * 1024;

                // One command per row is reused for all its slices; only the content parameter's
                // value changes between calls.
                var cmd = (NpgsqlCommand)postgreSQLDbItemFactory.CreateCommand(cmdTxt, postgreSQLConnection);
                cmd.CommandType = CommandType.StoredProcedure;
                // The id is sent as a 4-byte integer, so ItemArray[0] must hold an int.
                var idPrm = new NpgsqlParameter(idPrmName, NpgsqlDbType.Integer, 4);
                idPrm.Direction = ParameterDirection.Input;
                idPrm.Value = row.ItemArray[0];
                cmd.Parameters.Add(idPrm);
                // Size -1 puts no fixed length limit on the bytea value.
                var contentPrm = new NpgsqlParameter("p_content", NpgsqlDbType.Bytea, -1);
                contentPrm.Direction = ParameterDirection.Input;
                contentPrm.Value = null;
                cmd.Parameters.Add(contentPrm);

                // A row whose content is NULL is written as empty content, as the target's
                // procedures store a NULL content.
                using (MemoryStream contentStrm = new MemoryStream(row.ItemArray[1] as byte[] ?? new byte[0]))
                using (BinaryReader contentRdr = new BinaryReader(contentStrm))
                {
                    // ReadBytes returns up to rangeSize bytes, fewer for the last slice, and an
                    // empty array at the end of the stream. Empty or NULL content therefore
                    // produces no append call at all.
                    byte[] buffer;
                    while ((buffer = contentRdr.ReadBytes(rangeSize)).Length > 0)
                    {
                        // Each call receives the next slice in order, so the procedure sees the
                        // content in sequence.
                        contentPrm.Value = buffer;

                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }
        #endregion





        #region XPM

        /// <summary>
        /// Drops every table in the current schema whose name matches t_xo_% or t_xr_%, with
        /// CASCADE so objects that depend on them go too. Call before MigrateXpm, whose CREATE
        /// TABLE statements fail if a table already exists.
        /// </summary>
        public void DropXpm()
        {
            // The DO block loops in the server over pg_tables, and quote_ident quotes each name
            // before it is put into the dynamic DROP.
            var sql = @"DO $$ 
                DECLARE
                    r RECORD;
                BEGIN
                    -- if the schema you operate on is not ""current"", you will want to
                    -- replace current_schema() in query with 'schematodeletetablesfrom'
                    -- *and* update the generate 'DROP...' accordingly.
                    FOR r IN (SELECT tablename FROM pg_tables WHERE schemaname = current_schema() AND (tablename LIKE 't_xo_%' OR tablename LIKE 't_xr_%')) LOOP
                        EXECUTE 'DROP TABLE IF EXISTS ' || quote_ident(r.tablename) || ' CASCADE';
                    END LOOP;
                END 
                $$;";

            var itemFactory = new DbItemFactory("POSTGRESQL");
            using (var conn = (NpgsqlConnection)itemFactory.CreateConnection(m_PostgresConnectionString))
            {
                conn.Open();
                using (var cmd = new NpgsqlCommand(sql, conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Builds a repository on the target, not the source, and reads object and relation types
        /// from it, so MigrateTables must have filled the type tables first. For each extended type
        /// it creates the t_xo_ or t_xr_ table in the target and then copies the source table of
        /// the same name through MigrateTable. Relation tables are reseeded after copying. Run
        /// DropXpm beforehand.
        /// </summary>
        public void MigrateXpm()
        {
            //
            // migrate all XPM tables
            // (attention: by using the 'standard' migration mechanism which is working directly with the database,
            //  the object cache is out of sync and must be build again, as well as the access management and
            //  object identifier and attribute value links - all the stuff that's being maintained by IAccess...
            //  interfaces)
            //
            var postgreSQLDbRepository = RepositoryBuilder.CreateRepositoryPostgres(m_PostgresConnectionString);
            // Only types the repository reports as extended get their own table.
            foreach (var objType in postgreSQLDbRepository.GetObjTypes())
            {
                if (postgreSQLDbRepository.IsExtended(objType))
                {
                    // migrate new XPM/Object-Type table
                    Console.WriteLine("XPM(OT): " + objType.Name);
                    // When an extended type has no native attributes, no table is created, and
                    // no t_xo_ table is migrated for that type.
                    CreateObjTypeTable_Xpm(postgreSQLDbRepository, objType.Id);

                    // The table name is the type id, so type 17 maps to t_xo_17; its single key
                    // c_id drives integer paging.
                    var tableSpec = new TableSpec();
                    tableSpec.Name = string.Format("t_xo_{0}", objType.Id);
                    tableSpec.Columns = new List<ColumnSpec>() { new ColumnSpec() { Name = "c_id", IsId = true, Type = typeof(int) } };
                    // Only Standard-storage attributes become columns, matching the columns
                    // CreateObjTypeTable_Xpm creates.
                    foreach (var attrDef in objType.GetAttrDefs(false))
                    {
                        if (attrDef.StorageType == AttrStorageType.Standard)
                        {
                            var type = typeof(string);
                            // These CLR types must match GetAttrColumnType_Xpm's column types for
                            // the binary COPY: string for VARCHAR, long for BIGINT (so Bool values
                            // travel as integers), double for FLOAT and DateTime for TIMESTAMP.
                            switch (attrDef.AttrType.ValueType)
                            {
                                case AttrValueType.String:
                                case AttrValueType.Enum: type = typeof(string); break;
                                case AttrValueType.Integer:
                                case AttrValueType.Bool: type = typeof(long); break;
                                case AttrValueType.Real: type = typeof(double); break;
                                case AttrValueType.DateTime: type = typeof(DateTime); break;
                                default: throw new ApplicationException("AttrValueType mismatch.");
                            }

                            // Attribute id 42 becomes column c_a_42. IsXpmAttr keeps NULL values
                            // as NULL instead of "".
                            tableSpec.Columns.Add(new ColumnSpec() { Name = string.Format("c_a_{0}", attrDef.Id), IsId = false, Type = type, IsXpmAttr = true });
                        }
                    }
                    // More than one column means at least one attribute exists; with only c_id
                    // there is no target table to fill.
                    if (tableSpec.Columns.Count > 1)
                    {
                        MigrateTable(tableSpec, ChunkSizeData);
                    }
                }
            }
            // Relation types get a table even without attributes, because the table always carries
            // the relation's own fixed columns.
            foreach (var relType in postgreSQLDbRepository.GetRelTypes())
            {
                if (postgreSQLDbRepository.IsExtended(relType))
                {
                    // migrate new XPM/Relation-Type table
                    Console.WriteLine("XPM(RT): " + relType.Name);
                    CreateRelTypeTable_Xpm(postgreSQLDbRepository, relType.Id);

                    var tableSpec = new TableSpec();
                    tableSpec.Name = string.Format("t_xr_{0}", relType.Id);
                    // c_localid is the only key, so pages advance through the relation's local
                    // ids.
                    tableSpec.Columns = new List<ColumnSpec>() {
                        new ColumnSpec() { Name = "c_localid", IsId = true, Type = typeof(int) },
                        new ColumnSpec() { Name = "c_descr", IsId = false, Type = typeof(string) },
                        new ColumnSpec() { Name = "c_objfromid", IsId = false, Type = typeof(int) },
                        new ColumnSpec() { Name = "c_objtoid", IsId = false, Type = typeof(int) },
                        new ColumnSpec() { Name = "c_posfrom", IsId = false, Type = typeof(int) },
                        new ColumnSpec() { Name = "c_posto", IsId = false, Type = typeof(int) },
                        new ColumnSpec() { Name = "c_crtd_by", IsId = false, Type = typeof(int) },
                        new ColumnSpec() { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },
                        new ColumnSpec() { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },
                        new ColumnSpec() { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) }
                    };
                    // Any number of bulk attributes share one c_bulk column; the flag only records
                    // whether one exists.
                    bool bulkColRequireed = false;
                    foreach (var attrDef in relType.GetAttrDefs())
                    {
                        if (attrDef.StorageType == AttrStorageType.Bulk)
                        {
                            bulkColRequireed = true;
                        }
                        else
                        {
                            var type = typeof(string);
                            switch (attrDef.AttrType.ValueType)
                            {
                                case AttrValueType.String:
                                case AttrValueType.Enum: type = typeof(string); break;
                                case AttrValueType.Integer:
                                case AttrValueType.Bool: type = typeof(long); break;
                                case AttrValueType.Real: type = typeof(double); break;
                                case AttrValueType.DateTime: type = typeof(DateTime); break;
                                default: throw new ApplicationException("AttrValueType mismatch.");
                            }

                            tableSpec.Columns.Add(new ColumnSpec() { Name = string.Format("c_a_{0}", attrDef.Id), IsId = false, Type = type, IsXpmAttr = true });
                        }
                    }
                    if(bulkColRequireed)
                    {
                        tableSpec.Columns.Add(new ColumnSpec() { Name = "c_bulk", IsId = false, Type = typeof(byte[]) });
                    }
                    // Runs unconditionally, unlike the object-type branch, since the relation
                    // table always exists.
                    MigrateTable(tableSpec, ChunkSizeData);
                    // The copied c_localid values came from the source, so the identity sequence
                    // is moved to their maximum afterwards.
                    ReseedRelTypeTable_Xpm(relType.Id);
                }
            }
        }

        /// <summary>
        /// Creates t_xo_{id} with c_id plus one column per Standard attribute, a primary key on
        /// c_id, a foreign key to t_objinst with cascading delete, and one index per indexed
        /// attribute. Nothing is created when the type has no Standard attribute. Example: id 17
        /// with attributes 42 (String, indexed) and 43 (Real) gives c_a_42 VARCHAR(256), c_a_43
        /// FLOAT and IX_t_xo_17_a_42.
        /// </summary>
        public void CreateObjTypeTable_Xpm(IDatabaseRepository pRepository, string objTypeId)
        {
            // Attribute definitions come from the passed repository's database, which MigrateXpm
            // builds on the target.
            pRepository.Database.ObjTypeGetAttrDefs(objTypeId, out var objAttrDefData);

            var nativeAttrDefs = objAttrDefData.Where(ad => ad.StorageType == AttrStorageType.Standard).ToArray();
            if (nativeAttrDefs.Length > 0)
            {
                var sb = new System.Text.StringBuilder();

                sb.Append("CREATE TABLE t_xo_" + objTypeId + "\n" +
                    "(" + "\n" +
                        "    c_id        INT               NOT NULL," + "\n");

                for (int i = 0; i < nativeAttrDefs.Length; i++)
                {
                    var dbtype = GetAttrColumnType_Xpm(nativeAttrDefs[i].AttrType.ValueType);

                    // Every attribute column but the last gets a trailing comma, so the column
                    // list closes cleanly before ");".
                    sb.Append("    c_a_" + nativeAttrDefs[i].Id + " " + dbtype + (i < nativeAttrDefs.Length - 1 ? "," : "") + "\n");
                }

                // The foreign key to t_objinst means object instances must already be in the
                // target before MigrateTable fills this table.
                sb.Append(");" + "\n\n" +
                    "ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT PK_t_xo_" + objTypeId + " PRIMARY KEY (c_id);" + "\n\n" +
                    "ALTER TABLE t_xo_" + objTypeId + " ADD CONSTRAINT FK_t_xr_" + objTypeId + "_objinst FOREIGN KEY (c_id) REFERENCES t_objinst (c_id) ON DELETE CASCADE;" + "\n\n");

                for (int i = 0; i < nativeAttrDefs.Length; i++)
                {
                    if (nativeAttrDefs[i].IsIndexed)
                    {
                        sb.Append("CREATE INDEX IX_t_xo_" + objTypeId + "_a_" + nativeAttrDefs[i].Id + " ON t_xo_" + objTypeId + " (c_a_" + nativeAttrDefs[i].Id + ");" + "\n\n");
                    }
                }

                // The whole script runs as one command on a new target connection.
                var sql = sb.ToString();
                var postgreSQLDbItemFactory = new DbItemFactory("POSTGRESQL");
                using (var conn = (NpgsqlConnection)postgreSQLDbItemFactory.CreateConnection(m_PostgresConnectionString))
                {
                    conn.Open();
                    using (var cmd = new NpgsqlCommand(sql, conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Creates t_xr_{id} with the fixed relation columns, one column per Standard attribute, an
        /// optional c_bulk column, a primary key on c_localid, foreign keys to t_partyinfo and
        /// t_objinst, and indexes for lookups in both directions. Unlike the object variant, the
        /// table is always created.
        /// </summary>
        public void CreateRelTypeTable_Xpm(IDatabaseRepository pRepository, string relTypeId)
        {
            // The parsed value is discarded; only the exception matters. An id that isn't an
            // integer throws FormatException or OverflowException before the id is put into any
            // statement.
            int.Parse(relTypeId, CultureInfo.InvariantCulture);

            pRepository.Database.RelTypeGetAttrDefs(relTypeId, out var relAttrDefData);

            var nativeAttrDefs = relAttrDefData.Where(ad => ad.StorageType == AttrStorageType.Standard).ToArray();

            // One bulk attribute is enough to add the c_bulk column.
            bool hasBulkAttr = relAttrDefData.Any(ad => ad.StorageType == AttrStorageType.Bulk);

            var sb = new System.Text.StringBuilder();

            // The comma after c_mdfd_on depends on whether attribute or bulk columns follow, since
            // the fixed columns may be the last ones.
            sb.Append("CREATE TABLE t_xr_" + relTypeId + "\n" +
                        "(" + "\n" +
                        "    c_localid   INT GENERATED ALWAYS AS IDENTITY (MINVALUE 0 START 0) NOT NULL," + "\n" + // PostgreSQl note: referential integrity for XPM table only required if attribute values are of type 'Object Reference' or 'Party Reference', so this setting doesn't really matter for relations; so the PostgreSQL implementation starts at 0
                        "    c_descr     VARCHAR(256)      NOT NULL," + "\n" +
                        "    c_objfromid INT               NOT NULL," + "\n" +
                        "    c_objtoid   INT               NOT NULL," + "\n" +
                        "    c_posfrom   INT               NOT NULL," + "\n" +
                        "    c_posto     INT               NOT NULL," + "\n" +
                        "    c_crtd_by   INT               NOT NULL," + "\n" +
                        "    c_crtd_on   TIMESTAMP         NOT NULL," + "\n" +
                        "    c_mdfd_by   INT               NOT NULL," + "\n" +
                        "    c_mdfd_on   TIMESTAMP         NOT NULL" + (hasBulkAttr || nativeAttrDefs.Length > 0 ? "," : "") + "\n");

            for (int i = 0; i < nativeAttrDefs.Length; i++)
            {
                var datatype = GetAttrColumnType_Xpm(nativeAttrDefs[i].AttrType.ValueType);

                // Example: with two attributes and a bulk attribute, both attribute columns get a
                // comma and c_bulk closes the list; without bulk, only the first does.
                sb.Append("    c_a_" + nativeAttrDefs[i].Id + " " + datatype + (hasBulkAttr || i < nativeAttrDefs.Length - 1 ? "," : "") + "\n");
            }

            if (hasBulkAttr)
            {
                sb.Append("    c_bulk      BYTEA\n");
            }

            // Creator, modifier and both endpoint objects must already exist in t_partyinfo and
            // t_objinst when MigrateTable copies rows into this table.
            sb.Append(");" + "\n\n" +
                "ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT PK_t_xr_" + relTypeId + " PRIMARY KEY (c_localid);" + "\n\n" +
                "ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + "_crtd_by FOREIGN KEY (c_crtd_by) REFERENCES t_partyinfo (c_id);" + "\n\n" +
                "ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + "_mdfd_by FOREIGN KEY (c_mdfd_by) REFERENCES t_partyinfo (c_id);" + "\n\n" +
                "ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + "_objfrom FOREIGN KEY (c_objfromid) REFERENCES t_objinst (c_id);" + "\n\n" +
                "ALTER TABLE t_xr_" + relTypeId + " ADD CONSTRAINT FK_t_xr_" + relTypeId + "_objto   FOREIGN KEY (c_objtoid)   REFERENCES t_objinst (c_id);" + "\n\n" +
                "CREATE INDEX IX_t_xr_" + relTypeId + "_objfromid ON t_xr_" + relTypeId + " (c_objfromid, c_objtoid);" +  "\n\n" +
                "CREATE INDEX IX_t_xr_" + relTypeId + "_objtoid   ON t_xr_" + relTypeId + " (c_objtoid, c_objfromid);" +  "\n\n");

            for (int i = 0; i < nativeAttrDefs.Length; i++)
            {
                if (nativeAttrDefs[i].IsIndexed)
                {
                    sb.Append("CREATE INDEX IX_t_xr_" + relTypeId + "_a_" + nativeAttrDefs[i].Id + " ON t_xr_" + relTypeId + " (c_a_" + nativeAttrDefs[i].Id + ");" + "\n\n");
                }
            }

            // Executed as one multi-statement command on its own target connection.
            var sql = sb.ToString();
            var postgreSQLDbItemFactory = new DbItemFactory("POSTGRESQL");
            using (var conn = (NpgsqlConnection)postgreSQLDbItemFactory.CreateConnection(m_PostgresConnectionString))
            {
                conn.Open();
                using (var cmd = new NpgsqlCommand(sql, conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Moves the c_localid identity sequence to the highest copied value, so new relations
        /// continue after it. Example: with rows up to c_localid 812, the next generated value is
        /// 813.
        /// </summary>
        private void ReseedRelTypeTable_Xpm(string relTypeId)
        {
            var sql = "SELECT SETVAL(pg_get_serial_sequence('t_xr_" + relTypeId + "', 'c_localid'), (SELECT MAX(c_localid) FROM t_xr_" + relTypeId + "));";
            var postgreSQLDbItemFactory = new DbItemFactory("POSTGRESQL");
            using (var conn = (NpgsqlConnection)postgreSQLDbItemFactory.CreateConnection(m_PostgresConnectionString))
            {
                conn.Open();
                using (var cmd = new NpgsqlCommand(sql, conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Maps an attribute value type to the column type used in the extended-table DDL. Bool
        /// shares BIGINT with Integer, and FLOAT without a precision is double precision in
        /// PostgreSQL. Any other value type throws ApplicationException, as the CLR type switches
        /// in MigrateXpm do.
        /// </summary>
        private static string GetAttrColumnType_Xpm(AttrValueType valueType)
        {
            string dbType = null;

            switch (valueType)
            {
                case AttrValueType.String:
                case AttrValueType.Enum:
                    dbType = "VARCHAR(256)";
                    break;
                case AttrValueType.Integer:
                case AttrValueType.Bool:
                    dbType = "BIGINT";
                    break;
                case AttrValueType.Real:
                    dbType = "FLOAT";
                    break;
                case AttrValueType.DateTime:
                    dbType = "TIMESTAMP";
                    break;
                default:
                    throw new ApplicationException("AttrValueType mismatch.");
            }

            return dbType;
        }

        #endregion

        /// <summary>
        /// Describes one table to copy. The name is used verbatim on both source and target. The
        /// column order drives the SELECT list, reader ordinals, DataTable layout and COPY list.
        /// </summary>
        public class TableSpec
        {
            public string Name { get; set; }

            /// <summary>
            /// Starts empty, so specs built with an object initializer can replace the list while
            /// MigrateXpm adds columns one by one.
            /// </summary>
            public List<ColumnSpec> Columns { get; set; } = new List<ColumnSpec>();
        }

        /// <summary>
        /// Describes one column of a TableSpec: its name on both databases, whether it takes part
        /// in the paging key, the .NET type used for reading and writing, and whether NULLs are
        /// kept as they are.
        /// </summary>
        public class ColumnSpec
        {
            public string Name { get; set; }

            /// <summary>
            /// Key columns page the table in their order of appearance. MigrateTable handles up to
            /// three of them, and MigrateBlobDataTable uses only the first.
            /// </summary>
            public bool IsId { get; set; }

            /// <summary>
            /// Sets the DataColumn type and picks the read branch in MigrateTable. Through the
            /// binary COPY it also fixes the PostgreSQL format written.
            /// </summary>
            public Type Type { get; set; }

            /// <summary>
            /// Marks extended-table attribute columns, whose NULLs MigrateTable keeps as NULL
            /// instead of turning them into "".
            /// </summary>
            public bool IsXpmAttr { get; set; }
        }
    }
}
