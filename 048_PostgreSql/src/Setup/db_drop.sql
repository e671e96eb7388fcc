-- ICE-Net repository: drop all tables, functions and types
DO $$
DECLARE s TEXT;
BEGIN
  SELECT string_agg(p.oid::regprocedure::TEXT, ', ') INTO s FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace WHERE n.nspname = current_schema()
    AND (p.proname LIKE 'up\_spdm\_%' OR p.proname IN ('pdtx', 'utcnow', 'pname', 'chk_user', 'itype', 'isrev', 'vtab', 'objlist', 'uid', 'uidx', 'itm', 'chk_item', 'qlass_exists', 'bool_eq_int', 'bool_ne_int'));
  IF s IS NOT NULL THEN EXECUTE 'DROP FUNCTION IF EXISTS ' || s || ' CASCADE'; END IF;
END $$;
DROP VIEW IF EXISTS v_party CASCADE;
DO $$ BEGIN IF to_regclass('t_trail') IS NOT NULL THEN DELETE FROM t_dbfcontent; DELETE FROM t_trail; END IF; END $$;
DROP TABLE IF EXISTS t_version, t_scmts, t_common_cache, t_member_cache, t_aspsid, t_member, t_sys_acl, t_obj_acl, t_fol_acl, t_pck_acl, t_pty_acl, t_pol_acl,
  t_obj_qlass, t_fol_qlass, t_pol_qlass, t_quali, t_policy_obj_ass, t_policy_fol_ass, t_policy, t_policy_class, t_sys_auth,
  t_ann_package_ass, t_ann_attrtype_ass, t_ann_objtype_ass, t_ann_reltype_ass, t_ann_attrdef_ass, t_ann_attrdef_r_ass, t_ann_attrinst, t_ann_attrinst_int, t_ann_attrinst_real,
  t_ann_attrinst_date, t_ann_attrinst_bulk, t_ann_attrinst_table, t_ann_objinst, t_attrinst_r, t_attrinst_r_int, t_attrinst_r_real, t_attrinst_r_date, t_attrinst_r_bulk, t_relinst,
  t_attrinst, t_attrinst_int, t_attrinst_real, t_attrinst_date, t_attrinst_bulk, t_attrinst_table, t_lock, t_trail, t_alias_object, t_alias_folder, t_favobj, t_favfolder, t_project,
  t_ptl_portlet, t_ptl_page, t_ptl_pagecontent, t_ptl_portletdata,
  t_file, t_fctrack, t_dbfcontent, t_filecontent, t_vaultparam, t_vault, t_numberrange_ctr, t_numberrange, t_objinst, t_folder, t_attrdef_r, t_roletype, t_reltype, t_attrdef,
  t_objtype_cache, t_inherit, t_objtype, t_attrtype_enum, t_attrtype, t_packdepend, t_package, t_party, t_partyinfo CASCADE;
-- the favourites' table names of the earlier scripts
DROP TABLE IF EXISTS t_favorite, t_favorite_folder CASCADE;
DROP SEQUENCE IF EXISTS s_attrdef;
DROP TYPE IF EXISTS ty_objrec CASCADE;
DROP FUNCTION IF EXISTS tf_lo_unlink(), tf_model_ts() CASCADE;
