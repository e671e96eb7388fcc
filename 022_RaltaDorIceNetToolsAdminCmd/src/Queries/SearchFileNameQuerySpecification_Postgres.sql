-- The current version of every file below @rootfolderid (the root folder included) whose file name matches the
-- LIKE pattern @filename; with @check_auth = 1 only the objects on which @userid holds at least @min_auth.
WITH RECURSIVE cte_folders (c_folderid) AS
(
    SELECT f.c_id FROM t_folder f WHERE f.c_id = CAST(@rootfolderid AS INT)

    UNION ALL

    SELECT f.c_id
    FROM t_folder f
    INNER JOIN cte_folders tf ON f.c_parentid = tf.c_folderid
    WHERE f.c_parentid <> f.c_id
)
SELECT CAST(o.c_id AS TEXT), o.c_name, ot.c_dispname, fi.c_version
FROM cte_folders tf
INNER JOIN t_objinst o ON o.c_folderid = tf.c_folderid
INNER JOIN t_objtype ot ON ot.c_id = o.c_objtypeid
INNER JOIN t_file fi ON fi.c_objid = o.c_id AND fi.c_version = (SELECT max(f2.c_version) FROM t_file f2 WHERE f2.c_objid = o.c_id)
WHERE fi.c_filename LIKE @filename
  AND (@check_auth = 0 OR (SELECT coalesce(max(a.c_auth), 0) FROM t_obj_acl a INNER JOIN t_member_cache mc ON mc.c_partyid = a.c_partyid
                           WHERE a.c_objid = o.c_id AND mc.c_userid = CAST(@userid AS INT)) >= @min_auth)
ORDER BY o.c_name, o.c_id
LIMIT @max_results
