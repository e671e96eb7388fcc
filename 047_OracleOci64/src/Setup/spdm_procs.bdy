-- ICE-Net repository procedures for Oracle: the package body. A procedure reports an error by raise_application_error with the number
-- the driver expects for it (-200xx) and the PDTX_ code of the error as text. The setup sends this file as one statement.
CREATE OR REPLACE PACKAGE BODY spdm_procs AS
  -- the tables of an item type: authorizations, item column, items, not-found number and code, qualification assignments
  TYPE t_item IS RECORD (acl VARCHAR2(30), col VARCHAR2(30), itab VARCHAR2(30), code PLS_INTEGER, nex VARCHAR2(32), qtab VARCHAR2(30));

  -- raises the application error unless the condition holds
  PROCEDURE chk (p_ok BOOLEAN, p_code PLS_INTEGER, p_text VARCHAR2) IS
  BEGIN
    IF p_ok IS NULL OR NOT p_ok THEN
      raise_application_error(-p_code, p_text);
    END IF;
  END chk;

  -- true when the table has a row with the id
  FUNCTION has (p_table VARCHAR2, p_id NUMBER) RETURN BOOLEAN IS
    l_n NUMBER;
  BEGIN
    EXECUTE IMMEDIATE 'SELECT COUNT(*) FROM ' || p_table || ' WHERE c_id = :1' INTO l_n USING p_id;
    RETURN l_n > 0;
  END has;

  -- true when another row than p_except has the name
  FUNCTION exists_name (p_table VARCHAR2, p_name VARCHAR2, p_except NUMBER DEFAULT NULL) RETURN BOOLEAN IS
    l_n NUMBER;
  BEGIN
    EXECUTE IMMEDIATE 'SELECT COUNT(*) FROM ' || p_table || ' WHERE c_name = :1 AND c_id <> :2' INTO l_n USING p_name, NVL(p_except, -1);
    RETURN l_n > 0;
  END exists_name;

  FUNCTION utcnow RETURN DATE IS
  BEGIN
    RETURN CAST(SYS_EXTRACT_UTC(SYSTIMESTAMP) AS DATE);
  END utcnow;

  -- the party id of a user name, NULL when there is none
  FUNCTION uid_of (p_username VARCHAR2) RETURN NUMBER IS
    l_id NUMBER;
  BEGIN
    SELECT MIN(pi.c_id) INTO l_id FROM t_partyinfo pi JOIN t_party py ON py.c_id = pi.c_id WHERE pi.c_name = p_username;
    RETURN l_id;
  END uid_of;

  -- the item type of the authorization and qualification procedures (codes or names)
  FUNCTION itype (p VARCHAR2) RETURN VARCHAR2 IS
  BEGIN
    RETURN CASE UPPER(TRIM(p)) WHEN '0' THEN 'OBJECT' WHEN 'OBJECT' THEN 'OBJECT' WHEN '1' THEN 'FOLDER' WHEN 'FOLDER' THEN 'FOLDER'
      WHEN '2' THEN 'PACKAGE' WHEN 'PACKAGE' THEN 'PACKAGE' WHEN '3' THEN 'PARTY' WHEN 'PARTY' THEN 'PARTY' WHEN '4' THEN 'POLICY' WHEN 'POLICY' THEN 'POLICY'
      ELSE 'SYSTEM' END;
  END itype;

  -- 1 when a direction code names the reverse direction
  FUNCTION isrev (p VARCHAR2) RETURN NUMBER IS
  BEGIN
    RETURN CASE WHEN UPPER(TRIM(p)) IN ('FROM', 'REVERSE', 'REV', 'EDIR21', '1') THEN 1 ELSE 0 END;
  END isrev;

  FUNCTION itm (p_itemtype VARCHAR2) RETURN t_item IS
    l t_item;
  BEGIN
    CASE itype(p_itemtype)
      WHEN 'OBJECT' THEN l.acl := 't_obj_acl'; l.col := 'c_objid'; l.itab := 't_objinst'; l.code := 20029; l.nex := 'PDTX_INS_OBJCT_NEX'; l.qtab := 't_obj_qlass';
      WHEN 'FOLDER' THEN l.acl := 't_fol_acl'; l.col := 'c_folderid'; l.itab := 't_folder'; l.code := 20025; l.nex := 'PDTX_INS_FOLDR_NEX'; l.qtab := 't_fol_qlass';
      WHEN 'PACKAGE' THEN l.acl := 't_pck_acl'; l.col := 'c_packid'; l.itab := 't_package'; l.code := 20043; l.nex := 'PDTX_SCM_PACKG_NEX';
      WHEN 'PARTY' THEN l.acl := 't_pty_acl'; l.col := 'c_authptyid'; l.itab := 't_party'; l.code := 20037; l.nex := 'PDTX_ADM_PARTY_NEX';
      WHEN 'POLICY' THEN l.acl := 't_pol_acl'; l.col := 'c_policyid'; l.itab := 't_policy'; l.code := 20079; l.nex := 'PDTX_ADM_POLCY_NEX'; l.qtab := 't_pol_qlass';
      ELSE l.acl := 't_sys_acl'; l.col := 'c_authid'; l.itab := 't_sys_auth'; l.code := 20051; l.nex := 'PDTX_ADM_FNCTN_NEX';
    END CASE;
    RETURN l;
  END itm;

  PROCEDURE up_spdm_ann_obj_change_type (p_id IN NUMBER, p_otid IN NUMBER) IS
  BEGIN
    chk(has('t_ann_objinst', p_id), 20074, 'PDTX_SCM_ANOBJ_NEX');
    chk(has('t_objtype', p_otid), 20006, 'PDTX_SCM_OBJTP_NEX');
    UPDATE t_ann_objinst SET c_objtypeid = p_otid WHERE c_id = p_id;
  END up_spdm_ann_obj_change_type;

  PROCEDURE up_spdm_ann_obj_create (p_objtypeid IN NUMBER, p_packid IN NUMBER, p_targettype IN VARCHAR2, p_targetid IN NUMBER, p_name IN NVARCHAR2, p_descr IN NVARCHAR2,
      p_id OUT NUMBER) IS
    l_t VARCHAR2(10) := UPPER(TRIM(p_targettype));
    l_tab VARCHAR2(30);
  BEGIN
    chk(has('t_objtype', p_objtypeid), 20006, 'PDTX_SCM_OBJTP_NEX');
    chk(has('t_package', p_packid), 20043, 'PDTX_SCM_PACKG_NEX');
    l_tab := CASE l_t WHEN 'PACKAGE' THEN 't_package' WHEN 'ATTRTYPE' THEN 't_attrtype' WHEN 'OBJTYPE' THEN 't_objtype' WHEN 'RELTYPE' THEN 't_reltype'
      WHEN 'ATTRDEF' THEN 't_attrdef' WHEN 'ATTRDEF_R' THEN 't_attrdef_r' END;
    chk(l_tab IS NOT NULL, 20073, 'PDTX_SCM_ANTGT_NEX');
    chk(has(l_tab, p_targetid), 20073, 'PDTX_SCM_ANTGT_NEX');
    INSERT INTO t_ann_objinst (c_id, c_objtypeid, c_packid, c_name, c_descr) VALUES (sq_ann_objinst.NEXTVAL, p_objtypeid, p_packid, p_name, p_descr) RETURNING c_id INTO p_id;
    IF l_t = 'PACKAGE' THEN INSERT INTO t_ann_package_ass (c_objid, c_packid) VALUES (p_id, p_targetid);
    ELSIF l_t = 'ATTRTYPE' THEN INSERT INTO t_ann_attrtype_ass (c_objid, c_attrtypeid) VALUES (p_id, p_targetid);
    ELSIF l_t = 'OBJTYPE' THEN INSERT INTO t_ann_objtype_ass (c_objid, c_objtypeid) VALUES (p_id, p_targetid);
    ELSIF l_t = 'RELTYPE' THEN INSERT INTO t_ann_reltype_ass (c_objid, c_reltypeid) VALUES (p_id, p_targetid);
    ELSIF l_t = 'ATTRDEF' THEN INSERT INTO t_ann_attrdef_ass (c_objid, c_attrdefid) VALUES (p_id, p_targetid);
    ELSE INSERT INTO t_ann_attrdef_r_ass (c_objid, c_attrdefid) VALUES (p_id, p_targetid);
    END IF;
  END up_spdm_ann_obj_create;

  PROCEDURE up_spdm_ann_obj_delete (p_id IN NUMBER) IS
  BEGIN
    DELETE FROM t_ann_objinst WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20074, 'PDTX_SCM_ANOBJ_NEX');
  END up_spdm_ann_obj_delete;

  PROCEDURE up_spdm_ann_obj_getattrval (p_id IN NUMBER, p_attrdefid IN NUMBER, p_valuetype IN VARCHAR2, p_value_string OUT NVARCHAR2, p_value_integer OUT NUMBER,
      p_value_real OUT BINARY_DOUBLE, p_value_date OUT DATE) IS
  BEGIN
    SELECT MAX(c_value) INTO p_value_string FROM t_ann_attrinst WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    SELECT MAX(c_value) INTO p_value_integer FROM t_ann_attrinst_int WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    SELECT MAX(c_value) INTO p_value_real FROM t_ann_attrinst_real WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    SELECT MAX(c_value) INTO p_value_date FROM t_ann_attrinst_date WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_ann_obj_getattrval;

  PROCEDURE up_spdm_ann_obj_getattrvals (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR, io_cursor_int OUT SYS_REFCURSOR, io_cursor_real OUT SYS_REFCURSOR,
      io_cursor_date OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_attrdefid, c_value FROM t_ann_attrinst WHERE c_objid = p_id ORDER BY c_attrdefid;
    OPEN io_cursor_int FOR SELECT c_attrdefid, c_value FROM t_ann_attrinst_int WHERE c_objid = p_id ORDER BY c_attrdefid;
    OPEN io_cursor_real FOR SELECT c_attrdefid, c_value FROM t_ann_attrinst_real WHERE c_objid = p_id ORDER BY c_attrdefid;
    OPEN io_cursor_date FOR SELECT c_attrdefid, c_value FROM t_ann_attrinst_date WHERE c_objid = p_id ORDER BY c_attrdefid;
  END up_spdm_ann_obj_getattrvals;

  PROCEDURE up_spdm_ann_obj_getdetail (p_id IN NUMBER, p_objtypeid OUT NUMBER, p_packid OUT NUMBER, p_name OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_asspackid OUT NUMBER,
      p_assattrtypeid OUT NUMBER, p_assobjtypeid OUT NUMBER, p_assreltypeid OUT NUMBER, p_assattrdefid OUT NUMBER, p_assrelattrdefid OUT NUMBER) IS
  BEGIN
    SELECT oi.c_objtypeid, oi.c_packid, oi.c_name, oi.c_descr, pck.c_packid, atp.c_attrtypeid, otp.c_objtypeid, rtp.c_reltypeid, oad.c_attrdefid, rad.c_attrdefid
    INTO p_objtypeid, p_packid, p_name, p_descr, p_asspackid, p_assattrtypeid, p_assobjtypeid, p_assreltypeid, p_assattrdefid, p_assrelattrdefid
    FROM t_ann_objinst oi LEFT JOIN t_ann_package_ass pck ON oi.c_id = pck.c_objid LEFT JOIN t_ann_attrtype_ass atp ON oi.c_id = atp.c_objid
    LEFT JOIN t_ann_objtype_ass otp ON oi.c_id = otp.c_objid LEFT JOIN t_ann_reltype_ass rtp ON oi.c_id = rtp.c_objid
    LEFT JOIN t_ann_attrdef_ass oad ON oi.c_id = oad.c_objid LEFT JOIN t_ann_attrdef_r_ass rad ON oi.c_id = rad.c_objid WHERE oi.c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_ann_obj_getdetail;

  PROCEDURE up_spdm_ann_obj_removeattrval (p_id IN NUMBER, p_attrdefid IN NUMBER) IS
  BEGIN
    chk(has('t_ann_objinst', p_id), 20074, 'PDTX_SCM_ANOBJ_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_ann_attrinst WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_ann_obj_removeattrval;

  PROCEDURE up_spdm_ann_obj_removeattrval_date (p_id IN NUMBER, p_attrdefid IN NUMBER) IS
  BEGIN
    chk(has('t_ann_objinst', p_id), 20074, 'PDTX_SCM_ANOBJ_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_ann_attrinst_date WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_ann_obj_removeattrval_date;

  PROCEDURE up_spdm_ann_obj_removeattrval_int (p_id IN NUMBER, p_attrdefid IN NUMBER) IS
  BEGIN
    chk(has('t_ann_objinst', p_id), 20074, 'PDTX_SCM_ANOBJ_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_ann_attrinst_int WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_ann_obj_removeattrval_int;

  PROCEDURE up_spdm_ann_obj_removeattrval_real (p_id IN NUMBER, p_attrdefid IN NUMBER) IS
  BEGIN
    chk(has('t_ann_objinst', p_id), 20074, 'PDTX_SCM_ANOBJ_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_ann_attrinst_real WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_ann_obj_removeattrval_real;

  PROCEDURE up_spdm_ann_obj_setattrval (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN NVARCHAR2) IS
  BEGIN
    chk(has('t_ann_objinst', p_id), 20074, 'PDTX_SCM_ANOBJ_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    UPDATE t_ann_attrinst SET c_value = p_value WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_ann_attrinst (c_objid, c_attrdefid, c_value) VALUES (p_id, p_attrdefid, p_value); END IF;
  END up_spdm_ann_obj_setattrval;

  PROCEDURE up_spdm_ann_obj_setattrval_date (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN DATE) IS
  BEGIN
    chk(has('t_ann_objinst', p_id), 20074, 'PDTX_SCM_ANOBJ_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    UPDATE t_ann_attrinst_date SET c_value = p_value WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_ann_attrinst_date (c_objid, c_attrdefid, c_value) VALUES (p_id, p_attrdefid, p_value); END IF;
  END up_spdm_ann_obj_setattrval_date;

  PROCEDURE up_spdm_ann_obj_setattrval_int (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN NUMBER) IS
  BEGIN
    chk(has('t_ann_objinst', p_id), 20074, 'PDTX_SCM_ANOBJ_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    UPDATE t_ann_attrinst_int SET c_value = p_value WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_ann_attrinst_int (c_objid, c_attrdefid, c_value) VALUES (p_id, p_attrdefid, p_value); END IF;
  END up_spdm_ann_obj_setattrval_int;

  PROCEDURE up_spdm_ann_obj_setattrval_real (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN BINARY_DOUBLE) IS
  BEGIN
    chk(has('t_ann_objinst', p_id), 20074, 'PDTX_SCM_ANOBJ_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    UPDATE t_ann_attrinst_real SET c_value = p_value WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_ann_attrinst_real (c_objid, c_attrdefid, c_value) VALUES (p_id, p_attrdefid, p_value); END IF;
  END up_spdm_ann_obj_setattrval_real;

  PROCEDURE up_spdm_ann_obj_update (p_id IN NUMBER, p_name IN NVARCHAR2, p_descr IN NVARCHAR2) IS
  BEGIN
    UPDATE t_ann_objinst SET c_name = p_name, c_descr = p_descr WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20074, 'PDTX_SCM_ANOBJ_NEX');
  END up_spdm_ann_obj_update;

  PROCEDURE up_spdm_attrtype_add_enum (p_atid IN NUMBER, p_value IN NVARCHAR2, p_pos IN NUMBER) IS
    l_n NUMBER;
    l_max NUMBER;
    l_pos NUMBER := p_pos;
  BEGIN
    chk(has('t_attrtype', p_atid), 20002, 'PDTX_SCM_ATRTP_NEX');
    SELECT COUNT(*) INTO l_n FROM t_attrtype_enum WHERE c_atid = p_atid AND c_value = p_value;
    chk(l_n = 0, 20054, 'PDTX_SCM_ENMVL_AEX');
    SELECT NVL(MAX(c_pos) + 1, 0) INTO l_max FROM t_attrtype_enum WHERE c_atid = p_atid;
    IF l_pos IS NULL OR l_pos < 0 OR l_pos > l_max THEN l_pos := l_max; END IF;
    UPDATE t_attrtype_enum SET c_pos = c_pos + 1 WHERE c_atid = p_atid AND c_pos >= l_pos;
    INSERT INTO t_attrtype_enum (c_atid, c_value, c_pos) VALUES (p_atid, p_value, l_pos);
  END up_spdm_attrtype_add_enum;

  PROCEDURE up_spdm_attrtype_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_valtype IN VARCHAR2, p_uom IN VARCHAR2, p_rangespec IN NVARCHAR2,
      p_packid IN NUMBER, p_id OUT NUMBER) IS
  BEGIN
    chk(has('t_package', p_packid), 20004, 'PDTX_SCM_PACKG_NEX');
    chk(NOT exists_name('t_attrtype', p_name), 20001, 'PDTX_SCM_ATRTP_AEX');
    INSERT INTO t_attrtype (c_id, c_name, c_dispname, c_descr, c_type, c_uom, c_rangespec, c_packid)
    VALUES (sq_attrtype.NEXTVAL, p_name, p_dispname, p_descr, TRIM(p_valtype), p_uom, p_rangespec, p_packid) RETURNING c_id INTO p_id;
  END up_spdm_attrtype_create;

  PROCEDURE up_spdm_attrtype_delete (p_id IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_attrtype', p_id), 20002, 'PDTX_SCM_ATRTP_NEX');
    SELECT (SELECT COUNT(*) FROM t_attrdef WHERE c_attrtypeid = p_id) + (SELECT COUNT(*) FROM t_attrdef_r WHERE c_attrtypeid = p_id) INTO l_n FROM dual;
    chk(l_n = 0, 20003, 'PDTX_SCM_ATRTP_RFD');
    DELETE FROM t_attrtype WHERE c_id = p_id;
  END up_spdm_attrtype_delete;

  PROCEDURE up_spdm_attrtype_enum_setpos (p_atid IN NUMBER, p_value IN NVARCHAR2, p_pos IN NUMBER) IS
    l_old NUMBER;
    l_max NUMBER;
    l_pos NUMBER := p_pos;
  BEGIN
    chk(has('t_attrtype', p_atid), 20002, 'PDTX_SCM_ATRTP_NEX');
    SELECT MAX(c_pos) INTO l_old FROM t_attrtype_enum WHERE c_atid = p_atid AND c_value = p_value;
    chk(l_old IS NOT NULL, 20055, 'PDTX_SCM_ENMVL_NEX');
    UPDATE t_attrtype_enum SET c_pos = c_pos - 1 WHERE c_atid = p_atid AND c_pos > l_old;
    SELECT NVL(MAX(c_pos) + 1, 0) INTO l_max FROM t_attrtype_enum WHERE c_atid = p_atid AND c_value <> p_value;
    IF l_pos IS NULL OR l_pos < 0 OR l_pos > l_max THEN l_pos := l_max; END IF;
    UPDATE t_attrtype_enum SET c_pos = c_pos + 1 WHERE c_atid = p_atid AND c_pos >= l_pos AND c_value <> p_value;
    UPDATE t_attrtype_enum SET c_pos = l_pos WHERE c_atid = p_atid AND c_value = p_value;
  END up_spdm_attrtype_enum_setpos;

  PROCEDURE up_spdm_attrtype_get_enums (p_atid IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_value FROM t_attrtype_enum WHERE c_atid = p_atid ORDER BY c_pos;
  END up_spdm_attrtype_get_enums;

  PROCEDURE up_spdm_attrtype_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_valtype OUT VARCHAR2, p_uom OUT VARCHAR2,
      p_rangespec OUT NVARCHAR2, p_packid OUT NUMBER) IS
  BEGIN
    SELECT c_name, c_dispname, c_descr, c_type, c_uom, c_rangespec, c_packid INTO p_name, p_dispname, p_descr, p_valtype, p_uom, p_rangespec, p_packid
    FROM t_attrtype WHERE c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_attrtype_getdetail;

  PROCEDURE up_spdm_attrtype_getdetail_bn (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_valtype OUT VARCHAR2,
      p_uom OUT VARCHAR2, p_rangespec OUT NVARCHAR2, p_packid OUT NUMBER) IS
  BEGIN
    SELECT c_id, c_dispname, c_descr, c_type, c_uom, c_rangespec, c_packid INTO p_id, p_dispname, p_descr, p_valtype, p_uom, p_rangespec, p_packid
    FROM t_attrtype WHERE c_name = p_name;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_attrtype_getdetail_bn;

  PROCEDURE up_spdm_attrtype_getlist (io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_dispname, c_descr, c_type, c_uom, c_rangespec, c_packid FROM t_attrtype ORDER BY c_name;
  END up_spdm_attrtype_getlist;

  PROCEDURE up_spdm_attrtype_movetopack (p_id IN NUMBER, p_packid IN NUMBER) IS
  BEGIN
    chk(has('t_attrtype', p_id), 20002, 'PDTX_SCM_ATRTP_NEX');
    chk(has('t_package', p_packid), 20004, 'PDTX_SCM_PACKG_NEX');
    UPDATE t_attrtype SET c_packid = p_packid WHERE c_id = p_id;
  END up_spdm_attrtype_movetopack;

  PROCEDURE up_spdm_attrtype_remove_enum (p_atid IN NUMBER, p_value IN NVARCHAR2) IS
    l_pos NUMBER;
  BEGIN
    chk(has('t_attrtype', p_atid), 20002, 'PDTX_SCM_ATRTP_NEX');
    SELECT MAX(c_pos) INTO l_pos FROM t_attrtype_enum WHERE c_atid = p_atid AND c_value = p_value;
    chk(l_pos IS NOT NULL, 20055, 'PDTX_SCM_ENMVL_NEX');
    DELETE FROM t_attrtype_enum WHERE c_atid = p_atid AND c_value = p_value;
    UPDATE t_attrtype_enum SET c_pos = c_pos - 1 WHERE c_atid = p_atid AND c_pos > l_pos;
  END up_spdm_attrtype_remove_enum;

  PROCEDURE up_spdm_attrtype_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_uom IN VARCHAR2, p_rangespec IN NVARCHAR2) IS
  BEGIN
    chk(has('t_attrtype', p_id), 20002, 'PDTX_SCM_ATRTP_NEX');
    chk(NOT exists_name('t_attrtype', p_name, p_id), 20001, 'PDTX_SCM_ATRTP_AEX');
    UPDATE t_attrtype SET c_name = p_name, c_dispname = p_dispname, c_descr = p_descr, c_uom = p_uom, c_rangespec = p_rangespec WHERE c_id = p_id;
  END up_spdm_attrtype_update;

  PROCEDURE up_spdm_attrtype_wul (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_objtypeid, c_attrtypeid, c_id, c_name, c_dispname, c_descr, c_storagetype, c_indexed FROM t_attrdef WHERE c_attrtypeid = p_id
      ORDER BY c_objtypeid, c_pos;
  END up_spdm_attrtype_wul;

  PROCEDURE up_spdm_attrtype_wul_r (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_reltypeid, c_attrtypeid, c_id, c_name, c_dispname, c_descr, c_storagetype, c_indexed FROM t_attrdef_r WHERE c_attrtypeid = p_id
      ORDER BY c_reltypeid, c_pos;
  END up_spdm_attrtype_wul_r;

  PROCEDURE up_spdm_auth_add (p_partyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_auth IN NUMBER) IS
    l_i t_item;
  BEGIN
    l_i := itm(p_itemtype);
    chk(has('t_party', p_partyid), 20037, 'PDTX_ADM_PARTY_NEX');
    chk(has(l_i.itab, p_itemid2), l_i.code, l_i.nex);
    EXECUTE IMMEDIATE 'UPDATE ' || l_i.acl || ' SET c_auth = GREATEST(c_auth, :1) WHERE ' || l_i.col || ' = :2 AND c_partyid = :3' USING p_auth, p_itemid2, p_partyid;
    IF SQL%ROWCOUNT = 0 THEN
      EXECUTE IMMEDIATE 'INSERT INTO ' || l_i.acl || ' (' || l_i.col || ', c_partyid, c_auth) VALUES (:1, :2, :3)' USING p_itemid2, p_partyid, p_auth;
    END IF;
  END up_spdm_auth_add;

  PROCEDURE up_spdm_auth_get (p_username IN VARCHAR2, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_auth OUT NUMBER) IS
    l_t VARCHAR2(10) := itype(p_itemtype);
    l_uid NUMBER := uid_of(p_username);
  BEGIN
    SELECT NVL(MAX(a.c_auth), 0) INTO p_auth FROM v_acl a JOIN t_member_cache mc ON mc.c_partyid = a.c_partyid
    WHERE a.c_itemtype = l_t AND a.c_itemid = p_itemid2 AND mc.c_userid = l_uid;
  END up_spdm_auth_get;

  PROCEDURE up_spdm_auth_get_byname (p_username IN VARCHAR2, p_itemtype IN VARCHAR2, p_itemname IN VARCHAR2, p_auth OUT NUMBER) IS
    l_t VARCHAR2(10) := itype(p_itemtype);
    l_id NUMBER;
  BEGIN
    IF l_t = 'OBJECT' THEN SELECT MIN(c_id) INTO l_id FROM t_objinst WHERE c_name = p_itemname;
    ELSIF l_t = 'FOLDER' THEN SELECT MIN(c_id) INTO l_id FROM t_folder WHERE c_name = p_itemname;
    ELSIF l_t = 'PACKAGE' THEN SELECT MIN(c_id) INTO l_id FROM t_package WHERE c_name = p_itemname;
    ELSIF l_t = 'PARTY' THEN l_id := uid_of(p_itemname);
    ELSIF l_t = 'POLICY' THEN SELECT MIN(c_id) INTO l_id FROM t_policy WHERE c_name = p_itemname;
    ELSE SELECT MIN(c_id) INTO l_id FROM t_sys_auth WHERE c_name = p_itemname;
    END IF;
    up_spdm_auth_get(p_username, p_itemtype, l_id, p_auth);
  END up_spdm_auth_get_byname;

  PROCEDURE up_spdm_auth_getlist (p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
    l_t VARCHAR2(10) := itype(p_itemtype);
  BEGIN
    OPEN io_cursor FOR SELECT v.c_id, v.c_name, v.c_type, a.c_auth FROM v_acl a JOIN v_party v ON v.c_id = a.c_partyid
    WHERE a.c_itemtype = l_t AND a.c_itemid = p_itemid2 ORDER BY v.c_name;
  END up_spdm_auth_getlist;

  PROCEDURE up_spdm_auth_remove (p_partyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER) IS
    l_i t_item;
  BEGIN
    l_i := itm(p_itemtype);
    chk(has(l_i.itab, p_itemid2), l_i.code, l_i.nex);
    EXECUTE IMMEDIATE 'DELETE FROM ' || l_i.acl || ' WHERE ' || l_i.col || ' = :1 AND c_partyid = :2' USING p_itemid2, p_partyid;
    chk(SQL%ROWCOUNT > 0, 20065, 'PDTX_ADM_PTYAU_NEX');
  END up_spdm_auth_remove;

  PROCEDURE up_spdm_file_create (p_objid IN NUMBER, p_descr IN NVARCHAR2, p_contentid IN NUMBER, p_filename IN NVARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE,
      p_version OUT NUMBER) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    chk(has('t_objinst', p_objid), 20029, 'PDTX_INS_OBJCT_NEX');
    chk(has('t_filecontent', p_contentid), 20063, 'PDTX_INS_FLCNT_NEX');
    SELECT NVL(MAX(c_version), -1) + 1 INTO p_version FROM t_file WHERE c_objid = p_objid;
    INSERT INTO t_file (c_objid, c_version, c_descr, c_contentid, c_filename, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
    VALUES (p_objid, p_version, p_descr, p_contentid, p_filename, p_userid, l_ts, p_userid, l_ts);
  END up_spdm_file_create;

  PROCEDURE up_spdm_file_delete (p_objid IN NUMBER) IS
  BEGIN
    DELETE FROM t_file WHERE c_objid = p_objid;
  END up_spdm_file_delete;

  PROCEDURE up_spdm_file_getversion (p_objid IN NUMBER, p_version IN NUMBER, p_is_version OUT NUMBER, p_descr OUT NVARCHAR2, p_vaultid OUT NUMBER,
      p_vaultname OUT VARCHAR2, p_vaultdispname OUT NVARCHAR2, p_vaulttype OUT NUMBER, p_contentid OUT NUMBER, p_fileuuid OUT VARCHAR2, p_filename OUT NVARCHAR2,
      p_size OUT NUMBER, p_hash OUT VARCHAR2, p_crtd_by OUT VARCHAR2, p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2, p_mdfd_on OUT DATE) IS
    l_version NUMBER := p_version;
  BEGIN
    IF l_version IS NULL OR l_version < 0 THEN SELECT MAX(c_version) INTO l_version FROM t_file WHERE c_objid = p_objid; END IF;
    SELECT f.c_version, f.c_descr, v.c_id, v.c_name, v.c_dispname, v.c_vaulttype, fc.c_id, fc.c_uuid, f.c_filename, fc.c_size, fc.c_hash, pc.c_name, f.c_crtd_on,
      pm.c_name, f.c_mdfd_on
    INTO p_is_version, p_descr, p_vaultid, p_vaultname, p_vaultdispname, p_vaulttype, p_contentid, p_fileuuid, p_filename, p_size, p_hash, p_crtd_by, p_crtd_on,
      p_mdfd_by, p_mdfd_on
    FROM t_file f JOIN t_filecontent fc ON fc.c_id = f.c_contentid JOIN t_vault v ON v.c_id = fc.c_vaultid
    LEFT JOIN t_partyinfo pc ON pc.c_id = f.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = f.c_mdfd_by
    WHERE f.c_objid = p_objid AND f.c_version = l_version;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_file_getversion;

  PROCEDURE up_spdm_file_getversions (p_objid IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT f.c_version, f.c_descr, v.c_id, v.c_name, v.c_dispname, v.c_vaulttype, fc.c_id, fc.c_uuid, f.c_filename, fc.c_size, fc.c_hash,
      pc.c_name, f.c_crtd_on, pm.c_name, f.c_mdfd_on
    FROM t_file f JOIN t_filecontent fc ON fc.c_id = f.c_contentid JOIN t_vault v ON v.c_id = fc.c_vaultid
    LEFT JOIN t_partyinfo pc ON pc.c_id = f.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = f.c_mdfd_by
    WHERE f.c_objid = p_objid ORDER BY f.c_version;
  END up_spdm_file_getversions;

  PROCEDURE up_spdm_file_touch (p_objid IN NUMBER, p_version IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    UPDATE t_file SET c_mdfd_by = p_userid, c_mdfd_on = l_ts WHERE c_objid = p_objid AND c_version = p_version;
    chk(SQL%ROWCOUNT > 0, 20029, 'PDTX_INS_OBJCT_NEX');
  END up_spdm_file_touch;

  PROCEDURE up_spdm_file_update (p_objid IN NUMBER, p_version IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE, p_descr IN NVARCHAR2, p_contentid IN NUMBER,
      p_filename IN NVARCHAR2) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    chk(has('t_filecontent', p_contentid), 20063, 'PDTX_INS_FLCNT_NEX');
    UPDATE t_file SET c_descr = p_descr, c_contentid = p_contentid, c_filename = p_filename, c_mdfd_by = p_userid, c_mdfd_on = l_ts
    WHERE c_objid = p_objid AND c_version = p_version;
    chk(SQL%ROWCOUNT > 0, 20029, 'PDTX_INS_OBJCT_NEX');
  END up_spdm_file_update;

  PROCEDURE up_spdm_filecontent_create (p_vaultid IN NUMBER, p_uuid IN VARCHAR2, p_size IN NUMBER, p_hash IN VARCHAR2, p_cryptokey IN VARCHAR2, p_userid IN NUMBER,
      p_timestamp IN DATE, p_id OUT NUMBER) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    chk(has('t_vault', p_vaultid), 20057, 'PDTX_INS_VAULT_NEX');
    INSERT INTO t_filecontent (c_id, c_vaultid, c_uuid, c_size, c_hash, c_cryptokey, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
    VALUES (sq_filecontent.NEXTVAL, p_vaultid, p_uuid, NVL(p_size, 0), p_hash, p_cryptokey, p_userid, l_ts, p_userid, l_ts) RETURNING c_id INTO p_id;
  END up_spdm_filecontent_create;

  PROCEDURE up_spdm_filecontent_delete (p_id IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_filecontent', p_id), 20063, 'PDTX_INS_FLCNT_NEX');
    SELECT COUNT(*) INTO l_n FROM t_file WHERE c_contentid = p_id;
    chk(l_n = 0, 20064, 'PDTX_INS_FLCNT_RFD');
    DELETE FROM t_dbfcontent WHERE c_contentid = p_id;
    DELETE FROM t_filecontent WHERE c_id = p_id;
  END up_spdm_filecontent_delete;

  PROCEDURE up_spdm_filecontent_getdtl_bui (p_uuid IN VARCHAR2, p_id OUT NUMBER, p_vaultid OUT NUMBER, p_vaultname OUT VARCHAR2, p_vaultdispname OUT NVARCHAR2,
      p_vaulttype OUT NUMBER, p_size OUT NUMBER, p_hash OUT VARCHAR2, p_cryptokey OUT VARCHAR2, p_crtd_by OUT VARCHAR2, p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2,
      p_mdfd_on OUT DATE) IS
  BEGIN
    SELECT fc.c_id, v.c_id, v.c_name, v.c_dispname, v.c_vaulttype, fc.c_size, fc.c_hash, fc.c_cryptokey, pc.c_name, fc.c_crtd_on, pm.c_name, fc.c_mdfd_on
    INTO p_id, p_vaultid, p_vaultname, p_vaultdispname, p_vaulttype, p_size, p_hash, p_cryptokey, p_crtd_by, p_crtd_on, p_mdfd_by, p_mdfd_on
    FROM t_filecontent fc JOIN t_vault v ON v.c_id = fc.c_vaultid LEFT JOIN t_partyinfo pc ON pc.c_id = fc.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = fc.c_mdfd_by
    WHERE fc.c_uuid = p_uuid;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_filecontent_getdtl_bui;

  PROCEDURE up_spdm_filecontent_getversns (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    chk(has('t_filecontent', p_id), 20063, 'PDTX_INS_FLCNT_NEX');
    OPEN io_cursor FOR SELECT f.c_objid, f.c_version, f.c_descr, v.c_id, v.c_name, v.c_dispname, v.c_vaulttype, fc.c_uuid, fc.c_size, fc.c_hash, f.c_filename,
      pc.c_name, f.c_crtd_on, pm.c_name, f.c_mdfd_on
    FROM t_file f JOIN t_filecontent fc ON fc.c_id = f.c_contentid JOIN t_vault v ON v.c_id = fc.c_vaultid
    LEFT JOIN t_partyinfo pc ON pc.c_id = f.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = f.c_mdfd_by
    WHERE fc.c_id = p_id ORDER BY f.c_objid, f.c_version;
  END up_spdm_filecontent_getversns;

  PROCEDURE up_spdm_filecontent_touch (p_id IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    UPDATE t_filecontent SET c_mdfd_by = p_userid, c_mdfd_on = l_ts WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20063, 'PDTX_INS_FLCNT_NEX');
  END up_spdm_filecontent_touch;

  PROCEDURE up_spdm_filecontent_update (p_id IN NUMBER, p_size IN NUMBER, p_hash IN VARCHAR2, p_cryptokey IN VARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    UPDATE t_filecontent SET c_size = NVL(p_size, 0), c_hash = p_hash, c_cryptokey = p_cryptokey, c_mdfd_by = p_userid, c_mdfd_on = l_ts WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20063, 'PDTX_INS_FLCNT_NEX');
  END up_spdm_filecontent_update;

  PROCEDURE up_spdm_folder_alias_create (p_aliasid IN NVARCHAR2, p_id IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_folder', p_id), 20025, 'PDTX_INS_FOLDR_NEX');
    SELECT COUNT(*) INTO l_n FROM t_alias_folder WHERE c_aliasid = p_aliasid;
    chk(l_n = 0, 20048, 'PDTX_INS_ALIAS_AEX');
    INSERT INTO t_alias_folder (c_aliasid, c_id) VALUES (p_aliasid, p_id);
  END up_spdm_folder_alias_create;

  PROCEDURE up_spdm_folder_alias_delete (p_aliasid IN NVARCHAR2) IS
  BEGIN
    DELETE FROM t_alias_folder WHERE c_aliasid = p_aliasid;
    chk(SQL%ROWCOUNT > 0, 20049, 'PDTX_INS_ALIAS_NEX');
  END up_spdm_folder_alias_delete;

  PROCEDURE up_spdm_folder_alias_find (p_aliasid IN NVARCHAR2, p_id OUT NUMBER) IS
  BEGIN
    SELECT c_id INTO p_id FROM t_alias_folder WHERE c_aliasid = p_aliasid;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_folder_alias_find;

  PROCEDURE up_spdm_folder_alias_getlist (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_aliasid FROM t_alias_folder WHERE c_id = p_id ORDER BY c_aliasid;
  END up_spdm_folder_alias_getlist;

  PROCEDURE up_spdm_folder_create (p_name IN NVARCHAR2, p_descr IN NVARCHAR2, p_parentid IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE, p_id OUT NUMBER) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
    l_pos NUMBER;
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    chk(has('t_folder', p_parentid), 20022, 'PDTX_INS_PRFLD_NEX');
    SELECT COUNT(*) INTO l_pos FROM t_folder WHERE c_parentid = p_parentid AND c_id <> c_parentid;
    INSERT INTO t_folder (c_id, c_parentid, c_name, c_descr, c_pos, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
    VALUES (sq_folder.NEXTVAL, p_parentid, p_name, p_descr, l_pos, p_userid, l_ts, p_userid, l_ts) RETURNING c_id INTO p_id;
  END up_spdm_folder_create;

  PROCEDURE up_spdm_folder_delete (p_id IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_folder', p_id), 20025, 'PDTX_INS_FOLDR_NEX');
    SELECT (SELECT COUNT(*) FROM t_folder WHERE c_id = p_id AND c_parentid = c_id) + (SELECT COUNT(*) FROM t_folder WHERE c_parentid = p_id AND c_id <> p_id)
      + (SELECT COUNT(*) FROM t_objinst WHERE c_folderid = p_id) INTO l_n FROM dual;
    chk(l_n = 0, 20046, 'PDTX_INS_FOLDR_RFD');
    DELETE FROM t_folder WHERE c_id = p_id;
  END up_spdm_folder_delete;

  PROCEDURE up_spdm_folder_get_children (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT f.c_id, f.c_name, f.c_descr, pc.c_name, f.c_crtd_on, pm.c_name, f.c_mdfd_on
    FROM t_folder f LEFT JOIN t_partyinfo pc ON pc.c_id = f.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = f.c_mdfd_by
    WHERE f.c_parentid = p_id AND f.c_id <> p_id ORDER BY f.c_pos, f.c_name;
  END up_spdm_folder_get_children;

  PROCEDURE up_spdm_folder_get_parent (p_id IN NUMBER, p_parentid OUT NUMBER, p_parentname OUT NVARCHAR2, p_parentdescr OUT NVARCHAR2, p_parentcrtd_by OUT VARCHAR2,
      p_parentcrtd_on OUT DATE, p_parentmdfd_by OUT VARCHAR2, p_parentmdfd_on OUT DATE) IS
  BEGIN
    SELECT p.c_id, p.c_name, p.c_descr, pc.c_name, p.c_crtd_on, pm.c_name, p.c_mdfd_on
    INTO p_parentid, p_parentname, p_parentdescr, p_parentcrtd_by, p_parentcrtd_on, p_parentmdfd_by, p_parentmdfd_on
    FROM t_folder f JOIN t_folder p ON p.c_id = f.c_parentid LEFT JOIN t_partyinfo pc ON pc.c_id = p.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = p.c_mdfd_by
    WHERE f.c_id = p_id AND f.c_parentid <> f.c_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_folder_get_parent;

  PROCEDURE up_spdm_folder_getdetail (p_id IN NUMBER, p_name OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_crtd_by OUT VARCHAR2, p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2,
      p_mdfd_on OUT DATE) IS
  BEGIN
    SELECT f.c_name, f.c_descr, pc.c_name, f.c_crtd_on, pm.c_name, f.c_mdfd_on INTO p_name, p_descr, p_crtd_by, p_crtd_on, p_mdfd_by, p_mdfd_on
    FROM t_folder f LEFT JOIN t_partyinfo pc ON pc.c_id = f.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = f.c_mdfd_by WHERE f.c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_folder_getdetail;

  PROCEDURE up_spdm_folder_getobjs (p_id IN NUMBER, p_max_count IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on, c_lckd_by, c_lckd_on FROM (SELECT c_id, c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on, c_lckd_by, c_lckd_on FROM v_objrec WHERE c_folderid = p_id ORDER BY c_name, c_id)
    WHERE p_max_count IS NULL OR p_max_count <= 0 OR ROWNUM <= p_max_count;
  END up_spdm_folder_getobjs;

  PROCEDURE up_spdm_folder_getobjs_bytype (p_id IN NUMBER, p_otid IN NUMBER, p_incl_subtypes IN NUMBER, p_max_count IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on, c_lckd_by, c_lckd_on FROM (SELECT c_id, c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on, c_lckd_by, c_lckd_on FROM v_objrec WHERE c_folderid = p_id
      AND (c_objtypeid = p_otid OR (p_incl_subtypes = 1 AND c_objtypeid IN (SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = p_otid))) ORDER BY c_name, c_id)
    WHERE p_max_count IS NULL OR p_max_count <= 0 OR ROWNUM <= p_max_count;
  END up_spdm_folder_getobjs_bytype;

  PROCEDURE up_spdm_folder_getobjscount (p_id IN NUMBER, p_count OUT NUMBER) IS
  BEGIN
    SELECT COUNT(*) INTO p_count FROM t_objinst WHERE c_folderid = p_id;
  END up_spdm_folder_getobjscount;

  PROCEDURE up_spdm_folder_move (p_id IN NUMBER, p_newparentid IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_folder', p_id), 20025, 'PDTX_INS_FOLDR_NEX');
    chk(has('t_folder', p_newparentid), 20022, 'PDTX_INS_PRFLD_NEX');
    SELECT COUNT(*) INTO l_n FROM (SELECT c_id FROM t_folder START WITH c_id = p_id CONNECT BY NOCYCLE PRIOR c_id = c_parentid AND c_id <> c_parentid)
    WHERE c_id = p_newparentid;
    chk(l_n = 0, 20046, 'PDTX_INS_FOLDR_RFD');
    UPDATE t_folder SET c_parentid = p_newparentid WHERE c_id = p_id;
  END up_spdm_folder_move;

  PROCEDURE up_spdm_folder_setpos (p_id IN NUMBER, p_pos IN NUMBER) IS
  BEGIN
    UPDATE t_folder SET c_pos = p_pos WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20025, 'PDTX_INS_FOLDR_NEX');
  END up_spdm_folder_setpos;

  PROCEDURE up_spdm_folder_touch (p_id IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    UPDATE t_folder SET c_mdfd_by = p_userid, c_mdfd_on = l_ts WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20025, 'PDTX_INS_FOLDR_NEX');
  END up_spdm_folder_touch;

  PROCEDURE up_spdm_folder_update (p_id IN NUMBER, p_name IN NVARCHAR2, p_descr IN NVARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    UPDATE t_folder SET c_name = p_name, c_descr = p_descr, c_mdfd_by = p_userid, c_mdfd_on = l_ts WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20025, 'PDTX_INS_FOLDR_NEX');
  END up_spdm_folder_update;

  PROCEDURE up_spdm_get_db_stats (p_folder_count OUT NUMBER, p_object_count OUT NUMBER, p_rel_count OUT NUMBER, p_attrvalue_count OUT NUMBER) IS
  BEGIN
    SELECT COUNT(*) INTO p_folder_count FROM t_folder;
    SELECT COUNT(*) INTO p_object_count FROM t_objinst;
    SELECT COUNT(*) INTO p_rel_count FROM t_relinst;
    SELECT (SELECT COUNT(*) FROM t_attrinst) + (SELECT COUNT(*) FROM t_attrinst_int) + (SELECT COUNT(*) FROM t_attrinst_real) + (SELECT COUNT(*) FROM t_attrinst_date)
    INTO p_attrvalue_count FROM dual;
  END up_spdm_get_db_stats;

  PROCEDURE up_spdm_inherit_create (p_super IN NUMBER, p_sub IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_objtype', p_super), 20007, 'PDTX_SCM_SUPTP_NEX');
    chk(has('t_objtype', p_sub), 20008, 'PDTX_SCM_SUBTP_NEX');
    SELECT COUNT(*) INTO l_n FROM t_inherit WHERE c_super = p_super AND c_sub = p_sub;
    chk(l_n = 0, 20009, 'PDTX_SCM_INHER_AEX');
    INSERT INTO t_inherit (c_super, c_sub) VALUES (p_super, p_sub);
    up_spdm_objtypecache_generate;
  END up_spdm_inherit_create;

  PROCEDURE up_spdm_inherit_delete (p_super IN NUMBER, p_sub IN NUMBER) IS
  BEGIN
    DELETE FROM t_inherit WHERE c_super = p_super AND c_sub = p_sub;
    chk(SQL%ROWCOUNT > 0, 20011, 'PDTX_SCM_INHER_NEX');
    up_spdm_objtypecache_generate;
  END up_spdm_inherit_delete;

  PROCEDURE up_spdm_inherit_delete_prattr (p_objtypeid IN NUMBER, p_delobjtypeid IN NUMBER) IS
  BEGIN
    DELETE FROM t_attrinst WHERE c_attrdefid IN (SELECT c_id FROM t_attrdef WHERE c_objtypeid = p_delobjtypeid)
      AND c_objid IN (SELECT oi.c_id FROM t_objinst oi JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid WHERE otc.c_objtypeid = p_objtypeid);
    DELETE FROM t_attrinst_int WHERE c_attrdefid IN (SELECT c_id FROM t_attrdef WHERE c_objtypeid = p_delobjtypeid)
      AND c_objid IN (SELECT oi.c_id FROM t_objinst oi JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid WHERE otc.c_objtypeid = p_objtypeid);
    DELETE FROM t_attrinst_real WHERE c_attrdefid IN (SELECT c_id FROM t_attrdef WHERE c_objtypeid = p_delobjtypeid)
      AND c_objid IN (SELECT oi.c_id FROM t_objinst oi JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid WHERE otc.c_objtypeid = p_objtypeid);
    DELETE FROM t_attrinst_date WHERE c_attrdefid IN (SELECT c_id FROM t_attrdef WHERE c_objtypeid = p_delobjtypeid)
      AND c_objid IN (SELECT oi.c_id FROM t_objinst oi JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid WHERE otc.c_objtypeid = p_objtypeid);
  END up_spdm_inherit_delete_prattr;

  PROCEDURE up_spdm_inherit_delete_prrels (p_objtypeid IN NUMBER, p_reltypeid IN NUMBER, p_direction IN VARCHAR2) IS
    l_from NUMBER := CASE WHEN UPPER(TRIM(p_direction)) = 'FROM' THEN 1 ELSE 0 END;
  BEGIN
    DELETE FROM t_relinst WHERE c_reltypeid = p_reltypeid AND (CASE WHEN l_from = 1 THEN c_objfromid ELSE c_objtoid END) IN
      (SELECT oi.c_id FROM t_objinst oi JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid WHERE otc.c_objtypeid = p_objtypeid);
  END up_spdm_inherit_delete_prrels;

  PROCEDURE up_spdm_numberrange_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_minval IN NUMBER, p_maxval IN NUMBER, p_id OUT NUMBER) IS
  BEGIN
    chk(NOT exists_name('t_numberrange', p_name), 20071, 'PDTX_INS_NMBRG_AEX');
    INSERT INTO t_numberrange (c_id, c_name, c_dispname, c_descr, c_minval, c_maxval) VALUES (sq_numberrange.NEXTVAL, p_name, p_dispname, p_descr, p_minval, p_maxval)
    RETURNING c_id INTO p_id;
    INSERT INTO t_numberrange_ctr (c_id, c_nextval) VALUES (p_id, p_minval);
  END up_spdm_numberrange_create;

  PROCEDURE up_spdm_numberrange_delete (p_id IN NUMBER) IS
  BEGIN
    DELETE FROM t_numberrange WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20072, 'PDTX_INS_NMBRG_NEX');
  END up_spdm_numberrange_delete;

  PROCEDURE up_spdm_numberrange_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_minval OUT NUMBER, p_maxval OUT NUMBER) IS
  BEGIN
    SELECT c_name, c_dispname, c_descr, c_minval, c_maxval INTO p_name, p_dispname, p_descr, p_minval, p_maxval FROM t_numberrange WHERE c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_numberrange_getdetail;

  PROCEDURE up_spdm_numberrange_getdtl_bn (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_minval OUT NUMBER, p_maxval OUT NUMBER) IS
  BEGIN
    SELECT c_id, c_dispname, c_descr, c_minval, c_maxval INTO p_id, p_dispname, p_descr, p_minval, p_maxval FROM t_numberrange WHERE c_name = p_name;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_numberrange_getdtl_bn;

  PROCEDURE up_spdm_numberrange_getlist (io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_dispname, c_descr, c_minval, c_maxval FROM t_numberrange ORDER BY c_name;
  END up_spdm_numberrange_getlist;

  PROCEDURE up_spdm_numberrange_reset (p_id IN NUMBER) IS
  BEGIN
    UPDATE t_numberrange_ctr c SET c_nextval = (SELECT n.c_minval FROM t_numberrange n WHERE n.c_id = c.c_id) WHERE c.c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20072, 'PDTX_INS_NMBRG_NEX');
  END up_spdm_numberrange_reset;

  PROCEDURE up_spdm_numberrange_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_minval IN NUMBER, p_maxval IN NUMBER) IS
  BEGIN
    chk(has('t_numberrange', p_id), 20072, 'PDTX_INS_NMBRG_NEX');
    chk(NOT exists_name('t_numberrange', p_name, p_id), 20071, 'PDTX_INS_NMBRG_AEX');
    UPDATE t_numberrange SET c_name = p_name, c_dispname = p_dispname, c_descr = p_descr, c_minval = p_minval, c_maxval = p_maxval WHERE c_id = p_id;
    UPDATE t_numberrange_ctr SET c_nextval = GREATEST(c_nextval, p_minval) WHERE c_id = p_id;
  END up_spdm_numberrange_update;

  PROCEDURE up_spdm_obj_change_type (p_id IN NUMBER, p_otid IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    chk(has('t_objtype', p_otid), 20006, 'PDTX_SCM_OBJTP_NEX');
    UPDATE t_objinst SET c_objtypeid = p_otid, c_mdfd_by = p_userid, c_mdfd_on = l_ts WHERE c_id = p_id;
  END up_spdm_obj_change_type;

  PROCEDURE up_spdm_obj_create (p_objtypeid IN NUMBER, p_folderid IN NUMBER, p_name IN NVARCHAR2, p_descr IN NVARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE,
      p_id OUT NUMBER) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    chk(has('t_folder', p_folderid), 20025, 'PDTX_INS_FOLDR_NEX');
    chk(has('t_objtype', p_objtypeid), 20006, 'PDTX_SCM_OBJTP_NEX');
    INSERT INTO t_objinst (c_id, c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
    VALUES (sq_objinst.NEXTVAL, p_objtypeid, p_folderid, p_name, p_descr, p_userid, l_ts, p_userid, l_ts) RETURNING c_id INTO p_id;
  END up_spdm_obj_create;

  PROCEDURE up_spdm_obj_delete (p_id IN NUMBER) IS
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    DELETE FROM t_relinst WHERE c_objfromid = p_id OR c_objtoid = p_id;
    DELETE FROM t_objinst WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20029, 'PDTX_INS_OBJCT_NEX');
  END up_spdm_obj_delete;

  PROCEDURE up_spdm_obj_get_lock (p_id IN NUMBER, p_username OUT VARCHAR2, p_timestamp OUT DATE) IS
  BEGIN
    SELECT pi.c_name, lk.c_timestamp INTO p_username, p_timestamp FROM t_lock lk JOIN t_partyinfo pi ON pi.c_id = lk.c_userid WHERE lk.c_objid = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_obj_get_lock;

  PROCEDURE up_spdm_obj_getattrval (p_id IN NUMBER, p_attrdefid IN NUMBER, p_valuetype IN VARCHAR2, p_value_string OUT NVARCHAR2, p_value_integer OUT NUMBER,
      p_value_real OUT BINARY_DOUBLE, p_value_date OUT DATE) IS
  BEGIN
    SELECT MAX(c_value) INTO p_value_string FROM t_attrinst WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    SELECT MAX(c_value) INTO p_value_integer FROM t_attrinst_int WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    SELECT MAX(c_value) INTO p_value_real FROM t_attrinst_real WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    SELECT MAX(c_value) INTO p_value_date FROM t_attrinst_date WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_obj_getattrval;

  PROCEDURE up_spdm_obj_getattrvals (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR, io_cursor_int OUT SYS_REFCURSOR, io_cursor_real OUT SYS_REFCURSOR,
      io_cursor_date OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_attrdefid, c_value FROM t_attrinst WHERE c_objid = p_id ORDER BY c_attrdefid;
    OPEN io_cursor_int FOR SELECT c_attrdefid, c_value FROM t_attrinst_int WHERE c_objid = p_id ORDER BY c_attrdefid;
    OPEN io_cursor_real FOR SELECT c_attrdefid, c_value FROM t_attrinst_real WHERE c_objid = p_id ORDER BY c_attrdefid;
    OPEN io_cursor_date FOR SELECT c_attrdefid, c_value FROM t_attrinst_date WHERE c_objid = p_id ORDER BY c_attrdefid;
  END up_spdm_obj_getattrvals;

  PROCEDURE up_spdm_obj_getdetail (p_id IN NUMBER, p_objtypeid OUT NUMBER, p_folderid OUT NUMBER, p_name OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_crtd_by OUT VARCHAR2,
      p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2, p_mdfd_on OUT DATE, p_lckd_by OUT VARCHAR2, p_lckd_on OUT DATE) IS
  BEGIN
    SELECT c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on, c_lckd_by, c_lckd_on
    INTO p_objtypeid, p_folderid, p_name, p_descr, p_crtd_by, p_crtd_on, p_mdfd_by, p_mdfd_on, p_lckd_by, p_lckd_on FROM v_objrec WHERE c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_obj_getdetail;

  PROCEDURE up_spdm_obj_getlockedbyuser (p_username IN VARCHAR2, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT oi.c_id, oi.c_objtypeid, ot.c_name, ot.c_dispname, oi.c_folderid, oi.c_name, oi.c_descr, pi.c_name, lk.c_timestamp
    FROM t_lock lk JOIN t_partyinfo pi ON pi.c_id = lk.c_userid JOIN t_objinst oi ON oi.c_id = lk.c_objid JOIN t_objtype ot ON ot.c_id = oi.c_objtypeid
    WHERE pi.c_name = p_username ORDER BY oi.c_name;
  END up_spdm_obj_getlockedbyuser;

  PROCEDURE up_spdm_obj_getrels (p_id IN NUMBER, p_reltypeid IN NUMBER, p_direction IN VARCHAR2, io_cursor OUT SYS_REFCURSOR) IS
    l_rev NUMBER := isrev(p_direction);
  BEGIN
    OPEN io_cursor FOR SELECT ri.c_reltypeid, ri.c_id, ri.c_descr, o.c_id, pc.c_name, ri.c_crtd_on, pm.c_name, ri.c_mdfd_on, o.c_objtypeid, o.c_name, o.c_descr, o.c_folderid,
      o.c_crtd_by, o.c_crtd_on, o.c_mdfd_by, o.c_mdfd_on, o.c_lckd_by, o.c_lckd_on
    FROM t_relinst ri JOIN v_objrec o ON o.c_id = CASE WHEN l_rev = 1 THEN ri.c_objfromid ELSE ri.c_objtoid END
    LEFT JOIN t_partyinfo pc ON pc.c_id = ri.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = ri.c_mdfd_by
    WHERE (CASE WHEN l_rev = 1 THEN ri.c_objtoid ELSE ri.c_objfromid END) = p_id AND (p_reltypeid IS NULL OR p_reltypeid <= 0 OR ri.c_reltypeid = p_reltypeid)
    ORDER BY ri.c_reltypeid, CASE WHEN l_rev = 1 THEN ri.c_posto ELSE ri.c_posfrom END, ri.c_id;
  END up_spdm_obj_getrels;

  PROCEDURE up_spdm_obj_lock (p_id IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
    l_n NUMBER;
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    SELECT COUNT(*) INTO l_n FROM t_lock WHERE c_objid = p_id;
    chk(l_n = 0, 20044, 'PDTX_INS_OBJLK_AEX');
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    INSERT INTO t_lock (c_objid, c_userid, c_timestamp) VALUES (p_id, p_userid, l_ts);
  END up_spdm_obj_lock;

  PROCEDURE up_spdm_obj_move (p_id IN NUMBER, p_folderid IN NUMBER) IS
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    chk(has('t_folder', p_folderid), 20025, 'PDTX_INS_FOLDR_NEX');
    UPDATE t_objinst SET c_folderid = p_folderid WHERE c_id = p_id;
  END up_spdm_obj_move;

  PROCEDURE up_spdm_obj_release (p_id IN NUMBER) IS
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    DELETE FROM t_lock WHERE c_objid = p_id;
    chk(SQL%ROWCOUNT > 0, 20045, 'PDTX_INS_OBJLK_NEX');
  END up_spdm_obj_release;

  PROCEDURE up_spdm_obj_removeattrval (p_id IN NUMBER, p_attrdefid IN NUMBER) IS
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_attrinst WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_obj_removeattrval;

  PROCEDURE up_spdm_obj_removeattrval_date (p_id IN NUMBER, p_attrdefid IN NUMBER) IS
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_attrinst_date WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_obj_removeattrval_date;

  PROCEDURE up_spdm_obj_removeattrval_int (p_id IN NUMBER, p_attrdefid IN NUMBER) IS
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_attrinst_int WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_obj_removeattrval_int;

  PROCEDURE up_spdm_obj_removeattrval_real (p_id IN NUMBER, p_attrdefid IN NUMBER) IS
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_attrinst_real WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_obj_removeattrval_real;

  PROCEDURE up_spdm_obj_setattrval (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN NVARCHAR2) IS
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    UPDATE t_attrinst SET c_value = p_value WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_attrinst (c_objid, c_attrdefid, c_value) VALUES (p_id, p_attrdefid, p_value); END IF;
  END up_spdm_obj_setattrval;

  PROCEDURE up_spdm_obj_setattrval_date (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN DATE) IS
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    UPDATE t_attrinst_date SET c_value = p_value WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_attrinst_date (c_objid, c_attrdefid, c_value) VALUES (p_id, p_attrdefid, p_value); END IF;
  END up_spdm_obj_setattrval_date;

  PROCEDURE up_spdm_obj_setattrval_int (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN NUMBER) IS
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    UPDATE t_attrinst_int SET c_value = p_value WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_attrinst_int (c_objid, c_attrdefid, c_value) VALUES (p_id, p_attrdefid, p_value); END IF;
  END up_spdm_obj_setattrval_int;

  PROCEDURE up_spdm_obj_setattrval_real (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN BINARY_DOUBLE) IS
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    UPDATE t_attrinst_real SET c_value = p_value WHERE c_objid = p_id AND c_attrdefid = p_attrdefid;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_attrinst_real (c_objid, c_attrdefid, c_value) VALUES (p_id, p_attrdefid, p_value); END IF;
  END up_spdm_obj_setattrval_real;

  PROCEDURE up_spdm_obj_touch (p_id IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    UPDATE t_objinst SET c_mdfd_by = p_userid, c_mdfd_on = l_ts WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20029, 'PDTX_INS_OBJCT_NEX');
  END up_spdm_obj_touch;

  PROCEDURE up_spdm_obj_update (p_id IN NUMBER, p_name IN NVARCHAR2, p_descr IN NVARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    UPDATE t_objinst SET c_name = p_name, c_descr = p_descr, c_mdfd_by = p_userid, c_mdfd_on = l_ts WHERE c_id = p_id;
  END up_spdm_obj_update;

  PROCEDURE up_spdm_object_alias_create (p_aliasid IN NVARCHAR2, p_id IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_objinst', p_id), 20029, 'PDTX_INS_OBJCT_NEX');
    SELECT COUNT(*) INTO l_n FROM t_alias_object WHERE c_aliasid = p_aliasid;
    chk(l_n = 0, 20048, 'PDTX_INS_ALIAS_AEX');
    INSERT INTO t_alias_object (c_aliasid, c_id) VALUES (p_aliasid, p_id);
  END up_spdm_object_alias_create;

  PROCEDURE up_spdm_object_alias_delete (p_aliasid IN NVARCHAR2) IS
  BEGIN
    DELETE FROM t_alias_object WHERE c_aliasid = p_aliasid;
    chk(SQL%ROWCOUNT > 0, 20049, 'PDTX_INS_ALIAS_NEX');
  END up_spdm_object_alias_delete;

  PROCEDURE up_spdm_object_alias_find (p_aliasid IN NVARCHAR2, p_id OUT NUMBER) IS
  BEGIN
    SELECT c_id INTO p_id FROM t_alias_object WHERE c_aliasid = p_aliasid;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_object_alias_find;

  PROCEDURE up_spdm_object_alias_getlist (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_aliasid FROM t_alias_object WHERE c_id = p_id ORDER BY c_aliasid;
  END up_spdm_object_alias_getlist;

  PROCEDURE up_spdm_objtype_atrdf_getdt (p_adid IN NUMBER, p_objtypeid OUT NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2,
      p_storagetype OUT VARCHAR2, p_is_indexed OUT NUMBER, p_pos OUT NUMBER, p_at_id OUT NUMBER, p_at_name OUT VARCHAR2, p_at_dispname OUT NVARCHAR2,
      p_at_descr OUT NVARCHAR2, p_at_valtype OUT VARCHAR2, p_at_uom OUT VARCHAR2, p_at_rangespec OUT NVARCHAR2, p_at_packid OUT NUMBER) IS
  BEGIN
    SELECT ad.c_objtypeid, ad.c_name, ad.c_dispname, ad.c_descr, ad.c_storagetype, ad.c_indexed, ad.c_pos,
      at.c_id, at.c_name, at.c_dispname, at.c_descr, at.c_type, at.c_uom, at.c_rangespec, at.c_packid
    INTO p_objtypeid, p_name, p_dispname, p_descr, p_storagetype, p_is_indexed, p_pos, p_at_id, p_at_name, p_at_dispname, p_at_descr, p_at_valtype, p_at_uom, p_at_rangespec, p_at_packid
    FROM t_attrdef ad JOIN t_attrtype at ON ad.c_attrtypeid = at.c_id WHERE ad.c_id = p_adid;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_objtype_atrdf_getdt;

  PROCEDURE up_spdm_objtype_atrdf_getlist (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT ad.c_objtypeid, ad.c_attrtypeid, ad.c_id, ad.c_name, ad.c_dispname, ad.c_descr, ad.c_storagetype, ad.c_indexed, ad.c_pos,
      at.c_name, at.c_dispname, at.c_descr, at.c_type, at.c_uom, at.c_rangespec, at.c_packid
    FROM t_attrdef ad JOIN t_attrtype at ON ad.c_attrtypeid = at.c_id WHERE (p_id = -1 OR ad.c_objtypeid = p_id) ORDER BY ad.c_objtypeid, ad.c_pos;
  END up_spdm_objtype_atrdf_getlist;

  PROCEDURE up_spdm_objtype_attrdef_chatp (p_attrdefid IN NUMBER, p_attrtypeid IN NUMBER) IS
  BEGIN
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    chk(has('t_attrtype', p_attrtypeid), 20002, 'PDTX_SCM_ATRTP_NEX');
    UPDATE t_attrdef SET c_attrtypeid = p_attrtypeid WHERE c_id = p_attrdefid;
  END up_spdm_objtype_attrdef_chatp;

  PROCEDURE up_spdm_objtype_attrdef_create (p_objtypeid IN NUMBER, p_attrtypeid IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2,
      p_storagetype IN VARCHAR2, p_is_indexed IN NUMBER, p_pos IN NUMBER, p_id OUT NUMBER) IS
    l_n NUMBER;
    l_max NUMBER;
    l_pos NUMBER := p_pos;
  BEGIN
    chk(has('t_objtype', p_objtypeid), 20006, 'PDTX_SCM_OBJTP_NEX');
    chk(has('t_attrtype', p_attrtypeid), 20002, 'PDTX_SCM_ATRTP_NEX');
    SELECT COUNT(*) INTO l_n FROM t_attrdef WHERE c_objtypeid = p_objtypeid AND c_name = p_name;
    chk(l_n = 0, 20014, 'PDTX_SCM_ATRDF_AEX');
    SELECT NVL(MAX(c_pos) + 1, 0) INTO l_max FROM t_attrdef WHERE c_objtypeid = p_objtypeid;
    IF l_pos IS NULL OR l_pos < 0 OR l_pos > l_max THEN l_pos := l_max; END IF;
    UPDATE t_attrdef SET c_pos = c_pos + 1 WHERE c_objtypeid = p_objtypeid AND c_pos >= l_pos;
    INSERT INTO t_attrdef (c_id, c_objtypeid, c_attrtypeid, c_name, c_dispname, c_descr, c_storagetype, c_indexed, c_pos)
    VALUES (sq_attrdef.NEXTVAL, p_objtypeid, p_attrtypeid, p_name, p_dispname, p_descr, NVL(TRIM(p_storagetype), 'D'), NVL(p_is_indexed, 0), l_pos) RETURNING c_id INTO p_id;
  END up_spdm_objtype_attrdef_create;

  PROCEDURE up_spdm_objtype_attrdef_delete (p_objtypeid IN NUMBER, p_attrdefid IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_objtype', p_objtypeid), 20006, 'PDTX_SCM_OBJTP_NEX');
    SELECT COUNT(*) INTO l_n FROM t_attrdef WHERE c_id = p_attrdefid AND c_objtypeid = p_objtypeid;
    chk(l_n > 0, 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_attrinst WHERE c_attrdefid = p_attrdefid;
    DELETE FROM t_attrinst_int WHERE c_attrdefid = p_attrdefid;
    DELETE FROM t_attrinst_real WHERE c_attrdefid = p_attrdefid;
    DELETE FROM t_attrinst_date WHERE c_attrdefid = p_attrdefid;
    UPDATE t_attrdef SET c_pos = c_pos - 1 WHERE c_objtypeid = p_objtypeid AND c_pos > (SELECT c_pos FROM t_attrdef WHERE c_id = p_attrdefid);
    DELETE FROM t_attrdef WHERE c_id = p_attrdefid;
  END up_spdm_objtype_attrdef_delete;

  PROCEDURE up_spdm_objtype_attrdef_move (p_attrdefid IN NUMBER, p_objtypeid IN NUMBER, p_pos IN NUMBER) IS
    l_own NUMBER;
    l_old NUMBER;
    l_name VARCHAR2(128);
    l_n NUMBER;
  BEGIN
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    chk(has('t_objtype', p_objtypeid), 20006, 'PDTX_SCM_OBJTP_NEX');
    SELECT c_objtypeid, c_pos, c_name INTO l_own, l_old, l_name FROM t_attrdef WHERE c_id = p_attrdefid;
    SELECT COUNT(*) INTO l_n FROM t_attrdef WHERE c_objtypeid = p_objtypeid AND c_name = l_name AND c_id <> p_attrdefid;
    chk(l_n = 0, 20014, 'PDTX_SCM_ATRDF_AEX');
    UPDATE t_attrdef SET c_pos = c_pos - 1 WHERE c_objtypeid = l_own AND c_pos > l_old;
    UPDATE t_attrdef SET c_objtypeid = p_objtypeid, c_pos = 999999999 WHERE c_id = p_attrdefid;
    up_spdm_objtype_attrdef_setpos(p_attrdefid, p_pos);
  END up_spdm_objtype_attrdef_move;

  PROCEDURE up_spdm_objtype_attrdef_setpos (p_attrdefid IN NUMBER, p_pos IN NUMBER) IS
    l_own NUMBER;
    l_old NUMBER;
    l_max NUMBER;
    l_pos NUMBER := p_pos;
  BEGIN
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    SELECT c_objtypeid, c_pos INTO l_own, l_old FROM t_attrdef WHERE c_id = p_attrdefid;
    UPDATE t_attrdef SET c_pos = c_pos - 1 WHERE c_objtypeid = l_own AND c_pos > l_old;
    SELECT NVL(MAX(c_pos) + 1, 0) INTO l_max FROM t_attrdef WHERE c_objtypeid = l_own AND c_id <> p_attrdefid;
    IF l_pos IS NULL OR l_pos < 0 OR l_pos > l_max THEN l_pos := l_max; END IF;
    UPDATE t_attrdef SET c_pos = c_pos + 1 WHERE c_objtypeid = l_own AND c_pos >= l_pos AND c_id <> p_attrdefid;
    UPDATE t_attrdef SET c_pos = l_pos WHERE c_id = p_attrdefid;
  END up_spdm_objtype_attrdef_setpos;

  PROCEDURE up_spdm_objtype_attrdef_update (p_attrdefid IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_storagetype IN VARCHAR2,
      p_is_indexed IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_attrdef', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    SELECT COUNT(*) INTO l_n FROM t_attrdef a JOIN t_attrdef b ON b.c_objtypeid = a.c_objtypeid WHERE a.c_id = p_attrdefid AND b.c_name = p_name AND b.c_id <> a.c_id;
    chk(l_n = 0, 20014, 'PDTX_SCM_ATRDF_AEX');
    UPDATE t_attrdef SET c_name = p_name, c_dispname = p_dispname, c_descr = p_descr, c_storagetype = NVL(TRIM(p_storagetype), c_storagetype), c_indexed = NVL(p_is_indexed, 0)
    WHERE c_id = p_attrdefid;
  END up_spdm_objtype_attrdef_update;

  PROCEDURE up_spdm_objtype_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_is_abstract IN NUMBER, p_is_bulk IN NUMBER, p_packid IN NUMBER,
      p_is_extended IN NUMBER, p_id OUT NUMBER) IS
  BEGIN
    chk(has('t_package', p_packid), 20004, 'PDTX_SCM_PACKG_NEX');
    chk(NOT exists_name('t_objtype', p_name), 20005, 'PDTX_SCM_OBJTP_AEX');
    INSERT INTO t_objtype (c_id, c_name, c_dispname, c_descr, c_abstract, c_bulk, c_packid, c_extended)
    VALUES (sq_objtype.NEXTVAL, p_name, p_dispname, p_descr, NVL(p_is_abstract, 0), NVL(p_is_bulk, 0), p_packid, NVL(p_is_extended, 0)) RETURNING c_id INTO p_id;
    INSERT INTO t_objtype_cache (c_objtypeid, c_subtypeid) VALUES (p_id, p_id);
  END up_spdm_objtype_create;

  PROCEDURE up_spdm_objtype_delete (p_id IN NUMBER) IS
  BEGIN
    chk(has('t_objtype', p_id), 20006, 'PDTX_SCM_OBJTP_NEX');
    DELETE FROM t_relinst WHERE c_objfromid IN (SELECT c_id FROM t_objinst WHERE c_objtypeid = p_id) OR c_objtoid IN (SELECT c_id FROM t_objinst WHERE c_objtypeid = p_id);
    DELETE FROM t_objinst WHERE c_objtypeid = p_id;
    DELETE FROM t_attrdef WHERE c_objtypeid = p_id;
    DELETE FROM t_inherit WHERE c_super = p_id OR c_sub = p_id;
    DELETE FROM t_roletype WHERE c_objtypeid = p_id;
    DELETE FROM t_objtype WHERE c_id = p_id;
    up_spdm_objtypecache_generate;
  END up_spdm_objtype_delete;

  PROCEDURE up_spdm_objtype_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_is_abstract OUT NUMBER,
      p_is_bulk OUT NUMBER, p_packid OUT NUMBER, p_is_extended OUT NUMBER) IS
  BEGIN
    SELECT c_name, c_dispname, c_descr, c_abstract, c_bulk, c_packid, c_extended INTO p_name, p_dispname, p_descr, p_is_abstract, p_is_bulk, p_packid, p_is_extended
    FROM t_objtype WHERE c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_objtype_getdetail;

  PROCEDURE up_spdm_objtype_getdetail_bn (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_is_abstract OUT NUMBER,
      p_is_bulk OUT NUMBER, p_packid OUT NUMBER, p_is_extended OUT NUMBER) IS
  BEGIN
    SELECT c_id, c_dispname, c_descr, c_abstract, c_bulk, c_packid, c_extended INTO p_id, p_dispname, p_descr, p_is_abstract, p_is_bulk, p_packid, p_is_extended
    FROM t_objtype WHERE c_name = p_name;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_objtype_getdetail_bn;

  PROCEDURE up_spdm_objtype_getlist (p_role IN VARCHAR2, p_basetypeid IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
    l_r VARCHAR2(10) := UPPER(TRIM(p_role));
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_dispname, c_descr, c_abstract, c_bulk, c_packid, c_extended FROM t_objtype ot
    WHERE (l_r IN ('BASE', 'SUPER') AND ot.c_id IN (SELECT c_super FROM t_inherit WHERE c_sub = p_basetypeid))
      OR (l_r = 'SUB' AND ot.c_id IN (SELECT c_sub FROM t_inherit WHERE c_super = p_basetypeid))
      OR (l_r = 'DESC' AND ot.c_id IN (SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = p_basetypeid AND c_subtypeid <> p_basetypeid))
      OR (l_r = 'DESCSELF' AND ot.c_id IN (SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = p_basetypeid))
      OR l_r IS NULL OR l_r NOT IN ('BASE', 'SUPER', 'SUB', 'DESC', 'DESCSELF')
    ORDER BY c_name;
  END up_spdm_objtype_getlist;

  PROCEDURE up_spdm_objtype_movetopack (p_id IN NUMBER, p_packid IN NUMBER) IS
  BEGIN
    chk(has('t_objtype', p_id), 20006, 'PDTX_SCM_OBJTP_NEX');
    chk(has('t_package', p_packid), 20004, 'PDTX_SCM_PACKG_NEX');
    UPDATE t_objtype SET c_packid = p_packid WHERE c_id = p_id;
  END up_spdm_objtype_movetopack;

  PROCEDURE up_spdm_objtype_roles_getlist (p_id IN NUMBER, p_direction IN VARCHAR2, io_cursor OUT SYS_REFCURSOR) IS
    l_dir VARCHAR2(10) := CASE WHEN UPPER(TRIM(p_direction)) IN ('TO', 'REVERSE') THEN 'TO' ELSE 'FROM' END;
  BEGIN
    OPEN io_cursor FOR SELECT rt.c_id, rt.c_name, rt.c_dispname, rt.c_descr, rt.c_descrfrom, rt.c_descrto, rt.c_cardfrom, rt.c_cardto, rt.c_orderedfrom,
      rt.c_orderedto, rt.c_packid, rt.c_extended
    FROM t_reltype rt WHERE rt.c_id IN (SELECT ro.c_reltypeid FROM t_roletype ro JOIN t_objtype_cache otc ON ro.c_objtypeid = otc.c_objtypeid
      WHERE otc.c_subtypeid = p_id AND ro.c_direction = l_dir)
    ORDER BY rt.c_name;
  END up_spdm_objtype_roles_getlist;

  PROCEDURE up_spdm_objtype_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_is_abstract IN NUMBER, p_is_bulk IN NUMBER,
      p_is_extended IN NUMBER) IS
  BEGIN
    chk(has('t_objtype', p_id), 20006, 'PDTX_SCM_OBJTP_NEX');
    chk(NOT exists_name('t_objtype', p_name, p_id), 20005, 'PDTX_SCM_OBJTP_AEX');
    UPDATE t_objtype SET c_name = p_name, c_dispname = p_dispname, c_descr = p_descr, c_abstract = NVL(p_is_abstract, 0), c_bulk = NVL(p_is_bulk, 0),
      c_extended = NVL(p_is_extended, 0) WHERE c_id = p_id;
  END up_spdm_objtype_update;

  PROCEDURE up_spdm_objtypecache_generate IS
  BEGIN
    DELETE FROM t_objtype_cache;
    INSERT INTO t_objtype_cache (c_objtypeid, c_subtypeid) SELECT c_id, c_id FROM t_objtype;
    LOOP
      INSERT INTO t_objtype_cache (c_objtypeid, c_subtypeid) SELECT DISTINCT c.c_objtypeid, i.c_sub FROM t_objtype_cache c JOIN t_inherit i ON i.c_super = c.c_subtypeid
      WHERE NOT EXISTS (SELECT 1 FROM t_objtype_cache x WHERE x.c_objtypeid = c.c_objtypeid AND x.c_subtypeid = i.c_sub);
      EXIT WHEN SQL%ROWCOUNT = 0;
    END LOOP;
  END up_spdm_objtypecache_generate;

  PROCEDURE up_spdm_package_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_version IN VARCHAR2, p_id OUT NUMBER) IS
  BEGIN
    chk(NOT exists_name('t_package', p_name), 20042, 'PDTX_SCM_PACKG_AEX');
    INSERT INTO t_package (c_id, c_name, c_dispname, c_descr, c_version) VALUES (sq_package.NEXTVAL, p_name, p_dispname, p_descr, p_version) RETURNING c_id INTO p_id;
  END up_spdm_package_create;

  PROCEDURE up_spdm_package_delete (p_id IN NUMBER) IS
  BEGIN
    chk(has('t_package', p_id), 20043, 'PDTX_SCM_PACKG_NEX');
    DELETE FROM t_package WHERE c_id = p_id;
  END up_spdm_package_delete;

  PROCEDURE up_spdm_package_dpcy_add (p_id IN NUMBER, p_tgtid IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_package', p_id), 20043, 'PDTX_SCM_PACKG_NEX');
    chk(has('t_package', p_tgtid), 20060, 'PDTX_SCM_PKTGT_NEX');
    SELECT COUNT(*) INTO l_n FROM t_packdepend WHERE c_depsrcid = p_id AND c_deptgtid = p_tgtid;
    chk(l_n = 0, 20061, 'PDTX_SCM_PKDPC_AEX');
    INSERT INTO t_packdepend (c_depsrcid, c_deptgtid) VALUES (p_id, p_tgtid);
  END up_spdm_package_dpcy_add;

  PROCEDURE up_spdm_package_dpcy_getlist (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    chk(has('t_package', p_id), 20043, 'PDTX_SCM_PACKG_NEX');
    OPEN io_cursor FOR SELECT p.c_id, p.c_name, p.c_dispname, p.c_descr, p.c_version FROM t_packdepend d JOIN t_package p ON p.c_id = d.c_deptgtid
      WHERE d.c_depsrcid = p_id ORDER BY p.c_name;
  END up_spdm_package_dpcy_getlist;

  PROCEDURE up_spdm_package_dpcy_remove (p_id IN NUMBER, p_tgtid IN NUMBER) IS
  BEGIN
    chk(has('t_package', p_id), 20043, 'PDTX_SCM_PACKG_NEX');
    chk(has('t_package', p_tgtid), 20060, 'PDTX_SCM_PKTGT_NEX');
    DELETE FROM t_packdepend WHERE c_depsrcid = p_id AND c_deptgtid = p_tgtid;
    chk(SQL%ROWCOUNT > 0, 20062, 'PDTX_SCM_PKDPC_NEX');
  END up_spdm_package_dpcy_remove;

  PROCEDURE up_spdm_package_getattrtypes (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_dispname, c_descr, c_type, c_uom, c_rangespec, c_packid FROM t_attrtype WHERE c_packid = p_id ORDER BY c_name;
  END up_spdm_package_getattrtypes;

  PROCEDURE up_spdm_package_getdependent (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    chk(has('t_package', p_id), 20043, 'PDTX_SCM_PACKG_NEX');
    OPEN io_cursor FOR SELECT p.c_id, p.c_name, p.c_dispname, p.c_descr, p.c_version FROM t_packdepend d JOIN t_package p ON p.c_id = d.c_depsrcid
      WHERE d.c_deptgtid = p_id ORDER BY p.c_name;
  END up_spdm_package_getdependent;

  PROCEDURE up_spdm_package_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_version OUT VARCHAR2) IS
  BEGIN
    SELECT c_name, c_dispname, c_descr, c_version INTO p_name, p_dispname, p_descr, p_version FROM t_package WHERE c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_package_getdetail;

  PROCEDURE up_spdm_package_getdetail_bn (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_version OUT VARCHAR2) IS
  BEGIN
    SELECT c_id, c_dispname, c_descr, c_version INTO p_id, p_dispname, p_descr, p_version FROM t_package WHERE c_name = p_name;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_package_getdetail_bn;

  PROCEDURE up_spdm_package_getlist (io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_dispname, c_descr, c_version FROM t_package ORDER BY c_name;
  END up_spdm_package_getlist;

  PROCEDURE up_spdm_package_getobjtypes (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_dispname, c_descr, c_abstract, c_bulk, c_packid, c_extended FROM t_objtype WHERE c_packid = p_id ORDER BY c_name;
  END up_spdm_package_getobjtypes;

  PROCEDURE up_spdm_package_getreltypes (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_dispname, c_descr, c_descrfrom, c_descrto, c_cardfrom, c_cardto, c_orderedfrom, c_orderedto, c_packid, c_extended
      FROM t_reltype WHERE c_packid = p_id ORDER BY c_name;
  END up_spdm_package_getreltypes;

  PROCEDURE up_spdm_package_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_version IN VARCHAR2) IS
  BEGIN
    chk(has('t_package', p_id), 20043, 'PDTX_SCM_PACKG_NEX');
    chk(NOT exists_name('t_package', p_name, p_id), 20042, 'PDTX_SCM_PACKG_AEX');
    UPDATE t_package SET c_name = p_name, c_dispname = p_dispname, c_descr = p_descr, c_version = p_version WHERE c_id = p_id;
  END up_spdm_package_update;

  PROCEDURE up_spdm_party_change_pwd (p_id IN NUMBER, p_pwdhash IN VARCHAR2, p_pwdsalt IN VARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(p_userid IS NULL OR has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    UPDATE t_party SET c_pwdhash = p_pwdhash, c_pwdsalt = p_pwdsalt, c_mdfd_by = NVL(p_userid, c_mdfd_by), c_mdfd_on = l_ts WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20037, 'PDTX_ADM_PARTY_NEX');
  END up_spdm_party_change_pwd;

  PROCEDURE up_spdm_party_create (p_name IN VARCHAR2, p_pty_type IN VARCHAR2, p_descr IN NVARCHAR2, p_externalid IN NVARCHAR2, p_pwdhash IN VARCHAR2,
      p_pwdsalt IN VARCHAR2, p_is_inactive IN NUMBER, p_lastactive IN DATE, p_userid IN NUMBER, p_timestamp IN DATE, p_id OUT NUMBER) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(uid_of(p_name) IS NULL, 20036, 'PDTX_ADM_PARTY_AEX');
    chk(p_userid IS NULL OR has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    INSERT INTO t_partyinfo (c_id, c_name, c_descr) VALUES (sq_partyinfo.NEXTVAL, p_name, p_descr) RETURNING c_id INTO p_id;
    INSERT INTO t_party (c_id, c_type, c_externalid, c_pwdhash, c_pwdsalt, c_inactive, c_lastactive, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
    VALUES (p_id, TRIM(p_pty_type), p_externalid, p_pwdhash, p_pwdsalt, NVL(p_is_inactive, 0), NVL(p_lastactive, l_ts), NVL(p_userid, p_id), l_ts, NVL(p_userid, p_id), l_ts);
    up_spdm_user_cache_initialize;
  END up_spdm_party_create;

  PROCEDURE up_spdm_party_delete (p_id IN NUMBER) IS
  BEGIN
    DELETE FROM t_party WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20037, 'PDTX_ADM_PARTY_NEX');
    DELETE FROM t_aspsid WHERE c_uid = p_id;
    up_spdm_user_cache_initialize;
  END up_spdm_party_delete;

  PROCEDURE up_spdm_party_get_auths (p_partyid IN NUMBER, p_itemtype IN VARCHAR2, io_cursor OUT SYS_REFCURSOR) IS
    l_t VARCHAR2(10) := itype(p_itemtype);
  BEGIN
    OPEN io_cursor FOR SELECT v.c_id, v.c_name, v.c_type, a.c_itemid, a.c_auth FROM v_acl a JOIN v_party v ON v.c_id = a.c_partyid
    WHERE a.c_itemtype = l_t AND a.c_partyid = p_partyid ORDER BY a.c_itemid;
  END up_spdm_party_get_auths;

  PROCEDURE up_spdm_party_get_user_cache (io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT TO_CHAR(c_userid), TO_CHAR(c_partyid) FROM t_member_cache ORDER BY c_userid, c_partyid;
  END up_spdm_party_get_user_cache;

  PROCEDURE up_spdm_party_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_pty_type OUT VARCHAR2, p_descr OUT NVARCHAR2, p_externalid OUT NVARCHAR2,
      p_pwdhash OUT VARCHAR2, p_pwdsalt OUT VARCHAR2, p_is_inactive OUT NUMBER, p_lastactive OUT DATE, p_crtd_by OUT VARCHAR2, p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2,
      p_mdfd_on OUT DATE) IS
  BEGIN
    SELECT c_name, c_type, c_descr, c_externalid, c_pwdhash, c_pwdsalt, c_inactive, c_lastactive, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on
    INTO p_name, p_pty_type, p_descr, p_externalid, p_pwdhash, p_pwdsalt, p_is_inactive, p_lastactive, p_crtd_by, p_crtd_on, p_mdfd_by, p_mdfd_on FROM v_party WHERE c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_party_getdetail;

  PROCEDURE up_spdm_party_getdetail_byname (p_id OUT NUMBER, p_name IN VARCHAR2, p_pty_type OUT VARCHAR2, p_descr OUT NVARCHAR2, p_externalid OUT NVARCHAR2,
      p_pwdhash OUT VARCHAR2, p_pwdsalt OUT VARCHAR2, p_is_inactive OUT NUMBER, p_lastactive OUT DATE, p_crtd_by OUT VARCHAR2, p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2,
      p_mdfd_on OUT DATE) IS
  BEGIN
    SELECT c_id, c_type, c_descr, c_externalid, c_pwdhash, c_pwdsalt, c_inactive, c_lastactive, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on
    INTO p_id, p_pty_type, p_descr, p_externalid, p_pwdhash, p_pwdsalt, p_is_inactive, p_lastactive, p_crtd_by, p_crtd_on, p_mdfd_by, p_mdfd_on FROM v_party WHERE c_name = p_name;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_party_getdetail_byname;

  PROCEDURE up_spdm_party_getlist (p_role IN VARCHAR2, p_basepartyid IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
    l_r VARCHAR2(10) := UPPER(TRIM(p_role));
  BEGIN
    OPEN io_cursor FOR SELECT v.c_id, v.c_name, v.c_type, v.c_descr, v.c_externalid, v.c_pwdhash, v.c_pwdsalt, v.c_inactive, v.c_lastactive, v.c_crtd_by, v.c_crtd_on,
      v.c_mdfd_by, v.c_mdfd_on
    FROM v_party v
    WHERE (l_r = 'USERS' AND v.c_type = 'U') OR (l_r = 'TEAMS' AND v.c_type = 'T') OR (l_r = 'GROUPS' AND v.c_type = 'G') OR (l_r = 'ROLES' AND v.c_type = 'R')
      OR (l_r = 'SUPER' AND v.c_id IN (SELECT c_roleid FROM t_member WHERE c_memberid = p_basepartyid))
      OR (l_r = 'SUB' AND v.c_id IN (SELECT c_memberid FROM t_member WHERE c_roleid = p_basepartyid))
      OR l_r IS NULL OR l_r NOT IN ('USERS', 'TEAMS', 'GROUPS', 'ROLES', 'SUPER', 'SUB')
    ORDER BY v.c_name;
  END up_spdm_party_getlist;

  PROCEDURE up_spdm_party_include (p_roleid IN NUMBER, p_memberid IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_party', p_roleid), 20038, 'PDTX_ADM_PTYSP_NEX');
    chk(has('t_party', p_memberid), 20039, 'PDTX_ADM_PTYSB_NEX');
    SELECT COUNT(*) INTO l_n FROM t_member WHERE c_roleid = p_roleid AND c_memberid = p_memberid;
    chk(l_n = 0, 20040, 'PDTX_ADM_PTYRL_AEX');
    INSERT INTO t_member (c_roleid, c_memberid) VALUES (p_roleid, p_memberid);
    up_spdm_user_cache_initialize;
  END up_spdm_party_include;

  PROCEDURE up_spdm_party_remove (p_roleid IN NUMBER, p_memberid IN NUMBER) IS
  BEGIN
    DELETE FROM t_member WHERE c_roleid = p_roleid AND c_memberid = p_memberid;
    chk(SQL%ROWCOUNT > 0, 20041, 'PDTX_ADM_PTYRL_NEX');
    up_spdm_user_cache_initialize;
  END up_spdm_party_remove;

  PROCEDURE up_spdm_party_update (p_id IN NUMBER, p_name IN VARCHAR2, p_descr IN NVARCHAR2, p_externalid IN NVARCHAR2, p_is_inactive IN NUMBER, p_lastactive IN DATE,
      p_userid IN NUMBER, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_party', p_id), 20037, 'PDTX_ADM_PARTY_NEX');
    chk(NVL(uid_of(p_name), p_id) = p_id, 20036, 'PDTX_ADM_PARTY_AEX');
    chk(p_userid IS NULL OR has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    UPDATE t_partyinfo SET c_name = p_name, c_descr = p_descr WHERE c_id = p_id;
    UPDATE t_party SET c_externalid = p_externalid, c_inactive = NVL(p_is_inactive, 0), c_lastactive = NVL(p_lastactive, c_lastactive),
      c_mdfd_by = NVL(p_userid, c_mdfd_by), c_mdfd_on = l_ts WHERE c_id = p_id;
  END up_spdm_party_update;

  PROCEDURE up_spdm_polcls_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_id OUT NUMBER) IS
  BEGIN
    chk(NOT exists_name('t_policy_class', p_name), 20075, 'PDTX_ADM_PLCLS_AEX');
    INSERT INTO t_policy_class (c_id, c_name, c_dispname, c_descr) VALUES (sq_policy_class.NEXTVAL, p_name, p_dispname, p_descr) RETURNING c_id INTO p_id;
  END up_spdm_polcls_create;

  PROCEDURE up_spdm_polcls_delete (p_id IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_policy_class', p_id), 20076, 'PDTX_ADM_PLCLS_NEX');
    SELECT COUNT(*) INTO l_n FROM t_policy WHERE c_classid = p_id;
    chk(l_n = 0, 20077, 'PDTX_ADM_PLCLS_RFD');
    DELETE FROM t_policy_class WHERE c_id = p_id;
  END up_spdm_polcls_delete;

  PROCEDURE up_spdm_polcls_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2) IS
  BEGIN
    SELECT c_name, c_dispname, c_descr INTO p_name, p_dispname, p_descr FROM t_policy_class WHERE c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_polcls_getdetail;

  PROCEDURE up_spdm_polcls_getdetail_byname (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2) IS
  BEGIN
    SELECT c_id, c_dispname, c_descr INTO p_id, p_dispname, p_descr FROM t_policy_class WHERE c_name = p_name;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_polcls_getdetail_byname;

  PROCEDURE up_spdm_polcls_getlist (io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_dispname, c_descr FROM t_policy_class ORDER BY c_name;
  END up_spdm_polcls_getlist;

  PROCEDURE up_spdm_polcls_getpolicies (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_descr, c_classid FROM t_policy WHERE c_classid = p_id ORDER BY c_name;
  END up_spdm_polcls_getpolicies;

  PROCEDURE up_spdm_polcls_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2) IS
  BEGIN
    chk(has('t_policy_class', p_id), 20076, 'PDTX_ADM_PLCLS_NEX');
    chk(NOT exists_name('t_policy_class', p_name, p_id), 20075, 'PDTX_ADM_PLCLS_AEX');
    UPDATE t_policy_class SET c_name = p_name, c_dispname = p_dispname, c_descr = p_descr WHERE c_id = p_id;
  END up_spdm_polcls_update;

  PROCEDURE up_spdm_policy_additem (p_policyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER) IS
    l_i t_item;
    l_assigned NUMBER;
  BEGIN
    l_i := itm(p_itemtype);
    chk(has('t_policy', p_policyid), 20079, 'PDTX_ADM_POLCY_NEX');
    chk(has(l_i.itab, p_itemid2), l_i.code, l_i.nex);
    up_spdm_policy_getassignment(p_policyid, p_itemtype, p_itemid2, l_assigned);
    chk(l_assigned = 0, 20080, 'PDTX_ADM_PLASS_AEX');
    IF itype(p_itemtype) = 'FOLDER' THEN
      INSERT INTO t_policy_fol_ass (c_policyid, c_folderid) VALUES (p_policyid, p_itemid2);
    ELSE
      INSERT INTO t_policy_obj_ass (c_policyid, c_objid) VALUES (p_policyid, p_itemid2);
    END IF;
  END up_spdm_policy_additem;

  PROCEDURE up_spdm_policy_create (p_name IN VARCHAR2, p_descr IN NVARCHAR2, p_classid IN NUMBER, p_id OUT NUMBER) IS
  BEGIN
    chk(NOT exists_name('t_policy', p_name), 20078, 'PDTX_ADM_POLCY_AEX');
    chk(has('t_policy_class', p_classid), 20076, 'PDTX_ADM_PLCLS_NEX');
    INSERT INTO t_policy (c_id, c_name, c_descr, c_classid) VALUES (sq_policy.NEXTVAL, p_name, p_descr, p_classid) RETURNING c_id INTO p_id;
  END up_spdm_policy_create;

  PROCEDURE up_spdm_policy_delete (p_id IN NUMBER) IS
  BEGIN
    DELETE FROM t_policy WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20079, 'PDTX_ADM_POLCY_NEX');
  END up_spdm_policy_delete;

  PROCEDURE up_spdm_policy_getassignment (p_policyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_assigned OUT NUMBER) IS
    l_t VARCHAR2(10) := itype(p_itemtype);
  BEGIN
    SELECT (SELECT COUNT(*) FROM t_policy_obj_ass WHERE l_t = 'OBJECT' AND c_policyid = p_policyid AND c_objid = p_itemid2)
      + (SELECT COUNT(*) FROM t_policy_fol_ass WHERE l_t = 'FOLDER' AND c_policyid = p_policyid AND c_folderid = p_itemid2) INTO p_assigned FROM dual;
    p_assigned := CASE WHEN p_assigned > 0 THEN 1 ELSE 0 END;
  END up_spdm_policy_getassignment;

  PROCEDURE up_spdm_policy_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_descr OUT NVARCHAR2, p_classid OUT NUMBER) IS
  BEGIN
    SELECT c_name, c_descr, c_classid INTO p_name, p_descr, p_classid FROM t_policy WHERE c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_policy_getdetail;

  PROCEDURE up_spdm_policy_getdetail_byname (p_id OUT NUMBER, p_name IN VARCHAR2, p_descr OUT NVARCHAR2, p_classid OUT NUMBER) IS
  BEGIN
    SELECT c_id, c_descr, c_classid INTO p_id, p_descr, p_classid FROM t_policy WHERE c_name = p_name;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_policy_getdetail_byname;

  PROCEDURE up_spdm_policy_getlist (io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_descr, c_classid FROM t_policy ORDER BY c_name;
  END up_spdm_policy_getlist;

  PROCEDURE up_spdm_policy_getlist_byitem (p_itemid2 IN NUMBER, p_itemtype IN VARCHAR2, io_cursor OUT SYS_REFCURSOR) IS
    l_t VARCHAR2(10) := itype(p_itemtype);
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_descr, c_classid FROM t_policy WHERE c_id IN (SELECT c_policyid FROM t_policy_obj_ass WHERE l_t = 'OBJECT' AND c_objid = p_itemid2
      UNION SELECT c_policyid FROM t_policy_fol_ass WHERE l_t = 'FOLDER' AND c_folderid = p_itemid2) ORDER BY c_name;
  END up_spdm_policy_getlist_byitem;

  PROCEDURE up_spdm_policy_getobjs (p_id IN NUMBER, p_max_count IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on, c_lckd_by, c_lckd_on FROM (SELECT c_id, c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on, c_lckd_by, c_lckd_on FROM v_objrec WHERE c_id IN (SELECT c_objid FROM t_policy_obj_ass WHERE c_policyid = p_id) ORDER BY c_name, c_id)
    WHERE p_max_count IS NULL OR p_max_count <= 0 OR ROWNUM <= p_max_count;
  END up_spdm_policy_getobjs;

  PROCEDURE up_spdm_policy_getobjs_bytype (p_policyid IN NUMBER, p_otid IN NUMBER, p_incl_subtypes IN NUMBER, p_max_count IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on, c_lckd_by, c_lckd_on FROM (SELECT c_id, c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on, c_lckd_by, c_lckd_on FROM v_objrec WHERE c_id IN (SELECT c_objid FROM t_policy_obj_ass WHERE c_policyid = p_policyid)
      AND (c_objtypeid = p_otid OR (p_incl_subtypes = 1 AND c_objtypeid IN (SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = p_otid))) ORDER BY c_name, c_id)
    WHERE p_max_count IS NULL OR p_max_count <= 0 OR ROWNUM <= p_max_count;
  END up_spdm_policy_getobjs_bytype;

  PROCEDURE up_spdm_policy_getobjscount (p_policyid IN NUMBER, p_count OUT NUMBER) IS
  BEGIN
    SELECT COUNT(*) INTO p_count FROM t_policy_obj_ass WHERE c_policyid = p_policyid;
  END up_spdm_policy_getobjscount;

  PROCEDURE up_spdm_policy_removeitem (p_policyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER) IS
    l_i t_item;
  BEGIN
    l_i := itm(p_itemtype);
    chk(has('t_policy', p_policyid), 20079, 'PDTX_ADM_POLCY_NEX');
    chk(has(l_i.itab, p_itemid2), l_i.code, l_i.nex);
    IF itype(p_itemtype) = 'FOLDER' THEN
      DELETE FROM t_policy_fol_ass WHERE c_policyid = p_policyid AND c_folderid = p_itemid2;
    ELSE
      DELETE FROM t_policy_obj_ass WHERE c_policyid = p_policyid AND c_objid = p_itemid2;
    END IF;
    chk(SQL%ROWCOUNT > 0, 20081, 'PDTX_ADM_PLASS_NEX');
  END up_spdm_policy_removeitem;

  PROCEDURE up_spdm_policy_update (p_id IN NUMBER, p_name IN VARCHAR2, p_descr IN NVARCHAR2) IS
  BEGIN
    chk(has('t_policy', p_id), 20079, 'PDTX_ADM_POLCY_NEX');
    chk(NOT exists_name('t_policy', p_name, p_id), 20078, 'PDTX_ADM_POLCY_AEX');
    UPDATE t_policy SET c_name = p_name, c_descr = p_descr WHERE c_id = p_id;
  END up_spdm_policy_update;

  PROCEDURE up_spdm_policyauth_get (p_username IN VARCHAR2, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_auth OUT NUMBER) IS
    l_t VARCHAR2(10) := itype(p_itemtype);
    l_uid NUMBER := uid_of(p_username);
  BEGIN
    SELECT NVL(MAX(a.c_auth), 0) INTO p_auth FROM t_pol_acl a JOIN t_member_cache mc ON mc.c_partyid = a.c_partyid
    WHERE mc.c_userid = l_uid AND a.c_policyid IN (SELECT c_policyid FROM t_policy_obj_ass WHERE l_t = 'OBJECT' AND c_objid = p_itemid2
      UNION SELECT c_policyid FROM t_policy_fol_ass WHERE l_t = 'FOLDER' AND c_folderid = p_itemid2 UNION SELECT p_itemid2 FROM dual WHERE l_t = 'POLICY');
  END up_spdm_policyauth_get;

  PROCEDURE up_spdm_qlass_get (p_username IN VARCHAR2, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_qualiid IN NUMBER, p_qualified OUT NUMBER) IS
    l_t VARCHAR2(10) := itype(p_itemtype);
    l_uid NUMBER := uid_of(p_username);
  BEGIN
    SELECT COUNT(*) INTO p_qualified FROM v_qlass q JOIN t_member_cache mc ON mc.c_partyid = q.c_partyid
    WHERE q.c_itemtype = l_t AND q.c_itemid = p_itemid2 AND q.c_qualiid = p_qualiid AND mc.c_userid = l_uid;
    p_qualified := CASE WHEN p_qualified > 0 THEN 1 ELSE 0 END;
  END up_spdm_qlass_get;

  PROCEDURE up_spdm_qlass_getlist (p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
    l_t VARCHAR2(10) := itype(p_itemtype);
  BEGIN
    OPEN io_cursor FOR SELECT v.c_id, v.c_name, v.c_type, qu.c_id, qu.c_name, qu.c_dispname FROM v_qlass q JOIN v_party v ON v.c_id = q.c_partyid
      JOIN t_quali qu ON qu.c_id = q.c_qualiid
    WHERE q.c_itemtype = l_t AND q.c_itemid = p_itemid2 ORDER BY v.c_name, qu.c_name;
  END up_spdm_qlass_getlist;

  PROCEDURE up_spdm_qlass_remove (p_partyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_qualiid IN NUMBER) IS
    l_i t_item;
    l_t VARCHAR2(10) := itype(p_itemtype);
    l_n NUMBER;
  BEGIN
    l_i := itm(p_itemtype);
    chk(has('t_party', p_partyid), 20037, 'PDTX_ADM_PARTY_NEX');
    chk(has('t_quali', p_qualiid), 20068, 'PDTX_ADM_QUALI_NEX');
    chk(has(l_i.itab, p_itemid2), l_i.code, l_i.nex);
    SELECT COUNT(*) INTO l_n FROM v_qlass WHERE c_itemtype = l_t AND c_itemid = p_itemid2 AND c_partyid = p_partyid AND c_qualiid = p_qualiid;
    chk(l_n > 0, 20070, 'PDTX_ADM_QLASS_NEX');
    EXECUTE IMMEDIATE 'DELETE FROM ' || l_i.qtab || ' WHERE ' || l_i.col || ' = :1 AND c_partyid = :2 AND c_qualiid = :3' USING p_itemid2, p_partyid, p_qualiid;
  END up_spdm_qlass_remove;

  PROCEDURE up_spdm_qlass_set (p_partyid IN NUMBER, p_itemtype IN VARCHAR2, p_itemid2 IN NUMBER, p_qualiid IN NUMBER) IS
    l_i t_item;
    l_t VARCHAR2(10) := itype(p_itemtype);
    l_n NUMBER;
  BEGIN
    l_i := itm(p_itemtype);
    chk(has('t_party', p_partyid), 20037, 'PDTX_ADM_PARTY_NEX');
    chk(has('t_quali', p_qualiid), 20068, 'PDTX_ADM_QUALI_NEX');
    chk(has(l_i.itab, p_itemid2), l_i.code, l_i.nex);
    SELECT COUNT(*) INTO l_n FROM v_qlass WHERE c_itemtype = l_t AND c_itemid = p_itemid2 AND c_partyid = p_partyid AND c_qualiid = p_qualiid;
    chk(l_n = 0, 20069, 'PDTX_ADM_QLASS_AEX');
    EXECUTE IMMEDIATE 'INSERT INTO ' || l_i.qtab || ' (' || l_i.col || ', c_partyid, c_qualiid) VALUES (:1, :2, :3)' USING p_itemid2, p_partyid, p_qualiid;
  END up_spdm_qlass_set;

  PROCEDURE up_spdm_quali_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_id OUT NUMBER) IS
  BEGIN
    chk(NOT exists_name('t_quali', p_name), 20067, 'PDTX_ADM_QUALI_AEX');
    INSERT INTO t_quali (c_id, c_name, c_dispname, c_descr) VALUES (sq_quali.NEXTVAL, p_name, p_dispname, p_descr) RETURNING c_id INTO p_id;
  END up_spdm_quali_create;

  PROCEDURE up_spdm_quali_delete (p_id IN NUMBER) IS
  BEGIN
    DELETE FROM t_quali WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20051, 'PDTX_ADM_QUALI_NEX');
  END up_spdm_quali_delete;

  PROCEDURE up_spdm_quali_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2) IS
  BEGIN
    SELECT c_name, c_dispname, c_descr INTO p_name, p_dispname, p_descr FROM t_quali WHERE c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_quali_getdetail;

  PROCEDURE up_spdm_quali_getdetail_bnm (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2) IS
  BEGIN
    SELECT c_id, c_dispname, c_descr INTO p_id, p_dispname, p_descr FROM t_quali WHERE c_name = p_name;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_quali_getdetail_bnm;

  PROCEDURE up_spdm_quali_getlist (io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_dispname, c_descr FROM t_quali ORDER BY c_name;
  END up_spdm_quali_getlist;

  PROCEDURE up_spdm_quali_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2) IS
  BEGIN
    chk(has('t_quali', p_id), 20068, 'PDTX_ADM_QUALI_NEX');
    chk(NOT exists_name('t_quali', p_name, p_id), 20067, 'PDTX_ADM_QUALI_AEX');
    UPDATE t_quali SET c_name = p_name, c_dispname = p_dispname, c_descr = p_descr WHERE c_id = p_id;
  END up_spdm_quali_update;

  PROCEDURE up_spdm_rel_create (p_reltypeid IN NUMBER, p_objfromid IN NUMBER, p_objtoid IN NUMBER, p_descr IN NVARCHAR2, p_posfrom IN NUMBER, p_posto IN NUMBER,
      p_userid IN NUMBER, p_timestamp IN DATE, p_id OUT NUMBER) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
    l_posfrom NUMBER := p_posfrom;
    l_posto NUMBER := p_posto;
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    chk(has('t_reltype', p_reltypeid), 20017, 'PDTX_SCM_RELTP_NEX');
    chk(has('t_objinst', p_objfromid), 20033, 'PDTX_INS_OBJFR_NEX');
    chk(has('t_objinst', p_objtoid), 20034, 'PDTX_INS_OBJTO_NEX');
    IF l_posfrom IS NULL OR l_posfrom < 0 THEN
      SELECT NVL(MAX(c_posfrom) + 1, 0) INTO l_posfrom FROM t_relinst WHERE c_objfromid = p_objfromid AND c_reltypeid = p_reltypeid;
    END IF;
    IF l_posto IS NULL OR l_posto < 0 THEN
      SELECT NVL(MAX(c_posto) + 1, 0) INTO l_posto FROM t_relinst WHERE c_objtoid = p_objtoid AND c_reltypeid = p_reltypeid;
    END IF;
    INSERT INTO t_relinst (c_id, c_reltypeid, c_objfromid, c_objtoid, c_descr, c_posfrom, c_posto, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
    VALUES (sq_relationship.NEXTVAL, p_reltypeid, p_objfromid, p_objtoid, p_descr, l_posfrom, l_posto, p_userid, l_ts, p_userid, l_ts) RETURNING c_id INTO p_id;
  END up_spdm_rel_create;

  PROCEDURE up_spdm_rel_delete (p_id IN NUMBER) IS
  BEGIN
    DELETE FROM t_relinst WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20032, 'PDTX_INS_RELTN_NEX');
  END up_spdm_rel_delete;

  PROCEDURE up_spdm_rel_getattrval (p_id IN NUMBER, p_attrdefid IN NUMBER, p_valuetype IN VARCHAR2, p_value_string OUT NVARCHAR2, p_value_integer OUT NUMBER,
      p_value_real OUT BINARY_DOUBLE, p_value_date OUT DATE) IS
  BEGIN
    SELECT MAX(c_value) INTO p_value_string FROM t_attrinst_r WHERE c_relid = p_id AND c_attrdefid = p_attrdefid;
    SELECT MAX(c_value) INTO p_value_integer FROM t_attrinst_r_int WHERE c_relid = p_id AND c_attrdefid = p_attrdefid;
    SELECT MAX(c_value) INTO p_value_real FROM t_attrinst_r_real WHERE c_relid = p_id AND c_attrdefid = p_attrdefid;
    SELECT MAX(c_value) INTO p_value_date FROM t_attrinst_r_date WHERE c_relid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_rel_getattrval;

  PROCEDURE up_spdm_rel_getattrvals (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR, io_cursor_int OUT SYS_REFCURSOR, io_cursor_real OUT SYS_REFCURSOR,
      io_cursor_date OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_attrdefid, c_value FROM t_attrinst_r WHERE c_relid = p_id ORDER BY c_attrdefid;
    OPEN io_cursor_int FOR SELECT c_attrdefid, c_value FROM t_attrinst_r_int WHERE c_relid = p_id ORDER BY c_attrdefid;
    OPEN io_cursor_real FOR SELECT c_attrdefid, c_value FROM t_attrinst_r_real WHERE c_relid = p_id ORDER BY c_attrdefid;
    OPEN io_cursor_date FOR SELECT c_attrdefid, c_value FROM t_attrinst_r_date WHERE c_relid = p_id ORDER BY c_attrdefid;
  END up_spdm_rel_getattrvals;

  PROCEDURE up_spdm_rel_getdetail (p_id IN NUMBER, p_reltypeid OUT NUMBER, p_objfromid OUT NUMBER, p_objtoid OUT NUMBER, p_descr OUT NVARCHAR2, p_crtd_by OUT VARCHAR2,
      p_crtd_on OUT DATE, p_mdfd_by OUT VARCHAR2, p_mdfd_on OUT DATE) IS
  BEGIN
    SELECT ri.c_reltypeid, ri.c_objfromid, ri.c_objtoid, ri.c_descr, pc.c_name, ri.c_crtd_on, pm.c_name, ri.c_mdfd_on
    INTO p_reltypeid, p_objfromid, p_objtoid, p_descr, p_crtd_by, p_crtd_on, p_mdfd_by, p_mdfd_on
    FROM t_relinst ri LEFT JOIN t_partyinfo pc ON pc.c_id = ri.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = ri.c_mdfd_by WHERE ri.c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_rel_getdetail;

  PROCEDURE up_spdm_rel_removeattrval (p_id IN NUMBER, p_attrdefid IN NUMBER) IS
  BEGIN
    chk(has('t_relinst', p_id), 20032, 'PDTX_INS_RELTN_NEX');
    chk(has('t_attrdef_r', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_attrinst_r WHERE c_relid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_rel_removeattrval;

  PROCEDURE up_spdm_rel_removeattrval_date (p_id IN NUMBER, p_attrdefid IN NUMBER) IS
  BEGIN
    chk(has('t_relinst', p_id), 20032, 'PDTX_INS_RELTN_NEX');
    chk(has('t_attrdef_r', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_attrinst_r_date WHERE c_relid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_rel_removeattrval_date;

  PROCEDURE up_spdm_rel_removeattrval_int (p_id IN NUMBER, p_attrdefid IN NUMBER) IS
  BEGIN
    chk(has('t_relinst', p_id), 20032, 'PDTX_INS_RELTN_NEX');
    chk(has('t_attrdef_r', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_attrinst_r_int WHERE c_relid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_rel_removeattrval_int;

  PROCEDURE up_spdm_rel_removeattrval_real (p_id IN NUMBER, p_attrdefid IN NUMBER) IS
  BEGIN
    chk(has('t_relinst', p_id), 20032, 'PDTX_INS_RELTN_NEX');
    chk(has('t_attrdef_r', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_attrinst_r_real WHERE c_relid = p_id AND c_attrdefid = p_attrdefid;
  END up_spdm_rel_removeattrval_real;

  PROCEDURE up_spdm_rel_setattrval (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN NVARCHAR2) IS
  BEGIN
    chk(has('t_relinst', p_id), 20032, 'PDTX_INS_RELTN_NEX');
    chk(has('t_attrdef_r', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    UPDATE t_attrinst_r SET c_value = p_value WHERE c_relid = p_id AND c_attrdefid = p_attrdefid;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_attrinst_r (c_relid, c_attrdefid, c_value) VALUES (p_id, p_attrdefid, p_value); END IF;
  END up_spdm_rel_setattrval;

  PROCEDURE up_spdm_rel_setattrval_date (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN DATE) IS
  BEGIN
    chk(has('t_relinst', p_id), 20032, 'PDTX_INS_RELTN_NEX');
    chk(has('t_attrdef_r', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    UPDATE t_attrinst_r_date SET c_value = p_value WHERE c_relid = p_id AND c_attrdefid = p_attrdefid;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_attrinst_r_date (c_relid, c_attrdefid, c_value) VALUES (p_id, p_attrdefid, p_value); END IF;
  END up_spdm_rel_setattrval_date;

  PROCEDURE up_spdm_rel_setattrval_int (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN NUMBER) IS
  BEGIN
    chk(has('t_relinst', p_id), 20032, 'PDTX_INS_RELTN_NEX');
    chk(has('t_attrdef_r', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    UPDATE t_attrinst_r_int SET c_value = p_value WHERE c_relid = p_id AND c_attrdefid = p_attrdefid;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_attrinst_r_int (c_relid, c_attrdefid, c_value) VALUES (p_id, p_attrdefid, p_value); END IF;
  END up_spdm_rel_setattrval_int;

  PROCEDURE up_spdm_rel_setattrval_real (p_id IN NUMBER, p_attrdefid IN NUMBER, p_value IN BINARY_DOUBLE) IS
  BEGIN
    chk(has('t_relinst', p_id), 20032, 'PDTX_INS_RELTN_NEX');
    chk(has('t_attrdef_r', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    UPDATE t_attrinst_r_real SET c_value = p_value WHERE c_relid = p_id AND c_attrdefid = p_attrdefid;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_attrinst_r_real (c_relid, c_attrdefid, c_value) VALUES (p_id, p_attrdefid, p_value); END IF;
  END up_spdm_rel_setattrval_real;

  PROCEDURE up_spdm_rel_setpos (p_id IN NUMBER, p_direction IN VARCHAR2, p_pos IN NUMBER) IS
  BEGIN
    IF isrev(p_direction) = 1 THEN
      UPDATE t_relinst SET c_posfrom = p_pos WHERE c_id = p_id;
    ELSE
      UPDATE t_relinst SET c_posto = p_pos WHERE c_id = p_id;
    END IF;
    chk(SQL%ROWCOUNT > 0, 20032, 'PDTX_INS_RELTN_NEX');
  END up_spdm_rel_setpos;

  PROCEDURE up_spdm_rel_touch (p_id IN NUMBER, p_userid IN NUMBER, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    UPDATE t_relinst SET c_mdfd_by = p_userid, c_mdfd_on = l_ts WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20032, 'PDTX_INS_RELTN_NEX');
  END up_spdm_rel_touch;

  PROCEDURE up_spdm_rel_update (p_id IN NUMBER, p_descr IN NVARCHAR2, p_userid IN NUMBER, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    chk(has('t_partyinfo', p_userid), 20066, 'PDTX_ADM_USRID_NEX');
    UPDATE t_relinst SET c_descr = p_descr, c_mdfd_by = p_userid, c_mdfd_on = l_ts WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20032, 'PDTX_INS_RELTN_NEX');
  END up_spdm_rel_update;

  PROCEDURE up_spdm_reltype_atrdf_getdt (p_adid IN NUMBER, p_reltypeid OUT NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2,
      p_storagetype OUT VARCHAR2, p_is_indexed OUT NUMBER, p_pos OUT NUMBER, p_at_id OUT NUMBER, p_at_name OUT VARCHAR2, p_at_dispname OUT NVARCHAR2,
      p_at_descr OUT NVARCHAR2, p_at_valtype OUT VARCHAR2, p_at_uom OUT VARCHAR2, p_at_rangespec OUT NVARCHAR2, p_at_packid OUT NUMBER) IS
  BEGIN
    SELECT ad.c_reltypeid, ad.c_name, ad.c_dispname, ad.c_descr, ad.c_storagetype, ad.c_indexed, ad.c_pos,
      at.c_id, at.c_name, at.c_dispname, at.c_descr, at.c_type, at.c_uom, at.c_rangespec, at.c_packid
    INTO p_reltypeid, p_name, p_dispname, p_descr, p_storagetype, p_is_indexed, p_pos, p_at_id, p_at_name, p_at_dispname, p_at_descr, p_at_valtype, p_at_uom, p_at_rangespec, p_at_packid
    FROM t_attrdef_r ad JOIN t_attrtype at ON ad.c_attrtypeid = at.c_id WHERE ad.c_id = p_adid;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_reltype_atrdf_getdt;

  PROCEDURE up_spdm_reltype_atrdf_getlist (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT ad.c_reltypeid, ad.c_attrtypeid, ad.c_id, ad.c_name, ad.c_dispname, ad.c_descr, ad.c_storagetype, ad.c_indexed, ad.c_pos,
      at.c_name, at.c_dispname, at.c_descr, at.c_type, at.c_uom, at.c_rangespec, at.c_packid
    FROM t_attrdef_r ad JOIN t_attrtype at ON ad.c_attrtypeid = at.c_id WHERE (p_id = -1 OR ad.c_reltypeid = p_id) ORDER BY ad.c_reltypeid, ad.c_pos;
  END up_spdm_reltype_atrdf_getlist;

  PROCEDURE up_spdm_reltype_attrdef_chatp (p_attrdefid IN NUMBER, p_attrtypeid IN NUMBER) IS
  BEGIN
    chk(has('t_attrdef_r', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    chk(has('t_attrtype', p_attrtypeid), 20002, 'PDTX_SCM_ATRTP_NEX');
    UPDATE t_attrdef_r SET c_attrtypeid = p_attrtypeid WHERE c_id = p_attrdefid;
  END up_spdm_reltype_attrdef_chatp;

  PROCEDURE up_spdm_reltype_attrdef_create (p_reltypeid IN NUMBER, p_attrtypeid IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2,
      p_storagetype IN VARCHAR2, p_is_indexed IN NUMBER, p_pos IN NUMBER, p_id OUT NUMBER) IS
    l_n NUMBER;
    l_max NUMBER;
    l_pos NUMBER := p_pos;
  BEGIN
    chk(has('t_reltype', p_reltypeid), 20017, 'PDTX_SCM_RELTP_NEX');
    chk(has('t_attrtype', p_attrtypeid), 20002, 'PDTX_SCM_ATRTP_NEX');
    SELECT COUNT(*) INTO l_n FROM t_attrdef_r WHERE c_reltypeid = p_reltypeid AND c_name = p_name;
    chk(l_n = 0, 20014, 'PDTX_SCM_ATRDF_AEX');
    SELECT NVL(MAX(c_pos) + 1, 0) INTO l_max FROM t_attrdef_r WHERE c_reltypeid = p_reltypeid;
    IF l_pos IS NULL OR l_pos < 0 OR l_pos > l_max THEN l_pos := l_max; END IF;
    UPDATE t_attrdef_r SET c_pos = c_pos + 1 WHERE c_reltypeid = p_reltypeid AND c_pos >= l_pos;
    INSERT INTO t_attrdef_r (c_id, c_reltypeid, c_attrtypeid, c_name, c_dispname, c_descr, c_storagetype, c_indexed, c_pos)
    VALUES (sq_attrdef.NEXTVAL, p_reltypeid, p_attrtypeid, p_name, p_dispname, p_descr, NVL(TRIM(p_storagetype), 'D'), NVL(p_is_indexed, 0), l_pos) RETURNING c_id INTO p_id;
  END up_spdm_reltype_attrdef_create;

  PROCEDURE up_spdm_reltype_attrdef_delete (p_reltypeid IN NUMBER, p_attrdefid IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_reltype', p_reltypeid), 20017, 'PDTX_SCM_RELTP_NEX');
    SELECT COUNT(*) INTO l_n FROM t_attrdef_r WHERE c_id = p_attrdefid AND c_reltypeid = p_reltypeid;
    chk(l_n > 0, 20013, 'PDTX_SCM_ATRDF_NEX');
    DELETE FROM t_attrinst_r WHERE c_attrdefid = p_attrdefid;
    DELETE FROM t_attrinst_r_int WHERE c_attrdefid = p_attrdefid;
    DELETE FROM t_attrinst_r_real WHERE c_attrdefid = p_attrdefid;
    DELETE FROM t_attrinst_r_date WHERE c_attrdefid = p_attrdefid;
    UPDATE t_attrdef_r SET c_pos = c_pos - 1 WHERE c_reltypeid = p_reltypeid AND c_pos > (SELECT c_pos FROM t_attrdef_r WHERE c_id = p_attrdefid);
    DELETE FROM t_attrdef_r WHERE c_id = p_attrdefid;
  END up_spdm_reltype_attrdef_delete;

  PROCEDURE up_spdm_reltype_attrdef_setpos (p_attrdefid IN NUMBER, p_pos IN NUMBER) IS
    l_own NUMBER;
    l_old NUMBER;
    l_max NUMBER;
    l_pos NUMBER := p_pos;
  BEGIN
    chk(has('t_attrdef_r', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    SELECT c_reltypeid, c_pos INTO l_own, l_old FROM t_attrdef_r WHERE c_id = p_attrdefid;
    UPDATE t_attrdef_r SET c_pos = c_pos - 1 WHERE c_reltypeid = l_own AND c_pos > l_old;
    SELECT NVL(MAX(c_pos) + 1, 0) INTO l_max FROM t_attrdef_r WHERE c_reltypeid = l_own AND c_id <> p_attrdefid;
    IF l_pos IS NULL OR l_pos < 0 OR l_pos > l_max THEN l_pos := l_max; END IF;
    UPDATE t_attrdef_r SET c_pos = c_pos + 1 WHERE c_reltypeid = l_own AND c_pos >= l_pos AND c_id <> p_attrdefid;
    UPDATE t_attrdef_r SET c_pos = l_pos WHERE c_id = p_attrdefid;
  END up_spdm_reltype_attrdef_setpos;

  PROCEDURE up_spdm_reltype_attrdef_update (p_attrdefid IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_storagetype IN VARCHAR2,
      p_is_indexed IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_attrdef_r', p_attrdefid), 20013, 'PDTX_SCM_ATRDF_NEX');
    SELECT COUNT(*) INTO l_n FROM t_attrdef_r a JOIN t_attrdef_r b ON b.c_reltypeid = a.c_reltypeid WHERE a.c_id = p_attrdefid AND b.c_name = p_name AND b.c_id <> a.c_id;
    chk(l_n = 0, 20014, 'PDTX_SCM_ATRDF_AEX');
    UPDATE t_attrdef_r SET c_name = p_name, c_dispname = p_dispname, c_descr = p_descr, c_storagetype = NVL(TRIM(p_storagetype), c_storagetype), c_indexed = NVL(p_is_indexed, 0)
    WHERE c_id = p_attrdefid;
  END up_spdm_reltype_attrdef_update;

  PROCEDURE up_spdm_reltype_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_roledescr_from IN NVARCHAR2, p_roledescr_to IN NVARCHAR2,
      p_card_from IN VARCHAR2, p_card_to IN VARCHAR2, p_ordered_from IN NUMBER, p_ordered_to IN NUMBER, p_packid IN NUMBER, p_is_extended IN NUMBER, p_id OUT NUMBER) IS
  BEGIN
    chk(has('t_package', p_packid), 20004, 'PDTX_SCM_PACKG_NEX');
    chk(NOT exists_name('t_reltype', p_name), 20016, 'PDTX_SCM_RELTP_AEX');
    INSERT INTO t_reltype (c_id, c_name, c_dispname, c_descr, c_descrfrom, c_descrto, c_cardfrom, c_cardto, c_orderedfrom, c_orderedto, c_packid, c_extended)
    VALUES (sq_reltype.NEXTVAL, p_name, p_dispname, p_descr, p_roledescr_from, p_roledescr_to, TRIM(p_card_from), TRIM(p_card_to), NVL(p_ordered_from, 0), NVL(p_ordered_to, 0),
      p_packid, NVL(p_is_extended, 0)) RETURNING c_id INTO p_id;
  END up_spdm_reltype_create;

  PROCEDURE up_spdm_reltype_delete (p_id IN NUMBER) IS
  BEGIN
    chk(has('t_reltype', p_id), 20017, 'PDTX_SCM_RELTP_NEX');
    DELETE FROM t_relinst WHERE c_reltypeid = p_id;
    DELETE FROM t_attrdef_r WHERE c_reltypeid = p_id;
    DELETE FROM t_reltype WHERE c_id = p_id;
  END up_spdm_reltype_delete;

  PROCEDURE up_spdm_reltype_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_roledescr_from OUT NVARCHAR2,
      p_roledescr_to OUT NVARCHAR2, p_card_from OUT VARCHAR2, p_card_to OUT VARCHAR2, p_ordered_from OUT NUMBER, p_ordered_to OUT NUMBER, p_packid OUT NUMBER,
      p_is_extended OUT NUMBER) IS
  BEGIN
    SELECT c_name, c_dispname, c_descr, c_descrfrom, c_descrto, c_cardfrom, c_cardto, c_orderedfrom, c_orderedto, c_packid, c_extended
    INTO p_name, p_dispname, p_descr, p_roledescr_from, p_roledescr_to, p_card_from, p_card_to, p_ordered_from, p_ordered_to, p_packid, p_is_extended
    FROM t_reltype WHERE c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_reltype_getdetail;

  PROCEDURE up_spdm_reltype_getdetail_bn (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_roledescr_from OUT NVARCHAR2,
      p_roledescr_to OUT NVARCHAR2, p_card_from OUT VARCHAR2, p_card_to OUT VARCHAR2, p_ordered_from OUT NUMBER, p_ordered_to OUT NUMBER, p_packid OUT NUMBER,
      p_is_extended OUT NUMBER) IS
  BEGIN
    SELECT c_id, c_dispname, c_descr, c_descrfrom, c_descrto, c_cardfrom, c_cardto, c_orderedfrom, c_orderedto, c_packid, c_extended
    INTO p_id, p_dispname, p_descr, p_roledescr_from, p_roledescr_to, p_card_from, p_card_to, p_ordered_from, p_ordered_to, p_packid, p_is_extended
    FROM t_reltype WHERE c_name = p_name;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_reltype_getdetail_bn;

  PROCEDURE up_spdm_reltype_getlist (io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_dispname, c_descr, c_descrfrom, c_descrto, c_cardfrom, c_cardto, c_orderedfrom, c_orderedto, c_packid, c_extended
      FROM t_reltype ORDER BY c_name;
  END up_spdm_reltype_getlist;

  PROCEDURE up_spdm_reltype_getroles (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_objtypeid, c_reltypeid, c_direction FROM t_roletype WHERE c_reltypeid = p_id ORDER BY c_direction, c_objtypeid;
  END up_spdm_reltype_getroles;

  PROCEDURE up_spdm_reltype_movetopack (p_id IN NUMBER, p_packid IN NUMBER) IS
  BEGIN
    chk(has('t_reltype', p_id), 20017, 'PDTX_SCM_RELTP_NEX');
    chk(has('t_package', p_packid), 20004, 'PDTX_SCM_PACKG_NEX');
    UPDATE t_reltype SET c_packid = p_packid WHERE c_id = p_id;
  END up_spdm_reltype_movetopack;

  PROCEDURE up_spdm_reltype_role_create (p_reltypeid IN NUMBER, p_direction IN VARCHAR2, p_objtypeid IN NUMBER) IS
    l_dir VARCHAR2(10) := UPPER(TRIM(p_direction));
    l_n NUMBER;
  BEGIN
    chk(has('t_reltype', p_reltypeid), 20017, 'PDTX_SCM_RELTP_NEX');
    chk(has('t_objtype', p_objtypeid), 20006, 'PDTX_SCM_OBJTP_NEX');
    SELECT COUNT(*) INTO l_n FROM t_roletype WHERE c_reltypeid = p_reltypeid AND c_objtypeid = p_objtypeid AND c_direction = l_dir;
    chk(l_n = 0, 20019, 'PDTX_SCM_ROLTP_AEX');
    INSERT INTO t_roletype (c_objtypeid, c_reltypeid, c_direction) VALUES (p_objtypeid, p_reltypeid, l_dir);
  END up_spdm_reltype_role_create;

  PROCEDURE up_spdm_reltype_role_delete (p_reltypeid IN NUMBER, p_objtypeid IN NUMBER, p_direction IN VARCHAR2) IS
  BEGIN
    chk(has('t_reltype', p_reltypeid), 20017, 'PDTX_SCM_RELTP_NEX');
    chk(has('t_objtype', p_objtypeid), 20006, 'PDTX_SCM_OBJTP_NEX');
    DELETE FROM t_roletype WHERE c_reltypeid = p_reltypeid AND c_objtypeid = p_objtypeid AND c_direction = UPPER(TRIM(p_direction));
    chk(SQL%ROWCOUNT > 0, 20020, 'PDTX_SCM_ROLTP_NEX');
  END up_spdm_reltype_role_delete;

  PROCEDURE up_spdm_reltype_role_delprep (p_reltypeid IN NUMBER, p_objtypeid IN NUMBER, p_direction IN VARCHAR2) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_reltype', p_reltypeid), 20017, 'PDTX_SCM_RELTP_NEX');
    chk(has('t_objtype', p_objtypeid), 20006, 'PDTX_SCM_OBJTP_NEX');
    SELECT COUNT(*) INTO l_n FROM t_roletype WHERE c_reltypeid = p_reltypeid AND c_objtypeid = p_objtypeid AND c_direction = UPPER(TRIM(p_direction));
    chk(l_n > 0, 20020, 'PDTX_SCM_ROLTP_NEX');
    up_spdm_inherit_delete_prrels(p_objtypeid, p_reltypeid, p_direction);
  END up_spdm_reltype_role_delprep;

  PROCEDURE up_spdm_reltype_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_roledescr_from IN NVARCHAR2,
      p_roledescr_to IN NVARCHAR2, p_card_from IN VARCHAR2, p_card_to IN VARCHAR2, p_ordered_from IN NUMBER, p_ordered_to IN NUMBER, p_is_extended IN NUMBER) IS
  BEGIN
    chk(has('t_reltype', p_id), 20017, 'PDTX_SCM_RELTP_NEX');
    chk(NOT exists_name('t_reltype', p_name, p_id), 20016, 'PDTX_SCM_RELTP_AEX');
    UPDATE t_reltype SET c_name = p_name, c_dispname = p_dispname, c_descr = p_descr, c_descrfrom = p_roledescr_from, c_descrto = p_roledescr_to,
      c_cardfrom = TRIM(p_card_from), c_cardto = TRIM(p_card_to), c_orderedfrom = NVL(p_ordered_from, 0), c_orderedto = NVL(p_ordered_to, 0),
      c_extended = NVL(p_is_extended, 0) WHERE c_id = p_id;
  END up_spdm_reltype_update;

  PROCEDURE up_spdm_session_del_sid (p_uid IN NUMBER) IS
  BEGIN
    DELETE FROM t_aspsid WHERE c_uid = p_uid;
  END up_spdm_session_del_sid;

  PROCEDURE up_spdm_session_get_sid (p_uid IN NUMBER, p_sid OUT VARCHAR2, p_timestamp OUT DATE) IS
  BEGIN
    SELECT c_sid, c_timestamp INTO p_sid, p_timestamp FROM t_aspsid WHERE c_uid = p_uid;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_session_get_sid;

  PROCEDURE up_spdm_session_set_sid (p_uid IN NUMBER, p_sid IN VARCHAR2, p_timestamp IN DATE) IS
    l_ts DATE := NVL(p_timestamp, utcnow);
  BEGIN
    UPDATE t_aspsid SET c_sid = p_sid, c_timestamp = l_ts WHERE c_uid = p_uid;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_aspsid (c_uid, c_sid, c_timestamp) VALUES (p_uid, p_sid, l_ts); END IF;
  END up_spdm_session_set_sid;

  PROCEDURE up_spdm_spdm_utcdatetime (p_timestamp OUT DATE) IS
  BEGIN
    p_timestamp := utcnow;
  END up_spdm_spdm_utcdatetime;

  PROCEDURE up_spdm_sys_auth_create (p_name IN VARCHAR2, p_descr IN NVARCHAR2, p_id OUT NUMBER) IS
  BEGIN
    chk(NOT exists_name('t_sys_auth', p_name), 20050, 'PDTX_ADM_FNCTN_AEX');
    INSERT INTO t_sys_auth (c_id, c_name, c_descr) VALUES (sq_sys_auth.NEXTVAL, p_name, p_descr) RETURNING c_id INTO p_id;
  END up_spdm_sys_auth_create;

  PROCEDURE up_spdm_sys_auth_delete (p_id IN NUMBER) IS
  BEGIN
    DELETE FROM t_sys_auth WHERE c_id = p_id;
    chk(SQL%ROWCOUNT > 0, 20051, 'PDTX_ADM_FNCTN_NEX');
  END up_spdm_sys_auth_delete;

  PROCEDURE up_spdm_sys_auth_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_descr OUT NVARCHAR2) IS
  BEGIN
    SELECT c_name, c_descr INTO p_name, p_descr FROM t_sys_auth WHERE c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_sys_auth_getdetail;

  PROCEDURE up_spdm_sys_auth_getdetail_bnm (p_id OUT NUMBER, p_name IN VARCHAR2, p_descr OUT NVARCHAR2) IS
  BEGIN
    SELECT c_id, c_descr INTO p_id, p_descr FROM t_sys_auth WHERE c_name = p_name;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_sys_auth_getdetail_bnm;

  PROCEDURE up_spdm_sys_auth_getlist (io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_descr FROM t_sys_auth ORDER BY c_name;
  END up_spdm_sys_auth_getlist;

  PROCEDURE up_spdm_sys_auth_update (p_id IN NUMBER, p_name IN VARCHAR2, p_descr IN NVARCHAR2) IS
  BEGIN
    chk(has('t_sys_auth', p_id), 20051, 'PDTX_ADM_FNCTN_NEX');
    chk(NOT exists_name('t_sys_auth', p_name, p_id), 20050, 'PDTX_ADM_FNCTN_AEX');
    UPDATE t_sys_auth SET c_name = p_name, c_descr = p_descr WHERE c_id = p_id;
  END up_spdm_sys_auth_update;

  PROCEDURE up_spdm_user_cache_initialize IS
  BEGIN
    DELETE FROM t_member_cache;
    INSERT INTO t_member_cache (c_userid, c_partyid) SELECT c_id, c_id FROM t_party WHERE c_type = 'U';
    INSERT INTO t_member_cache (c_userid, c_partyid)
    SELECT u.c_id, e.c_id FROM t_party u CROSS JOIN t_party e JOIN t_partyinfo pi ON pi.c_id = e.c_id WHERE u.c_type = 'U' AND pi.c_name = 'Everyone' AND e.c_type <> 'U';
    LOOP
      INSERT INTO t_member_cache (c_userid, c_partyid) SELECT DISTINCT mc.c_userid, m.c_roleid FROM t_member_cache mc JOIN t_member m ON m.c_memberid = mc.c_partyid
      WHERE NOT EXISTS (SELECT 1 FROM t_member_cache x WHERE x.c_userid = mc.c_userid AND x.c_partyid = m.c_roleid);
      EXIT WHEN SQL%ROWCOUNT = 0;
    END LOOP;
  END up_spdm_user_cache_initialize;

  PROCEDURE up_spdm_vault_create (p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2, p_vaulttype IN NUMBER, p_id OUT NUMBER) IS
  BEGIN
    chk(NOT exists_name('t_vault', p_name), 20056, 'PDTX_INS_VAULT_AEX');
    INSERT INTO t_vault (c_id, c_name, c_dispname, c_descr, c_vaulttype) VALUES (sq_vault.NEXTVAL, p_name, p_dispname, p_descr, p_vaulttype) RETURNING c_id INTO p_id;
  END up_spdm_vault_create;

  PROCEDURE up_spdm_vault_delete (p_id IN NUMBER) IS
    l_n NUMBER;
  BEGIN
    chk(has('t_vault', p_id), 20057, 'PDTX_INS_VAULT_NEX');
    SELECT COUNT(*) INTO l_n FROM t_filecontent WHERE c_vaultid = p_id;
    chk(l_n = 0, 20058, 'PDTX_INS_VAULT_RFD');
    DELETE FROM t_vault WHERE c_id = p_id;
  END up_spdm_vault_delete;

  PROCEDURE up_spdm_vault_getdetail (p_id IN NUMBER, p_name OUT VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_vaulttype OUT NUMBER) IS
  BEGIN
    SELECT c_name, c_dispname, c_descr, c_vaulttype INTO p_name, p_dispname, p_descr, p_vaulttype FROM t_vault WHERE c_id = p_id;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_vault_getdetail;

  PROCEDURE up_spdm_vault_getdetail_byname (p_id OUT NUMBER, p_name IN VARCHAR2, p_dispname OUT NVARCHAR2, p_descr OUT NVARCHAR2, p_vaulttype OUT NUMBER) IS
  BEGIN
    SELECT c_id, c_dispname, c_descr, c_vaulttype INTO p_id, p_dispname, p_descr, p_vaulttype FROM t_vault WHERE c_name = p_name;
  EXCEPTION WHEN NO_DATA_FOUND THEN NULL;
  END up_spdm_vault_getdetail_byname;

  PROCEDURE up_spdm_vault_getlist (io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    OPEN io_cursor FOR SELECT c_id, c_name, c_dispname, c_descr, c_vaulttype FROM t_vault ORDER BY c_name;
  END up_spdm_vault_getlist;

  PROCEDURE up_spdm_vault_getparams (p_id IN NUMBER, io_cursor OUT SYS_REFCURSOR) IS
  BEGIN
    chk(has('t_vault', p_id), 20057, 'PDTX_INS_VAULT_NEX');
    OPEN io_cursor FOR SELECT c_name, c_value FROM t_vaultparam WHERE c_vaultid = p_id ORDER BY c_name;
  END up_spdm_vault_getparams;

  PROCEDURE up_spdm_vault_removeparam (p_id IN NUMBER, p_paramname IN VARCHAR2) IS
  BEGIN
    chk(has('t_vault', p_id), 20057, 'PDTX_INS_VAULT_NEX');
    DELETE FROM t_vaultparam WHERE c_vaultid = p_id AND c_name = p_paramname;
  END up_spdm_vault_removeparam;

  PROCEDURE up_spdm_vault_setparam (p_id IN NUMBER, p_paramname IN VARCHAR2, p_paramvalue IN NVARCHAR2) IS
  BEGIN
    chk(has('t_vault', p_id), 20057, 'PDTX_INS_VAULT_NEX');
    UPDATE t_vaultparam SET c_value = p_paramvalue WHERE c_vaultid = p_id AND c_name = p_paramname;
    IF SQL%ROWCOUNT = 0 THEN INSERT INTO t_vaultparam (c_vaultid, c_name, c_value) VALUES (p_id, p_paramname, p_paramvalue); END IF;
  END up_spdm_vault_setparam;

  PROCEDURE up_spdm_vault_update (p_id IN NUMBER, p_name IN VARCHAR2, p_dispname IN NVARCHAR2, p_descr IN NVARCHAR2) IS
  BEGIN
    chk(has('t_vault', p_id), 20057, 'PDTX_INS_VAULT_NEX');
    chk(NOT exists_name('t_vault', p_name, p_id), 20056, 'PDTX_INS_VAULT_AEX');
    UPDATE t_vault SET c_name = p_name, c_dispname = p_dispname, c_descr = p_descr WHERE c_id = p_id;
  END up_spdm_vault_update;
END spdm_procs;
