-- BatchHub extension (PostgreSQL): drops the scheduling tables and functions and the version row;
-- the log rows are deleted first, so that their trigger unlinks the large objects.
DROP TABLE IF EXISTS t_batch_jobdep;
DROP TABLE IF EXISTS t_batch_job;
DELETE FROM t_batch_joblog;
DROP TABLE IF EXISTS t_batch_joblog;
DROP FUNCTION IF EXISTS tf_batch_joblog_unlink();
DROP FUNCTION IF EXISTS up_spdm_batch_log_append(INT, BYTEA);
DELETE FROM t_version WHERE c_item = 'BATCHHUB';
