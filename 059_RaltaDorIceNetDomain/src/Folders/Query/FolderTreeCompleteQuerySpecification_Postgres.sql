-- The folder tree below @rootfolderid (the root folder included, level 0), every object in these
-- folders and every outgoing relationship of these objects. Folders come before their children.
WITH RECURSIVE cte_folders (c_folderid, c_parentid, c_level) AS
(
    SELECT f.c_id, f.c_parentid, 0
    FROM t_folder f
    WHERE f.c_id = @rootfolderid

    UNION ALL

    SELECT f.c_id, f.c_parentid, tf.c_level + 1
    FROM t_folder f
    INNER JOIN cte_folders tf ON f.c_parentid = tf.c_folderid
    WHERE f.c_parentid <> f.c_id
)
SELECT tf.c_level, tf.c_folderid, tf.c_parentid, o.c_id, ot.c_name, r.c_id, rt.c_name, r.c_objtoid
FROM cte_folders tf
LEFT OUTER JOIN t_objinst o ON o.c_folderid = tf.c_folderid
LEFT OUTER JOIN t_objtype ot ON ot.c_id = o.c_objtypeid
LEFT OUTER JOIN t_relinst r ON r.c_objfromid = o.c_id
LEFT OUTER JOIN t_reltype rt ON rt.c_id = r.c_reltypeid
ORDER BY tf.c_level, tf.c_folderid, o.c_id, r.c_id
