-- ICE-Net repository initial data for PostgreSQL
INSERT INTO t_version (c_item, c_version) VALUES ('DBSCHEMA', '8.2.0.0');
INSERT INTO t_partyinfo (c_id, c_name, c_descr) VALUES (1, 'Administrator', 'Built-in administrator'), (2, 'Administrators', 'Administrators'), (3, 'Everyone', 'All users');
SELECT setval('t_partyinfo_c_id_seq', 3);
INSERT INTO t_party (c_id, c_type, c_lastactive, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
SELECT c_id, t, utcnow(), 1, utcnow(), 1, utcnow() FROM t_partyinfo, (VALUES (1, 'U'), (2, 'R'), (3, 'G')) v (i, t) WHERE c_id = i;
INSERT INTO t_member (c_roleid, c_memberid) VALUES (2, 1);
-- The system profiles the services check (System.All, System.Development, System.Management, System.Database).
INSERT INTO t_sys_auth (c_name, c_descr) VALUES ('System.All', 'All system functions'), ('System.Development', 'Modeling'),
  ('System.Management', 'Parties, profiles and qualifications'), ('System.Database', 'Database and vaults');
INSERT INTO t_sys_acl (c_authid, c_partyid, c_auth) SELECT c_id, 2, 255 FROM t_sys_auth;
INSERT INTO t_package (c_id, c_name, c_dispname, c_descr, c_version) VALUES (0, 'Core', 'Core', 'Core', '1.0.0.0');
INSERT INTO t_objtype (c_id, c_name, c_dispname, c_descr, c_abstract, c_packid) VALUES (0, 'Core.Object', 'Object', 'Object', TRUE, 0);
SELECT up_spdm_inherit_create(0, up_spdm_objtype_create('Core.Annotation', 'Annotation', 'Annotation', TRUE, FALSE, 0, FALSE));
SELECT up_spdm_inherit_create(0, f), up_spdm_objtype_attrdef_create(f, up_spdm_attrtype_create('Core.FileExtension', 'File Extension', '', 'STRING', '', '', 0), 'Extension', 'Extension', '', 'D', FALSE, 0)
FROM up_spdm_objtype_create('Core.File', 'File', 'File', FALSE, FALSE, 0, FALSE) f;
INSERT INTO t_folder (c_id, c_parentid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on) VALUES (0, 0, 'Root', 'Root folder', 1, utcnow(), 1, utcnow());
INSERT INTO t_vault (c_name, c_dispname, c_descr, c_vaulttype) VALUES ('System.Database', 'Database', 'File contents stored in the database', 0);
SELECT up_spdm_objtypecache_generate();
SELECT up_spdm_user_cache_initialize();
