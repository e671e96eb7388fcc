-- ICE-Net repository procedures for Oracle: the package specification (the functions of the PostgreSQL driver's db_procs.sql,
-- with the procedure names, parameters and cursors the Oracle driver binds). The setup sends this file as one statement.
CREATE OR REPLACE PACKAGE spdm_procs AS
  PROCEDURE up_spdm_ann_obj_change_type (p_id IN NUMBER, p_otid IN NUMBER);
  PROCEDURE up_spdm_ann_obj_create (p_objtypeid IN NUMBER, p_packid IN NUMBER, p_targettype IN VARCHAR2, p_targetid IN NUMBER, p_name IN NVARCHAR2, p_descr IN NVARCHAR2,
      p_id OUT NUMBER);
  PROCEDURE up_spdm_ann_obj_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_ann_obj_getattrval (p_id IN NUMBER, p_attrdefid IN NUMBER, p_valuetype IN VARCHAR2, p_value_string OUT NVARCHAR2, p_value_integer OUT NUMBER,
      p_value_real OUT BINARY_DOUBLE, p_value_date OUT DATE);
  PROCEDURE up_spdm_ann_obj_getattrvals (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR, io_cursor_int OUT SYS_REFCURSOR, io_cursor_real OUT SYS_REFCURSOR,
      io_cursor_date OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_ann_obj_getdetail (p_id IN NUMBER, p_objtypeid OUT NUMBER, p_packid OUT NUMBER, p_name OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_asspackid OUT NUMBER,
      p_assattrtypeid OUT NUMBER, p_assobjtypeid OUT NUMBER, p_assreltypeid OUT NUMBER, p_assattrdefid OUT NUMBER, p_assrelattrdefid OUT NUMBER);
  PROCEDURE up_spdm_ann_obj_removeattrval (p_id IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_ann_obj_removeattrval_date (p_id IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_ann_obj_removeattrval_int (p_id IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_ann_obj_removeattrval_real (p_id IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_ann_obj_setattrval (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN NVARCHAR2);
  PROCEDURE up_spdm_ann_obj_setattrval_date (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN DATE);
  PROCEDURE up_spdm_ann_obj_setattrval_int (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN NUMBER);
  PROCEDURE up_spdm_ann_obj_setattrval_real (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN BINARY_DOUBLE);
  PROCEDURE up_spdm_ann_obj_update (p_id IN NUMBER, p_name IN NVARCHAR2, p_descr IN NVARCHAR2);
  PROCEDURE up_spdm_attrtype_add_enum (p_atid IN NUMBER, p_value IN NVARCHAR2, p_pos IN NUMBER);
  PROCEDURE up_spdm_attrtype_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_valtype IN VARCHAR2, p_uom IN VARCHAR2, p_rangespec IN NVARCHAR2,
      p_packid IN NUMBER, p_id OUT NUMBER);
  PROCEDURE up_spdm_attrtype_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_attrtype_enum_setpos (p_atid IN NUMBER, p_value IN NVARCHAR2, p_pos IN NUMBER);
  PROCEDURE up_spdm_attrtype_get_enums (p_atid IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_attrtype_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_valtype OUT VARCHAR2, p_uom OUT VARCHAR2,
      p_rangespec OUT NVARCHAR2, p_packid OUT NUMBER);
  PROCEDURE up_spdm_attrtype_getdetail_bn (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_valtype OUT VARCHAR2,
      p_uom OUT VARCHAR2, p_rangespec OUT NVARCHAR2, p_packid OUT NUMBER);
  PROCEDURE up_spdm_attrtype_getlist (io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_attrtype_movetopack (p_id IN NUMBER, p_packid IN NUMBER);
  PROCEDURE up_spdm_attrtype_remove_enum (p_atid IN NUMBER, p_value IN NVARCHAR2);
  PROCEDURE up_spdm_attrtype_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_uom IN VARCHAR2, p_rangespec IN NVARCHAR2);
  PROCEDURE up_spdm_attrtype_wul (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_attrtype_wul_r (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_auth_add (p_partyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_auth IN NUMBER);
  PROCEDURE up_spdm_auth_get (p_username IN VARCHAR2, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_auth OUT NUMBER);
  PROCEDURE up_spdm_auth_get_byname (p_username IN VARCHAR2, p_itemtype IN VARCHAR2, p_itemname IN VARCHAR2, p_auth OUT NUMBER);
  PROCEDURE up_spdm_auth_getlist (p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_auth_remove (p_partyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER);
  PROCEDURE up_spdm_file_create (p_objid IN NUMBER, p_descr IN NVARCHAR2, p_contentid IN NUMBER, p_filename IN NVARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE,
      p_version OUT NUMBER);
  PROCEDURE up_spdm_file_delete (p_objid IN NUMBER);
  PROCEDURE up_spdm_file_getversion (p_objid IN NUMBER, p_version IN NUMBER, p_is_version OUT NUMBER, p_descr OUT NVARCHAR2, p_vaultid OUT NUMBER,
      p_vaultname OUT VARCHAR2, p_vaultdispname OUT NVARCHAR2, p_vaulttype OUT NUMBER, p_contentid OUT NUMBER, p_fileuuid OUT VARCHAR2, p_filename OUT NVARCHAR2,
      p_size OUT NUMBER, p_hash OUT VARCHAR2, p_crtd_by OUT VARCHAR2, p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2, p_mdfd_on OUT DATE);
  PROCEDURE up_spdm_file_getversions (p_objid IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_file_touch (p_objid IN NUMBER, p_version IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE);
  PROCEDURE up_spdm_file_update (p_objid IN NUMBER, p_version IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE, p_descr IN NVARCHAR2, p_contentid IN NUMBER,
      p_filename IN NVARCHAR2);
  PROCEDURE up_spdm_filecontent_create (p_vaultid IN NUMBER, p_uuid IN VARCHAR2, p_size IN NUMBER, p_hash IN VARCHAR2, p_cryptokey IN VARCHAR2, p_userid IN NUMBER,
      p_timestamp IN DATE, p_id OUT NUMBER);
  PROCEDURE up_spdm_filecontent_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_filecontent_getdtl_bui (p_uuid IN VARCHAR2, p_id OUT NUMBER, p_vaultid OUT NUMBER, p_vaultname OUT VARCHAR2, p_vaultdispname OUT NVARCHAR2,
      p_vaulttype OUT NUMBER, p_size OUT NUMBER, p_hash OUT VARCHAR2, p_cryptokey OUT VARCHAR2, p_crtd_by OUT VARCHAR2, p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2,
      p_mdfd_on OUT DATE);
  PROCEDURE up_spdm_filecontent_getversns (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_filecontent_touch (p_id IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE);
  PROCEDURE up_spdm_filecontent_update (p_id IN NUMBER, p_size IN NUMBER, p_hash IN VARCHAR2, p_cryptokey IN VARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE);
  PROCEDURE up_spdm_folder_alias_create (p_aliasid IN NVARCHAR2, p_id IN NUMBER);
  PROCEDURE up_spdm_folder_alias_delete (p_aliasid IN NVARCHAR2);
  PROCEDURE up_spdm_folder_alias_find (p_aliasid IN NVARCHAR2, p_id OUT NUMBER);
  PROCEDURE up_spdm_folder_alias_getlist (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_folder_create (p_name IN NVARCHAR2, p_descr IN NVARCHAR2, p_parentid IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE, p_id OUT NUMBER);
  PROCEDURE up_spdm_folder_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_folder_get_children (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_folder_get_parent (p_id IN NUMBER, p_parentid OUT NUMBER, p_parentname OUT NVARCHAR2, p_parentdescr OUT NVARCHAR2, p_parentcrtd_by OUT VARCHAR2,
      p_parentcrtd_on OUT DATE, p_parentmdfd_by OUT VARCHAR2, p_parentmdfd_on OUT DATE);
  PROCEDURE up_spdm_folder_getdetail (p_id IN NUMBER, p_name OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_crtd_by OUT VARCHAR2, p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2,
      p_mdfd_on OUT DATE);
  PROCEDURE up_spdm_folder_getobjs (p_id IN NUMBER, p_max_count IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_folder_getobjs_bytype (p_id IN NUMBER, p_otid IN NUMBER, p_incl_subtypes IN NUMBER, p_max_count IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_folder_getobjscount (p_id IN NUMBER, p_count OUT NUMBER);
  PROCEDURE up_spdm_folder_move (p_id IN NUMBER, p_newparentid IN NUMBER);
  PROCEDURE up_spdm_folder_setpos (p_id IN NUMBER, p_pos IN NUMBER);
  PROCEDURE up_spdm_folder_touch (p_id IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE);
  PROCEDURE up_spdm_folder_update (p_id IN NUMBER, p_name IN NVARCHAR2, p_descr IN NVARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE);
  PROCEDURE up_spdm_get_db_stats (p_folder_count OUT NUMBER, p_object_count OUT NUMBER, p_rel_count OUT NUMBER, p_attrvalue_count OUT NUMBER);
  PROCEDURE up_spdm_inherit_create (p_super IN NUMBER, p_sub IN NUMBER);
  PROCEDURE up_spdm_inherit_delete (p_super IN NUMBER, p_sub IN NUMBER);
  PROCEDURE up_spdm_inherit_delete_prattr (p_objtypeid IN NUMBER, p_delobjtypeid IN NUMBER);
  PROCEDURE up_spdm_inherit_delete_prrels (p_objtypeid IN NUMBER, p_reltypeid IN NUMBER, p_direction IN VARCHAR2);
  PROCEDURE up_spdm_numberrange_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_minval IN NUMBER, p_maxval IN NUMBER, p_id OUT NUMBER);
  PROCEDURE up_spdm_numberrange_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_numberrange_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_minval OUT NUMBER, p_maxval OUT NUMBER);
  PROCEDURE up_spdm_numberrange_getdtl_bn (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_minval OUT NUMBER, p_maxval OUT NUMBER);
  PROCEDURE up_spdm_numberrange_getlist (io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_numberrange_reset (p_id IN NUMBER);
  PROCEDURE up_spdm_numberrange_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_minval IN NUMBER, p_maxval IN NUMBER);
  PROCEDURE up_spdm_obj_change_type (p_id IN NUMBER, p_otid IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE);
  PROCEDURE up_spdm_obj_create (p_objtypeid IN NUMBER, p_folderid IN NUMBER, p_name IN NVARCHAR2, p_descr IN NVARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE,
      p_id OUT NUMBER);
  PROCEDURE up_spdm_obj_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_obj_get_lock (p_id IN NUMBER, p_username OUT VARCHAR2, p_timestamp OUT DATE);
  PROCEDURE up_spdm_obj_getattrval (p_id IN NUMBER, p_attrdefid IN NUMBER, p_valuetype IN VARCHAR2, p_value_string OUT NVARCHAR2, p_value_integer OUT NUMBER,
      p_value_real OUT BINARY_DOUBLE, p_value_date OUT DATE);
  PROCEDURE up_spdm_obj_getattrvals (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR, io_cursor_int OUT SYS_REFCURSOR, io_cursor_real OUT SYS_REFCURSOR,
      io_cursor_date OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_obj_getdetail (p_id IN NUMBER, p_objtypeid OUT NUMBER, p_folderid OUT NUMBER, p_name OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_crtd_by OUT VARCHAR2,
      p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2, p_mdfd_on OUT DATE, p_lckd_by OUT VARCHAR2, p_lckd_on OUT DATE);
  PROCEDURE up_spdm_obj_getlockedbyuser (p_username IN VARCHAR2, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_obj_getrels (p_id IN NUMBER, p_reltypeid IN NUMBER, p_direction IN VARCHAR2, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_obj_lock (p_id IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE);
  PROCEDURE up_spdm_obj_move (p_id IN NUMBER, p_folderid IN NUMBER);
  PROCEDURE up_spdm_obj_release (p_id IN NUMBER);
  PROCEDURE up_spdm_obj_removeattrval (p_id IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_obj_removeattrval_date (p_id IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_obj_removeattrval_int (p_id IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_obj_removeattrval_real (p_id IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_obj_setattrval (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN NVARCHAR2);
  PROCEDURE up_spdm_obj_setattrval_date (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN DATE);
  PROCEDURE up_spdm_obj_setattrval_int (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN NUMBER);
  PROCEDURE up_spdm_obj_setattrval_real (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN BINARY_DOUBLE);
  PROCEDURE up_spdm_obj_touch (p_id IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE);
  PROCEDURE up_spdm_obj_update (p_id IN NUMBER, p_name IN NVARCHAR2, p_descr IN NVARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE);
  PROCEDURE up_spdm_object_alias_create (p_aliasid IN NVARCHAR2, p_id IN NUMBER);
  PROCEDURE up_spdm_object_alias_delete (p_aliasid IN NVARCHAR2);
  PROCEDURE up_spdm_object_alias_find (p_aliasid IN NVARCHAR2, p_id OUT NUMBER);
  PROCEDURE up_spdm_object_alias_getlist (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_objtype_atrdf_getdt (p_adid IN NUMBER, p_objtypeid OUT NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2,
      p_storagetype OUT VARCHAR2, p_is_indexed OUT NUMBER, p_pos OUT NUMBER, p_at_id OUT NUMBER, p_at_name OUT VARCHAR2, p_at_dispname OUT NVARCHAR2,
      p_at_descr OUT NVARCHAR2, p_at_valtype OUT VARCHAR2, p_at_uom OUT VARCHAR2, p_at_rangespec OUT NVARCHAR2, p_at_packid OUT NUMBER);
  PROCEDURE up_spdm_objtype_atrdf_getlist (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_objtype_attrdef_chatp (p_attrdefid IN NUMBER, p_attrtypeid IN NUMBER);
  PROCEDURE up_spdm_objtype_attrdef_create (p_objtypeid IN NUMBER, p_attrtypeid IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2,
      p_storagetype IN VARCHAR2, p_is_indexed IN NUMBER, p_pos IN NUMBER, p_id OUT NUMBER);
  PROCEDURE up_spdm_objtype_attrdef_delete (p_objtypeid IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_objtype_attrdef_move (p_attrdefid IN NUMBER, p_objtypeid IN NUMBER, p_pos IN NUMBER);
  PROCEDURE up_spdm_objtype_attrdef_setpos (p_attrdefid IN NUMBER, p_pos IN NUMBER);
  PROCEDURE up_spdm_objtype_attrdef_update (p_attrdefid IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_storagetype IN VARCHAR2,
      p_is_indexed IN NUMBER);
  PROCEDURE up_spdm_objtype_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_is_abstract IN NUMBER, p_is_bulk IN NUMBER, p_packid IN NUMBER,
      p_is_extended IN NUMBER, p_id OUT NUMBER);
  PROCEDURE up_spdm_objtype_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_objtype_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_is_abstract OUT NUMBER,
      p_is_bulk OUT NUMBER, p_packid OUT NUMBER, p_is_extended OUT NUMBER);
  PROCEDURE up_spdm_objtype_getdetail_bn (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_is_abstract OUT NUMBER,
      p_is_bulk OUT NUMBER, p_packid OUT NUMBER, p_is_extended OUT NUMBER);
  PROCEDURE up_spdm_objtype_getlist (p_role IN VARCHAR2, p_basetypeid IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_objtype_movetopack (p_id IN NUMBER, p_packid IN NUMBER);
  PROCEDURE up_spdm_objtype_roles_getlist (p_id IN NUMBER, p_direction IN VARCHAR2, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_objtype_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_is_abstract IN NUMBER, p_is_bulk IN NUMBER,
      p_is_extended IN NUMBER);
  PROCEDURE up_spdm_objtypecache_generate;
  PROCEDURE up_spdm_package_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_version IN VARCHAR2, p_id OUT NUMBER);
  PROCEDURE up_spdm_package_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_package_dpcy_add (p_id IN NUMBER, p_tgtid IN NUMBER);
  PROCEDURE up_spdm_package_dpcy_getlist (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_package_dpcy_remove (p_id IN NUMBER, p_tgtid IN NUMBER);
  PROCEDURE up_spdm_package_getattrtypes (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_package_getdependent (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_package_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_version OUT VARCHAR2);
  PROCEDURE up_spdm_package_getdetail_bn (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_version OUT VARCHAR2);
  PROCEDURE up_spdm_package_getlist (io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_package_getobjtypes (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_package_getreltypes (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_package_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_version IN VARCHAR2);
  PROCEDURE up_spdm_party_change_pwd (p_id IN NUMBER, p_pwdhash IN VARCHAR2, p_pwdsalt IN VARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE);
  PROCEDURE up_spdm_party_create (p_name IN VARCHAR2, p_pty_type IN VARCHAR2, p_descr IN NVARCHAR2, p_externalid IN NVARCHAR2, p_pwdhash IN VARCHAR2,
      p_pwdsalt IN VARCHAR2, p_is_inactive IN NUMBER, p_lastactive IN DATE, p_userid IN NUMBER, p_timestamp IN DATE, p_id OUT NUMBER);
  PROCEDURE up_spdm_party_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_party_get_auths (p_partyid IN NUMBER, p_itemtype IN VARCHAR2, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_party_get_user_cache (io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_party_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_pty_type OUT VARCHAR2, p_descr OUT NVARCHAR2, p_externalid OUT NVARCHAR2,
      p_pwdhash OUT VARCHAR2, p_pwdsalt OUT VARCHAR2, p_is_inactive OUT NUMBER, p_lastactive OUT DATE, p_crtd_by OUT VARCHAR2, p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2,
      p_mdfd_on OUT DATE);
  PROCEDURE up_spdm_party_getdetail_byname (p_id OUT NUMBER, p_name IN VARCHAR2, p_pty_type OUT VARCHAR2, p_descr OUT NVARCHAR2, p_externalid OUT NVARCHAR2,
      p_pwdhash OUT VARCHAR2, p_pwdsalt OUT VARCHAR2, p_is_inactive OUT NUMBER, p_lastactive OUT DATE, p_crtd_by OUT VARCHAR2, p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2,
      p_mdfd_on OUT DATE);
  PROCEDURE up_spdm_party_getlist (p_role IN VARCHAR2, p_basepartyid IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_party_include (p_roleid IN NUMBER, p_memberid IN NUMBER);
  PROCEDURE up_spdm_party_remove (p_roleid IN NUMBER, p_memberid IN NUMBER);
  PROCEDURE up_spdm_party_update (p_id IN NUMBER, p_name IN VARCHAR2, p_descr IN NVARCHAR2, p_externalid IN NVARCHAR2, p_is_inactive IN NUMBER, p_lastactive IN DATE,
      p_userid IN NUMBER, p_timestamp IN DATE);
  PROCEDURE up_spdm_polcls_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_id OUT NUMBER);
  PROCEDURE up_spdm_polcls_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_polcls_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2);
  PROCEDURE up_spdm_polcls_getdetail_byname (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2);
  PROCEDURE up_spdm_polcls_getlist (io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_polcls_getpolicies (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_polcls_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2);
  PROCEDURE up_spdm_policy_additem (p_policyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER);
  PROCEDURE up_spdm_policy_create (p_name IN VARCHAR2, p_descr IN NVARCHAR2, p_classid IN NUMBER, p_id OUT NUMBER);
  PROCEDURE up_spdm_policy_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_policy_getassignment (p_policyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_assigned OUT NUMBER);
  PROCEDURE up_spdm_policy_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_descr OUT NVARCHAR2, p_classid OUT NUMBER);
  PROCEDURE up_spdm_policy_getdetail_byname (p_id OUT NUMBER, p_name IN VARCHAR2, p_descr OUT NVARCHAR2, p_classid OUT NUMBER);
  PROCEDURE up_spdm_policy_getlist (io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_policy_getlist_byitem (p_itemid2 IN NUMBER, p_itemtype IN VARCHAR2, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_policy_getobjs (p_id IN NUMBER, p_max_count IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_policy_getobjs_bytype (p_policyid IN NUMBER, p_otid IN NUMBER, p_incl_subtypes IN NUMBER, p_max_count IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_policy_getobjscount (p_policyid IN NUMBER, p_count OUT NUMBER);
  PROCEDURE up_spdm_policy_removeitem (p_policyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER);
  PROCEDURE up_spdm_policy_update (p_id IN NUMBER, p_name IN VARCHAR2, p_descr IN NVARCHAR2);
  PROCEDURE up_spdm_policyauth_get (p_username IN VARCHAR2, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_auth OUT NUMBER);
  PROCEDURE up_spdm_qlass_get (p_username IN VARCHAR2, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_qualiid IN NUMBER, p_qualified OUT NUMBER);
  PROCEDURE up_spdm_qlass_getlist (p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_qlass_remove (p_partyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_qualiid IN NUMBER);
  PROCEDURE up_spdm_qlass_set (p_partyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_qualiid IN NUMBER);
  PROCEDURE up_spdm_quali_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_id OUT NUMBER);
  PROCEDURE up_spdm_quali_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_quali_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2);
  PROCEDURE up_spdm_quali_getdetail_bnm (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2);
  PROCEDURE up_spdm_quali_getlist (io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_quali_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2);
  PROCEDURE up_spdm_rel_create (p_reltypeid IN NUMBER, p_objfromid IN NUMBER, p_objtoid IN NUMBER, p_descr IN NVARCHAR2, p_posfrom IN NUMBER, p_posto IN NUMBER,
      p_userid IN NUMBER, p_timestamp IN DATE, p_id OUT NUMBER);
  PROCEDURE up_spdm_rel_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_rel_getattrval (p_id IN NUMBER, p_attrdefid IN NUMBER, p_valuetype IN VARCHAR2, p_value_string OUT NVARCHAR2, p_value_integer OUT NUMBER,
      p_value_real OUT BINARY_DOUBLE, p_value_date OUT DATE);
  PROCEDURE up_spdm_rel_getattrvals (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR, io_cursor_int OUT SYS_REFCURSOR, io_cursor_real OUT SYS_REFCURSOR,
      io_cursor_date OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_rel_getdetail (p_id IN NUMBER, p_reltypeid OUT NUMBER, p_objfromid OUT NUMBER, p_objtoid OUT NUMBER, p_descr OUT NVARCHAR2, p_crtd_by OUT VARCHAR2,
      p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2, p_mdfd_on OUT DATE);
  PROCEDURE up_spdm_rel_removeattrval (p_id IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_rel_removeattrval_date (p_id IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_rel_removeattrval_int (p_id IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_rel_removeattrval_real (p_id IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_rel_setattrval (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN NVARCHAR2);
  PROCEDURE up_spdm_rel_setattrval_date (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN DATE);
  PROCEDURE up_spdm_rel_setattrval_int (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN NUMBER);
  PROCEDURE up_spdm_rel_setattrval_real (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN BINARY_DOUBLE);
  PROCEDURE up_spdm_rel_setpos (p_id IN NUMBER, p_direction IN VARCHAR2, p_pos IN NUMBER);
  PROCEDURE up_spdm_rel_touch (p_id IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE);
  PROCEDURE up_spdm_rel_update (p_id IN NUMBER, p_descr IN NVARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE);
  PROCEDURE up_spdm_reltype_atrdf_getdt (p_adid IN NUMBER, p_reltypeid OUT NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2,
      p_storagetype OUT VARCHAR2, p_is_indexed OUT NUMBER, p_pos OUT NUMBER, p_at_id OUT NUMBER, p_at_name OUT VARCHAR2, p_at_dispname OUT NVARCHAR2,
      p_at_descr OUT NVARCHAR2, p_at_valtype OUT VARCHAR2, p_at_uom OUT VARCHAR2, p_at_rangespec OUT NVARCHAR2, p_at_packid OUT NUMBER);
  PROCEDURE up_spdm_reltype_atrdf_getlist (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_reltype_attrdef_chatp (p_attrdefid IN NUMBER, p_attrtypeid IN NUMBER);
  PROCEDURE up_spdm_reltype_attrdef_create (p_reltypeid IN NUMBER, p_attrtypeid IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2,
      p_storagetype IN VARCHAR2, p_is_indexed IN NUMBER, p_pos IN NUMBER, p_id OUT NUMBER);
  PROCEDURE up_spdm_reltype_attrdef_delete (p_reltypeid IN NUMBER, p_attrdefid IN NUMBER);
  PROCEDURE up_spdm_reltype_attrdef_setpos (p_attrdefid IN NUMBER, p_pos IN NUMBER);
  PROCEDURE up_spdm_reltype_attrdef_update (p_attrdefid IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_storagetype IN VARCHAR2,
      p_is_indexed IN NUMBER);
  PROCEDURE up_spdm_reltype_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_roledescr_from IN NVARCHAR2, p_roledescr_to IN NVARCHAR2,
      p_card_from IN VARCHAR2, p_card_to IN VARCHAR2, p_ordered_from IN NUMBER, p_ordered_to IN NUMBER, p_packid IN NUMBER, p_is_extended IN NUMBER, p_id OUT NUMBER);
  PROCEDURE up_spdm_reltype_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_reltype_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_roledescr_from OUT NVARCHAR2,
      p_roledescr_to OUT NVARCHAR2, p_card_from OUT VARCHAR2, p_card_to OUT VARCHAR2, p_ordered_from OUT NUMBER, p_ordered_to OUT NUMBER, p_packid OUT NUMBER,
      p_is_extended OUT NUMBER);
  PROCEDURE up_spdm_reltype_getdetail_bn (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_roledescr_from OUT NVARCHAR2,
      p_roledescr_to OUT NVARCHAR2, p_card_from OUT VARCHAR2, p_card_to OUT VARCHAR2, p_ordered_from OUT NUMBER, p_ordered_to OUT NUMBER, p_packid OUT NUMBER,
      p_is_extended OUT NUMBER);
  PROCEDURE up_spdm_reltype_getlist (io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_reltype_getroles (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_reltype_movetopack (p_id IN NUMBER, p_packid IN NUMBER);
  PROCEDURE up_spdm_reltype_role_create (p_reltypeid IN NUMBER, p_direction IN VARCHAR2, p_objtypeid IN NUMBER);
  PROCEDURE up_spdm_reltype_role_delete (p_reltypeid IN NUMBER, p_objtypeid IN NUMBER, p_direction IN VARCHAR2);
  PROCEDURE up_spdm_reltype_role_delprep (p_reltypeid IN NUMBER, p_objtypeid IN NUMBER, p_direction IN VARCHAR2);
  PROCEDURE up_spdm_reltype_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_roledescr_from IN NVARCHAR2,
      p_roledescr_to IN NVARCHAR2, p_card_from IN VARCHAR2, p_card_to IN VARCHAR2, p_ordered_from IN NUMBER, p_ordered_to IN NUMBER, p_is_extended IN NUMBER);
  PROCEDURE up_spdm_session_del_sid (p_uid IN NUMBER);
  PROCEDURE up_spdm_session_get_sid (p_uid IN NUMBER, p_sid OUT VARCHAR2, p_timestamp OUT DATE);
  PROCEDURE up_spdm_session_set_sid (p_uid IN NUMBER, p_sid IN VARCHAR2, p_timestamp IN DATE);
  PROCEDURE up_spdm_spdm_utcdatetime (p_timestamp OUT DATE);
  PROCEDURE up_spdm_sys_auth_create (p_name IN VARCHAR2, p_descr IN NVARCHAR2, p_id OUT NUMBER);
  PROCEDURE up_spdm_sys_auth_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_sys_auth_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_descr OUT NVARCHAR2);
  PROCEDURE up_spdm_sys_auth_getdetail_bnm (p_id OUT NUMBER, p_name IN VARCHAR2, p_descr OUT NVARCHAR2);
  PROCEDURE up_spdm_sys_auth_getlist (io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_sys_auth_update (p_id IN NUMBER, p_name IN VARCHAR2, p_descr IN NVARCHAR2);
  PROCEDURE up_spdm_user_cache_initialize;
  PROCEDURE up_spdm_vault_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_vaulttype IN NUMBER, p_id OUT NUMBER);
  PROCEDURE up_spdm_vault_delete (p_id IN NUMBER);
  PROCEDURE up_spdm_vault_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_vaulttype OUT NUMBER);
  PROCEDURE up_spdm_vault_getdetail_byname (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_vaulttype OUT NUMBER);
  PROCEDURE up_spdm_vault_getlist (io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_vault_getparams (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR);
  PROCEDURE up_spdm_vault_removeparam (p_id IN NUMBER, p_paramname IN VARCHAR2);
  PROCEDURE up_spdm_vault_setparam (p_id IN NUMBER, p_paramname IN VARCHAR2, p_paramvalue IN NVARCHAR2);
  PROCEDURE up_spdm_vault_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2);
END spdm_procs;
