/*
 * Counts FolderInfo objects, subtypes included, inside the folder tree under a given folder whose
 * folder id equals a given value. The find query is specified in CreateSpecification, compiled on
 * the first Execute and kept in a static field that all instances share. Each Execute then fills a
 * parameter set and runs the compiled query as a count.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects.Queries
{
    public class FindFolderInTreeQuery
    {
        private IDatabaseRepository mRepository;
        
        public FindFolderInTreeQuery( IDatabaseRepository pRepository )
        {
            mRepository = pRepository;
        }
        
        public int Execute( string folderId, int maxFolderLevel, string fid, int maxResults )
        {
            // Double-checked locking: the outer test skips the lock once the query exists, and the
            // inner test stops a second thread from compiling it again. The barrier makes the
            // compiled query fully visible before any other thread can see the non-null reference.
            if ( sQuery == null )
            {
                lock ( sQueryLock )
                {
                    if ( sQuery == null )
                    {
                        // Compiled against the repository of whichever instance gets here first,
                        // then reused by every instance.
                        var lQuery = CompileQuery();
                        System.Threading.Thread.MemoryBarrier();
                        sQuery = lQuery;
                    }
                }
            }
            
            var lParameters = ( FindQueryParameters ) sQuery.GetParameters();
            // This name must match Parameter0Name of the specification's constraint, which binds
            // fid to the folder id that is compared for equality.
            lParameters.ConstraintValues.Add( new FindConstraintValue
            {
                Name = "fid",
                Value = fid
            });
            lParameters.ObjTypeId = "";
            lParameters.FolderId = folderId;
            lParameters.MaxFolderLevel = maxFolderLevel;
            lParameters.SkipAuthCheck = false;
            lParameters.UserName = "";
            lParameters.MinAuthLevel = 0;
            lParameters.PagingOffset = 0;
            lParameters.MaxResults = maxResults;
            // The cast to a count result relies on IsCount being set in the specification.
            return ( ( FindCountQueryResult ) mRepository.ExecuteQuery( sQuery, lParameters ) ).Count;
        }
        
        public FindQuerySpecification CreateSpecification()
        {
            var lSpecification = IceNetSdk.CreateFindQuerySpecification();
            lSpecification.Name = "FindFolderInTree";
            lSpecification.IsCount = true;
            lSpecification.IsPaged = false;
            lSpecification.IsDistinct = false;
            lSpecification.ObjTypeName = "IceNet.Folders.FolderInfo";
            // The type is not exact, so objects of types derived from FolderInfo are counted too.
            lSpecification.IsExactType = false;
            lSpecification.Range = FindRange.FolderTree;
            lSpecification.CheckAuthorization = false;
            lSpecification.AuthorizationTarget = AuthorizedItemType.Object;
            lSpecification.CheckQualifications.AddRange(new string[] {});
            lSpecification.QualificationTarget = AuthorizedItemType.Object;
            lSpecification.Constraints.Add(new FindConstraint());
            lSpecification.Constraints[0].Name = "";
            lSpecification.Constraints[0].ItemType = FindItemType.Object;
            lSpecification.Constraints[0].FieldType = FindFieldType.FolderId;
            lSpecification.Constraints[0].AttrDefDeclTypeName = "";
            lSpecification.Constraints[0].AttrDefName = "";
            lSpecification.Constraints[0].ConstraintType = FindConstraintType.Equal;
            lSpecification.Constraints[0].Parameter0Name = "fid";
            // Equal compares against a single value, so the second parameter name stays empty.
            lSpecification.Constraints[0].Parameter1Name = "";
            lSpecification.Fields.Add(new FindField());
            lSpecification.Fields[0].Name = "FolderId";
            lSpecification.Fields[0].ItemType = FindItemType.Object;
            lSpecification.Fields[0].FieldType = FindFieldType.FolderId;
            lSpecification.Fields[0].AttrDefDeclTypeName = "";
            lSpecification.Fields[0].AttrDefName = "";
            lSpecification.Fields.Add(new FindField());
            lSpecification.Fields[1].Name = "FolderName";
            lSpecification.Fields[1].ItemType = FindItemType.Object;
            lSpecification.Fields[1].FieldType = FindFieldType.FolderName;
            lSpecification.Fields[1].AttrDefDeclTypeName = "";
            lSpecification.Fields[1].AttrDefName = "";
            lSpecification.Fields.Add(new FindField());
            lSpecification.Fields[2].Name = "FolderInfoId";
            lSpecification.Fields[2].ItemType = FindItemType.Object;
            lSpecification.Fields[2].FieldType = FindFieldType.Id;
            lSpecification.Fields[2].AttrDefDeclTypeName = "";
            lSpecification.Fields[2].AttrDefName = "";
            
            return lSpecification;
        }
        
        private ICompiledQuery CompileQuery()
        {
            var lSpecification = CreateSpecification();
            return mRepository.CompileQuery( lSpecification );
        }
        
        private static ICompiledQuery sQuery = null;
        private static object sQueryLock = new object();
    }
}
