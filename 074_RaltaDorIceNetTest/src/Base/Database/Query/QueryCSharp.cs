/*
 * Runs three predefined queries through a database repository and copies their rows into plain
 * result objects. The first follows the CustomerBookings relation from a set of anchor objects
 * using an expand query. The second does the same through a join query. Both return Id, Price and
 * the vehicle model's Manufacturer. The third finds Booking objects within a folder tree. Each
 * wrapper builds its specification in code, compiles it once into a static field and reuses it,
 * while a second Execute overload accepts a caller-built specification and parameters and compiles
 * them on every call.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Sdk;
using Microsoft.Data.SqlClient;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
  // =======================================================================
  // JOIN QUERIES
  // =======================================================================
  public class CustomerBookingsAnchorSetQuery
  {
    /// <summary>
    /// Repository used both to compile and to run queries. The static compiled query below is built
    /// with the repository of whichever instance first calls the short Execute, and every later
    /// instance of this class reuses that compiled query.
    /// </summary>
    private IDatabaseRepository m_pRepository = null;

    public CustomerBookingsAnchorSetQuery(IDatabaseRepository pRepository)
    {
        m_pRepository = pRepository;
    }

    // use expand query compiler
    private static ICompiledQuery      s_pCompiledQuery = null;
    /// <summary>
    /// Static lock object for the one-time compilation, so all instances wait on the same monitor
    /// that guards the static cache.
    /// </summary>
    private static Object              m_pLock = new Object();

    public CustomerBookingsAnchorSetQueryResult[] Execute(string[] aAnchorObjectIds, int maxResults)
    {
        // instantiate and use query compiler 
        if( s_pCompiledQuery == null ) {
            // Double-checked locking: the outer test skips the lock once the query exists, and the
            // inner test stops a thread that waited on the lock from compiling a second time.
            lock( m_pLock )
              if( s_pCompiledQuery == null ) {
                  ICompiledQuery pQuery = compileQuery();
                  // A full fence keeps the writes made while building the compiled query from
                  // being reordered after it is published. A thread that sees the non-null field
                  // outside the lock then also sees a finished object.
                  System.Threading.Thread.MemoryBarrier();
                  s_pCompiledQuery = pQuery;
              }
        }
        // Parameters come from the cached compiled query. The anchor Ids are appended to its set,
        // so an empty array adds no anchors. Every other field is fixed: no auth skip, empty user
        // name, level 0 and offset 0. Only MaxResults comes from the caller.
        ExpandQueryParameters pParameters = (ExpandQueryParameters) s_pCompiledQuery.GetParameters();
                  pParameters.AnchorObjectSetIds.AddRange( aAnchorObjectIds );
                  pParameters.SkipAuthCheck = false;
                  pParameters.UserName = "";
                  pParameters.MinAuthLevel = 0;
                  pParameters.PagingOffset = 0;
                  pParameters.MaxResults = maxResults;
        // The untyped result is cast to DbTable. The result array is sized to its row count, so
        // zero rows give an empty array rather than null.
        DbTable      pDbTable = (DbTable) m_pRepository.ExecuteQuery(s_pCompiledQuery, pParameters);
        CustomerBookingsAnchorSetQueryResult[] aResults = new CustomerBookingsAnchorSetQueryResult[pDbTable.Rows.Count];
        for( int i = 0; i < pDbTable.Rows.Count; i++ ) {
          CustomerBookingsAnchorSetQueryResult myResult = new CustomerBookingsAnchorSetQueryResult();
          // Column positions follow the order of Fields in CreateSpecification: 0 is Id, 1 is
          // Price, 2 is Manufacturer. Reordering or inserting a field there shifts these indexes.
          // For example, a row ("b1", null, null) becomes Id "b1", Price 0.0 and Manufacturer "".
          if( pDbTable[i][0] != null) {
           myResult.Id = (string) pDbTable[i][0];
          }
          else {
           myResult.Id = "";
          }
          if( pDbTable[i][1] != null) {
           // The (Double) cast unboxes, so the cell must hold a boxed double. A boxed float or
           // decimal would throw InvalidCastException even though it is numeric.
           myResult.Price = (Double) pDbTable[i][1];
          }
          else {
           myResult.Price = 0.0;
          }
          if( pDbTable[i][2] != null) {
           myResult.Manufacturer = (string) pDbTable[i][2];
          }
          else {
           myResult.Manufacturer = "";
          }
          aResults[i] = myResult;
        }   // for each entry in the resulting DB table
        return aResults;
    }

    // use given query specification
    public CustomerBookingsAnchorSetQueryResult[] Execute( ExpandQuerySpecification pQuerySpec, ExpandQueryParameters pParams )
    {
        // Compiles the supplied specification on each call and leaves the static cache untouched,
        // so edits to the specification take effect, at the cost of compiling every time.
        ICompiledQuery pQuery = m_pRepository.CompileQuery( pQuerySpec );
        DbTable pDbTable = (DbTable) m_pRepository.ExecuteQuery(pQuery, pParams);
        CustomerBookingsAnchorSetQueryResult[] aResults = new CustomerBookingsAnchorSetQueryResult[pDbTable.Rows.Count];
        for( int i = 0; i < pDbTable.Rows.Count; i++ ) {
          CustomerBookingsAnchorSetQueryResult myResult = new CustomerBookingsAnchorSetQueryResult();
          // Uses the same position-based mapping as the cached overload, so a specification passed
          // in must keep Id, Price and Manufacturer as its first three fields in that order.
          if( pDbTable[i][0] != null) {
           myResult.Id = (string) pDbTable[i][0];
          }
          else {
           myResult.Id = "";
          }
          if( pDbTable[i][1] != null) {
           myResult.Price = (Double) pDbTable[i][1];
          }
          else {
           myResult.Price = 0.0;
          }
          if( pDbTable[i][2] != null) {
           myResult.Manufacturer = (string) pDbTable[i][2];
          }
          else {
           myResult.Manufacturer = "";
          }
          aResults[i] = myResult;
        }   // for each entry in the resulting DB table
        return aResults;
    }

    // get default parameters
    public ExpandQueryParameters GetParameters( ExpandQuerySpecification pQuerySpec, string[] aAnchorObjectIds, int maxResults )
    {
        // Takes parameters from the uncompiled specification rather than from a compiled query,
        // then fills them with the same values the short Execute uses. The usual order is
        // CreateSpecification, optional edits, this method, then Execute with both.
        ExpandQueryParameters pParams = (ExpandQueryParameters) pQuerySpec.GetParameters();
        pParams.AnchorObjectSetIds.AddRange( aAnchorObjectIds );
        pParams.SkipAuthCheck = false;
        pParams.UserName = "";
        pParams.MinAuthLevel = 0;
        pParams.PagingOffset = 0;
        pParams.MaxResults = maxResults;
        return pParams;
    }

    // create query specification if no compiled query available
    public ExpandQuerySpecification CreateSpecification()
    {
        // Counting, paging and distinct are all off. AnchorType is All, authorization and
        // qualification target objects, and the qualification list stays empty.
        ExpandQuerySpecification pQuerySpec = IceNetSdk.CreateExpandQuerySpecification();
        pQuerySpec.Name = "CustomerBookingsAnchorSet";
        pQuerySpec.IsCount = false;
        pQuerySpec.IsPaged = false;
        pQuerySpec.IsDistinct = false;
        pQuerySpec.AnchorType = ExpandAnchorType.All;
        pQuerySpec.CheckAuthorization = false;
        pQuerySpec.AuthorizationTarget = AuthorizedItemType.Object;
        pQuerySpec.CheckQualifications.AddRange( new string[] { } );
        pQuerySpec.QualificationTarget = AuthorizedItemType.Object;
        // A single step follows the CustomerBookings relation forward from the anchors without
        // filtering by object type. Fields refer to it through StepRefIndex 0.
        pQuerySpec.Steps.Add( new ExpandStep() );
        pQuerySpec.Steps[0].RelTypeName =      "RaltaDor.ICR.CustomerBookings";
        pQuerySpec.Steps[0].RelDirection =     RelDirection.Forward;
        pQuerySpec.Steps[0].IsObjTypeRelevant =      false;
        pQuerySpec.Steps[0].ObjTypeName =      "";
        pQuerySpec.Steps[0].SortByPosition =      false;
        // Each field is added and then configured by index, so the index must equal the count
        // before the Add. The Add order fixes the column order that Execute reads.
        pQuerySpec.Fields.Add( new ExpandField() );
        pQuerySpec.Fields[0].Name = "Id";
        pQuerySpec.Fields[0].StepRefIndex =      0;
        pQuerySpec.Fields[0].ItemType =      ExpandItemType.Object;
        pQuerySpec.Fields[0].FieldType =      ExpandFieldType.Id;
        pQuerySpec.Fields[0].AttrDefDeclTypeName = "";
        pQuerySpec.Fields[0].AttrDefName = "";
        pQuerySpec.Fields.Add( new ExpandField() );
        pQuerySpec.Fields[1].Name = "Price";
        pQuerySpec.Fields[1].StepRefIndex =      0;
        pQuerySpec.Fields[1].ItemType =      ExpandItemType.Object;
        // Price is an attribute whose definition is declared on the Booking type, read from the
        // objects reached by step 0.
        pQuerySpec.Fields[1].FieldType =      ExpandFieldType.Attribute;
        pQuerySpec.Fields[1].AttrDefDeclTypeName =  "RaltaDor.ICR.Booking";
        pQuerySpec.Fields[1].AttrDefName =  "Price";
        pQuerySpec.Fields.Add( new ExpandField() );
        pQuerySpec.Fields[2].Name = "Manufacturer";
        // Manufacturer needs two more hops from the step 0 object: BookedVehicle, then
        // VehicleModel, both forward. The attribute is read from the Model type reached at the
        // end.
        pQuerySpec.Fields[2].AddSteps = new List<ExpandAddStep>();
        pQuerySpec.Fields[2].AddSteps.Add( new ExpandAddStep() );
        pQuerySpec.Fields[2].AddSteps[0].RelTypeName =         "RaltaDor.ICR.BookedVehicle";
        pQuerySpec.Fields[2].AddSteps[0].RelDirection =        RelDirection.Forward;
        pQuerySpec.Fields[2].AddSteps.Add( new ExpandAddStep() );
        pQuerySpec.Fields[2].AddSteps[1].RelTypeName =         "RaltaDor.ICR.VehicleModel";
        pQuerySpec.Fields[2].AddSteps[1].RelDirection =        RelDirection.Forward;
        pQuerySpec.Fields[2].StepRefIndex =      0;
        pQuerySpec.Fields[2].ItemType =      ExpandItemType.Object;
        pQuerySpec.Fields[2].FieldType =      ExpandFieldType.Attribute;
        pQuerySpec.Fields[2].AttrDefDeclTypeName =  "RaltaDor.ICR.Model";
        pQuerySpec.Fields[2].AttrDefName =  "Manufacturer";
        return pQuerySpec;
    }

    /// <summary>
    /// Reached only from the short Execute, inside the lock, when the static cache is still empty.
    /// </summary>
    private ICompiledQuery compileQuery()
    {
        ExpandQuerySpecification pQuerySpec = CreateSpecification();
        return m_pRepository.CompileQuery( pQuerySpec );
    }
  }
}

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
  // Result column: Id
  // Result column: Price
  // Result column: Manufacturer
  public class CustomerBookingsAnchorSet_JoinQueryResult
  {
    /// <summary>
    /// The fields mirror the three result columns by position: Id at 0, Price at 1, Manufacturer at
    /// 2.
    /// </summary>
    public string Id;
    public Double Price;
    public string Manufacturer;
  }
}

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
  // =======================================================================
  // JOIN QUERIES
  // =======================================================================
  public class CustomerBookingsAnchorSet_JoinQuery
  {
    /// <summary>
    /// This class keeps its own static compiled query and lock, separate from those of the expand
    /// wrapper, so each class compiles once on its own.
    /// </summary>
    private IDatabaseRepository m_pRepository = null;

    public CustomerBookingsAnchorSet_JoinQuery(IDatabaseRepository pRepository)
    {
        m_pRepository = pRepository;
    }

    // use join query compiler
    private static ICompiledQuery      s_pCompiledQuery = null;
    private static Object              m_pLock = new Object();

    /// <summary>
    /// Returns rows with the same three columns as the expand wrapper, but the query comes from the
    /// join query compiler.
    /// </summary>
    public CustomerBookingsAnchorSet_JoinQueryResult[] Execute(string[] customerIds, int maxResults)
    {
        // instantiate and use query compiler 
        if( s_pCompiledQuery == null ) {
            lock( m_pLock )
              if( s_pCompiledQuery == null ) {
                  ICompiledQuery pQuery = compileQuery();
                  System.Threading.Thread.MemoryBarrier();
                  s_pCompiledQuery = pQuery;
              }
        }
        // One anchor entry is added and then addressed as index 0. That is the new entry only if
        // AnchorParameters starts empty. It holds the object Ids for the specification's single
        // path, which is anchored on a set.
        JoinQueryParameters pParameters = (JoinQueryParameters) s_pCompiledQuery.GetParameters();
                  pParameters.AnchorParameters.Add( new JoinAnchorParameters() );
                  pParameters.AnchorParameters[0].ObjectSetIds.AddRange( customerIds );
                  pParameters.SkipAuthCheck = false;
                  pParameters.UserName = "";
                  pParameters.MinAuthLevel = 0;
                  pParameters.PagingOffset = 0;
                  pParameters.MaxResults = maxResults;
        DbTable      pDbTable = (DbTable) m_pRepository.ExecuteQuery(s_pCompiledQuery, pParameters);
        CustomerBookingsAnchorSet_JoinQueryResult[] aResults = new CustomerBookingsAnchorSet_JoinQueryResult[pDbTable.Rows.Count];
        for( int i = 0; i < pDbTable.Rows.Count; i++ ) {
          CustomerBookingsAnchorSet_JoinQueryResult myResult = new CustomerBookingsAnchorSet_JoinQueryResult();
          // Same positional mapping as the expand wrapper: null cells become "" or 0.0, and a
          // non-null cell of another runtime type makes the cast throw.
          if( pDbTable[i][0] != null) {
           myResult.Id = (string) pDbTable[i][0];
          }
          else {
           myResult.Id = "";
          }
          if( pDbTable[i][1] != null) {
           myResult.Price = (Double) pDbTable[i][1];
          }
          else {
           myResult.Price = 0.0;
          }
          if( pDbTable[i][2] != null) {
           myResult.Manufacturer = (string) pDbTable[i][2];
          }
          else {
           myResult.Manufacturer = "";
          }
          aResults[i] = myResult;
        }   // for each entry in the resulting DB table
        return aResults;
    }

    // use given query specification
    public CustomerBookingsAnchorSet_JoinQueryResult[] Execute( JoinQuerySpecification pQuerySpec, JoinQueryParameters pParams )
    {
        // Compiles on every call and bypasses the static cache, so the passed specification and
        // parameters must match each other.
        ICompiledQuery pQuery = m_pRepository.CompileQuery( pQuerySpec );
        DbTable pDbTable = (DbTable) m_pRepository.ExecuteQuery(pQuery, pParams);
        CustomerBookingsAnchorSet_JoinQueryResult[] aResults = new CustomerBookingsAnchorSet_JoinQueryResult[pDbTable.Rows.Count];
        for( int i = 0; i < pDbTable.Rows.Count; i++ ) {
          CustomerBookingsAnchorSet_JoinQueryResult myResult = new CustomerBookingsAnchorSet_JoinQueryResult();
          if( pDbTable[i][0] != null) {
           myResult.Id = (string) pDbTable[i][0];
          }
          else {
           myResult.Id = "";
          }
          if( pDbTable[i][1] != null) {
           myResult.Price = (Double) pDbTable[i][1];
          }
          else {
           myResult.Price = 0.0;
          }
          if( pDbTable[i][2] != null) {
           myResult.Manufacturer = (string) pDbTable[i][2];
          }
          else {
           myResult.Manufacturer = "";
          }
          aResults[i] = myResult;
        }   // for each entry in the resulting DB table
        return aResults;
    }

    // get default parameters
    public JoinQueryParameters GetParameters( JoinQuerySpecification pQuerySpec, string[] customerIds, int maxResults )
    {
        // Adds one anchor entry and fills it at index 0, just as the short Execute does, so both
        // paths run with equal settings.
        JoinQueryParameters pParams = (JoinQueryParameters) pQuerySpec.GetParameters();
        pParams.AnchorParameters.Add( new JoinAnchorParameters() );
        pParams.AnchorParameters[0].ObjectSetIds.AddRange( customerIds );
        pParams.SkipAuthCheck = false;
        pParams.UserName = "";
        pParams.MinAuthLevel = 0;
        pParams.PagingOffset = 0;
        pParams.MaxResults = maxResults;
        return pParams;
    }

    // create query specification if no compiled query available
    public JoinQuerySpecification CreateSpecification()
    {
        // Counting, paging and distinct are off. Authorization is not checked, and qualifications
        // are empty with the object as target.
        JoinQuerySpecification pQuerySpec = IceNetSdk.CreateJoinQuerySpecification();
        pQuerySpec.Name = "CustomerBookingsAnchorSet_Join";
        pQuerySpec.IsCount = false;
        pQuerySpec.IsPaged = false;
        pQuerySpec.IsDistinct = false;
        pQuerySpec.CheckAuthorization = false;
        pQuerySpec.AuthorizationTarget = AuthorizedItemType.Object;
        pQuerySpec.CheckQualifications.AddRange( new string[] { } );
        pQuerySpec.QualificationTarget = AuthorizedItemType.Object;
        // A single path anchored on a set, with one forward step along CustomerBookings. Fields
        // name both the path (PathRefIndex) and the step within it (StepRefIndex).
        pQuerySpec.Paths.Add( new JoinPath() );
        pQuerySpec.Paths[0].AnchorType =      JoinAnchorType.Set;
        pQuerySpec.Paths[0].Steps.Add( new JoinStep() );
        pQuerySpec.Paths[0].Steps[0].RelTypeName =      "RaltaDor.ICR.CustomerBookings";
        pQuerySpec.Paths[0].Steps[0].RelDirection =     RelDirection.Forward;
        pQuerySpec.Paths[0].Steps[0].IsObjTypeRelevant =      false;
        pQuerySpec.Paths[0].Steps[0].ObjTypeName =      "";
        pQuerySpec.Paths[0].Steps[0].SortByPosition =      false;
        // Fields are added and then set by index, so the Add order fixes the result columns read
        // in Execute: Id, Price, Manufacturer.
        pQuerySpec.Fields.Add( new JoinField() );
        pQuerySpec.Fields[0].Name = "Id";
        pQuerySpec.Fields[0].PathRefIndex =      0;
        pQuerySpec.Fields[0].StepRefIndex =      0;
        pQuerySpec.Fields[0].ItemType =      JoinItemType.Object;
        pQuerySpec.Fields[0].FieldType =      JoinFieldType.Id;
        pQuerySpec.Fields[0].AttrDefDeclTypeName = "";
        pQuerySpec.Fields[0].AttrDefName = "";
        pQuerySpec.Fields.Add( new JoinField() );
        pQuerySpec.Fields[1].Name = "Price";
        pQuerySpec.Fields[1].PathRefIndex =      0;
        pQuerySpec.Fields[1].StepRefIndex =      0;
        pQuerySpec.Fields[1].ItemType =      JoinItemType.Object;
        pQuerySpec.Fields[1].FieldType =      JoinFieldType.Attribute;
        pQuerySpec.Fields[1].AttrDefDeclTypeName =  "RaltaDor.ICR.Booking";
        pQuerySpec.Fields[1].AttrDefName =  "Price";
        pQuerySpec.Fields.Add( new JoinField() );
        pQuerySpec.Fields[2].Name = "Manufacturer";
        // Manufacturer hops from the path 0, step 0 object via BookedVehicle and then
        // VehicleModel, and reads the attribute declared on Model.
        pQuerySpec.Fields[2].AddSteps = new List<JoinAddStep>();
        pQuerySpec.Fields[2].AddSteps.Add( new JoinAddStep() );
        pQuerySpec.Fields[2].AddSteps[0].RelTypeName =         "RaltaDor.ICR.BookedVehicle";
        pQuerySpec.Fields[2].AddSteps[0].RelDirection =        RelDirection.Forward;
        pQuerySpec.Fields[2].AddSteps.Add( new JoinAddStep() );
        pQuerySpec.Fields[2].AddSteps[1].RelTypeName =         "RaltaDor.ICR.VehicleModel";
        pQuerySpec.Fields[2].AddSteps[1].RelDirection =        RelDirection.Forward;
        pQuerySpec.Fields[2].PathRefIndex =      0;
        pQuerySpec.Fields[2].StepRefIndex =      0;
        pQuerySpec.Fields[2].ItemType =      JoinItemType.Object;
        pQuerySpec.Fields[2].FieldType =      JoinFieldType.Attribute;
        pQuerySpec.Fields[2].AttrDefDeclTypeName =  "RaltaDor.ICR.Model";
        pQuerySpec.Fields[2].AttrDefName =  "Manufacturer";
        return pQuerySpec;
    }

    /// <summary>
    /// Called only once per process, from the short Execute inside the lock.
    /// </summary>
    private ICompiledQuery compileQuery()
    {
        JoinQuerySpecification pQuerySpec = CreateSpecification();
        return m_pRepository.CompileQuery( pQuerySpec );
    }
  }
}

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
  // =======================================================================
  // FIND QUERIES
  // =======================================================================
  // Result column: Id
  // Result column: FolderName
  // Result column: Name
  // Result column: Type
  public class AllBookingsInTreeQueryResult
  {
    /// <summary>
    /// The fields mirror the four result columns by position: Id, FolderName, Name, Type.
    /// </summary>
    public string Id;
    public string FolderName;
    public string Name;
    public string Type;
  }
}

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
  // =======================================================================
  // FIND QUERIES
  // =======================================================================
  public class AllBookingsInTreeQuery
  {
    /// <summary>
    /// Like the other wrappers, this class keeps its own static compiled query and lock, filled on
    /// the first short Execute using that instance's repository.
    /// </summary>
    private IDatabaseRepository m_pRepository = null;

    public AllBookingsInTreeQuery(IDatabaseRepository pRepository)
    {
        m_pRepository = pRepository;
    }

    // use find query compiler
    private static ICompiledQuery      s_pCompiledQuery = null;
    private static Object              m_pLock = new Object();

    /// <summary>
    /// folderId and maxFolderLevel are passed to the query unchanged, with no check here on their
    /// values.
    /// </summary>
    public AllBookingsInTreeQueryResult[] Execute(string folderId, int maxFolderLevel, int maxResults)
    {
        // instantiate and use query compiler 
        if( s_pCompiledQuery == null ) {
            lock( m_pLock )
              if( s_pCompiledQuery == null ) {
                  ICompiledQuery pQuery = compileQuery();
                  System.Threading.Thread.MemoryBarrier();
                  s_pCompiledQuery = pQuery;
              }
        }
        // Parameters are taken from the cached compiled query and filled before each run.
        FindQueryParameters pParameters = (FindQueryParameters) s_pCompiledQuery.GetParameters();
                  // An empty ObjTypeId leaves the type choice to the specification, which fixes
                  // exact type RaltaDor.ICR.Booking.
                  pParameters.ObjTypeId = "";
                  pParameters.FolderId = folderId;
                  pParameters.MaxFolderLevel = maxFolderLevel;
                  pParameters.SkipAuthCheck = false;
                  pParameters.UserName = "";
                  pParameters.MinAuthLevel = 0;
                  pParameters.PagingOffset = 0;
                  pParameters.MaxResults = maxResults;
        DbTable      pDbTable = (DbTable) m_pRepository.ExecuteQuery(s_pCompiledQuery, pParameters);
        AllBookingsInTreeQueryResult[] aResults = new AllBookingsInTreeQueryResult[pDbTable.Rows.Count];
        for( int i = 0; i < pDbTable.Rows.Count; i++ ) {
          AllBookingsInTreeQueryResult myResult = new AllBookingsInTreeQueryResult();
          // The four string columns follow Fields order: 0 Id, 1 FolderName, 2 Name, 3 Type. A
          // null cell becomes "", so a row with only an Id yields three empty strings.
          if( pDbTable[i][0] != null) {
           myResult.Id = (string) pDbTable[i][0];
          }
          else {
           myResult.Id = "";
          }
          if( pDbTable[i][1] != null) {
           myResult.FolderName = (string) pDbTable[i][1];
          }
          else {
           myResult.FolderName = "";
          }
          if( pDbTable[i][2] != null) {
           myResult.Name = (string) pDbTable[i][2];
          }
          else {
           myResult.Name = "";
          }
          if( pDbTable[i][3] != null) {
           myResult.Type = (string) pDbTable[i][3];
          }
          else {
           myResult.Type = "";
          }
          aResults[i] = myResult;
        }   // for each entry in the resulting DB table
        return aResults;
    }

    // use given query specification
    public AllBookingsInTreeQueryResult[] Execute( FindQuerySpecification pQuerySpec, FindQueryParameters pParams )
    {
        // Compiles the given specification on each call without using or updating the static
        // cache.
        ICompiledQuery pQuery = m_pRepository.CompileQuery( pQuerySpec );
        DbTable pDbTable = (DbTable) m_pRepository.ExecuteQuery(pQuery, pParams);
        AllBookingsInTreeQueryResult[] aResults = new AllBookingsInTreeQueryResult[pDbTable.Rows.Count];
        for( int i = 0; i < pDbTable.Rows.Count; i++ ) {
          AllBookingsInTreeQueryResult myResult = new AllBookingsInTreeQueryResult();
          if( pDbTable[i][0] != null) {
           myResult.Id = (string) pDbTable[i][0];
          }
          else {
           myResult.Id = "";
          }
          if( pDbTable[i][1] != null) {
           myResult.FolderName = (string) pDbTable[i][1];
          }
          else {
           myResult.FolderName = "";
          }
          if( pDbTable[i][2] != null) {
           myResult.Name = (string) pDbTable[i][2];
          }
          else {
           myResult.Name = "";
          }
          if( pDbTable[i][3] != null) {
           myResult.Type = (string) pDbTable[i][3];
          }
          else {
           myResult.Type = "";
          }
          aResults[i] = myResult;
        }   // for each entry in the resulting DB table
        return aResults;
    }

    // get default parameters
    public FindQueryParameters GetParameters( FindQuerySpecification pQuerySpec, string folderId, int maxFolderLevel, int maxResults )
    {
        // Uses the same values as the short Execute, including the empty ObjTypeId, so either path
        // can run the same specification with equal settings.
        FindQueryParameters pParams = (FindQueryParameters) pQuerySpec.GetParameters();
        pParams.ObjTypeId = "";
        pParams.FolderId = folderId;
        pParams.MaxFolderLevel = maxFolderLevel;
        pParams.SkipAuthCheck = false;
        pParams.UserName = "";
        pParams.MinAuthLevel = 0;
        pParams.PagingOffset = 0;
        pParams.MaxResults = maxResults;
        return pParams;
    }

    // create query specification if no compiled query available
    public FindQuerySpecification CreateSpecification()
    {
        // Selects objects of the Booking type with IsExactType set, across the FolderTree range.
        // There are no steps, so every field is read directly from each found object.
        FindQuerySpecification pQuerySpec = IceNetSdk.CreateFindQuerySpecification();
        pQuerySpec.Name = "AllBookingsInTree";
        pQuerySpec.IsCount = false;
        pQuerySpec.IsPaged = false;
        pQuerySpec.IsDistinct = false;
        pQuerySpec.ObjTypeName = "RaltaDor.ICR.Booking";
        pQuerySpec.IsExactType = true;
        pQuerySpec.Range = FindRange.FolderTree;
        pQuerySpec.CheckAuthorization = false;
        pQuerySpec.AuthorizationTarget = AuthorizedItemType.Object;
        pQuerySpec.CheckQualifications.AddRange( new string[] { } );
        pQuerySpec.QualificationTarget = AuthorizedItemType.Object;
        // Each field uses a built-in kind (Id, FolderName, Name, TypeName), so no attribute
        // definition names are set, and Qualifications is null for every field.
        pQuerySpec.Fields.Add( new FindField() );
        pQuerySpec.Fields[0].Name = "Id";
        pQuerySpec.Fields[0].ItemType =      FindItemType.Object;
        pQuerySpec.Fields[0].FieldType =      FindFieldType.Id;
        pQuerySpec.Fields[0].AttrDefDeclTypeName = "";
        pQuerySpec.Fields[0].AttrDefName = "";
        pQuerySpec.Fields[0].Qualifications = null;
        pQuerySpec.Fields.Add( new FindField() );
        pQuerySpec.Fields[1].Name = "FolderName";
        pQuerySpec.Fields[1].ItemType =      FindItemType.Object;
        pQuerySpec.Fields[1].FieldType =      FindFieldType.FolderName;
        pQuerySpec.Fields[1].AttrDefDeclTypeName = "";
        pQuerySpec.Fields[1].AttrDefName = "";
        pQuerySpec.Fields[1].Qualifications = null;
        pQuerySpec.Fields.Add( new FindField() );
        pQuerySpec.Fields[2].Name = "Name";
        pQuerySpec.Fields[2].ItemType =      FindItemType.Object;
        pQuerySpec.Fields[2].FieldType =      FindFieldType.Name;
        pQuerySpec.Fields[2].AttrDefDeclTypeName = "";
        pQuerySpec.Fields[2].AttrDefName = "";
        pQuerySpec.Fields[2].Qualifications = null;
        pQuerySpec.Fields.Add( new FindField() );
        pQuerySpec.Fields[3].Name = "Type";
        pQuerySpec.Fields[3].ItemType =      FindItemType.Object;
        pQuerySpec.Fields[3].FieldType =      FindFieldType.TypeName;
        pQuerySpec.Fields[3].AttrDefDeclTypeName = "";
        pQuerySpec.Fields[3].AttrDefName = "";
        pQuerySpec.Fields[3].Qualifications = null;
        return pQuerySpec;
    }

    /// <summary>
    /// Reached only inside the lock in the short Execute, when no compiled query is cached yet.
    /// </summary>
    private ICompiledQuery compileQuery()
    {
        FindQuerySpecification pQuerySpec = CreateSpecification();
        return m_pRepository.CompileQuery( pQuerySpec );
    }
  }
}

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
  // =======================================================================
  // FIND QUERIES WITH INPUT PARAMETERS
  // =======================================================================
  // Result column: Id
  // Result column: Name
  // Result column: Description
  // Result column: Type
  public class BookingsOfCustomerWithSqlParametersQueryResult
  {
    /// <summary>
    /// A plain holder with four string fields in the same order as the result columns listed above
    /// it: Id, Name, Description, Type.
    /// </summary>
    public string Id;
    public string Name;
    public string Description;
    public string Type;
  }
}
