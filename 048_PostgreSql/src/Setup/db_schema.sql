-- ICE-Net repository schema for PostgreSQL
-- version, timestamps, common cache
CREATE TABLE t_version (c_item VARCHAR(64) PRIMARY KEY, c_version VARCHAR(64) NOT NULL);
CREATE TABLE t_scmts (c_id VARCHAR(64) PRIMARY KEY, c_timestamp TIMESTAMP NOT NULL);
CREATE TABLE t_common_cache (c_key VARCHAR(256) PRIMARY KEY, c_expiration TIMESTAMP NOT NULL, c_data BYTEA);
-- parties
CREATE TABLE t_partyinfo (c_id SERIAL PRIMARY KEY, c_name VARCHAR(128) NOT NULL, c_descr VARCHAR(256) NOT NULL DEFAULT '');
CREATE TABLE t_party (c_id INT PRIMARY KEY REFERENCES t_partyinfo (c_id), c_type CHAR(1) NOT NULL, c_externalid VARCHAR(256) NOT NULL DEFAULT '',
  c_pwdhash VARCHAR(256) NOT NULL DEFAULT '', c_pwdsalt VARCHAR(256) NOT NULL DEFAULT '', c_inactive BOOLEAN NOT NULL DEFAULT FALSE, c_lastactive TIMESTAMP NOT NULL,
  c_crtd_by INT NOT NULL, c_crtd_on TIMESTAMP NOT NULL, c_mdfd_by INT NOT NULL, c_mdfd_on TIMESTAMP NOT NULL);
CREATE INDEX ix_t_partyinfo_name ON t_partyinfo (c_name);
CREATE TABLE t_member (c_roleid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_memberid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, PRIMARY KEY (c_roleid, c_memberid));
CREATE TABLE t_member_cache (c_userid INT NOT NULL, c_partyid INT NOT NULL, PRIMARY KEY (c_userid, c_partyid));
CREATE INDEX ix_t_member_cache_party ON t_member_cache (c_partyid);
CREATE TABLE t_aspsid (c_uid INT PRIMARY KEY, c_sid VARCHAR(256) NOT NULL, c_timestamp TIMESTAMP NOT NULL);
CREATE TABLE t_sys_auth (c_id SERIAL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_descr VARCHAR(256) NOT NULL DEFAULT '');
-- model
CREATE TABLE t_package (c_id SERIAL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname VARCHAR(64) NOT NULL DEFAULT '', c_descr VARCHAR(256) NOT NULL DEFAULT '', c_version VARCHAR(64) NOT NULL DEFAULT '');
CREATE TABLE t_packdepend (c_depsrcid INT NOT NULL REFERENCES t_package (c_id) ON DELETE CASCADE, c_deptgtid INT NOT NULL REFERENCES t_package (c_id) ON DELETE CASCADE, PRIMARY KEY (c_depsrcid, c_deptgtid));
CREATE TABLE t_attrtype (c_id SERIAL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname VARCHAR(64) NOT NULL DEFAULT '', c_descr VARCHAR(256) NOT NULL DEFAULT '',
  c_type VARCHAR(10) NOT NULL, c_uom VARCHAR(50) NOT NULL DEFAULT '', c_rangespec VARCHAR(512) NOT NULL DEFAULT '', c_packid INT NOT NULL REFERENCES t_package (c_id));
CREATE TABLE t_attrtype_enum (c_atid INT NOT NULL REFERENCES t_attrtype (c_id) ON DELETE CASCADE, c_value VARCHAR(256) NOT NULL, c_pos INT NOT NULL, PRIMARY KEY (c_atid, c_value));
CREATE TABLE t_objtype (c_id SERIAL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname VARCHAR(64) NOT NULL DEFAULT '', c_descr VARCHAR(256) NOT NULL DEFAULT '',
  c_abstract BOOLEAN NOT NULL DEFAULT FALSE, c_bulk BOOLEAN NOT NULL DEFAULT FALSE, c_packid INT NOT NULL REFERENCES t_package (c_id), c_extended BOOLEAN NOT NULL DEFAULT FALSE);
CREATE TABLE t_inherit (c_super INT NOT NULL REFERENCES t_objtype (c_id), c_sub INT NOT NULL REFERENCES t_objtype (c_id), PRIMARY KEY (c_super, c_sub));
CREATE TABLE t_objtype_cache (c_objtypeid INT NOT NULL, c_subtypeid INT NOT NULL, PRIMARY KEY (c_objtypeid, c_subtypeid));
CREATE INDEX ix_t_objtype_cache_sub ON t_objtype_cache (c_subtypeid);
CREATE SEQUENCE s_attrdef;
CREATE TABLE t_attrdef (c_id INT PRIMARY KEY DEFAULT nextval('s_attrdef'), c_objtypeid INT NOT NULL REFERENCES t_objtype (c_id), c_attrtypeid INT NOT NULL REFERENCES t_attrtype (c_id),
  c_name VARCHAR(128) NOT NULL, c_dispname VARCHAR(64) NOT NULL DEFAULT '', c_descr VARCHAR(256) NOT NULL DEFAULT '', c_storagetype CHAR(1) NOT NULL DEFAULT 'D',
  c_indexed BOOLEAN NOT NULL DEFAULT FALSE, c_pos INT NOT NULL DEFAULT 0);
CREATE TABLE t_reltype (c_id SERIAL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname VARCHAR(64) NOT NULL DEFAULT '', c_descr VARCHAR(256) NOT NULL DEFAULT '',
  c_descrfrom VARCHAR(256) NOT NULL DEFAULT '', c_descrto VARCHAR(256) NOT NULL DEFAULT '', c_cardfrom VARCHAR(10) NOT NULL, c_cardto VARCHAR(10) NOT NULL,
  c_orderedfrom BOOLEAN NOT NULL DEFAULT FALSE, c_orderedto BOOLEAN NOT NULL DEFAULT FALSE, c_packid INT NOT NULL REFERENCES t_package (c_id), c_extended BOOLEAN NOT NULL DEFAULT FALSE);
CREATE TABLE t_roletype (c_objtypeid INT NOT NULL REFERENCES t_objtype (c_id), c_reltypeid INT NOT NULL REFERENCES t_reltype (c_id) ON DELETE CASCADE, c_direction VARCHAR(10) NOT NULL,
  PRIMARY KEY (c_reltypeid, c_direction, c_objtypeid));
CREATE TABLE t_attrdef_r (c_id INT PRIMARY KEY DEFAULT nextval('s_attrdef'), c_reltypeid INT NOT NULL REFERENCES t_reltype (c_id), c_attrtypeid INT NOT NULL REFERENCES t_attrtype (c_id),
  c_name VARCHAR(128) NOT NULL, c_dispname VARCHAR(64) NOT NULL DEFAULT '', c_descr VARCHAR(256) NOT NULL DEFAULT '', c_storagetype CHAR(1) NOT NULL DEFAULT 'D',
  c_indexed BOOLEAN NOT NULL DEFAULT FALSE, c_pos INT NOT NULL DEFAULT 0);
-- folders and objects
CREATE TABLE t_folder (c_id SERIAL PRIMARY KEY, c_parentid INT NOT NULL, c_name VARCHAR(256) NOT NULL, c_descr VARCHAR(256) NOT NULL DEFAULT '', c_pos INT NOT NULL DEFAULT 0,
  c_crtd_by INT NOT NULL, c_crtd_on TIMESTAMP NOT NULL, c_mdfd_by INT NOT NULL, c_mdfd_on TIMESTAMP NOT NULL);
CREATE INDEX ix_t_folder_parent ON t_folder (c_parentid);
CREATE TABLE t_objinst (c_id SERIAL PRIMARY KEY, c_objtypeid INT NOT NULL REFERENCES t_objtype (c_id), c_folderid INT NOT NULL REFERENCES t_folder (c_id), c_name VARCHAR(256) NOT NULL,
  c_descr VARCHAR(256) NOT NULL DEFAULT '', c_crtd_by INT NOT NULL, c_crtd_on TIMESTAMP NOT NULL, c_mdfd_by INT NOT NULL, c_mdfd_on TIMESTAMP NOT NULL);
CREATE INDEX ix_t_objinst_type ON t_objinst (c_objtypeid);
CREATE INDEX ix_t_objinst_folder ON t_objinst (c_folderid);
CREATE INDEX ix_t_objinst_name ON t_objinst (c_name);
CREATE TABLE t_attrinst (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value TEXT NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_attrinst_int (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value BIGINT NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_attrinst_real (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value DOUBLE PRECISION NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_attrinst_date (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value TIMESTAMP NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE INDEX ix_t_attrinst_val ON t_attrinst (c_attrdefid, c_value);
CREATE INDEX ix_t_attrinst_int_val ON t_attrinst_int (c_attrdefid, c_value);
CREATE INDEX ix_t_attrinst_real_val ON t_attrinst_real (c_attrdefid, c_value);
CREATE INDEX ix_t_attrinst_date_val ON t_attrinst_date (c_attrdefid, c_value);
CREATE TABLE t_attrinst_bulk (c_objid INT PRIMARY KEY REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_content BYTEA);
CREATE TABLE t_attrinst_table (c_objid INT PRIMARY KEY REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_content BYTEA);
CREATE TABLE t_lock (c_objid INT PRIMARY KEY REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_userid INT NOT NULL, c_timestamp TIMESTAMP NOT NULL);
CREATE TABLE t_trail (c_objid INT PRIMARY KEY REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_content OID NOT NULL);
CREATE TABLE t_alias_object (c_aliasid VARCHAR(256) PRIMARY KEY, c_id INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE);
CREATE TABLE t_alias_folder (c_aliasid VARCHAR(256) PRIMARY KEY, c_id INT NOT NULL REFERENCES t_folder (c_id) ON DELETE CASCADE);
CREATE TABLE t_favobj (c_userid INT NOT NULL, c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_descr VARCHAR(256) NOT NULL DEFAULT '', PRIMARY KEY (c_userid, c_objid));
CREATE TABLE t_favfolder (c_userid INT NOT NULL, c_folderid INT NOT NULL REFERENCES t_folder (c_id) ON DELETE CASCADE, c_descr VARCHAR(256) NOT NULL DEFAULT '', PRIMARY KEY (c_userid, c_folderid));
CREATE TABLE t_project (c_id SERIAL PRIMARY KEY, c_name VARCHAR(256) NOT NULL, c_descr VARCHAR(256) NOT NULL DEFAULT '', c_folderid INT NOT NULL);
-- relationships
CREATE TABLE t_relinst (c_id SERIAL PRIMARY KEY, c_reltypeid INT NOT NULL REFERENCES t_reltype (c_id), c_objfromid INT NOT NULL REFERENCES t_objinst (c_id), c_objtoid INT NOT NULL REFERENCES t_objinst (c_id),
  c_descr VARCHAR(256) NOT NULL DEFAULT '', c_posfrom INT NOT NULL DEFAULT 0, c_posto INT NOT NULL DEFAULT 0, c_crtd_by INT NOT NULL, c_crtd_on TIMESTAMP NOT NULL, c_mdfd_by INT NOT NULL, c_mdfd_on TIMESTAMP NOT NULL);
CREATE INDEX ix_t_relinst_from ON t_relinst (c_objfromid, c_reltypeid);
CREATE INDEX ix_t_relinst_to ON t_relinst (c_objtoid, c_reltypeid);
CREATE TABLE t_attrinst_r (c_relid INT NOT NULL REFERENCES t_relinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value TEXT NOT NULL, PRIMARY KEY (c_relid, c_attrdefid));
CREATE TABLE t_attrinst_r_int (c_relid INT NOT NULL REFERENCES t_relinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value BIGINT NOT NULL, PRIMARY KEY (c_relid, c_attrdefid));
CREATE TABLE t_attrinst_r_real (c_relid INT NOT NULL REFERENCES t_relinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value DOUBLE PRECISION NOT NULL, PRIMARY KEY (c_relid, c_attrdefid));
CREATE TABLE t_attrinst_r_date (c_relid INT NOT NULL REFERENCES t_relinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value TIMESTAMP NOT NULL, PRIMARY KEY (c_relid, c_attrdefid));
CREATE TABLE t_attrinst_r_bulk (c_relid INT PRIMARY KEY REFERENCES t_relinst (c_id) ON DELETE CASCADE, c_content BYTEA);
-- annotations
CREATE TABLE t_ann_objinst (c_id SERIAL PRIMARY KEY, c_objtypeid INT NOT NULL REFERENCES t_objtype (c_id), c_packid INT NOT NULL REFERENCES t_package (c_id), c_name VARCHAR(256) NOT NULL, c_descr VARCHAR(256) NOT NULL DEFAULT '');
CREATE TABLE t_ann_package_ass (c_objid INT PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_packid INT NOT NULL);
CREATE TABLE t_ann_attrtype_ass (c_objid INT PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrtypeid INT NOT NULL);
CREATE TABLE t_ann_objtype_ass (c_objid INT PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_objtypeid INT NOT NULL);
CREATE TABLE t_ann_reltype_ass (c_objid INT PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_reltypeid INT NOT NULL);
CREATE TABLE t_ann_attrdef_ass (c_objid INT PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL);
CREATE TABLE t_ann_attrdef_r_ass (c_objid INT PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL);
CREATE TABLE t_ann_attrinst (c_objid INT NOT NULL REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value TEXT NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_ann_attrinst_int (c_objid INT NOT NULL REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value BIGINT NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_ann_attrinst_real (c_objid INT NOT NULL REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value DOUBLE PRECISION NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_ann_attrinst_date (c_objid INT NOT NULL REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_attrdefid INT NOT NULL, c_value TIMESTAMP NOT NULL, PRIMARY KEY (c_objid, c_attrdefid));
CREATE TABLE t_ann_attrinst_bulk (c_objid INT PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_content BYTEA);
CREATE TABLE t_ann_attrinst_table (c_objid INT PRIMARY KEY REFERENCES t_ann_objinst (c_id) ON DELETE CASCADE, c_content BYTEA);
-- authorizations, policies, qualifications
CREATE TABLE t_obj_acl (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_auth INT NOT NULL, PRIMARY KEY (c_objid, c_partyid));
CREATE TABLE t_fol_acl (c_folderid INT NOT NULL REFERENCES t_folder (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_auth INT NOT NULL, PRIMARY KEY (c_folderid, c_partyid));
CREATE TABLE t_pck_acl (c_packid INT NOT NULL REFERENCES t_package (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_auth INT NOT NULL, PRIMARY KEY (c_packid, c_partyid));
CREATE TABLE t_pty_acl (c_authptyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_auth INT NOT NULL, PRIMARY KEY (c_authptyid, c_partyid));
CREATE TABLE t_sys_acl (c_authid INT NOT NULL REFERENCES t_sys_auth (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_auth INT NOT NULL, PRIMARY KEY (c_authid, c_partyid));
CREATE TABLE t_policy_class (c_id SERIAL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname VARCHAR(64) NOT NULL DEFAULT '', c_descr VARCHAR(256) NOT NULL DEFAULT '');
CREATE TABLE t_policy (c_id SERIAL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_descr VARCHAR(256) NOT NULL DEFAULT '', c_classid INT NOT NULL REFERENCES t_policy_class (c_id));
CREATE TABLE t_pol_acl (c_policyid INT NOT NULL REFERENCES t_policy (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_auth INT NOT NULL, PRIMARY KEY (c_policyid, c_partyid));
CREATE TABLE t_policy_obj_ass (c_policyid INT NOT NULL REFERENCES t_policy (c_id) ON DELETE CASCADE, c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, PRIMARY KEY (c_policyid, c_objid));
CREATE INDEX ix_t_policy_obj_ass_obj ON t_policy_obj_ass (c_objid);
CREATE TABLE t_policy_fol_ass (c_policyid INT NOT NULL REFERENCES t_policy (c_id) ON DELETE CASCADE, c_folderid INT NOT NULL REFERENCES t_folder (c_id) ON DELETE CASCADE, PRIMARY KEY (c_policyid, c_folderid));
CREATE TABLE t_quali (c_id SERIAL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname VARCHAR(64) NOT NULL DEFAULT '', c_descr VARCHAR(256) NOT NULL DEFAULT '');
CREATE TABLE t_obj_qlass (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_qualiid INT NOT NULL REFERENCES t_quali (c_id) ON DELETE CASCADE, PRIMARY KEY (c_objid, c_partyid, c_qualiid));
CREATE TABLE t_fol_qlass (c_folderid INT NOT NULL REFERENCES t_folder (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_qualiid INT NOT NULL REFERENCES t_quali (c_id) ON DELETE CASCADE, PRIMARY KEY (c_folderid, c_partyid, c_qualiid));
CREATE TABLE t_pol_qlass (c_policyid INT NOT NULL REFERENCES t_policy (c_id) ON DELETE CASCADE, c_partyid INT NOT NULL REFERENCES t_party (c_id) ON DELETE CASCADE, c_qualiid INT NOT NULL REFERENCES t_quali (c_id) ON DELETE CASCADE, PRIMARY KEY (c_policyid, c_partyid, c_qualiid));
-- vaults, file contents, files
CREATE TABLE t_vault (c_id SERIAL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname VARCHAR(64) NOT NULL DEFAULT '', c_descr VARCHAR(256) NOT NULL DEFAULT '', c_vaulttype INT NOT NULL);
CREATE TABLE t_vaultparam (c_vaultid INT NOT NULL REFERENCES t_vault (c_id) ON DELETE CASCADE, c_name VARCHAR(128) NOT NULL, c_value VARCHAR(2000) NOT NULL DEFAULT '', PRIMARY KEY (c_vaultid, c_name));
CREATE TABLE t_filecontent (c_id SERIAL PRIMARY KEY, c_vaultid INT NOT NULL REFERENCES t_vault (c_id), c_uuid VARCHAR(64) NOT NULL UNIQUE, c_size BIGINT NOT NULL DEFAULT 0,
  c_hash VARCHAR(40) NOT NULL DEFAULT '', c_cryptokey VARCHAR(64) NOT NULL DEFAULT '', c_crtd_by INT NOT NULL, c_crtd_on TIMESTAMP NOT NULL, c_mdfd_by INT NOT NULL, c_mdfd_on TIMESTAMP NOT NULL);
CREATE TABLE t_dbfcontent (c_contentid INT PRIMARY KEY, c_content OID NOT NULL);
CREATE TABLE t_fctrack (c_uuid VARCHAR(64) PRIMARY KEY, c_vaultname VARCHAR(128) NOT NULL, c_path VARCHAR(256) NOT NULL);
CREATE TABLE t_file (c_objid INT NOT NULL REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_version BIGINT NOT NULL, c_descr VARCHAR(256) NOT NULL DEFAULT '', c_contentid INT NOT NULL REFERENCES t_filecontent (c_id),
  c_filename VARCHAR(256) NOT NULL DEFAULT '', c_crtd_by INT NOT NULL, c_crtd_on TIMESTAMP NOT NULL, c_mdfd_by INT NOT NULL, c_mdfd_on TIMESTAMP NOT NULL, PRIMARY KEY (c_objid, c_version));
CREATE INDEX ix_t_file_content ON t_file (c_contentid);
-- number ranges
CREATE TABLE t_numberrange (c_id SERIAL PRIMARY KEY, c_name VARCHAR(128) NOT NULL UNIQUE, c_dispname VARCHAR(64) NOT NULL DEFAULT '', c_descr VARCHAR(256) NOT NULL DEFAULT '', c_minval BIGINT NOT NULL, c_maxval BIGINT NOT NULL);
CREATE TABLE t_numberrange_ctr (c_id INT PRIMARY KEY REFERENCES t_numberrange (c_id) ON DELETE CASCADE, c_nextval BIGINT NOT NULL);
-- portal pages and portlets (075's portal queries)
CREATE TABLE t_ptl_portlet (c_id SERIAL PRIMARY KEY, c_name VARCHAR(128) NOT NULL, c_dispname VARCHAR(64) NOT NULL DEFAULT '', c_descr VARCHAR(256) NOT NULL DEFAULT '', c_type VARCHAR(256) NOT NULL DEFAULT '');
CREATE TABLE t_ptl_page (c_id SERIAL PRIMARY KEY, c_name VARCHAR(128) NOT NULL, c_descr VARCHAR(256) NOT NULL DEFAULT '', c_userid INT NOT NULL, c_pos INT NOT NULL DEFAULT 0);
CREATE TABLE t_ptl_pagecontent (c_pageid INT NOT NULL, c_portletid INT NOT NULL, c_pos INT NOT NULL DEFAULT 0, PRIMARY KEY (c_pageid, c_portletid));
CREATE TABLE t_ptl_portletdata (c_userid INT NOT NULL, c_portletid INT NOT NULL, c_name VARCHAR(128) NOT NULL, c_value TEXT NOT NULL DEFAULT '');
-- object list row returned by several functions
CREATE TYPE ty_objrec AS (r_id INT, r_otid INT, r_folderid INT, r_name TEXT, r_descr TEXT, r_crtd_by TEXT, r_crtd_on TIMESTAMP, r_mdfd_by TEXT, r_mdfd_on TIMESTAMP, r_lckd_by TEXT, r_lckd_on TIMESTAMP);
-- large objects are unlinked with their rows
CREATE FUNCTION tf_lo_unlink() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  PERFORM lo_unlink(OLD.c_content) FROM pg_largeobject_metadata WHERE oid = OLD.c_content;
  RETURN OLD;
END $$;
CREATE TRIGGER tr_t_dbfcontent_del AFTER DELETE ON t_dbfcontent FOR EACH ROW EXECUTE PROCEDURE tf_lo_unlink();
CREATE TRIGGER tr_t_trail_del AFTER DELETE ON t_trail FOR EACH ROW EXECUTE PROCEDURE tf_lo_unlink();
