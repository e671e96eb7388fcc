-- Folders that hold more than one folder information object (IceNet.Folders.FolderInfo or a
-- subtype of it).
SELECT f.c_id, f.c_name
FROM t_folder f
WHERE (SELECT COUNT(*)
       FROM t_objinst o
       INNER JOIN t_objtype_cache oc ON oc.c_subtypeid = o.c_objtypeid
       INNER JOIN t_objtype ot ON ot.c_id = oc.c_objtypeid
       WHERE o.c_folderid = f.c_id
       AND ot.c_name = 'IceNet.Folders.FolderInfo') > 1
ORDER BY f.c_name, f.c_id
