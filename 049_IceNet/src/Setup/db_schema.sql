-- ICE-Net repository schema for SQL Server (the tables of the PostgreSQL driver's db_schema.sql)
-- Batches end at lines starting with GO; the setup creates the role spdm_user before this script.
-- version, timestamps, common cache
CREATE TABLE t_version (c_item VARCHAR(64) NOT NULL PRIMARY KEY, c_version VARCHAR(64) NOT NULL);
CREATE TABLE t_scmts (c_id VARCHAR(64) NOT NULL PRIMARY KEY, c_timestamp DATETIME NOT NULL);
CREATE TABLE t_common_cache (c_key NVARCHAR(256) NOT NULL PRIMARY KEY, c_expiration DATETIME NOT NULL, c_data VARBINARY(MAX) NULL);
GO
-- parties
CREATE TABLE t_partyinfo (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_name VARCHAR(128) NOT NULL, c_descr NVARCHAR(256) NOT NULL DEFAULT '');
CREATE TABLE t_party (c_id INT NOT NULL PRIMARY KEY REFERENCES t_partyinfo (c_id), c_type CHAR(1) NOT NULL, c_externalid NVARCHAR(256) NOT NULL DEFAULT '',
  c_pwdhash VARCHAR(256) NOT NULL DEFAULT '', c_pwdsalt VARCHAR(256) NOT NULL DEFAULT '', c_inactive BIT NOT NULL DEFAULT 0, c_lastactive DATETIME NOT NULL,
  c_crtd_by INT NOT NULL, c_crtd_on DATETIME NOT NULL, c_mdfd_by INT NOT NULL, c_mdfd_on DATETIME NOT NULL);
CREATE INDEX ix_t_partyinfo_name ON t_partyinfo (c_name);
-- SQL Server allows one cascading path from a table to another: the member side is deleted by up_spdm_party_delete.
CREATE TABLE t_member (c_roleid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_memberid INT NOT NULL REFERENCES t_party (c_id), PRIMARY KEY (c_roleid, c_memberid));
CREATE TABLE t_member_cache (c_userid INT NOT NULL, c_partyid INT NOT NULL, PRIMARY KEY (c_userid, c_partyid));
CREATE INDEX ix_t_member_cache_party ON t_member_cache (c_partyid);
CREATE TABLE t_aspsid (c_uid INT NOT NULL PRIMARY KEY, c_sid VARCHAR(256) NOT NULL, c_timestamp DATETIME NOT NULL);
CREATE TABLE t_sys_auth (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_descr NVARCHAR(256) NOT NULL DEFAULT '');
GO
-- model
CREATE TABLE t_package (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname NVARCHAR(64) NOT NULL DEFAULT '', c_descr NVARCHAR(256) NOT NULL DEFAULT '',
  c_version VARCHAR(64) NOT NULL DEFAULT '');
-- the dependencies of a deleted package are deleted by up_spdm_package_delete (one cascading path only)
CREATE TABLE t_packdepend (c_depsrcid INT NOT NULL REFERENCES t_package (c_id) ON DELETE CASCADE, c_deptgtid INT NOT NULL REFERENCES t_package (c_id), PRIMARY KEY (c_depsrcid, c_deptgtid));
CREATE TABLE t_attrtype (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname NVARCHAR(64) NOT NULL DEFAULT '', c_descr NVARCHAR(256) NOT NULL DEFAULT '',
  c_type VARCHAR(10) NOT NULL, c_uom VARCHAR(50) NOT NULL DEFAULT '', c_rangespec NVARCHAR(512) NOT NULL DEFAULT '', c_packid INT NOT NULL REFERENCES t_package (c_id));
CREATE TABLE t_attrtype_enum (c_atid INT NOT NULL REFERENCES t_attrtype (c_id) ON DELETE CASCADE, c_value NVARCHAR(256) NOT NULL, c_pos INT NOT NULL, PRIMARY KEY (c_atid, c_value));
CREATE TABLE t_objtype (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname NVARCHAR(64) NOT NULL DEFAULT '', c_descr NVARCHAR(256) NOT NULL DEFAULT '',
  c_abstract BIT NOT NULL DEFAULT 0, c_bulk BIT NOT NULL DEFAULT 0, c_packid INT NOT NULL REFERENCES t_package (c_id), c_extended BIT NOT NULL DEFAULT 0);
CREATE TABLE t_inherit (c_super INT NOT NULL REFERENCES t_objtype (c_id), c_sub INT NOT NULL REFERENCES t_objtype (c_id), PRIMARY KEY (c_super, c_sub));
CREATE TABLE t_objtype_cache (c_objtypeid INT NOT NULL, c_subtypeid INT NOT NULL, PRIMARY KEY (c_objtypeid, c_subtypeid));
CREATE INDEX ix_t_objtype_cache_sub ON t_objtype_cache (c_subtypeid);
-- object and relationship attribute definitions share one id range
CREATE SEQUENCE s_attrdef AS INT START WITH 1;
GO
CREATE TABLE t_attrdef (c_id INT NOT NULL PRIMARY KEY DEFAULT (NEXT VALUE FOR s_attrdef), c_objtypeid INT NOT NULL REFERENCES t_objtype (c_id), c_attrtypeid INT NOT NULL REFERENCES t_attrtype (c_id),
  c_name VARCHAR(128) NOT NULL, c_dispname NVARCHAR(64) NOT NULL DEFAULT '', c_descr NVARCHAR(256) NOT NULL DEFAULT '', c_storagetype CHAR(1) NOT NULL DEFAULT 'D',
  c_indexed BIT NOT NULL DEFAULT 0, c_pos INT NOT NULL DEFAULT 0);
CREATE TABLE t_reltype (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname NVARCHAR(64) NOT NULL DEFAULT '', c_descr NVARCHAR(256) NOT NULL DEFAULT '',
  c_descrfrom NVARCHAR(256) NOT NULL DEFAULT '', c_descrto NVARCHAR(256) NOT NULL DEFAULT '', c_cardfrom VARCHAR(10) NOT NULL, c_cardto VARCHAR(10) NOT NULL,
  c_orderedfrom BIT NOT NULL DEFAULT 0, c_orderedto BIT NOT NULL DEFAULT 0, c_packid INT NOT NULL REFERENCES t_package (c_id), c_extended BIT NOT NULL DEFAULT 0);
CREATE TABLE t_roletype (c_objtypeid INT NOT NULL REFERENCES t_objtype (c_id), c_reltypeid INT NOT NULL REFERENCES t_reltype (c_id) ON DELETE CASCADE, c_direction VARCHAR(10) NOT NULL,
  PRIMARY KEY (c_reltypeid, c_direction, c_objtypeid));
CREATE TABLE t_attrdef_r (c_id INT NOT NULL PRIMARY KEY DEFAULT (NEXT VALUE FOR s_attrdef), c_reltypeid INT NOT NULL REFERENCES t_reltype (c_id), c_attrtypeid INT NOT NULL REFERENCES t_attrtype (c_id),
  c_name VARCHAR(128) NOT NULL, c_dispname NVARCHAR(64) NOT NULL DEFAULT '', c_descr NVARCHAR(256) NOT NULL DEFAULT '', c_storagetype CHAR(1) NOT NULL DEFAULT 'D',
  c_indexed BIT NOT NULL DEFAULT 0, c_pos INT NOT NULL DEFAULT 0);
GO
-- folders and objects
CREATE TABLE t_folder (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_parentid INT NOT NULL, c_name NVARCHAR(256) NOT NULL, c_descr NVARCHAR(256) NOT NULL DEFAULT '', c_pos INT NOT NULL DEFAULT 0,
  c_crtd_by INT NOT NULL, c_crtd_on DATETIME NOT NULL, c_mdfd_by INT NOT NULL, c_mdfd_on DATETIME NOT NULL);
CREATE INDEX ix_t_folder_parent ON t_folder (c_parentid);
CREATE TABLE t_objinst (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_objtypeid INT NOT NULL REFERENCES t_objtype (c_id), c_folderid INT NOT NULL REFERENCES t_folder (c_id), c_name NVARCHAR(256) NOT NULL,
  c_descr NVARCHAR(256) NOT NULL DEFAULT '', c_crtd_by INT NOT NULL, c_crtd_on DATETIME NOT NULL, c_mdfd_by INT NOT NULL, c_mdfd_on DATETIME NOT NULL);
CREATE INDEX ix_t_objinst_type ON t_objinst (c_objtypeid);
CREATE INDEX ix_t_objinst_folder ON t_objinst (c_folderid);
CREATE INDEX ix_t_objinst_name ON t_objinst (c_name);
CREATE TABLE t_attrinst (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value NVARCHAR(256) NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_attrinst_int (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value BIGINT NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_attrinst_real (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value FLOAT NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_attrinst_date (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value DATETIME NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE INDEX ix_t_attrinst_val ON t_attrinst (c_attrdefid, c_value);
CREATE INDEX ix_t_attrinst_int_val ON t_attrinst_int (c_attrdefid, c_value);
CREATE INDEX ix_t_attrinst_real_val ON t_attrinst_real (c_attrdefid, c_value);
CREATE INDEX ix_t_attrinst_date_val ON t_attrinst_date (c_attrdefid, c_value);
CREATE TABLE t_attrinst_bulk (c_objid INT NOT NULL PRIMARY KEY REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_content VARBINARY(MAX) NULL);
CREATE TABLE t_attrinst_table (c_objid INT NOT NULL PRIMARY KEY REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_content VARBINARY(MAX) NULL);
CREATE TABLE t_lock (c_objid INT NOT NULL PRIMARY KEY REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_userid INT NOT NULL, c_timestamp DATETIME NOT NULL);
CREATE TABLE t_trail (c_objid INT NOT NULL PRIMARY KEY REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_content VARBINARY(MAX) NOT NULL);
CREATE TABLE t_alias_object (c_aliasid NVARCHAR(256) NOT NULL PRIMARY KEY, c_id INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE);
CREATE TABLE t_alias_folder (c_aliasid NVARCHAR(256) NOT NULL PRIMARY KEY, c_id INT NOT NULL REFERENCES t_folder (c_id) ON DELETE CASCADE);
-- favorites (the drivers' own SQL reads and writes these two)
CREATE TABLE t_favobj (c_userid INT NOT NULL, c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_descr NVARCHAR(256) NOT NULL DEFAULT '', PRIMARY KEY (c_userid, c_objid));
CREATE TABLE t_favfolder (c_userid INT NOT NULL, c_folderid INT NOT NULL REFERENCES t_folder (c_id) ON DELETE CASCADE, c_descr NVARCHAR(256) NOT NULL DEFAULT '', PRIMARY KEY (c_userid, c_folderid));
GO
-- relationships
CREATE TABLE t_relinst (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_reltypeid INT NOT NULL REFERENCES t_reltype (c_id), c_objfromid INT NOT NULL REFERENCES t_objinst (c_id),
  c_objtoid INT NOT NULL REFERENCES t_objinst (c_id), c_descr NVARCHAR(256) NOT NULL DEFAULT '', c_posfrom INT NOT NULL DEFAULT 0, c_posto INT NOT NULL DEFAULT 0,
  c_crtd_by INT NOT NULL, c_crtd_on DATETIME NOT NULL, c_mdfd_by INT NOT NULL, c_mdfd_on DATETIME NOT NULL);
CREATE INDEX ix_t_relinst_from ON t_relinst (c_objfromid, c_reltypeid);
CREATE INDEX ix_t_relinst_to ON t_relinst (c_objtoid, c_reltypeid);
CREATE TABLE t_attrinst_r (c_relid INT NOT NULL REFERENCES t_relinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value NVARCHAR(256) NOT NULL, PRIMARY KEY (c_relid, c_attrdefid));
CREATE TABLE t_attrinst_r_int (c_relid INT NOT NULL REFERENCES t_relinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value BIGINT NOT NULL, PRIMARY KEY (c_relid, c_attrdefid));
CREATE TABLE t_attrinst_r_real (c_relid INT NOT NULL REFERENCES t_relinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value FLOAT NOT NULL, PRIMARY KEY (c_relid, c_attrdefid));
CREATE TABLE t_attrinst_r_date (c_relid INT NOT NULL REFERENCES t_relinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value DATETIME NOT NULL, PRIMARY KEY (c_relid, c_attrdefid));
CREATE TABLE t_attrinst_r_bulk (c_relid INT NOT NULL PRIMARY KEY REFERENCES t_relinst (c_id) ON DELETE CASCADE, c_content VARBINARY(MAX) NULL);
GO
-- annotations
CREATE TABLE t_ann_objinst (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_objtypeid INT NOT NULL REFERENCES t_objtype (c_id), c_packid INT NOT NULL REFERENCES t_package (c_id),
  c_name NVARCHAR(256) NOT NULL, c_descr NVARCHAR(256) NOT NULL DEFAULT '');
CREATE TABLE t_ann_package_ass (c_objid INT NOT NULL PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_packid INT NOT NULL);
CREATE TABLE t_ann_attrtype_ass (c_objid INT NOT NULL PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrtypeid INT NOT NULL);
CREATE TABLE t_ann_objtype_ass (c_objid INT NOT NULL PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_objtypeid INT NOT NULL);
CREATE TABLE t_ann_reltype_ass (c_objid INT NOT NULL PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_reltypeid INT NOT NULL);
CREATE TABLE t_ann_attrdef_ass (c_objid INT NOT NULL PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL);
CREATE TABLE t_ann_attrdef_r_ass (c_objid INT NOT NULL PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL);
CREATE TABLE t_ann_attrinst (c_objid INT NOT NULL REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value NVARCHAR(256) NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_ann_attrinst_int (c_objid INT NOT NULL REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value BIGINT NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_ann_attrinst_real (c_objid INT NOT NULL REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value FLOAT NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_ann_attrinst_date (c_objid INT NOT NULL REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value DATETIME NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_ann_attrinst_bulk (c_objid INT NOT NULL PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_content VARBINARY(MAX) NULL);
CREATE TABLE t_ann_attrinst_table (c_objid INT NOT NULL PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_content VARBINARY(MAX) NULL);
GO
-- authorizations, policies, qualifications
CREATE TABLE t_obj_acl (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_auth INT NOT NULL, PRIMARY KEY (c_objid, c_partyid));
CREATE TABLE t_fol_acl (c_folderid INT NOT NULL REFERENCES t_folder (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_auth INT NOT NULL, PRIMARY KEY (c_folderid, c_partyid));
CREATE TABLE t_pck_acl (c_packid INT NOT NULL REFERENCES t_package (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_auth INT NOT NULL, PRIMARY KEY (c_packid, c_partyid));
-- the rows of a deleted party as item are deleted by up_spdm_party_delete (one cascading path only)
CREATE TABLE t_pty_acl (c_authptyid INT NOT NULL REFERENCES t_party (c_id), c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_auth INT NOT NULL, PRIMARY KEY (c_authptyid, c_partyid));
CREATE TABLE t_sys_acl (c_authid INT NOT NULL REFERENCES t_sys_auth (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_auth INT NOT NULL, PRIMARY KEY (c_authid, c_partyid));
CREATE TABLE t_policy_class (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname NVARCHAR(64) NOT NULL DEFAULT '', c_descr NVARCHAR(256) NOT NULL DEFAULT '');
CREATE TABLE t_policy (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_descr NVARCHAR(256) NOT NULL DEFAULT '', c_classid INT NOT NULL REFERENCES t_policy_class (c_id));
CREATE TABLE t_pol_acl (c_policyid INT NOT NULL REFERENCES t_policy (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_auth INT NOT NULL, PRIMARY KEY (c_policyid, c_partyid));
CREATE TABLE t_policy_obj_ass (c_policyid INT NOT NULL REFERENCES t_policy (c_id) ON DELETE CASCADE, c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, PRIMARY KEY (c_policyid, c_objid));
CREATE INDEX ix_t_policy_obj_ass_obj ON t_policy_obj_ass (c_objid);
CREATE TABLE t_policy_fol_ass (c_policyid INT NOT NULL REFERENCES t_policy (c_id) ON DELETE CASCADE, c_folderid INT NOT NULL REFERENCES t_folder (c_id) ON DELETE CASCADE, PRIMARY KEY (c_policyid, c_folderid));
CREATE TABLE t_quali (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname NVARCHAR(64) NOT NULL DEFAULT '', c_descr NVARCHAR(256) NOT NULL DEFAULT '');
CREATE TABLE t_obj_qlass (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE,
  c_qualiid INT NOT NULL REFERENCES t_quali (c_id) ON DELETE CASCADE, PRIMARY KEY (c_objid, c_partyid, c_qualiid));
CREATE TABLE t_fol_qlass (c_folderid INT NOT NULL REFERENCES t_folder (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE,
  c_qualiid INT NOT NULL REFERENCES t_quali (c_id) ON DELETE CASCADE, PRIMARY KEY (c_folderid, c_partyid, c_qualiid));
CREATE TABLE t_pol_qlass (c_policyid INT NOT NULL REFERENCES t_policy (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE,
  c_qualiid INT NOT NULL REFERENCES t_quali (c_id) ON DELETE CASCADE, PRIMARY KEY (c_policyid, c_partyid, c_qualiid));
GO
-- vaults, file contents, files
CREATE TABLE t_vault (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname NVARCHAR(64) NOT NULL DEFAULT '', c_descr NVARCHAR(256) NOT NULL DEFAULT '', c_vaulttype INT NOT NULL);
CREATE TABLE t_vaultparam (c_vaultid INT NOT NULL REFERENCES t_vault (c_id) ON DELETE CASCADE, c_name VARCHAR(128) NOT NULL, c_value NVARCHAR(2000) NOT NULL DEFAULT '', PRIMARY KEY (c_vaultid, c_name));
CREATE TABLE t_filecontent (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_vaultid INT NOT NULL REFERENCES t_vault (c_id), c_uuid VARCHAR(64) NOT NULL UNIQUE, c_size BIGINT NOT NULL DEFAULT 0,
  c_hash VARCHAR(40) NOT NULL DEFAULT '', c_cryptokey VARCHAR(64) NOT NULL DEFAULT '', c_crtd_by INT NOT NULL, c_crtd_on DATETIME NOT NULL, c_mdfd_by INT NOT NULL, c_mdfd_on DATETIME NOT NULL);
CREATE TABLE t_dbfcontent (c_contentid INT NOT NULL PRIMARY KEY, c_content VARBINARY(MAX) NOT NULL);
CREATE TABLE t_fctrack (c_uuid VARCHAR(64) NOT NULL PRIMARY KEY, c_vaultname VARCHAR(128) NOT NULL, c_path NVARCHAR(256) NOT NULL);
CREATE TABLE t_file (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_version BIGINT NOT NULL, c_descr NVARCHAR(256) NOT NULL DEFAULT '', c_contentid INT NOT NULL REFERENCES t_filecontent (c_id),
  c_filename NVARCHAR(256) NOT NULL DEFAULT '', c_crtd_by INT NOT NULL, c_crtd_on DATETIME NOT NULL, c_mdfd_by INT NOT NULL, c_mdfd_on DATETIME NOT NULL, PRIMARY KEY (c_objid, c_version));
CREATE INDEX ix_t_file_content ON t_file (c_contentid);
GO
-- number ranges
CREATE TABLE t_numberrange (c_id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname NVARCHAR(64) NOT NULL DEFAULT '', c_descr NVARCHAR(256) NOT NULL DEFAULT '',
  c_minval BIGINT NOT NULL, c_maxval BIGINT NOT NULL);
CREATE TABLE t_numberrange_ctr (c_id INT NOT NULL PRIMARY KEY REFERENCES t_numberrange (c_id) ON DELETE CASCADE, c_nextval BIGINT NOT NULL);
GO
-- value sets of the query engine's set parameters (one column c_value; _cs: compared case-sensitively)
CREATE TYPE ttp_int AS TABLE (c_value INT NULL);
CREATE TYPE ttp_varchar AS TABLE (c_value NVARCHAR(256) NULL);
CREATE TYPE ttp_varchar_cs AS TABLE (c_value NVARCHAR(256) COLLATE Latin1_General_CS_AS NULL);
CREATE TYPE ttp_nvarchar AS TABLE (c_value NVARCHAR(256) NULL);
CREATE TYPE ttp_nvarchar_cs AS TABLE (c_value NVARCHAR(256) COLLATE Latin1_General_CS_AS NULL);
GO
GRANT EXECUTE ON TYPE::ttp_int TO spdm_user;
GRANT EXECUTE ON TYPE::ttp_varchar TO spdm_user;
GRANT EXECUTE ON TYPE::ttp_varchar_cs TO spdm_user;
GRANT EXECUTE ON TYPE::ttp_nvarchar TO spdm_user;
GRANT EXECUTE ON TYPE::ttp_nvarchar_cs TO spdm_user;
GO
