/*
 * Runs a search for JobResult objects under a folder and turns each returned row into a flat
 * GetResultQueueQueryResult record. Execute compiles the search specification only on first use
 * and keeps it in a static field, so all instances share it. It then fills the parameters with the
 * folder id and row limit, runs the query on the instance's repository and maps eight columns by
 * position, replacing nulls with empty strings or DateTime.MinValue. CreateSpecification fixes the
 * column order that this mapping depends on and sorts by creation time.
 */
using System;
using System.Threading;

using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects.Queries
{
  /// <summary>
  /// Query Result data structure for the "GetResultQueue" query.
  /// </summary>
  /// <seealso cref="GetResultQueueQuery"/>
  public class GetResultQueueQueryResult
  {
    /// <summary>
    /// Fields are listed in the specification's column order, and Execute fills them from column
    /// indexes 0 to 7.
    /// </summary>
    public string JobId;
    public string CorrelationId;
    public string ApplicationData;
    public string CreatedBy;
    /// <summary>
    /// Set to DateTime.MinValue when the row's CreatedOn column is null.
    /// </summary>
    public DateTime CreatedOn;
    public string Description;
    public string JobStatus;
    public string CompletionStatus;
  }

  /// <summary>
  /// Query class for the "GetResultQueue" query. 
  /// </summary>
  public class GetResultQueueQuery
  {
    /// <summary>
    /// Constructs a new instance of the query class using the given repository.
    /// </summary>
    /// <param name="pRepository">
    /// Instance of the database repository to use.
    /// </param>
    public GetResultQueueQuery( IDatabaseRepository pRepository )
    {
      // The repository is used to compile the shared query if this instance runs first, and to
      // execute it on every call.
      m_pRepository = pRepository;
    }

    /// <summary>
    /// Executes the "GetResultQueue" query.
    /// </summary>
    /// <param name="folderId">
		/// Unique id of the folder to search in.
		/// </param>
    /// <param name="maxResults">
		/// Maximum number of result rows.
		/// </param>
    /// <returns>
		/// Array containing the result rows. Empty array if the query does not match any rows.
		/// </returns>
    public GetResultQueueQueryResult[] Execute( string folderId, int maxResults )
    {
      // compile and store the query if this is the first time we're executing it
      if ( null == s_pCompiledQuery )
      {
        // Double-checked locking: the outer check skips the lock once the query exists, and this
        // inner check stops a second thread that raced past the outer check from compiling again.
        lock ( s_pSyncObject )
        {
          if ( null == s_pCompiledQuery )
          {
            ICompiledQuery pCompiledQuery = CompileQuery();
            // The barrier keeps the write of the finished query from moving ahead of its
            // construction, so a thread reading the field outside the lock never gets a partly
            // built object.
            Thread.MemoryBarrier();
            s_pCompiledQuery = pCompiledQuery;
          }
        }
      }

      // The cast matches the find specification the query was compiled from; parameters are set
      // again on every call.
      FindQueryParameters pParameters = (FindQueryParameters)s_pCompiledQuery.GetParameters();
      // Type id and user name are empty and the minimum auth level is 0; the specification sets
      // CheckAuthorization to false.
      pParameters.ObjTypeId = "";
      pParameters.FolderId = folderId;
      pParameters.UserName = "";
      pParameters.MinAuthLevel = 0;
      // The specification is not paged, so rows start at offset 0 and stop at maxResults.
      pParameters.PagingOffset = 0;
      pParameters.MaxResults = maxResults;

      // Each row of the DbTable is read by column position, in the order the specification added
      // its fields.
      DbTable pQueryResult = (DbTable)m_pRepository.ExecuteQuery( s_pCompiledQuery, pParameters );
      // The array is sized to the row count, so a search with no matches returns an empty array
      // and never null.
      GetResultQueueQueryResult[] results = new GetResultQueueQueryResult[pQueryResult.Rows.Count];
      for ( int i = 0; i < pQueryResult.Rows.Count; i++ )
      {
        GetResultQueueQueryResult result = new GetResultQueueQueryResult();
        // Every column is null-checked: for example, a row with a null CorrelationId yields
        // CorrelationId "" and not null.
        if ( null != pQueryResult[i][0] )
        {
          result.JobId = (string)pQueryResult[i][0];
        }
        else
        {
          result.JobId = "";
        }
        if ( null != pQueryResult[i][1] )
        {
          result.CorrelationId = (string)pQueryResult[i][1];
        }
        else
        {
          result.CorrelationId = "";
        }
        if ( null != pQueryResult[i][2] )
        {
          result.ApplicationData = (string)pQueryResult[i][2];
        }
        else
        {
          result.ApplicationData = "";
        }
        if ( null != pQueryResult[i][3] )
        {
          result.CreatedBy = (string)pQueryResult[i][3];
        }
        else
        {
          result.CreatedBy = "";
        }
        if ( null != pQueryResult[i][4] )
        {
          // CreatedOn is the only non-string column and falls back to DateTime.MinValue.
          result.CreatedOn = (DateTime)pQueryResult[i][4];
        }
        else
        {
          result.CreatedOn = DateTime.MinValue;
        }
        if ( null != pQueryResult[i][5] )
        {
          result.Description = (string)pQueryResult[i][5];
        }
        else
        {
          result.Description = "";
        }
        if ( null != pQueryResult[i][6] )
        {
          result.JobStatus = (string)pQueryResult[i][6];
        }
        else
        {
          result.JobStatus = "";
        }
        if ( null != pQueryResult[i][7] )
        {
          result.CompletionStatus = (string)pQueryResult[i][7];
        }
        else
        {
          result.CompletionStatus = "";
        }
        results[i] = result;
      }

      // Rows arrive sorted by CreatedOn ascending, as set in the specification.
      return results;
    }

    /// <summary>
    /// Creates the specification for the "GetResultQueue" query.
    /// </summary>
    /// <returns>
		/// The specification.
		/// </returns>
    /// <remarks>
		/// This method is generated by IceNet.
		/// </remarks>
    public FindQuerySpecification CreateSpecification()
    {
      FindQuerySpecification pSpec = IceNetSdk.CreateFindQuerySpecification();
      pSpec.Name = "GetResultQueue";
      pSpec.IsCount = false;
      pSpec.IsPaged = false;
      pSpec.IsDistinct = false;
      pSpec.ObjTypeName = "IceNet.BatchProcessing.JobResult";
      pSpec.IsExactType = true;
      // The search range is FindRange.FolderTree, applied to the folder id that Execute supplies.
      pSpec.Range = FindRange.FolderTree;
      pSpec.CheckAuthorization = false;
      pSpec.AuthorizationTarget = AuthorizedItemType.Folder;
      // Each field is appended and then configured through its index; adding or reordering a field
      // shifts the column positions that Execute reads.
      pSpec.Fields.Add(new FindField());
      pSpec.Fields[0].Name = "JobId";
      pSpec.Fields[0].ItemType = FindItemType.Object;
      // The Id and built-in fields leave AttrDefDeclTypeName and AttrDefName empty; attribute
      // fields name the JobResult type and the attribute.
      pSpec.Fields[0].FieldType = FindFieldType.Id;
      pSpec.Fields[0].AttrDefDeclTypeName = "";
      pSpec.Fields[0].AttrDefName = "";
      pSpec.Fields.Add(new FindField());
      pSpec.Fields[1].Name = "CorrelationId";
      pSpec.Fields[1].ItemType = FindItemType.Object;
      pSpec.Fields[1].FieldType = FindFieldType.Attribute;
      pSpec.Fields[1].AttrDefDeclTypeName = "IceNet.BatchProcessing.JobResult";
      pSpec.Fields[1].AttrDefName = "CorrelationId";
      pSpec.Fields.Add(new FindField());
      pSpec.Fields[2].Name = "ApplicationData";
      pSpec.Fields[2].ItemType = FindItemType.Object;
      pSpec.Fields[2].FieldType = FindFieldType.Attribute;
      pSpec.Fields[2].AttrDefDeclTypeName = "IceNet.BatchProcessing.JobResult";
      pSpec.Fields[2].AttrDefName = "ApplicationData";
      pSpec.Fields.Add(new FindField());
      pSpec.Fields[3].Name = "CreatedBy";
      pSpec.Fields[3].ItemType = FindItemType.Object;
      pSpec.Fields[3].FieldType = FindFieldType.CreatedBy;
      pSpec.Fields[3].AttrDefDeclTypeName = "";
      pSpec.Fields[3].AttrDefName = "";
      pSpec.Fields.Add(new FindField());
      pSpec.Fields[4].Name = "CreatedOn";
      pSpec.Fields[4].ItemType = FindItemType.Object;
      pSpec.Fields[4].FieldType = FindFieldType.CreatedOn;
      pSpec.Fields[4].AttrDefDeclTypeName = "";
      pSpec.Fields[4].AttrDefName = "";
      // CreatedOn is the only sort key, with priority 1 and ascending order.
      pSpec.Fields[4].SortPriority = 1;
      pSpec.Fields[4].SortOrder = SortOrder.Ascending;
      pSpec.Fields.Add(new FindField());
      pSpec.Fields[5].Name = "Description";
      pSpec.Fields[5].ItemType = FindItemType.Object;
      pSpec.Fields[5].FieldType = FindFieldType.Description;
      pSpec.Fields[5].AttrDefDeclTypeName = "";
      pSpec.Fields[5].AttrDefName = "";
      pSpec.Fields.Add(new FindField());
      pSpec.Fields[6].Name = "JobStatus";
      pSpec.Fields[6].ItemType = FindItemType.Object;
      pSpec.Fields[6].FieldType = FindFieldType.Attribute;
      pSpec.Fields[6].AttrDefDeclTypeName = "IceNet.BatchProcessing.JobResult";
      pSpec.Fields[6].AttrDefName = "JobStatus";
      pSpec.Fields.Add(new FindField());
      pSpec.Fields[7].Name = "CompletionStatus";
      pSpec.Fields[7].ItemType = FindItemType.Object;
      pSpec.Fields[7].FieldType = FindFieldType.Attribute;
      pSpec.Fields[7].AttrDefDeclTypeName = "IceNet.BatchProcessing.JobResult";
      pSpec.Fields[7].AttrDefName = "CompletionStatus";
      return pSpec;
    }

    /// <summary>
    /// Called only from inside the lock in Execute.
    /// </summary>
    private ICompiledQuery CompileQuery()
    {
      FindQuerySpecification pSpec = CreateSpecification();

      ICompiledQuery query = m_pRepository.CompileQuery( pSpec );
      return query;
    }

    /// <summary>
    /// Static and shared by every instance, it is compiled with the repository of whichever
    /// instance first runs Execute.
    /// </summary>
    private static ICompiledQuery s_pCompiledQuery = null;
    private static object s_pSyncObject = new object();
    private IDatabaseRepository m_pRepository;

  }
}
