-- ICE-Net repository initial data for SQL Server (the data of the PostgreSQL driver's db_data.sql)
INSERT INTO t_version (c_item, c_version) VALUES ('DBSCHEMA', '8.2.0.0');
SET IDENTITY_INSERT t_partyinfo ON;
INSERT INTO t_partyinfo (c_id, c_name, c_descr) VALUES (1, 'Administrator', 'Built-in administrator'), (2, 'Administrators', 'Administrators'), (3, 'Everyone', 'All users');
SET IDENTITY_INSERT t_partyinfo OFF;
INSERT INTO t_party (c_id, c_type, c_lastactive, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
SELECT c_id, t, GETUTCDATE(), 1, GETUTCDATE(), 1, GETUTCDATE() FROM t_partyinfo JOIN (VALUES (1, 'U'), (2, 'R'), (3, 'G')) v (i, t) ON c_id = i;
INSERT INTO t_member (c_roleid, c_memberid) VALUES (2, 1);
-- The system profiles the services check (System.All, System.Development, System.Management, System.Database).
INSERT INTO t_sys_auth (c_name, c_descr) VALUES ('System.All', 'All system functions'), ('System.Development', 'Modeling'),
  ('System.Management', 'Parties, profiles and qualifications'), ('System.Database', 'Database and vaults');
INSERT INTO t_sys_acl (c_authid, c_partyid, c_auth) SELECT c_id, 2, 255 FROM t_sys_auth;
SET IDENTITY_INSERT t_package ON;
INSERT INTO t_package (c_id, c_name, c_dispname, c_descr, c_version) VALUES (0, 'Core', 'Core', 'Core', '1.0.0.0');
SET IDENTITY_INSERT t_package OFF;
SET IDENTITY_INSERT t_objtype ON;
INSERT INTO t_objtype (c_id, c_name, c_dispname, c_descr, c_abstract, c_packid) VALUES (0, 'Core.Object', 'Object', 'Object', 1, 0);
SET IDENTITY_INSERT t_objtype OFF;
SET IDENTITY_INSERT t_folder ON;
INSERT INTO t_folder (c_id, c_parentid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on) VALUES (0, 0, 'Root', 'Root folder', 1, GETUTCDATE(), 1, GETUTCDATE());
SET IDENTITY_INSERT t_folder OFF;
INSERT INTO t_vault (c_name, c_dispname, c_descr, c_vaulttype) VALUES ('System.Database', 'Database', 'File contents stored in the database', 0);
GO
DECLARE @ann INT, @file INT, @ext INT, @ad INT;
EXEC up_spdm_objtype_create @name = 'Core.Annotation', @dispname = 'Annotation', @descr = 'Annotation', @abstract = 1, @bulk = 0, @packid = 0, @extended = 0, @id = @ann OUTPUT;
EXEC up_spdm_inherit_create @super = 0, @sub = @ann;
EXEC up_spdm_objtype_create @name = 'Core.File', @dispname = 'File', @descr = 'File', @abstract = 0, @bulk = 0, @packid = 0, @extended = 0, @id = @file OUTPUT;
EXEC up_spdm_inherit_create @super = 0, @sub = @file;
EXEC up_spdm_attrtype_create @name = 'Core.FileExtension', @dispname = 'File Extension', @descr = '', @valtype = 'STRING', @uom = '', @rangespec = '', @packid = 0, @id = @ext OUTPUT;
EXEC up_spdm_objtype_attrdef_create @objtypeid = @file, @attrtypeid = @ext, @name = 'Extension', @dispname = 'Extension', @descr = '', @storagetype = 'D', @indexed = 0, @pos = 0,
  @id = @ad OUTPUT;
EXEC up_spdm_objtypecache_generate;
EXEC up_spdm_user_cache_initialize;
GO
