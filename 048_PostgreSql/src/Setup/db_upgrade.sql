-- ICE-Net repository upgrade to schema 8.2.0.0 (db_procs.sql is reloaded after this script)
CREATE TABLE IF NOT EXISTS t_policy_fol_ass (c_policyid INT NOT NULL REFERENCES t_policy (c_id) ON DELETE CASCADE, c_folderid INT NOT NULL REFERENCES t_folder (c_id) ON DELETE CASCADE, PRIMARY KEY (c_policyid, c_folderid));
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_type WHERE typname = 'ty_objrec') THEN
    CREATE TYPE ty_objrec AS (r_id INT, r_otid INT, r_folderid INT, r_name TEXT, r_descr TEXT, r_crtd_by TEXT, r_crtd_on TIMESTAMP, r_mdfd_by TEXT, r_mdfd_on TIMESTAMP, r_lckd_by TEXT, r_lckd_on TIMESTAMP);
  END IF;
END $$;
UPDATE t_version SET c_version = '8.2.0.0' WHERE c_item = 'DBSCHEMA';
