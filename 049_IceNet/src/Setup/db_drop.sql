-- ICE-Net repository for SQL Server: drop the procedures, views, functions, tables and types (the setup then drops the t_xo_ and t_xr_ tables)
-- the foreign keys first, the runtime tables' included, so that the tables can go in any order
DECLARE @sql NVARCHAR(MAX) = N'';
SELECT @sql = @sql + N'ALTER TABLE ' + QUOTENAME(OBJECT_SCHEMA_NAME(parent_object_id)) + N'.' + QUOTENAME(OBJECT_NAME(parent_object_id)) + N' DROP CONSTRAINT ' + QUOTENAME(name) + N'; '
FROM sys.foreign_keys;
EXEC sp_executesql @sql;
SET @sql = N'';
SELECT @sql = @sql + N'DROP PROCEDURE ' + QUOTENAME(name) + N'; ' FROM sys.procedures WHERE name LIKE 'up[_]spdm[_]%';
EXEC sp_executesql @sql;
GO
DROP VIEW IF EXISTS v_acl, v_qlass, v_party, v_objrec;
DROP FUNCTION IF EXISTS uf_itm, uf_item_exists, uf_itype, uf_isrev, uf_uid, uf_pname;
DROP TABLE IF EXISTS t_version, t_scmts, t_common_cache, t_member_cache, t_aspsid, t_member, t_sys_acl, t_obj_acl, t_fol_acl, t_pck_acl, t_pty_acl, t_pol_acl,
  t_obj_qlass, t_fol_qlass, t_pol_qlass, t_quali, t_policy_obj_ass, t_policy_fol_ass, t_policy, t_policy_class, t_sys_auth,
  t_ann_package_ass, t_ann_attrtype_ass, t_ann_objtype_ass, t_ann_reltype_ass, t_ann_attrdef_ass, t_ann_attrdef_r_ass, t_ann_attrinst, t_ann_attrinst_int, t_ann_attrinst_real,
  t_ann_attrinst_date, t_ann_attrinst_bulk, t_ann_attrinst_table, t_ann_objinst, t_attrinst_r, t_attrinst_r_int, t_attrinst_r_real, t_attrinst_r_date, t_attrinst_r_bulk, t_relinst,
  t_attrinst, t_attrinst_int, t_attrinst_real, t_attrinst_date, t_attrinst_bulk, t_attrinst_table, t_lock, t_trail, t_alias_object, t_alias_folder, t_favobj, t_favfolder,
  t_file, t_fctrack, t_dbfcontent, t_filecontent, t_vaultparam, t_vault, t_numberrange_ctr, t_numberrange, t_objinst, t_folder, t_attrdef_r, t_roletype, t_reltype, t_attrdef,
  t_objtype_cache, t_inherit, t_objtype, t_attrtype_enum, t_attrtype, t_packdepend, t_package, t_party, t_partyinfo;
DROP SEQUENCE IF EXISTS s_attrdef;
DROP TYPE IF EXISTS ttp_int;
DROP TYPE IF EXISTS ttp_varchar;
DROP TYPE IF EXISTS ttp_varchar_cs;
DROP TYPE IF EXISTS ttp_nvarchar;
DROP TYPE IF EXISTS ttp_nvarchar_cs;
-- the role the setup creates before the schema, when no user is left in it
IF DATABASE_PRINCIPAL_ID('spdm_user') IS NOT NULL
  AND NOT EXISTS (SELECT 1 FROM sys.database_role_members WHERE role_principal_id = DATABASE_PRINCIPAL_ID('spdm_user'))
  DROP ROLE spdm_user;
GO
