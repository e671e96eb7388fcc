WITH cte_folders(c_folderid, c_level) AS
(
    SELECT f1.c_id, 0
    FROM t_folder f1
    WHERE f1.c_id = @~folderid

    UNION ALL

    SELECT fol.c_id, tc.c_level + 1
    FROM t_folder fol
    INNER JOIN cte_folders tc ON fol.c_parentid = tc.c_folderid
    ${auth_tree_join}
    WHERE fol.c_parentid != fol.c_id
    AND (@~max_level <= 0 OR tc.c_level < @~max_level)
    ${auth_tree_constraints}
)
SELECT c_folderid, c_level INTO #tt_folders FROM cte_folders OPTION (MAXRECURSION 0);
