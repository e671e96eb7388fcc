-- ICE-Net repository upgrade to schema 8.2.0.0 for Oracle (the package is reloaded after this script). The setup sends this file as one statement.
DECLARE
  l_n NUMBER;
BEGIN
  SELECT COUNT(*) INTO l_n FROM user_tables WHERE table_name = 'T_POLICY_FOL_ASS';
  IF l_n = 0 THEN
    EXECUTE IMMEDIATE 'CREATE TABLE t_policy_fol_ass (c_policyid NUMBER(9, 0) NOT NULL REFERENCES t_policy (c_id) ON DELETE CASCADE, '
      || 'c_folderid NUMBER(9, 0) NOT NULL REFERENCES t_folder (c_id) ON DELETE CASCADE, PRIMARY KEY (c_policyid, c_folderid))';
  END IF;
  EXECUTE IMMEDIATE 'CREATE OR REPLACE TRIGGER tr_t_objtype_ts AFTER INSERT OR UPDATE OR DELETE ON t_objtype BEGIN '
    || 'MERGE INTO t_scmts s USING (SELECT ''MODEL'' AS c_id FROM dual) d ON (s.c_id = d.c_id) '
    || 'WHEN MATCHED THEN UPDATE SET s.c_timestamp = CAST(SYS_EXTRACT_UTC(SYSTIMESTAMP) AS DATE) '
    || 'WHEN NOT MATCHED THEN INSERT (c_id, c_timestamp) VALUES (d.c_id, CAST(SYS_EXTRACT_UTC(SYSTIMESTAMP) AS DATE)); END;';
  EXECUTE IMMEDIATE 'CREATE OR REPLACE TRIGGER tr_t_inherit_ts AFTER INSERT OR UPDATE OR DELETE ON t_inherit BEGIN '
    || 'MERGE INTO t_scmts s USING (SELECT ''MODEL'' AS c_id FROM dual) d ON (s.c_id = d.c_id) '
    || 'WHEN MATCHED THEN UPDATE SET s.c_timestamp = CAST(SYS_EXTRACT_UTC(SYSTIMESTAMP) AS DATE) '
    || 'WHEN NOT MATCHED THEN INSERT (c_id, c_timestamp) VALUES (d.c_id, CAST(SYS_EXTRACT_UTC(SYSTIMESTAMP) AS DATE)); END;';
  UPDATE t_version SET c_version = '8.2.0.0' WHERE c_item = 'DBSCHEMA';
END;
