-- BatchHub extension (PostgreSQL): functions the engine calls as stored procedures.
-- up_spdm_batch_log_append: appends bytes (UTF-8 text) to the log of a job; the first entry
-- creates the log row and its large object, later ones are written at its end (131072 = INV_WRITE).
CREATE OR REPLACE FUNCTION up_spdm_batch_log_append(p_objid INT, p_content BYTEA) RETURNS VOID LANGUAGE plpgsql AS $$
DECLARE
  v_log OID;
  v_fd INT;
BEGIN
  SELECT c_log INTO v_log FROM t_batch_joblog WHERE c_objid = p_objid FOR UPDATE;
  IF NOT FOUND THEN
    INSERT INTO t_batch_joblog (c_objid, c_log) VALUES (p_objid, lo_from_bytea(0, p_content));
  ELSE
    v_fd := lo_open(v_log, 131072);
    PERFORM lo_lseek64(v_fd, 0, 2);
    PERFORM lowrite(v_fd, p_content);
    PERFORM lo_close(v_fd);
  END IF;
END $$;
