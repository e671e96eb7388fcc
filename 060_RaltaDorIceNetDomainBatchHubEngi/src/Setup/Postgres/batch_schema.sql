-- BatchHub extension of an ice.NET repository (PostgreSQL), schema version 7.0.0.0.
-- Written from the engine's scheduling queries (Scheduling/*QuerySpecification.cs):
-- t_batch_job holds the scheduling state of each job object (status 0 inactive, 1 waiting,
-- 2 processing, 3 completed), t_batch_jobdep the dependencies (c_fromjobid waits for c_tojobid),
-- t_batch_joblog the log of a job as a large object (lo_get/lo_put).
CREATE TABLE t_batch_job (c_objid INT PRIMARY KEY REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_queueid INT NOT NULL, c_lane BIGINT NOT NULL DEFAULT 0,
  c_uuid VARCHAR(64) NOT NULL UNIQUE, c_status INT NOT NULL, c_priority BIGINT NOT NULL DEFAULT 2, c_smtd_on TIMESTAMP NOT NULL);
CREATE INDEX ix_t_batch_job_sched ON t_batch_job (c_queueid, c_status, c_lane, c_priority DESC, c_smtd_on);
CREATE TABLE t_batch_jobdep (c_fromjobid INT NOT NULL REFERENCES t_batch_job (c_objid) ON DELETE CASCADE, c_tojobid INT NOT NULL REFERENCES t_batch_job (c_objid) ON DELETE CASCADE,
  PRIMARY KEY (c_fromjobid, c_tojobid));
CREATE INDEX ix_t_batch_jobdep_to ON t_batch_jobdep (c_tojobid);
CREATE TABLE t_batch_joblog (c_objid INT PRIMARY KEY REFERENCES t_objinst (c_id) ON DELETE CASCADE, c_log OID NOT NULL);
CREATE FUNCTION tf_batch_joblog_unlink() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  PERFORM lo_unlink(OLD.c_log) FROM pg_largeobject_metadata WHERE oid = OLD.c_log;
  RETURN OLD;
END $$;
CREATE TRIGGER tr_t_batch_joblog_del AFTER DELETE ON t_batch_joblog FOR EACH ROW EXECUTE PROCEDURE tf_batch_joblog_unlink();
INSERT INTO t_version (c_item, c_version) VALUES ('BATCHHUB', '7.0.0.0');
