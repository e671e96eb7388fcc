/*
 * Lists the attachments linked to one anchor object by following the
 * IceNet.BatchHub.JobAttachments relation forward, returning each attachment's id, name, file
 * name, content size and vault id. CreateSpecification builds the expand query and CompileQuery
 * compiles it through the repository. Execute stores that compiled query in a static field shared
 * by every instance, sets its parameters on each call and converts the returned table row by row.
 * The compiled query is built once, with the repository of whichever instance first runs Execute.
 * Execute's row conversion depends on the order of the fields in the specification.
 */
using System.Threading;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries
{
/// <summary>
/// Holds one attachment row; Execute sets every field, turning null columns into an empty string or
/// zero, so its results never carry null members.
/// </summary>
public class JobAttachmentsQueryResult
{
   public string Id;
   public string Name;
   public string FileName;
   public long ContentSize;
   public string VaultId;
}

public class JobAttachmentsQuery
{
// ===========================================================================
public JobAttachmentsQuery(IDatabaseRepository pRepository)
{
   m_pRepository = pRepository;
}

// ===========================================================================
public JobAttachmentsQueryResult[] Execute(string anchorObjectId, int maxResults = -1)
{
   // Get compiled query (allocate statically to allow for multi-threaded
   // access when initializing the query)
   if ( s_pCompiledQuery == null )
   {
      lock ( s_pSyncObject )
      {
         // The second check under the lock stops two threads that both saw null from compiling
         // twice; if CompileQuery throws, the field stays null and the next call tries again.
         if ( s_pCompiledQuery == null )
         {
            // Compile query
            var pCompiledQuery = CompileQuery();

            // The barrier keeps the compiled query's construction from moving after the publishing
            // write, so a thread on the unlocked path never sees a half-built object.
            Thread.MemoryBarrier();

            s_pCompiledQuery =  pCompiledQuery;
         }
      }
   }

   // Set parameters
   var pQueryParams = (ExpandQueryParameters)s_pCompiledQuery.GetParameters();

   // All parameters are assigned on every call; the anchor comes from the caller and paging always
   // starts at offset 0.
   pQueryParams.AnchorObjectId = anchorObjectId;
   pQueryParams.SkipAuthCheck = false;
   pQueryParams.UserName = "";
   pQueryParams.MinAuthLevel = 0;
   pQueryParams.PagingOffset = 0;
   // The default of -1 is passed through unchanged.
   pQueryParams.MaxResults = maxResults;
   
   // Execute query
   var pQueryResult = (DbTable)m_pRepository.ExecuteQuery( s_pCompiledQuery, pQueryParams );

   // Convert result
   var queryResult = new JobAttachmentsQueryResult[pQueryResult.Rows.Count];

   for ( var i = 0; i < pQueryResult.Rows.Count; ++i )
   {
      var row = new JobAttachmentsQueryResult();

      // Column indexes follow the field order in CreateSpecification (0 Id, 1 Name, 2 FileName, 3
      // ContentSize, 4 VaultId), so reordering fields there breaks these casts.
      if ( pQueryResult[i][0] != null ) row.Id = (string)pQueryResult[i][0]; else row.Id = "";
      if ( pQueryResult[i][1] != null ) row.Name = (string)pQueryResult[i][1]; else row.Name = "";
      if ( pQueryResult[i][2] != null ) row.FileName = (string)pQueryResult[i][2]; else row.FileName = "";
      // Unboxing needs a boxed long exactly; a column value of any other numeric type throws
      // InvalidCastException.
      if ( pQueryResult[i][3] != null ) row.ContentSize = (long)pQueryResult[i][3]; else row.ContentSize = 0;
      if ( pQueryResult[i][4] != null ) row.VaultId = (string)pQueryResult[i][4]; else row.VaultId = "";

      queryResult[i] = row;
   }

   // A table with no rows yields a zero-length array, not null.
   return queryResult;
}

// ===========================================================================
public ExpandQuerySpecification CreateSpecification()
{
   var pQuerySpec = IceNetSdk.CreateExpandQuerySpecification();

   pQuerySpec.Name = "JobAttachments";
   pQuerySpec.IsCount = false;
   pQuerySpec.IsPaged = false;
   pQuerySpec.IsDistinct = false;

   // WHERE clause
   pQuerySpec.AnchorType = ExpandAnchorType.Any;
   pQuerySpec.CheckAuthorization = false;
   pQuerySpec.AuthorizationTarget = AuthorizedItemType.Object;

   pQuerySpec.CheckQualifications.AddRange( new string[0] );
   pQuerySpec.QualificationTarget = AuthorizedItemType.Object;

   pQuerySpec.Steps.Add( new ExpandStep() );
   // The single step walks the attachment relation forward from the anchor that Execute sets, with
   // no object type restriction.
   pQuerySpec.Steps[0].RelTypeName = "IceNet.BatchHub.JobAttachments";
   pQuerySpec.Steps[0].RelDirection = Core.Model.RelDirection.Forward;
   pQuerySpec.Steps[0].IsObjTypeRelevant = false;
   pQuerySpec.Steps[0].ObjTypeName = "";
   pQuerySpec.Steps[0].SortByPosition = false;

   // SELECT clause
   pQuerySpec.Fields.Add( new ExpandField() );
   pQuerySpec.Fields[0].Name = "Id";
   // StepRefIndex 0 makes every field read from the objects reached by that one step.
   pQuerySpec.Fields[0].StepRefIndex = 0;
   pQuerySpec.Fields[0].ItemType = ExpandItemType.Object;
   pQuerySpec.Fields[0].FieldType = ExpandFieldType.Id;
   pQuerySpec.Fields[0].AttrDefDeclTypeName = "";
   pQuerySpec.Fields[0].AttrDefName = "";
   pQuerySpec.Fields.Add( new ExpandField() );
   pQuerySpec.Fields[1].Name = "Name";
   pQuerySpec.Fields[1].StepRefIndex = 0;
   pQuerySpec.Fields[1].ItemType = ExpandItemType.Object;
   pQuerySpec.Fields[1].FieldType = ExpandFieldType.Name;
   pQuerySpec.Fields[1].AttrDefDeclTypeName = "";
   pQuerySpec.Fields[1].AttrDefName = "";
   pQuerySpec.Fields.Add( new ExpandField() );
   pQuerySpec.Fields[2].Name = "FileName";
   pQuerySpec.Fields[2].StepRefIndex = 0;
   pQuerySpec.Fields[2].ItemType = ExpandItemType.Object;
   pQuerySpec.Fields[2].FieldType = ExpandFieldType.FileName;
   pQuerySpec.Fields[2].AttrDefDeclTypeName = "";
   pQuerySpec.Fields[2].AttrDefName = "";
   pQuerySpec.Fields.Add( new ExpandField() );
   pQuerySpec.Fields[3].Name = "ContentSize";
   pQuerySpec.Fields[3].StepRefIndex = 0;
   pQuerySpec.Fields[3].ItemType = ExpandItemType.Object;
   pQuerySpec.Fields[3].FieldType = ExpandFieldType.FileContentSize;
   pQuerySpec.Fields[3].AttrDefDeclTypeName = "";
   pQuerySpec.Fields[3].AttrDefName = "";
   pQuerySpec.Fields.Add( new ExpandField() );
   pQuerySpec.Fields[4].Name = "VaultId";
   pQuerySpec.Fields[4].StepRefIndex = 0;
   pQuerySpec.Fields[4].ItemType = ExpandItemType.Object;
   pQuerySpec.Fields[4].FieldType = ExpandFieldType.FileContentVaultId;
   pQuerySpec.Fields[4].AttrDefDeclTypeName = "";
   pQuerySpec.Fields[4].AttrDefName = "";
   
   return pQuerySpec;
}

// ===========================================================================
private ICompiledQuery CompileQuery()
{
   // Called only from Execute, inside the lock and only while the static cache is empty.
   var pQuerySpec = CreateSpecification();

   return m_pRepository.CompileQuery( pQuerySpec );
}

// ===========================================================================
private static ICompiledQuery s_pCompiledQuery = null;
/// <summary>
/// Guards the one-time compile; the repository below is used by every instance for executing, but
/// for compiling only by the first.
/// </summary>
private static object s_pSyncObject = new object();

private IDatabaseRepository m_pRepository;
}
}
