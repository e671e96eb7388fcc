/*
 * Looks up the ids of batch job results whose CorrelationId attribute matches a given value within
 * one folder. Execute has the repository compile the specification from CreateSpecification on
 * first use and caches it in a static field shared by every instance. It then binds the
 * correlation id, folder and row limit as parameters, runs the query and turns each returned row
 * into a result object holding the id.
 */
using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;


namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects.Queries
{
    public class GetResultIdByCorrelationQuery
    {
        public GetResultIdByCorrelationQuery(IDatabaseRepository pRepository)
        {
            this.m_pRepository = pRepository;
        }

        public GetResultIdByCorrelationQueryResult[] Execute( string folderId, string CorrelationId , int maxResults )
        {
            // Double-checked locking: the outer test skips the lock once the query is cached, and
            // the inner test stops a thread that waited on the lock from compiling a second time.
            // Compilation uses the repository of whichever instance gets here first.
            if( GetResultIdByCorrelationQuery.s_pCompiledQuery == null )
            {
				lock( GetResultIdByCorrelationQuery.s_pSyncObject )
                {
                    if( GetResultIdByCorrelationQuery.s_pCompiledQuery == null )
                    {
                        var pCompiledQuery = CompileQuery();
                        // The barrier stops the store that publishes the reference from being
                        // moved ahead of the compiled query's construction, so a thread reading
                        // the field outside the lock does not see a half-built object.
                        System.Threading.Thread.MemoryBarrier();
                        GetResultIdByCorrelationQuery.s_pCompiledQuery = pCompiledQuery;
                    }        
                }
            }

            FindQueryParameters resultsQueryParameters = (FindQueryParameters)GetResultIdByCorrelationQuery.s_pCompiledQuery.GetParameters();

            FindConstraintValue pFindConstraintValue1 = new FindConstraintValue();
            // This name must equal Parameter0Name in CreateSpecification, which is how the value
            // reaches the constraint.
            pFindConstraintValue1.Name = "CorrelationId";
            pFindConstraintValue1.Value = CorrelationId;

            resultsQueryParameters.ConstraintValues.Add( pFindConstraintValue1 );
            resultsQueryParameters.ObjTypeId = "";
            resultsQueryParameters.FolderId = folderId;
            resultsQueryParameters.UserName = "";
            resultsQueryParameters.MinAuthLevel = 0;
            resultsQueryParameters.PagingOffset = 0;
            resultsQueryParameters.MaxResults = maxResults;

            DbTable results = (DbTable)this.m_pRepository.ExecuteQuery( GetResultIdByCorrelationQuery.s_pCompiledQuery, resultsQueryParameters);

            // One result per row, so an empty table gives an empty array.
            GetResultIdByCorrelationQueryResult[] resultObject = new GetResultIdByCorrelationQueryResult[results.Rows.Count];
            for (int i = 0; i < results.Rows.Count; i++)
            {
                GetResultIdByCorrelationQueryResult result = new GetResultIdByCorrelationQueryResult();
                
                // Column 0 is the single Id field selected in CreateSpecification; a null id
                // becomes an empty string, so JobResultId is never null.
                if (results[i][0] != null)
                {
                    result.JobResultId = (string)results[i][0];
                }
                else
                {
                    result.JobResultId = "";
                }

                resultObject[i] = result;
            }

            return resultObject;

        }
        
		public FindQuerySpecification CreateSpecification()
        {
            FindQuerySpecification query = IceNetSdk.CreateFindQuerySpecification();
			
			query.Name = "GetResultIdByCorrelation";
			query.IsCount = false;
			query.IsPaged = false;
			query.IsDistinct = false;
			query.ObjTypeName = "IceNet.BatchProcessing.JobResult";
			query.IsExactType = true;
			query.Range = 0;
			query.CheckAuthorization = false;
			query.AuthorizationTarget = (AuthorizedItemType)1;
			// The single constraint tests JobResult's CorrelationId attribute against the value
			// passed under the parameter name CorrelationId.
			query.Constraints.Add(new FindConstraint());
			query.Constraints[0].Name = "";
			query.Constraints[0].ItemType = 0;
			query.Constraints[0].FieldType = FindFieldType.Attribute;
			query.Constraints[0].AttrDefDeclTypeName = "IceNet.BatchProcessing.JobResult";
			query.Constraints[0].AttrDefName = "CorrelationId";
			query.Constraints[0].ConstraintType = (FindConstraintType)1;
			query.Constraints[0].Parameter0Name = "CorrelationId";
			query.Constraints[0].Parameter1Name = "";
			// The only selected field is the object's id, which Execute reads as column 0.
			query.Fields.Add(new FindField());
			query.Fields[0].Name = "JobResultId";
			query.Fields[0].ItemType = 0;
			query.Fields[0].FieldType = FindFieldType.Id;
			query.Fields[0].AttrDefDeclTypeName = "";
			query.Fields[0].AttrDefName = "";

            return query;
        }

        private ICompiledQuery CompileQuery()
        {
			FindQuerySpecification query = CreateSpecification();
            ICompiledQuery compiledQuery = this.m_pRepository.CompileQuery( query);
            return compiledQuery;
        }

        /// <summary>
        /// Shared by all instances and set once, under s_pSyncObject, by the first Execute call.
        /// </summary>
        private static ICompiledQuery s_pCompiledQuery = null;

        private static object s_pSyncObject = new object();

		private IDatabaseRepository m_pRepository;
    }
}
