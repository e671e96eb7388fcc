-- ICE-Net repository functions for PostgreSQL: helpers
CREATE OR REPLACE FUNCTION pdtx(p_code TEXT) RETURNS VOID LANGUAGE plpgsql AS $$ BEGIN RAISE EXCEPTION USING MESSAGE = p_code, ERRCODE = 'P0001'; END $$;
CREATE OR REPLACE FUNCTION utcnow() RETURNS TIMESTAMP LANGUAGE sql AS $$ SELECT (now() AT TIME ZONE 'utc')::TIMESTAMP $$;
CREATE OR REPLACE FUNCTION pname(p_id INT) RETURNS TEXT LANGUAGE sql STABLE AS $$ SELECT c_name::TEXT FROM t_partyinfo WHERE c_id = p_id $$;
CREATE OR REPLACE FUNCTION chk_user(p_userid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = p_userid) THEN PERFORM pdtx('PDTX_ADM_USRID_NEX'); END IF; END $$;
CREATE OR REPLACE FUNCTION itype(p TEXT) RETURNS TEXT LANGUAGE sql IMMUTABLE AS $$
SELECT CASE upper(trim(p)) WHEN '0' THEN 'OBJECT' WHEN '1' THEN 'FOLDER' WHEN '2' THEN 'PACKAGE' WHEN '3' THEN 'PARTY' WHEN '4' THEN 'POLICY'
 WHEN '5' THEN 'SYSTEM' WHEN 'PROFILE' THEN 'SYSTEM' ELSE upper(trim(p)) END $$;
CREATE OR REPLACE FUNCTION isrev(p TEXT) RETURNS BOOLEAN LANGUAGE sql IMMUTABLE AS $$ SELECT upper(trim(p)) IN ('FROM', 'REVERSE', 'REV', 'EDIR21', '1') $$;
CREATE OR REPLACE FUNCTION vtab(p TEXT) RETURNS TEXT LANGUAGE sql IMMUTABLE AS $$
SELECT CASE WHEN upper(trim(p)) IN ('INTEGER', 'INT', 'BOOL', 'BOOLEAN') THEN '_int' WHEN upper(trim(p)) IN ('REAL', 'FLOAT', 'DOUBLE') THEN '_real'
 WHEN upper(trim(p)) IN ('DATE', 'DATETIME', 'TIMESTAMP') THEN '_date' ELSE '' END $$;
-- The given SQL of the domain and SDK compares the flag columns (BOOLEAN here, BIT/NUMBER(1) on SQL Server/Oracle) with 0.
CREATE OR REPLACE FUNCTION bool_eq_int(p_b BOOLEAN, p_i INT) RETURNS BOOLEAN LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT p_b::INT = p_i $$;
CREATE OR REPLACE FUNCTION bool_ne_int(p_b BOOLEAN, p_i INT) RETURNS BOOLEAN LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT p_b::INT <> p_i $$;
DROP OPERATOR IF EXISTS = (BOOLEAN, INT);
DROP OPERATOR IF EXISTS <> (BOOLEAN, INT);
CREATE OPERATOR = (LEFTARG = BOOLEAN, RIGHTARG = INT, FUNCTION = bool_eq_int, NEGATOR = <>);
CREATE OPERATOR <> (LEFTARG = BOOLEAN, RIGHTARG = INT, FUNCTION = bool_ne_int, NEGATOR = =);
-- The server's clock (not the transaction's start time): callers wait inside a transaction until it moves on.
CREATE OR REPLACE FUNCTION up_spdm_spdm_utcdatetime(OUT p_timestamp TIMESTAMP) LANGUAGE sql AS $$ SELECT (clock_timestamp() AT TIME ZONE 'utc')::TIMESTAMP $$;
CREATE OR REPLACE FUNCTION up_spdm_spdm_model_set_ts(p_id TEXT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE sql AS $$
INSERT INTO t_scmts (c_id, c_timestamp) VALUES (p_id, p_timestamp) ON CONFLICT (c_id) DO UPDATE SET c_timestamp = EXCLUDED.c_timestamp $$;
-- The model timestamp (read by the SDK's model cache) follows every change to the object types and their inheritance.
CREATE OR REPLACE FUNCTION tf_model_ts() RETURNS TRIGGER LANGUAGE plpgsql AS $$ BEGIN PERFORM up_spdm_spdm_model_set_ts('MODEL', (clock_timestamp() AT TIME ZONE 'utc')::TIMESTAMP); RETURN NULL; END $$;
CREATE OR REPLACE TRIGGER tr_t_objtype_ts AFTER INSERT OR UPDATE OR DELETE ON t_objtype FOR EACH STATEMENT EXECUTE PROCEDURE tf_model_ts();
CREATE OR REPLACE TRIGGER tr_t_inherit_ts AFTER INSERT OR UPDATE OR DELETE ON t_inherit FOR EACH STATEMENT EXECUTE PROCEDURE tf_model_ts();
CREATE OR REPLACE FUNCTION up_spdm_get_db_stats(OUT p_folder_count INT, OUT p_object_count INT, OUT p_rel_count INT, OUT p_attrvalue_count INT) LANGUAGE sql AS $$
SELECT (SELECT count(*) FROM t_folder)::INT, (SELECT count(*) FROM t_objinst)::INT, (SELECT count(*) FROM t_relinst)::INT,
 ((SELECT count(*) FROM t_attrinst) + (SELECT count(*) FROM t_attrinst_int) + (SELECT count(*) FROM t_attrinst_real) + (SELECT count(*) FROM t_attrinst_date))::INT $$;
-- packages
CREATE OR REPLACE FUNCTION up_spdm_package_create(p_name TEXT, p_dispname TEXT, p_descr TEXT, p_version TEXT, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM t_package WHERE c_name = p_name) THEN PERFORM pdtx('PDTX_SCM_PACKG_AEX'); END IF;
  INSERT INTO t_package (c_name, c_dispname, c_descr, c_version) VALUES (p_name, coalesce(p_dispname, ''), coalesce(p_descr, ''), coalesce(p_version, '')) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_package_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  DELETE FROM t_package WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_SCM_PACKG_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_package_update(p_id INT, p_name TEXT, p_dispname TEXT, p_descr TEXT, p_version TEXT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_PACKG_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_package WHERE c_name = p_name AND c_id <> p_id) THEN PERFORM pdtx('PDTX_SCM_PACKG_AEX'); END IF;
  UPDATE t_package SET c_name = p_name, c_dispname = coalesce(p_dispname, ''), c_descr = coalesce(p_descr, ''), c_version = coalesce(p_version, '') WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_package_getdetail(p_id INT, OUT p_name TEXT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_version TEXT) LANGUAGE sql AS $$
SELECT c_name, c_dispname, c_descr, c_version FROM t_package WHERE c_id = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_package_getdetail_byname(p_name TEXT, OUT p_id INT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_version TEXT) LANGUAGE sql AS $$
SELECT c_id, c_dispname::TEXT, c_descr::TEXT, c_version::TEXT FROM t_package WHERE c_name = p_name $$;
CREATE OR REPLACE FUNCTION up_spdm_package_getlist() RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_version TEXT) LANGUAGE sql AS $$
SELECT c_id, c_name, c_dispname, c_descr, c_version FROM t_package ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_package_dpcy_add(p_id INT, p_tgtid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_PACKG_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_tgtid) THEN PERFORM pdtx('PDTX_SCM_PKTGT_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_packdepend WHERE c_depsrcid = p_id AND c_deptgtid = p_tgtid) THEN PERFORM pdtx('PDTX_SCM_PKDPC_AEX'); END IF;
  INSERT INTO t_packdepend (c_depsrcid, c_deptgtid) VALUES (p_id, p_tgtid);
END $$;
CREATE OR REPLACE FUNCTION up_spdm_package_dpcy_remove(p_id INT, p_tgtid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_PACKG_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_tgtid) THEN PERFORM pdtx('PDTX_SCM_PKTGT_NEX'); END IF;
  DELETE FROM t_packdepend WHERE c_depsrcid = p_id AND c_deptgtid = p_tgtid;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_SCM_PKDPC_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_package_dpcy_getlist(p_id INT) RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_version TEXT) LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_PACKG_NEX'); END IF;
  RETURN QUERY SELECT p.c_id, p.c_name::TEXT, p.c_dispname::TEXT, p.c_descr::TEXT, p.c_version::TEXT FROM t_packdepend d JOIN t_package p ON p.c_id = d.c_deptgtid WHERE d.c_depsrcid = p_id ORDER BY p.c_name;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_package_getdependent(p_id INT) RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_version TEXT) LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_PACKG_NEX'); END IF;
  RETURN QUERY SELECT p.c_id, p.c_name::TEXT, p.c_dispname::TEXT, p.c_descr::TEXT, p.c_version::TEXT FROM t_packdepend d JOIN t_package p ON p.c_id = d.c_depsrcid WHERE d.c_deptgtid = p_id ORDER BY p.c_name;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_package_getattrtypes(p_id INT) RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_valtype TEXT, r_uom TEXT, r_rangespec TEXT, r_packid INT) LANGUAGE sql AS $$
SELECT c_id, c_name, c_dispname, c_descr, c_type, c_uom, c_rangespec, c_packid FROM t_attrtype WHERE c_packid = p_id ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_package_getobjtypes(p_id INT) RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_abstract BOOLEAN, r_bulk BOOLEAN, r_packid INT, r_extended BOOLEAN) LANGUAGE sql AS $$
SELECT c_id, c_name, c_dispname, c_descr, c_abstract, c_bulk, c_packid, c_extended FROM t_objtype WHERE c_packid = p_id ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_package_getreltypes(p_id INT) RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_df TEXT, r_dt TEXT, r_cf TEXT, r_ct TEXT, r_of BOOLEAN, r_ot BOOLEAN, r_packid INT, r_extended BOOLEAN) LANGUAGE sql AS $$
SELECT c_id, c_name, c_dispname, c_descr, c_descrfrom, c_descrto, c_cardfrom, c_cardto, c_orderedfrom, c_orderedto, c_packid, c_extended FROM t_reltype WHERE c_packid = p_id ORDER BY c_name $$;
-- attribute types
CREATE OR REPLACE FUNCTION up_spdm_attrtype_create(p_name TEXT, p_dispname TEXT, p_descr TEXT, p_valtype TEXT, p_uom TEXT, p_rangespec TEXT, p_packid INT, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_packid) THEN PERFORM pdtx('PDTX_SCM_PACKG_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_attrtype WHERE c_name = p_name) THEN PERFORM pdtx('PDTX_SCM_ATRTP_AEX'); END IF;
  INSERT INTO t_attrtype (c_name, c_dispname, c_descr, c_type, c_uom, c_rangespec, c_packid)
  VALUES (p_name, coalesce(p_dispname, ''), coalesce(p_descr, ''), trim(p_valtype), coalesce(p_uom, ''), coalesce(p_rangespec, ''), p_packid) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_attrtype_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_ATRTP_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_attrdef WHERE c_attrtypeid = p_id) OR EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_attrtypeid = p_id) THEN PERFORM pdtx('PDTX_SCM_ATRTP_RFD'); END IF;
  DELETE FROM t_attrtype WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_attrtype_update(p_id INT, p_name TEXT, p_dispname TEXT, p_descr TEXT, p_uom TEXT, p_rangespec TEXT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_ATRTP_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_attrtype WHERE c_name = p_name AND c_id <> p_id) THEN PERFORM pdtx('PDTX_SCM_ATRTP_AEX'); END IF;
  UPDATE t_attrtype SET c_name = p_name, c_dispname = coalesce(p_dispname, ''), c_descr = coalesce(p_descr, ''), c_uom = coalesce(p_uom, ''), c_rangespec = coalesce(p_rangespec, '') WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_attrtype_movetopack(p_id INT, p_packid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_ATRTP_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_packid) THEN PERFORM pdtx('PDTX_SCM_PACKG_NEX'); END IF;
  UPDATE t_attrtype SET c_packid = p_packid WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_attrtype_getdetail(p_id INT, OUT p_name TEXT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_valtype TEXT, OUT p_uom TEXT, OUT p_rangespec TEXT, OUT p_packid INT) LANGUAGE sql AS $$
SELECT c_name, c_dispname, c_descr, c_type, c_uom, c_rangespec, c_packid FROM t_attrtype WHERE c_id = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_attrtype_getdetail_byname(p_name TEXT, OUT p_id INT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_valtype TEXT, OUT p_uom TEXT, OUT p_rangespec TEXT, OUT p_packid INT) LANGUAGE sql AS $$
SELECT c_id, c_dispname::TEXT, c_descr::TEXT, c_type::TEXT, c_uom::TEXT, c_rangespec::TEXT, c_packid FROM t_attrtype WHERE c_name = p_name $$;
CREATE OR REPLACE FUNCTION up_spdm_attrtype_getlist() RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_valtype TEXT, r_uom TEXT, r_rangespec TEXT, r_packid INT) LANGUAGE sql AS $$
SELECT c_id, c_name, c_dispname, c_descr, c_type, c_uom, c_rangespec, c_packid FROM t_attrtype ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_attrtype_add_enum(p_atid INT, p_value TEXT, p_pos INT) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE l_max INT;
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = p_atid) THEN PERFORM pdtx('PDTX_SCM_ATRTP_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_attrtype_enum WHERE c_atid = p_atid AND c_value = p_value) THEN PERFORM pdtx('PDTX_SCM_ENMVL_AEX'); END IF;
  SELECT coalesce(max(c_pos) + 1, 0) INTO l_max FROM t_attrtype_enum WHERE c_atid = p_atid;
  IF p_pos IS NULL OR p_pos < 0 OR p_pos > l_max THEN p_pos := l_max; END IF;
  UPDATE t_attrtype_enum SET c_pos = c_pos + 1 WHERE c_atid = p_atid AND c_pos >= p_pos;
  INSERT INTO t_attrtype_enum (c_atid, c_value, c_pos) VALUES (p_atid, p_value, p_pos);
END $$;
CREATE OR REPLACE FUNCTION up_spdm_attrtype_remove_enum(p_atid INT, p_value TEXT) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE l_pos INT;
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = p_atid) THEN PERFORM pdtx('PDTX_SCM_ATRTP_NEX'); END IF;
  DELETE FROM t_attrtype_enum WHERE c_atid = p_atid AND c_value = p_value RETURNING c_pos INTO l_pos;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_SCM_ENMVL_NEX'); END IF;
  UPDATE t_attrtype_enum SET c_pos = c_pos - 1 WHERE c_atid = p_atid AND c_pos > l_pos;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_attrtype_enum_setpos(p_atid INT, p_value TEXT, p_pos INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  PERFORM up_spdm_attrtype_remove_enum(p_atid, p_value);
  PERFORM up_spdm_attrtype_add_enum(p_atid, p_value, p_pos);
END $$;
CREATE OR REPLACE FUNCTION up_spdm_attrtype_get_enums(p_atid INT) RETURNS TABLE (r_value TEXT) LANGUAGE sql AS $$
SELECT c_value FROM t_attrtype_enum WHERE c_atid = p_atid ORDER BY c_pos $$;
CREATE OR REPLACE FUNCTION up_spdm_attrtype_wul(p_id INT) RETURNS TABLE (r_otid INT, r_atid INT, r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_st TEXT, r_idx BOOLEAN) LANGUAGE sql AS $$
SELECT c_objtypeid, c_attrtypeid, c_id, c_name, c_dispname, c_descr, c_storagetype, c_indexed FROM t_attrdef WHERE c_attrtypeid = p_id ORDER BY c_objtypeid, c_pos $$;
CREATE OR REPLACE FUNCTION up_spdm_attrtype_wul_r(p_id INT) RETURNS TABLE (r_rtid INT, r_atid INT, r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_st TEXT, r_idx BOOLEAN) LANGUAGE sql AS $$
SELECT c_reltypeid, c_attrtypeid, c_id, c_name, c_dispname, c_descr, c_storagetype, c_indexed FROM t_attrdef_r WHERE c_attrtypeid = p_id ORDER BY c_reltypeid, c_pos $$;
-- object types, inheritance, attribute definitions
CREATE OR REPLACE FUNCTION up_spdm_objtypecache_generate() RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  DELETE FROM t_objtype_cache;
  INSERT INTO t_objtype_cache (c_objtypeid, c_subtypeid)
  WITH RECURSIVE cte (c_top, c_sub) AS (SELECT c_id, c_id FROM t_objtype UNION SELECT cte.c_top, i.c_sub FROM cte JOIN t_inherit i ON i.c_super = cte.c_sub)
  SELECT DISTINCT c_top, c_sub FROM cte;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_create(p_name TEXT, p_dispname TEXT, p_descr TEXT, p_abstract BOOLEAN, p_bulk BOOLEAN, p_packid INT, p_extended BOOLEAN, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_packid) THEN PERFORM pdtx('PDTX_SCM_PACKG_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_objtype WHERE c_name = p_name) THEN PERFORM pdtx('PDTX_SCM_OBJTP_AEX'); END IF;
  INSERT INTO t_objtype (c_name, c_dispname, c_descr, c_abstract, c_bulk, c_packid, c_extended)
  VALUES (p_name, coalesce(p_dispname, ''), coalesce(p_descr, ''), coalesce(p_abstract, FALSE), coalesce(p_bulk, FALSE), p_packid, coalesce(p_extended, FALSE)) RETURNING c_id INTO p_id;
  INSERT INTO t_objtype_cache (c_objtypeid, c_subtypeid) VALUES (p_id, p_id);
END $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_OBJTP_NEX'); END IF;
  DELETE FROM t_relinst WHERE c_objfromid IN (SELECT c_id FROM t_objinst WHERE c_objtypeid = p_id) OR c_objtoid IN (SELECT c_id FROM t_objinst WHERE c_objtypeid = p_id);
  DELETE FROM t_objinst WHERE c_objtypeid = p_id;
  DELETE FROM t_ann_objinst WHERE c_objtypeid = p_id;
  DELETE FROM t_attrdef WHERE c_objtypeid = p_id;
  DELETE FROM t_inherit WHERE c_super = p_id OR c_sub = p_id;
  DELETE FROM t_roletype WHERE c_objtypeid = p_id;
  DELETE FROM t_objtype WHERE c_id = p_id;
  PERFORM up_spdm_objtypecache_generate();
END $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_update(p_id INT, p_name TEXT, p_dispname TEXT, p_descr TEXT, p_abstract BOOLEAN, p_bulk BOOLEAN, p_extended BOOLEAN) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_OBJTP_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_objtype WHERE c_name = p_name AND c_id <> p_id) THEN PERFORM pdtx('PDTX_SCM_OBJTP_AEX'); END IF;
  UPDATE t_objtype SET c_name = p_name, c_dispname = coalesce(p_dispname, ''), c_descr = coalesce(p_descr, ''), c_abstract = coalesce(p_abstract, FALSE),
    c_bulk = coalesce(p_bulk, FALSE), c_extended = coalesce(p_extended, FALSE) WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_movetopack(p_id INT, p_packid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_OBJTP_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_packid) THEN PERFORM pdtx('PDTX_SCM_PACKG_NEX'); END IF;
  UPDATE t_objtype SET c_packid = p_packid WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_inherit_create(p_super INT, p_sub INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = p_super) THEN PERFORM pdtx('PDTX_SCM_SUPTP_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = p_sub) THEN PERFORM pdtx('PDTX_SCM_SUBTP_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_inherit WHERE c_super = p_super AND c_sub = p_sub) THEN PERFORM pdtx('PDTX_SCM_INHER_AEX'); END IF;
  INSERT INTO t_inherit (c_super, c_sub) VALUES (p_super, p_sub);
  PERFORM up_spdm_objtypecache_generate();
END $$;
CREATE OR REPLACE FUNCTION up_spdm_inherit_delete(p_super INT, p_sub INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  DELETE FROM t_inherit WHERE c_super = p_super AND c_sub = p_sub;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_SCM_INHER_NEX'); END IF;
  PERFORM up_spdm_objtypecache_generate();
END $$;
CREATE OR REPLACE FUNCTION up_spdm_inherit_delete_prep_attrs(p_objtypeid INT, p_delobjtypeid INT) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE t TEXT;
BEGIN
  FOREACH t IN ARRAY ARRAY['t_attrinst', 't_attrinst_int', 't_attrinst_real', 't_attrinst_date'] LOOP
    EXECUTE format('DELETE FROM %I WHERE c_attrdefid IN (SELECT c_id FROM t_attrdef WHERE c_objtypeid = $1) AND c_objid IN
      (SELECT oi.c_id FROM t_objinst oi JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid WHERE otc.c_objtypeid = $2)', t) USING p_delobjtypeid, p_objtypeid;
  END LOOP;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_inherit_delete_prep_rels(p_objtypeid INT, p_reltypeid INT, p_direction TEXT) RETURNS VOID LANGUAGE sql AS $$
DELETE FROM t_relinst WHERE c_reltypeid = p_reltypeid AND (CASE WHEN upper(trim(p_direction)) = 'FROM' THEN c_objfromid ELSE c_objtoid END) IN
  (SELECT oi.c_id FROM t_objinst oi JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid WHERE otc.c_objtypeid = p_objtypeid) $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_getdetail(p_id INT, OUT p_name TEXT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_abstract BOOLEAN, OUT p_bulk BOOLEAN, OUT p_packid INT, OUT p_extended BOOLEAN) LANGUAGE sql AS $$
SELECT c_name, c_dispname, c_descr, c_abstract, c_bulk, c_packid, c_extended FROM t_objtype WHERE c_id = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_getdetail_byname(p_name TEXT, OUT p_id INT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_abstract BOOLEAN, OUT p_bulk BOOLEAN, OUT p_packid INT, OUT p_extended BOOLEAN) LANGUAGE sql AS $$
SELECT c_id, c_dispname::TEXT, c_descr::TEXT, c_abstract, c_bulk, c_packid, c_extended FROM t_objtype WHERE c_name = p_name $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_getlist(p_role TEXT, p_basetypeid INT) RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_abstract BOOLEAN, r_bulk BOOLEAN, r_packid INT, r_extended BOOLEAN) LANGUAGE sql AS $$
SELECT c_id, c_name, c_dispname, c_descr, c_abstract, c_bulk, c_packid, c_extended FROM t_objtype ot
WHERE CASE upper(trim(p_role))
  WHEN 'BASE' THEN ot.c_id IN (SELECT c_super FROM t_inherit WHERE c_sub = p_basetypeid)
  WHEN 'SUPER' THEN ot.c_id IN (SELECT c_super FROM t_inherit WHERE c_sub = p_basetypeid)
  WHEN 'SUB' THEN ot.c_id IN (SELECT c_sub FROM t_inherit WHERE c_super = p_basetypeid)
  WHEN 'DESC' THEN ot.c_id IN (SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = p_basetypeid AND c_subtypeid <> p_basetypeid)
  WHEN 'DESCSELF' THEN ot.c_id IN (SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = p_basetypeid)
  ELSE TRUE END
ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_roles_getlist(p_id INT, p_direction TEXT) RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_df TEXT, r_dt TEXT, r_cf TEXT, r_ct TEXT, r_of BOOLEAN, r_ot BOOLEAN, r_packid INT, r_extended BOOLEAN) LANGUAGE sql AS $$
SELECT rt.c_id, rt.c_name, rt.c_dispname, rt.c_descr, rt.c_descrfrom, rt.c_descrto, rt.c_cardfrom, rt.c_cardto, rt.c_orderedfrom, rt.c_orderedto, rt.c_packid, rt.c_extended
FROM t_reltype rt WHERE rt.c_id IN (SELECT ro.c_reltypeid FROM t_roletype ro JOIN t_objtype_cache otc ON ro.c_objtypeid = otc.c_objtypeid
  WHERE otc.c_subtypeid = p_id AND ro.c_direction = CASE WHEN upper(trim(p_direction)) IN ('TO', 'REVERSE') THEN 'TO' ELSE 'FROM' END)
ORDER BY rt.c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_attrdef_create(p_objtypeid INT, p_attrtypeid INT, p_name TEXT, p_dispname TEXT, p_descr TEXT, p_storagetype TEXT, p_indexed BOOLEAN, p_pos INT, OUT p_id INT) LANGUAGE plpgsql AS $$
DECLARE l_max INT;
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = p_objtypeid) THEN PERFORM pdtx('PDTX_SCM_OBJTP_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = p_attrtypeid) THEN PERFORM pdtx('PDTX_SCM_ATRTP_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_attrdef WHERE c_objtypeid = p_objtypeid AND c_name = p_name) THEN PERFORM pdtx('PDTX_SCM_ATRDF_AEX'); END IF;
  SELECT coalesce(max(c_pos) + 1, 0) INTO l_max FROM t_attrdef WHERE c_objtypeid = p_objtypeid;
  IF p_pos IS NULL OR p_pos < 0 OR p_pos > l_max THEN p_pos := l_max; END IF;
  UPDATE t_attrdef SET c_pos = c_pos + 1 WHERE c_objtypeid = p_objtypeid AND c_pos >= p_pos;
  INSERT INTO t_attrdef (c_objtypeid, c_attrtypeid, c_name, c_dispname, c_descr, c_storagetype, c_indexed, c_pos)
  VALUES (p_objtypeid, p_attrtypeid, p_name, coalesce(p_dispname, ''), coalesce(p_descr, ''), coalesce(trim(p_storagetype), 'D'), coalesce(p_indexed, FALSE), p_pos) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_attrdef_delete(p_objtypeid INT, p_attrdefid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = p_objtypeid) THEN PERFORM pdtx('PDTX_SCM_OBJTP_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = p_attrdefid AND c_objtypeid = p_objtypeid) THEN PERFORM pdtx('PDTX_SCM_ATRDF_NEX'); END IF;
  DELETE FROM t_attrinst WHERE c_attrdefid = p_attrdefid;
  DELETE FROM t_attrinst_int WHERE c_attrdefid = p_attrdefid;
  DELETE FROM t_attrinst_real WHERE c_attrdefid = p_attrdefid;
  DELETE FROM t_attrinst_date WHERE c_attrdefid = p_attrdefid;
  UPDATE t_attrdef SET c_pos = c_pos - 1 WHERE c_objtypeid = p_objtypeid AND c_pos > (SELECT c_pos FROM t_attrdef WHERE c_id = p_attrdefid);
  DELETE FROM t_attrdef WHERE c_id = p_attrdefid;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_attrdef_update(p_attrdefid INT, p_name TEXT, p_dispname TEXT, p_descr TEXT, p_storagetype TEXT, p_indexed BOOLEAN) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = p_attrdefid) THEN PERFORM pdtx('PDTX_SCM_ATRDF_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_attrdef a, t_attrdef b WHERE a.c_id = p_attrdefid AND b.c_objtypeid = a.c_objtypeid AND b.c_name = p_name AND b.c_id <> a.c_id) THEN PERFORM pdtx('PDTX_SCM_ATRDF_AEX'); END IF;
  UPDATE t_attrdef SET c_name = p_name, c_dispname = coalesce(p_dispname, ''), c_descr = coalesce(p_descr, ''), c_storagetype = coalesce(trim(p_storagetype), c_storagetype),
    c_indexed = coalesce(p_indexed, FALSE) WHERE c_id = p_attrdefid;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_attrdef_change_attrtype(p_attrdefid INT, p_attrtypeid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = p_attrdefid) THEN PERFORM pdtx('PDTX_SCM_ATRDF_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = p_attrtypeid) THEN PERFORM pdtx('PDTX_SCM_ATRTP_NEX'); END IF;
  UPDATE t_attrdef SET c_attrtypeid = p_attrtypeid WHERE c_id = p_attrdefid;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_attrdef_setpos(p_attrdefid INT, p_pos INT) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE l_ot INT; l_old INT; l_max INT;
BEGIN
  SELECT c_objtypeid, c_pos INTO l_ot, l_old FROM t_attrdef WHERE c_id = p_attrdefid;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_SCM_ATRDF_NEX'); END IF;
  UPDATE t_attrdef SET c_pos = c_pos - 1 WHERE c_objtypeid = l_ot AND c_pos > l_old;
  SELECT coalesce(max(c_pos) + 1, 0) INTO l_max FROM t_attrdef WHERE c_objtypeid = l_ot AND c_id <> p_attrdefid;
  IF p_pos IS NULL OR p_pos < 0 OR p_pos > l_max THEN p_pos := l_max; END IF;
  UPDATE t_attrdef SET c_pos = c_pos + 1 WHERE c_objtypeid = l_ot AND c_pos >= p_pos AND c_id <> p_attrdefid;
  UPDATE t_attrdef SET c_pos = p_pos WHERE c_id = p_attrdefid;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_attrdef_move(p_attrdefid INT, p_objtypeid INT, p_pos INT) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE l_ot INT; l_old INT; l_name TEXT;
BEGIN
  SELECT c_objtypeid, c_pos, c_name INTO l_ot, l_old, l_name FROM t_attrdef WHERE c_id = p_attrdefid;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_SCM_ATRDF_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = p_objtypeid) THEN PERFORM pdtx('PDTX_SCM_OBJTP_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_attrdef WHERE c_objtypeid = p_objtypeid AND c_name = l_name AND c_id <> p_attrdefid) THEN PERFORM pdtx('PDTX_SCM_ATRDF_AEX'); END IF;
  UPDATE t_attrdef SET c_pos = c_pos - 1 WHERE c_objtypeid = l_ot AND c_pos > l_old;
  UPDATE t_attrdef SET c_objtypeid = p_objtypeid, c_pos = 2147483647 WHERE c_id = p_attrdefid;
  PERFORM up_spdm_objtype_attrdef_setpos(p_attrdefid, p_pos);
END $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_attrdef_getlist(p_id INT) RETURNS TABLE (r_otid INT, r_atid INT, r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_st TEXT, r_idx BOOLEAN, r_pos INT,
  r_at_name TEXT, r_at_dispname TEXT, r_at_descr TEXT, r_at_valtype TEXT, r_at_uom TEXT, r_at_rangespec TEXT, r_at_packid INT) LANGUAGE sql AS $$
SELECT ad.c_objtypeid, ad.c_attrtypeid, ad.c_id, ad.c_name, ad.c_dispname, ad.c_descr, ad.c_storagetype, ad.c_indexed, ad.c_pos,
  at.c_name, at.c_dispname, at.c_descr, at.c_type, at.c_uom, at.c_rangespec, at.c_packid
FROM t_attrdef ad JOIN t_attrtype at ON ad.c_attrtypeid = at.c_id WHERE (p_id = -1 OR ad.c_objtypeid = p_id) ORDER BY ad.c_objtypeid, ad.c_pos $$;
CREATE OR REPLACE FUNCTION up_spdm_objtype_attrdef_getdetail(p_adid INT, OUT p_objtypeid INT, OUT p_name TEXT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_storagetype TEXT, OUT p_indexed BOOLEAN, OUT p_pos INT,
  OUT p_at_id INT, OUT p_at_name TEXT, OUT p_at_dispname TEXT, OUT p_at_descr TEXT, OUT p_at_valtype TEXT, OUT p_at_uom TEXT, OUT p_at_rangespec TEXT, OUT p_at_packid INT) LANGUAGE sql AS $$
SELECT ad.c_objtypeid, ad.c_name::TEXT, ad.c_dispname::TEXT, ad.c_descr::TEXT, ad.c_storagetype::TEXT, ad.c_indexed, ad.c_pos,
  at.c_id, at.c_name::TEXT, at.c_dispname::TEXT, at.c_descr::TEXT, at.c_type::TEXT, at.c_uom::TEXT, at.c_rangespec::TEXT, at.c_packid
FROM t_attrdef ad JOIN t_attrtype at ON ad.c_attrtypeid = at.c_id WHERE ad.c_id = p_adid $$;
-- relationship types
CREATE OR REPLACE FUNCTION up_spdm_reltype_create(p_name TEXT, p_dispname TEXT, p_descr TEXT, p_roledescr_from TEXT, p_roledescr_to TEXT, p_card_from TEXT, p_card_to TEXT,
  p_ordered_from BOOLEAN, p_ordered_to BOOLEAN, p_packid INT, p_extended BOOLEAN, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_packid) THEN PERFORM pdtx('PDTX_SCM_PACKG_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_reltype WHERE c_name = p_name) THEN PERFORM pdtx('PDTX_SCM_RELTP_AEX'); END IF;
  INSERT INTO t_reltype (c_name, c_dispname, c_descr, c_descrfrom, c_descrto, c_cardfrom, c_cardto, c_orderedfrom, c_orderedto, c_packid, c_extended)
  VALUES (p_name, coalesce(p_dispname, ''), coalesce(p_descr, ''), coalesce(p_roledescr_from, ''), coalesce(p_roledescr_to, ''), trim(p_card_from), trim(p_card_to),
    coalesce(p_ordered_from, FALSE), coalesce(p_ordered_to, FALSE), p_packid, coalesce(p_extended, FALSE)) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_RELTP_NEX'); END IF;
  DELETE FROM t_relinst WHERE c_reltypeid = p_id;
  DELETE FROM t_attrdef_r WHERE c_reltypeid = p_id;
  DELETE FROM t_reltype WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_update(p_id INT, p_name TEXT, p_dispname TEXT, p_descr TEXT, p_roledescr_from TEXT, p_roledescr_to TEXT, p_card_from TEXT, p_card_to TEXT,
  p_ordered_from BOOLEAN, p_ordered_to BOOLEAN, p_extended BOOLEAN) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_RELTP_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_reltype WHERE c_name = p_name AND c_id <> p_id) THEN PERFORM pdtx('PDTX_SCM_RELTP_AEX'); END IF;
  UPDATE t_reltype SET c_name = p_name, c_dispname = coalesce(p_dispname, ''), c_descr = coalesce(p_descr, ''), c_descrfrom = coalesce(p_roledescr_from, ''),
    c_descrto = coalesce(p_roledescr_to, ''), c_cardfrom = trim(p_card_from), c_cardto = trim(p_card_to), c_orderedfrom = coalesce(p_ordered_from, FALSE),
    c_orderedto = coalesce(p_ordered_to, FALSE), c_extended = coalesce(p_extended, FALSE) WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_movetopack(p_id INT, p_packid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_RELTP_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_packid) THEN PERFORM pdtx('PDTX_SCM_PACKG_NEX'); END IF;
  UPDATE t_reltype SET c_packid = p_packid WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_role_create(p_reltypeid INT, p_direction TEXT, p_objtypeid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = p_reltypeid) THEN PERFORM pdtx('PDTX_SCM_RELTP_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = p_objtypeid) THEN PERFORM pdtx('PDTX_SCM_OBJTP_NEX'); END IF;
  INSERT INTO t_roletype (c_objtypeid, c_reltypeid, c_direction) VALUES (p_objtypeid, p_reltypeid, upper(trim(p_direction))) ON CONFLICT DO NOTHING;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_role_prepare_delete(p_reltypeid INT, p_objtypeid INT, p_direction TEXT) RETURNS VOID LANGUAGE sql AS $$
SELECT up_spdm_inherit_delete_prep_rels(p_objtypeid, p_reltypeid, p_direction) $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_role_delete(p_reltypeid INT, p_objtypeid INT, p_direction TEXT) RETURNS VOID LANGUAGE sql AS $$
DELETE FROM t_roletype WHERE c_reltypeid = p_reltypeid AND c_objtypeid = p_objtypeid AND c_direction = upper(trim(p_direction)) $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_getlist() RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_df TEXT, r_dt TEXT, r_cf TEXT, r_ct TEXT, r_of BOOLEAN, r_ot BOOLEAN, r_packid INT, r_extended BOOLEAN) LANGUAGE sql AS $$
SELECT c_id, c_name, c_dispname, c_descr, c_descrfrom, c_descrto, c_cardfrom, c_cardto, c_orderedfrom, c_orderedto, c_packid, c_extended FROM t_reltype ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_getdetail(p_id INT, OUT p_name TEXT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_roledescr_from TEXT, OUT p_roledescr_to TEXT, OUT p_card_from TEXT, OUT p_card_to TEXT,
  OUT p_ordered_from BOOLEAN, OUT p_ordered_to BOOLEAN, OUT p_packid INT, OUT p_extended BOOLEAN) LANGUAGE sql AS $$
SELECT c_name, c_dispname, c_descr, c_descrfrom, c_descrto, c_cardfrom, c_cardto, c_orderedfrom, c_orderedto, c_packid, c_extended FROM t_reltype WHERE c_id = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_getdetail_byname(p_name TEXT, OUT p_id INT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_roledescr_from TEXT, OUT p_roledescr_to TEXT, OUT p_card_from TEXT, OUT p_card_to TEXT,
  OUT p_ordered_from BOOLEAN, OUT p_ordered_to BOOLEAN, OUT p_packid INT, OUT p_extended BOOLEAN) LANGUAGE sql AS $$
SELECT c_id, c_dispname::TEXT, c_descr::TEXT, c_descrfrom::TEXT, c_descrto::TEXT, c_cardfrom::TEXT, c_cardto::TEXT, c_orderedfrom, c_orderedto, c_packid, c_extended FROM t_reltype WHERE c_name = p_name $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_getroles(p_id INT) RETURNS TABLE (r_otid INT, r_rtid INT, r_direction TEXT) LANGUAGE sql AS $$
SELECT c_objtypeid, c_reltypeid, c_direction FROM t_roletype WHERE c_reltypeid = p_id ORDER BY c_direction, c_objtypeid $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_attrdef_create(p_reltypeid INT, p_attrtypeid INT, p_name TEXT, p_dispname TEXT, p_descr TEXT, p_storagetype TEXT, p_indexed BOOLEAN, p_pos INT, OUT p_id INT) LANGUAGE plpgsql AS $$
DECLARE l_max INT;
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = p_reltypeid) THEN PERFORM pdtx('PDTX_SCM_RELTP_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = p_attrtypeid) THEN PERFORM pdtx('PDTX_SCM_ATRTP_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_reltypeid = p_reltypeid AND c_name = p_name) THEN PERFORM pdtx('PDTX_SCM_ATRDF_AEX'); END IF;
  SELECT coalesce(max(c_pos) + 1, 0) INTO l_max FROM t_attrdef_r WHERE c_reltypeid = p_reltypeid;
  IF p_pos IS NULL OR p_pos < 0 OR p_pos > l_max THEN p_pos := l_max; END IF;
  UPDATE t_attrdef_r SET c_pos = c_pos + 1 WHERE c_reltypeid = p_reltypeid AND c_pos >= p_pos;
  INSERT INTO t_attrdef_r (c_reltypeid, c_attrtypeid, c_name, c_dispname, c_descr, c_storagetype, c_indexed, c_pos)
  VALUES (p_reltypeid, p_attrtypeid, p_name, coalesce(p_dispname, ''), coalesce(p_descr, ''), coalesce(trim(p_storagetype), 'D'), coalesce(p_indexed, FALSE), p_pos) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_attrdef_delete(p_reltypeid INT, p_attrdefid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = p_reltypeid) THEN PERFORM pdtx('PDTX_SCM_RELTP_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = p_attrdefid AND c_reltypeid = p_reltypeid) THEN PERFORM pdtx('PDTX_SCM_ATRDF_NEX'); END IF;
  DELETE FROM t_attrinst_r WHERE c_attrdefid = p_attrdefid;
  DELETE FROM t_attrinst_r_int WHERE c_attrdefid = p_attrdefid;
  DELETE FROM t_attrinst_r_real WHERE c_attrdefid = p_attrdefid;
  DELETE FROM t_attrinst_r_date WHERE c_attrdefid = p_attrdefid;
  UPDATE t_attrdef_r SET c_pos = c_pos - 1 WHERE c_reltypeid = p_reltypeid AND c_pos > (SELECT c_pos FROM t_attrdef_r WHERE c_id = p_attrdefid);
  DELETE FROM t_attrdef_r WHERE c_id = p_attrdefid;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_attrdef_update(p_attrdefid INT, p_name TEXT, p_dispname TEXT, p_descr TEXT, p_storagetype TEXT, p_indexed BOOLEAN) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = p_attrdefid) THEN PERFORM pdtx('PDTX_SCM_ATRDF_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_attrdef_r a, t_attrdef_r b WHERE a.c_id = p_attrdefid AND b.c_reltypeid = a.c_reltypeid AND b.c_name = p_name AND b.c_id <> a.c_id) THEN PERFORM pdtx('PDTX_SCM_ATRDF_AEX'); END IF;
  UPDATE t_attrdef_r SET c_name = p_name, c_dispname = coalesce(p_dispname, ''), c_descr = coalesce(p_descr, ''), c_storagetype = coalesce(trim(p_storagetype), c_storagetype),
    c_indexed = coalesce(p_indexed, FALSE) WHERE c_id = p_attrdefid;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_attrdef_change_attrtype(p_attrdefid INT, p_attrtypeid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = p_attrdefid) THEN PERFORM pdtx('PDTX_SCM_ATRDF_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = p_attrtypeid) THEN PERFORM pdtx('PDTX_SCM_ATRTP_NEX'); END IF;
  UPDATE t_attrdef_r SET c_attrtypeid = p_attrtypeid WHERE c_id = p_attrdefid;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_attrdef_setpos(p_attrdefid INT, p_pos INT) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE l_rt INT; l_old INT; l_max INT;
BEGIN
  SELECT c_reltypeid, c_pos INTO l_rt, l_old FROM t_attrdef_r WHERE c_id = p_attrdefid;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_SCM_ATRDF_NEX'); END IF;
  UPDATE t_attrdef_r SET c_pos = c_pos - 1 WHERE c_reltypeid = l_rt AND c_pos > l_old;
  SELECT coalesce(max(c_pos) + 1, 0) INTO l_max FROM t_attrdef_r WHERE c_reltypeid = l_rt AND c_id <> p_attrdefid;
  IF p_pos IS NULL OR p_pos < 0 OR p_pos > l_max THEN p_pos := l_max; END IF;
  UPDATE t_attrdef_r SET c_pos = c_pos + 1 WHERE c_reltypeid = l_rt AND c_pos >= p_pos AND c_id <> p_attrdefid;
  UPDATE t_attrdef_r SET c_pos = p_pos WHERE c_id = p_attrdefid;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_attrdef_getlist(p_id INT) RETURNS TABLE (r_rtid INT, r_atid INT, r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_st TEXT, r_idx BOOLEAN, r_pos INT,
  r_at_name TEXT, r_at_dispname TEXT, r_at_descr TEXT, r_at_valtype TEXT, r_at_uom TEXT, r_at_rangespec TEXT, r_at_packid INT) LANGUAGE sql AS $$
SELECT ad.c_reltypeid, ad.c_attrtypeid, ad.c_id, ad.c_name, ad.c_dispname, ad.c_descr, ad.c_storagetype, ad.c_indexed, ad.c_pos,
  at.c_name, at.c_dispname, at.c_descr, at.c_type, at.c_uom, at.c_rangespec, at.c_packid
FROM t_attrdef_r ad JOIN t_attrtype at ON ad.c_attrtypeid = at.c_id WHERE (p_id = -1 OR ad.c_reltypeid = p_id) ORDER BY ad.c_reltypeid, ad.c_pos $$;
CREATE OR REPLACE FUNCTION up_spdm_reltype_attrdef_getdetail(p_adid INT, OUT p_reltypeid INT, OUT p_name TEXT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_storagetype TEXT, OUT p_indexed BOOLEAN, OUT p_pos INT,
  OUT p_at_id INT, OUT p_at_name TEXT, OUT p_at_dispname TEXT, OUT p_at_descr TEXT, OUT p_at_valtype TEXT, OUT p_at_uom TEXT, OUT p_at_rangespec TEXT, OUT p_at_packid INT) LANGUAGE sql AS $$
SELECT ad.c_reltypeid, ad.c_name::TEXT, ad.c_dispname::TEXT, ad.c_descr::TEXT, ad.c_storagetype::TEXT, ad.c_indexed, ad.c_pos,
  at.c_id, at.c_name::TEXT, at.c_dispname::TEXT, at.c_descr::TEXT, at.c_type::TEXT, at.c_uom::TEXT, at.c_rangespec::TEXT, at.c_packid
FROM t_attrdef_r ad JOIN t_attrtype at ON ad.c_attrtypeid = at.c_id WHERE ad.c_id = p_adid $$;
-- attribute values of objects, relationships and annotations
DO $$
DECLARE k TEXT[]; s TEXT[]; fn TEXT; tb TEXT;
BEGIN
  FOREACH k SLICE 1 IN ARRAY ARRAY[['obj', 't_attrinst', 'c_objid', 't_objinst', 'PDTX_INS_OBJCT_NEX', 't_attrdef'],
    ['rel', 't_attrinst_r', 'c_relid', 't_relinst', 'PDTX_INS_RELTN_NEX', 't_attrdef_r'],
    ['ann_obj', 't_ann_attrinst', 'c_objid', 't_ann_objinst', 'PDTX_SCM_ANOBJ_NEX', 't_attrdef']] LOOP
    FOREACH s SLICE 1 IN ARRAY ARRAY[['', 'TEXT'], ['_int', 'BIGINT'], ['_real', 'DOUBLE PRECISION'], ['_date', 'TIMESTAMP']] LOOP
      fn := 'up_spdm_' || k[1]; tb := k[2] || s[1];
      EXECUTE format('CREATE OR REPLACE FUNCTION %s_setattrval%s(p_id INT, p_attrdefid INT, p_value %s) RETURNS VOID LANGUAGE plpgsql AS $f$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM %s WHERE c_id = p_id) THEN PERFORM pdtx(%L); END IF;
  IF NOT EXISTS (SELECT 1 FROM %s WHERE c_id = p_attrdefid) THEN PERFORM pdtx(''PDTX_SCM_ATRDF_NEX''); END IF;
  INSERT INTO %s (%s, c_attrdefid, c_value) VALUES (p_id, p_attrdefid, p_value) ON CONFLICT (%s, c_attrdefid) DO UPDATE SET c_value = EXCLUDED.c_value;
END $f$', fn, s[1], s[2], k[4], k[5], k[6], tb, k[3], k[3]);
      EXECUTE format('CREATE OR REPLACE FUNCTION %s_removeattrval%s(p_id INT, p_attrdefid INT) RETURNS VOID LANGUAGE plpgsql AS $f$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM %s WHERE c_id = p_id) THEN PERFORM pdtx(%L); END IF;
  DELETE FROM %s WHERE %s = p_id AND c_attrdefid = p_attrdefid;
END $f$', fn, s[1], k[4], k[5], tb, k[3]);
      EXECUTE format('CREATE OR REPLACE FUNCTION %s_getattrvals%s(p_id INT) RETURNS TABLE (r_attrdefid INT, r_value %s) LANGUAGE sql AS $f$
SELECT c_attrdefid, c_value FROM %s WHERE %s = p_id ORDER BY c_attrdefid $f$', fn, s[1], s[2], tb, k[3]);
    END LOOP;
    EXECUTE format('CREATE OR REPLACE FUNCTION %s_getattrval(p_id INT, p_attrdefid INT, p_valuetype TEXT, OUT p_value_string TEXT, OUT p_value_integer BIGINT,
  OUT p_value_real DOUBLE PRECISION, OUT p_value_date TIMESTAMP) LANGUAGE sql AS $f$
SELECT (SELECT c_value FROM %s WHERE %s = p_id AND c_attrdefid = p_attrdefid), (SELECT c_value FROM %s_int WHERE %s = p_id AND c_attrdefid = p_attrdefid),
  (SELECT c_value FROM %s_real WHERE %s = p_id AND c_attrdefid = p_attrdefid), (SELECT c_value FROM %s_date WHERE %s = p_id AND c_attrdefid = p_attrdefid) $f$',
      fn, k[2], k[3], k[2], k[3], k[2], k[3], k[2], k[3]);
  END LOOP;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_object_set_attrvalue_bulk(p_id INT, p_bulk BYTEA) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
  INSERT INTO t_attrinst_bulk (c_objid, c_content) VALUES (p_id, p_bulk) ON CONFLICT (c_objid) DO UPDATE SET c_content = EXCLUDED.c_content;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_object_set_attr_table(p_objid INT, p_blob BYTEA) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = p_objid) THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
  INSERT INTO t_attrinst_table (c_objid, c_content) VALUES (p_objid, p_blob) ON CONFLICT (c_objid) DO UPDATE SET c_content = EXCLUDED.c_content;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_rel_set_attrvalue_bulk(p_id INT, p_bulk BYTEA) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_relinst WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_RELTN_NEX'); END IF;
  INSERT INTO t_attrinst_r_bulk (c_relid, c_content) VALUES (p_id, p_bulk) ON CONFLICT (c_relid) DO UPDATE SET c_content = EXCLUDED.c_content;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_annotation_set_attrvalue_bulk(p_id INT, p_bulk BYTEA) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_ann_objinst WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_ANOBJ_NEX'); END IF;
  INSERT INTO t_ann_attrinst_bulk (c_objid, c_content) VALUES (p_id, p_bulk) ON CONFLICT (c_objid) DO UPDATE SET c_content = EXCLUDED.c_content;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_annotation_set_attr_table(p_objid INT, p_blob BYTEA) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_ann_objinst WHERE c_id = p_objid) THEN PERFORM pdtx('PDTX_SCM_ANOBJ_NEX'); END IF;
  INSERT INTO t_ann_attrinst_table (c_objid, c_content) VALUES (p_objid, p_blob) ON CONFLICT (c_objid) DO UPDATE SET c_content = EXCLUDED.c_content;
END $$;
-- objects
CREATE OR REPLACE FUNCTION up_spdm_obj_create(p_objtypeid INT, p_folderid INT, p_name TEXT, p_descr TEXT, p_userid INT, p_timestamp TIMESTAMP, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = p_folderid) THEN PERFORM pdtx('PDTX_INS_FOLDR_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = p_objtypeid) THEN PERFORM pdtx('PDTX_SCM_OBJTP_NEX'); END IF;
  INSERT INTO t_objinst (c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
  VALUES (p_objtypeid, p_folderid, p_name, coalesce(p_descr, ''), p_userid, coalesce(p_timestamp, utcnow()), p_userid, coalesce(p_timestamp, utcnow())) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_obj_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
  DELETE FROM t_relinst WHERE c_objfromid = p_id OR c_objtoid = p_id;
  DELETE FROM t_objinst WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_obj_change_type(p_id INT, p_otid INT, p_userid INT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = p_otid) THEN PERFORM pdtx('PDTX_SCM_OBJTP_NEX'); END IF;
  UPDATE t_objinst SET c_objtypeid = p_otid, c_mdfd_by = p_userid, c_mdfd_on = coalesce(p_timestamp, utcnow()) WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_obj_update(p_id INT, p_name TEXT, p_descr TEXT, p_userid INT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
  PERFORM chk_user(p_userid);
  UPDATE t_objinst SET c_name = p_name, c_descr = coalesce(p_descr, ''), c_mdfd_by = p_userid, c_mdfd_on = coalesce(p_timestamp, utcnow()) WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_obj_touch(p_id INT, p_userid INT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  UPDATE t_objinst SET c_mdfd_by = p_userid, c_mdfd_on = coalesce(p_timestamp, utcnow()) WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_obj_move(p_id INT, p_folderid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = p_folderid) THEN PERFORM pdtx('PDTX_INS_FOLDR_NEX'); END IF;
  UPDATE t_objinst SET c_folderid = p_folderid WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_obj_getdetail(p_id INT, OUT p_objtypeid INT, OUT p_folderid INT, OUT p_name TEXT, OUT p_descr TEXT, OUT p_crtd_by TEXT, OUT p_crtd_on TIMESTAMP,
  OUT p_mdfd_by TEXT, OUT p_mdfd_on TIMESTAMP, OUT p_lckd_by TEXT, OUT p_lckd_on TIMESTAMP) LANGUAGE sql AS $$
SELECT oi.c_objtypeid, oi.c_folderid, oi.c_name::TEXT, oi.c_descr::TEXT, pname(oi.c_crtd_by), oi.c_crtd_on, pname(oi.c_mdfd_by), oi.c_mdfd_on, pname(lk.c_userid), lk.c_timestamp
FROM t_objinst oi LEFT JOIN t_lock lk ON lk.c_objid = oi.c_id WHERE oi.c_id = p_id $$;
CREATE OR REPLACE FUNCTION objlist(p_ids INT[]) RETURNS SETOF ty_objrec LANGUAGE sql STABLE AS $$
SELECT oi.c_id, oi.c_objtypeid, oi.c_folderid, oi.c_name, oi.c_descr, pname(oi.c_crtd_by), oi.c_crtd_on, pname(oi.c_mdfd_by), oi.c_mdfd_on, pname(lk.c_userid), lk.c_timestamp
FROM t_objinst oi LEFT JOIN t_lock lk ON lk.c_objid = oi.c_id WHERE oi.c_id = ANY (p_ids) ORDER BY oi.c_name, oi.c_id $$;
CREATE OR REPLACE FUNCTION up_spdm_obj_lock(p_id INT, p_userid INT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_lock WHERE c_objid = p_id) THEN PERFORM pdtx('PDTX_INS_OBJLK_AEX'); END IF;
  PERFORM chk_user(p_userid);
  INSERT INTO t_lock (c_objid, c_userid, c_timestamp) VALUES (p_id, p_userid, coalesce(p_timestamp, utcnow()));
END $$;
CREATE OR REPLACE FUNCTION up_spdm_obj_release(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
  DELETE FROM t_lock WHERE c_objid = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_OBJLK_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_obj_get_lock(p_id INT, OUT p_username TEXT, OUT p_timestamp TIMESTAMP) LANGUAGE sql AS $$
SELECT pname(c_userid), c_timestamp FROM t_lock WHERE c_objid = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_obj_getlockedbyuser(p_username TEXT) RETURNS TABLE (r_id INT, r_otid INT, r_otname TEXT, r_otdispname TEXT, r_folderid INT, r_name TEXT, r_descr TEXT,
  r_lckd_by TEXT, r_lckd_on TIMESTAMP) LANGUAGE sql AS $$
SELECT oi.c_id, oi.c_objtypeid, ot.c_name, ot.c_dispname, oi.c_folderid, oi.c_name, oi.c_descr, pi.c_name, lk.c_timestamp
FROM t_lock lk JOIN t_partyinfo pi ON pi.c_id = lk.c_userid JOIN t_objinst oi ON oi.c_id = lk.c_objid JOIN t_objtype ot ON ot.c_id = oi.c_objtypeid
WHERE pi.c_name = p_username ORDER BY oi.c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_object_audit_trail_append(p_id INT, p_content BYTEA) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE l_oid OID;
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
  SELECT c_content INTO l_oid FROM t_trail WHERE c_objid = p_id;
  IF l_oid IS NULL THEN INSERT INTO t_trail (c_objid, c_content) VALUES (p_id, lo_from_bytea(0, coalesce(p_content, '')));
  ELSE PERFORM lo_put(l_oid, octet_length(lo_get(l_oid)), coalesce(p_content, '')); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_obj_getrels(p_id INT, p_reltypeid INT, p_direction TEXT) RETURNS TABLE (r_rtid INT, r_id INT, r_descr TEXT, r_objid INT, r_crtd_by TEXT, r_crtd_on TIMESTAMP,
  r_mdfd_by TEXT, r_mdfd_on TIMESTAMP, r_otid INT, r_name TEXT, r_odescr TEXT, r_folderid INT, r_ocrtd_by TEXT, r_ocrtd_on TIMESTAMP, r_omdfd_by TEXT, r_omdfd_on TIMESTAMP,
  r_lckd_by TEXT, r_lckd_on TIMESTAMP) LANGUAGE sql AS $$
SELECT ri.c_reltypeid, ri.c_id, ri.c_descr, oi.c_id, pname(ri.c_crtd_by), ri.c_crtd_on, pname(ri.c_mdfd_by), ri.c_mdfd_on, oi.c_objtypeid, oi.c_name, oi.c_descr, oi.c_folderid,
  pname(oi.c_crtd_by), oi.c_crtd_on, pname(oi.c_mdfd_by), oi.c_mdfd_on, pname(lk.c_userid), lk.c_timestamp
FROM t_relinst ri JOIN t_objinst oi ON oi.c_id = CASE WHEN isrev(p_direction) THEN ri.c_objfromid ELSE ri.c_objtoid END
LEFT JOIN t_lock lk ON lk.c_objid = oi.c_id
WHERE (CASE WHEN isrev(p_direction) THEN ri.c_objtoid ELSE ri.c_objfromid END) = p_id AND (p_reltypeid IS NULL OR p_reltypeid <= 0 OR ri.c_reltypeid = p_reltypeid)
ORDER BY ri.c_reltypeid, CASE WHEN isrev(p_direction) THEN ri.c_posto ELSE ri.c_posfrom END, ri.c_id $$;
-- folders
CREATE OR REPLACE FUNCTION up_spdm_folder_create(p_name TEXT, p_descr TEXT, p_parentid INT, p_userid INT, p_timestamp TIMESTAMP, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = p_parentid) THEN PERFORM pdtx('PDTX_INS_PRFLD_NEX'); END IF;
  INSERT INTO t_folder (c_parentid, c_name, c_descr, c_pos, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
  VALUES (p_parentid, p_name, coalesce(p_descr, ''), (SELECT count(*) FROM t_folder WHERE c_parentid = p_parentid AND c_id <> c_parentid), p_userid,
    coalesce(p_timestamp, utcnow()), p_userid, coalesce(p_timestamp, utcnow())) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_FOLDR_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_folder WHERE c_id = p_id AND c_parentid = c_id) OR EXISTS (SELECT 1 FROM t_folder WHERE c_parentid = p_id AND c_id <> p_id)
    OR EXISTS (SELECT 1 FROM t_objinst WHERE c_folderid = p_id) THEN PERFORM pdtx('PDTX_INS_FOLDR_RFD'); END IF;
  DELETE FROM t_folder WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_update(p_id INT, p_name TEXT, p_descr TEXT, p_userid INT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  UPDATE t_folder SET c_name = p_name, c_descr = coalesce(p_descr, ''), c_mdfd_by = p_userid, c_mdfd_on = coalesce(p_timestamp, utcnow()) WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_FOLDR_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_touch(p_id INT, p_userid INT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  UPDATE t_folder SET c_mdfd_by = p_userid, c_mdfd_on = coalesce(p_timestamp, utcnow()) WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_FOLDR_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_move(p_id INT, p_newparentid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_FOLDR_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = p_newparentid) THEN PERFORM pdtx('PDTX_INS_PRFLD_NEX'); END IF;
  IF p_newparentid IN (WITH RECURSIVE cte (c_id) AS (SELECT p_id UNION SELECT f.c_id FROM t_folder f JOIN cte ON f.c_parentid = cte.c_id AND f.c_id <> f.c_parentid) SELECT c_id FROM cte)
    THEN PERFORM pdtx('PDTX_INS_FOLDR_RFD'); END IF;
  UPDATE t_folder SET c_parentid = p_newparentid WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_setpos(p_id INT, p_pos INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  UPDATE t_folder SET c_pos = p_pos WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_FOLDR_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_getdetail(p_id INT, OUT p_name TEXT, OUT p_descr TEXT, OUT p_crtd_by TEXT, OUT p_crtd_on TIMESTAMP, OUT p_mdfd_by TEXT, OUT p_mdfd_on TIMESTAMP) LANGUAGE sql AS $$
SELECT c_name::TEXT, c_descr::TEXT, pname(c_crtd_by), c_crtd_on, pname(c_mdfd_by), c_mdfd_on FROM t_folder WHERE c_id = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_get_parent(p_id INT, OUT p_parentid INT, OUT p_parentname TEXT, OUT p_parentdescr TEXT, OUT p_parentcrtd_by TEXT, OUT p_parentcrtd_on TIMESTAMP,
  OUT p_parentmdfd_by TEXT, OUT p_parentmdfd_on TIMESTAMP) LANGUAGE sql AS $$
SELECT p.c_id, p.c_name::TEXT, p.c_descr::TEXT, pname(p.c_crtd_by), p.c_crtd_on, pname(p.c_mdfd_by), p.c_mdfd_on FROM t_folder f JOIN t_folder p ON p.c_id = f.c_parentid
WHERE f.c_id = p_id AND f.c_parentid <> f.c_id $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_get_children(p_id INT) RETURNS TABLE (r_id INT, r_name TEXT, r_descr TEXT, r_crtd_by TEXT, r_crtd_on TIMESTAMP, r_mdfd_by TEXT, r_mdfd_on TIMESTAMP) LANGUAGE sql AS $$
SELECT c_id, c_name, c_descr, pname(c_crtd_by), c_crtd_on, pname(c_mdfd_by), c_mdfd_on FROM t_folder WHERE c_parentid = p_id AND c_id <> p_id ORDER BY c_pos, c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_getobjscount(p_id INT, OUT p_count INT) LANGUAGE sql AS $$ SELECT count(*)::INT FROM t_objinst WHERE c_folderid = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_getobjs(p_id INT, p_max_count INT) RETURNS SETOF ty_objrec LANGUAGE sql AS $$
SELECT * FROM objlist(ARRAY(SELECT c_id FROM t_objinst WHERE c_folderid = p_id)) LIMIT CASE WHEN p_max_count > 0 THEN p_max_count END $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_getobjs_bytype(p_id INT, p_otid INT, p_incl_subtypes BOOLEAN, p_max_count INT) RETURNS SETOF ty_objrec LANGUAGE sql AS $$
SELECT * FROM objlist(ARRAY(SELECT oi.c_id FROM t_objinst oi WHERE oi.c_folderid = p_id AND (oi.c_objtypeid = p_otid OR (p_incl_subtypes AND oi.c_objtypeid IN
  (SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = p_otid))))) LIMIT CASE WHEN p_max_count > 0 THEN p_max_count END $$;
-- aliases and favorites
CREATE OR REPLACE FUNCTION up_spdm_folder_alias_create(p_aliasid TEXT, p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_FOLDR_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_alias_folder WHERE c_aliasid = p_aliasid) THEN PERFORM pdtx('PDTX_INS_ALIAS_AEX'); END IF;
  INSERT INTO t_alias_folder (c_aliasid, c_id) VALUES (p_aliasid, p_id);
END $$;
CREATE OR REPLACE FUNCTION up_spdm_object_alias_create(p_aliasid TEXT, p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_alias_object WHERE c_aliasid = p_aliasid) THEN PERFORM pdtx('PDTX_INS_ALIAS_AEX'); END IF;
  INSERT INTO t_alias_object (c_aliasid, c_id) VALUES (p_aliasid, p_id);
END $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_alias_delete(p_aliasid TEXT) RETURNS VOID LANGUAGE sql AS $$ DELETE FROM t_alias_folder WHERE c_aliasid = p_aliasid $$;
CREATE OR REPLACE FUNCTION up_spdm_object_alias_delete(p_aliasid TEXT) RETURNS VOID LANGUAGE sql AS $$ DELETE FROM t_alias_object WHERE c_aliasid = p_aliasid $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_alias_getlist(p_id INT) RETURNS TABLE (r_alias TEXT) LANGUAGE sql AS $$ SELECT c_aliasid FROM t_alias_folder WHERE c_id = p_id ORDER BY 1 $$;
CREATE OR REPLACE FUNCTION up_spdm_object_alias_getlist(p_id INT) RETURNS TABLE (r_alias TEXT) LANGUAGE sql AS $$ SELECT c_aliasid FROM t_alias_object WHERE c_id = p_id ORDER BY 1 $$;
CREATE OR REPLACE FUNCTION up_spdm_folder_alias_find(p_aliasid TEXT, OUT p_id INT) LANGUAGE sql AS $$ SELECT c_id FROM t_alias_folder WHERE c_aliasid = p_aliasid $$;
CREATE OR REPLACE FUNCTION up_spdm_object_alias_find(p_aliasid TEXT, OUT p_id INT) LANGUAGE sql AS $$ SELECT c_id FROM t_alias_object WHERE c_aliasid = p_aliasid $$;
CREATE OR REPLACE FUNCTION uid(p_username TEXT) RETURNS INT LANGUAGE sql STABLE AS $$ SELECT pi.c_id FROM t_partyinfo pi JOIN t_party py ON py.c_id = pi.c_id WHERE pi.c_name = p_username $$;
CREATE OR REPLACE FUNCTION uidx(p_username TEXT) RETURNS INT LANGUAGE plpgsql AS $$ BEGIN IF uid(p_username) IS NULL THEN PERFORM pdtx('PDTX_ADM_USRID_NEX'); END IF; RETURN uid(p_username); END $$;
CREATE OR REPLACE FUNCTION up_spdm_favorite_add(p_username TEXT, p_objid INT, p_descr TEXT) RETURNS VOID LANGUAGE sql AS $$
INSERT INTO t_favobj (c_userid, c_objid, c_descr) VALUES (uidx(p_username), p_objid, coalesce(p_descr, '')) ON CONFLICT (c_userid, c_objid) DO UPDATE SET c_descr = EXCLUDED.c_descr $$;
CREATE OR REPLACE FUNCTION up_spdm_favorite_set_description(p_username TEXT, p_objid INT, p_descr TEXT) RETURNS VOID LANGUAGE sql AS $$
UPDATE t_favobj SET c_descr = coalesce(p_descr, '') WHERE c_userid = uid(p_username) AND c_objid = p_objid $$;
CREATE OR REPLACE FUNCTION up_spdm_favorite_delete(p_username TEXT, p_objid INT) RETURNS VOID LANGUAGE sql AS $$ DELETE FROM t_favobj WHERE c_userid = uid(p_username) AND c_objid = p_objid $$;
CREATE OR REPLACE FUNCTION up_spdm_favorite_getlist(p_username TEXT, p_objtypeid INT) RETURNS TABLE (r_objid INT, r_name TEXT, r_otid INT, r_otname TEXT, r_otdispname TEXT, r_descr TEXT) LANGUAGE sql AS $$
SELECT oi.c_id, oi.c_name, oi.c_objtypeid, ot.c_name, ot.c_dispname, fv.c_descr FROM t_favobj fv JOIN t_objinst oi ON oi.c_id = fv.c_objid JOIN t_objtype ot ON ot.c_id = oi.c_objtypeid
WHERE fv.c_userid = uid(p_username) AND (p_objtypeid IS NULL OR p_objtypeid <= 0 OR oi.c_objtypeid IN (SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = p_objtypeid)) ORDER BY oi.c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_favorite_folder_add(p_username TEXT, p_folderid INT, p_descr TEXT) RETURNS VOID LANGUAGE sql AS $$
INSERT INTO t_favfolder (c_userid, c_folderid, c_descr) VALUES (uidx(p_username), p_folderid, coalesce(p_descr, '')) ON CONFLICT (c_userid, c_folderid) DO UPDATE SET c_descr = EXCLUDED.c_descr $$;
CREATE OR REPLACE FUNCTION up_spdm_favorite_folder_set_description(p_username TEXT, p_folderid INT, p_descr TEXT) RETURNS VOID LANGUAGE sql AS $$
UPDATE t_favfolder SET c_descr = coalesce(p_descr, '') WHERE c_userid = uid(p_username) AND c_folderid = p_folderid $$;
CREATE OR REPLACE FUNCTION up_spdm_favorite_folder_delete(p_username TEXT, p_folderid INT) RETURNS VOID LANGUAGE sql AS $$
DELETE FROM t_favfolder WHERE c_userid = uid(p_username) AND c_folderid = p_folderid $$;
CREATE OR REPLACE FUNCTION up_spdm_favorite_folder_getlist(p_username TEXT) RETURNS TABLE (r_id INT, r_name TEXT, r_descr TEXT, r_fdescr TEXT) LANGUAGE sql AS $$
SELECT f.c_id, f.c_name, f.c_descr, ff.c_descr FROM t_favfolder ff JOIN t_folder f ON f.c_id = ff.c_folderid WHERE ff.c_userid = uid(p_username) ORDER BY f.c_name $$;
-- relationships
CREATE OR REPLACE FUNCTION up_spdm_rel_create(p_reltypeid INT, p_objfromid INT, p_objtoid INT, p_descr TEXT, p_posfrom INT, p_posto INT, p_userid INT, p_timestamp TIMESTAMP, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = p_reltypeid) THEN PERFORM pdtx('PDTX_SCM_RELTP_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = p_objfromid) THEN PERFORM pdtx('PDTX_INS_OBJFR_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = p_objtoid) THEN PERFORM pdtx('PDTX_INS_OBJTO_NEX'); END IF;
  IF p_posfrom IS NULL OR p_posfrom < 0 THEN SELECT coalesce(max(c_posfrom) + 1, 0) INTO p_posfrom FROM t_relinst WHERE c_objfromid = p_objfromid AND c_reltypeid = p_reltypeid; END IF;
  IF p_posto IS NULL OR p_posto < 0 THEN SELECT coalesce(max(c_posto) + 1, 0) INTO p_posto FROM t_relinst WHERE c_objtoid = p_objtoid AND c_reltypeid = p_reltypeid; END IF;
  INSERT INTO t_relinst (c_reltypeid, c_objfromid, c_objtoid, c_descr, c_posfrom, c_posto, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
  VALUES (p_reltypeid, p_objfromid, p_objtoid, coalesce(p_descr, ''), p_posfrom, p_posto, p_userid, coalesce(p_timestamp, utcnow()), p_userid, coalesce(p_timestamp, utcnow())) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_rel_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  DELETE FROM t_relinst WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_RELTN_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_rel_update(p_id INT, p_descr TEXT, p_userid INT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  UPDATE t_relinst SET c_descr = coalesce(p_descr, ''), c_mdfd_by = p_userid, c_mdfd_on = coalesce(p_timestamp, utcnow()) WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_RELTN_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_rel_touch(p_id INT, p_userid INT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  UPDATE t_relinst SET c_mdfd_by = p_userid, c_mdfd_on = coalesce(p_timestamp, utcnow()) WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_RELTN_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_rel_setpos(p_id INT, p_direction TEXT, p_pos INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  -- The core (051) names the end whose order is kept: TO is the From object's list (c_posfrom), FROM the To object's.
  IF isrev(p_direction) THEN UPDATE t_relinst SET c_posto = p_pos WHERE c_id = p_id; ELSE UPDATE t_relinst SET c_posfrom = p_pos WHERE c_id = p_id; END IF;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_RELTN_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_rel_getdetail(p_id INT, OUT p_reltypeid INT, OUT p_objfromid INT, OUT p_objtoid INT, OUT p_descr TEXT, OUT p_crtd_by TEXT, OUT p_crtd_on TIMESTAMP,
  OUT p_mdfd_by TEXT, OUT p_mdfd_on TIMESTAMP) LANGUAGE sql AS $$
SELECT c_reltypeid, c_objfromid, c_objtoid, c_descr::TEXT, pname(c_crtd_by), c_crtd_on, pname(c_mdfd_by), c_mdfd_on FROM t_relinst WHERE c_id = p_id $$;
-- parties, members, user cache, sessions
CREATE OR REPLACE FUNCTION up_spdm_user_cache_initialize() RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  DELETE FROM t_member_cache;
  INSERT INTO t_member_cache (c_userid, c_partyid)
  WITH RECURSIVE up (c_u, c_p) AS (SELECT c_id, c_id FROM t_party WHERE c_type = 'U' UNION SELECT up.c_u, m.c_roleid FROM up JOIN t_member m ON m.c_memberid = up.c_p)
  SELECT c_u, c_p FROM up UNION SELECT u.c_id, e.c_id FROM t_party u, t_party e JOIN t_partyinfo pi ON pi.c_id = e.c_id WHERE u.c_type = 'U' AND pi.c_name = 'Everyone' AND e.c_type <> 'U';
END $$;
CREATE OR REPLACE FUNCTION up_spdm_party_get_user_cache() RETURNS TABLE (r_userid TEXT, r_partyid TEXT) LANGUAGE sql AS $$
SELECT c_userid::TEXT, c_partyid::TEXT FROM t_member_cache ORDER BY c_userid, c_partyid $$;
CREATE OR REPLACE FUNCTION up_spdm_party_create(p_name TEXT, p_type TEXT, p_descr TEXT, p_externalid TEXT, p_pwdhash TEXT, p_pwdsalt TEXT, p_inactive BOOLEAN, p_lastactive TIMESTAMP,
  p_userid INT, p_timestamp TIMESTAMP, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  IF uid(p_name) IS NOT NULL THEN PERFORM pdtx('PDTX_ADM_PARTY_AEX'); END IF;
  INSERT INTO t_partyinfo (c_name, c_descr) VALUES (p_name, coalesce(p_descr, '')) RETURNING c_id INTO p_id;
  INSERT INTO t_party (c_id, c_type, c_externalid, c_pwdhash, c_pwdsalt, c_inactive, c_lastactive, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
  VALUES (p_id, trim(p_type), coalesce(p_externalid, ''), coalesce(p_pwdhash, ''), coalesce(p_pwdsalt, ''), coalesce(p_inactive, FALSE), coalesce(p_lastactive, utcnow()),
    coalesce(p_userid, p_id), coalesce(p_timestamp, utcnow()), coalesce(p_userid, p_id), coalesce(p_timestamp, utcnow()));
  PERFORM up_spdm_user_cache_initialize();
END $$;
CREATE OR REPLACE FUNCTION up_spdm_party_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  DELETE FROM t_party WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_ADM_PARTY_NEX'); END IF;
  DELETE FROM t_aspsid WHERE c_uid = p_id;
  PERFORM up_spdm_user_cache_initialize();
END $$;
CREATE OR REPLACE FUNCTION up_spdm_party_update(p_id INT, p_name TEXT, p_descr TEXT, p_externalid TEXT, p_inactive BOOLEAN, p_lastactive TIMESTAMP, p_userid INT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_party WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_ADM_PARTY_NEX'); END IF;
  IF uid(p_name) <> p_id THEN PERFORM pdtx('PDTX_ADM_PARTY_AEX'); END IF;
  UPDATE t_partyinfo SET c_name = p_name, c_descr = coalesce(p_descr, '') WHERE c_id = p_id;
  UPDATE t_party SET c_externalid = coalesce(p_externalid, ''), c_inactive = coalesce(p_inactive, FALSE), c_lastactive = coalesce(p_lastactive, c_lastactive),
    c_mdfd_by = coalesce(p_userid, c_mdfd_by), c_mdfd_on = coalesce(p_timestamp, utcnow()) WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_party_change_pwd(p_id INT, p_pwdhash TEXT, p_pwdsalt TEXT, p_userid INT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  UPDATE t_party SET c_pwdhash = coalesce(p_pwdhash, ''), c_pwdsalt = coalesce(p_pwdsalt, ''), c_mdfd_by = coalesce(p_userid, c_mdfd_by), c_mdfd_on = coalesce(p_timestamp, utcnow()) WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_ADM_PARTY_NEX'); END IF;
END $$;
CREATE OR REPLACE VIEW v_party AS SELECT pi.c_id, pi.c_name::TEXT AS c_name, py.c_type::TEXT AS c_type, pi.c_descr::TEXT AS c_descr, py.c_externalid::TEXT AS c_externalid,
  py.c_pwdhash::TEXT AS c_pwdhash, py.c_pwdsalt::TEXT AS c_pwdsalt, py.c_inactive, py.c_lastactive, pname(py.c_crtd_by) AS c_crtd_by, py.c_crtd_on, pname(py.c_mdfd_by) AS c_mdfd_by, py.c_mdfd_on
  FROM t_partyinfo pi JOIN t_party py ON py.c_id = pi.c_id;
CREATE OR REPLACE FUNCTION up_spdm_party_getdetail(p_id INT, OUT p_name TEXT, OUT p_type TEXT, OUT p_descr TEXT, OUT p_externalid TEXT, OUT p_pwdhash TEXT, OUT p_pwdsalt TEXT, OUT p_inactive BOOLEAN,
  OUT p_lastactive TIMESTAMP, OUT p_crtd_by TEXT, OUT p_crtd_on TIMESTAMP, OUT p_mdfd_by TEXT, OUT p_mdfd_on TIMESTAMP) LANGUAGE sql AS $$
SELECT c_name, c_type, c_descr, c_externalid, c_pwdhash, c_pwdsalt, c_inactive, c_lastactive, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on FROM v_party WHERE c_id = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_party_getdetail_byname(p_name TEXT, OUT p_id INT, OUT p_type TEXT, OUT p_descr TEXT, OUT p_externalid TEXT, OUT p_pwdhash TEXT, OUT p_pwdsalt TEXT, OUT p_inactive BOOLEAN,
  OUT p_lastactive TIMESTAMP, OUT p_crtd_by TEXT, OUT p_crtd_on TIMESTAMP, OUT p_mdfd_by TEXT, OUT p_mdfd_on TIMESTAMP) LANGUAGE sql AS $$
SELECT c_id, c_type, c_descr, c_externalid, c_pwdhash, c_pwdsalt, c_inactive, c_lastactive, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on FROM v_party WHERE c_name = p_name $$;
CREATE OR REPLACE FUNCTION up_spdm_party_getlist(p_role TEXT, p_basepartyid INT) RETURNS SETOF v_party LANGUAGE sql AS $$
SELECT * FROM v_party v WHERE CASE upper(trim(p_role))
  WHEN 'USERS' THEN v.c_type = 'U' WHEN 'TEAMS' THEN v.c_type = 'T' WHEN 'GROUPS' THEN v.c_type = 'G' WHEN 'ROLES' THEN v.c_type = 'R'
  WHEN 'SUPER' THEN v.c_id IN (SELECT c_roleid FROM t_member WHERE c_memberid = p_basepartyid)
  WHEN 'SUB' THEN v.c_id IN (SELECT c_memberid FROM t_member WHERE c_roleid = p_basepartyid)
  ELSE TRUE END ORDER BY v.c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_party_include(p_roleid INT, p_memberid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_party WHERE c_id = p_roleid) THEN PERFORM pdtx('PDTX_ADM_PTYSP_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_party WHERE c_id = p_memberid) THEN PERFORM pdtx('PDTX_ADM_PTYSB_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_member WHERE c_roleid = p_roleid AND c_memberid = p_memberid) THEN PERFORM pdtx('PDTX_ADM_PTYRL_AEX'); END IF;
  INSERT INTO t_member (c_roleid, c_memberid) VALUES (p_roleid, p_memberid);
  PERFORM up_spdm_user_cache_initialize();
END $$;
CREATE OR REPLACE FUNCTION up_spdm_party_remove(p_roleid INT, p_memberid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  DELETE FROM t_member WHERE c_roleid = p_roleid AND c_memberid = p_memberid;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_ADM_PTYRL_NEX'); END IF;
  PERFORM up_spdm_user_cache_initialize();
END $$;
CREATE OR REPLACE FUNCTION up_spdm_session_get_sid(p_uid INT, OUT p_sid TEXT, OUT p_timestamp TIMESTAMP) LANGUAGE sql AS $$ SELECT c_sid::TEXT, c_timestamp FROM t_aspsid WHERE c_uid = p_uid $$;
CREATE OR REPLACE FUNCTION up_spdm_session_set_sid(p_uid INT, p_sid TEXT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE sql AS $$
INSERT INTO t_aspsid (c_uid, c_sid, c_timestamp) VALUES (p_uid, p_sid, coalesce(p_timestamp, utcnow())) ON CONFLICT (c_uid) DO UPDATE SET c_sid = EXCLUDED.c_sid, c_timestamp = EXCLUDED.c_timestamp $$;
CREATE OR REPLACE FUNCTION up_spdm_session_del_sid(p_uid INT) RETURNS VOID LANGUAGE sql AS $$ DELETE FROM t_aspsid WHERE c_uid = p_uid $$;
-- profiles (system authorization items) and authorizations
CREATE OR REPLACE FUNCTION up_spdm_sys_auth_create(p_name TEXT, p_descr TEXT, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM t_sys_auth WHERE c_name = p_name) THEN PERFORM pdtx('PDTX_ADM_FNCTN_AEX'); END IF;
  INSERT INTO t_sys_auth (c_name, c_descr) VALUES (p_name, coalesce(p_descr, '')) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_sys_auth_update(p_id INT, p_name TEXT, p_descr TEXT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_sys_auth WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_ADM_FNCTN_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_sys_auth WHERE c_name = p_name AND c_id <> p_id) THEN PERFORM pdtx('PDTX_ADM_FNCTN_AEX'); END IF;
  UPDATE t_sys_auth SET c_name = p_name, c_descr = coalesce(p_descr, '') WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_sys_auth_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  DELETE FROM t_sys_auth WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_ADM_FNCTN_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_sys_auth_getlist() RETURNS TABLE (r_id INT, r_name TEXT, r_descr TEXT) LANGUAGE sql AS $$ SELECT c_id, c_name, c_descr FROM t_sys_auth ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_sys_auth_getdetail(p_id INT, OUT p_name TEXT, OUT p_descr TEXT) LANGUAGE sql AS $$ SELECT c_name::TEXT, c_descr::TEXT FROM t_sys_auth WHERE c_id = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_sys_auth_getdetail_byname(p_name TEXT, OUT p_id INT, OUT p_descr TEXT) LANGUAGE sql AS $$ SELECT c_id, c_descr::TEXT FROM t_sys_auth WHERE c_name = p_name $$;
CREATE OR REPLACE FUNCTION itm(p TEXT, OUT acl TEXT, OUT col TEXT, OUT itab TEXT, OUT nex TEXT, OUT qtab TEXT) LANGUAGE sql IMMUTABLE AS $$
SELECT a[1], a[2], a[3], a[4], a[5] FROM (SELECT CASE itype(p) WHEN 'OBJECT' THEN ARRAY['t_obj_acl', 'c_objid', 't_objinst', 'PDTX_INS_OBJCT_NEX', 't_obj_qlass'] WHEN 'FOLDER' THEN ARRAY['t_fol_acl', 'c_folderid', 't_folder', 'PDTX_INS_FOLDR_NEX', 't_fol_qlass']
  WHEN 'PACKAGE' THEN ARRAY['t_pck_acl', 'c_packid', 't_package', 'PDTX_SCM_PACKG_NEX', NULL] WHEN 'PARTY' THEN ARRAY['t_pty_acl', 'c_authptyid', 't_party', 'PDTX_ADM_PARTY_NEX', NULL]
  WHEN 'POLICY' THEN ARRAY['t_pol_acl', 'c_policyid', 't_policy', 'PDTX_ADM_POLCY_NEX', 't_pol_qlass'] ELSE ARRAY['t_sys_acl', 'c_authid', 't_sys_auth', 'PDTX_ADM_FNCTN_NEX', NULL] END
  AS a) x $$;
CREATE OR REPLACE FUNCTION chk_item(p_itemtype TEXT, p_itemid INT) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE i RECORD; b BOOLEAN;
BEGIN
  SELECT * INTO i FROM itm(p_itemtype);
  EXECUTE format('SELECT EXISTS (SELECT 1 FROM %I WHERE c_id = $1)', i.itab) INTO b USING p_itemid;
  IF NOT b THEN PERFORM pdtx(i.nex); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_auth_add(p_partyid INT, p_itemtype TEXT, p_itemid2 INT, p_auth INT) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE i RECORD;
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_party WHERE c_id = p_partyid) THEN PERFORM pdtx('PDTX_ADM_PARTY_NEX'); END IF;
  PERFORM chk_item(p_itemtype, p_itemid2);
  SELECT * INTO i FROM itm(p_itemtype);
  EXECUTE format('INSERT INTO %I (%I, c_partyid, c_auth) VALUES ($1, $2, $3) ON CONFLICT (%I, c_partyid) DO UPDATE SET c_auth = greatest(%I.c_auth, EXCLUDED.c_auth)', i.acl, i.col, i.col, i.acl) USING p_itemid2, p_partyid, p_auth;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_auth_remove(p_partyid INT, p_itemtype TEXT, p_itemid2 INT) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE i RECORD; n INT;
BEGIN
  PERFORM chk_item(p_itemtype, p_itemid2);
  SELECT * INTO i FROM itm(p_itemtype);
  EXECUTE format('DELETE FROM %I WHERE %I = $1 AND c_partyid = $2', i.acl, i.col) USING p_itemid2, p_partyid;
  GET DIAGNOSTICS n = ROW_COUNT;
  IF n = 0 THEN PERFORM pdtx('PDTX_ADM_PTYAU_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_auth_get(p_username TEXT, p_itemtype TEXT, p_itemid2 INT, OUT p_auth INT) LANGUAGE plpgsql AS $$
DECLARE i RECORD;
BEGIN
  SELECT * INTO i FROM itm(p_itemtype);
  EXECUTE format('SELECT coalesce(max(a.c_auth), 0) FROM %I a JOIN t_member_cache mc ON mc.c_partyid = a.c_partyid WHERE a.%I = $1 AND mc.c_userid = uid($2)', i.acl, i.col)
    INTO p_auth USING p_itemid2, p_username;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_auth_get_byname(p_username TEXT, p_itemtype TEXT, p_itemname TEXT, OUT p_auth INT) LANGUAGE plpgsql AS $$
DECLARE i RECORD; l_id INT;
BEGIN
  SELECT * INTO i FROM itm(p_itemtype);
  IF i.itab = 't_party' THEN l_id := uid(p_itemname);
  ELSE EXECUTE format('SELECT min(c_id) FROM %I WHERE c_name = $1', i.itab) INTO l_id USING p_itemname; END IF;
  p_auth := up_spdm_auth_get(p_username, p_itemtype, l_id);
END $$;
CREATE OR REPLACE FUNCTION up_spdm_auth_getlist(p_itemtype TEXT, p_itemid2 INT) RETURNS TABLE (r_partyid INT, r_name TEXT, r_type TEXT, r_auth INT) LANGUAGE plpgsql AS $$
DECLARE i RECORD;
BEGIN
  SELECT * INTO i FROM itm(p_itemtype);
  RETURN QUERY EXECUTE format('SELECT v.c_id, v.c_name, v.c_type, a.c_auth FROM %I a JOIN v_party v ON v.c_id = a.c_partyid WHERE a.%I = $1 ORDER BY v.c_name', i.acl, i.col) USING p_itemid2;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_party_get_auths(p_partyid INT, p_itemtype TEXT) RETURNS TABLE (r_partyid INT, r_name TEXT, r_type TEXT, r_itemid INT, r_auth INT) LANGUAGE plpgsql AS $$
DECLARE i RECORD;
BEGIN
  SELECT * INTO i FROM itm(p_itemtype);
  RETURN QUERY EXECUTE format('SELECT v.c_id, v.c_name, v.c_type, a.%I, a.c_auth FROM %I a JOIN v_party v ON v.c_id = a.c_partyid WHERE a.c_partyid = $1 ORDER BY 4', i.col, i.acl) USING p_partyid;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_policyauth_get(p_username TEXT, p_itemtype TEXT, p_itemid2 INT, OUT p_auth INT) LANGUAGE sql AS $$
SELECT coalesce(max(a.c_auth), 0)::INT FROM t_pol_acl a JOIN t_member_cache mc ON mc.c_partyid = a.c_partyid
WHERE mc.c_userid = uid(p_username) AND a.c_policyid IN (SELECT c_policyid FROM t_policy_obj_ass WHERE itype(p_itemtype) = 'OBJECT' AND c_objid = p_itemid2
  UNION SELECT c_policyid FROM t_policy_fol_ass WHERE itype(p_itemtype) = 'FOLDER' AND c_folderid = p_itemid2 UNION SELECT p_itemid2 WHERE itype(p_itemtype) = 'POLICY') $$;
-- policy classes, policies, qualifications
CREATE OR REPLACE FUNCTION up_spdm_policy_class_create(p_name TEXT, p_dispname TEXT, p_descr TEXT, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM t_policy_class WHERE c_name = p_name) THEN PERFORM pdtx('PDTX_ADM_PLCLS_AEX'); END IF;
  INSERT INTO t_policy_class (c_name, c_dispname, c_descr) VALUES (p_name, coalesce(p_dispname, ''), coalesce(p_descr, '')) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_class_update(p_id INT, p_name TEXT, p_dispname TEXT, p_descr TEXT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_policy_class WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_ADM_PLCLS_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_policy_class WHERE c_name = p_name AND c_id <> p_id) THEN PERFORM pdtx('PDTX_ADM_PLCLS_AEX'); END IF;
  UPDATE t_policy_class SET c_name = p_name, c_dispname = coalesce(p_dispname, ''), c_descr = coalesce(p_descr, '') WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_class_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_policy_class WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_ADM_PLCLS_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_policy WHERE c_classid = p_id) THEN PERFORM pdtx('PDTX_ADM_PLCLS_RFD'); END IF;
  DELETE FROM t_policy_class WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_class_getlist() RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT) LANGUAGE sql AS $$
SELECT c_id, c_name, c_dispname, c_descr FROM t_policy_class ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_class_getdetail(p_id INT, OUT p_name TEXT, OUT p_dispname TEXT, OUT p_descr TEXT) LANGUAGE sql AS $$
SELECT c_name::TEXT, c_dispname::TEXT, c_descr::TEXT FROM t_policy_class WHERE c_id = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_class_getdetail_byname(p_name TEXT, OUT p_id INT, OUT p_dispname TEXT, OUT p_descr TEXT) LANGUAGE sql AS $$
SELECT c_id, c_dispname::TEXT, c_descr::TEXT FROM t_policy_class WHERE c_name = p_name $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_class_getpolicies(p_id INT) RETURNS TABLE (r_id INT, r_name TEXT, r_descr TEXT, r_classid INT) LANGUAGE sql AS $$
SELECT c_id, c_name, c_descr, c_classid FROM t_policy WHERE c_classid = p_id ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_create(p_name TEXT, p_descr TEXT, p_classid INT, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM t_policy WHERE c_name = p_name) THEN PERFORM pdtx('PDTX_ADM_POLCY_AEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_policy_class WHERE c_id = p_classid) THEN PERFORM pdtx('PDTX_ADM_PLCLS_NEX'); END IF;
  INSERT INTO t_policy (c_name, c_descr, c_classid) VALUES (p_name, coalesce(p_descr, ''), p_classid) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_update(p_id INT, p_name TEXT, p_descr TEXT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_policy WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_ADM_POLCY_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_policy WHERE c_name = p_name AND c_id <> p_id) THEN PERFORM pdtx('PDTX_ADM_POLCY_AEX'); END IF;
  UPDATE t_policy SET c_name = p_name, c_descr = coalesce(p_descr, '') WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  DELETE FROM t_policy WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_ADM_POLCY_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_getlist() RETURNS TABLE (r_id INT, r_name TEXT, r_descr TEXT, r_classid INT) LANGUAGE sql AS $$
SELECT c_id, c_name, c_descr, c_classid FROM t_policy ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_getlist_byitem(p_itemid2 INT, p_itemtype TEXT) RETURNS TABLE (r_id INT, r_name TEXT, r_descr TEXT, r_classid INT) LANGUAGE sql AS $$
SELECT c_id, c_name, c_descr, c_classid FROM t_policy WHERE c_id IN (SELECT c_policyid FROM t_policy_obj_ass WHERE itype(p_itemtype) = 'OBJECT' AND c_objid = p_itemid2
  UNION SELECT c_policyid FROM t_policy_fol_ass WHERE itype(p_itemtype) = 'FOLDER' AND c_folderid = p_itemid2) ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_getdetail(p_id INT, OUT p_name TEXT, OUT p_descr TEXT, OUT p_classid INT) LANGUAGE sql AS $$
SELECT c_name::TEXT, c_descr::TEXT, c_classid FROM t_policy WHERE c_id = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_getdetail_byname(p_name TEXT, OUT p_id INT, OUT p_descr TEXT, OUT p_classid INT) LANGUAGE sql AS $$
SELECT c_id, c_descr::TEXT, c_classid FROM t_policy WHERE c_name = p_name $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_getassignment(p_policyid INT, p_itemtype TEXT, p_itemid2 INT, OUT p_assigned BOOLEAN) LANGUAGE sql AS $$
SELECT EXISTS (SELECT 1 FROM t_policy_obj_ass WHERE itype(p_itemtype) = 'OBJECT' AND c_policyid = p_policyid AND c_objid = p_itemid2)
  OR EXISTS (SELECT 1 FROM t_policy_fol_ass WHERE itype(p_itemtype) = 'FOLDER' AND c_policyid = p_policyid AND c_folderid = p_itemid2) $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_additem(p_policyid INT, p_itemtype TEXT, p_itemid2 INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_policy WHERE c_id = p_policyid) THEN PERFORM pdtx('PDTX_ADM_POLCY_NEX'); END IF;
  PERFORM chk_item(p_itemtype, p_itemid2);
  IF up_spdm_policy_getassignment(p_policyid, p_itemtype, p_itemid2) THEN PERFORM pdtx('PDTX_ADM_PLASS_AEX'); END IF;
  IF itype(p_itemtype) = 'FOLDER' THEN INSERT INTO t_policy_fol_ass (c_policyid, c_folderid) VALUES (p_policyid, p_itemid2);
  ELSE INSERT INTO t_policy_obj_ass (c_policyid, c_objid) VALUES (p_policyid, p_itemid2); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_removeitem(p_policyid INT, p_itemtype TEXT, p_itemid2 INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_policy WHERE c_id = p_policyid) THEN PERFORM pdtx('PDTX_ADM_POLCY_NEX'); END IF;
  PERFORM chk_item(p_itemtype, p_itemid2);
  IF itype(p_itemtype) = 'FOLDER' THEN DELETE FROM t_policy_fol_ass WHERE c_policyid = p_policyid AND c_folderid = p_itemid2;
  ELSE DELETE FROM t_policy_obj_ass WHERE c_policyid = p_policyid AND c_objid = p_itemid2; END IF;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_ADM_PLASS_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_getobjs(p_id INT, p_max_count INT) RETURNS SETOF ty_objrec LANGUAGE sql AS $$
SELECT * FROM objlist(ARRAY(SELECT c_objid FROM t_policy_obj_ass WHERE c_policyid = p_id)) LIMIT CASE WHEN p_max_count > 0 THEN p_max_count END $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_getobjs_bytype(p_policyid INT, p_otid INT, p_incl_subtypes BOOLEAN, p_max_count INT) RETURNS SETOF ty_objrec LANGUAGE sql AS $$
SELECT * FROM objlist(ARRAY(SELECT oi.c_id FROM t_policy_obj_ass pa JOIN t_objinst oi ON oi.c_id = pa.c_objid WHERE pa.c_policyid = p_policyid AND (oi.c_objtypeid = p_otid
  OR (p_incl_subtypes AND oi.c_objtypeid IN (SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = p_otid))))) LIMIT CASE WHEN p_max_count > 0 THEN p_max_count END $$;
CREATE OR REPLACE FUNCTION up_spdm_policy_getobjscount(p_policyid INT, OUT p_count INT) LANGUAGE sql AS $$ SELECT count(*)::INT FROM t_policy_obj_ass WHERE c_policyid = p_policyid $$;
CREATE OR REPLACE FUNCTION up_spdm_quali_create(p_name TEXT, p_dispname TEXT, p_descr TEXT, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM t_quali WHERE c_name = p_name) THEN PERFORM pdtx('PDTX_ADM_QUALI_AEX'); END IF;
  INSERT INTO t_quali (c_name, c_dispname, c_descr) VALUES (p_name, coalesce(p_dispname, ''), coalesce(p_descr, '')) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_quali_update(p_id INT, p_name TEXT, p_dispname TEXT, p_descr TEXT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_quali WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_ADM_QUALI_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_quali WHERE c_name = p_name AND c_id <> p_id) THEN PERFORM pdtx('PDTX_ADM_QUALI_AEX'); END IF;
  UPDATE t_quali SET c_name = p_name, c_dispname = coalesce(p_dispname, ''), c_descr = coalesce(p_descr, '') WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_quali_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  DELETE FROM t_quali WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_ADM_QUALI_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_quali_getlist() RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT) LANGUAGE sql AS $$ SELECT c_id, c_name, c_dispname, c_descr FROM t_quali ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_quali_getdetail(p_id INT, OUT p_name TEXT, OUT p_dispname TEXT, OUT p_descr TEXT) LANGUAGE sql AS $$ SELECT c_name::TEXT, c_dispname::TEXT, c_descr::TEXT FROM t_quali WHERE c_id = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_quali_getdetail_byname(p_name TEXT, OUT p_id INT, OUT p_dispname TEXT, OUT p_descr TEXT) LANGUAGE sql AS $$ SELECT c_id, c_dispname::TEXT, c_descr::TEXT FROM t_quali WHERE c_name = p_name $$;
CREATE OR REPLACE FUNCTION qlass_exists(p_partyid INT, p_itemtype TEXT, p_itemid2 INT, p_qualiid INT) RETURNS BOOLEAN LANGUAGE plpgsql AS $$
DECLARE i RECORD; b BOOLEAN;
BEGIN
  SELECT * INTO i FROM itm(p_itemtype);
  EXECUTE format('SELECT EXISTS (SELECT 1 FROM %I WHERE %I = $1 AND c_partyid = $2 AND c_qualiid = $3)', i.qtab, i.col) INTO b USING p_itemid2, p_partyid, p_qualiid;
  RETURN b;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_qlass_set(p_partyid INT, p_itemtype TEXT, p_itemid2 INT, p_qualiid INT) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE i RECORD;
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_party WHERE c_id = p_partyid) THEN PERFORM pdtx('PDTX_ADM_PARTY_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_quali WHERE c_id = p_qualiid) THEN PERFORM pdtx('PDTX_ADM_QUALI_NEX'); END IF;
  PERFORM chk_item(p_itemtype, p_itemid2);
  IF qlass_exists(p_partyid, p_itemtype, p_itemid2, p_qualiid) THEN PERFORM pdtx('PDTX_ADM_QLASS_AEX'); END IF;
  SELECT * INTO i FROM itm(p_itemtype);
  EXECUTE format('INSERT INTO %I (%I, c_partyid, c_qualiid) VALUES ($1, $2, $3)', i.qtab, i.col) USING p_itemid2, p_partyid, p_qualiid;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_qlass_remove(p_partyid INT, p_itemtype TEXT, p_itemid2 INT, p_qualiid INT) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE i RECORD;
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_party WHERE c_id = p_partyid) THEN PERFORM pdtx('PDTX_ADM_PARTY_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_quali WHERE c_id = p_qualiid) THEN PERFORM pdtx('PDTX_ADM_QUALI_NEX'); END IF;
  PERFORM chk_item(p_itemtype, p_itemid2);
  IF NOT qlass_exists(p_partyid, p_itemtype, p_itemid2, p_qualiid) THEN PERFORM pdtx('PDTX_ADM_QLASS_NEX'); END IF;
  SELECT * INTO i FROM itm(p_itemtype);
  EXECUTE format('DELETE FROM %I WHERE %I = $1 AND c_partyid = $2 AND c_qualiid = $3', i.qtab, i.col) USING p_itemid2, p_partyid, p_qualiid;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_qlass_get(p_username TEXT, p_itemtype TEXT, p_itemid2 INT, p_qualiid INT, OUT p_qualified BOOLEAN) LANGUAGE plpgsql AS $$
DECLARE i RECORD;
BEGIN
  SELECT * INTO i FROM itm(p_itemtype);
  EXECUTE format('SELECT EXISTS (SELECT 1 FROM %I q JOIN t_member_cache mc ON mc.c_partyid = q.c_partyid WHERE q.%I = $1 AND q.c_qualiid = $2 AND mc.c_userid = uid($3))', i.qtab, i.col)
    INTO p_qualified USING p_itemid2, p_qualiid, p_username;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_qlass_getlist(p_itemtype TEXT, p_itemid2 INT) RETURNS TABLE (r_partyid INT, r_name TEXT, r_type TEXT, r_qualiid INT, r_qname TEXT, r_qdispname TEXT) LANGUAGE plpgsql AS $$
DECLARE i RECORD;
BEGIN
  SELECT * INTO i FROM itm(p_itemtype);
  RETURN QUERY EXECUTE format('SELECT v.c_id, v.c_name, v.c_type, qu.c_id, qu.c_name::TEXT, qu.c_dispname::TEXT FROM %I q JOIN v_party v ON v.c_id = q.c_partyid
    JOIN t_quali qu ON qu.c_id = q.c_qualiid WHERE q.%I = $1 ORDER BY v.c_name, qu.c_name', i.qtab, i.col) USING p_itemid2;
END $$;
-- vaults, file contents, files
CREATE OR REPLACE FUNCTION up_spdm_vault_create(p_name TEXT, p_dispname TEXT, p_descr TEXT, p_vaulttype INT, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM t_vault WHERE c_name = p_name) THEN PERFORM pdtx('PDTX_INS_VAULT_AEX'); END IF;
  INSERT INTO t_vault (c_name, c_dispname, c_descr, c_vaulttype) VALUES (p_name, coalesce(p_dispname, ''), coalesce(p_descr, ''), p_vaulttype) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_vault_update(p_id INT, p_name TEXT, p_dispname TEXT, p_descr TEXT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_vault WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_VAULT_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_vault WHERE c_name = p_name AND c_id <> p_id) THEN PERFORM pdtx('PDTX_INS_VAULT_AEX'); END IF;
  UPDATE t_vault SET c_name = p_name, c_dispname = coalesce(p_dispname, ''), c_descr = coalesce(p_descr, '') WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_vault_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_vault WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_VAULT_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_filecontent WHERE c_vaultid = p_id) THEN PERFORM pdtx('PDTX_INS_VAULT_RFD'); END IF;
  DELETE FROM t_vault WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_vault_getlist() RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_type INT) LANGUAGE sql AS $$
SELECT c_id, c_name, c_dispname, c_descr, c_vaulttype FROM t_vault ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_vault_getdetail(p_id INT, OUT p_name TEXT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_vaulttype INT) LANGUAGE sql AS $$
SELECT c_name::TEXT, c_dispname::TEXT, c_descr::TEXT, c_vaulttype FROM t_vault WHERE c_id = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_vault_getdetail_byname(p_name TEXT, OUT p_id INT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_vaulttype INT) LANGUAGE sql AS $$
SELECT c_id, c_dispname::TEXT, c_descr::TEXT, c_vaulttype FROM t_vault WHERE c_name = p_name $$;
CREATE OR REPLACE FUNCTION up_spdm_vault_setparam(p_id INT, p_paramname TEXT, p_paramvalue TEXT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_vault WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_VAULT_NEX'); END IF;
  INSERT INTO t_vaultparam (c_vaultid, c_name, c_value) VALUES (p_id, p_paramname, coalesce(p_paramvalue, '')) ON CONFLICT (c_vaultid, c_name) DO UPDATE SET c_value = EXCLUDED.c_value;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_vault_removeparam(p_id INT, p_paramname TEXT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_vault WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_VAULT_NEX'); END IF;
  DELETE FROM t_vaultparam WHERE c_vaultid = p_id AND c_name = p_paramname;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_vault_getparams(p_id INT) RETURNS TABLE (r_name TEXT, r_value TEXT) LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_vault WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_VAULT_NEX'); END IF;
  RETURN QUERY SELECT c_name::TEXT, c_value::TEXT FROM t_vaultparam WHERE c_vaultid = p_id ORDER BY c_name;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_filecontent_create(p_vaultid INT, p_uuid TEXT, p_size BIGINT, p_hash TEXT, p_cryptokey TEXT, p_userid INT, p_timestamp TIMESTAMP, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  IF NOT EXISTS (SELECT 1 FROM t_vault WHERE c_id = p_vaultid) THEN PERFORM pdtx('PDTX_INS_VAULT_NEX'); END IF;
  INSERT INTO t_filecontent (c_vaultid, c_uuid, c_size, c_hash, c_cryptokey, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
  VALUES (p_vaultid, p_uuid, coalesce(p_size, 0), coalesce(p_hash, ''), coalesce(p_cryptokey, ''), p_userid, coalesce(p_timestamp, utcnow()), p_userid, coalesce(p_timestamp, utcnow())) RETURNING c_id INTO p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_filecontent_update(p_id INT, p_size BIGINT, p_hash TEXT, p_cryptokey TEXT, p_userid INT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  UPDATE t_filecontent SET c_size = coalesce(p_size, 0), c_hash = coalesce(p_hash, ''), c_cryptokey = coalesce(p_cryptokey, ''), c_mdfd_by = p_userid, c_mdfd_on = coalesce(p_timestamp, utcnow()) WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_FLCNT_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_filecontent_touch(p_id INT, p_userid INT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  UPDATE t_filecontent SET c_mdfd_by = p_userid, c_mdfd_on = coalesce(p_timestamp, utcnow()) WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_FLCNT_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_filecontent_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_filecontent WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_FLCNT_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_file WHERE c_contentid = p_id) THEN PERFORM pdtx('PDTX_INS_FLCNT_RFD'); END IF;
  DELETE FROM t_dbfcontent WHERE c_contentid = p_id;
  DELETE FROM t_filecontent WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_filecontent_getversions(p_id INT) RETURNS TABLE (r_objid INT, r_version BIGINT, r_descr TEXT, r_vaultid INT, r_vname TEXT, r_vdispname TEXT, r_vtype INT, r_uuid TEXT,
  r_size BIGINT, r_hash TEXT, r_filename TEXT, r_crtd_by TEXT, r_crtd_on TIMESTAMP, r_mdfd_by TEXT, r_mdfd_on TIMESTAMP) LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_filecontent WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_FLCNT_NEX'); END IF;
  RETURN QUERY SELECT f.c_objid, f.c_version, f.c_descr::TEXT, v.c_id, v.c_name::TEXT, v.c_dispname::TEXT, v.c_vaulttype, fc.c_uuid::TEXT, fc.c_size, fc.c_hash::TEXT, f.c_filename::TEXT,
    pname(f.c_crtd_by), f.c_crtd_on, pname(f.c_mdfd_by), f.c_mdfd_on
  FROM t_file f JOIN t_filecontent fc ON fc.c_id = f.c_contentid JOIN t_vault v ON v.c_id = fc.c_vaultid WHERE fc.c_id = p_id ORDER BY f.c_objid, f.c_version;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_filecontent_getdetail_byuuid(p_uuid TEXT, OUT p_id INT, OUT p_vaultid INT, OUT p_vaultname TEXT, OUT p_vaultdispname TEXT, OUT p_vaulttype INT, OUT p_size BIGINT,
  OUT p_hash TEXT, OUT p_cryptokey TEXT, OUT p_crtd_by TEXT, OUT p_crtd_on TIMESTAMP, OUT p_mdfd_by TEXT, OUT p_mdfd_on TIMESTAMP) LANGUAGE sql AS $$
SELECT fc.c_id, v.c_id, v.c_name::TEXT, v.c_dispname::TEXT, v.c_vaulttype, fc.c_size, fc.c_hash::TEXT, fc.c_cryptokey::TEXT, pname(fc.c_crtd_by), fc.c_crtd_on, pname(fc.c_mdfd_by), fc.c_mdfd_on
FROM t_filecontent fc JOIN t_vault v ON v.c_id = fc.c_vaultid WHERE fc.c_uuid = p_uuid $$;
CREATE OR REPLACE FUNCTION up_spdm_filecontent_getsize(p_id INT) RETURNS BIGINT LANGUAGE sql AS $$
SELECT octet_length(lo_get(c_content))::BIGINT FROM t_dbfcontent WHERE c_contentid = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_filecontent_set_tracked_path(p_uuid TEXT, p_vaultname TEXT, p_path TEXT) RETURNS VOID LANGUAGE sql AS $$
INSERT INTO t_fctrack (c_uuid, c_vaultname, c_path) VALUES (p_uuid, p_vaultname, p_path) ON CONFLICT (c_uuid) DO UPDATE SET c_vaultname = EXCLUDED.c_vaultname, c_path = EXCLUDED.c_path $$;
CREATE OR REPLACE FUNCTION up_spdm_filecontent_prepare_content(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_filecontent WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_FLCNT_NEX'); END IF;
  DELETE FROM t_dbfcontent WHERE c_contentid = p_id;
  INSERT INTO t_dbfcontent (c_contentid, c_content) VALUES (p_id, lo_from_bytea(0, ''::BYTEA));
END $$;
CREATE OR REPLACE FUNCTION up_spdm_filecontent_append_content(p_id INT, p_content BYTEA) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE l_oid OID;
BEGIN
  SELECT c_content INTO l_oid FROM t_dbfcontent WHERE c_contentid = p_id;
  IF l_oid IS NULL THEN PERFORM up_spdm_filecontent_prepare_content(p_id); SELECT c_content INTO l_oid FROM t_dbfcontent WHERE c_contentid = p_id; END IF;
  PERFORM lo_put(l_oid, octet_length(lo_get(l_oid)), coalesce(p_content, ''::BYTEA));
END $$;
CREATE OR REPLACE FUNCTION up_spdm_file_create(p_objid INT, p_descr TEXT, p_contentid INT, p_filename TEXT, p_userid INT, p_timestamp TIMESTAMP, OUT p_version BIGINT) LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = p_objid) THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_filecontent WHERE c_id = p_contentid) THEN PERFORM pdtx('PDTX_INS_FLCNT_NEX'); END IF;
  SELECT coalesce(max(c_version), -1) + 1 INTO p_version FROM t_file WHERE c_objid = p_objid;
  INSERT INTO t_file (c_objid, c_version, c_descr, c_contentid, c_filename, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
  VALUES (p_objid, p_version, coalesce(p_descr, ''), p_contentid, coalesce(p_filename, ''), p_userid, coalesce(p_timestamp, utcnow()), p_userid, coalesce(p_timestamp, utcnow()));
END $$;
CREATE OR REPLACE FUNCTION up_spdm_file_update(p_objid INT, p_version BIGINT, p_userid INT, p_timestamp TIMESTAMP, p_descr TEXT, p_contentid INT, p_filename TEXT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  IF NOT EXISTS (SELECT 1 FROM t_filecontent WHERE c_id = p_contentid) THEN PERFORM pdtx('PDTX_INS_FLCNT_NEX'); END IF;
  UPDATE t_file SET c_descr = coalesce(p_descr, ''), c_contentid = p_contentid, c_filename = coalesce(p_filename, ''), c_mdfd_by = p_userid, c_mdfd_on = coalesce(p_timestamp, utcnow())
  WHERE c_objid = p_objid AND c_version = p_version;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_file_touch(p_objid INT, p_version BIGINT, p_userid INT, p_timestamp TIMESTAMP) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  PERFORM chk_user(p_userid);
  UPDATE t_file SET c_mdfd_by = p_userid, c_mdfd_on = coalesce(p_timestamp, utcnow()) WHERE c_objid = p_objid AND c_version = p_version;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_OBJCT_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_file_delete(p_objid INT) RETURNS VOID LANGUAGE sql AS $$ DELETE FROM t_file WHERE c_objid = p_objid $$;
CREATE OR REPLACE FUNCTION up_spdm_file_getversions(p_objid INT) RETURNS TABLE (r_version BIGINT, r_descr TEXT, r_vaultid INT, r_vname TEXT, r_vdispname TEXT, r_vtype INT, r_contentid INT, r_uuid TEXT,
  r_filename TEXT, r_size BIGINT, r_hash TEXT, r_crtd_by TEXT, r_crtd_on TIMESTAMP, r_mdfd_by TEXT, r_mdfd_on TIMESTAMP) LANGUAGE sql AS $$
SELECT f.c_version, f.c_descr, v.c_id, v.c_name, v.c_dispname, v.c_vaulttype, fc.c_id, fc.c_uuid, f.c_filename, fc.c_size, fc.c_hash, pname(f.c_crtd_by), f.c_crtd_on, pname(f.c_mdfd_by), f.c_mdfd_on
FROM t_file f JOIN t_filecontent fc ON fc.c_id = f.c_contentid JOIN t_vault v ON v.c_id = fc.c_vaultid WHERE f.c_objid = p_objid ORDER BY f.c_version $$;
CREATE OR REPLACE FUNCTION up_spdm_file_getversion(p_objid INT, p_version BIGINT, OUT p_is_version BIGINT, OUT p_descr TEXT, OUT p_vaultid INT, OUT p_vaultname TEXT, OUT p_vaultdispname TEXT,
  OUT p_vaulttype INT, OUT p_contentid INT, OUT p_fileuuid TEXT, OUT p_filename TEXT, OUT p_size BIGINT, OUT p_hash TEXT, OUT p_crtd_by TEXT, OUT p_crtd_on TIMESTAMP,
  OUT p_mdfd_by TEXT, OUT p_mdfd_on TIMESTAMP) LANGUAGE sql AS $$
SELECT * FROM up_spdm_file_getversions(p_objid) WHERE r_version = CASE WHEN p_version >= 0 THEN p_version ELSE (SELECT max(c_version) FROM t_file WHERE c_objid = p_objid) END $$;
-- number ranges, common cache
CREATE OR REPLACE FUNCTION up_spdm_numberrange_create(p_name TEXT, p_dispname TEXT, p_descr TEXT, p_minval BIGINT, p_maxval BIGINT, OUT p_id INT) LANGUAGE plpgsql AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM t_numberrange WHERE c_name = p_name) THEN PERFORM pdtx('PDTX_INS_NMBRG_AEX'); END IF;
  INSERT INTO t_numberrange (c_name, c_dispname, c_descr, c_minval, c_maxval) VALUES (p_name, coalesce(p_dispname, ''), coalesce(p_descr, ''), p_minval, p_maxval) RETURNING c_id INTO p_id;
  INSERT INTO t_numberrange_ctr (c_id, c_nextval) VALUES (p_id, p_minval);
END $$;
CREATE OR REPLACE FUNCTION up_spdm_numberrange_update(p_id INT, p_name TEXT, p_dispname TEXT, p_descr TEXT, p_minval BIGINT, p_maxval BIGINT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_numberrange WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_INS_NMBRG_NEX'); END IF;
  IF EXISTS (SELECT 1 FROM t_numberrange WHERE c_name = p_name AND c_id <> p_id) THEN PERFORM pdtx('PDTX_INS_NMBRG_AEX'); END IF;
  UPDATE t_numberrange SET c_name = p_name, c_dispname = coalesce(p_dispname, ''), c_descr = coalesce(p_descr, ''), c_minval = p_minval, c_maxval = p_maxval WHERE c_id = p_id;
  UPDATE t_numberrange_ctr SET c_nextval = greatest(c_nextval, p_minval) WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_numberrange_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  DELETE FROM t_numberrange WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_NMBRG_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_numberrange_reset(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  UPDATE t_numberrange_ctr c SET c_nextval = n.c_minval FROM t_numberrange n WHERE n.c_id = c.c_id AND c.c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_INS_NMBRG_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_numberrange_getlist() RETURNS TABLE (r_id INT, r_name TEXT, r_dispname TEXT, r_descr TEXT, r_minval BIGINT, r_maxval BIGINT) LANGUAGE sql AS $$
SELECT c_id, c_name, c_dispname, c_descr, c_minval, c_maxval FROM t_numberrange ORDER BY c_name $$;
CREATE OR REPLACE FUNCTION up_spdm_numberrange_getdetail(p_id INT, OUT p_name TEXT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_minval BIGINT, OUT p_maxval BIGINT) LANGUAGE sql AS $$
SELECT c_name::TEXT, c_dispname::TEXT, c_descr::TEXT, c_minval, c_maxval FROM t_numberrange WHERE c_id = p_id $$;
CREATE OR REPLACE FUNCTION up_spdm_numberrange_getdetail_byname(p_name TEXT, OUT p_id INT, OUT p_dispname TEXT, OUT p_descr TEXT, OUT p_minval BIGINT, OUT p_maxval BIGINT) LANGUAGE sql AS $$
SELECT c_id, c_dispname::TEXT, c_descr::TEXT, c_minval, c_maxval FROM t_numberrange WHERE c_name = p_name $$;
CREATE OR REPLACE FUNCTION up_spdm_numberrange_get_next_value(p_id INT, p_blocksize INT) RETURNS TABLE (p_nextval BIGINT) LANGUAGE sql AS $$
UPDATE t_numberrange_ctr SET c_nextval = c_nextval + greatest(coalesce(p_blocksize, 1), 1) WHERE c_id = p_id RETURNING c_nextval - greatest(coalesce(p_blocksize, 1), 1) $$;
CREATE OR REPLACE FUNCTION up_spdm_common_cache_data_set(p_key TEXT, p_expiration TIMESTAMP, p_data BYTEA) RETURNS VOID LANGUAGE sql AS $$
INSERT INTO t_common_cache (c_key, c_expiration, c_data) VALUES (p_key, p_expiration, p_data) ON CONFLICT (c_key) DO UPDATE SET c_expiration = EXCLUDED.c_expiration, c_data = EXCLUDED.c_data $$;
CREATE OR REPLACE FUNCTION up_spdm_common_cache_data_get(p_key TEXT, OUT p_expiration TIMESTAMP, OUT p_data BYTEA) LANGUAGE sql AS $$ SELECT c_expiration, c_data FROM t_common_cache WHERE c_key = p_key $$;
CREATE OR REPLACE FUNCTION up_spdm_common_cache_data_delete(p_key TEXT) RETURNS VOID LANGUAGE sql AS $$ DELETE FROM t_common_cache WHERE c_key = p_key $$;
CREATE OR REPLACE FUNCTION up_spdm_common_cache_data_clean(p_expiration TIMESTAMP) RETURNS VOID LANGUAGE sql AS $$ DELETE FROM t_common_cache WHERE c_expiration < p_expiration $$;
-- annotations
CREATE OR REPLACE FUNCTION up_spdm_ann_obj_create(p_objtypeid INT, p_packid INT, p_targettype TEXT, p_targetid INT, p_name TEXT, p_descr TEXT, OUT p_id INT) LANGUAGE plpgsql AS $$
DECLARE t TEXT[]; b BOOLEAN;
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = p_objtypeid) THEN PERFORM pdtx('PDTX_SCM_OBJTP_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = p_packid) THEN PERFORM pdtx('PDTX_SCM_PACKG_NEX'); END IF;
  t := CASE upper(trim(p_targettype)) WHEN 'PACKAGE' THEN ARRAY['t_package', 'package', 'c_packid'] WHEN 'ATTRTYPE' THEN ARRAY['t_attrtype', 'attrtype', 'c_attrtypeid']
    WHEN 'OBJTYPE' THEN ARRAY['t_objtype', 'objtype', 'c_objtypeid'] WHEN 'RELTYPE' THEN ARRAY['t_reltype', 'reltype', 'c_reltypeid']
    WHEN 'ATTRDEF' THEN ARRAY['t_attrdef', 'attrdef', 'c_attrdefid'] WHEN 'ATTRDEF_R' THEN ARRAY['t_attrdef_r', 'attrdef_r', 'c_attrdefid'] END;
  IF t IS NULL THEN PERFORM pdtx('PDTX_SCM_ANTGT_NEX'); END IF;
  EXECUTE format('SELECT EXISTS (SELECT 1 FROM %I WHERE c_id = $1)', t[1]) INTO b USING p_targetid;
  IF NOT b THEN PERFORM pdtx('PDTX_SCM_ANTGT_NEX'); END IF;
  INSERT INTO t_ann_objinst (c_objtypeid, c_packid, c_name, c_descr) VALUES (p_objtypeid, p_packid, p_name, coalesce(p_descr, '')) RETURNING c_id INTO p_id;
  EXECUTE format('INSERT INTO t_ann_%s_ass (c_objid, %I) VALUES ($1, $2)', t[2], t[3]) USING p_id, p_targetid;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_ann_obj_delete(p_id INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  DELETE FROM t_ann_objinst WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_SCM_ANOBJ_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_ann_obj_change_type(p_id INT, p_otid INT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM t_ann_objinst WHERE c_id = p_id) THEN PERFORM pdtx('PDTX_SCM_ANOBJ_NEX'); END IF;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = p_otid) THEN PERFORM pdtx('PDTX_SCM_OBJTP_NEX'); END IF;
  UPDATE t_ann_objinst SET c_objtypeid = p_otid WHERE c_id = p_id;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_ann_obj_update(p_id INT, p_name TEXT, p_descr TEXT) RETURNS VOID LANGUAGE plpgsql AS $$
BEGIN
  UPDATE t_ann_objinst SET c_name = p_name, c_descr = coalesce(p_descr, '') WHERE c_id = p_id;
  IF NOT FOUND THEN PERFORM pdtx('PDTX_SCM_ANOBJ_NEX'); END IF;
END $$;
CREATE OR REPLACE FUNCTION up_spdm_ann_obj_getdetail(p_id INT, OUT p_objtypeid INT, OUT p_packid INT, OUT p_name TEXT, OUT p_descr TEXT, OUT p_asspackid INT, OUT p_assattrtypeid INT,
  OUT p_assobjtypeid INT, OUT p_assreltypeid INT, OUT p_assattrdefid INT, OUT p_assrelattrdefid INT) LANGUAGE sql AS $$
SELECT oi.c_objtypeid, oi.c_packid, oi.c_name::TEXT, oi.c_descr::TEXT, pck.c_packid, atp.c_attrtypeid, otp.c_objtypeid, rtp.c_reltypeid, oad.c_attrdefid, rad.c_attrdefid
FROM t_ann_objinst oi LEFT JOIN t_ann_package_ass pck ON oi.c_id = pck.c_objid LEFT JOIN t_ann_attrtype_ass atp ON oi.c_id = atp.c_objid
LEFT JOIN t_ann_objtype_ass otp ON oi.c_id = otp.c_objid LEFT JOIN t_ann_reltype_ass rtp ON oi.c_id = rtp.c_objid
LEFT JOIN t_ann_attrdef_ass oad ON oi.c_id = oad.c_objid LEFT JOIN t_ann_attrdef_r_ass rad ON oi.c_id = rad.c_objid WHERE oi.c_id = p_id $$;
