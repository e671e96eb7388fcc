/*
 * Runs a one-step expand query that follows IceNet.Subscription.Subscription relations from an
 * anchor object and returns the ObjId column for each row. CreateSpecification builds the query
 * description and CompileQueryDef compiles it through the repository. Execute compiles it once
 * into a static cache, fills in the per-call parameters and maps each row to a
 * FindSubscribedObjectsShortQueryResult. Because the cache is static, every instance uses the
 * query compiled by whichever instance ran Execute first.
 */
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;


using RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Queries;
  
 

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Queries
{
    
     	/// <summary>
     	/// One result row; ObjId holds column 0 of the result table, or an empty string when that
     	/// cell is null.
     	/// </summary>
     	public class FindSubscribedObjectsShortQueryResult
	{
		public string ObjId;
		
	}
     

    public class FindSubscribedObjectsShortQuery
    {

        
        private IDatabaseRepository fRepository;
        

        public FindSubscribedObjectsShortQuery( RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository )
        {
            fRepository = pRepository;
        }
        
        public FindSubscribedObjectsShortQueryResult[] Execute( string anchorObjectId, int maxResults ) 
        {
            // Double-checked locking: the unlocked check skips the lock once the query is
            // compiled, and the second check inside the lock stops two threads that both saw null
            // from compiling twice.
            if( fCompiledQuery == null )
            {
                lock( fSyncRoot )
                {
                    if(fCompiledQuery == null)
                    {
                      	ICompiledQuery compiledQuery = CompileQueryDef();
                      	// The barrier keeps writes to the compiled query from becoming visible
                      	// after the reference is published, so a reader that skips the lock never
                      	// sees a half-built object.
                      	System.Threading.Thread.MemoryBarrier();
                      	fCompiledQuery = compiledQuery;
                    }
                }
            }
            
         	                   
         	// Only the anchor and the row limit come from the caller; the authorization, user,
         	// level and paging offset values are the same on every call.
         	ExpandQueryParameters parameters = (ExpandQueryParameters)fCompiledQuery.GetParameters();
         							
            {
				parameters.AnchorObjectId = anchorObjectId;
				parameters.SkipAuthCheck = false;
				parameters.UserName = "";
				parameters.MinAuthLevel = 0;
				parameters.PagingOffset = 0;
				parameters.MaxResults = maxResults;
			}
			DbTable table = (DbTable)fRepository.ExecuteQuery(fCompiledQuery, parameters);
			FindSubscribedObjectsShortQueryResult[] rows = new FindSubscribedObjectsShortQueryResult[table.Rows.Count];
			for (int i = 0; i < table.Rows.Count; i++)
			{
				FindSubscribedObjectsShortQueryResult row = new FindSubscribedObjectsShortQueryResult();
				{
					if (table[i][0] != null) row.ObjId = (string)table[i][0]; else row.ObjId = "";
				}
				rows[i] = row;
			}
			return rows; 
        }
        
        public ExpandQuerySpecification CreateSpecification() 
        {
            // Create the query specification skeleton.
            ExpandQuerySpecification spec = RaltaDor.IceNet.Sdk.IceNetSdk.CreateExpandQuerySpecification();
            

            //  Compose query
            {              
            
 							spec.Name = "FindSubscribedObjectsShort";
							spec.IsCount = false;
							spec.IsPaged = false;
							spec.IsDistinct = false;
							spec.AnchorType = 0;
							spec.CheckAuthorization = false;
							spec.AuthorizationTarget = (AuthorizedItemType)1;
							spec.CheckQualifications.AddRange(new string[]{  });
							spec.QualificationTarget = (AuthorizedItemType)1;
							spec.Steps.Add(new ExpandStep());
							spec.Steps[0].RelTypeName = "IceNet.Subscription.Subscription";
							spec.Steps[0].RelDirection = 0;
							spec.Steps[0].IsObjTypeRelevant = false;
							spec.Steps[0].ObjTypeName = "";
							spec.Steps[0].SortByPosition = true;
							spec.Fields.Add(new ExpandField());
							spec.Fields[0].Name = "ObjId";
							spec.Fields[0].StepRefIndex = 0;
							spec.Fields[0].ItemType = 0;
							spec.Fields[0].FieldType = 0;
							spec.Fields[0].AttrDefDeclTypeName = "";
							spec.Fields[0].AttrDefName = "";
										
			}
			
		                
            return spec;
        }

		private static ICompiledQuery fCompiledQuery = null;
		private static object fSyncRoot = new object();
		
		private ICompiledQuery CompileQueryDef()
		{
			// Compile constructed query
			ExpandQuerySpecification spec = CreateSpecification();
			return fRepository.CompileQuery(spec);
		}
    }							    
     
} 
