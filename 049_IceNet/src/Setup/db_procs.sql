-- ICE-Net repository procedures for SQL Server (the functions of the PostgreSQL driver's db_procs.sql,
-- with the parameters and result columns the SQL Server driver binds and reads). A procedure reports an
-- error by RAISERROR('PDTX_...', 16, 1), whose message the driver maps to its error.
-- helpers
CREATE OR ALTER FUNCTION uf_pname (@id INT) RETURNS VARCHAR(128) AS
BEGIN
  RETURN (SELECT c_name FROM t_partyinfo WHERE c_id = @id);
END
GO
CREATE OR ALTER FUNCTION uf_uid (@username VARCHAR(128)) RETURNS INT AS
BEGIN
  RETURN (SELECT pi.c_id FROM t_partyinfo pi JOIN t_party py ON py.c_id = pi.c_id WHERE pi.c_name = @username);
END
GO
-- item type of the authorization and qualification procedures (codes or names)
CREATE OR ALTER FUNCTION uf_itype (@p VARCHAR(10)) RETURNS VARCHAR(10) AS
BEGIN
  RETURN CASE UPPER(LTRIM(RTRIM(@p))) WHEN '0' THEN 'OBJECT' WHEN 'OBJECT' THEN 'OBJECT' WHEN '1' THEN 'FOLDER' WHEN 'FOLDER' THEN 'FOLDER'
    WHEN '2' THEN 'PACKAGE' WHEN 'PACKAGE' THEN 'PACKAGE' WHEN '3' THEN 'PARTY' WHEN 'PARTY' THEN 'PARTY' WHEN '4' THEN 'POLICY' WHEN 'POLICY' THEN 'POLICY'
    ELSE 'SYSTEM' END;
END
GO
-- 1 when a direction code names the reverse direction
CREATE OR ALTER FUNCTION uf_isrev (@p VARCHAR(10)) RETURNS BIT AS
BEGIN
  RETURN CASE WHEN UPPER(LTRIM(RTRIM(@p))) IN ('FROM', 'REVERSE', 'REV', 'EDIR21', '1') THEN 1 ELSE 0 END;
END
GO
-- tables of an item type: authorizations, item column, items, not-found code, qualification assignments
CREATE OR ALTER FUNCTION uf_itm (@p VARCHAR(10)) RETURNS TABLE AS RETURN
SELECT x.acl, x.col, x.itab, x.nex, x.qtab FROM (VALUES
  ('OBJECT', 't_obj_acl', 'c_objid', 't_objinst', 'PDTX_INS_OBJCT_NEX', 't_obj_qlass'),
  ('FOLDER', 't_fol_acl', 'c_folderid', 't_folder', 'PDTX_INS_FOLDR_NEX', 't_fol_qlass'),
  ('PACKAGE', 't_pck_acl', 'c_packid', 't_package', 'PDTX_SCM_PACKG_NEX', NULL),
  ('PARTY', 't_pty_acl', 'c_authptyid', 't_party', 'PDTX_ADM_PARTY_NEX', NULL),
  ('POLICY', 't_pol_acl', 'c_policyid', 't_policy', 'PDTX_ADM_POLCY_NEX', 't_pol_qlass'),
  ('SYSTEM', 't_sys_acl', 'c_authid', 't_sys_auth', 'PDTX_ADM_FNCTN_NEX', NULL)) x (itype, acl, col, itab, nex, qtab)
WHERE x.itype = dbo.uf_itype(@p)
GO
CREATE OR ALTER FUNCTION uf_item_exists (@itemtype VARCHAR(10), @id INT) RETURNS BIT AS
BEGIN
  RETURN CASE dbo.uf_itype(@itemtype)
    WHEN 'OBJECT' THEN CASE WHEN EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) THEN 1 ELSE 0 END
    WHEN 'FOLDER' THEN CASE WHEN EXISTS (SELECT 1 FROM t_folder WHERE c_id = @id) THEN 1 ELSE 0 END
    WHEN 'PACKAGE' THEN CASE WHEN EXISTS (SELECT 1 FROM t_package WHERE c_id = @id) THEN 1 ELSE 0 END
    WHEN 'PARTY' THEN CASE WHEN EXISTS (SELECT 1 FROM t_party WHERE c_id = @id) THEN 1 ELSE 0 END
    WHEN 'POLICY' THEN CASE WHEN EXISTS (SELECT 1 FROM t_policy WHERE c_id = @id) THEN 1 ELSE 0 END
    ELSE CASE WHEN EXISTS (SELECT 1 FROM t_sys_auth WHERE c_id = @id) THEN 1 ELSE 0 END END;
END
GO
-- all authorizations and qualification assignments by item type
CREATE OR ALTER VIEW v_acl AS
SELECT 'OBJECT' AS c_itemtype, c_objid AS c_itemid, c_partyid, c_auth FROM t_obj_acl UNION ALL
SELECT 'FOLDER', c_folderid, c_partyid, c_auth FROM t_fol_acl UNION ALL
SELECT 'PACKAGE', c_packid, c_partyid, c_auth FROM t_pck_acl UNION ALL
SELECT 'PARTY', c_authptyid, c_partyid, c_auth FROM t_pty_acl UNION ALL
SELECT 'POLICY', c_policyid, c_partyid, c_auth FROM t_pol_acl UNION ALL
SELECT 'SYSTEM', c_authid, c_partyid, c_auth FROM t_sys_acl
GO
CREATE OR ALTER VIEW v_qlass AS
SELECT 'OBJECT' AS c_itemtype, c_objid AS c_itemid, c_partyid, c_qualiid FROM t_obj_qlass UNION ALL
SELECT 'FOLDER', c_folderid, c_partyid, c_qualiid FROM t_fol_qlass UNION ALL
SELECT 'POLICY', c_policyid, c_partyid, c_qualiid FROM t_pol_qlass
GO
-- a party with its names: id, name, type, descr, externalid, pwdhash, pwdsalt, inactive, lastactive, crtd_by, crtd_on, mdfd_by, mdfd_on
CREATE OR ALTER VIEW v_party AS
SELECT pi.c_id, pi.c_name, py.c_type, pi.c_descr, py.c_externalid, py.c_pwdhash, py.c_pwdsalt, py.c_inactive, py.c_lastactive,
  pc.c_name AS c_crtd_by, py.c_crtd_on, pm.c_name AS c_mdfd_by, py.c_mdfd_on
FROM t_partyinfo pi JOIN t_party py ON py.c_id = pi.c_id LEFT JOIN t_partyinfo pc ON pc.c_id = py.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = py.c_mdfd_by
GO
-- an object row of the object lists: id, type, folder, name, descr, crtd_by, crtd_on, mdfd_by, mdfd_on, lckd_by, lckd_on
CREATE OR ALTER VIEW v_objrec AS
SELECT oi.c_id, oi.c_objtypeid, oi.c_folderid, oi.c_name, oi.c_descr, pc.c_name AS c_crtd_by, oi.c_crtd_on, pm.c_name AS c_mdfd_by, oi.c_mdfd_on,
  pl.c_name AS c_lckd_by, lk.c_timestamp AS c_lckd_on
FROM t_objinst oi LEFT JOIN t_partyinfo pc ON pc.c_id = oi.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = oi.c_mdfd_by
LEFT JOIN t_lock lk ON lk.c_objid = oi.c_id LEFT JOIN t_partyinfo pl ON pl.c_id = lk.c_userid
GO
-- The server's clock (not the transaction's start time): callers wait inside a transaction until it moves on.
CREATE OR ALTER PROCEDURE up_spdm_spdm_utcdatetime @timestamp DATETIME OUTPUT AS
BEGIN
  SET @timestamp = GETUTCDATE();
END
GO
-- The model timestamp (read by the SDK's model cache) follows every change to the object types and their inheritance.
CREATE OR ALTER TRIGGER tr_t_objtype_ts ON t_objtype AFTER INSERT, UPDATE, DELETE AS
BEGIN
  SET NOCOUNT ON;
  UPDATE t_scmts SET c_timestamp = GETUTCDATE() WHERE c_id = 'MODEL';
  IF @@ROWCOUNT = 0 INSERT INTO t_scmts (c_id, c_timestamp) VALUES ('MODEL', GETUTCDATE());
END
GO
CREATE OR ALTER TRIGGER tr_t_inherit_ts ON t_inherit AFTER INSERT, UPDATE, DELETE AS
BEGIN
  SET NOCOUNT ON;
  UPDATE t_scmts SET c_timestamp = GETUTCDATE() WHERE c_id = 'MODEL';
  IF @@ROWCOUNT = 0 INSERT INTO t_scmts (c_id, c_timestamp) VALUES ('MODEL', GETUTCDATE());
END
GO
CREATE OR ALTER PROCEDURE up_spdm_get_db_stats @folder_count INT OUTPUT, @object_count INT OUTPUT, @rel_count INT OUTPUT, @attrvalue_count INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @folder_count = COUNT(*) FROM t_folder;
  SELECT @object_count = COUNT(*) FROM t_objinst;
  SELECT @rel_count = COUNT(*) FROM t_relinst;
  SELECT @attrvalue_count = (SELECT COUNT(*) FROM t_attrinst) + (SELECT COUNT(*) FROM t_attrinst_int) + (SELECT COUNT(*) FROM t_attrinst_real) + (SELECT COUNT(*) FROM t_attrinst_date);
END
GO
-- packages
CREATE OR ALTER PROCEDURE up_spdm_package_create @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @version VARCHAR(64), @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF EXISTS (SELECT 1 FROM t_package WHERE c_name = @name) BEGIN RAISERROR('PDTX_SCM_PACKG_AEX', 16, 1); RETURN; END;
  INSERT INTO t_package (c_name, c_dispname, c_descr, c_version) VALUES (@name, ISNULL(@dispname, ''), ISNULL(@descr, ''), ISNULL(@version, ''));
  SET @id = SCOPE_IDENTITY();
END
GO
CREATE OR ALTER PROCEDURE up_spdm_package_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_PACKG_NEX', 16, 1); RETURN; END;
  DELETE FROM t_packdepend WHERE c_deptgtid = @id;
  DELETE FROM t_package WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_package_update @id INT, @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @version VARCHAR(64) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_PACKG_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_package WHERE c_name = @name AND c_id <> @id) BEGIN RAISERROR('PDTX_SCM_PACKG_AEX', 16, 1); RETURN; END;
  UPDATE t_package SET c_name = @name, c_dispname = ISNULL(@dispname, ''), c_descr = ISNULL(@descr, ''), c_version = ISNULL(@version, '') WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_package_getdetail @id INT, @name VARCHAR(128) OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT, @version VARCHAR(64) OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @name = c_name, @dispname = c_dispname, @descr = c_descr, @version = c_version FROM t_package WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_package_getdetail_bn @name VARCHAR(128), @id INT OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT, @version VARCHAR(64) OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = c_id, @dispname = c_dispname, @descr = c_descr, @version = c_version FROM t_package WHERE c_name = @name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_package_getlist AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_id, c_name, c_dispname, c_descr, c_version FROM t_package ORDER BY c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_package_dpcy_add @id INT, @tgtid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_PACKG_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @tgtid) BEGIN RAISERROR('PDTX_SCM_PKTGT_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_packdepend WHERE c_depsrcid = @id AND c_deptgtid = @tgtid) BEGIN RAISERROR('PDTX_SCM_PKDPC_AEX', 16, 1); RETURN; END;
  INSERT INTO t_packdepend (c_depsrcid, c_deptgtid) VALUES (@id, @tgtid);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_package_dpcy_remove @id INT, @tgtid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_PACKG_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @tgtid) BEGIN RAISERROR('PDTX_SCM_PKTGT_NEX', 16, 1); RETURN; END;
  DELETE FROM t_packdepend WHERE c_depsrcid = @id AND c_deptgtid = @tgtid;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_SCM_PKDPC_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_package_dpcy_getlist @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_PACKG_NEX', 16, 1); RETURN; END;
  SELECT p.c_id, p.c_name, p.c_dispname, p.c_descr, p.c_version FROM t_packdepend d JOIN t_package p ON p.c_id = d.c_deptgtid WHERE d.c_depsrcid = @id ORDER BY p.c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_package_getdependent @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_PACKG_NEX', 16, 1); RETURN; END;
  SELECT p.c_id, p.c_name, p.c_dispname, p.c_descr, p.c_version FROM t_packdepend d JOIN t_package p ON p.c_id = d.c_depsrcid WHERE d.c_deptgtid = @id ORDER BY p.c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_package_getattrtypes @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_id, c_name, c_dispname, c_descr, c_type, c_uom, c_rangespec, c_packid FROM t_attrtype WHERE c_packid = @id ORDER BY c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_package_getobjtypes @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_id, c_name, c_dispname, c_descr, c_abstract, c_bulk, c_packid, c_extended FROM t_objtype WHERE c_packid = @id ORDER BY c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_package_getreltypes @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_id, c_name, c_dispname, c_descr, c_descrfrom, c_descrto, c_cardfrom, c_cardto, c_orderedfrom, c_orderedto, c_packid, c_extended
  FROM t_reltype WHERE c_packid = @id ORDER BY c_name;
END
GO
-- attribute types
CREATE OR ALTER PROCEDURE up_spdm_attrtype_create @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @valtype VARCHAR(10), @uom VARCHAR(50), @rangespec NVARCHAR(512),
  @packid INT, @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @packid) BEGIN RAISERROR('PDTX_SCM_PACKG_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_attrtype WHERE c_name = @name) BEGIN RAISERROR('PDTX_SCM_ATRTP_AEX', 16, 1); RETURN; END;
  INSERT INTO t_attrtype (c_name, c_dispname, c_descr, c_type, c_uom, c_rangespec, c_packid)
  VALUES (@name, ISNULL(@dispname, ''), ISNULL(@descr, ''), RTRIM(@valtype), ISNULL(@uom, ''), ISNULL(@rangespec, ''), @packid);
  SET @id = SCOPE_IDENTITY();
END
GO
CREATE OR ALTER PROCEDURE up_spdm_attrtype_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_ATRTP_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_attrdef WHERE c_attrtypeid = @id) OR EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_attrtypeid = @id) BEGIN RAISERROR('PDTX_SCM_ATRTP_RFD', 16, 1); RETURN; END;
  DELETE FROM t_attrtype WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_attrtype_update @id INT, @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @uom VARCHAR(50), @rangespec NVARCHAR(512) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_ATRTP_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_attrtype WHERE c_name = @name AND c_id <> @id) BEGIN RAISERROR('PDTX_SCM_ATRTP_AEX', 16, 1); RETURN; END;
  UPDATE t_attrtype SET c_name = @name, c_dispname = ISNULL(@dispname, ''), c_descr = ISNULL(@descr, ''), c_uom = ISNULL(@uom, ''), c_rangespec = ISNULL(@rangespec, '') WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_attrtype_movetopack @id INT, @packid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_ATRTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @packid) BEGIN RAISERROR('PDTX_SCM_PACKG_NEX', 16, 1); RETURN; END;
  UPDATE t_attrtype SET c_packid = @packid WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_attrtype_getdetail @id INT, @name VARCHAR(128) OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT, @valtype VARCHAR(10) OUTPUT,
  @uom VARCHAR(50) OUTPUT, @rangespec NVARCHAR(512) OUTPUT, @packid INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @name = c_name, @dispname = c_dispname, @descr = c_descr, @valtype = c_type, @uom = c_uom, @rangespec = c_rangespec, @packid = c_packid FROM t_attrtype WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_attrtype_getdetail_byname @name VARCHAR(128), @id INT OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT, @valtype VARCHAR(10) OUTPUT,
  @uom VARCHAR(50) OUTPUT, @rangespec NVARCHAR(512) OUTPUT, @packid INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = c_id, @dispname = c_dispname, @descr = c_descr, @valtype = c_type, @uom = c_uom, @rangespec = c_rangespec, @packid = c_packid FROM t_attrtype WHERE c_name = @name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_attrtype_getlist AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_id, c_name, c_dispname, c_descr, c_type, c_uom, c_rangespec, c_packid FROM t_attrtype ORDER BY c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_attrtype_add_enum @atid INT, @value NVARCHAR(256), @pos INT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @max INT;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = @atid) BEGIN RAISERROR('PDTX_SCM_ATRTP_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_attrtype_enum WHERE c_atid = @atid AND c_value = @value) BEGIN RAISERROR('PDTX_SCM_ENMVL_AEX', 16, 1); RETURN; END;
  SELECT @max = ISNULL(MAX(c_pos) + 1, 0) FROM t_attrtype_enum WHERE c_atid = @atid;
  IF @pos IS NULL OR @pos < 0 OR @pos > @max SET @pos = @max;
  UPDATE t_attrtype_enum SET c_pos = c_pos + 1 WHERE c_atid = @atid AND c_pos >= @pos;
  INSERT INTO t_attrtype_enum (c_atid, c_value, c_pos) VALUES (@atid, @value, @pos);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_attrtype_remove_enum @atid INT, @value NVARCHAR(256) AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @pos INT;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = @atid) BEGIN RAISERROR('PDTX_SCM_ATRTP_NEX', 16, 1); RETURN; END;
  SELECT @pos = c_pos FROM t_attrtype_enum WHERE c_atid = @atid AND c_value = @value;
  IF @pos IS NULL BEGIN RAISERROR('PDTX_SCM_ENMVL_NEX', 16, 1); RETURN; END;
  DELETE FROM t_attrtype_enum WHERE c_atid = @atid AND c_value = @value;
  UPDATE t_attrtype_enum SET c_pos = c_pos - 1 WHERE c_atid = @atid AND c_pos > @pos;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_attrtype_enum_setpos @atid INT, @value NVARCHAR(256), @pos INT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @old INT, @max INT;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = @atid) BEGIN RAISERROR('PDTX_SCM_ATRTP_NEX', 16, 1); RETURN; END;
  SELECT @old = c_pos FROM t_attrtype_enum WHERE c_atid = @atid AND c_value = @value;
  IF @old IS NULL BEGIN RAISERROR('PDTX_SCM_ENMVL_NEX', 16, 1); RETURN; END;
  UPDATE t_attrtype_enum SET c_pos = c_pos - 1 WHERE c_atid = @atid AND c_pos > @old;
  SELECT @max = ISNULL(MAX(c_pos) + 1, 0) FROM t_attrtype_enum WHERE c_atid = @atid AND c_value <> @value;
  IF @pos IS NULL OR @pos < 0 OR @pos > @max SET @pos = @max;
  UPDATE t_attrtype_enum SET c_pos = c_pos + 1 WHERE c_atid = @atid AND c_pos >= @pos AND c_value <> @value;
  UPDATE t_attrtype_enum SET c_pos = @pos WHERE c_atid = @atid AND c_value = @value;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_attrtype_get_enums @atid INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_value FROM t_attrtype_enum WHERE c_atid = @atid ORDER BY c_pos;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_attrtype_wul @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_objtypeid, c_attrtypeid, c_id, c_name, c_dispname, c_descr, c_storagetype, c_indexed FROM t_attrdef WHERE c_attrtypeid = @id ORDER BY c_objtypeid, c_pos;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_attrtype_wul_r @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_reltypeid, c_attrtypeid, c_id, c_name, c_dispname, c_descr, c_storagetype, c_indexed FROM t_attrdef_r WHERE c_attrtypeid = @id ORDER BY c_reltypeid, c_pos;
END
GO
-- object types, inheritance, attribute definitions
CREATE OR ALTER PROCEDURE up_spdm_objtypecache_generate AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_objtype_cache;
  -- every type with itself, then the subtypes of the types found, until none is added
  INSERT INTO t_objtype_cache (c_objtypeid, c_subtypeid) SELECT c_id, c_id FROM t_objtype;
  WHILE 1 = 1
  BEGIN
    INSERT INTO t_objtype_cache (c_objtypeid, c_subtypeid) SELECT DISTINCT c.c_objtypeid, i.c_sub FROM t_objtype_cache c JOIN t_inherit i ON i.c_super = c.c_subtypeid
    WHERE NOT EXISTS (SELECT 1 FROM t_objtype_cache x WHERE x.c_objtypeid = c.c_objtypeid AND x.c_subtypeid = i.c_sub);
    IF @@ROWCOUNT = 0 BREAK;
  END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_create @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @abstract BIT, @bulk BIT, @packid INT, @extended BIT, @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @packid) BEGIN RAISERROR('PDTX_SCM_PACKG_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_objtype WHERE c_name = @name) BEGIN RAISERROR('PDTX_SCM_OBJTP_AEX', 16, 1); RETURN; END;
  INSERT INTO t_objtype (c_name, c_dispname, c_descr, c_abstract, c_bulk, c_packid, c_extended)
  VALUES (@name, ISNULL(@dispname, ''), ISNULL(@descr, ''), ISNULL(@abstract, 0), ISNULL(@bulk, 0), @packid, ISNULL(@extended, 0));
  SET @id = SCOPE_IDENTITY();
  INSERT INTO t_objtype_cache (c_objtypeid, c_subtypeid) VALUES (@id, @id);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_OBJTP_NEX', 16, 1); RETURN; END;
  DELETE FROM t_relinst WHERE c_objfromid IN (SELECT c_id FROM t_objinst WHERE c_objtypeid = @id) OR c_objtoid IN (SELECT c_id FROM t_objinst WHERE c_objtypeid = @id);
  DELETE FROM t_objinst WHERE c_objtypeid = @id;
  DELETE FROM t_ann_objinst WHERE c_objtypeid = @id;
  DELETE FROM t_attrdef WHERE c_objtypeid = @id;
  DELETE FROM t_inherit WHERE c_super = @id OR c_sub = @id;
  DELETE FROM t_roletype WHERE c_objtypeid = @id;
  DELETE FROM t_objtype WHERE c_id = @id;
  EXEC up_spdm_objtypecache_generate;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_update @id INT, @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @abstract BIT, @bulk BIT, @extended BIT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_OBJTP_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_objtype WHERE c_name = @name AND c_id <> @id) BEGIN RAISERROR('PDTX_SCM_OBJTP_AEX', 16, 1); RETURN; END;
  UPDATE t_objtype SET c_name = @name, c_dispname = ISNULL(@dispname, ''), c_descr = ISNULL(@descr, ''), c_abstract = ISNULL(@abstract, 0), c_bulk = ISNULL(@bulk, 0),
    c_extended = ISNULL(@extended, 0) WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_movetopack @id INT, @packid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_OBJTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @packid) BEGIN RAISERROR('PDTX_SCM_PACKG_NEX', 16, 1); RETURN; END;
  UPDATE t_objtype SET c_packid = @packid WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_inherit_create @super INT, @sub INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @super) BEGIN RAISERROR('PDTX_SCM_SUPTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @sub) BEGIN RAISERROR('PDTX_SCM_SUBTP_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_inherit WHERE c_super = @super AND c_sub = @sub) BEGIN RAISERROR('PDTX_SCM_INHER_AEX', 16, 1); RETURN; END;
  INSERT INTO t_inherit (c_super, c_sub) VALUES (@super, @sub);
  EXEC up_spdm_objtypecache_generate;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_inherit_delete @super INT, @sub INT AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_inherit WHERE c_super = @super AND c_sub = @sub;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_SCM_INHER_NEX', 16, 1); RETURN; END;
  EXEC up_spdm_objtypecache_generate;
END
GO
-- removes the values of the attributes of @delobjtypeid from the objects of @objtypeid and its subtypes
CREATE OR ALTER PROCEDURE up_spdm_inherit_delete_prep_attrs @objtypeid INT, @delobjtypeid INT AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_attrinst WHERE c_attrdefid IN (SELECT c_id FROM t_attrdef WHERE c_objtypeid = @delobjtypeid)
    AND c_objid IN (SELECT oi.c_id FROM t_objinst oi JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid WHERE otc.c_objtypeid = @objtypeid);
  DELETE FROM t_attrinst_int WHERE c_attrdefid IN (SELECT c_id FROM t_attrdef WHERE c_objtypeid = @delobjtypeid)
    AND c_objid IN (SELECT oi.c_id FROM t_objinst oi JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid WHERE otc.c_objtypeid = @objtypeid);
  DELETE FROM t_attrinst_real WHERE c_attrdefid IN (SELECT c_id FROM t_attrdef WHERE c_objtypeid = @delobjtypeid)
    AND c_objid IN (SELECT oi.c_id FROM t_objinst oi JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid WHERE otc.c_objtypeid = @objtypeid);
  DELETE FROM t_attrinst_date WHERE c_attrdefid IN (SELECT c_id FROM t_attrdef WHERE c_objtypeid = @delobjtypeid)
    AND c_objid IN (SELECT oi.c_id FROM t_objinst oi JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid WHERE otc.c_objtypeid = @objtypeid);
END
GO
-- removes the relationships of @reltypeid whose end in @direction is an object of @objtypeid or its subtypes
CREATE OR ALTER PROCEDURE up_spdm_inherit_delete_prep_rels @objtypeid INT, @reltypeid INT, @direction VARCHAR(10) AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_relinst WHERE c_reltypeid = @reltypeid AND (CASE WHEN UPPER(RTRIM(@direction)) = 'FROM' THEN c_objfromid ELSE c_objtoid END) IN
    (SELECT oi.c_id FROM t_objinst oi JOIN t_objtype_cache otc ON oi.c_objtypeid = otc.c_subtypeid WHERE otc.c_objtypeid = @objtypeid);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_getdetail @id INT, @name VARCHAR(128) OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT, @abstract BIT OUTPUT, @bulk BIT OUTPUT,
  @packid INT OUTPUT, @extended BIT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @name = c_name, @dispname = c_dispname, @descr = c_descr, @abstract = c_abstract, @bulk = c_bulk, @packid = c_packid, @extended = c_extended FROM t_objtype WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_getdetail_byname @name VARCHAR(128), @id INT OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT, @abstract BIT OUTPUT, @bulk BIT OUTPUT,
  @packid INT OUTPUT, @extended BIT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = c_id, @dispname = c_dispname, @descr = c_descr, @abstract = c_abstract, @bulk = c_bulk, @packid = c_packid, @extended = c_extended FROM t_objtype WHERE c_name = @name;
END
GO
-- @role: BASE and SUPER the direct supertypes, SUB the direct subtypes, DESC and DESCSELF the descendants, anything else all types
CREATE OR ALTER PROCEDURE up_spdm_objtype_getlist @role VARCHAR(10), @basetypeid INT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @r VARCHAR(10) = UPPER(LTRIM(RTRIM(@role)));
  SELECT c_id, c_name, c_dispname, c_descr, c_abstract, c_bulk, c_packid, c_extended FROM t_objtype ot
  WHERE (@r IN ('BASE', 'SUPER') AND ot.c_id IN (SELECT c_super FROM t_inherit WHERE c_sub = @basetypeid))
    OR (@r = 'SUB' AND ot.c_id IN (SELECT c_sub FROM t_inherit WHERE c_super = @basetypeid))
    OR (@r = 'DESC' AND ot.c_id IN (SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = @basetypeid AND c_subtypeid <> @basetypeid))
    OR (@r = 'DESCSELF' AND ot.c_id IN (SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = @basetypeid))
    OR @r NOT IN ('BASE', 'SUPER', 'SUB', 'DESC', 'DESCSELF')
  ORDER BY c_name;
END
GO
-- the relationship types whose end in @direction (FROM or TO) takes objects of @id
CREATE OR ALTER PROCEDURE up_spdm_objtype_roles_getlist @id INT, @direction VARCHAR(10) AS
BEGIN
  SET NOCOUNT ON;
  SELECT rt.c_id, rt.c_name, rt.c_dispname, rt.c_descr, rt.c_descrfrom, rt.c_descrto, rt.c_cardfrom, rt.c_cardto, rt.c_orderedfrom, rt.c_orderedto, rt.c_packid, rt.c_extended
  FROM t_reltype rt WHERE rt.c_id IN (SELECT ro.c_reltypeid FROM t_roletype ro JOIN t_objtype_cache otc ON ro.c_objtypeid = otc.c_objtypeid
    WHERE otc.c_subtypeid = @id AND ro.c_direction = CASE WHEN UPPER(RTRIM(@direction)) IN ('TO', 'REVERSE') THEN 'TO' ELSE 'FROM' END)
  ORDER BY rt.c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_attrdef_create @objtypeid INT, @attrtypeid INT, @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @storagetype CHAR(1),
  @indexed BIT, @pos INT, @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @max INT;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @objtypeid) BEGIN RAISERROR('PDTX_SCM_OBJTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = @attrtypeid) BEGIN RAISERROR('PDTX_SCM_ATRTP_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_attrdef WHERE c_objtypeid = @objtypeid AND c_name = @name) BEGIN RAISERROR('PDTX_SCM_ATRDF_AEX', 16, 1); RETURN; END;
  SELECT @max = ISNULL(MAX(c_pos) + 1, 0) FROM t_attrdef WHERE c_objtypeid = @objtypeid;
  IF @pos IS NULL OR @pos < 0 OR @pos > @max SET @pos = @max;
  UPDATE t_attrdef SET c_pos = c_pos + 1 WHERE c_objtypeid = @objtypeid AND c_pos >= @pos;
  SET @id = NEXT VALUE FOR s_attrdef;
  INSERT INTO t_attrdef (c_id, c_objtypeid, c_attrtypeid, c_name, c_dispname, c_descr, c_storagetype, c_indexed, c_pos)
  VALUES (@id, @objtypeid, @attrtypeid, @name, ISNULL(@dispname, ''), ISNULL(@descr, ''), ISNULL(@storagetype, 'D'), ISNULL(@indexed, 0), @pos);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_attrdef_delete @objtypeid INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @objtypeid) BEGIN RAISERROR('PDTX_SCM_OBJTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid AND c_objtypeid = @objtypeid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_attrinst WHERE c_attrdefid = @attrdefid;
  DELETE FROM t_attrinst_int WHERE c_attrdefid = @attrdefid;
  DELETE FROM t_attrinst_real WHERE c_attrdefid = @attrdefid;
  DELETE FROM t_attrinst_date WHERE c_attrdefid = @attrdefid;
  UPDATE t_attrdef SET c_pos = c_pos - 1 WHERE c_objtypeid = @objtypeid AND c_pos > (SELECT c_pos FROM t_attrdef WHERE c_id = @attrdefid);
  DELETE FROM t_attrdef WHERE c_id = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_attrdef_update @attrdefid INT, @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @storagetype CHAR(1), @indexed BIT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_attrdef a JOIN t_attrdef b ON b.c_objtypeid = a.c_objtypeid WHERE a.c_id = @attrdefid AND b.c_name = @name AND b.c_id <> a.c_id)
    BEGIN RAISERROR('PDTX_SCM_ATRDF_AEX', 16, 1); RETURN; END;
  UPDATE t_attrdef SET c_name = @name, c_dispname = ISNULL(@dispname, ''), c_descr = ISNULL(@descr, ''), c_storagetype = ISNULL(@storagetype, c_storagetype),
    c_indexed = ISNULL(@indexed, 0) WHERE c_id = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_attrdef_change_attrtype @attrdefid INT, @attrtypeid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = @attrtypeid) BEGIN RAISERROR('PDTX_SCM_ATRTP_NEX', 16, 1); RETURN; END;
  UPDATE t_attrdef SET c_attrtypeid = @attrtypeid WHERE c_id = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_attrdef_setpos @attrdefid INT, @pos INT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @ot INT, @old INT, @max INT;
  SELECT @ot = c_objtypeid, @old = c_pos FROM t_attrdef WHERE c_id = @attrdefid;
  IF @ot IS NULL BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_attrdef SET c_pos = c_pos - 1 WHERE c_objtypeid = @ot AND c_pos > @old;
  SELECT @max = ISNULL(MAX(c_pos) + 1, 0) FROM t_attrdef WHERE c_objtypeid = @ot AND c_id <> @attrdefid;
  IF @pos IS NULL OR @pos < 0 OR @pos > @max SET @pos = @max;
  UPDATE t_attrdef SET c_pos = c_pos + 1 WHERE c_objtypeid = @ot AND c_pos >= @pos AND c_id <> @attrdefid;
  UPDATE t_attrdef SET c_pos = @pos WHERE c_id = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_attrdef_move @attrdefid INT, @objtypeid INT, @pos INT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @ot INT, @old INT, @name VARCHAR(128);
  SELECT @ot = c_objtypeid, @old = c_pos, @name = c_name FROM t_attrdef WHERE c_id = @attrdefid;
  IF @ot IS NULL BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @objtypeid) BEGIN RAISERROR('PDTX_SCM_OBJTP_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_attrdef WHERE c_objtypeid = @objtypeid AND c_name = @name AND c_id <> @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_AEX', 16, 1); RETURN; END;
  UPDATE t_attrdef SET c_pos = c_pos - 1 WHERE c_objtypeid = @ot AND c_pos > @old;
  UPDATE t_attrdef SET c_objtypeid = @objtypeid, c_pos = 2147483647 WHERE c_id = @attrdefid;
  EXEC up_spdm_objtype_attrdef_setpos @attrdefid, @pos;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_attrdef_getlist @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT ad.c_objtypeid, ad.c_attrtypeid, ad.c_id, ad.c_name, ad.c_dispname, ad.c_descr, ad.c_storagetype, ad.c_indexed, ad.c_pos,
    at.c_name, at.c_dispname, at.c_descr, at.c_type, at.c_uom, at.c_rangespec, at.c_packid
  FROM t_attrdef ad JOIN t_attrtype at ON ad.c_attrtypeid = at.c_id WHERE (@id = -1 OR ad.c_objtypeid = @id) ORDER BY ad.c_objtypeid, ad.c_pos;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_objtype_attrdef_getdetail @adid INT, @objtypeid INT OUTPUT, @name VARCHAR(128) OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT,
  @storagetype CHAR(1) OUTPUT, @indexed BIT OUTPUT, @pos INT OUTPUT, @at_id INT OUTPUT, @at_name VARCHAR(128) OUTPUT, @at_dispname NVARCHAR(64) OUTPUT, @at_descr NVARCHAR(256) OUTPUT,
  @at_valtype VARCHAR(10) OUTPUT, @at_uom VARCHAR(50) OUTPUT, @at_rangespec NVARCHAR(512) OUTPUT, @at_packid INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @objtypeid = ad.c_objtypeid, @name = ad.c_name, @dispname = ad.c_dispname, @descr = ad.c_descr, @storagetype = ad.c_storagetype, @indexed = ad.c_indexed, @pos = ad.c_pos,
    @at_id = at.c_id, @at_name = at.c_name, @at_dispname = at.c_dispname, @at_descr = at.c_descr, @at_valtype = at.c_type, @at_uom = at.c_uom, @at_rangespec = at.c_rangespec,
    @at_packid = at.c_packid
  FROM t_attrdef ad JOIN t_attrtype at ON ad.c_attrtypeid = at.c_id WHERE ad.c_id = @adid;
END
GO
-- relationship types
CREATE OR ALTER PROCEDURE up_spdm_reltype_create @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @roledescr_from NVARCHAR(256), @roledescr_to NVARCHAR(256),
  @card_from VARCHAR(10), @card_to VARCHAR(10), @ordered_from BIT, @ordered_to BIT, @packid INT, @extended BIT, @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @packid) BEGIN RAISERROR('PDTX_SCM_PACKG_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_reltype WHERE c_name = @name) BEGIN RAISERROR('PDTX_SCM_RELTP_AEX', 16, 1); RETURN; END;
  INSERT INTO t_reltype (c_name, c_dispname, c_descr, c_descrfrom, c_descrto, c_cardfrom, c_cardto, c_orderedfrom, c_orderedto, c_packid, c_extended)
  VALUES (@name, ISNULL(@dispname, ''), ISNULL(@descr, ''), ISNULL(@roledescr_from, ''), ISNULL(@roledescr_to, ''), RTRIM(@card_from), RTRIM(@card_to),
    ISNULL(@ordered_from, 0), ISNULL(@ordered_to, 0), @packid, ISNULL(@extended, 0));
  SET @id = SCOPE_IDENTITY();
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_RELTP_NEX', 16, 1); RETURN; END;
  DELETE FROM t_relinst WHERE c_reltypeid = @id;
  DELETE FROM t_attrdef_r WHERE c_reltypeid = @id;
  DELETE FROM t_reltype WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_update @id INT, @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @roledescr_from NVARCHAR(256), @roledescr_to NVARCHAR(256),
  @card_from VARCHAR(10), @card_to VARCHAR(10), @ordered_from BIT, @ordered_to BIT, @extended BIT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_RELTP_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_reltype WHERE c_name = @name AND c_id <> @id) BEGIN RAISERROR('PDTX_SCM_RELTP_AEX', 16, 1); RETURN; END;
  UPDATE t_reltype SET c_name = @name, c_dispname = ISNULL(@dispname, ''), c_descr = ISNULL(@descr, ''), c_descrfrom = ISNULL(@roledescr_from, ''),
    c_descrto = ISNULL(@roledescr_to, ''), c_cardfrom = RTRIM(@card_from), c_cardto = RTRIM(@card_to), c_orderedfrom = ISNULL(@ordered_from, 0),
    c_orderedto = ISNULL(@ordered_to, 0), c_extended = ISNULL(@extended, 0) WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_movetopack @id INT, @packid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_RELTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @packid) BEGIN RAISERROR('PDTX_SCM_PACKG_NEX', 16, 1); RETURN; END;
  UPDATE t_reltype SET c_packid = @packid WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_role_create @reltypeid INT, @direction VARCHAR(10), @objtypeid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = @reltypeid) BEGIN RAISERROR('PDTX_SCM_RELTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @objtypeid) BEGIN RAISERROR('PDTX_SCM_OBJTP_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_roletype WHERE c_reltypeid = @reltypeid AND c_objtypeid = @objtypeid AND c_direction = UPPER(RTRIM(@direction)))
    BEGIN RAISERROR('PDTX_SCM_ROLTP_AEX', 16, 1); RETURN; END;
  INSERT INTO t_roletype (c_objtypeid, c_reltypeid, c_direction) VALUES (@objtypeid, @reltypeid, UPPER(RTRIM(@direction)));
END
GO
-- removes the relationships that end at objects of the role's object type (and its subtypes) before the role goes
CREATE OR ALTER PROCEDURE up_spdm_reltype_role_prepare_delete @reltypeid INT, @objtypeid INT, @direction VARCHAR(10) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = @reltypeid) BEGIN RAISERROR('PDTX_SCM_RELTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @objtypeid) BEGIN RAISERROR('PDTX_SCM_OBJTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_roletype WHERE c_reltypeid = @reltypeid AND c_objtypeid = @objtypeid AND c_direction = UPPER(RTRIM(@direction)))
    BEGIN RAISERROR('PDTX_SCM_ROLTP_NEX', 16, 1); RETURN; END;
  EXEC up_spdm_inherit_delete_prep_rels @objtypeid, @reltypeid, @direction;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_role_delete @reltypeid INT, @objtypeid INT, @direction VARCHAR(10) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = @reltypeid) BEGIN RAISERROR('PDTX_SCM_RELTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @objtypeid) BEGIN RAISERROR('PDTX_SCM_OBJTP_NEX', 16, 1); RETURN; END;
  DELETE FROM t_roletype WHERE c_reltypeid = @reltypeid AND c_objtypeid = @objtypeid AND c_direction = UPPER(RTRIM(@direction));
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_SCM_ROLTP_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_getlist AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_id, c_name, c_dispname, c_descr, c_descrfrom, c_descrto, c_cardfrom, c_cardto, c_orderedfrom, c_orderedto, c_packid, c_extended FROM t_reltype ORDER BY c_name;
END
GO
-- the details in the output parameters, the roles (object type, relationship type, direction) as result set
CREATE OR ALTER PROCEDURE up_spdm_reltype_getdetail @id INT, @name VARCHAR(128) OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT, @roledescr_from NVARCHAR(256) OUTPUT,
  @roledescr_to NVARCHAR(256) OUTPUT, @card_from VARCHAR(10) OUTPUT, @card_to VARCHAR(10) OUTPUT, @ordered_from BIT OUTPUT, @ordered_to BIT OUTPUT, @packid INT OUTPUT, @extended BIT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @name = c_name, @dispname = c_dispname, @descr = c_descr, @roledescr_from = c_descrfrom, @roledescr_to = c_descrto, @card_from = c_cardfrom, @card_to = c_cardto,
    @ordered_from = c_orderedfrom, @ordered_to = c_orderedto, @packid = c_packid, @extended = c_extended FROM t_reltype WHERE c_id = @id;
  SELECT c_objtypeid, c_reltypeid, c_direction FROM t_roletype WHERE c_reltypeid = @id ORDER BY c_direction, c_objtypeid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_getdetail_byname @name VARCHAR(128), @id INT OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT, @roledescr_from NVARCHAR(256) OUTPUT,
  @roledescr_to NVARCHAR(256) OUTPUT, @card_from VARCHAR(10) OUTPUT, @card_to VARCHAR(10) OUTPUT, @ordered_from BIT OUTPUT, @ordered_to BIT OUTPUT, @packid INT OUTPUT, @extended BIT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = c_id, @dispname = c_dispname, @descr = c_descr, @roledescr_from = c_descrfrom, @roledescr_to = c_descrto, @card_from = c_cardfrom, @card_to = c_cardto,
    @ordered_from = c_orderedfrom, @ordered_to = c_orderedto, @packid = c_packid, @extended = c_extended FROM t_reltype WHERE c_name = @name;
  SELECT c_objtypeid, c_reltypeid, c_direction FROM t_roletype WHERE c_reltypeid = @id ORDER BY c_direction, c_objtypeid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_attrdef_create @reltypeid INT, @attrtypeid INT, @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @storagetype CHAR(1),
  @indexed BIT, @pos INT, @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @max INT;
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = @reltypeid) BEGIN RAISERROR('PDTX_SCM_RELTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = @attrtypeid) BEGIN RAISERROR('PDTX_SCM_ATRTP_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_reltypeid = @reltypeid AND c_name = @name) BEGIN RAISERROR('PDTX_SCM_ATRDF_AEX', 16, 1); RETURN; END;
  SELECT @max = ISNULL(MAX(c_pos) + 1, 0) FROM t_attrdef_r WHERE c_reltypeid = @reltypeid;
  IF @pos IS NULL OR @pos < 0 OR @pos > @max SET @pos = @max;
  UPDATE t_attrdef_r SET c_pos = c_pos + 1 WHERE c_reltypeid = @reltypeid AND c_pos >= @pos;
  SET @id = NEXT VALUE FOR s_attrdef;
  INSERT INTO t_attrdef_r (c_id, c_reltypeid, c_attrtypeid, c_name, c_dispname, c_descr, c_storagetype, c_indexed, c_pos)
  VALUES (@id, @reltypeid, @attrtypeid, @name, ISNULL(@dispname, ''), ISNULL(@descr, ''), ISNULL(@storagetype, 'D'), ISNULL(@indexed, 0), @pos);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_attrdef_delete @reltypeid INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = @reltypeid) BEGIN RAISERROR('PDTX_SCM_RELTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = @attrdefid AND c_reltypeid = @reltypeid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_attrinst_r WHERE c_attrdefid = @attrdefid;
  DELETE FROM t_attrinst_r_int WHERE c_attrdefid = @attrdefid;
  DELETE FROM t_attrinst_r_real WHERE c_attrdefid = @attrdefid;
  DELETE FROM t_attrinst_r_date WHERE c_attrdefid = @attrdefid;
  UPDATE t_attrdef_r SET c_pos = c_pos - 1 WHERE c_reltypeid = @reltypeid AND c_pos > (SELECT c_pos FROM t_attrdef_r WHERE c_id = @attrdefid);
  DELETE FROM t_attrdef_r WHERE c_id = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_attrdef_update @attrdefid INT, @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @storagetype CHAR(1), @indexed BIT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_attrdef_r a JOIN t_attrdef_r b ON b.c_reltypeid = a.c_reltypeid WHERE a.c_id = @attrdefid AND b.c_name = @name AND b.c_id <> a.c_id)
    BEGIN RAISERROR('PDTX_SCM_ATRDF_AEX', 16, 1); RETURN; END;
  UPDATE t_attrdef_r SET c_name = @name, c_dispname = ISNULL(@dispname, ''), c_descr = ISNULL(@descr, ''), c_storagetype = ISNULL(@storagetype, c_storagetype),
    c_indexed = ISNULL(@indexed, 0) WHERE c_id = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_attrdef_change_attrtype @attrdefid INT, @attrtypeid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = @attrtypeid) BEGIN RAISERROR('PDTX_SCM_ATRTP_NEX', 16, 1); RETURN; END;
  UPDATE t_attrdef_r SET c_attrtypeid = @attrtypeid WHERE c_id = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_attrdef_setpos @attrdefid INT, @pos INT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @rt INT, @old INT, @max INT;
  SELECT @rt = c_reltypeid, @old = c_pos FROM t_attrdef_r WHERE c_id = @attrdefid;
  IF @rt IS NULL BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_attrdef_r SET c_pos = c_pos - 1 WHERE c_reltypeid = @rt AND c_pos > @old;
  SELECT @max = ISNULL(MAX(c_pos) + 1, 0) FROM t_attrdef_r WHERE c_reltypeid = @rt AND c_id <> @attrdefid;
  IF @pos IS NULL OR @pos < 0 OR @pos > @max SET @pos = @max;
  UPDATE t_attrdef_r SET c_pos = c_pos + 1 WHERE c_reltypeid = @rt AND c_pos >= @pos AND c_id <> @attrdefid;
  UPDATE t_attrdef_r SET c_pos = @pos WHERE c_id = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_attrdef_getlist @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT ad.c_reltypeid, ad.c_attrtypeid, ad.c_id, ad.c_name, ad.c_dispname, ad.c_descr, ad.c_storagetype, ad.c_indexed, ad.c_pos,
    at.c_name, at.c_dispname, at.c_descr, at.c_type, at.c_uom, at.c_rangespec, at.c_packid
  FROM t_attrdef_r ad JOIN t_attrtype at ON ad.c_attrtypeid = at.c_id WHERE (@id = -1 OR ad.c_reltypeid = @id) ORDER BY ad.c_reltypeid, ad.c_pos;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_reltype_attrdef_getdetail @adid INT, @reltypeid INT OUTPUT, @name VARCHAR(128) OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT,
  @storagetype CHAR(1) OUTPUT, @indexed BIT OUTPUT, @pos INT OUTPUT, @at_id INT OUTPUT, @at_name VARCHAR(128) OUTPUT, @at_dispname NVARCHAR(64) OUTPUT, @at_descr NVARCHAR(256) OUTPUT,
  @at_valtype VARCHAR(10) OUTPUT, @at_uom VARCHAR(50) OUTPUT, @at_rangespec NVARCHAR(512) OUTPUT, @at_packid INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @reltypeid = ad.c_reltypeid, @name = ad.c_name, @dispname = ad.c_dispname, @descr = ad.c_descr, @storagetype = ad.c_storagetype, @indexed = ad.c_indexed, @pos = ad.c_pos,
    @at_id = at.c_id, @at_name = at.c_name, @at_dispname = at.c_dispname, @at_descr = at.c_descr, @at_valtype = at.c_type, @at_uom = at.c_uom, @at_rangespec = at.c_rangespec,
    @at_packid = at.c_packid
  FROM t_attrdef_r ad JOIN t_attrtype at ON ad.c_attrtypeid = at.c_id WHERE ad.c_id = @adid;
END
GO
-- attribute values of objects (string, integer and boolean, real, date tables)
CREATE OR ALTER PROCEDURE up_spdm_obj_setattrval @id INT, @attrdefid INT, @value NVARCHAR(256) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_attrinst SET c_value = @value WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  IF @@ROWCOUNT = 0 INSERT INTO t_attrinst (c_objid, c_attrdefid, c_value) VALUES (@id, @attrdefid, @value);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_setattrval_int @id INT, @attrdefid INT, @value BIGINT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_attrinst_int SET c_value = @value WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  IF @@ROWCOUNT = 0 INSERT INTO t_attrinst_int (c_objid, c_attrdefid, c_value) VALUES (@id, @attrdefid, @value);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_setattrval_real @id INT, @attrdefid INT, @value FLOAT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_attrinst_real SET c_value = @value WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  IF @@ROWCOUNT = 0 INSERT INTO t_attrinst_real (c_objid, c_attrdefid, c_value) VALUES (@id, @attrdefid, @value);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_setattrval_date @id INT, @attrdefid INT, @value DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_attrinst_date SET c_value = @value WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  IF @@ROWCOUNT = 0 INSERT INTO t_attrinst_date (c_objid, c_attrdefid, c_value) VALUES (@id, @attrdefid, @value);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_removeattrval @id INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_attrinst WHERE c_objid = @id AND c_attrdefid = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_removeattrval_int @id INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_attrinst_int WHERE c_objid = @id AND c_attrdefid = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_removeattrval_real @id INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_attrinst_real WHERE c_objid = @id AND c_attrdefid = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_removeattrval_date @id INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_attrinst_date WHERE c_objid = @id AND c_attrdefid = @attrdefid;
END
GO
-- four result sets: string, integer, real, date values
CREATE OR ALTER PROCEDURE up_spdm_obj_getattrvals @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_attrdefid, c_value FROM t_attrinst WHERE c_objid = @id ORDER BY c_attrdefid;
  SELECT c_attrdefid, c_value FROM t_attrinst_int WHERE c_objid = @id ORDER BY c_attrdefid;
  SELECT c_attrdefid, c_value FROM t_attrinst_real WHERE c_objid = @id ORDER BY c_attrdefid;
  SELECT c_attrdefid, c_value FROM t_attrinst_date WHERE c_objid = @id ORDER BY c_attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_getattrval @id INT, @attrdefid INT, @valuetype VARCHAR(10), @value_string NVARCHAR(256) OUTPUT, @value_integer BIGINT OUTPUT,
  @value_real FLOAT OUTPUT, @value_date DATETIME OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @value_string = c_value FROM t_attrinst WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  SELECT @value_integer = c_value FROM t_attrinst_int WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  SELECT @value_real = c_value FROM t_attrinst_real WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  SELECT @value_date = c_value FROM t_attrinst_date WHERE c_objid = @id AND c_attrdefid = @attrdefid;
END
GO
-- attribute values of relationships (string, integer and boolean, real, date tables)
CREATE OR ALTER PROCEDURE up_spdm_rel_setattrval @id INT, @attrdefid INT, @value NVARCHAR(256) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_relinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_RELTN_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_attrinst_r SET c_value = @value WHERE c_relid = @id AND c_attrdefid = @attrdefid;
  IF @@ROWCOUNT = 0 INSERT INTO t_attrinst_r (c_relid, c_attrdefid, c_value) VALUES (@id, @attrdefid, @value);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_rel_setattrval_int @id INT, @attrdefid INT, @value BIGINT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_relinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_RELTN_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_attrinst_r_int SET c_value = @value WHERE c_relid = @id AND c_attrdefid = @attrdefid;
  IF @@ROWCOUNT = 0 INSERT INTO t_attrinst_r_int (c_relid, c_attrdefid, c_value) VALUES (@id, @attrdefid, @value);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_rel_setattrval_real @id INT, @attrdefid INT, @value FLOAT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_relinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_RELTN_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_attrinst_r_real SET c_value = @value WHERE c_relid = @id AND c_attrdefid = @attrdefid;
  IF @@ROWCOUNT = 0 INSERT INTO t_attrinst_r_real (c_relid, c_attrdefid, c_value) VALUES (@id, @attrdefid, @value);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_rel_setattrval_date @id INT, @attrdefid INT, @value DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_relinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_RELTN_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_attrinst_r_date SET c_value = @value WHERE c_relid = @id AND c_attrdefid = @attrdefid;
  IF @@ROWCOUNT = 0 INSERT INTO t_attrinst_r_date (c_relid, c_attrdefid, c_value) VALUES (@id, @attrdefid, @value);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_rel_removeattrval @id INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_relinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_RELTN_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_attrinst_r WHERE c_relid = @id AND c_attrdefid = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_rel_removeattrval_int @id INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_relinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_RELTN_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_attrinst_r_int WHERE c_relid = @id AND c_attrdefid = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_rel_removeattrval_real @id INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_relinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_RELTN_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_attrinst_r_real WHERE c_relid = @id AND c_attrdefid = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_rel_removeattrval_date @id INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_relinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_RELTN_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_attrinst_r_date WHERE c_relid = @id AND c_attrdefid = @attrdefid;
END
GO
-- four result sets: string, integer, real, date values
CREATE OR ALTER PROCEDURE up_spdm_rel_getattrvals @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_attrdefid, c_value FROM t_attrinst_r WHERE c_relid = @id ORDER BY c_attrdefid;
  SELECT c_attrdefid, c_value FROM t_attrinst_r_int WHERE c_relid = @id ORDER BY c_attrdefid;
  SELECT c_attrdefid, c_value FROM t_attrinst_r_real WHERE c_relid = @id ORDER BY c_attrdefid;
  SELECT c_attrdefid, c_value FROM t_attrinst_r_date WHERE c_relid = @id ORDER BY c_attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_rel_getattrval @id INT, @attrdefid INT, @valuetype VARCHAR(10), @value_string NVARCHAR(256) OUTPUT, @value_integer BIGINT OUTPUT,
  @value_real FLOAT OUTPUT, @value_date DATETIME OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @value_string = c_value FROM t_attrinst_r WHERE c_relid = @id AND c_attrdefid = @attrdefid;
  SELECT @value_integer = c_value FROM t_attrinst_r_int WHERE c_relid = @id AND c_attrdefid = @attrdefid;
  SELECT @value_real = c_value FROM t_attrinst_r_real WHERE c_relid = @id AND c_attrdefid = @attrdefid;
  SELECT @value_date = c_value FROM t_attrinst_r_date WHERE c_relid = @id AND c_attrdefid = @attrdefid;
END
GO
-- attribute values of annotations (string, integer and boolean, real, date tables)
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_setattrval @id INT, @attrdefid INT, @value NVARCHAR(256) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_ann_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_ANOBJ_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_ann_attrinst SET c_value = @value WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  IF @@ROWCOUNT = 0 INSERT INTO t_ann_attrinst (c_objid, c_attrdefid, c_value) VALUES (@id, @attrdefid, @value);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_setattrval_int @id INT, @attrdefid INT, @value BIGINT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_ann_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_ANOBJ_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_ann_attrinst_int SET c_value = @value WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  IF @@ROWCOUNT = 0 INSERT INTO t_ann_attrinst_int (c_objid, c_attrdefid, c_value) VALUES (@id, @attrdefid, @value);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_setattrval_real @id INT, @attrdefid INT, @value FLOAT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_ann_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_ANOBJ_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_ann_attrinst_real SET c_value = @value WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  IF @@ROWCOUNT = 0 INSERT INTO t_ann_attrinst_real (c_objid, c_attrdefid, c_value) VALUES (@id, @attrdefid, @value);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_setattrval_date @id INT, @attrdefid INT, @value DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_ann_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_ANOBJ_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  UPDATE t_ann_attrinst_date SET c_value = @value WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  IF @@ROWCOUNT = 0 INSERT INTO t_ann_attrinst_date (c_objid, c_attrdefid, c_value) VALUES (@id, @attrdefid, @value);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_removeattrval @id INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_ann_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_ANOBJ_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_ann_attrinst WHERE c_objid = @id AND c_attrdefid = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_removeattrval_int @id INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_ann_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_ANOBJ_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_ann_attrinst_int WHERE c_objid = @id AND c_attrdefid = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_removeattrval_real @id INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_ann_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_ANOBJ_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_ann_attrinst_real WHERE c_objid = @id AND c_attrdefid = @attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_removeattrval_date @id INT, @attrdefid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_ann_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_ANOBJ_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @attrdefid) BEGIN RAISERROR('PDTX_SCM_ATRDF_NEX', 16, 1); RETURN; END;
  DELETE FROM t_ann_attrinst_date WHERE c_objid = @id AND c_attrdefid = @attrdefid;
END
GO
-- four result sets: string, integer, real, date values
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_getattrvals @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_attrdefid, c_value FROM t_ann_attrinst WHERE c_objid = @id ORDER BY c_attrdefid;
  SELECT c_attrdefid, c_value FROM t_ann_attrinst_int WHERE c_objid = @id ORDER BY c_attrdefid;
  SELECT c_attrdefid, c_value FROM t_ann_attrinst_real WHERE c_objid = @id ORDER BY c_attrdefid;
  SELECT c_attrdefid, c_value FROM t_ann_attrinst_date WHERE c_objid = @id ORDER BY c_attrdefid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_getattrval @id INT, @attrdefid INT, @valuetype VARCHAR(10), @value_string NVARCHAR(256) OUTPUT, @value_integer BIGINT OUTPUT,
  @value_real FLOAT OUTPUT, @value_date DATETIME OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @value_string = c_value FROM t_ann_attrinst WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  SELECT @value_integer = c_value FROM t_ann_attrinst_int WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  SELECT @value_real = c_value FROM t_ann_attrinst_real WHERE c_objid = @id AND c_attrdefid = @attrdefid;
  SELECT @value_date = c_value FROM t_ann_attrinst_date WHERE c_objid = @id AND c_attrdefid = @attrdefid;
END
GO
-- objects
CREATE OR ALTER PROCEDURE up_spdm_obj_create @objtypeid INT, @folderid INT, @name NVARCHAR(256), @descr NVARCHAR(256), @userid INT, @timestamp DATETIME, @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = @folderid) BEGIN RAISERROR('PDTX_INS_FOLDR_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @objtypeid) BEGIN RAISERROR('PDTX_SCM_OBJTP_NEX', 16, 1); RETURN; END;
  SET @timestamp = ISNULL(@timestamp, GETUTCDATE());
  INSERT INTO t_objinst (c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
  VALUES (@objtypeid, @folderid, @name, ISNULL(@descr, ''), @userid, @timestamp, @userid, @timestamp);
  SET @id = SCOPE_IDENTITY();
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  DELETE FROM t_relinst WHERE c_objfromid = @id OR c_objtoid = @id;
  DELETE FROM t_objinst WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_change_type @id INT, @otid INT, @userid INT, @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @otid) BEGIN RAISERROR('PDTX_SCM_OBJTP_NEX', 16, 1); RETURN; END;
  UPDATE t_objinst SET c_objtypeid = @otid, c_mdfd_by = @userid, c_mdfd_on = ISNULL(@timestamp, GETUTCDATE()) WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_update @id INT, @name NVARCHAR(256), @descr NVARCHAR(256), @userid INT, @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  UPDATE t_objinst SET c_name = @name, c_descr = ISNULL(@descr, ''), c_mdfd_by = @userid, c_mdfd_on = ISNULL(@timestamp, GETUTCDATE()) WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_touch @id INT, @userid INT, @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  UPDATE t_objinst SET c_mdfd_by = @userid, c_mdfd_on = ISNULL(@timestamp, GETUTCDATE()) WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_move @id INT, @folderid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = @folderid) BEGIN RAISERROR('PDTX_INS_FOLDR_NEX', 16, 1); RETURN; END;
  UPDATE t_objinst SET c_folderid = @folderid WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_getdetail @id INT, @objtypeid INT OUTPUT, @folderid INT OUTPUT, @name NVARCHAR(256) OUTPUT, @descr NVARCHAR(256) OUTPUT, @crtd_by VARCHAR(128) OUTPUT,
  @crtd_on DATETIME OUTPUT, @mdfd_by VARCHAR(128) OUTPUT, @mdfd_on DATETIME OUTPUT, @lckd_by VARCHAR(128) OUTPUT, @lckd_on DATETIME OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @objtypeid = c_objtypeid, @folderid = c_folderid, @name = c_name, @descr = c_descr, @crtd_by = c_crtd_by, @crtd_on = c_crtd_on, @mdfd_by = c_mdfd_by, @mdfd_on = c_mdfd_on,
    @lckd_by = c_lckd_by, @lckd_on = c_lckd_on FROM v_objrec WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_lock @id INT, @userid INT, @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_lock WHERE c_objid = @id) BEGIN RAISERROR('PDTX_INS_OBJLK_AEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  INSERT INTO t_lock (c_objid, c_userid, c_timestamp) VALUES (@id, @userid, ISNULL(@timestamp, GETUTCDATE()));
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_release @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  DELETE FROM t_lock WHERE c_objid = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_OBJLK_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_get_lock @id INT, @username VARCHAR(128) OUTPUT, @timestamp DATETIME OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @username = pi.c_name, @timestamp = lk.c_timestamp FROM t_lock lk JOIN t_partyinfo pi ON pi.c_id = lk.c_userid WHERE lk.c_objid = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_obj_getlockedbyuser @username VARCHAR(128) AS
BEGIN
  SET NOCOUNT ON;
  SELECT oi.c_id, oi.c_objtypeid, ot.c_name, ot.c_dispname, oi.c_folderid, oi.c_name, oi.c_descr, pi.c_name, lk.c_timestamp
  FROM t_lock lk JOIN t_partyinfo pi ON pi.c_id = lk.c_userid JOIN t_objinst oi ON oi.c_id = lk.c_objid JOIN t_objtype ot ON ot.c_id = oi.c_objtypeid
  WHERE pi.c_name = @username ORDER BY oi.c_name;
END
GO
-- the relationships at an object: FORWARD those going out of it, REVERSE those coming in; @reltypeid 0 or less: all types
CREATE OR ALTER PROCEDURE up_spdm_obj_getrels @id INT, @reltypeid INT, @direction VARCHAR(10) AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @rev BIT = dbo.uf_isrev(@direction);
  SELECT ri.c_reltypeid, ri.c_id, ri.c_descr, o.c_id, pc.c_name, ri.c_crtd_on, pm.c_name, ri.c_mdfd_on, o.c_objtypeid, o.c_name, o.c_descr, o.c_folderid,
    o.c_crtd_by, o.c_crtd_on, o.c_mdfd_by, o.c_mdfd_on, o.c_lckd_by, o.c_lckd_on
  FROM t_relinst ri JOIN v_objrec o ON o.c_id = CASE WHEN @rev = 1 THEN ri.c_objfromid ELSE ri.c_objtoid END
  LEFT JOIN t_partyinfo pc ON pc.c_id = ri.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = ri.c_mdfd_by
  WHERE (CASE WHEN @rev = 1 THEN ri.c_objtoid ELSE ri.c_objfromid END) = @id AND (@reltypeid IS NULL OR @reltypeid <= 0 OR ri.c_reltypeid = @reltypeid)
  ORDER BY ri.c_reltypeid, CASE WHEN @rev = 1 THEN ri.c_posto ELSE ri.c_posfrom END, ri.c_id;
END
GO
-- folders
CREATE OR ALTER PROCEDURE up_spdm_folder_create @name NVARCHAR(256), @descr NVARCHAR(256), @parentid INT, @userid INT, @timestamp DATETIME, @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = @parentid) BEGIN RAISERROR('PDTX_INS_PRFLD_NEX', 16, 1); RETURN; END;
  SET @timestamp = ISNULL(@timestamp, GETUTCDATE());
  INSERT INTO t_folder (c_parentid, c_name, c_descr, c_pos, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
  VALUES (@parentid, @name, ISNULL(@descr, ''), (SELECT COUNT(*) FROM t_folder WHERE c_parentid = @parentid AND c_id <> c_parentid), @userid, @timestamp, @userid, @timestamp);
  SET @id = SCOPE_IDENTITY();
END
GO
CREATE OR ALTER PROCEDURE up_spdm_folder_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_FOLDR_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_folder WHERE c_id = @id AND c_parentid = c_id) OR EXISTS (SELECT 1 FROM t_folder WHERE c_parentid = @id AND c_id <> @id)
    OR EXISTS (SELECT 1 FROM t_objinst WHERE c_folderid = @id) BEGIN RAISERROR('PDTX_INS_FOLDR_RFD', 16, 1); RETURN; END;
  DELETE FROM t_folder WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_folder_update @id INT, @name NVARCHAR(256), @descr NVARCHAR(256), @userid INT, @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  UPDATE t_folder SET c_name = @name, c_descr = ISNULL(@descr, ''), c_mdfd_by = @userid, c_mdfd_on = ISNULL(@timestamp, GETUTCDATE()) WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_FOLDR_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_folder_touch @id INT, @userid INT, @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  UPDATE t_folder SET c_mdfd_by = @userid, c_mdfd_on = ISNULL(@timestamp, GETUTCDATE()) WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_FOLDR_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_folder_move @id INT, @newparentid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_FOLDR_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = @newparentid) BEGIN RAISERROR('PDTX_INS_PRFLD_NEX', 16, 1); RETURN; END;
  -- a folder cannot move below itself
  DECLARE @below INT;
  WITH cte (c_id) AS (SELECT @id UNION ALL SELECT f.c_id FROM t_folder f JOIN cte ON f.c_parentid = cte.c_id AND f.c_id <> f.c_parentid)
  SELECT @below = COUNT(*) FROM cte WHERE c_id = @newparentid;
  IF @below > 0 BEGIN RAISERROR('PDTX_INS_FOLDR_RFD', 16, 1); RETURN; END;
  UPDATE t_folder SET c_parentid = @newparentid WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_folder_setpos @id INT, @pos INT AS
BEGIN
  SET NOCOUNT ON;
  UPDATE t_folder SET c_pos = @pos WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_FOLDR_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_folder_getdetail @id INT, @name NVARCHAR(256) OUTPUT, @descr NVARCHAR(256) OUTPUT, @crtd_by VARCHAR(128) OUTPUT, @crtd_on DATETIME OUTPUT,
  @mdfd_by VARCHAR(128) OUTPUT, @mdfd_on DATETIME OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @name = f.c_name, @descr = f.c_descr, @crtd_by = pc.c_name, @crtd_on = f.c_crtd_on, @mdfd_by = pm.c_name, @mdfd_on = f.c_mdfd_on
  FROM t_folder f LEFT JOIN t_partyinfo pc ON pc.c_id = f.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = f.c_mdfd_by WHERE f.c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_folder_get_parent @id INT, @parentid INT OUTPUT, @parentname NVARCHAR(256) OUTPUT, @parentdescr NVARCHAR(256) OUTPUT, @parentcrtd_by VARCHAR(128) OUTPUT,
  @parentcrtd_on DATETIME OUTPUT, @parentmdfd_by VARCHAR(128) OUTPUT, @parentmdfd_on DATETIME OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @parentid = p.c_id, @parentname = p.c_name, @parentdescr = p.c_descr, @parentcrtd_by = pc.c_name, @parentcrtd_on = p.c_crtd_on, @parentmdfd_by = pm.c_name,
    @parentmdfd_on = p.c_mdfd_on
  FROM t_folder f JOIN t_folder p ON p.c_id = f.c_parentid LEFT JOIN t_partyinfo pc ON pc.c_id = p.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = p.c_mdfd_by
  WHERE f.c_id = @id AND f.c_parentid <> f.c_id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_folder_get_children @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT f.c_id, f.c_name, f.c_descr, pc.c_name, f.c_crtd_on, pm.c_name, f.c_mdfd_on
  FROM t_folder f LEFT JOIN t_partyinfo pc ON pc.c_id = f.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = f.c_mdfd_by
  WHERE f.c_parentid = @id AND f.c_id <> @id ORDER BY f.c_pos, f.c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_folder_getobjscount @id INT, @count INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @count = COUNT(*) FROM t_objinst WHERE c_folderid = @id;
END
GO
-- @max_count 0 or less: all objects
CREATE OR ALTER PROCEDURE up_spdm_folder_getobjs @id INT, @max_count INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT TOP (CASE WHEN @max_count > 0 THEN @max_count ELSE 2147483647 END) c_id, c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on, c_lckd_by, c_lckd_on
  FROM v_objrec WHERE c_folderid = @id ORDER BY c_name, c_id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_folder_getobjs_bytype @id INT, @otid INT, @incl_subtypes BIT, @max_count INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT TOP (CASE WHEN @max_count > 0 THEN @max_count ELSE 2147483647 END) c_id, c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on, c_lckd_by, c_lckd_on
  FROM v_objrec WHERE c_folderid = @id AND (c_objtypeid = @otid OR (@incl_subtypes = 1 AND c_objtypeid IN (SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = @otid)))
  ORDER BY c_name, c_id;
END
GO
-- aliases
CREATE OR ALTER PROCEDURE up_spdm_folder_alias_create @aliasid NVARCHAR(256), @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_folder WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_FOLDR_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_alias_folder WHERE c_aliasid = @aliasid) BEGIN RAISERROR('PDTX_INS_ALIAS_AEX', 16, 1); RETURN; END;
  INSERT INTO t_alias_folder (c_aliasid, c_id) VALUES (@aliasid, @id);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_object_alias_create @aliasid NVARCHAR(256), @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_alias_object WHERE c_aliasid = @aliasid) BEGIN RAISERROR('PDTX_INS_ALIAS_AEX', 16, 1); RETURN; END;
  INSERT INTO t_alias_object (c_aliasid, c_id) VALUES (@aliasid, @id);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_folder_alias_delete @aliasid NVARCHAR(256) AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_alias_folder WHERE c_aliasid = @aliasid;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_ALIAS_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_object_alias_delete @aliasid NVARCHAR(256) AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_alias_object WHERE c_aliasid = @aliasid;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_ALIAS_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_folder_alias_getlist @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_aliasid FROM t_alias_folder WHERE c_id = @id ORDER BY c_aliasid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_object_alias_getlist @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_aliasid FROM t_alias_object WHERE c_id = @id ORDER BY c_aliasid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_folder_alias_find @aliasid NVARCHAR(256), @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = c_id FROM t_alias_folder WHERE c_aliasid = @aliasid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_object_alias_find @aliasid NVARCHAR(256), @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = c_id FROM t_alias_object WHERE c_aliasid = @aliasid;
END
GO
-- relationships
CREATE OR ALTER PROCEDURE up_spdm_rel_create @reltypeid INT, @objfromid INT, @objtoid INT, @descr NVARCHAR(256), @posfrom INT, @posto INT, @userid INT, @timestamp DATETIME, @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_reltype WHERE c_id = @reltypeid) BEGIN RAISERROR('PDTX_SCM_RELTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @objfromid) BEGIN RAISERROR('PDTX_INS_OBJFR_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @objtoid) BEGIN RAISERROR('PDTX_INS_OBJTO_NEX', 16, 1); RETURN; END;
  IF @posfrom IS NULL OR @posfrom < 0 SELECT @posfrom = ISNULL(MAX(c_posfrom) + 1, 0) FROM t_relinst WHERE c_objfromid = @objfromid AND c_reltypeid = @reltypeid;
  IF @posto IS NULL OR @posto < 0 SELECT @posto = ISNULL(MAX(c_posto) + 1, 0) FROM t_relinst WHERE c_objtoid = @objtoid AND c_reltypeid = @reltypeid;
  SET @timestamp = ISNULL(@timestamp, GETUTCDATE());
  INSERT INTO t_relinst (c_reltypeid, c_objfromid, c_objtoid, c_descr, c_posfrom, c_posto, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
  VALUES (@reltypeid, @objfromid, @objtoid, ISNULL(@descr, ''), @posfrom, @posto, @userid, @timestamp, @userid, @timestamp);
  SET @id = SCOPE_IDENTITY();
END
GO
CREATE OR ALTER PROCEDURE up_spdm_rel_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_relinst WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_RELTN_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_rel_update @id INT, @descr NVARCHAR(256), @userid INT, @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  UPDATE t_relinst SET c_descr = ISNULL(@descr, ''), c_mdfd_by = @userid, c_mdfd_on = ISNULL(@timestamp, GETUTCDATE()) WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_RELTN_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_rel_touch @id INT, @userid INT, @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  UPDATE t_relinst SET c_mdfd_by = @userid, c_mdfd_on = ISNULL(@timestamp, GETUTCDATE()) WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_RELTN_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_rel_setpos @id INT, @direction VARCHAR(10), @pos INT AS
BEGIN
  SET NOCOUNT ON;
  IF dbo.uf_isrev(@direction) = 1 UPDATE t_relinst SET c_posfrom = @pos WHERE c_id = @id;
  ELSE UPDATE t_relinst SET c_posto = @pos WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_RELTN_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_rel_getdetail @id INT, @reltypeid INT OUTPUT, @objfromid INT OUTPUT, @objtoid INT OUTPUT, @descr NVARCHAR(256) OUTPUT, @crtd_by VARCHAR(128) OUTPUT,
  @crtd_on DATETIME OUTPUT, @mdfd_by VARCHAR(128) OUTPUT, @mdfd_on DATETIME OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @reltypeid = ri.c_reltypeid, @objfromid = ri.c_objfromid, @objtoid = ri.c_objtoid, @descr = ri.c_descr, @crtd_by = pc.c_name, @crtd_on = ri.c_crtd_on,
    @mdfd_by = pm.c_name, @mdfd_on = ri.c_mdfd_on
  FROM t_relinst ri LEFT JOIN t_partyinfo pc ON pc.c_id = ri.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = ri.c_mdfd_by WHERE ri.c_id = @id;
END
GO
-- parties, members, user cache, sessions
CREATE OR ALTER PROCEDURE up_spdm_user_cache_initialize AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_member_cache;
  -- every user with itself and Everyone, then the parties its parties are members of, until none is added
  INSERT INTO t_member_cache (c_userid, c_partyid) SELECT c_id, c_id FROM t_party WHERE c_type = 'U';
  INSERT INTO t_member_cache (c_userid, c_partyid)
  SELECT u.c_id, e.c_id FROM t_party u CROSS JOIN t_party e JOIN t_partyinfo pi ON pi.c_id = e.c_id WHERE u.c_type = 'U' AND pi.c_name = 'Everyone' AND e.c_type <> 'U';
  WHILE 1 = 1
  BEGIN
    INSERT INTO t_member_cache (c_userid, c_partyid) SELECT DISTINCT mc.c_userid, m.c_roleid FROM t_member_cache mc JOIN t_member m ON m.c_memberid = mc.c_partyid
    WHERE NOT EXISTS (SELECT 1 FROM t_member_cache x WHERE x.c_userid = mc.c_userid AND x.c_partyid = m.c_roleid);
    IF @@ROWCOUNT = 0 BREAK;
  END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_party_get_user_cache AS
BEGIN
  SET NOCOUNT ON;
  SELECT CAST(c_userid AS VARCHAR(12)), CAST(c_partyid AS VARCHAR(12)) FROM t_member_cache ORDER BY c_userid, c_partyid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_party_create @name VARCHAR(128), @type CHAR(1), @descr NVARCHAR(256), @externalid NVARCHAR(256), @pwdhash VARCHAR(256), @pwdsalt VARCHAR(256),
  @inactive BIT, @lastactive DATETIME, @userid INT, @timestamp DATETIME, @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF dbo.uf_uid(@name) IS NOT NULL BEGIN RAISERROR('PDTX_ADM_PARTY_AEX', 16, 1); RETURN; END;
  IF @userid IS NOT NULL AND NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  SET @timestamp = ISNULL(@timestamp, GETUTCDATE());
  INSERT INTO t_partyinfo (c_name, c_descr) VALUES (@name, ISNULL(@descr, ''));
  SET @id = SCOPE_IDENTITY();
  INSERT INTO t_party (c_id, c_type, c_externalid, c_pwdhash, c_pwdsalt, c_inactive, c_lastactive, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
  VALUES (@id, RTRIM(@type), ISNULL(@externalid, ''), ISNULL(@pwdhash, ''), ISNULL(@pwdsalt, ''), ISNULL(@inactive, 0), ISNULL(@lastactive, @timestamp),
    ISNULL(@userid, @id), @timestamp, ISNULL(@userid, @id), @timestamp);
  EXEC up_spdm_user_cache_initialize;
END
GO
-- the name stays in t_partyinfo, where the creators and modifiers of the repository's items are looked up
CREATE OR ALTER PROCEDURE up_spdm_party_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_party WHERE c_id = @id) BEGIN RAISERROR('PDTX_ADM_PARTY_NEX', 16, 1); RETURN; END;
  DELETE FROM t_member WHERE c_memberid = @id;
  DELETE FROM t_pty_acl WHERE c_authptyid = @id;
  DELETE FROM t_party WHERE c_id = @id;
  DELETE FROM t_aspsid WHERE c_uid = @id;
  EXEC up_spdm_user_cache_initialize;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_party_update @id INT, @name VARCHAR(128), @descr NVARCHAR(256), @externalid NVARCHAR(256), @inactive BIT, @lastactive DATETIME, @userid INT,
  @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_party WHERE c_id = @id) BEGIN RAISERROR('PDTX_ADM_PARTY_NEX', 16, 1); RETURN; END;
  IF dbo.uf_uid(@name) <> @id BEGIN RAISERROR('PDTX_ADM_PARTY_AEX', 16, 1); RETURN; END;
  IF @userid IS NOT NULL AND NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  UPDATE t_partyinfo SET c_name = @name, c_descr = ISNULL(@descr, '') WHERE c_id = @id;
  UPDATE t_party SET c_externalid = ISNULL(@externalid, ''), c_inactive = ISNULL(@inactive, 0), c_lastactive = ISNULL(@lastactive, c_lastactive),
    c_mdfd_by = ISNULL(@userid, c_mdfd_by), c_mdfd_on = ISNULL(@timestamp, GETUTCDATE()) WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_party_change_pwd @id INT, @pwdhash VARCHAR(256), @pwdsalt VARCHAR(256), @userid INT, @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF @userid IS NOT NULL AND NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  UPDATE t_party SET c_pwdhash = ISNULL(@pwdhash, ''), c_pwdsalt = ISNULL(@pwdsalt, ''), c_mdfd_by = ISNULL(@userid, c_mdfd_by), c_mdfd_on = ISNULL(@timestamp, GETUTCDATE())
  WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_ADM_PARTY_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_party_getdetail @id INT, @name VARCHAR(128) OUTPUT, @type CHAR(1) OUTPUT, @descr NVARCHAR(256) OUTPUT, @externalid NVARCHAR(256) OUTPUT,
  @pwdhash VARCHAR(256) OUTPUT, @pwdsalt VARCHAR(256) OUTPUT, @inactive BIT OUTPUT, @lastactive DATETIME OUTPUT, @crtd_by VARCHAR(128) OUTPUT, @crtd_on DATETIME OUTPUT,
  @mdfd_by VARCHAR(128) OUTPUT, @mdfd_on DATETIME OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @name = c_name, @type = c_type, @descr = c_descr, @externalid = c_externalid, @pwdhash = c_pwdhash, @pwdsalt = c_pwdsalt, @inactive = c_inactive, @lastactive = c_lastactive,
    @crtd_by = c_crtd_by, @crtd_on = c_crtd_on, @mdfd_by = c_mdfd_by, @mdfd_on = c_mdfd_on FROM v_party WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_party_getdetail_byname @name VARCHAR(128), @id INT OUTPUT, @type CHAR(1) OUTPUT, @descr NVARCHAR(256) OUTPUT, @externalid NVARCHAR(256) OUTPUT,
  @pwdhash VARCHAR(256) OUTPUT, @pwdsalt VARCHAR(256) OUTPUT, @inactive BIT OUTPUT, @lastactive DATETIME OUTPUT, @crtd_by VARCHAR(128) OUTPUT, @crtd_on DATETIME OUTPUT,
  @mdfd_by VARCHAR(128) OUTPUT, @mdfd_on DATETIME OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = c_id, @type = c_type, @descr = c_descr, @externalid = c_externalid, @pwdhash = c_pwdhash, @pwdsalt = c_pwdsalt, @inactive = c_inactive, @lastactive = c_lastactive,
    @crtd_by = c_crtd_by, @crtd_on = c_crtd_on, @mdfd_by = c_mdfd_by, @mdfd_on = c_mdfd_on FROM v_party WHERE c_name = @name;
END
GO
-- @role: USERS, TEAMS, GROUPS, ROLES by type, SUPER the parties @basepartyid is member of, SUB its members, anything else all parties
CREATE OR ALTER PROCEDURE up_spdm_party_getlist @role VARCHAR(10), @basepartyid INT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @r VARCHAR(10) = UPPER(LTRIM(RTRIM(@role)));
  SELECT v.c_id, v.c_name, v.c_type, v.c_descr, v.c_externalid, v.c_pwdhash, v.c_pwdsalt, v.c_inactive, v.c_lastactive, v.c_crtd_by, v.c_crtd_on, v.c_mdfd_by, v.c_mdfd_on
  FROM v_party v
  WHERE (@r = 'USERS' AND v.c_type = 'U') OR (@r = 'TEAMS' AND v.c_type = 'T') OR (@r = 'GROUPS' AND v.c_type = 'G') OR (@r = 'ROLES' AND v.c_type = 'R')
    OR (@r = 'SUPER' AND v.c_id IN (SELECT c_roleid FROM t_member WHERE c_memberid = @basepartyid))
    OR (@r = 'SUB' AND v.c_id IN (SELECT c_memberid FROM t_member WHERE c_roleid = @basepartyid))
    OR @r NOT IN ('USERS', 'TEAMS', 'GROUPS', 'ROLES', 'SUPER', 'SUB')
  ORDER BY v.c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_party_include @roleid INT, @memberid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_party WHERE c_id = @roleid) BEGIN RAISERROR('PDTX_ADM_PTYSP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_party WHERE c_id = @memberid) BEGIN RAISERROR('PDTX_ADM_PTYSB_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_member WHERE c_roleid = @roleid AND c_memberid = @memberid) BEGIN RAISERROR('PDTX_ADM_PTYRL_AEX', 16, 1); RETURN; END;
  INSERT INTO t_member (c_roleid, c_memberid) VALUES (@roleid, @memberid);
  EXEC up_spdm_user_cache_initialize;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_party_remove @roleid INT, @memberid INT AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_member WHERE c_roleid = @roleid AND c_memberid = @memberid;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_ADM_PTYRL_NEX', 16, 1); RETURN; END;
  EXEC up_spdm_user_cache_initialize;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_session_get_sid @uid INT, @sid VARCHAR(256) OUTPUT, @timestamp DATETIME OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @sid = c_sid, @timestamp = c_timestamp FROM t_aspsid WHERE c_uid = @uid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_session_set_sid @uid INT, @sid VARCHAR(256), @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  UPDATE t_aspsid SET c_sid = @sid, c_timestamp = ISNULL(@timestamp, GETUTCDATE()) WHERE c_uid = @uid;
  IF @@ROWCOUNT = 0 INSERT INTO t_aspsid (c_uid, c_sid, c_timestamp) VALUES (@uid, @sid, ISNULL(@timestamp, GETUTCDATE()));
END
GO
CREATE OR ALTER PROCEDURE up_spdm_session_del_sid @uid INT AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_aspsid WHERE c_uid = @uid;
END
GO
-- profiles (system authorization items) and authorizations
CREATE OR ALTER PROCEDURE up_spdm_sys_auth_create @name VARCHAR(128), @descr NVARCHAR(256), @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF EXISTS (SELECT 1 FROM t_sys_auth WHERE c_name = @name) BEGIN RAISERROR('PDTX_ADM_FNCTN_AEX', 16, 1); RETURN; END;
  INSERT INTO t_sys_auth (c_name, c_descr) VALUES (@name, ISNULL(@descr, ''));
  SET @id = SCOPE_IDENTITY();
END
GO
CREATE OR ALTER PROCEDURE up_spdm_sys_auth_update @id INT, @name VARCHAR(128), @descr NVARCHAR(256) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_sys_auth WHERE c_id = @id) BEGIN RAISERROR('PDTX_ADM_FNCTN_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_sys_auth WHERE c_name = @name AND c_id <> @id) BEGIN RAISERROR('PDTX_ADM_FNCTN_AEX', 16, 1); RETURN; END;
  UPDATE t_sys_auth SET c_name = @name, c_descr = ISNULL(@descr, '') WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_sys_auth_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_sys_auth WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_ADM_FNCTN_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_sys_auth_getlist AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_id, c_name, c_descr FROM t_sys_auth ORDER BY c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_sys_auth_getdetail @id INT, @name VARCHAR(128) OUTPUT, @descr NVARCHAR(256) OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @name = c_name, @descr = c_descr FROM t_sys_auth WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_sys_auth_getdetail_byname @name VARCHAR(128), @id INT OUTPUT, @descr NVARCHAR(256) OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = c_id, @descr = c_descr FROM t_sys_auth WHERE c_name = @name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_auth_add @partyid INT, @itemtype VARCHAR(10), @itemid2 INT, @auth INT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @acl SYSNAME, @col SYSNAME, @nex VARCHAR(32), @sql NVARCHAR(1000);
  SELECT @acl = acl, @col = col, @nex = nex FROM dbo.uf_itm(@itemtype);
  IF NOT EXISTS (SELECT 1 FROM t_party WHERE c_id = @partyid) BEGIN RAISERROR('PDTX_ADM_PARTY_NEX', 16, 1); RETURN; END;
  IF dbo.uf_item_exists(@itemtype, @itemid2) = 0 BEGIN RAISERROR(@nex, 16, 1); RETURN; END;
  SET @sql = N'UPDATE ' + @acl + N' SET c_auth = CASE WHEN c_auth > @auth THEN c_auth ELSE @auth END WHERE ' + @col + N' = @itemid AND c_partyid = @partyid;
IF @@ROWCOUNT = 0 INSERT INTO ' + @acl + N' (' + @col + N', c_partyid, c_auth) VALUES (@itemid, @partyid, @auth);';
  EXEC sp_executesql @sql, N'@itemid INT, @partyid INT, @auth INT', @itemid2, @partyid, @auth;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_auth_remove @partyid INT, @itemtype VARCHAR(10), @itemid2 INT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @acl SYSNAME, @col SYSNAME, @nex VARCHAR(32), @sql NVARCHAR(1000), @n INT;
  SELECT @acl = acl, @col = col, @nex = nex FROM dbo.uf_itm(@itemtype);
  IF dbo.uf_item_exists(@itemtype, @itemid2) = 0 BEGIN RAISERROR(@nex, 16, 1); RETURN; END;
  SET @sql = N'DELETE FROM ' + @acl + N' WHERE ' + @col + N' = @itemid AND c_partyid = @partyid; SET @n = @@ROWCOUNT;';
  EXEC sp_executesql @sql, N'@itemid INT, @partyid INT, @n INT OUTPUT', @itemid2, @partyid, @n OUTPUT;
  IF @n = 0 BEGIN RAISERROR('PDTX_ADM_PTYAU_NEX', 16, 1); RETURN; END;
END
GO
-- the highest authorization a user has on an item through the parties the user is member of
CREATE OR ALTER PROCEDURE up_spdm_auth_get @username VARCHAR(128), @itemtype VARCHAR(10), @itemid2 INT, @auth INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @auth = ISNULL(MAX(a.c_auth), 0) FROM v_acl a JOIN t_member_cache mc ON mc.c_partyid = a.c_partyid
  WHERE a.c_itemtype = dbo.uf_itype(@itemtype) AND a.c_itemid = @itemid2 AND mc.c_userid = dbo.uf_uid(@username);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_auth_get_byname @username VARCHAR(128), @itemtype VARCHAR(10), @itemname VARCHAR(128), @auth INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @id INT, @t VARCHAR(10) = dbo.uf_itype(@itemtype);
  IF @t = 'OBJECT' SELECT @id = MIN(c_id) FROM t_objinst WHERE c_name = @itemname;
  ELSE IF @t = 'FOLDER' SELECT @id = MIN(c_id) FROM t_folder WHERE c_name = @itemname;
  ELSE IF @t = 'PACKAGE' SELECT @id = MIN(c_id) FROM t_package WHERE c_name = @itemname;
  ELSE IF @t = 'PARTY' SET @id = dbo.uf_uid(@itemname);
  ELSE IF @t = 'POLICY' SELECT @id = MIN(c_id) FROM t_policy WHERE c_name = @itemname;
  ELSE SELECT @id = MIN(c_id) FROM t_sys_auth WHERE c_name = @itemname;
  EXEC up_spdm_auth_get @username, @itemtype, @id, @auth OUTPUT;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_auth_getlist @itemtype VARCHAR(10), @itemid2 INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT v.c_id, v.c_name, v.c_type, a.c_auth FROM v_acl a JOIN v_party v ON v.c_id = a.c_partyid
  WHERE a.c_itemtype = dbo.uf_itype(@itemtype) AND a.c_itemid = @itemid2 ORDER BY v.c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_party_get_auths @partyid INT, @itemtype VARCHAR(10) AS
BEGIN
  SET NOCOUNT ON;
  SELECT v.c_id, v.c_name, v.c_type, a.c_itemid, a.c_auth FROM v_acl a JOIN v_party v ON v.c_id = a.c_partyid
  WHERE a.c_itemtype = dbo.uf_itype(@itemtype) AND a.c_partyid = @partyid ORDER BY a.c_itemid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policyauth_get @username VARCHAR(128), @itemtype VARCHAR(10), @itemid2 INT, @auth INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @t VARCHAR(10) = dbo.uf_itype(@itemtype);
  SELECT @auth = ISNULL(MAX(a.c_auth), 0) FROM t_pol_acl a JOIN t_member_cache mc ON mc.c_partyid = a.c_partyid
  WHERE mc.c_userid = dbo.uf_uid(@username) AND a.c_policyid IN (SELECT c_policyid FROM t_policy_obj_ass WHERE @t = 'OBJECT' AND c_objid = @itemid2
    UNION SELECT c_policyid FROM t_policy_fol_ass WHERE @t = 'FOLDER' AND c_folderid = @itemid2 UNION SELECT @itemid2 WHERE @t = 'POLICY');
END
GO
-- policy classes, policies, qualifications
CREATE OR ALTER PROCEDURE up_spdm_policy_class_create @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF EXISTS (SELECT 1 FROM t_policy_class WHERE c_name = @name) BEGIN RAISERROR('PDTX_ADM_PLCLS_AEX', 16, 1); RETURN; END;
  INSERT INTO t_policy_class (c_name, c_dispname, c_descr) VALUES (@name, ISNULL(@dispname, ''), ISNULL(@descr, ''));
  SET @id = SCOPE_IDENTITY();
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_class_update @id INT, @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_policy_class WHERE c_id = @id) BEGIN RAISERROR('PDTX_ADM_PLCLS_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_policy_class WHERE c_name = @name AND c_id <> @id) BEGIN RAISERROR('PDTX_ADM_PLCLS_AEX', 16, 1); RETURN; END;
  UPDATE t_policy_class SET c_name = @name, c_dispname = ISNULL(@dispname, ''), c_descr = ISNULL(@descr, '') WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_class_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_policy_class WHERE c_id = @id) BEGIN RAISERROR('PDTX_ADM_PLCLS_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_policy WHERE c_classid = @id) BEGIN RAISERROR('PDTX_ADM_PLCLS_RFD', 16, 1); RETURN; END;
  DELETE FROM t_policy_class WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_class_getlist AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_id, c_name, c_dispname, c_descr FROM t_policy_class ORDER BY c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_class_getdetail @id INT, @name VARCHAR(128) OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @name = c_name, @dispname = c_dispname, @descr = c_descr FROM t_policy_class WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_class_getdetail_byname @name VARCHAR(128), @id INT OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = c_id, @dispname = c_dispname, @descr = c_descr FROM t_policy_class WHERE c_name = @name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_class_getpolicies @id INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_id, c_name, c_descr, c_classid FROM t_policy WHERE c_classid = @id ORDER BY c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_create @name VARCHAR(128), @descr NVARCHAR(256), @classid INT, @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF EXISTS (SELECT 1 FROM t_policy WHERE c_name = @name) BEGIN RAISERROR('PDTX_ADM_POLCY_AEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_policy_class WHERE c_id = @classid) BEGIN RAISERROR('PDTX_ADM_PLCLS_NEX', 16, 1); RETURN; END;
  INSERT INTO t_policy (c_name, c_descr, c_classid) VALUES (@name, ISNULL(@descr, ''), @classid);
  SET @id = SCOPE_IDENTITY();
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_update @id INT, @name VARCHAR(128), @descr NVARCHAR(256) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_policy WHERE c_id = @id) BEGIN RAISERROR('PDTX_ADM_POLCY_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_policy WHERE c_name = @name AND c_id <> @id) BEGIN RAISERROR('PDTX_ADM_POLCY_AEX', 16, 1); RETURN; END;
  UPDATE t_policy SET c_name = @name, c_descr = ISNULL(@descr, '') WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_policy WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_ADM_POLCY_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_getlist AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_id, c_name, c_descr, c_classid FROM t_policy ORDER BY c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_getlist_byitem @itemid2 INT, @itemtype VARCHAR(10) AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @t VARCHAR(10) = dbo.uf_itype(@itemtype);
  SELECT c_id, c_name, c_descr, c_classid FROM t_policy WHERE c_id IN (SELECT c_policyid FROM t_policy_obj_ass WHERE @t = 'OBJECT' AND c_objid = @itemid2
    UNION SELECT c_policyid FROM t_policy_fol_ass WHERE @t = 'FOLDER' AND c_folderid = @itemid2) ORDER BY c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_getdetail @id INT, @name VARCHAR(128) OUTPUT, @descr NVARCHAR(256) OUTPUT, @classid INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @name = c_name, @descr = c_descr, @classid = c_classid FROM t_policy WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_getdetail_byname @name VARCHAR(128), @id INT OUTPUT, @descr NVARCHAR(256) OUTPUT, @classid INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = c_id, @descr = c_descr, @classid = c_classid FROM t_policy WHERE c_name = @name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_getassignment @policyid INT, @itemtype VARCHAR(10), @itemid2 INT, @assigned BIT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @t VARCHAR(10) = dbo.uf_itype(@itemtype);
  SET @assigned = CASE WHEN EXISTS (SELECT 1 FROM t_policy_obj_ass WHERE @t = 'OBJECT' AND c_policyid = @policyid AND c_objid = @itemid2)
    OR EXISTS (SELECT 1 FROM t_policy_fol_ass WHERE @t = 'FOLDER' AND c_policyid = @policyid AND c_folderid = @itemid2) THEN 1 ELSE 0 END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_additem @policyid INT, @itemtype VARCHAR(10), @itemid2 INT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @nex VARCHAR(32), @assigned BIT;
  SELECT @nex = nex FROM dbo.uf_itm(@itemtype);
  IF NOT EXISTS (SELECT 1 FROM t_policy WHERE c_id = @policyid) BEGIN RAISERROR('PDTX_ADM_POLCY_NEX', 16, 1); RETURN; END;
  IF dbo.uf_item_exists(@itemtype, @itemid2) = 0 BEGIN RAISERROR(@nex, 16, 1); RETURN; END;
  EXEC up_spdm_policy_getassignment @policyid, @itemtype, @itemid2, @assigned OUTPUT;
  IF @assigned = 1 BEGIN RAISERROR('PDTX_ADM_PLASS_AEX', 16, 1); RETURN; END;
  IF dbo.uf_itype(@itemtype) = 'FOLDER' INSERT INTO t_policy_fol_ass (c_policyid, c_folderid) VALUES (@policyid, @itemid2);
  ELSE INSERT INTO t_policy_obj_ass (c_policyid, c_objid) VALUES (@policyid, @itemid2);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_removeitem @policyid INT, @itemtype VARCHAR(10), @itemid2 INT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @nex VARCHAR(32);
  SELECT @nex = nex FROM dbo.uf_itm(@itemtype);
  IF NOT EXISTS (SELECT 1 FROM t_policy WHERE c_id = @policyid) BEGIN RAISERROR('PDTX_ADM_POLCY_NEX', 16, 1); RETURN; END;
  IF dbo.uf_item_exists(@itemtype, @itemid2) = 0 BEGIN RAISERROR(@nex, 16, 1); RETURN; END;
  IF dbo.uf_itype(@itemtype) = 'FOLDER' DELETE FROM t_policy_fol_ass WHERE c_policyid = @policyid AND c_folderid = @itemid2;
  ELSE DELETE FROM t_policy_obj_ass WHERE c_policyid = @policyid AND c_objid = @itemid2;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_ADM_PLASS_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_getobjs @id INT, @max_count INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT TOP (CASE WHEN @max_count > 0 THEN @max_count ELSE 2147483647 END) c_id, c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on, c_lckd_by, c_lckd_on
  FROM v_objrec WHERE c_id IN (SELECT c_objid FROM t_policy_obj_ass WHERE c_policyid = @id) ORDER BY c_name, c_id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_getobjs_bytype @policyid INT, @otid INT, @incl_subtypes BIT, @max_count INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT TOP (CASE WHEN @max_count > 0 THEN @max_count ELSE 2147483647 END) c_id, c_objtypeid, c_folderid, c_name, c_descr, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on, c_lckd_by, c_lckd_on
  FROM v_objrec WHERE c_id IN (SELECT c_objid FROM t_policy_obj_ass WHERE c_policyid = @policyid)
    AND (c_objtypeid = @otid OR (@incl_subtypes = 1 AND c_objtypeid IN (SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = @otid)))
  ORDER BY c_name, c_id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_policy_getobjscount @policyid INT, @count INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @count = COUNT(*) FROM t_policy_obj_ass WHERE c_policyid = @policyid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_quali_create @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF EXISTS (SELECT 1 FROM t_quali WHERE c_name = @name) BEGIN RAISERROR('PDTX_ADM_QUALI_AEX', 16, 1); RETURN; END;
  INSERT INTO t_quali (c_name, c_dispname, c_descr) VALUES (@name, ISNULL(@dispname, ''), ISNULL(@descr, ''));
  SET @id = SCOPE_IDENTITY();
END
GO
CREATE OR ALTER PROCEDURE up_spdm_quali_update @id INT, @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_quali WHERE c_id = @id) BEGIN RAISERROR('PDTX_ADM_QUALI_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_quali WHERE c_name = @name AND c_id <> @id) BEGIN RAISERROR('PDTX_ADM_QUALI_AEX', 16, 1); RETURN; END;
  UPDATE t_quali SET c_name = @name, c_dispname = ISNULL(@dispname, ''), c_descr = ISNULL(@descr, '') WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_quali_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_quali WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_ADM_QUALI_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_quali_getlist AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_id, c_name, c_dispname, c_descr FROM t_quali ORDER BY c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_quali_getdetail @id INT, @name VARCHAR(128) OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @name = c_name, @dispname = c_dispname, @descr = c_descr FROM t_quali WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_quali_getdetail_byname @name VARCHAR(128), @id INT OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = c_id, @dispname = c_dispname, @descr = c_descr FROM t_quali WHERE c_name = @name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_qlass_set @partyid INT, @itemtype VARCHAR(10), @itemid2 INT, @qualiid INT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @col SYSNAME, @qtab SYSNAME, @nex VARCHAR(32), @sql NVARCHAR(1000);
  SELECT @col = col, @qtab = qtab, @nex = nex FROM dbo.uf_itm(@itemtype);
  IF NOT EXISTS (SELECT 1 FROM t_party WHERE c_id = @partyid) BEGIN RAISERROR('PDTX_ADM_PARTY_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_quali WHERE c_id = @qualiid) BEGIN RAISERROR('PDTX_ADM_QUALI_NEX', 16, 1); RETURN; END;
  IF dbo.uf_item_exists(@itemtype, @itemid2) = 0 BEGIN RAISERROR(@nex, 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM v_qlass WHERE c_itemtype = dbo.uf_itype(@itemtype) AND c_itemid = @itemid2 AND c_partyid = @partyid AND c_qualiid = @qualiid)
    BEGIN RAISERROR('PDTX_ADM_QLASS_AEX', 16, 1); RETURN; END;
  SET @sql = N'INSERT INTO ' + @qtab + N' (' + @col + N', c_partyid, c_qualiid) VALUES (@itemid, @partyid, @qualiid);';
  EXEC sp_executesql @sql, N'@itemid INT, @partyid INT, @qualiid INT', @itemid2, @partyid, @qualiid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_qlass_remove @partyid INT, @itemtype VARCHAR(10), @itemid2 INT, @qualiid INT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @col SYSNAME, @qtab SYSNAME, @nex VARCHAR(32), @sql NVARCHAR(1000);
  SELECT @col = col, @qtab = qtab, @nex = nex FROM dbo.uf_itm(@itemtype);
  IF NOT EXISTS (SELECT 1 FROM t_party WHERE c_id = @partyid) BEGIN RAISERROR('PDTX_ADM_PARTY_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_quali WHERE c_id = @qualiid) BEGIN RAISERROR('PDTX_ADM_QUALI_NEX', 16, 1); RETURN; END;
  IF dbo.uf_item_exists(@itemtype, @itemid2) = 0 BEGIN RAISERROR(@nex, 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM v_qlass WHERE c_itemtype = dbo.uf_itype(@itemtype) AND c_itemid = @itemid2 AND c_partyid = @partyid AND c_qualiid = @qualiid)
    BEGIN RAISERROR('PDTX_ADM_QLASS_NEX', 16, 1); RETURN; END;
  SET @sql = N'DELETE FROM ' + @qtab + N' WHERE ' + @col + N' = @itemid AND c_partyid = @partyid AND c_qualiid = @qualiid;';
  EXEC sp_executesql @sql, N'@itemid INT, @partyid INT, @qualiid INT', @itemid2, @partyid, @qualiid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_qlass_get @username VARCHAR(128), @itemtype VARCHAR(10), @itemid2 INT, @qualiid INT, @qualified BIT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SET @qualified = CASE WHEN EXISTS (SELECT 1 FROM v_qlass q JOIN t_member_cache mc ON mc.c_partyid = q.c_partyid
    WHERE q.c_itemtype = dbo.uf_itype(@itemtype) AND q.c_itemid = @itemid2 AND q.c_qualiid = @qualiid AND mc.c_userid = dbo.uf_uid(@username)) THEN 1 ELSE 0 END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_qlass_getlist @itemtype VARCHAR(10), @itemid2 INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT v.c_id, v.c_name, v.c_type, qu.c_id, qu.c_name, qu.c_dispname FROM v_qlass q JOIN v_party v ON v.c_id = q.c_partyid JOIN t_quali qu ON qu.c_id = q.c_qualiid
  WHERE q.c_itemtype = dbo.uf_itype(@itemtype) AND q.c_itemid = @itemid2 ORDER BY v.c_name, qu.c_name;
END
GO
-- vaults, file contents, files
CREATE OR ALTER PROCEDURE up_spdm_vault_create @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @vaulttype INT, @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF EXISTS (SELECT 1 FROM t_vault WHERE c_name = @name) BEGIN RAISERROR('PDTX_INS_VAULT_AEX', 16, 1); RETURN; END;
  INSERT INTO t_vault (c_name, c_dispname, c_descr, c_vaulttype) VALUES (@name, ISNULL(@dispname, ''), ISNULL(@descr, ''), @vaulttype);
  SET @id = SCOPE_IDENTITY();
END
GO
CREATE OR ALTER PROCEDURE up_spdm_vault_update @id INT, @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_vault WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_VAULT_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_vault WHERE c_name = @name AND c_id <> @id) BEGIN RAISERROR('PDTX_INS_VAULT_AEX', 16, 1); RETURN; END;
  UPDATE t_vault SET c_name = @name, c_dispname = ISNULL(@dispname, ''), c_descr = ISNULL(@descr, '') WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_vault_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_vault WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_VAULT_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_filecontent WHERE c_vaultid = @id) BEGIN RAISERROR('PDTX_INS_VAULT_RFD', 16, 1); RETURN; END;
  DELETE FROM t_vault WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_vault_getlist AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_id, c_name, c_dispname, c_descr, c_vaulttype FROM t_vault ORDER BY c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_vault_getdetail @id INT, @name VARCHAR(128) OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT, @vaulttype INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @name = c_name, @dispname = c_dispname, @descr = c_descr, @vaulttype = c_vaulttype FROM t_vault WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_vault_getdetail_byname @name VARCHAR(128), @id INT OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT, @vaulttype INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = c_id, @dispname = c_dispname, @descr = c_descr, @vaulttype = c_vaulttype FROM t_vault WHERE c_name = @name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_vault_setparam @id INT, @paramname VARCHAR(128), @paramvalue NVARCHAR(2000) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_vault WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_VAULT_NEX', 16, 1); RETURN; END;
  UPDATE t_vaultparam SET c_value = ISNULL(@paramvalue, '') WHERE c_vaultid = @id AND c_name = @paramname;
  IF @@ROWCOUNT = 0 INSERT INTO t_vaultparam (c_vaultid, c_name, c_value) VALUES (@id, @paramname, ISNULL(@paramvalue, ''));
END
GO
CREATE OR ALTER PROCEDURE up_spdm_vault_removeparam @id INT, @paramname VARCHAR(128) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_vault WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_VAULT_NEX', 16, 1); RETURN; END;
  DELETE FROM t_vaultparam WHERE c_vaultid = @id AND c_name = @paramname;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_vault_getparams @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_vault WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_VAULT_NEX', 16, 1); RETURN; END;
  SELECT c_name, c_value FROM t_vaultparam WHERE c_vaultid = @id ORDER BY c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_filecontent_create @vaultid INT, @uuid VARCHAR(64), @size BIGINT, @hash VARCHAR(40), @cryptokey VARCHAR(64), @userid INT, @timestamp DATETIME,
  @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_vault WHERE c_id = @vaultid) BEGIN RAISERROR('PDTX_INS_VAULT_NEX', 16, 1); RETURN; END;
  SET @timestamp = ISNULL(@timestamp, GETUTCDATE());
  INSERT INTO t_filecontent (c_vaultid, c_uuid, c_size, c_hash, c_cryptokey, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
  VALUES (@vaultid, @uuid, ISNULL(@size, 0), ISNULL(@hash, ''), ISNULL(@cryptokey, ''), @userid, @timestamp, @userid, @timestamp);
  SET @id = SCOPE_IDENTITY();
END
GO
CREATE OR ALTER PROCEDURE up_spdm_filecontent_update @id INT, @size BIGINT, @hash VARCHAR(40), @cryptokey VARCHAR(64), @userid INT, @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  UPDATE t_filecontent SET c_size = ISNULL(@size, 0), c_hash = ISNULL(@hash, ''), c_cryptokey = ISNULL(@cryptokey, ''), c_mdfd_by = @userid, c_mdfd_on = ISNULL(@timestamp, GETUTCDATE())
  WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_FLCNT_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_filecontent_touch @id INT, @userid INT, @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  UPDATE t_filecontent SET c_mdfd_by = @userid, c_mdfd_on = ISNULL(@timestamp, GETUTCDATE()) WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_FLCNT_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_filecontent_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_filecontent WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_FLCNT_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_file WHERE c_contentid = @id) BEGIN RAISERROR('PDTX_INS_FLCNT_RFD', 16, 1); RETURN; END;
  DELETE FROM t_dbfcontent WHERE c_contentid = @id;
  DELETE FROM t_filecontent WHERE c_id = @id;
END
GO
-- the file versions that use a content: object, version, descr, vault id, name, display name, type, uuid, size, hash, file name, crtd_by, crtd_on, mdfd_by, mdfd_on
CREATE OR ALTER PROCEDURE up_spdm_filecontent_getversions @id INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_filecontent WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_FLCNT_NEX', 16, 1); RETURN; END;
  SELECT f.c_objid, f.c_version, f.c_descr, v.c_id, v.c_name, v.c_dispname, v.c_vaulttype, fc.c_uuid, fc.c_size, fc.c_hash, f.c_filename, pc.c_name, f.c_crtd_on, pm.c_name, f.c_mdfd_on
  FROM t_file f JOIN t_filecontent fc ON fc.c_id = f.c_contentid JOIN t_vault v ON v.c_id = fc.c_vaultid
  LEFT JOIN t_partyinfo pc ON pc.c_id = f.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = f.c_mdfd_by
  WHERE fc.c_id = @id ORDER BY f.c_objid, f.c_version;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_filecontent_getdetail_byuuid @uuid VARCHAR(64), @id INT OUTPUT, @vaultid INT OUTPUT, @vaultname VARCHAR(128) OUTPUT, @vaultdispname NVARCHAR(64) OUTPUT,
  @vaulttype INT OUTPUT, @size BIGINT OUTPUT, @hash VARCHAR(40) OUTPUT, @cryptokey VARCHAR(64) OUTPUT, @crtd_by VARCHAR(128) OUTPUT, @crtd_on DATETIME OUTPUT,
  @mdfd_by VARCHAR(128) OUTPUT, @mdfd_on DATETIME OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = fc.c_id, @vaultid = v.c_id, @vaultname = v.c_name, @vaultdispname = v.c_dispname, @vaulttype = v.c_vaulttype, @size = fc.c_size, @hash = fc.c_hash,
    @cryptokey = fc.c_cryptokey, @crtd_by = pc.c_name, @crtd_on = fc.c_crtd_on, @mdfd_by = pm.c_name, @mdfd_on = fc.c_mdfd_on
  FROM t_filecontent fc JOIN t_vault v ON v.c_id = fc.c_vaultid LEFT JOIN t_partyinfo pc ON pc.c_id = fc.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = fc.c_mdfd_by
  WHERE fc.c_uuid = @uuid;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_file_create @objid INT, @descr NVARCHAR(256), @contentid INT, @filename NVARCHAR(256), @userid INT, @timestamp DATETIME, @version BIGINT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_objinst WHERE c_id = @objid) BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_filecontent WHERE c_id = @contentid) BEGIN RAISERROR('PDTX_INS_FLCNT_NEX', 16, 1); RETURN; END;
  SET @timestamp = ISNULL(@timestamp, GETUTCDATE());
  SELECT @version = ISNULL(MAX(c_version), -1) + 1 FROM t_file WHERE c_objid = @objid;
  INSERT INTO t_file (c_objid, c_version, c_descr, c_contentid, c_filename, c_crtd_by, c_crtd_on, c_mdfd_by, c_mdfd_on)
  VALUES (@objid, @version, ISNULL(@descr, ''), @contentid, ISNULL(@filename, ''), @userid, @timestamp, @userid, @timestamp);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_file_update @objid INT, @version BIGINT, @userid INT, @timestamp DATETIME, @descr NVARCHAR(256), @contentid INT, @filename NVARCHAR(256) AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_filecontent WHERE c_id = @contentid) BEGIN RAISERROR('PDTX_INS_FLCNT_NEX', 16, 1); RETURN; END;
  UPDATE t_file SET c_descr = ISNULL(@descr, ''), c_contentid = @contentid, c_filename = ISNULL(@filename, ''), c_mdfd_by = @userid, c_mdfd_on = ISNULL(@timestamp, GETUTCDATE())
  WHERE c_objid = @objid AND c_version = @version;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_file_touch @objid INT, @version BIGINT, @userid INT, @timestamp DATETIME AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_partyinfo WHERE c_id = @userid) BEGIN RAISERROR('PDTX_ADM_USRID_NEX', 16, 1); RETURN; END;
  UPDATE t_file SET c_mdfd_by = @userid, c_mdfd_on = ISNULL(@timestamp, GETUTCDATE()) WHERE c_objid = @objid AND c_version = @version;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_OBJCT_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_file_delete @objid INT AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_file WHERE c_objid = @objid;
END
GO
-- the versions of an object's file: version, descr, vault id, name, display name, type, content id, uuid, file name, size, hash, crtd_by, crtd_on, mdfd_by, mdfd_on
CREATE OR ALTER PROCEDURE up_spdm_file_getversions @objid INT AS
BEGIN
  SET NOCOUNT ON;
  SELECT f.c_version, f.c_descr, v.c_id, v.c_name, v.c_dispname, v.c_vaulttype, fc.c_id, fc.c_uuid, f.c_filename, fc.c_size, fc.c_hash, pc.c_name, f.c_crtd_on, pm.c_name, f.c_mdfd_on
  FROM t_file f JOIN t_filecontent fc ON fc.c_id = f.c_contentid JOIN t_vault v ON v.c_id = fc.c_vaultid
  LEFT JOIN t_partyinfo pc ON pc.c_id = f.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = f.c_mdfd_by
  WHERE f.c_objid = @objid ORDER BY f.c_version;
END
GO
-- @version below 0: the latest version (versions are numbered from 0)
CREATE OR ALTER PROCEDURE up_spdm_file_getversion @objid INT, @version BIGINT, @is_version BIGINT OUTPUT, @descr NVARCHAR(256) OUTPUT, @vaultid INT OUTPUT, @vaultname VARCHAR(128) OUTPUT,
  @vaultdispname NVARCHAR(64) OUTPUT, @vaulttype INT OUTPUT, @contentid INT OUTPUT, @fileuuid VARCHAR(64) OUTPUT, @filename NVARCHAR(256) OUTPUT, @size BIGINT OUTPUT,
  @hash VARCHAR(40) OUTPUT, @crtd_by VARCHAR(128) OUTPUT, @crtd_on DATETIME OUTPUT, @mdfd_by VARCHAR(128) OUTPUT, @mdfd_on DATETIME OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF @version IS NULL OR @version < 0 SELECT @version = MAX(c_version) FROM t_file WHERE c_objid = @objid;
  SELECT @is_version = f.c_version, @descr = f.c_descr, @vaultid = v.c_id, @vaultname = v.c_name, @vaultdispname = v.c_dispname, @vaulttype = v.c_vaulttype, @contentid = fc.c_id,
    @fileuuid = fc.c_uuid, @filename = f.c_filename, @size = fc.c_size, @hash = fc.c_hash, @crtd_by = pc.c_name, @crtd_on = f.c_crtd_on, @mdfd_by = pm.c_name, @mdfd_on = f.c_mdfd_on
  FROM t_file f JOIN t_filecontent fc ON fc.c_id = f.c_contentid JOIN t_vault v ON v.c_id = fc.c_vaultid
  LEFT JOIN t_partyinfo pc ON pc.c_id = f.c_crtd_by LEFT JOIN t_partyinfo pm ON pm.c_id = f.c_mdfd_by
  WHERE f.c_objid = @objid AND f.c_version = @version;
END
GO
-- number ranges
CREATE OR ALTER PROCEDURE up_spdm_numberrange_create @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @minval BIGINT, @maxval BIGINT, @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  IF EXISTS (SELECT 1 FROM t_numberrange WHERE c_name = @name) BEGIN RAISERROR('PDTX_INS_NMBRG_AEX', 16, 1); RETURN; END;
  INSERT INTO t_numberrange (c_name, c_dispname, c_descr, c_minval, c_maxval) VALUES (@name, ISNULL(@dispname, ''), ISNULL(@descr, ''), @minval, @maxval);
  SET @id = SCOPE_IDENTITY();
  INSERT INTO t_numberrange_ctr (c_id, c_nextval) VALUES (@id, @minval);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_numberrange_update @id INT, @name VARCHAR(128), @dispname NVARCHAR(64), @descr NVARCHAR(256), @minval BIGINT, @maxval BIGINT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_numberrange WHERE c_id = @id) BEGIN RAISERROR('PDTX_INS_NMBRG_NEX', 16, 1); RETURN; END;
  IF EXISTS (SELECT 1 FROM t_numberrange WHERE c_name = @name AND c_id <> @id) BEGIN RAISERROR('PDTX_INS_NMBRG_AEX', 16, 1); RETURN; END;
  UPDATE t_numberrange SET c_name = @name, c_dispname = ISNULL(@dispname, ''), c_descr = ISNULL(@descr, ''), c_minval = @minval, c_maxval = @maxval WHERE c_id = @id;
  UPDATE t_numberrange_ctr SET c_nextval = CASE WHEN c_nextval < @minval THEN @minval ELSE c_nextval END WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_numberrange_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_numberrange WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_NMBRG_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_numberrange_reset @id INT AS
BEGIN
  SET NOCOUNT ON;
  UPDATE c SET c_nextval = n.c_minval FROM t_numberrange_ctr c JOIN t_numberrange n ON n.c_id = c.c_id WHERE c.c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_INS_NMBRG_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_numberrange_getlist AS
BEGIN
  SET NOCOUNT ON;
  SELECT c_id, c_name, c_dispname, c_descr, c_minval, c_maxval FROM t_numberrange ORDER BY c_name;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_numberrange_getdetail @id INT, @name VARCHAR(128) OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT, @minval BIGINT OUTPUT,
  @maxval BIGINT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @name = c_name, @dispname = c_dispname, @descr = c_descr, @minval = c_minval, @maxval = c_maxval FROM t_numberrange WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_numberrange_getdetail_byname @name VARCHAR(128), @id INT OUTPUT, @dispname NVARCHAR(64) OUTPUT, @descr NVARCHAR(256) OUTPUT, @minval BIGINT OUTPUT,
  @maxval BIGINT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @id = c_id, @dispname = c_dispname, @descr = c_descr, @minval = c_minval, @maxval = c_maxval FROM t_numberrange WHERE c_name = @name;
END
GO
-- annotations (@targettype PACKAGE, ATTRTYPE, OBJTYPE, RELTYPE, ATTRDEF or ATTRDEF_R)
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_create @objtypeid INT, @packid INT, @targettype VARCHAR(10), @targetid INT, @name NVARCHAR(256), @descr NVARCHAR(256), @id INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @t VARCHAR(10) = UPPER(LTRIM(RTRIM(@targettype)));
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @objtypeid) BEGIN RAISERROR('PDTX_SCM_OBJTP_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_package WHERE c_id = @packid) BEGIN RAISERROR('PDTX_SCM_PACKG_NEX', 16, 1); RETURN; END;
  IF NOT ((@t = 'PACKAGE' AND EXISTS (SELECT 1 FROM t_package WHERE c_id = @targetid)) OR (@t = 'ATTRTYPE' AND EXISTS (SELECT 1 FROM t_attrtype WHERE c_id = @targetid))
    OR (@t = 'OBJTYPE' AND EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @targetid)) OR (@t = 'RELTYPE' AND EXISTS (SELECT 1 FROM t_reltype WHERE c_id = @targetid))
    OR (@t = 'ATTRDEF' AND EXISTS (SELECT 1 FROM t_attrdef WHERE c_id = @targetid)) OR (@t = 'ATTRDEF_R' AND EXISTS (SELECT 1 FROM t_attrdef_r WHERE c_id = @targetid)))
    BEGIN RAISERROR('PDTX_SCM_ANTGT_NEX', 16, 1); RETURN; END;
  INSERT INTO t_ann_objinst (c_objtypeid, c_packid, c_name, c_descr) VALUES (@objtypeid, @packid, @name, ISNULL(@descr, ''));
  SET @id = SCOPE_IDENTITY();
  IF @t = 'PACKAGE' INSERT INTO t_ann_package_ass (c_objid, c_packid) VALUES (@id, @targetid);
  ELSE IF @t = 'ATTRTYPE' INSERT INTO t_ann_attrtype_ass (c_objid, c_attrtypeid) VALUES (@id, @targetid);
  ELSE IF @t = 'OBJTYPE' INSERT INTO t_ann_objtype_ass (c_objid, c_objtypeid) VALUES (@id, @targetid);
  ELSE IF @t = 'RELTYPE' INSERT INTO t_ann_reltype_ass (c_objid, c_reltypeid) VALUES (@id, @targetid);
  ELSE IF @t = 'ATTRDEF' INSERT INTO t_ann_attrdef_ass (c_objid, c_attrdefid) VALUES (@id, @targetid);
  ELSE INSERT INTO t_ann_attrdef_r_ass (c_objid, c_attrdefid) VALUES (@id, @targetid);
END
GO
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_delete @id INT AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM t_ann_objinst WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_SCM_ANOBJ_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_change_type @id INT, @otid INT AS
BEGIN
  SET NOCOUNT ON;
  IF NOT EXISTS (SELECT 1 FROM t_ann_objinst WHERE c_id = @id) BEGIN RAISERROR('PDTX_SCM_ANOBJ_NEX', 16, 1); RETURN; END;
  IF NOT EXISTS (SELECT 1 FROM t_objtype WHERE c_id = @otid) BEGIN RAISERROR('PDTX_SCM_OBJTP_NEX', 16, 1); RETURN; END;
  UPDATE t_ann_objinst SET c_objtypeid = @otid WHERE c_id = @id;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_update @id INT, @name NVARCHAR(256), @descr NVARCHAR(256) AS
BEGIN
  SET NOCOUNT ON;
  UPDATE t_ann_objinst SET c_name = @name, c_descr = ISNULL(@descr, '') WHERE c_id = @id;
  IF @@ROWCOUNT = 0 BEGIN RAISERROR('PDTX_SCM_ANOBJ_NEX', 16, 1); RETURN; END;
END
GO
CREATE OR ALTER PROCEDURE up_spdm_ann_obj_getdetail @id INT, @objtypeid INT OUTPUT, @packid INT OUTPUT, @name NVARCHAR(256) OUTPUT, @descr NVARCHAR(256) OUTPUT, @asspackid INT OUTPUT,
  @assattrtypeid INT OUTPUT, @assobjtypeid INT OUTPUT, @assreltypeid INT OUTPUT, @assattrdefid INT OUTPUT, @assrelattrdefid INT OUTPUT AS
BEGIN
  SET NOCOUNT ON;
  SELECT @objtypeid = oi.c_objtypeid, @packid = oi.c_packid, @name = oi.c_name, @descr = oi.c_descr, @asspackid = pck.c_packid, @assattrtypeid = atp.c_attrtypeid,
    @assobjtypeid = otp.c_objtypeid, @assreltypeid = rtp.c_reltypeid, @assattrdefid = oad.c_attrdefid, @assrelattrdefid = rad.c_attrdefid
  FROM t_ann_objinst oi LEFT JOIN t_ann_package_ass pck ON oi.c_id = pck.c_objid LEFT JOIN t_ann_attrtype_ass atp ON oi.c_id = atp.c_objid
  LEFT JOIN t_ann_objtype_ass otp ON oi.c_id = otp.c_objid LEFT JOIN t_ann_reltype_ass rtp ON oi.c_id = rtp.c_objid
  LEFT JOIN t_ann_attrdef_ass oad ON oi.c_id = oad.c_objid LEFT JOIN t_ann_attrdef_r_ass rad ON oi.c_id = rad.c_objid WHERE oi.c_id = @id;
END
GO
-- the procedures are run by the members of the role spdm_user
GRANT EXECUTE TO spdm_user;
GO
