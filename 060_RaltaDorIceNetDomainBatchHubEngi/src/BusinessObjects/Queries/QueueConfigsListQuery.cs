/*
 * Lists every object of exactly the IceNet.BatchHub.QueueConfig type across the whole repository,
 * returning its name plus the polling interval, retention period, retention warning and error, and
 * scheduling lock attributes. CreateSpecification builds the find query and CompileQuery compiles
 * it through the repository. Execute keeps that compiled query in a static field shared by every
 * instance, sets its parameters on each call and maps the returned table to
 * QueueConfigsListQueryResult rows. The compile happens once, using the repository of the first
 * instance that runs Execute, and the mapping depends on the specification's field order.
 */
using System.Threading;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries
{
public class QueueConfigsListQuery
{
// ===========================================================================
public QueueConfigsListQuery(IDatabaseRepository pRepository)
{
   m_pRepository = pRepository;
}

// ===========================================================================
public QueueConfigsListQueryResult[] Execute(int maxResults = -1)
{
   // Get compiled query (allocate statically to allow for multi-threaded
   // access when initializing the query)
   if ( s_pCompiledQuery == null )
   {
      lock ( s_pSyncObject )
      {
         // Rechecking under the lock keeps two threads that both saw null from compiling twice; a
         // throwing CompileQuery leaves the field null so a later call retries.
         if ( s_pCompiledQuery == null )
         {
            // Compile query
            var pCompiledQuery = CompileQuery();

            // The barrier stops the publishing write from moving ahead of the query's
            // construction, so readers on the unlocked path see a complete object.
            Thread.MemoryBarrier();

            s_pCompiledQuery =  pCompiledQuery;
         }
      }
   }

   // Set parameters
   var pQueryParams = (FindQueryParameters)s_pCompiledQuery.GetParameters();

   // Every parameter is set on each call: no type id, folder or folder depth is given, paging
   // starts at offset 0, and maxResults, default -1, is passed through unchanged.
   pQueryParams.ObjTypeId = "";
   pQueryParams.FolderId = "";
   pQueryParams.MaxFolderLevel = 0;
   pQueryParams.SkipAuthCheck = false;
   pQueryParams.UserName = "";
   pQueryParams.MinAuthLevel = 0;
   pQueryParams.PagingOffset = 0;
   pQueryParams.MaxResults = maxResults;
   
   // Execute query
   var pQueryResult = (DbTable)m_pRepository.ExecuteQuery( s_pCompiledQuery, pQueryParams );

   // Convert result
   var queryResult = new QueueConfigsListQueryResult[pQueryResult.Rows.Count];

   for ( var i = 0; i < pQueryResult.Rows.Count; ++i )
   {
      var row = new QueueConfigsListQueryResult();

      // Column indexes match the field order in CreateSpecification: 0 Name, 1 PollingInterval, 2
      // RetentionPeriod, 3 RetentionPeriodWarning, 4 RetentionPeriodError, 5 SchedulingLock; a
      // null column becomes "" here.
      if ( pQueryResult[i][0] != null ) row.Name = (string)pQueryResult[i][0]; else row.Name = "";
      // The interval and retention values are kept as the raw strings the attribute columns
      // return; no parsing happens here.
      if ( pQueryResult[i][1] != null ) row.PollingInterval = (string)pQueryResult[i][1]; else row.PollingInterval = "";
      if ( pQueryResult[i][2] != null ) row.RetentionPeriod = (string)pQueryResult[i][2]; else row.RetentionPeriod = "";
      if ( pQueryResult[i][3] != null ) row.RetentionPeriodWarning = (string)pQueryResult[i][3]; else row.RetentionPeriodWarning = "";
      if ( pQueryResult[i][4] != null ) row.RetentionPeriodError = (string)pQueryResult[i][4]; else row.RetentionPeriodError = "";
      // Unboxing needs a boxed bool exactly; a null column becomes false, so an unset lock reads
      // the same as an explicit false.
      if ( pQueryResult[i][5] != null ) row.SchedulingLock = (bool)pQueryResult[i][5]; else row.SchedulingLock = false;

      queryResult[i] = row;
   }

   // With no matching objects the result is a zero-length array rather than null.
   return queryResult;
}

// ===========================================================================
public FindQuerySpecification CreateSpecification()
{
   var pQuerySpec = IceNetSdk.CreateFindQuerySpecification();

   pQuerySpec.Name = "QueueConfigsList";
   pQuerySpec.IsCount = false;
   pQuerySpec.IsPaged = false;
   pQuerySpec.IsDistinct = false;

   // Where clause
   pQuerySpec.ObjTypeName = "IceNet.BatchHub.QueueConfig";
   // IsExactType together with the type name limits results to QueueConfig objects only, and
   // Global range searches without a folder scope.
   pQuerySpec.IsExactType = true;
   pQuerySpec.Range = FindRange.Global;
   pQuerySpec.CheckAuthorization = false;
   pQuerySpec.AuthorizationTarget = AuthorizedItemType.Object;

   pQuerySpec.CheckQualifications.AddRange( new string[0] );
   pQuerySpec.QualificationTarget = AuthorizedItemType.Object;

   // SELECT clause
   pQuerySpec.Fields.Add( new FindField() );
   // The name field reads the object's own name, so it needs no attribute definition.
   pQuerySpec.Fields[0].Name = "Name";
   pQuerySpec.Fields[0].ItemType  = FindItemType.Object;
   pQuerySpec.Fields[0].FieldType = FindFieldType.Name;
   pQuerySpec.Fields[0].AttrDefDeclTypeName = "";
   pQuerySpec.Fields[0].AttrDefName = "";
   pQuerySpec.Fields[0].Qualifications = null;
   pQuerySpec.Fields.Add( new FindField() );
   pQuerySpec.Fields[1].Name = "PollingInterval";
   pQuerySpec.Fields[1].ItemType  = FindItemType.Object;
   pQuerySpec.Fields[1].FieldType = FindFieldType.Attribute;
   // Attribute fields name both the declaring type and the attribute; each one below follows the
   // same pattern with its own attribute name.
   pQuerySpec.Fields[1].AttrDefDeclTypeName = "IceNet.BatchHub.QueueConfig";
   pQuerySpec.Fields[1].AttrDefName = "PollingInterval";
   pQuerySpec.Fields[1].Qualifications = null;
   pQuerySpec.Fields.Add( new FindField() );
   pQuerySpec.Fields[2].Name = "RetentionPeriod";
   pQuerySpec.Fields[2].ItemType  = FindItemType.Object;
   pQuerySpec.Fields[2].FieldType = FindFieldType.Attribute;
   pQuerySpec.Fields[2].AttrDefDeclTypeName = "IceNet.BatchHub.QueueConfig";
   pQuerySpec.Fields[2].AttrDefName = "RetentionPeriod";
   pQuerySpec.Fields[2].Qualifications = null;
   pQuerySpec.Fields.Add( new FindField() );
   pQuerySpec.Fields[3].Name = "RetentionPeriodWarning";
   pQuerySpec.Fields[3].ItemType  = FindItemType.Object;
   pQuerySpec.Fields[3].FieldType = FindFieldType.Attribute;
   pQuerySpec.Fields[3].AttrDefDeclTypeName = "IceNet.BatchHub.QueueConfig";
   pQuerySpec.Fields[3].AttrDefName = "RetentionPeriodWarning";
   pQuerySpec.Fields[3].Qualifications = null;
   pQuerySpec.Fields.Add( new FindField() );
   pQuerySpec.Fields[4].Name = "RetentionPeriodError";
   pQuerySpec.Fields[4].ItemType  = FindItemType.Object;
   pQuerySpec.Fields[4].FieldType = FindFieldType.Attribute;
   pQuerySpec.Fields[4].AttrDefDeclTypeName = "IceNet.BatchHub.QueueConfig";
   pQuerySpec.Fields[4].AttrDefName = "RetentionPeriodError";
   pQuerySpec.Fields[4].Qualifications = null;
   pQuerySpec.Fields.Add( new FindField() );
   pQuerySpec.Fields[5].Name = "SchedulingLock";
   pQuerySpec.Fields[5].ItemType  = FindItemType.Object;
   pQuerySpec.Fields[5].FieldType = FindFieldType.Attribute;
   pQuerySpec.Fields[5].AttrDefDeclTypeName = "IceNet.BatchHub.QueueConfig";
   pQuerySpec.Fields[5].AttrDefName = "SchedulingLock";
   pQuerySpec.Fields[5].Qualifications = null;

   return pQuerySpec;
}

// ===========================================================================
private ICompiledQuery CompileQuery()
{
   // Called only from Execute, inside the lock and only while the static cache is still empty.
   var pQuerySpec = CreateSpecification();

   return m_pRepository.CompileQuery( pQuerySpec );
}

// ===========================================================================
private static ICompiledQuery s_pCompiledQuery = null;
/// <summary>
/// Shared lock for the one-time compile across all instances.
/// </summary>
private static object s_pSyncObject = new object();

/// <summary>
/// Each instance executes through its own repository, but only the first instance's repository
/// compiles the shared query.
/// </summary>
private IDatabaseRepository m_pRepository;
}
}
