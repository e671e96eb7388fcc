-- icedw: the folder tree of the warehouse's Folder table (Id, ParentId; the root has ParentId NULL) as a
-- nested set, so that all folders below a folder are found by range: a folder F lies below folder P when
-- F.Lft BETWEEN P.Lft AND P.Rgt. Runs after the Folder table is filled and keyed (config.icedw
-- <SpecialTables FolderNestedSet="true"/>). Each row also holds its depth (root = 0).
IF OBJECT_ID('FolderHierarchy') IS NOT NULL DROP TABLE FolderHierarchy;

CREATE TABLE FolderHierarchy (
   [Id] BIGINT NOT NULL,
   [ParentId] BIGINT NULL,
   [Lft] BIGINT NULL,
   [Rgt] BIGINT NULL,
   [Depth] INT NOT NULL
);

-- Depth of each folder, level by level from the root(s).
INSERT INTO FolderHierarchy (Id, ParentId, Depth)
SELECT Id, ParentId, 0 FROM Folder WHERE ParentId IS NULL;

DECLARE @depth INT = 0;
WHILE @@ROWCOUNT > 0
BEGIN
   SET @depth = @depth + 1;
   INSERT INTO FolderHierarchy (Id, ParentId, Depth)
   SELECT f.Id, f.ParentId, @depth
   FROM Folder f
   INNER JOIN FolderHierarchy p ON p.Id = f.ParentId AND p.Depth = @depth - 1;
END;

-- Left and right numbers: a depth-first walk in order of the folder ids, as a recursive path of
-- zero-padded ids; with Pos the folder's place in that walk and D its number of descendants,
-- Lft = 2 * Pos - Depth - 1 and Rgt = Lft + 2 * D + 1.
WITH Paths AS (
   SELECT Id, CAST(RIGHT('0000000000000000000' + CAST(Id AS VARCHAR(19)), 19) AS VARCHAR(MAX)) AS SortPath
   FROM FolderHierarchy WHERE ParentId IS NULL
   UNION ALL
   SELECT h.Id, p.SortPath + '/' + RIGHT('0000000000000000000' + CAST(h.Id AS VARCHAR(19)), 19)
   FROM FolderHierarchy h INNER JOIN Paths p ON h.ParentId = p.Id
),
Ordered AS (
   SELECT Id, SortPath, ROW_NUMBER() OVER (ORDER BY SortPath) AS Pos FROM Paths
),
Sizes AS (
   SELECT o.Id, o.Pos, (SELECT COUNT(*) FROM Ordered d WHERE d.SortPath LIKE o.SortPath + '/%') AS Descendants
   FROM Ordered o
)
UPDATE h SET Lft = 2 * s.Pos - h.Depth - 1, Rgt = 2 * s.Pos - h.Depth + 2 * s.Descendants
FROM FolderHierarchy h INNER JOIN Sizes s ON s.Id = h.Id
OPTION (MAXRECURSION 0);

ALTER TABLE FolderHierarchy ADD CONSTRAINT PK_FolderHierarchy PRIMARY KEY CLUSTERED (Id) WITH FILLFACTOR = 100;
CREATE INDEX IX_FolderHierarchy_Lft_Rgt ON FolderHierarchy (Lft, Rgt) WITH FILLFACTOR = 100;
