DROP TABLE #tt_folders;
