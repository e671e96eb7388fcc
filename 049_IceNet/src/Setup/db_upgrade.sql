-- ICE-Net repository upgrade to schema 8.2.0.0 for SQL Server (db_procs.sql is reloaded after this script)
IF OBJECT_ID('t_policy_fol_ass', 'U') IS NULL
  CREATE TABLE t_policy_fol_ass (c_policyid INT NOT NULL REFERENCES t_policy (c_id) ON DELETE CASCADE, c_folderid INT NOT NULL REFERENCES t_folder (c_id) ON DELETE CASCADE,
    PRIMARY KEY (c_policyid, c_folderid));
UPDATE t_version SET c_version = '8.2.0.0' WHERE c_item = 'DBSCHEMA';
GO
