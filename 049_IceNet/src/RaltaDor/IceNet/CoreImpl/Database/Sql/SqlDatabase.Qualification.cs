/*
 * Reads and changes qualifications, qualification assignments on folders, policies and objects,
 * and policy classes, mostly through stored procedures and once through a composed SELECT. Each
 * method first checks that the instance is not disposed and validates its arguments. Writing
 * methods then run the locking protocol, and membership-dependent reads run the reading protocol.
 * String ids are converted to database integers before a connection is taken, and each command is
 * added to the connection's batch before it executes; the connection is released in finally.
 * Runtime and implementation exceptions pass through untouched, while any other exception is
 * matched against database message ids before reaching DoHandleException.
 */
using System;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
   public partial class SqlDatabase
   {
      /// <summary>
      /// Streams every row of the list procedure into a list and copies it to an array. Columns are
      /// read by ordinal: 0 is the integer id, 1 the name, 2 the display name and 3 the
      /// description. With no rows the caller gets an empty array, not null.
      /// </summary>
      public void QualificationGetList ( out QualificationRecord[] aQualifications )
      {
         DoEnsureNotDisposed ();
         var resultList = new List<QualificationRecord> ();

         var connection = GetSqlConnection ();
         try
         {
            var command = CreateDbSQLCommand ( connection, "up_spdm_quali_getlist" );

            // The statement is registered with the connection's batch before it executes; every
            // method in this class keeps that order.
            AddStatementToBatch ( connection );

            using ( var reader = command.ExecuteReader () )
               while ( reader.Read () )
               {
                  // The integer id is formatted with the invariant culture, so 1234 becomes "1234"
                  // with no group separator whatever the thread culture is. GetString on a NULL
                  // column throws, and that exception goes to the generic catch.
                  var sRecord = new QualificationRecord
                  {
                     Id  = reader.GetInt32 ( 0 ).ToString ( CultureInfo.InvariantCulture ),
                     Name = reader.GetString ( 1 ),
                     DisplayName =  reader.GetString ( 2 ),
                     Description =  reader.GetString ( 3 )
                  };
                  resultList.Add ( sRecord );
               }
         }
         catch ( IceNetRuntimeException ) { throw; }
         catch ( DatabaseImplException ) { throw; }
         catch ( Exception e ) { DoHandleException ( e ); }
         finally { ReleaseConnection ( connection ); }

         // The array is built after finally has released the connection, so the out parameter is
         // filled from whatever rows were read.
         aQualifications = resultList.ToArray ();
      }


      /// <summary>
      /// Looks up one qualification by its string id through output parameters of the detail
      /// procedure. isFound reports whether a row exists, and sRecord stays default when it does
      /// not.
      /// </summary>
      public void QualificationGetDetails ( string id, out bool isFound, out QualificationRecord sRecord )
      {
         DoEnsureNotDisposed ();
         ValidateWithinMethodContract ( nameof ( id ), id, isRequired: true );

         // Both outputs are set before the parse, so the early return below still leaves the
         // caller with isFound false and an empty record.
         isFound = false;
         sRecord = default ( QualificationRecord );

         // An id that does not parse as a database integer is reported as not found without a
         // database round trip. It is not treated as an error.
         if ( !id.TryParse_AsDbInteger ( out int cId ) )
            return;

         var connection = GetSqlConnection ();
         try
         {
            var command = CreateDbSQLCommand ( connection, "up_spdm_quali_getdetail" );

            CreateAndAddDbSQLParameter ( command, "@id", SqlDbTypeInt, cId );

            // These three output parameters are created without a value, and the procedure fills
            // them.
            var nameP = CreateAndAddDbSQLParameter ( command, "@name", SqlDbTypeVarChar );
            var dispNameP = CreateAndAddDbSQLParameter ( command, "@dispname", SqlDbTypeDispName );
            var descrP = CreateAndAddDbSQLParameter ( command, "@descr", SqlDbTypeDescr );

            AddStatementToBatch ( connection );

            command.ExecuteNonQuery ();

            // A DBNull in the name output means the procedure found no row; the other outputs are
            // read only when a name came back.
            isFound = !Convert.IsDBNull ( nameP.Value );
            if ( isFound )
            {
               // Id echoes the caller's string as given, not a reformatting of the parsed integer.
               sRecord.Id          = id;
               sRecord.Name        = (string) nameP.Value;
               sRecord.DisplayName = (string) dispNameP.Value;
               sRecord.Description = (string) descrP.Value;
            }
         }
         catch ( IceNetRuntimeException ) { throw; }
         catch ( DatabaseImplException ) { throw; }
         catch ( Exception e ) { DoHandleException ( e ); }
         finally { ReleaseConnection ( connection ); }
      }


      /// <summary>
      /// This is the reverse lookup of QualificationGetDetails. The name goes in as input and the
      /// id, display name and description come back as outputs. The name is not parsed first, so
      /// every call reaches the database.
      /// </summary>
      public void QualificationGetDetailsByName ( string name, out bool isFound, out QualificationRecord sRecord )
      {
         DoEnsureNotDisposed ();
         ValidateWithinMethodContract ( nameof ( name ), name, isRequired: true );

         isFound = false;
         sRecord = default ( QualificationRecord );

         var connection = GetSqlConnection ();
         try
         {
            var command = CreateDbSQLCommand ( connection, "up_spdm_quali_getdetail_byname" );

            var idP = CreateAndAddDbSQLParameter ( command, "@id", SqlDbTypeInt );
            CreateAndAddDbSQLParameter ( command, "@name", SqlDbTypeVarChar, value: name );
            var dispNameP = CreateAndAddDbSQLParameter ( command, "@dispname", SqlDbTypeDispName );
            var descrP = CreateAndAddDbSQLParameter ( command, "@descr", SqlDbTypeDescr );

            AddStatementToBatch ( connection );

            command.ExecuteNonQuery ();

            // Here the id output decides whether a row was found, because the name is an input.
            isFound = !Convert.IsDBNull ( idP.Value );
            if ( isFound )
            {
               // The returned int is formatted with the invariant culture, like the id in
               // QualificationGetList.
               sRecord.Id          = ((int) idP.Value).ToString ( CultureInfo.InvariantCulture );
               // Name is the caller's argument, not a value read back from the database.
               sRecord.Name        = name;
               sRecord.DisplayName = (string) dispNameP.Value;
               sRecord.Description = (string) descrP.Value;
            }
         }
         catch ( IceNetRuntimeException ) { throw; }
         catch ( DatabaseImplException ) { throw; }
         catch ( Exception e ) { DoHandleException ( e ); }
         finally { ReleaseConnection ( connection ); }
      }


      /// <summary>
      /// Assigns a qualification to a party on one folder, policy or object through the set
      /// procedure. The three string ids are converted to integers before any connection is taken.
      /// </summary>
      public void QualificationAssignmentSet ( AuthorizedItemType itemType, string itemId, string partyId, string qualiId )
      {
         DoEnsureNotDisposed ();
         ValidateWithinMethodContract ( nameof ( itemId ), itemId, isRequired: true );
         ValidateWithinMethodContract ( nameof ( partyId ), partyId, isRequired: true );
         ValidateWithinMethodContract ( nameof ( qualiId ), qualiId, isRequired: true );

         // The locking protocol runs before the id conversions and the write.
         DoGuaranteeLockingProtocol ();

         // Each id is converted with the raiser for its own kind of entity, so the error a caller
         // sees names the entity whose id was bad.
         int cPartyId = partyId.ConvertTo_DbInteger ( RaisePartyNotFound );
         int cQualiId = qualiId.ConvertTo_DbInteger ( RaiseQualificationNotFound );
         // -1 is only left in place when none of the three supported item-type branches runs.
         int cItemId = -1;

         // Folder ids convert with the folder raiser, Policy ids with the dataset raiser, and
         // Object ids with the object raiser.
         if ( itemType == AuthorizedItemType.Folder )
         {
            cItemId = itemId.ConvertTo_DbInteger ( RaiseFolderNotFound );
         }
         else if ( itemType == AuthorizedItemType.Policy )
         {
            cItemId = itemId.ConvertTo_DbInteger ( RaiseDatasetNotFound );
         }
         else if ( itemType == AuthorizedItemType.Object )
         {
            cItemId = itemId.ConvertTo_DbInteger ( RaiseObjectNotFound );
         }
         else
         {
            // No inner exception exists here, so null is passed with a message that names the
            // unsupported type.
            DoHandleApiMisuseException ( null, $"Unsupported item type [{itemType}]" );
         }

         var connection = GetSqlConnection ();
         try
         {
            var command = CreateDbSQLCommand ( connection, "up_spdm_qlass_set" );

            CreateAndAddDbSQLParameter ( command, "@partyid", SqlDbTypeInt, value: cPartyId );
            // The enum goes to the procedure as its contract value rather than as its C# name or
            // number.
            CreateAndAddDbSQLParameter ( command, "@itemtype", SqlDbTypeItemType, value: itemType.ToContractValue () );
            CreateAndAddDbSQLParameter ( command, "@itemid2", SqlDbTypeInt, value: cItemId );
            CreateAndAddDbSQLParameter ( command, "@qualiid", SqlDbTypeInt, value: cQualiId );

            AddStatementToBatch ( connection );

            command.ExecuteNonQuery ();
         }
         catch ( IceNetRuntimeException ) { throw; }
         catch ( DatabaseImplException ) { throw; }
         catch ( Exception e ) {
            // Database message ids are checked in this order: party, qualification, object,
            // folder, then policy. Each check is paired with the raiser for that missing entity,
            // and if no check applies the exception falls through to DoHandleException at the end.
            DoCheckExceptionForMsgId ( e, "PDTX_ADM_PARTY_NEX", () => RaisePartyNotFound ( e, partyId ) );
            DoCheckExceptionForMsgId ( e, "PDTX_ADM_QUALI_NEX", () => RaiseQualificationNotFound ( e, qualiId ) );
            DoCheckExceptionForMsgId ( e, "PDTX_INS_OBJCT_NEX", () => RaiseObjectNotFound ( e, itemId ) );
            DoCheckExceptionForMsgId ( e, "PDTX_INS_FOLDR_NEX", () => RaiseFolderNotFound ( e, itemId ) );
            DoCheckExceptionForMsgId ( e, "PDTX_ADM_POLCY_NEX", () => RaisePolicyNotFound ( e, itemId ) );

            // An AEX message from the set procedure maps to an invalid-setting error for every
            // supported item type. Only the label's capital letter differs for objects.
            if ( itemType == AuthorizedItemType.Folder )
               DoCheckExceptionForMsgId ( e, "PDTX_ADM_QLASS_AEX", () => RaiseInvalidSetting ( e, "qualification integrity" ) );
            if ( itemType == AuthorizedItemType.Policy )
               DoCheckExceptionForMsgId ( e, "PDTX_ADM_QLASS_AEX", () => RaiseInvalidSetting ( e, "qualification integrity" ) );
            if ( itemType == AuthorizedItemType.Object )
               DoCheckExceptionForMsgId ( e, "PDTX_ADM_QLASS_AEX", () => RaiseInvalidSetting ( e, "Qualification integrity" ) );

            DoHandleException ( e );
         }
         finally { ReleaseConnection ( connection ); }
      }


      /// <summary>
      /// Removes a qualification assignment through the remove procedure. Validation, locking, id
      /// conversion and the error mapping for missing party, qualification or item all match
      /// QualificationAssignmentSet.
      /// </summary>
      public void QualificationAssignmentRemove ( AuthorizedItemType itemType, string itemId, string partyId, string qualiId )
      {
         DoEnsureNotDisposed ();
         ValidateWithinMethodContract ( nameof ( itemId ), itemId, isRequired: true );
         ValidateWithinMethodContract ( nameof ( partyId ), partyId, isRequired: true );
         ValidateWithinMethodContract ( nameof ( qualiId ), qualiId, isRequired: true );

         DoGuaranteeLockingProtocol ();

         int cPartyId = partyId.ConvertTo_DbInteger ( RaisePartyNotFound );
         int cQualiId = qualiId.ConvertTo_DbInteger ( RaiseQualificationNotFound );
         int cItemId = -1;

         if ( itemType == AuthorizedItemType.Folder )
         {
            cItemId = itemId.ConvertTo_DbInteger ( RaiseFolderNotFound );
         }
         else if ( itemType == AuthorizedItemType.Policy )
         {
            cItemId = itemId.ConvertTo_DbInteger ( RaiseDatasetNotFound );
         }
         else if ( itemType == AuthorizedItemType.Object )
         {
            cItemId = itemId.ConvertTo_DbInteger ( RaiseObjectNotFound );
         }
         else
         {
            DoHandleApiMisuseException ( null, $"Unsupported item type [{itemType}]" );
         }

         var connection = GetSqlConnection ();
         try
         {
            var command = CreateDbSQLCommand ( connection, "up_spdm_qlass_remove" );

            CreateAndAddDbSQLParameter ( command, "@partyid", SqlDbTypeInt, value: cPartyId );
            CreateAndAddDbSQLParameter ( command, "@itemtype", SqlDbTypeItemType, value: itemType.ToContractValue () );
            CreateAndAddDbSQLParameter ( command, "@itemid2", SqlDbTypeInt, value: cItemId );
            CreateAndAddDbSQLParameter ( command, "@qualiid", SqlDbTypeInt, value: cQualiId );

            AddStatementToBatch ( connection );

            command.ExecuteNonQuery ();
         }
         catch ( IceNetRuntimeException ) { throw; }
         catch ( DatabaseImplException ) { throw; }
         catch ( Exception e ) {
            DoCheckExceptionForMsgId ( e, "PDTX_ADM_PARTY_NEX", () => RaisePartyNotFound ( e, partyId ) );
            DoCheckExceptionForMsgId ( e, "PDTX_ADM_QUALI_NEX", () => RaiseQualificationNotFound ( e, qualiId ) );
            DoCheckExceptionForMsgId ( e, "PDTX_INS_OBJCT_NEX", () => RaiseObjectNotFound ( e, itemId ) );
            DoCheckExceptionForMsgId ( e, "PDTX_INS_FOLDR_NEX", () => RaiseFolderNotFound ( e, itemId ) );
            DoCheckExceptionForMsgId ( e, "PDTX_ADM_POLCY_NEX", () => RaisePolicyNotFound ( e, itemId ) );

            // An NEX message for the assignment itself becomes a missing-id error whose label
            // depends on the item type. For example, Folder with itemId "12" reports
            // "folderId:12", and Policy reports "databaseId:" followed by the id.
            if ( itemType == AuthorizedItemType.Folder )
               DoCheckExceptionForMsgId ( e, "PDTX_ADM_QLASS_NEX", () => RaiseMissingId ( e, "qualification assignment", $"folderId:{itemId}" ) );
            if ( itemType == AuthorizedItemType.Policy )
               DoCheckExceptionForMsgId ( e, "PDTX_ADM_QLASS_NEX", () => RaiseMissingId ( e, "qualification assignment", $"databaseId:{itemId}" ) );
            if ( itemType == AuthorizedItemType.Object )
               DoCheckExceptionForMsgId ( e, "PDTX_ADM_QLASS_NEX", () => RaiseMissingId ( e, "qualification assignment", $"objectId:{itemId}" ) );

            DoHandleException ( e );
         }
         finally { ReleaseConnection ( connection ); }
      }


      /// <summary>
      /// Answers whether the named user holds a qualification on one item, through the bit output
      /// of the get procedure. The user goes to the database by name, so no party id is converted
      /// here.
      /// </summary>
      public void QualificationAssignmentGet ( AuthorizedItemType itemType, string itemId, string userName, string qualiId, out bool isQualified )
      {
         DoEnsureNotDisposed ();
         ValidateWithinMethodContract ( nameof ( itemId ), itemId, isRequired: true );
         ValidateWithinMethodContract ( nameof ( userName ), userName, isRequired: true );
         ValidateWithinMethodContract ( nameof ( qualiId ), qualiId, isRequired: true );

         // Runs the pending user cache rebuild first, so the memberships the answer depends on are
         // current.
         DoGuaranteeReadingProtocol ( SqlReadIsolationLevel.Mostly_Modified_ReadUncommitted );

         // Only the qualification and item ids are converted; userName is sent as text.
         int cQualiId = qualiId.ConvertTo_DbInteger ( RaiseQualificationNotFound );
         int cItemId = -1;

         if ( itemType == AuthorizedItemType.Folder )
         {
            cItemId = itemId.ConvertTo_DbInteger ( RaiseFolderNotFound );
         }
         else if ( itemType == AuthorizedItemType.Policy )
         {
            cItemId = itemId.ConvertTo_DbInteger ( RaiseDatasetNotFound );
         }
         else if ( itemType == AuthorizedItemType.Object )
         {
            cItemId = itemId.ConvertTo_DbInteger ( RaiseObjectNotFound );
         }
         else
         {
            DoHandleApiMisuseException ( null, $"Unsupported item type [{itemType}]" );
         }

         // isQualified is set before the connection is taken, so the out parameter has a value on
         // every path that returns.
         isQualified = false;

         var connection = GetSqlConnection ();
         try
         {
            var command = CreateDbSQLCommand ( connection, "up_spdm_qlass_get" );

            CreateAndAddDbSQLParameter ( command, "@username", SqlDbTypeVarCharable, value: userName );
            CreateAndAddDbSQLParameter ( command, "@itemtype", SqlDbTypeItemType, value: itemType.ToContractValue () );
            CreateAndAddDbSQLParameter ( command, "@itemid2", SqlDbTypeInt, value: cItemId );
            CreateAndAddDbSQLParameter ( command, "@qualiid", SqlDbTypeInt, value: cQualiId );
            // This bit output carries the answer, and it is unboxed straight to bool once the
            // procedure has run.
            var qualiP = CreateAndAddDbSQLParameter ( command, "@qualified", SqlDbTypeBitField );

            AddStatementToBatch ( connection );

            command.ExecuteNonQuery ();

            isQualified = (bool) qualiP.Value;
         }
         catch ( IceNetRuntimeException ) { throw; }
         catch ( DatabaseImplException ) { throw; }
         catch ( Exception e ) {
            DoHandleException ( e );
         }
         finally { ReleaseConnection ( connection ); }
      }


      /// <summary>
      /// Lists every qualification assignment on one item, with party and qualification details per
      /// row. It uses no locking or reading protocol call.
      /// </summary>
      public void QualificationAssignmentGetList ( AuthorizedItemType itemType, string itemId, out QualificationAssignmentRecord[] aQualifications )
      {
         DoEnsureNotDisposed ();
         ValidateWithinMethodContract ( nameof ( itemId ), itemId, isRequired: true );

         int cItemId = -1;

         if ( itemType == AuthorizedItemType.Folder )
         {
            cItemId = itemId.ConvertTo_DbInteger ( RaiseFolderNotFound );
         }
         else if ( itemType == AuthorizedItemType.Policy )
         {
            cItemId = itemId.ConvertTo_DbInteger ( RaiseDatasetNotFound );
         }
         else if ( itemType == AuthorizedItemType.Object )
         {
            cItemId = itemId.ConvertTo_DbInteger ( RaiseObjectNotFound );
         }
         else
         {
            DoHandleApiMisuseException ( null, $"Unsupported item type [{itemType}]" );
         }

         var resultList = new List<QualificationAssignmentRecord> ();

         var connection = GetSqlConnection ();
         try
         {
            var command = CreateDbSQLCommand ( connection, "up_spdm_qlass_getlist" );

            CreateAndAddDbSQLParameter ( command, "@itemtype", SqlDbTypeItemType, value: itemType.ToContractValue () );
            CreateAndAddDbSQLParameter ( command, "@itemid2", SqlDbTypeInt, value: cItemId );

            AddStatementToBatch ( connection );

            using ( var reader = command.ExecuteReader () )
               while ( reader.Read () )
               {
                  // ItemType and ItemId are copied from the arguments. The remaining fields come
                  // from columns 0 to 5: party id, party name, party type, qualification id,
                  // qualification name and display name.
                  var sRecord = new QualificationAssignmentRecord
                  {
                     ItemType = itemType,
                     ItemId = itemId,
                     PartyId = reader.GetInt32 ( 0 ).ToString ( CultureInfo.InvariantCulture ),
                     PartyName = reader.GetString ( 1 ),
                     PartyType = reader.GetString ( 2 ).TrimEnd ().ToPartyType (),
                     QualificationId = reader.GetInt32 ( 3 ).ToString ( CultureInfo.InvariantCulture ),
                     QualificationName = reader.GetString ( 4 ),
                     QualificationDisplayName = reader.GetString ( 5 )
                  };
                  resultList.Add ( sRecord );
               }
         }
         catch ( IceNetRuntimeException ) { throw; }
         catch ( DatabaseImplException ) { throw; }
         catch ( Exception e ) { DoHandleException ( e ); }
         finally { ReleaseConnection ( connection ); }

         aQualifications = resultList.ToArray ();
      }


      /// <summary>
      /// Tells whether the user holds any of the given qualifications through a policy attached to
      /// one object. With ignoreMemberships true only assignments to the user's own party count;
      /// otherwise assignments reach the user through the member cache.
      /// </summary>
      public void PolicyQualificationAssignmentGet ( AuthorizedItemType itemType, string itemId, string userName, bool ignoreMemberships, string[] aQualiIds, out bool isQualified )
      {
         DoEnsureNotDisposed ();
         ValidateWithinMethodContract ( nameof ( itemId ), itemId, isRequired: true );
         ValidateWithinMethodContract ( nameof ( userName ), userName, isRequired: true );
         // The custom validator checks every array element as required, and reports a bad element
         // under a name that carries its index, such as "aQualiIds[2]".
         ValidateWithinMethodContract ( nameof ( aQualiIds ), aQualiIds, isRequired: true, aCustomValidator: ( qualiId, index ) => ValidateWithinMethodContract ( $"aQualiIds[{index}]", qualiId, isRequired: true ) );

         DoGuaranteeReadingProtocol ( SqlReadIsolationLevel.Mostly_Modified_ReadUncommitted );

         // All qualification ids are converted before a connection is taken, because they are
         // later written into the SQL text as integers.
         int[] qualiIds = aQualiIds
            .Select ( qualiId => qualiId.ConvertTo_DbInteger ( RaiseQualificationNotFound ) )
            .ToArray ();

         int cItemId = -1;

         // Only objects carry policies in this check; every other item type is rejected as API
         // misuse.
         if ( itemType == AuthorizedItemType.Object )
         {
            cItemId = itemId.ConvertTo_DbInteger ( RaiseObjectNotFound );
         }
         else
         {
            DoHandleApiMisuseException ( null, $"Unsupported item type [{itemType}]" );
         }

         isQualified = false;

         var connection = GetSqlConnection ();
         try
         {
            // No procedure name is given here because the command text is set directly on the next
            // line.
            var command = CreateDbSQLCommand ( connection );
            // The query returns at most one policy id: a policy linked to the object that also has
            // a qualification assignment matching one of the ids for this user. The
            // ignoreMemberships branch changes only the join that ties the assignment's party to
            // the user name. The ids form a numeric IN list inside the text, while the object id
            // and user name go in as parameters.
            command.CommandText =
               "SELECT TOP(1)\n" +
               "      po.c_policyid\n" +
               "FROM  t_policy_obj_ass po\n" +
               "WHERE po.c_objid = @objid\n" +
               "AND   po.c_policyid IN\n" +
               "  ( SELECT qla.c_policyid\n" +
               "    FROM  t_pol_qlass qla\n" +
               ( ignoreMemberships
                  ? "    INNER JOIN t_partyinfo pyi ON qla.c_partyid  = pyi.c_id\n"
                  : "    INNER JOIN t_member_cache mc ON qla.c_partyid = mc.c_partyid\n    INNER JOIN t_partyinfo pyi ON mc.c_userid  = pyi.c_id\n" ) +
               "    WHERE qla.c_qualiid " + qualiIds.MountInSqlTextForNumericIn () + "\n" +
               "    AND   pyi.c_name = @username\n" +
               "  )";

            CreateAndAddDbSQLParameter ( command, "@objid", SqlDbTypeInt, value: cItemId );
            CreateAndAddDbSQLParameter ( command, "@username", SqlDbTypeVarCharable, value: userName );

            AddStatementToBatch ( connection );

            // ExecuteScalar returns null when the query yields no row, so any returned policy id
            // means the user is qualified.
            var policyId = command.ExecuteScalar ();
            isQualified = policyId != null;
         }
         catch ( IceNetRuntimeException ) { throw; }
         catch ( DatabaseImplException ) { throw; }
         catch ( Exception e ) {
            DoHandleException ( e );
         }
         finally { ReleaseConnection ( connection ); }
      }


      /// <summary>
      /// Creates a policy class through the create procedure and returns its new id as an
      /// invariant-culture string. Names that start with "System." are refused before the database
      /// is touched.
      /// </summary>
      public void PolicyClassCreate ( string name, string displayName, string description, out string id )
      {
         DoEnsureNotDisposed ();
         ValidateWithinMethodContract ( nameof ( name ), name, isRequired: true );
         ValidateWithinMethodContract ( nameof ( displayName ), displayName, isRequired: true );
         // Description is validated without isRequired, so it may be left out, unlike name and
         // displayName.
         ValidateWithinMethodContract ( nameof ( description ), (object) description );

         DoGuaranteeLockingProtocol ();

         // StartsWith here is case-sensitive, so "System.Audit" is refused but "system.Audit"
         // reaches the procedure. This check runs after the locking protocol.
         if ( name.StartsWith ( "System." ) ) DoHandleApplicationErrorException ( null, "Cannot create policy classes in namespace 'System'." );

         // id holds an empty string until the procedure's output is read, so the out parameter is
         // set on every path.
         id = "";

         var connection = GetSqlConnection ();
         try
         {
            var command = CreateDbSQLCommand ( connection, "up_spdm_policy_class_create" );

            CreateAndAddDbSQLParameter ( command, "@name", SqlDbTypeVarChar, value: name );
            CreateAndAddDbSQLParameter ( command, "@dispname", SqlDbTypeDispName, value: displayName );
            CreateAndAddDbSQLParameter ( command, "@descr", SqlDbTypeDescr, value: description );

            var idP = CreateAndAddDbSQLParameter ( command, "@id", SqlDbTypeInt );

            AddStatementToBatch ( connection );

            command.ExecuteNonQuery ();

            // The procedure's integer output is formatted with the invariant culture, so 57
            // becomes "57".
            id = ( (int) idP.Value ).ToString ( CultureInfo.InvariantCulture );
         }
         catch ( IceNetRuntimeException ) { throw; }
         catch ( DatabaseImplException ) { throw; }
         catch ( Exception e ) {
            // An AEX message from the procedure becomes an already-exists error that names the
            // requested class name.
            DoCheckExceptionForMsgId ( e, "PDTX_ADM_PLCLS_AEX", () => RaiseObjectAlreadyExists ( e, "policy class", name ) );

            DoHandleException ( e );
         }
         finally { ReleaseConnection ( connection ); }
      }


      /// <summary>
      /// Updates a policy class after confirming it exists. Both its current and its new name must
      /// lie outside the "System." namespace.
      /// </summary>
      public void PolicyClassUpdate ( string id, string name, string displayName, string description )
      {
         DoEnsureNotDisposed ();
         ValidateWithinMethodContract ( nameof ( id ), id, isRequired: true );
         ValidateWithinMethodContract ( nameof ( name ), name, isRequired: true );
         ValidateWithinMethodContract ( nameof ( displayName ), displayName, isRequired: true );
         ValidateWithinMethodContract ( nameof ( description ), (object) description );

         DoGuaranteeLockingProtocol ();

         // The current record is read after the locking protocol has run, and before anything is
         // written.
         PolicyClassGetDetails ( id, out bool isFound, out PolicyClassRecord sRecord );

         if ( !isFound )
            RaisePolicyClassNotFound ( null, id );

         // Both names are checked, so renaming "System.A" to "B" is refused, and so is renaming
         // "A" to "System.B".
         if ( name.StartsWith ( "System." ) || sRecord.Name.StartsWith ( "System." ) ) DoHandleApplicationErrorException ( null, "Cannot modify policy classes in namespace 'System'." );

         // The id is converted only after the existence lookup, with the policy-class raiser for a
         // bad id.
         int cId = id.ConvertTo_DbInteger ( RaisePolicyClassNotFound );

         var connection = GetSqlConnection ();
         try
         {
            var command = CreateDbSQLCommand ( connection, "up_spdm_policy_class_update" );

            CreateAndAddDbSQLParameter ( command, "@id", SqlDbTypeInt, value: cId );
            CreateAndAddDbSQLParameter ( command, "@name", SqlDbTypeVarChar, value: name );
            CreateAndAddDbSQLParameter ( command, "@dispname", SqlDbTypeDispName, value: displayName );
            CreateAndAddDbSQLParameter ( command, "@descr", SqlDbTypeDescr, value: description );

            AddStatementToBatch ( connection );

            command.ExecuteNonQuery ();
         }
         catch ( IceNetRuntimeException ) { throw; }
         catch ( DatabaseImplException ) { throw; }
         catch ( Exception e ) {
            // NEX from the update procedure becomes not-found for the id, and AEX becomes
            // already-exists for the new name.
            DoCheckExceptionForMsgId ( e, "PDTX_ADM_PLCLS_NEX", () => RaisePolicyClassNotFound ( e, id ) );
            DoCheckExceptionForMsgId ( e, "PDTX_ADM_PLCLS_AEX", () => RaiseObjectAlreadyExists ( e, "policy class", name ) );

            DoHandleException ( e );
         }
         finally { ReleaseConnection ( connection ); }
      }
   }
}
