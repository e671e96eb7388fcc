-- The current version of every file below :rootfolderid (the root folder included) whose file name matches the
-- LIKE pattern :filename; with :check_auth = 1 only the objects on which :userid holds at least :min_auth.
SELECT * FROM (
    SELECT TO_CHAR(o.c_id), o.c_name, ot.c_dispname, fi.c_version
    FROM t_objinst o
    INNER JOIN t_objtype ot ON ot.c_id = o.c_objtypeid
    INNER JOIN t_file fi ON fi.c_objid = o.c_id AND fi.c_version = (SELECT MAX(f2.c_version) FROM t_file f2 WHERE f2.c_objid = o.c_id)
    WHERE o.c_folderid IN (SELECT f.c_id FROM t_folder f START WITH f.c_id = TO_NUMBER(:rootfolderid)
                           CONNECT BY NOCYCLE PRIOR f.c_id = f.c_parentid AND f.c_parentid <> f.c_id)
      AND fi.c_filename LIKE :filename
      AND (:check_auth = 0 OR (SELECT NVL(MAX(a.c_auth), 0) FROM t_obj_acl a INNER JOIN t_member_cache mc ON mc.c_partyid = a.c_partyid
                               WHERE a.c_objid = o.c_id AND mc.c_userid = TO_NUMBER(:userid)) >= :min_auth)
    ORDER BY o.c_name, o.c_id)
WHERE ROWNUM <= :max_results
