/*
 * Copies an application repository from an Oracle database into a SQL Server database whose fixed
 * tables already exist. DeleteTables empties those tables and resets their identity counters,
 * MigrateTables copies each one, and DropXpm and MigrateXpm rebuild and fill the per-type t_xo_
 * and t_xr_ tables. Every copy goes through MigrateTable, which pages the Oracle rows by their key
 * columns into a DataTable chunk and writes each chunk with SqlBulkCopy while keeping identity
 * values. The state shared between calls is the two connection strings and the tuning properties;
 * each operation opens its own connections. Rows are copied before the rows that point to them, as
 * the foreign keys created for the t_xo_ and t_xr_ tables require, and IsBatchHub must be set
 * beforehand to include the batch tables.
 */
using Microsoft.Data.SqlClient;
using Npgsql;
using Oracle.ManagedDataAccess.Client;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace RaltaDor.IceNet.Tools.InstallCmd.Database
{
    /// <summary>
    /// Support migration from OracleMD to SqlServer.
    /// </summary>
    public class OracleSqlMigration
    {
        /// <summary>
        /// Logger used by MigrateTable to write each generated SELECT statement at debug level.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.to.in");

        // ==================== Fields ==================================================

        private string m_oracleConnectionString;
        /// <summary>
        /// Target connection string. DeleteTables, DropXpm and the two Create methods open a
        /// SqlConnection from it on each call, and MigrateTable passes it to each SqlBulkCopy,
        /// which opens and closes its own connection per chunk.
        /// </summary>
        private string m_sqlConnectionString;

        // ==================== Properties ==============================================

        /// <summary>
        /// Get or set the database command timeout.
        /// </summary>
        public int Timeout 
        { 
            // Seconds allowed for each Oracle chunk read and each bulk-copy write in MigrateTable.
            // DeleteTables uses its own fixed 3600 seconds, and the XPM DDL commands keep the
            // ADO.NET default command timeout.
            get; 
            set; 
        } = 3600;

        /// <summary>
        /// Get or set the chunk size for regular data migrations.
        /// </summary>
        public int ChunkSizeData
        {
            // Maximum rows fetched and bulk-copied per pass for keyed tables without binary
            // content. Each chunk sits whole in a DataTable, so this bounds memory per pass.
            // Tables with no key column ignore it and are read in one pass.
            get; 
            set; 
        } = 10000;

        /// <summary>
        /// Get or set the chunk size for data migrations of binary content.
        /// </summary>
        public int ChunkSizeBinary
        {
            // Smaller page size for the tables whose rows carry byte[] content, and for
            // t_batch_joblog, so fewer large values are held in one DataTable at once.
            get;
            set;
        } = 1000;

        // ==================== Constructors ============================================

        /// <summary>
        /// Create a new migration instance.
        /// </summary>
        /// <param name="oracleConnectionString">The Oracle connection string.</param>
        /// <param name="sqlConnectionString">The MSSQL connection string.</param>
        public OracleSqlMigration(string oracleConnectionString, string sqlConnectionString)
        {
            // The strings are only stored; nothing is opened or checked until an operation runs,
            // so a bad string surfaces on the first call that connects.
            m_oracleConnectionString = oracleConnectionString;
            m_sqlConnectionString = sqlConnectionString;
        }

        /// <summary>
        /// Determines whether the database schema supports IceNet BatchHub.
        /// </summary>
        public bool IsBatchHub
        {
            // Read by DeleteTables and MigrateTables to include the t_batch_job, t_batch_jobdep
            // and t_batch_joblog tables. It must be set before those calls; left at its default of
            // false, those tables are not touched.
            get;
            set;
        }

        /// <summary>
        /// Deletes all tables in the MSSQL database.
        /// </summary>
        public void DeleteTables()
        {
            // The whole delete-and-reseed script runs as one batch on this single connection; the
            // statements are separated only by line breaks, which T-SQL accepts.
            using (SqlConnection sqlInstConn = new SqlConnection(this.m_sqlConnectionString))
            {
                sqlInstConn.Open();

                // Tables are emptied in roughly the reverse of the order MigrateTables fills them:
                // portal, session and ACL tables first, core schema tables such as t_objtype and
                // t_package last. Rows that others refer to are therefore removed after their
                // referrers. The t_xo_ and t_xr_ tables are not in this list, and t_xr_ tables
                // reference t_objinst and t_partyinfo without cascade. Populated t_xr_ tables
                // therefore need to be dropped with DropXpm before this runs. The DBCC CHECKIDENT
                // lines then reset the identity counters of the identity-keyed tables to 0.
                string sql = @"
                    DELETE FROM t_common_cache

                    DELETE FROM t_ptl_portletdata
                    DELETE FROM t_ptl_pagecontent
                    DELETE FROM t_ptl_page
                    DELETE FROM t_ptl_portlet

                    DELETE FROM t_aspsid
                    DELETE FROM t_favfolder
                    DELETE FROM t_favobj
                    DELETE FROM t_project
                    DELETE FROM t_pol_qlass
                    DELETE FROM t_fol_qlass
                    DELETE FROM t_obj_qlass
                    DELETE FROM t_quali
                    DELETE FROM t_pck_acl
                    DELETE FROM t_pty_acl
                    DELETE FROM t_fol_acl
                    DELETE FROM t_obj_acl
                    DELETE FROM t_pol_acl
                    DELETE FROM t_sys_acl
                    DELETE FROM t_policy_obj_ass
                    DELETE FROM t_policy
                    DELETE FROM t_policy_class
                    DELETE FROM t_sys_auth

                    DELETE FROM t_alias_object
                    DELETE FROM t_alias_folder
                    DELETE FROM t_numberrange_ctr
                    DELETE FROM t_numberrange
                    DELETE FROM t_fctrack
                    DELETE FROM t_dbfcontent
                    DELETE FROM t_file
                    DELETE FROM t_filecontent
                    DELETE FROM t_vaultparam
                    DELETE FROM t_vault

                    DELETE FROM t_trail
                    DELETE FROM t_lock
                    DELETE FROM t_attrinst_r_bulk
                    DELETE FROM t_attrinst_r_date
                    DELETE FROM t_attrinst_r_real
                    DELETE FROM t_attrinst_r_int
                    DELETE FROM t_attrinst_r
                    DELETE FROM t_attrinst_table
                    DELETE FROM t_attrinst_bulk
                    DELETE FROM t_attrinst_date
                    DELETE FROM t_attrinst_real
                    DELETE FROM t_attrinst_int
                    DELETE FROM t_attrinst
                    DELETE FROM t_relinst
                    DELETE FROM t_objinst
                    DELETE FROM t_folder

                    DELETE FROM t_member_cache
                    DELETE FROM t_member
                    DELETE FROM t_party
                    DELETE FROM t_partyinfo

                    DELETE FROM t_ann_attrdef_r_ass
                    DELETE FROM t_ann_attrdef_ass
                    DELETE FROM t_ann_reltype_ass
                    DELETE FROM t_ann_objtype_ass
                    DELETE FROM t_ann_attrtype_ass
                    DELETE FROM t_ann_package_ass
                    DELETE FROM t_ann_attrinst_table
                    DELETE FROM t_ann_attrinst_bulk
                    DELETE FROM t_ann_attrinst_date
                    DELETE FROM t_ann_attrinst_real
                    DELETE FROM t_ann_attrinst_int
                    DELETE FROM t_ann_attrinst
                    DELETE FROM t_ann_objinst

                    DELETE FROM t_attrdef_r
                    DELETE FROM t_roletype
                    DELETE FROM t_reltype
                    DELETE FROM t_attrdef
                    DELETE FROM t_objtype_cache
                    DELETE FROM t_inherit
                    DELETE FROM t_objtype
                    DELETE FROM t_attrtype_enum
                    DELETE FROM t_attrtype
                    DELETE FROM t_packdepend
                    DELETE FROM t_package

                    DELETE FROM t_scmts
                    DELETE FROM t_version

                    DBCC CHECKIDENT ('t_ptl_page',        RESEED, 0)
                    DBCC CHECKIDENT ('t_ptl_portlet',     RESEED, 0)

                    DBCC CHECKIDENT ('t_project',         RESEED, 0)
                    DBCC CHECKIDENT ('t_quali',	          RESEED, 0)
                    DBCC CHECKIDENT ('t_sys_auth',        RESEED, 0)

                    DBCC CHECKIDENT ('t_policy_class',    RESEED, 0)
                    DBCC CHECKIDENT ('t_policy',          RESEED, 0)

                    DBCC CHECKIDENT ('t_numberrange',     RESEED, 0)
                    DBCC CHECKIDENT ('t_filecontent',     RESEED, 0)
                    DBCC CHECKIDENT ('t_vault',           RESEED, 0)

                    DBCC CHECKIDENT ('t_relinst',         RESEED, 0)
                    DBCC CHECKIDENT ('t_objinst',         RESEED, 0)
                    DBCC CHECKIDENT ('t_folder',          RESEED, 0)

                    DBCC CHECKIDENT ('t_partyinfo',       RESEED, 0)

                    DBCC CHECKIDENT ('t_ann_objinst',     RESEED, 0)

                    DBCC CHECKIDENT ('t_attrdef_r',       RESEED, 0)
                    DBCC CHECKIDENT ('t_reltype',         RESEED, 0)
                    DBCC CHECKIDENT ('t_attrdef',         RESEED, 0)
                    DBCC CHECKIDENT ('t_objtype',         RESEED, 0)
                    DBCC CHECKIDENT ('t_attrtype',        RESEED, 0)
                    DBCC CHECKIDENT ('t_package',         RESEED, 0)
                    ";

                // Add to delete statement if database contains batchhub tables
                if (this.IsBatchHub)
                {
                    // The batch job tables go at the front of the script, so they are emptied
                    // before any other table, with t_batch_jobdep and t_batch_joblog ahead of
                    // t_batch_job.
                    sql = sql.Insert(0, @"                        
                        DELETE FROM t_batch_jobdep
                        DELETE FROM t_batch_joblog
                        DELETE FROM t_batch_job
                        ");
                }

                using (SqlCommand cmd = new SqlCommand(sql, sqlInstConn))
                {
                    // The delete batch gets a fixed one-hour limit rather than the Timeout
                    // property, so changing Timeout does not affect it.
                    cmd.CommandTimeout = 60 * 60; // [s]
                    // ExecuteNonQuery throws on an SQL error. No transaction wraps the batch, so
                    // tables already emptied by earlier statements stay empty.
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Migrate all table data from the OracleMD database into the SQL Server.
        /// </summary>
        public void MigrateTables()
        {
            // Bootstrap migration (tables needed for instance access)

            TableSpec t0 = new TableSpec { Name = "t_version", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_item", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_version", IsId = false, Type = typeof(string) }
            } };
            // The first six tables use a fixed 100000-row page regardless of ChunkSizeData.
            // t_version has no key column, so MigrateTable reads and writes it whole in one pass
            // and the page size is unused.
            this.MigrateTable(t0, 100000);

            TableSpec t1 = new TableSpec { Name = "t_scmts", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_timestamp", IsId = false, Type = typeof(DateTime) }
            } };
            // t_scmts marks c_id with IsId false, so it too is copied in one unpaged pass. Marking
            // a column as IsId here would switch the table to keyset paging.
            this.MigrateTable(t1, 100000);

            TableSpec t2 = new TableSpec { Name = "t_package", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_dispname", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_version", IsId = false, Type = typeof(string) },
            } };
            // t_package is paged by its single integer key c_id. With KeepIdentity the package ids
            // arrive unchanged, so the c_packid values copied into later tables still match them.
            this.MigrateTable(t2, 100000);

            TableSpec t3 = new TableSpec { Name = "t_packdepend", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_depsrcid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_deptgtid", IsId = true, Type = typeof(int) }
            } };
            // Two-column key: paging walks (c_depsrcid, c_deptgtid) in lexicographic order. After
            // a chunk ending at (4, 9), the next chunk starts with c_depsrcid 4 and c_deptgtid
            // above 9, or any c_depsrcid above 4.
            this.MigrateTable(t3, 100000);

            TableSpec t4 = new TableSpec { Name = "t_attrtype", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_dispname", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_type", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_uom", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_rangespec", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_packid", IsId = false, Type = typeof(int) }
            } };
            // Column order in every spec must match the destination table's column order.
            // SqlBulkCopy without explicit mappings pairs DataTable columns with table columns by
            // position.
            this.MigrateTable(t4, 100000);

            TableSpec t5 = new TableSpec { Name = "t_attrtype_enum", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_atid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_pos", IsId = false, Type = typeof(int) }
            } };
            // t_attrtype_enum declares no key column, so its entire table is loaded with one
            // SELECT into memory; t_roletype, t_vaultparam and t_ptl_portletdata below work the
            // same way.
            this.MigrateTable(t5, 100000);

            TableSpec t6 = new TableSpec { Name = "t_objtype", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_dispname", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_abstract", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_bulk", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_extended", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_packid", IsId = false, Type = typeof(int) },
            } };
            // From here most tables page with ChunkSizeData. The order follows references:
            // t_objtype rows carry c_packid values already present from t_package.
            this.MigrateTable(t6, this.ChunkSizeData);

            TableSpec t7 = new TableSpec { Name = "t_inherit", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_super", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_sub", IsId = true, Type = typeof(int) },
            } };
            // Both type ids form the key, so a chunk boundary can fall inside one c_super group,
            // and the next query resumes at the following c_sub of that same c_super.
            this.MigrateTable(t7, this.ChunkSizeData);

            TableSpec t8 = new TableSpec { Name = "t_objtype_cache", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objtypeid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_subtypeid", IsId = true, Type = typeof(int) },
            } };
            // Same two-key paging as t_inherit. Second and third key values must be integers,
            // because MigrateTable converts them with Convert.ToInt32 to carry them into the next
            // query.
            this.MigrateTable(t8, this.ChunkSizeData);

            TableSpec t9 = new TableSpec { Name = "t_attrdef", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_dispname", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_storagetype", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_indexed", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_objtypeid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_attrtypeid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_pos", IsId = false, Type = typeof(int) },
            } };
            // Attribute definitions come after t_objtype and t_attrtype, whose ids they hold in
            // c_objtypeid and c_attrtypeid.
            this.MigrateTable(t9, this.ChunkSizeData);

            TableSpec t10 = new TableSpec { Name = "t_reltype", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_dispname", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descrfrom", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descrto", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_cardfrom", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_cardto", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_orderedfrom", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_orderedto", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_extended", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_packid", IsId = false, Type = typeof(int) },
            } };
            // KeepIdentity keeps these relationship type ids equal to the Oracle ones. MigrateXpm
            // builds its t_xr_ table names from those same ids.
            this.MigrateTable(t10, this.ChunkSizeData);

            TableSpec t11 = new TableSpec { Name = "t_roletype", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objtypeid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_reltypeid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_direction", IsId = false, Type = typeof(string) },
            } };
            this.MigrateTable(t11, this.ChunkSizeData);

            TableSpec t12 = new TableSpec { Name = "t_attrdef_r", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_dispname", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_storagetype", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_indexed", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_reltypeid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_attrtypeid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_pos", IsId = false, Type = typeof(int) },
            } };
            // Relationship attribute definitions need t_reltype and t_attrtype in place first,
            // since they hold c_reltypeid and c_attrtypeid.
            this.MigrateTable(t12, this.ChunkSizeData);

            TableSpec t13 = new TableSpec { Name = "t_ann_objinst", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_objtypeid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_packid", IsId = false, Type = typeof(int) }
            } };
            // Annotation objects are keyed by c_id and reference object types and packages already
            // copied above.
            this.MigrateTable(t13, this.ChunkSizeData);

            TableSpec t14 = new TableSpec { Name = "t_ann_attrinst", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(string) }
            } };
            // t_ann_attrinst through t_ann_attrinst_date are paged by (c_attrdefid, c_objid) and
            // differ only in the .NET type of c_value. That type picks the read branch in
            // MigrateTable: string nulls become empty strings, DateTime is clamped to the SQL
            // Server minimum, and double is read with GetDouble.
            this.MigrateTable(t14, this.ChunkSizeData);

            TableSpec t15 = new TableSpec { Name = "t_ann_attrinst_int", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(long) }
            } };
            // The long column goes through GetValue, and the DataTable column converts the value
            // read to Int64 when it is assigned.
            this.MigrateTable(t15, this.ChunkSizeData);

            TableSpec t16 = new TableSpec { Name = "t_ann_attrinst_real", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(double) }
            } };
            // Declaring c_value as double makes the reader take the GetDouble branch rather than
            // GetValue.
            this.MigrateTable(t16, this.ChunkSizeData);

            TableSpec t17 = new TableSpec { Name = "t_ann_attrinst_date", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(DateTime) }
            } };
            // Dates below the SQL Server DATETIME minimum are raised to it during the read.
            this.MigrateTable(t17, this.ChunkSizeData);

            TableSpec t18 = new TableSpec { Name = "t_ann_attrinst_bulk", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_content", IsId = false, Type = typeof(byte[]) }
            } };
            // Binary content goes through GetValue and uses the smaller ChunkSizeBinary page; the
            // key is the single integer c_objid.
            this.MigrateTable(t18, this.ChunkSizeBinary);

            TableSpec t19 = new TableSpec { Name = "t_ann_attrinst_table", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_content", IsId = false, Type = typeof(byte[]) }
            } };
            this.MigrateTable(t19, this.ChunkSizeBinary);

            TableSpec t20 = new TableSpec { Name = "t_ann_package_ass", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_packid", IsId = true, Type = typeof(int) }
            } };
            // The annotation association tables from here to t_ann_attrdef_r_ass all page by a
            // two-integer key: c_objid plus the associated id.
            this.MigrateTable(t20, this.ChunkSizeData);

            TableSpec t21 = new TableSpec { Name = "t_ann_attrtype_ass", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_attrtypeid", IsId = true, Type = typeof(int) }
            } };
            this.MigrateTable(t21, this.ChunkSizeData);

            TableSpec t22 = new TableSpec { Name = "t_ann_objtype_ass", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_objtypeid", IsId = true, Type = typeof(int) }
            } };
            this.MigrateTable(t22, this.ChunkSizeData);

            TableSpec t23 = new TableSpec { Name = "t_ann_reltype_ass", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_reltypeid", IsId = true, Type = typeof(int) }
            } };
            this.MigrateTable(t23, this.ChunkSizeData);

            TableSpec t24 = new TableSpec { Name = "t_ann_attrdef_ass", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) }
            } };
            this.MigrateTable(t24, this.ChunkSizeData);

            TableSpec t25 = new TableSpec { Name = "t_ann_attrdef_r_ass", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) }
            } };
            this.MigrateTable(t25, this.ChunkSizeData);

            TableSpec t26 = new TableSpec { Name = "t_partyinfo", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) }
            } };
            // Party info is copied before t_party and before every table with c_crtd_by and
            // c_mdfd_by columns. The t_xr_ tables created later point those columns at t_partyinfo
            // by foreign key.
            this.MigrateTable(t26, this.ChunkSizeData);

            TableSpec t27 = new TableSpec { Name = "t_party", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_type", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_externalid", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_pwdhash", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_pwdsalt", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_inactive", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_lastactive", IsId = false, Type = typeof(DateTime) },
                new ColumnSpec { Name = "c_crtd_by", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },
                new ColumnSpec { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) },
            } };
            // c_pwdhash and c_pwdsalt are copied as stored text; a null in either becomes an empty
            // string through the string branch.
            this.MigrateTable(t27, this.ChunkSizeData);

            TableSpec t28 = new TableSpec { Name = "t_member", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_roleid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_memberid", IsId = true, Type = typeof(int) }
            } };
            // Membership pairs are paged by (c_roleid, c_memberid), after the parties they hold.
            this.MigrateTable(t28, this.ChunkSizeData);

            TableSpec t29 = new TableSpec { Name = "t_member_cache", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_userid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_partyid", IsId = true, Type = typeof(int) },
            } };
            // Paged by (c_userid, c_partyid) in the same way as t_member.
            this.MigrateTable(t29, this.ChunkSizeData);

            TableSpec t30 = new TableSpec { Name = "t_folder", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_parentid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_pos", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_crtd_by", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },
                new ColumnSpec { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) },
            } };
            // Folders precede t_objinst and the other tables with a c_folderid column further
            // down: t_fol_acl, t_fol_qlass, t_project and t_favfolder.
            this.MigrateTable(t30, this.ChunkSizeData);

            TableSpec t31 = new TableSpec { Name = "t_objinst", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_objtypeid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_folderid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_crtd_by", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },
                new ColumnSpec { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) },
            } };
            // Object instances must be in place before MigrateXpm runs, because the t_xo_ and
            // t_xr_ tables it creates carry foreign keys to t_objinst (c_id).
            this.MigrateTable(t31, this.ChunkSizeData);

            TableSpec t32 = new TableSpec { Name = "t_relinst", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_reltypeid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_objfromid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_objtoid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_posfrom", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_posto", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_crtd_by", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },
                new ColumnSpec { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) },
            } };
            // Relationship instances follow t_objinst and t_reltype, whose ids fill c_objfromid,
            // c_objtoid and c_reltypeid.
            this.MigrateTable(t32, this.ChunkSizeData);

            TableSpec t33 = new TableSpec { Name = "t_attrinst", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(string) }
            } };
            // Object attribute values mirror the annotation attribute tables: the same
            // (c_attrdefid, c_objid) key and the same per-type c_value split.
            this.MigrateTable(t33, this.ChunkSizeData);

            TableSpec t34 = new TableSpec { Name = "t_attrinst_int", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(long) }
            } };
            this.MigrateTable(t34, this.ChunkSizeData);

            TableSpec t35 = new TableSpec { Name = "t_attrinst_real", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(double) }
            } };
            this.MigrateTable(t35, this.ChunkSizeData);

            TableSpec t36 = new TableSpec { Name = "t_attrinst_date", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(DateTime) }
            } };
            this.MigrateTable(t36, this.ChunkSizeData);

            TableSpec t37 = new TableSpec { Name = "t_attrinst_bulk", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_content", IsId = false, Type = typeof(byte[]) }
            } };
            // Binary attribute content uses the smaller page with c_objid as its only key.
            this.MigrateTable(t37, this.ChunkSizeBinary);

            TableSpec t38 = new TableSpec { Name = "t_attrinst_table", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_content", IsId = false, Type = typeof(byte[]) }
            } };
            this.MigrateTable(t38, this.ChunkSizeBinary);

            TableSpec t39 = new TableSpec { Name = "t_attrinst_r", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_relid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(string) }
            } };
            // Relationship attribute values are keyed on (c_attrdefid, c_relid) and follow the
            // same value-type split as the object attribute tables.
            this.MigrateTable(t39, this.ChunkSizeData);

            TableSpec t40 = new TableSpec { Name = "t_attrinst_r_int", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_relid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(long) }
            } };
            this.MigrateTable(t40, this.ChunkSizeData);

            TableSpec t41 = new TableSpec { Name = "t_attrinst_r_real", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_relid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(double) }
            } };
            this.MigrateTable(t41, this.ChunkSizeData);

            TableSpec t42 = new TableSpec { Name = "t_attrinst_r_date", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_attrdefid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_relid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(DateTime) }
            } };
            this.MigrateTable(t42, this.ChunkSizeData);

            TableSpec t43 = new TableSpec { Name = "t_attrinst_r_bulk", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_relid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_content", IsId = false, Type = typeof(byte[]) }
            } };
            // Binary relationship content is keyed by c_relid alone and uses ChunkSizeBinary.
            this.MigrateTable(t43, this.ChunkSizeBinary);

            TableSpec t44 = new TableSpec { Name = "t_lock", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_userid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_timestamp", IsId = false, Type = typeof(DateTime) }
            } };
            // Locks are keyed by c_objid only; c_userid and the timestamp are payload.
            this.MigrateTable(t44, this.ChunkSizeData);

            TableSpec t45 = new TableSpec { Name = "t_trail", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_content", IsId = false, Type = typeof(byte[]) }
            } };
            // Trail content is byte[] and therefore uses the binary page size.
            this.MigrateTable(t45, this.ChunkSizeBinary);

            TableSpec t46 = new TableSpec { Name = "t_vault", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_dispname", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_vaulttype", IsId = false, Type = typeof(int) }
            } };
            // Vaults precede t_vaultparam and t_filecontent, which hold c_vaultid.
            this.MigrateTable(t46, this.ChunkSizeData);

            TableSpec t47 = new TableSpec { Name = "t_vaultparam", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_vaultid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(string) }
            } };
            // t_vaultparam has no key column, so it is read and written in one pass.
            this.MigrateTable(t47, this.ChunkSizeData);

            TableSpec t48 = new TableSpec { Name = "t_filecontent", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_vaultid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_uuid", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_size", IsId = false, Type = typeof(long) },
                new ColumnSpec { Name = "c_hash", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_cryptokey", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_crtd_by", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },
                new ColumnSpec { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) },
            } };
            // c_cryptokey is copied as text like any other string column; only c_id is used for
            // paging.
            this.MigrateTable(t48, this.ChunkSizeData);

            TableSpec t49 = new TableSpec { Name = "t_dbfcontent", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_contentid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_content", IsId = false, Type = typeof(byte[]) }
            } };
            // Database-stored file content is keyed by c_contentid and held as byte[], so each
            // chunk uses ChunkSizeBinary.
            this.MigrateTable(t49, this.ChunkSizeBinary);

            TableSpec t50 = new TableSpec { Name = "t_fctrack", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_uuid", IsId = true, Type = typeof(string) },
                new ColumnSpec { Name = "c_vaultname", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_path", IsId = false, Type = typeof(string) }
            } };
            // Single string key c_uuid: MigrateTable compares it through NLSSORT with a binary
            // sort, starting above a one-space string. The Oracle order is then by raw bytes
            // rather than a linguistic sort, which keeps each resumed page consistent with the
            // last.
            this.MigrateTable(t50, this.ChunkSizeData);

            TableSpec t51 = new TableSpec { Name = "t_file", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_version", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_filename", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_contentid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_crtd_by", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },
                new ColumnSpec { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) },
            } };
            // Key (c_objid, c_version); the c_contentid values match the t_filecontent ids copied
            // above.
            this.MigrateTable(t51, this.ChunkSizeData);

            TableSpec t52 = new TableSpec { Name = "t_numberrange", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_dispname", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_minval", IsId = false, Type = typeof(long) },
                new ColumnSpec { Name = "c_maxval", IsId = false, Type = typeof(long) },
            } };
            // c_minval and c_maxval are long columns converted on assignment from GetValue.
            this.MigrateTable(t52, this.ChunkSizeData);

            TableSpec t53 = new TableSpec { Name = "t_numberrange_ctr", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_nextval", IsId = false, Type = typeof(long) },                
            } };
            // The counter rows are keyed by the same c_id as t_numberrange and follow it.
            this.MigrateTable(t53, this.ChunkSizeData);

            TableSpec t54 = new TableSpec { Name = "t_alias_folder", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_aliasid", IsId = true, Type = typeof(string) },
                new ColumnSpec { Name = "c_id", IsId = false, Type = typeof(int) }
            } };
            // The alias tables use a string key c_aliasid, so they take the NLSSORT branch of
            // MigrateTable.
            this.MigrateTable(t54, this.ChunkSizeData);

            TableSpec t55 = new TableSpec { Name = "t_alias_object", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_aliasid", IsId = true, Type = typeof(string) },
                new ColumnSpec { Name = "c_id", IsId = false, Type = typeof(int) }
            } };
            this.MigrateTable(t55, this.ChunkSizeData);

            TableSpec t56 = new TableSpec { Name = "t_sys_auth", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) }
            } };
            // System authorizations are copied before t_sys_acl, which refers to them by c_authid.
            this.MigrateTable(t56, this.ChunkSizeData);

            TableSpec t57 = new TableSpec { Name = "t_policy_class", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_dispname", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) }
            } };
            // Policy classes precede t_policy, whose c_classid holds their ids.
            this.MigrateTable(t57, this.ChunkSizeData);

            TableSpec t58 = new TableSpec { Name = "t_policy", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_classid", IsId = false, Type = typeof(int) }
            } };
            this.MigrateTable(t58, this.ChunkSizeData);

            TableSpec t59 = new TableSpec { Name = "t_policy_obj_ass", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_policyid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) }
            } };
            // Policy assignments are paged by (c_policyid, c_objid).
            this.MigrateTable(t59, this.ChunkSizeData);

            TableSpec t60 = new TableSpec { Name = "t_sys_acl", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_partyid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_authid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_auth", IsId = false, Type = typeof(int) }
            } };
            // The ACL tables from here to t_pck_acl pair a party id with a target id as a
            // two-column key, with c_auth as the only payload.
            this.MigrateTable(t60, this.ChunkSizeData);

            TableSpec t61 = new TableSpec { Name = "t_obj_acl", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_partyid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_auth", IsId = false, Type = typeof(int) }
            } };
            this.MigrateTable(t61, this.ChunkSizeData);

            TableSpec t62 = new TableSpec { Name = "t_fol_acl", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_partyid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_folderid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_auth", IsId = false, Type = typeof(int) }
            } };
            this.MigrateTable(t62, this.ChunkSizeData);

            TableSpec t63 = new TableSpec { Name = "t_pol_acl", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_partyid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_policyid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_auth", IsId = false, Type = typeof(int) }
            } };
            this.MigrateTable(t63, this.ChunkSizeData);

            TableSpec t64 = new TableSpec { Name = "t_pty_acl", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_partyid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_authptyid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_auth", IsId = false, Type = typeof(int) }
            } };
            this.MigrateTable(t64, this.ChunkSizeData);

            TableSpec t65 = new TableSpec { Name = "t_pck_acl", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_partyid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_packid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_auth", IsId = false, Type = typeof(int) }
            } };
            this.MigrateTable(t65, this.ChunkSizeData);

            TableSpec t66 = new TableSpec { Name = "t_quali", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_dispname", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) }
            } };
            // Qualifications precede the three qualification assignment tables that hold
            // c_qualiid.
            this.MigrateTable(t66, this.ChunkSizeData);

            TableSpec t67 = new TableSpec { Name = "t_obj_qlass", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_qualiid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_partyid", IsId = true, Type = typeof(int) }
            } };
            // Three-column key: MigrateTable uses its three-level WHERE clause, resuming after the
            // last (c_objid, c_qualiid, c_partyid) triple it read.
            this.MigrateTable(t67, this.ChunkSizeData);

            TableSpec t68 = new TableSpec { Name = "t_fol_qlass", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_folderid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_qualiid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_partyid", IsId = true, Type = typeof(int) }
            } };
            this.MigrateTable(t68, this.ChunkSizeData);

            TableSpec t69 = new TableSpec { Name = "t_pol_qlass", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_policyid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_qualiid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_partyid", IsId = true, Type = typeof(int) }
            } };
            this.MigrateTable(t69, this.ChunkSizeData);

            TableSpec t70 = new TableSpec { Name = "t_project", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_folderid", IsId = false, Type = typeof(int) }
            } };
            // Projects are keyed by c_id and carry a c_folderid from t_folder.
            this.MigrateTable(t70, this.ChunkSizeData);

            TableSpec t71 = new TableSpec { Name = "t_favobj", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_userid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) }
            } };
            // Favourites are keyed by (c_userid, c_objid), and the folder variant below by
            // (c_userid, c_folderid).
            this.MigrateTable(t71, this.ChunkSizeData);

            TableSpec t72 = new TableSpec { Name = "t_favfolder", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_userid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_folderid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) }
            } };
            this.MigrateTable(t72, this.ChunkSizeData);

            TableSpec t73 = new TableSpec { Name = "t_aspsid", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_uid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_sid", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_timestamp", IsId = false, Type = typeof(DateTime) }
            } };
            // Keyed by c_uid alone; c_sid and the timestamp are payload.
            this.MigrateTable(t73, this.ChunkSizeData);

            TableSpec t74 = new TableSpec { Name = "t_ptl_portlet", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_dispname", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_type", IsId = false, Type = typeof(string) },
            } };
            // Portlets precede the page content and portlet data tables, which hold c_portletid.
            this.MigrateTable(t74, this.ChunkSizeData);

            TableSpec t75 = new TableSpec { Name = "t_ptl_page", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_userid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_pos", IsId = false, Type = typeof(long) },
            } };
            // c_pos is a long here and in t_ptl_pagecontent, converted on assignment from
            // GetValue.
            this.MigrateTable(t75, this.ChunkSizeData);

            TableSpec t76 = new TableSpec { Name = "t_ptl_pagecontent", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_pageid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_portletid", IsId = true, Type = typeof(int) },
                new ColumnSpec { Name = "c_pos", IsId = false, Type = typeof(long) },
            } };
            this.MigrateTable(t76, this.ChunkSizeData);

            TableSpec t77 = new TableSpec { Name = "t_ptl_portletdata", Columns = new List<ColumnSpec>() { 
                new ColumnSpec { Name = "c_userid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_portletid", IsId = false, Type = typeof(int) },
                new ColumnSpec { Name = "c_name", IsId = false, Type = typeof(string) },
                new ColumnSpec { Name = "c_value", IsId = false, Type = typeof(string) },
            } };
            // t_ptl_portletdata has no key column and is copied in one unpaged pass.
            this.MigrateTable(t77, this.ChunkSizeData);

            // Batch tables are copied only when IsBatchHub is set, after all core tables including
            // t_objinst.
            if (this.IsBatchHub)
            {
                // batchhub

                TableSpec t90 = new TableSpec { Name = "t_batch_job", Columns = new List<ColumnSpec>() { 
                    new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec { Name = "c_queueid", IsId = false, Type = typeof(int) },
                    new ColumnSpec { Name = "c_lane", IsId = false, Type = typeof(long) },
                    new ColumnSpec { Name = "c_uuid", IsId = false, Type = typeof(string) },
                    new ColumnSpec { Name = "c_status", IsId = false, Type = typeof(int) },
                    new ColumnSpec { Name = "c_priority", IsId = false, Type = typeof(int) },
                    new ColumnSpec { Name = "c_smtd_on", IsId = false, Type = typeof(DateTime) },
                } };
                // Jobs are keyed by c_objid; c_lane is a long column.
                this.MigrateTable(t90, this.ChunkSizeData);

                TableSpec t91 = new TableSpec { Name = "t_batch_jobdep", Columns = new List<ColumnSpec>() { 
                    new ColumnSpec { Name = "c_fromjobid", IsId = true, Type = typeof(int) },
                    new ColumnSpec { Name = "c_tojobid", IsId = true, Type = typeof(int) },
                } };
                // Job dependencies are paged by (c_fromjobid, c_tojobid) after the jobs
                // themselves.
                this.MigrateTable(t91, this.ChunkSizeData);

                TableSpec t92 = new TableSpec { Name = "t_batch_joblog", Columns = new List<ColumnSpec>() { 
                    new ColumnSpec { Name = "c_objid", IsId = true, Type = typeof(int) },
                    new ColumnSpec { Name = "c_log", IsId = false, Type = typeof(string) }
                } };
                // t_batch_joblog uses the binary page size although its c_log column is a string.
                this.MigrateTable(t92, this.ChunkSizeBinary);
            }
        }

        /// <summary>
        /// Migrate a select set of rows in one Oracle table into a table in SQL Server. Assumes that the destination table already exists.
        /// </summary>
        /// <param name="tableSpec">TableSpec object.</param>
        /// <param name="chunkSize">Chunk size used when selecting and inserting data.</param>
        private void MigrateTable(TableSpec tableSpec, int chunkSize = 100000)
        {
            // MigrateTable builds one keyset-paging SELECT for the table and then loops. Each pass
            // reads up to chunkSize rows after the last key seen into a DataTable and remembers
            // the last row's key values. It then bulk-copies the chunk into the same-named SQL
            // Server table, stopping once a read returns no rows. Tables with no IsId column get a
            // plain SELECT and a single pass.
            Console.WriteLine("Migrating table {0}...", tableSpec.Name);

            StringBuilder sbSql = new StringBuilder();

            // The selected columns follow the spec order. That is also the DataTable column order
            // and so the order bulk copy maps by position; t_lock, for example, yields SELECT
            // c_objid, c_userid, c_timestamp.
            sbSql.Append("SELECT");

            for (int i = 0; i < tableSpec.Columns.Count; i++)
            {
                sbSql.Append((i == 0 ? "" : ",") + " " + tableSpec.Columns[i].Name);
            }

            sbSql.AppendLine();
            sbSql.AppendLine("FROM " + tableSpec.Name);

            // Key columns keep their order within Columns. That order fixes both the ORDER BY and
            // which saved value goes into which bind parameter. The branches below cover one, two
            // or three key columns.
            List<ColumnSpec> idColumns = tableSpec.Columns.Where(c => c.IsId).ToList();

            if (idColumns.Count == 1)
            {
                if (idColumns[0].Type == typeof(string))
                {
                    // String keys compare through NLSSORT with BINARY, so WHERE and ORDER BY agree
                    // on byte order whatever the session's NLS_SORT setting is. A linguistic order
                    // that differed from the > test could otherwise skip or repeat rows between
                    // pages.
                    sbSql.AppendLine("WHERE NLSSORT(" + idColumns[0].Name + ", 'NLS_SORT=BINARY') > NLSSORT(:id1, 'NLS_SORT=BINARY')");
                    sbSql.AppendLine("ORDER BY NLSSORT(" + idColumns[0].Name + ", 'NLS_SORT=BINARY')");
                    // Oracle's row-limiting clause, applied after ORDER BY, returns the first
                    // chunkSize rows above the last key.
                    sbSql.AppendLine("FETCH NEXT " + chunkSize.ToString() + " "
                                     + " ROWS ONLY");
                }
                else
                {
                    // Integer single key: a plain > on the last seen value. The first pass binds
                    // -1, so every key of 0 or more is fetched from the start.
                    sbSql.AppendLine("WHERE " + idColumns[0].Name + " > :id1");
                    sbSql.AppendLine("ORDER BY " + idColumns[0].Name);
                    sbSql.AppendLine("FETCH NEXT " + chunkSize.ToString() + " "
                                     + " ROWS ONLY");
                }
            }
            else if (idColumns.Count == 2)
            {
                // AND binds tighter than OR, so this reads k1 > id1 OR (k1 = id1 AND k2 > id2),
                // the row-after test for a composite key. With a last row of (7, 3), the next page
                // holds k1 above 7, or k1 = 7 with k2 above 3. The initial -1 values start the
                // first page at the lowest key of non-negative ids.
                sbSql.AppendLine("WHERE " + idColumns[0].Name + " > :id1 OR " + idColumns[0].Name + " = :id1_ AND " + idColumns[1].Name + " > :id2");
                sbSql.AppendLine("ORDER BY " + idColumns[0].Name + ", " + idColumns[1].Name);
                sbSql.AppendLine("FETCH NEXT " + chunkSize.ToString() + " "
                                 + "ROWS ONLY");
            }
            else if (idColumns.Count == 3)
            {
                // Same scheme one level deeper: k1 > a OR (k1 = a AND k2 > b) OR (k1 = a AND k2 =
                // b AND k3 > c). The id1 and id2 values are bound again under :id1_, :id1__ and
                // :id2_ for their repeated positions.
                sbSql.AppendLine("WHERE " + idColumns[0].Name + " > :id1 OR " + idColumns[0].Name + " = :id1_ AND " + idColumns[1].Name + " > :id2 OR " + idColumns[0].Name + " = :id1__ AND " + idColumns[1].Name + " = :id2_ AND " + idColumns[2].Name + " > :id3");
                sbSql.AppendLine("ORDER BY " + idColumns[0].Name + ", " + idColumns[1].Name + ", " + idColumns[2].Name);
                sbSql.AppendLine("FETCH NEXT " + chunkSize.ToString() + " "
                                 + "ROWS ONLY");
            }

            string sql = sbSql.ToString();
            
            // Logs the finished SELECT once per table, before any paging starts.
            OracleSqlMigration.s_pLog.DebugFormat("SQL:\n{0}\n", sql);

            // Initialize loop for reading input data from Oracle

            object val1 = idColumns.Count == 1 && idColumns[0].Type == typeof(string) ? " " : -1;
            // val1 starts below every non-negative integer key or, for a string key, at a single
            // space. val2 and val3 start at -1 and stay unused when the table has fewer keys. All
            // three carry the last row's key values from one pass to the next.
            int val2 = -1;
            int val3 = -1;

            bool bFinal = false;

            // Each pass builds a fresh DataTable, so only one chunk is held in memory at a time.
            while (!bFinal)
            {
                // Create new source data table

                DataTable dataTable = new DataTable(tableSpec.Name);

                foreach (ColumnSpec columnSpec in tableSpec.Columns)
                {
                    // DataTable columns take the spec's .NET types. A reader value of another
                    // numeric type is converted to the column type on assignment, and a value that
                    // cannot convert throws.
                    dataTable.Columns.Add(new DataColumn(columnSpec.Name, columnSpec.Type));
                }

                // Read from source data using select

                using (OracleConnection oraConn = new OracleConnection(this.m_oracleConnectionString))
                {
                    // A new Oracle connection is opened for each chunk and disposed before the
                    // bulk write, so no Oracle connection stays open during the SQL Server insert.
                    oraConn.Open();

                    using (OracleCommand cmd = new OracleCommand(sql, oraConn))
                    {
                        if (idColumns.Count >= 1)
                        {
                            // Parameters are added in the order their placeholders appear in the
                            // WHERE text: id1, id1_, id2, id1__, id2_, id3. Keep this in step with
                            // the clauses above when changing them.
                            cmd.Parameters.Add(":id1", val1);
                        }

                        if (idColumns.Count >= 2)
                        {
                            cmd.Parameters.Add(":id1_", val1); // repeat for performance optimization
                            cmd.Parameters.Add(":id2", val2);
                        }

                        if (idColumns.Count == 3)
                        {
                            cmd.Parameters.Add(":id1__", val1); // repeat for performance optimization
                            cmd.Parameters.Add(":id2_", val2); // repeat for performance optimization
                            cmd.Parameters.Add(":id3", val3);
                        }

                        // The Timeout property applies to each chunk's query separately, not to
                        // the whole table.
                        cmd.CommandTimeout = this.Timeout; // [s]

                        using (OracleDataReader reader = cmd.ExecuteReader())
                        {
                            // Lets Oracle NUMBER values wider than .NET decimal be read without
                            // the InvalidCastException the reader would otherwise raise.
                            reader.SuppressGetDecimalInvalidCastException = true;

                            while (reader.Read())
                            {
                                DataRow dataRow = dataTable.NewRow();

                                // Values are read by ordinal i, which matches the SELECT list
                                // because both come from the same Columns order.
                                for (int i = 0; i < tableSpec.Columns.Count; i++)
                                {
                                    // Only XPM attribute columns keep database nulls. Their c_a_
                                    // columns are created without NOT NULL in the t_xo_ and t_xr_
                                    // tables.
                                    if (tableSpec.Columns[i].IsXpmAttr && reader.IsDBNull(i))
                                    {
                                        dataRow[tableSpec.Columns[i].Name] = DBNull.Value;
                                    }
                                    else if (tableSpec.Columns[i].Type == typeof(string))
                                    {
                                        // Oracle stores empty strings as NULL, so mapping NULL
                                        // back to an empty string lets these rows into SQL Server
                                        // columns declared NOT NULL, such as the fixed t_xr_
                                        // columns.
                                        dataRow[tableSpec.Columns[i].Name] = reader.IsDBNull(i) ? "" : reader.GetString(i);
                                    }
                                    else if (tableSpec.Columns[i].Type == typeof(DateTime))
                                    {
                                        // Oracle dates pass through DateTimeUtils.AsUtc before the
                                        // range check.
                                        DateTime value = DateTimeUtils.AsUtc(reader.GetDateTime(i));

                                        // SQL Server DATETIME cannot hold dates before
                                        // SqlDateTime.MinValue. Earlier Oracle dates are raised to
                                        // that minimum, so they do not fail the bulk copy.
                                        if (value < (DateTime)SqlDateTime.MinValue)
                                        {
                                            value = (DateTime)SqlDateTime.MinValue;
                                        }

                                        dataRow[tableSpec.Columns[i].Name] = value;
                                    }
                                    else if (tableSpec.Columns[i].Type == typeof(Double))
                                    {
                                        // Real values are read with GetDouble rather than
                                        // GetValue, so the column receives a double directly.
                                        dataRow[tableSpec.Columns[i].Name] = reader.GetDouble(i);
                                    }
                                    else
                                    {
                                        // Integers, longs and byte[] content come through
                                        // GetValue. For byte[] each blob is loaded fully into the
                                        // row, which is why binary tables use the smaller page.
                                        dataRow[tableSpec.Columns[i].Name] = reader.GetValue(i);
                                    }
                                }

                                // Rows arrive in ORDER BY order, so the last row added holds the
                                // page's greatest key.
                                dataTable.Rows.Add(dataRow);
                            }
                        }
                    }
                }

                // Prepare for next chunk or finalize migration or exit if empty data set

                if (idColumns.Count == 0 || dataTable.Rows.Count == 0)
                {
                    // A table without key columns finishes after its one unpaged read; a keyed
                    // table finishes when a page returns no rows. The rows read in this last pass
                    // are still written below.
                    bFinal = true;
                }
                else
                {
                    if (idColumns.Count >= 1)
                    {
                        // The last row's key values become the lower bounds for the next query.
                        // For a string key val1 stays a string; otherwise it is the typed value
                        // from the DataTable.
                        val1 = dataTable.Rows[dataTable.Rows.Count - 1][idColumns[0].Name];
                    }

                    if (idColumns.Count >= 2)
                    {
                        // Convert.ToInt32 requires the second and third key columns to hold
                        // integer values.
                        val2 = Convert.ToInt32(dataTable.Rows[dataTable.Rows.Count - 1][idColumns[1].Name]);
                    }

                    if (idColumns.Count == 3)
                    {
                        val3 = Convert.ToInt32(dataTable.Rows[dataTable.Rows.Count - 1][idColumns[2].Name]);
                    }
                }

                // Write chunk to SQL Server table

                Console.Write("{0}: {1}/{2}/{3}", tableSpec.Name, val1, val2, val3);

                // KeepIdentity inserts the source key values into identity columns instead of
                // letting SQL Server number them. Ids referenced across tables therefore stay
                // equal to Oracle's.
                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(this.m_sqlConnectionString, SqlBulkCopyOptions.KeepIdentity))
                {
                    // Each chunk is a separate bulk copy on its own connection, so a failure
                    // leaves earlier chunks already stored in the target table.
                    bulkCopy.BulkCopyTimeout = this.Timeout; // [s]
                    // The destination name is the spec name unchanged, and without ColumnMappings
                    // the columns are matched by position.
                    bulkCopy.DestinationTableName = tableSpec.Name;
                    // The empty DataTable from the final keyed pass writes no rows.
                    bulkCopy.WriteToServer(dataTable);
                }

                // Closes the progress line, which shows the table name and the last key values
                // reached.
                Console.WriteLine(" [x]");
            }
        }

        /// <summary>
        /// Drops all XPM tables in the SQL Server database.
        /// </summary>
        public void DropXpm()
        {
            // The first SELECT concatenates a DROP TABLE statement for each matching base table
            // into @sql, joined by CR LF. ISNULL turns the NULL start into an empty prefix, so two
            // tables give 'DROP TABLE [dbo].[t_xo_3];' and 'DROP TABLE [dbo].[t_xo_8];' on
            // separate lines. When nothing matches, @sql stays NULL and EXEC is skipped. @sql is
            // reset to NULL before the same is done for the t_xr_ prefix.
            string sql = @"DECLARE @sql NVARCHAR(MAX);

                SELECT @sql =  ISNULL(@sql + CHAR(13) + CHAR(10), '') + 'DROP TABLE [' + TABLE_SCHEMA + '].[' + TABLE_NAME + '];'
                FROM INFORMATION_SCHEMA.TABLES
                WHERE TABLE_TYPE = 'BASE TABLE'
                AND TABLE_NAME LIKE 't_xo_%';

                -- PRINT 'SQL1: ' + ISNULL(@sql, '');

                IF NOT @sql IS NULL AND LEN(@sql) > 0 BEGIN
                    EXEC sp_executesql @sql;
                END;

                SELECT @sql = NULL;

                SELECT @sql =  ISNULL(@sql + CHAR(13) + CHAR(10), '') + 'DROP TABLE [' + TABLE_SCHEMA + '].[' + TABLE_NAME + '];'
                FROM INFORMATION_SCHEMA.TABLES
                WHERE TABLE_TYPE = 'BASE TABLE'
                AND TABLE_NAME LIKE 't_xr_%';

                -- PRINT 'SQL2: ' + ISNULL(@sql, '');

                IF NOT @sql IS NULL AND LEN(@sql) > 0 BEGIN
                    EXEC sp_executesql @sql;
                END;";

            using (SqlConnection sqlInstConn = new SqlConnection(this.m_sqlConnectionString))
            {
                sqlInstConn.Open();

                using (SqlCommand cmd = new SqlCommand(sql, sqlInstConn))
                {
                    // Runs with the default command timeout, unlike DeleteTables and MigrateTable.
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Migrate XPM tables from an OracleMD database into the SQL Server.
        /// </summary>
        public void MigrateXpm()
        {
            // Type metadata is read through a repository over the Oracle connection, and the t_xo_
            // and t_xr_ tables are created in SQL Server from it. DropXpm has to run first if
            // those tables already exist. MigrateTables must have filled t_objinst and
            // t_partyinfo, which the new tables' foreign keys reference.
            IDatabaseRepository pLowRepository = RepositoryBuilder.CreateRepositoryOracle(this.m_oracleConnectionString, false);

            foreach (IObjType objType in pLowRepository.GetObjTypes())
            {
                // Only extended object types get a t_xo_ table.
                if (pLowRepository.IsExtended(objType)) 
                {
                    Console.WriteLine("XPM(OT): " + objType.Name);
                    // The table is created before copying. CreateObjTypeTable_Xpm creates nothing
                    // when the type has no Standard-storage attributes.
                    this.CreateObjTypeTable_Xpm(pLowRepository, objType.Id);

                    // The column list mirrors the created table: c_id, then one c_a_ column per
                    // Standard attribute. The attribute order from GetAttrDefs here must match the
                    // order from ObjTypeGetAttrDefs used to create the table, since bulk copy maps
                    // by position.
                    TableSpec tableSpec = new TableSpec { 
                        Name = "t_xo_" + objType.Id, Columns = new List<ColumnSpec>() { 
                            new ColumnSpec { Name = "c_id", IsId = true, Type = typeof(int) },                                    
                        }
                    };

                    // Only attributes declared on this type itself are taken (inherited: false).
                    foreach (IAttrDef attrDef in objType.GetAttrDefs(inherited: false))
                    {
                        // Attributes with any other storage type get no column in t_xo_ and are
                        // skipped.
                        if (attrDef.StorageType == AttrStorageType.Standard)
                        {
                            Type colType = typeof(string);
                            // Each value type maps to the .NET type whose read branch MigrateTable
                            // uses, paired with GetAttrColumnType_Xpm's SQL type: string to
                            // NVARCHAR(256), long to BIGINT, double to FLOAT, DateTime to
                            // DATETIME. Any other value type throws ApplicationException and stops
                            // the migration.
                            switch (attrDef.AttrType.ValueType)
                            {
                                case AttrValueType.String:
                                    colType = typeof(string); 
                                    break;
                                case AttrValueType.Integer: 
                                    colType = typeof(long); 
                                    break;
                                case AttrValueType.Real: 
                                    colType = typeof(double); 
                                    break;
                                case AttrValueType.DateTime: 
                                    colType = typeof(DateTime); 
                                    break;
                                default:
                                    throw new ApplicationException("AttrValueType mismatch.");
                            }

                            // IsXpmAttr makes MigrateTable copy nulls in this column as NULL
                            // instead of empty strings.
                            tableSpec.Columns.Add(new ColumnSpec { Name = "c_a_" + attrDef.Id, IsId = false, Type = colType, IsXpmAttr = true });
                        }
                    }

                    // The single key column c_id drives chunked paging through this table. A type
                    // without column attributes has no table, so there is nothing to copy.
                    if (tableSpec.Columns.Count > 1)
                    {
                        this.MigrateTable(tableSpec, this.ChunkSizeData);
                    }
                }
            }

            foreach (IRelType relType in pLowRepository.GetRelTypes())
            {
                // Every extended relationship type gets a t_xr_ table, even one with no
                // attributes, since CreateRelTypeTable_Xpm always creates the fixed columns.
                if (pLowRepository.IsExtended(relType))
                {
                    Console.WriteLine("XPM(RT): " + relType.Name);
                    this.CreateRelTypeTable_Xpm(pLowRepository, relType.Id);

                    // The fixed columns come in the same order as the CREATE TABLE in
                    // CreateRelTypeTable_Xpm. c_localid is the only key and the identity column,
                    // whose values KeepIdentity keeps as they are.
                    TableSpec tableSpec = new TableSpec
                    {
                        Name = "t_xr_" + relType.Id,
                        Columns = new List<ColumnSpec>() { 
                            new ColumnSpec { Name = "c_localid", IsId = true, Type = typeof(int) },     
                            new ColumnSpec { Name = "c_descr", IsId = false, Type = typeof(string) },    
                            new ColumnSpec { Name = "c_objfromid", IsId = false, Type = typeof(int) },    
                            new ColumnSpec { Name = "c_objtoid", IsId = false, Type = typeof(int) },    
                            new ColumnSpec { Name = "c_posfrom", IsId = false, Type = typeof(int) },    
                            new ColumnSpec { Name = "c_posto", IsId = false, Type = typeof(int) },    
                            new ColumnSpec { Name = "c_crtd_by", IsId = false, Type = typeof(int) },    
                            new ColumnSpec { Name = "c_crtd_on", IsId = false, Type = typeof(DateTime) },    
                            new ColumnSpec { Name = "c_mdfd_by", IsId = false, Type = typeof(int) },    
                            new ColumnSpec { Name = "c_mdfd_on", IsId = false, Type = typeof(DateTime) },    
                        }
                    };

                    // Set when any attribute is stored in the shared binary column, which decides
                    // whether c_bulk is appended.
                    bool bAnyIndirect = false;

                    foreach (IRelAttrDef relAttrDef in relType.GetAttrDefs())
                    {
                        // Table-storage attributes share the single c_bulk column instead of
                        // getting their own. Every other storage type becomes a c_a_ column here.
                        if (relAttrDef.StorageType == AttrStorageType.Table)
                        {
                            bAnyIndirect = true;
                        }
                        else
                        {
                            Type colType = typeof(string);
                            switch (relAttrDef.AttrType.ValueType)
                            {
                                case AttrValueType.String:
                                    colType = typeof(string);
                                    break;
                                case AttrValueType.Integer:
                                    colType = typeof(long);
                                    break;
                                case AttrValueType.Real:
                                    colType = typeof(double);
                                    break;
                                case AttrValueType.DateTime:
                                    colType = typeof(DateTime);
                                    break;
                                default:
                                    throw new ApplicationException("AttrValueType mismatch.");
                            }

                            tableSpec.Columns.Add(new ColumnSpec { Name = "c_a_" + relAttrDef.Id, IsId = false, Type = colType, IsXpmAttr = true });
                        }
                    }

                    if (bAnyIndirect)
                    {
                        // c_bulk is appended last because it is the final column in the created
                        // table, and positional bulk-copy mapping depends on that. It is not
                        // marked IsXpmAttr, so it is read through GetValue.
                        tableSpec.Columns.Add(new ColumnSpec { Name = "c_bulk", IsId = false, Type = typeof(byte[]) });
                    }

                    // Relationship tables are copied even when they have only the fixed columns,
                    // paged by c_localid.
                    this.MigrateTable(tableSpec, this.ChunkSizeData);
                }
            }
        }

        /// <summary>
        /// Create XPM object type table.
        /// </summary>
        public void CreateObjTypeTable_Xpm(IDatabaseRepository pRepository, string objTypeId)
        {
            // Reads the type's attribute definitions from the repository's database layer. Only
            // Standard-storage ones become columns; with none, the method returns without creating
            // anything.
            pRepository.Database.ObjTypeGetAttrDefs(objTypeId, out ObjAttrDefRecord[] attrDefs);
            ObjAttrDefRecord[] directAttrDefs = attrDefs.Where(ad => ad.StorageType == AttrStorageType.Standard).ToArray();

            if (directAttrDefs.Length > 0)
            {
                StringBuilder sb = new StringBuilder();

                // The c_id line always ends with a comma, because the length check guarantees at
                // least one attribute column follows.
                sb.Append(@"CREATE TABLE dbo.t_xo_" + objTypeId + @"
(
    c_id        INT               NOT NULL,
");

                for (int i = 0; i < directAttrDefs.Length; i++)
                {
                    // GetAttrColumnType_Xpm throws for a value type it does not map, before any
                    // SQL is sent.
                    string attrColumnType = GetAttrColumnType_Xpm(directAttrDefs[i].AttrType.ValueType);

                    // Every column but the last gets a trailing comma, so attributes 12 and 15
                    // give 'c_a_12 BIGINT,' then 'c_a_15 FLOAT'. Attribute columns have no NOT
                    // NULL, so they accept NULL.
                    sb.Append(@"    c_a_" + directAttrDefs[i].Id + " " + attrColumnType + (i < directAttrDefs.Length - 1 ? "," : "") + @"
");
                }

                // Adds the clustered primary key on c_id and a foreign key to t_objinst with ON
                // DELETE CASCADE, so deleting an object also removes its row here. t_objinst must
                // already exist.
                sb.Append(@")

ALTER TABLE t_xo_" + objTypeId + @" ADD CONSTRAINT PK_t_xo_" + objTypeId + @" PRIMARY KEY CLUSTERED (c_id)

ALTER TABLE t_xo_" + objTypeId + @" ADD CONSTRAINT FK_t_xr_" + objTypeId + @"_objinst FOREIGN KEY (c_id) REFERENCES t_objinst (c_id) ON DELETE CASCADE

");

                // Create indices

                for (int i = 0; i < directAttrDefs.Length; i++)
                {
                    // Only indexed attributes get an index, named from the type id and the
                    // attribute id.
                    if (directAttrDefs[i].IsIndexed)
                    {
                        sb.Append(@"CREATE INDEX IX_t_xo_" + objTypeId + @"_a_" + directAttrDefs[i].Id + @" ON t_xo_" + objTypeId + @" (c_a_" + directAttrDefs[i].Id + @");

");
                    }
                }

                string sql = sb.ToString();

                // The CREATE TABLE, constraints and indexes run together as one batch with the
                // default command timeout.
                using (SqlConnection sqlInstConn = new SqlConnection(this.m_sqlConnectionString))
                {
                    sqlInstConn.Open();

                    using (SqlCommand cmd = new SqlCommand(sql, sqlInstConn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Create XPM relationship table.
        /// </summary>
        public void CreateRelTypeTable_Xpm(IDatabaseRepository pRepository, string relTypeId)
        {
            int relTypeId_Int = int.Parse(relTypeId, System.Globalization.CultureInfo.InvariantCulture);

            // Unlike the object-type version, this table is created even with no attributes.
            // Standard attributes become columns, and any Table-storage attribute adds one shared
            // c_bulk column.
            pRepository.Database.RelTypeGetAttrDefs(relTypeId, out RelAttrDefRecord[] attrDefs);

            RelAttrDefRecord[] directAttrDefs = attrDefs.Where(ad => ad.StorageType == AttrStorageType.Standard).ToArray();
            bool bAnyIndirect = attrDefs.Any(ad => ad.StorageType == AttrStorageType.Table);

            StringBuilder sb = new StringBuilder();

            // c_localid is IDENTITY(0,1), and MigrateTable's KeepIdentity bulk copy supplies the
            // Oracle values for it. The comma after c_mdfd_on is written only if an attribute
            // column or c_bulk follows; with no attributes, c_mdfd_on ends the list without one.
            sb.Append(@"CREATE TABLE dbo.t_xr_" + relTypeId + @"
(
    c_localid   INT IDENTITY(0,1) NOT NULL,
    c_descr     NVARCHAR(256)     NOT NULL,
    c_objfromid INT               NOT NULL,
    c_objtoid   INT               NOT NULL,
    c_posfrom   INT               NOT NULL,
    c_posto     INT               NOT NULL,
    c_crtd_by   INT               NOT NULL,
    c_crtd_on   DATETIME          NOT NULL,
    c_mdfd_by   INT               NOT NULL,
    c_mdfd_on   DATETIME          NOT NULL" + (bAnyIndirect || directAttrDefs.Length > 0 ? "," : "") + @"
");

            for (int i = 0; i < directAttrDefs.Length; i++)
            {
                string attrColumnType = GetAttrColumnType_Xpm(directAttrDefs[i].AttrType.ValueType);

                // A comma follows each attribute column unless it is the last and no c_bulk
                // follows. Two Standard attributes plus one Table attribute give commas after
                // both, with c_bulk closing the list.
                sb.Append(@"    c_a_" + directAttrDefs[i].Id + " " + attrColumnType + (bAnyIndirect || i < directAttrDefs.Length - 1 ? "," : "") + @"
");
            }

            if (bAnyIndirect)
            {
                // VARBINARY(MAX) without NOT NULL, so rows without indirect data can hold NULL.
                sb.Append(@"    c_bulk      VARBINARY(MAX)
");
            }

            // Foreign keys tie c_crtd_by and c_mdfd_by to t_partyinfo and both object ends to
            // t_objinst, with no cascade; the two composite indexes cover lookups from either end.
            // These references need the fixed tables filled first. They also block deleting the
            // referenced parties or objects while rows exist here.
            sb.Append(@")

ALTER TABLE t_xr_" + relTypeId + @" ADD CONSTRAINT PK_t_xr_" + relTypeId + @" PRIMARY KEY CLUSTERED (c_localid)

ALTER TABLE t_xr_" + relTypeId + @" ADD CONSTRAINT FK_t_xr_" + relTypeId + @"_crtd_by FOREIGN KEY (c_crtd_by) REFERENCES t_partyinfo (c_id)

ALTER TABLE t_xr_" + relTypeId + @" ADD CONSTRAINT FK_t_xr_" + relTypeId + @"_mdfd_by FOREIGN KEY (c_mdfd_by) REFERENCES t_partyinfo (c_id)

ALTER TABLE t_xr_" + relTypeId + @" ADD CONSTRAINT FK_t_xr_" + relTypeId + @"_objfrom FOREIGN KEY (c_objfromid) REFERENCES t_objinst (c_id)

ALTER TABLE t_xr_" + relTypeId + @" ADD CONSTRAINT FK_t_xr_" + relTypeId + @"_objto   FOREIGN KEY (c_objtoid)   REFERENCES t_objinst (c_id)

CREATE INDEX IX_t_xr_" + relTypeId + @"_objfromid ON t_xr_" + relTypeId + @" (c_objfromid, c_objtoid)

CREATE INDEX IX_t_xr_" + relTypeId + @"_objtoid   ON t_xr_" + relTypeId + @" (c_objtoid, c_objfromid)

");

            // Create indices

            for (int i = 0; i < directAttrDefs.Length; i++)
            {
                // Same rule as for object types: only indexed attributes get an index of their
                // own.
                if (directAttrDefs[i].IsIndexed)
                {
                    sb.Append(@"CREATE INDEX IX_t_xr_" + relTypeId + @"_a_" + directAttrDefs[i].Id + @" ON t_xr_" + relTypeId + @" (c_a_" + directAttrDefs[i].Id + @");

");
                }
            }

            string sql = sb.ToString();

            using (SqlConnection sqlInstConn = new SqlConnection(this.m_sqlConnectionString))
            {
                sqlInstConn.Open();

                using (SqlCommand cmd = new SqlCommand(sql, sqlInstConn))
                {
                    // Runs the whole DDL batch with the default command timeout.
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Maps an attribute value type to the SQL Server column type used by both Create methods.
        /// The pairing matches the .NET types MigrateXpm assigns for the same value types. Any
        /// other value type throws ApplicationException.
        /// </summary>
        private static string GetAttrColumnType_Xpm(AttrValueType valueType)
        {
            string attrColumnType = null;

            switch (valueType)
            {
                case AttrValueType.String:
                    attrColumnType = "NVARCHAR(256)";
                    break;
                case AttrValueType.Integer:
                    attrColumnType = "BIGINT";
                    break;
                case AttrValueType.Real:
                    attrColumnType = "FLOAT";
                    break;
                case AttrValueType.DateTime:
                    attrColumnType = "DATETIME";
                    break;
                default:
                    throw new ApplicationException("AttrValueType mismatch.");
            }

            return attrColumnType;
        }

        /// <summary>
        /// Describes a table in the SQL Server database.
        /// </summary>
        public class TableSpec
        {
            /// <summary>
            /// Get or set the table name.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Gets the ordered list of table columns.
            /// </summary>
            public List<ColumnSpec> Columns { get; set; } = new List<ColumnSpec>();
        }

        /// <summary>
        /// Describes a table column in the Oracle / SQL Server database.
        /// </summary>
        public class ColumnSpec
        {
            /// <summary>
            /// Get or set the column name.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Get or set the boolean flag that determines whether the column is part of the ID for the table.
            /// </summary>
            public bool IsId { get; set; }

            /// <summary>
            /// Get or set the column type.
            /// </summary>
            public Type Type { get; set; }

            /// <summary>
            /// Get ot set the boolean flag that determines whether the column is a table-based XPM attribute.
            /// </summary>
            public bool IsXpmAttr { get; set; }
        }
    }
}
