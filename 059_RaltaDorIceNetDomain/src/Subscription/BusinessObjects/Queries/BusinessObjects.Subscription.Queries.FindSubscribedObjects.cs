/*
 * Runs the same one-step expand over IceNet.Subscription.Subscription relations from an anchor
 * object as the short query, but returns ten columns per row: name, description, id, folder
 * fields, object type fields and the relation id. Execute compiles the specification from
 * CreateSpecification once into a static cache shared by every instance. It then sets the per-call
 * parameters, runs the query and copies each row into a FindSubscribedObjectsQueryResult. Execute
 * reads columns by index in the order CreateSpecification adds the fields, so both must change
 * together.
 */
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;


using RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Queries;
  
 

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Queries
{
    
    
    public class FindSubscribedObjectsQuery
    {

        
        /// <summary>
        /// The repository that compiles the query on first use and runs it on every call.
        /// </summary>
        private IDatabaseRepository fRepository;
        

        public FindSubscribedObjectsQuery( RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository )
        {
            fRepository = pRepository;
        }
        
        public FindSubscribedObjectsQueryResult[] Execute( string anchorObjectId, int maxResults ) 
        {
            // The outer check avoids locking once the cache is set, and the inner check stops a
            // thread that waited on the lock from compiling again; if CompileQueryDef throws, the
            // cache stays null and the next call tries again.
            if( fCompiledQuery == null )
            {
                lock( fSyncRoot )
                {
                    if(fCompiledQuery == null)
                    {
                      	ICompiledQuery compiledQuery = CompileQueryDef();
                      	// The barrier makes the compiled object's fields visible to other threads
                      	// before the reference that unlocked readers test is set.
                      	System.Threading.Thread.MemoryBarrier();
                      	fCompiledQuery = compiledQuery;
                    }
                }
            }
            
         	                   
         	// The parameter object comes from the compiled query; only anchorObjectId and
         	// maxResults vary, while the paging offset and the authorization and user settings are
         	// the same on every call.
         	ExpandQueryParameters parameters = (ExpandQueryParameters)fCompiledQuery.GetParameters();
         							
            {
				parameters.AnchorObjectId = anchorObjectId;
				parameters.SkipAuthCheck = false;
				parameters.UserName = "";
				parameters.MinAuthLevel = 0;
				parameters.PagingOffset = 0;
				parameters.MaxResults = maxResults;
			}
			// Rows.Count sets the array length, so a query that returns no rows yields an empty
			// array rather than null.
			DbTable table = (DbTable)fRepository.ExecuteQuery(fCompiledQuery, parameters);
			FindSubscribedObjectsQueryResult[] rows = new FindSubscribedObjectsQueryResult[table.Rows.Count];
			for (int i = 0; i < table.Rows.Count; i++)
			{
				FindSubscribedObjectsQueryResult row = new FindSubscribedObjectsQueryResult();
				{
					// Cells are read by position and must match the field order in
					// CreateSpecification: index 0 is Name and 9 is RelId. A null cell becomes an
					// empty string, so a null at index 1 gives Description = "". A non-null cell
					// that is not a string throws InvalidCastException.
					if (table[i][0] != null) row.Name = (string)table[i][0]; else row.Name = "";
					if (table[i][1] != null) row.Description = (string)table[i][1]; else row.Description = "";
					if (table[i][2] != null) row.Id = (string)table[i][2]; else row.Id = "";
					if (table[i][3] != null) row.FolderId = (string)table[i][3]; else row.FolderId = "";
					if (table[i][4] != null) row.FolderName = (string)table[i][4]; else row.FolderName = "";
					if (table[i][5] != null) row.FolderPath = (string)table[i][5]; else row.FolderPath = "";
					if (table[i][6] != null) row.ObjType = (string)table[i][6]; else row.ObjType = "";
					if (table[i][7] != null) row.ObjTypeId = (string)table[i][7]; else row.ObjTypeId = "";
					if (table[i][8] != null) row.ObjTypeDisplName = (string)table[i][8]; else row.ObjTypeDisplName = "";
					if (table[i][9] != null) row.RelId = (string)table[i][9]; else row.RelId = "";
				}
				rows[i] = row;
			}
			return rows; 
        }
        
        /// <summary>
        /// Builds the uncompiled description: one step over the subscription relation type and ten
        /// fields, each referring to step 0 through StepRefIndex.
        /// </summary>
        public ExpandQuerySpecification CreateSpecification() 
        {
            // Create the query specification skeleton.
            ExpandQuerySpecification spec = RaltaDor.IceNet.Sdk.IceNetSdk.CreateExpandQuerySpecification();
            

            //  Compose query
            {              
            
 							spec.Name = "FindSubscribedObjects";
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
							// Each field is added and then set through its index, so the index
							// used here must equal its position in Fields and the column that
							// Execute reads.
							spec.Fields[0].Name = "Name";
							spec.Fields[0].StepRefIndex = 0;
							spec.Fields[0].ItemType = 0;
							spec.Fields[0].FieldType = (ExpandFieldType)1;
							spec.Fields[0].AttrDefDeclTypeName = "";
							spec.Fields[0].AttrDefName = "";
							spec.Fields.Add(new ExpandField());
							spec.Fields[1].Name = "Description";
							spec.Fields[1].StepRefIndex = 0;
							spec.Fields[1].ItemType = 0;
							spec.Fields[1].FieldType = (ExpandFieldType)2;
							spec.Fields[1].AttrDefDeclTypeName = "";
							spec.Fields[1].AttrDefName = "";
							spec.Fields.Add(new ExpandField());
							spec.Fields[2].Name = "Id";
							spec.Fields[2].StepRefIndex = 0;
							spec.Fields[2].ItemType = 0;
							spec.Fields[2].FieldType = 0;
							spec.Fields[2].AttrDefDeclTypeName = "";
							spec.Fields[2].AttrDefName = "";
							spec.Fields.Add(new ExpandField());
							spec.Fields[3].Name = "FolderId";
							spec.Fields[3].StepRefIndex = 0;
							spec.Fields[3].ItemType = 0;
							spec.Fields[3].FieldType = (ExpandFieldType)12;
							spec.Fields[3].AttrDefDeclTypeName = "";
							spec.Fields[3].AttrDefName = "";
							spec.Fields.Add(new ExpandField());
							spec.Fields[4].Name = "FolderName";
							spec.Fields[4].StepRefIndex = 0;
							spec.Fields[4].ItemType = 0;
							spec.Fields[4].FieldType = (ExpandFieldType)13;
							spec.Fields[4].AttrDefDeclTypeName = "";
							spec.Fields[4].AttrDefName = "";
							spec.Fields.Add(new ExpandField());
							spec.Fields[5].Name = "FolderPath";
							spec.Fields[5].StepRefIndex = 0;
							spec.Fields[5].ItemType = 0;
							spec.Fields[5].FieldType = (ExpandFieldType)12;
							spec.Fields[5].AttrDefDeclTypeName = "";
							spec.Fields[5].AttrDefName = "";
							spec.Fields.Add(new ExpandField());
							spec.Fields[6].Name = "ObjType";
							spec.Fields[6].StepRefIndex = 0;
							spec.Fields[6].ItemType = 0;
							spec.Fields[6].FieldType = (ExpandFieldType)4;
							spec.Fields[6].AttrDefDeclTypeName = "";
							spec.Fields[6].AttrDefName = "";
							spec.Fields.Add(new ExpandField());
							spec.Fields[7].Name = "ObjTypeId";
							spec.Fields[7].StepRefIndex = 0;
							spec.Fields[7].ItemType = 0;
							spec.Fields[7].FieldType = (ExpandFieldType)3;
							spec.Fields[7].AttrDefDeclTypeName = "";
							spec.Fields[7].AttrDefName = "";
							spec.Fields.Add(new ExpandField());
							spec.Fields[8].Name = "ObjTypeDisplName";
							spec.Fields[8].StepRefIndex = 0;
							spec.Fields[8].ItemType = 0;
							spec.Fields[8].FieldType = (ExpandFieldType)5;
							spec.Fields[8].AttrDefDeclTypeName = "";
							spec.Fields[8].AttrDefName = "";
							spec.Fields.Add(new ExpandField());
							// RelId is the only field with ItemType 1; the other nine use 0.
							spec.Fields[9].Name = "RelId";
							spec.Fields[9].StepRefIndex = 0;
							spec.Fields[9].ItemType = (ExpandItemType)1;
							spec.Fields[9].FieldType = 0;
							spec.Fields[9].AttrDefDeclTypeName = "";
							spec.Fields[9].AttrDefName = "";
										
			}
			
		                
            return spec;
        }

		/// <summary>
		/// Static, so one compiled query serves every instance, whichever repository it was
		/// compiled with; fSyncRoot guards the first assignment.
		/// </summary>
		private static ICompiledQuery fCompiledQuery = null;
		private static object fSyncRoot = new object();
		
		/// <summary>
		/// Called only from Execute while fSyncRoot is held, so the specification is built again
		/// only when an earlier compile failed.
		/// </summary>
		private ICompiledQuery CompileQueryDef()
		{
			// Compile constructed query
			ExpandQuerySpecification spec = CreateSpecification();
			return fRepository.CompileQuery(spec);
		}
    }							    
     
} 
