/*
 * Provides paged reads of objects, relationships, files and folders from a repository, each
 * resuming after the last key the caller already has. Objects and non-extended relationships go
 * through XML find query specifications. Extended relationships, files and folders go through
 * dedicated query specifications whose parameters take the last key and a page size. GetObjects
 * alone loops in chunks and merges them; the other methods issue one query capped at max rows.
 */
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.AccelerationQueries;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.AccelerationQueries.Xpm;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods
{
    public static class RepositoryExtension
    {
        public static DbTable GetObjects(this IDatabaseRepository Repository, string objTypeId, long lastId, int max)
        {
            int chunkSize = Config.ChunkSizeFind;

            // Capping the chunk at max keeps one query within the request. max must be positive,
            // because chunkSize divides it below.
            if (chunkSize > max)
            {
                chunkSize = max;
            }

            // Integer division drops the remainder. ChunkSizeFind 1000 and max 2500 give chunks of
            // 1000 and two iterations, so at most 2000 rows.
            int iterations = max / chunkSize;
            var objType = Repository.GetObjTypeById(objTypeId);

            // Sorting by Id with a Greater constraint fed from LastObjId pages through objects in
            // id order.
            FindQuerySpecification query = DatabaseUtils.GetFindQuerySpecification(
                string.Format(@"<FindQuery Name='AllObjects' ObjTypeName='{0}' IsExactType='false' Range='Global'>
                <Field Name='Id'                ItemType='Object' FieldType='Id' SortPriority='1' />
                <Field Name='Name'              ItemType='Object' FieldType='Name' />
                <Field Name='Description'       ItemType='Object' FieldType='Description' />
                <Field Name='Type'              ItemType='Object' FieldType='TypeName' />
                <Field Name='TypeDisplayName'   ItemType='Object' FieldType='TypeDisplayName' />
                <Field Name='FolderId'        	ItemType='Object' FieldType='FolderId' />
                <Field Name='Folder'        	ItemType='Object' FieldType='FolderName' />
                <Field Name='CreatedBy'   	    ItemType='Object' FieldType='CreatedBy' />
                <Field Name='CreatedOn'   	    ItemType='Object' FieldType='CreatedOn' />
                <Field Name='ChangedBy'   	    ItemType='Object' FieldType='ChangedBy' />
                <Field Name='ChangedOn'   	    ItemType='Object' FieldType='ChangedOn' />

                <Constraint ItemType='Object'  FieldType='Id' ConstraintType='Greater' Parameter0Name='LastObjId' />
            </FindQuery>", objType.Name));

            // Starts with no columns. The first non-empty chunk replaces it, so the result takes
            // that chunk's columns.
            var result = new DbTable(new DbTableColumn[0]);

            for (; iterations > 0; iterations--)
            {
                // New parameters on each pass, so only the current LastObjId value is sent.
                FindQueryParameters parameters = (FindQueryParameters)query.GetParameters();
                parameters.ConstraintValues.Add(new FindConstraintValue("LastObjId", lastId.ToString()));
                parameters.MaxResults = chunkSize;

                var results = (DbTable)Repository.ExecuteQuery(query, parameters);
                if (results.Rows.Any())
                {
                    // The find query returns the id as a string in the first item. Its parsed
                    // value becomes the lower bound of the next chunk.
                    lastId = long.Parse((string)results.Rows.Last().Items[0]);
                    if (result.Rows.Any())
                    {
                        result.Rows.AddRange(results.Rows);
                    }
                    else
                    {
                        result = results;
                    }
                    Logger.ConsoleClearLine();
                    Logger.Console("\r...finding row {0}", result.Rows.Count);
                }

                // A short or empty chunk means no more rows match, so the loop stops early.
                if (results.Rows.Count != chunkSize)
                {
                    break;
                }
            }

            return result;
        }

        public static DbTable GetRelationships(this IDatabaseRepository Repository, string relTypeId, bool isExtended, long lastId, int max)
        {
            DbTable dbTable;
            var relType = Repository.GetRelTypeById(relTypeId);
            // Extended types are read by the dedicated relationship query, which takes the type,
            // page size and last id directly.
            if(Repository.IsExtended(relType))
            {
                var query = new XpmRelInstQuerySpecification();
                XpmRelInstQueryParameters parameters = (XpmRelInstQueryParameters)query.GetParameters();
                parameters.MaxResults = max;
                parameters.MinRelId = lastId;
                parameters.RelType = relType;
                dbTable = ((XpmRelInstQueryResult)Repository.ExecuteQuery(query, parameters)).Table;
            }
            else
            {
                // Starts from any Core.Object and steps forward along the relationship type.
                // FromId is the starting object, and the other fields come from the step. The
                // Greater constraint pages after LastRelId.
                FindQuerySpecification query = DatabaseUtils.GetFindQuerySpecification(string.Format(
            @"<FindQuery Name='AllRelationships' ObjTypeName='Core.Object' IsExactType='false' Range='Global'>
			        <Field Name='Id'                ItemType='Relationship' FieldType='Id'              AddStepRelTypeName='{0}' AddStepRelDirection='Forward' SortPriority='1' />
			        <Field Name='Description'       ItemType='Relationship' FieldType='Description'     AddStepRelTypeName='{0}' AddStepRelDirection='Forward' />
			        <Field Name='Type'              ItemType='Relationship' FieldType='TypeName'        AddStepRelTypeName='{0}' AddStepRelDirection='Forward' />
			        <Field Name='TypeDisplayName'   ItemType='Relationship' FieldType='TypeDisplayName' AddStepRelTypeName='{0}' AddStepRelDirection='Forward' />
			        <Field Name='FromId'        	ItemType='Object'       FieldType='Id' />
			        <Field Name='ToId'          	ItemType='Object'       FieldType='Id'              AddStepRelTypeName='{0}' AddStepRelDirection='Forward' />
			        <Field Name='CreatedBy'   	    ItemType='Relationship' FieldType='CreatedBy'       AddStepRelTypeName='{0}' AddStepRelDirection='Forward' />
			        <Field Name='CreatedOn'   	    ItemType='Relationship' FieldType='CreatedOn'     	AddStepRelTypeName='{0}' AddStepRelDirection='Forward' />
			        <Field Name='ChangedBy'   	    ItemType='Relationship' FieldType='ChangedBy'     	AddStepRelTypeName='{0}' AddStepRelDirection='Forward' />
			        <Field Name='ChangedOn'   	    ItemType='Relationship' FieldType='ChangedOn'     	AddStepRelTypeName='{0}' AddStepRelDirection='Forward' />

                    <Constraint ItemType='Relationship'  FieldType='Id' AddStepRelTypeName='{0}' AddStepRelDirection='Forward' ConstraintType='Greater' Parameter0Name='LastRelId' />
		        </FindQuery>", relType.Name));

                FindQueryParameters parameters = (FindQueryParameters)query.GetParameters();
                parameters.ConstraintValues.Add(new FindConstraintValue("LastRelId", lastId.ToString()));
                parameters.MaxResults = max;

                dbTable = (DbTable)Repository.ExecuteQuery(query, parameters);
                // The find query gives the id as a string. It is replaced in place by a long, so
                // callers can read the first item as a number.
                for (int i = 0; i < dbTable.Rows.Count; i++)
                {
                    dbTable.Rows[i].Items[0] = long.Parse((string)dbTable.Rows[i].Items[0]);
                }
            }
            return dbTable;
        }

        /// <summary>
        /// Returns at most max file versions whose keys come after the pair lastId, lastVersion.
        /// </summary>
        public static DbTable GetFiles(this IDatabaseRepository Repository, long lastId, long lastVersion, int max)
        {
            var query = new FileQuerySpecification();
            FileQueryParameters parameters = (FileQueryParameters)query.GetParameters();
            parameters.MaxResults = max;
            parameters.MinObjectId = lastId;
            parameters.MinVersion = lastVersion;
            return ((FileQueryResult) Repository.ExecuteQuery(query, parameters)).Table;
        }

        /// <summary>
        /// Returns at most max folders with ids above lastId.
        /// </summary>
        public static DbTable GetFolders(this IDatabaseRepository Repository, long lastId, int max)
        {
            var query = new FolderQuerySpecification();
            FolderQueryParameters parameters = (FolderQueryParameters)query.GetParameters();
            parameters.MaxResults = max;
            parameters.MinFolderId = lastId;
            return ((FolderQueryResult)Repository.ExecuteQuery(query, parameters)).Table;
        }
    }
}
