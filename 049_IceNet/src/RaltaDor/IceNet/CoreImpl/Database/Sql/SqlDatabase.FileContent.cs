/*
 * Reads and writes file and file-content rows in SQL Server for the database layer. Reads return
 * records, and writes use the user id and timestamp held in waskdqranyqi. Every method follows the
 * same sequence: run Checks, validate and parse string ids to int, create a connection, build a
 * stored-procedure or text command, then open the connection and execute. The connection is closed
 * in a finally block. IceNetRuntimeException and DatabaseImplException pass through unchanged. Any
 * other exception goes to SqlLib.TranslateException with one or more message codes and is then
 * rethrown by SqlLib.ReThrow. Dates read back are passed through DateTimeLib.ToUniversal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
	public partial class SqlDatabase : IDatabase, ICommandFactory
	{
		#region  Procedures (IDatabase)
		
		/// <summary>
		/// Fetches the version history of a file.
		/// </summary>
		public void FileContentGetVersions(string id, out ContentVersionRecord [] aVersions)
		{
			Checks();
			ArgumentChecks.DebugCheckString(@"id", id, true);
			// The id is parsed before any connection is created, so a malformed id fails without
			// touching the database. The original string is kept and copied into each record's
			// ContentId.
			int __id = SqlLib.StringToInt32(id, ArgumentChecks.ParseIdentifier);

			// Stays null if the query throws, so callers see no partial array on failure.
			aVersions = null;
            // Created outside the try so the finally block can always close it, even when command
            // setup fails.
            SqlConnection debugConnection = CreateConnection( );

			try
			{
                SqlCommand debugCmd = SetupProcedureCommand( debugConnection, @"up_spdm_filecontent_getversions" );

                AddSimpleParameter( debugCmd, @"@id", xsbynebqtoqi, __id );
				
                List<ContentVersionRecord> debugRecs = new List<ContentVersionRecord>( );

                // Opened only after the command and parameters are built, which keeps the
                // connection open for as short a time as possible.
                OpenConnection( debugConnection );
				
                using( SqlDataReader dataReader = debugCmd.ExecuteReader() )
                {
                    while( dataReader.Read() )
                    {
                        ContentVersionRecord debugRec;
                        debugRec = new ContentVersionRecord( );

						// Column ordinals must match the column order the procedure returns.
						// Reordering its result set breaks every Get call here, and so does
						// changing a column type (Int32 vs Int64). Integer ids are turned into
						// invariant-culture strings so that, for example, 1234 never becomes
						// "1,234".
						debugRec.ObjectId							= dataReader.GetInt32( 0 ).ToString( CultureInfo.InvariantCulture );
						debugRec.Version							= dataReader.GetInt64( 1 );
						debugRec.Description						= dataReader.GetString( 2 );
						debugRec.VaultId							= dataReader.GetInt32( 3 ).ToString( CultureInfo.InvariantCulture );
						debugRec.VaultName							= dataReader.GetString( 4 );
						debugRec.VaultDisplayName					= dataReader.GetString( 5 );
						// The vault type comes back as an integer code and is mapped to the vault
						// type value by SqlLib.ParseVaultType.
						debugRec.VaultType							= SqlLib.ParseVaultType( dataReader.GetInt32( 6 ) );
						debugRec.ContentId							= id;
						debugRec.ContentUuid						= dataReader.GetString( 7 );
						debugRec.ContentSize						= dataReader.GetInt64( 8 );
						debugRec.ContentHash						= dataReader.GetString( 9 );
						debugRec.FileName							= dataReader.GetString( 10 );
						debugRec.CreatedBy							= dataReader.GetString( 11 );
						debugRec.CreatedOn							= DateTimeLib.ToUniversal( dataReader.GetDateTime( 12 ) );
						debugRec.ChangedBy							= dataReader.GetString( 13 );
						debugRec.ChangedOn							= DateTimeLib.ToUniversal( dataReader.GetDateTime( 14 ) );

                        debugRecs.Add( debugRec );
                    }
                }
                // An id with no versions yields an empty array, not null.
                aVersions = debugRecs.ToArray();

			}
			catch( IceNetRuntimeException )
			{
				throw;
			}
			catch( DatabaseImplException )
			{
				throw;
			}
			catch( Exception ex )
			{
				// The arguments are passed as a lambda, so the array holding id is built only if
				// TranslateException invokes it. ReThrow then runs for any exception that
				// TranslateException returned from.
				SqlLib.TranslateException( ex, @"PDTX_INS_FLCNT_NEX", () => new object[] { id } );
				SqlLib.ReThrow( ex );
			}
			finally
			{
				CloseConnection( debugConnection );
			}
		}
		
		/// <summary>
		/// Retrieves details about a specific file.
		/// </summary>
		public void FileContentGetDetailsByUuid(string uuid, out bool isFound, out ContentRecord sContent)
		{
			Checks();
			ArgumentChecks.DebugCheckString(@"uuid", uuid, true);

			isFound = false;
			// A fresh, empty record is returned even when nothing matches, so callers must test
			// isFound before reading any fields.
			sContent = new ContentRecord( );
            SqlConnection debugConnection = CreateConnection( );

			try
			{
                SqlCommand debugCmd = SetupProcedureCommand( debugConnection, @"up_spdm_filecontent_getdetail_byuuid" );

                AddSimpleParameter( debugCmd, @"@uuid", xsbynebqtore, uuid );
				
				// All values come back through output parameters rather than a result set, so the
				// call uses ExecuteNonQuery and reads each parameter's Value afterwards.
				SqlParameter p_id						= AddOutputParameter( debugCmd, @"@id", xsbynebqtoqi );
				SqlParameter p_vaultid					= AddOutputParameter( debugCmd, @"@vaultid", xsbynebqtoqi );
				SqlParameter p_vaultname				= AddOutputParameter( debugCmd, @"@vaultname", xsbynebqtoqj );
				SqlParameter p_vaultdispname			= AddOutputParameter( debugCmd, @"@vaultdispname", xsbynebqtoqk );
				SqlParameter p_vaulttype				= AddOutputParameter( debugCmd, @"@vaulttype", xsbynebqtorb );
				SqlParameter p_size						= AddOutputParameter( debugCmd, @"@size", xsbynebqtord );
				SqlParameter p_hash						= AddOutputParameter( debugCmd, @"@hash", xsbynebqtorf );
				SqlParameter p_cryptokey				= AddOutputParameter( debugCmd, @"@cryptokey", xsbynebqtorg );
				SqlParameter p_crtd_by					= AddOutputParameter( debugCmd, @"@crtd_by", xsbynebqtoqw );
				SqlParameter p_crtd_on					= AddOutputParameter( debugCmd, @"@crtd_on", xsbynebqtorq );
				SqlParameter p_mdfd_by					= AddOutputParameter( debugCmd, @"@mdfd_by", xsbynebqtoqw );
				SqlParameter p_mdfd_on					= AddOutputParameter( debugCmd, @"@mdfd_on", xsbynebqtorq );

                OpenConnection( debugConnection );
				debugCmd.ExecuteNonQuery();
				
                // Only @id decides whether the row exists. When it is non-null, the remaining
                // outputs are cast directly and are expected to be non-null too.
                isFound = !Convert.IsDBNull( p_id.Value );
				if( isFound )
				{
					// Output values arrive boxed as object, so each cast must match the SQL type
					// exactly: int for ids and vault type, long for size, DateTime for timestamps.
					sContent.Id								= ( (int) p_id.Value ).ToString( CultureInfo.InvariantCulture );
					sContent.Uuid							= uuid;
					sContent.VaultId						= ( (int) p_vaultid.Value ).ToString( CultureInfo.InvariantCulture );
					sContent.VaultName						= (string) p_vaultname.Value;
					sContent.VaultDisplayName				= (string) p_vaultdispname.Value;
					sContent.VaultType						= SqlLib.ParseVaultType( (int) p_vaulttype.Value );
					sContent.Size							= (long) p_size.Value;
					sContent.Hash							= (string) p_hash.Value;
					sContent.CryptoKey						= (string) p_cryptokey.Value;
					sContent.CreatedBy						= (string) p_crtd_by.Value;
					sContent.CreatedOn						= DateTimeLib.ToUniversal( (DateTime) p_crtd_on.Value );
					sContent.ChangedBy						= (string) p_mdfd_by.Value;
					sContent.ChangedOn						= DateTimeLib.ToUniversal( (DateTime) p_mdfd_on.Value );
				}

			}
			catch( IceNetRuntimeException )
			{
				throw;
			}
			catch( DatabaseImplException )
			{
				throw;
			}
			catch( Exception ex )
            {
				SqlLib.ReThrow( ex );
			}
			finally
			{
				CloseConnection( debugConnection );
			}
		}
		
		/// <summary>
		/// Retrieves a list of objects that conform to the filter criteria provided, and returns
		/// an array of the results.
		/// </summary>
		public void FileContentGetList(FileContentFilter filter, string vaultId, DateTime changedBefore, DateTime changedAfter, string uuidParameter, string hashParameter, int maxResults, out ContentRecord [] aContents)
		{
			Checks();
			aContents = null;
			// The vault id is parsed only when the Vault flag is set, so vaultId may be null or
			// arbitrary otherwise and __vaultId keeps its -1 default. As elsewhere, parsing
			// happens before the connection is created.
			int __vaultId = -1; if( ( filter & FileContentFilter.Vault ) == FileContentFilter.Vault ) { __vaultId = SqlLib.StringToInt32(vaultId, ArgumentChecks.ParseVaultIdentifier); }
            SqlConnection debugConnection = CreateConnection( );

			try
			{
                // Each set filter flag adds one predicate, and the predicates are later joined
                // with WHERE/AND. Referenced and NotReferenced together add mutually exclusive
                // predicates, so no row can match both.
                List<string> debugClauses = new List<string>( );
				if( ( filter & FileContentFilter.Vault ) == FileContentFilter.Vault )
				{
					debugClauses.Add( @"fc.c_vaultid = @vaultid" );
				}
				if( ( filter & FileContentFilter.ChangedBefore ) == FileContentFilter.ChangedBefore )
				{
					debugClauses.Add( @"fc.c_mdfd_on < @changed_before" );
				}
				if( ( filter & FileContentFilter.ChangedAfter ) == FileContentFilter.ChangedAfter )
				{
					debugClauses.Add( @"fc.c_mdfd_on > @changed_after" );
				}
				if( ( filter & FileContentFilter.NotReferenced ) == FileContentFilter.NotReferenced )
				{
					// This uses a subquery on t_file, so the flag needs no parameter. The same
					// holds for Referenced below.
					debugClauses.Add( @"fc.c_id NOT IN ( SELECT f.c_contentid FROM t_file f )" );
				}
				if( ( filter & FileContentFilter.Referenced ) == FileContentFilter.Referenced )
				{
					debugClauses.Add( @"fc.c_id IN ( SELECT f.c_contentid FROM t_file f )" );
				}
				if( ( filter & FileContentFilter.UuidStartsWith ) == FileContentFilter.UuidStartsWith )
				{
					debugClauses.Add( @"fc.c_uuid LIKE @uuid_pattern" );
				}
				if( ( filter & FileContentFilter.UuidGreaterThan ) == FileContentFilter.UuidGreaterThan )
				{
					debugClauses.Add( @"fc.c_uuid > @uuid_gt" );
				}
				if( ( filter & FileContentFilter.HashEquals ) == FileContentFilter.HashEquals )
				{
					debugClauses.Add( @"fc.c_hash = @hash" );
				}
				if( ( filter & FileContentFilter.HashStartsWith ) == FileContentFilter.HashStartsWith )
				{
					debugClauses.Add( @"fc.c_hash LIKE @hash_pattern" );
				}

                // LEFT OUTER JOINs keep content rows whose creator, modifier or vault row is
                // absent. The column order here fixes the ordinals the reader loop uses below.
                string debugStatement =
@"SELECT           fc.c_id,
                 fc.c_uuid,
                 fc.c_size,
                 fc.c_hash,
                 fc.c_cryptokey,
                 fc.c_vaultid,
                 va.c_name,
                 va.c_dispname,
                 va.c_vaulttype,
                 pc.c_name,
                 fc.c_crtd_on,
                 pm.c_name,
                 fc.c_mdfd_on
FROM             t_filecontent fc
LEFT OUTER JOIN  t_partyinfo   pc ON fc.c_crtd_by = pc.c_id
LEFT OUTER JOIN  t_partyinfo   pm ON fc.c_mdfd_by = pm.c_id
LEFT OUTER JOIN  t_vault       va ON fc.c_vaultid = va.c_id
";
                // The first clause gets WHERE and later ones get AND. For example,
                // Vault|ChangedAfter appends "WHERE fc.c_vaultid = @vaultid" and then "AND
                // fc.c_mdfd_on > @changed_after". With no flags set, the statement has no WHERE at
                // all.
                for( int debugIndex = 0 ; debugIndex < debugClauses.Count ; debugIndex++ )
                {
                    debugStatement += ( debugIndex == 0 ? @"WHERE " : @"AND " ) + debugClauses[ debugIndex ] + "\n" ;
                }
                // Sorting by uuid makes results stable across calls, which pairs with
                // UuidGreaterThan for paging. SQL Server's OFFSET/FETCH also requires an ORDER BY
                // before it.
                debugStatement += "ORDER BY fc.c_uuid\n";

                // A maxResults of zero or less means no row limit. For example, 50 appends "OFFSET
                // 0 ROWS FETCH NEXT @max_results ROWS ONLY".
                if( maxResults > 0 )
                {
                    debugStatement += "OFFSET 0 ROWS FETCH NEXT @max_results ROWS ONLY\n";
                }

				// The logged text holds only parameter placeholders, never the filter values
				// themselves.
				xsbynebqtoqh.DebugFormat( @"SQL:

{0}", debugStatement );

                SqlCommand debugCmd = SetupCommand( debugConnection );
				debugCmd.CommandText = debugStatement;

                // Parameters are added under the same flag tests that added the clauses. Both
                // lists must stay in step, or the command references an undeclared parameter or
                // carries an unused one.
                if( ( filter & FileContentFilter.Vault ) == FileContentFilter.Vault )
				{
					AddSimpleParameter( debugCmd, @"@vaultid", xsbynebqtoqi, __vaultId );
				}
				if( ( filter & FileContentFilter.ChangedBefore ) == FileContentFilter.ChangedBefore )
				{
					AddSimpleParameter( debugCmd, @"@changed_before", xsbynebqtorq, changedBefore );
				}
				if( ( filter & FileContentFilter.ChangedAfter ) == FileContentFilter.ChangedAfter )
				{
					AddSimpleParameter( debugCmd, @"@changed_after", xsbynebqtorq, changedAfter );
				}
				if( ( filter & FileContentFilter.UuidStartsWith ) == FileContentFilter.UuidStartsWith )
				{
					// A trailing "*" is appended before the value is handed to
					// BuildLikeParameterValue, which produces the value bound to the LIKE pattern.
					// UuidGreaterThan reuses the same uuidParameter unmodified.
					AddSimpleParameter( debugCmd, @"@uuid_pattern", xsbynebqtore, BuildLikeParameterValue( uuidParameter + "*" ) );
				}
				if( ( filter & FileContentFilter.UuidGreaterThan ) == FileContentFilter.UuidGreaterThan )
				{
					AddSimpleParameter( debugCmd, @"@uuid_gt", xsbynebqtore, uuidParameter );
				}
				if( ( filter & FileContentFilter.HashEquals ) == FileContentFilter.HashEquals )
				{
					AddSimpleParameter( debugCmd, @"@hash", xsbynebqtorf, hashParameter );
				}
				if( ( filter & FileContentFilter.HashStartsWith ) == FileContentFilter.HashStartsWith )
				{
					// Same prefix handling as the uuid pattern, applied to hashParameter.
					AddSimpleParameter( debugCmd, @"@hash_pattern", xsbynebqtorf, BuildLikeParameterValue( hashParameter + "*" ) );
				}

                if( maxResults > 0 )
				{
                    // Bound as a parameter, not concatenated into the text, so the statement
                    // string depends only on which flags are set.
                    AddSimpleParameter( debugCmd, @"@max_results", xsbynebqtors, maxResults );
				}

				List<ContentRecord> debugRecs = new List<ContentRecord>( );

                OpenConnection( debugConnection );
				
                using( SqlDataReader dataReader = debugCmd.ExecuteReader() )
                {
                    while( dataReader.Read() )
                    {
                        ContentRecord debugRec;
                        debugRec = new ContentRecord( );

						// The ordinals follow the SELECT list above: 0 id, 1 uuid, 2 size, 3 hash,
						// 4 cryptokey, 5 vault id, 6–8 vault name, display name and type, 9–12
						// creator, created on, modifier and changed on.
						debugRec.Id								= dataReader.GetInt32( 0 ).ToString( CultureInfo.InvariantCulture );
						debugRec.Uuid							= dataReader.GetString( 1 );
						debugRec.Size							= dataReader.GetInt64( 2 );
						debugRec.Hash							= dataReader.GetString( 3 );
						debugRec.CryptoKey						= dataReader.GetString( 4 );
						debugRec.VaultId						= dataReader.GetInt32( 5 ).ToString( CultureInfo.InvariantCulture );
						debugRec.VaultName						= dataReader.GetString( 6 );
						debugRec.VaultDisplayName				= dataReader.GetString( 7 );
						debugRec.VaultType						= SqlLib.ParseVaultType( dataReader.GetInt32( 8 ) );
						debugRec.CreatedBy						= dataReader.GetString( 9 );
						debugRec.CreatedOn						= DateTimeLib.ToUniversal( dataReader.GetDateTime( 10 ) );
						debugRec.ChangedBy						= dataReader.GetString( 11 );
						debugRec.ChangedOn						= DateTimeLib.ToUniversal( dataReader.GetDateTime( 12 ) );

                        debugRecs.Add( debugRec );
                    }
                }
                // A filter matching nothing yields an empty array, not null.
                aContents = debugRecs.ToArray();

			}
			catch( IceNetRuntimeException )
			{
				throw;
			}
			catch( DatabaseImplException )
			{
				throw;
			}
			catch( Exception ex )
            {
				SqlLib.ReThrow( ex );
			}
			finally
			{
				CloseConnection( debugConnection );
			}
		}

		#endregion

		#region  Procedures (ICommandFactory)
		
		/// <summary>
		/// Creates a new file.
		/// </summary>
		public void FileCreate(string objId, string description, string contentId, string filename, out long fileVersion)
		{
			Checks();
			ArgumentChecks.DebugCheckString(@"objId", objId, true);
			ArgumentChecks.DebugCheckString(@"contentId", contentId, true);
			ArgumentChecks.DebugCheckObject(@"description", description);
			ArgumentChecks.DebugCheckString(@"filename", filename, true);
			// Runs after the debug argument checks and before any id parsing or connection work,
			// so a refused write opens no connection.
			CheckForWrite();
			// objId and contentId go through different parse rules (ParseInternalIdentifier vs
			// ParseIdentifier), and the matching rule must be kept for each id.
			int __objId = SqlLib.StringToInt32(objId, ArgumentChecks.ParseInternalIdentifier);
			int __contentId = SqlLib.StringToInt32(contentId, ArgumentChecks.ParseIdentifier);

			// Remains -1 if the procedure call throws before the output is read.
			fileVersion = -1;
            SqlConnection debugConnection = CreateConnection( );

			try
			{
                SqlCommand debugCmd = SetupProcedureCommand( debugConnection, @"up_spdm_file_create" );

                AddSimpleParameter( debugCmd, @"@objid", xsbynebqtoqi, __objId );
                AddSimpleParameter( debugCmd, @"@descr", xsbynebqtoqm, description );
                AddSimpleParameter( debugCmd, @"@contentid", xsbynebqtoqi, __contentId );
                AddSimpleParameter( debugCmd, @"@filename", xsbynebqtori, filename );
                // The user id and timestamp come from waskdqranyqi, not from the caller, so all
                // writes in one context share them.
                AddSimpleParameter( debugCmd, @"@userid", xsbynebqtoqi, waskdqranyqi.UserId );
                AddSimpleParameter( debugCmd, @"@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp );
				
                SqlParameter p_debugVersion					= AddOutputParameter( debugCmd, @"@version", xsbynebqtorh );

                OpenConnection( debugConnection );
				debugCmd.ExecuteNonQuery();
				
                // The procedure reports the new file's version through @version, which arrives
                // boxed and is unboxed as long.
                fileVersion = (long) p_debugVersion.Value;

			}
			catch( IceNetRuntimeException )
			{
				throw;
			}
			catch( DatabaseImplException )
			{
				throw;
			}
			catch( Exception ex )
			{
				// The three TranslateException calls run in this order, each with its own code and
				// argument, before the final ReThrow.
				SqlLib.TranslateException( ex, @"PDTX_ADM_USRID_NEX", () => new object[] { waskdqranyqi.UserId } );
				SqlLib.TranslateException( ex, @"PDTX_INS_OBJCT_NEX", () => new object[] { objId } );
				SqlLib.TranslateException( ex, @"PDTX_INS_FLCNT_NEX", () => new object[] { contentId } );
				SqlLib.ReThrow( ex );
			}
			finally
			{
				CloseConnection( debugConnection );
			}
		}
		
		/// <summary>
		/// Updates a file.
		/// </summary>
		public void FileUpdate(string objId, long fileVersion, string description, string contentId, string filename)
		{
			Checks();
			ArgumentChecks.DebugCheckString(@"objId", objId, true);
			ArgumentChecks.DebugCheckString(@"contentId", contentId, true);
			ArgumentChecks.DebugCheckObject(@"description", description);
			ArgumentChecks.DebugCheckString(@"filename", filename, true);
			CheckForWrite();
			int __objId = SqlLib.StringToInt32(objId, ArgumentChecks.ParseInternalIdentifier);
			int __contentId = SqlLib.StringToInt32(contentId, ArgumentChecks.ParseIdentifier);

            SqlConnection debugConnection = CreateConnection( );

			try
			{
                SqlCommand debugCmd = SetupProcedureCommand( debugConnection, @"up_spdm_file_update" );

                AddSimpleParameter( debugCmd, @"@objid", xsbynebqtoqi, __objId );
                // The caller supplies the version to update; the procedure receives it alongside
                // the new description, content id and filename.
                AddSimpleParameter( debugCmd, @"@version", xsbynebqtorh, fileVersion );
                AddSimpleParameter( debugCmd, @"@userid", xsbynebqtoqi, waskdqranyqi.UserId );
                AddSimpleParameter( debugCmd, @"@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp );
                AddSimpleParameter( debugCmd, @"@descr", xsbynebqtoqm, description );
                AddSimpleParameter( debugCmd, @"@contentid", xsbynebqtoqi, __contentId );
                AddSimpleParameter( debugCmd, @"@filename", xsbynebqtori, filename );

                OpenConnection( debugConnection );
				debugCmd.ExecuteNonQuery();

			}
			catch( IceNetRuntimeException )
			{
				throw;
			}
			catch( DatabaseImplException )
			{
				throw;
			}
			catch( Exception ex )
            {
				// Same translation codes and order as FileCreate, since the procedure takes the
				// same user, object and content ids.
				SqlLib.TranslateException( ex, @"PDTX_ADM_USRID_NEX", () => new object[] { waskdqranyqi.UserId } );
				SqlLib.TranslateException( ex, @"PDTX_INS_OBJCT_NEX", () => new object[] { objId } );
				SqlLib.TranslateException( ex, @"PDTX_INS_FLCNT_NEX", () => new object[] { contentId } );
				SqlLib.ReThrow( ex );
			}
			finally
			{
				CloseConnection( debugConnection );
			}
		}
		
		/// <summary>
		/// Updates a file's change metadata ('Last Changed By' and 'Last Changed On') without
		/// modifying any of its other properties.
		/// </summary>
		public void FileTouch(string objId, long fileVersion)
		{
			Checks();
			ArgumentChecks.DebugCheckString(@"objId", objId, true);
			CheckForWrite();
			int __objId = SqlLib.StringToInt32(objId, ArgumentChecks.ParseInternalIdentifier);

            SqlConnection debugConnection = CreateConnection( );

			try
			{
                // Sends only the object id, version, user and timestamp, so no other file property
                // is passed to the procedure.
                SqlCommand debugCmd = SetupProcedureCommand( debugConnection, @"up_spdm_file_touch" );

                AddSimpleParameter( debugCmd, @"@objid", xsbynebqtoqi, __objId );
                AddSimpleParameter( debugCmd, @"@version", xsbynebqtorh, fileVersion );
                AddSimpleParameter( debugCmd, @"@userid", xsbynebqtoqi, waskdqranyqi.UserId );
                AddSimpleParameter( debugCmd, @"@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp );

                OpenConnection( debugConnection );
				debugCmd.ExecuteNonQuery();

			}
			catch( IceNetRuntimeException )
			{
				throw;
			}
			catch( DatabaseImplException )
			{
				throw;
			}
			catch( Exception ex )
			{
				// No content id is involved here, so only the user and object codes are tried.
				SqlLib.TranslateException( ex, @"PDTX_ADM_USRID_NEX", () => new object[] { waskdqranyqi.UserId } );
				SqlLib.TranslateException( ex, @"PDTX_INS_OBJCT_NEX", () => new object[] { objId } );
				SqlLib.ReThrow( ex );
			}
			finally
			{
				CloseConnection( debugConnection );
			}
		}
		
		/// <summary>
		/// Duplicates a file, reusing the same file content object.
		/// </summary>
		public void FileClone(string fromObjId, string toObjId)
		{
			Checks();
			ArgumentChecks.DebugCheckString(@"fromObjId", fromObjId, true);
			ArgumentChecks.DebugCheckString(@"toObjId", toObjId, true);
			CheckForWrite();
			int __fromObjId = SqlLib.StringToInt32(fromObjId, ArgumentChecks.ParseInternalIdentifier);
			int __toObjId = SqlLib.StringToInt32(toObjId, ArgumentChecks.ParseInternalIdentifier);

            SqlConnection debugConnection = CreateConnection( );

			try
			{
                string debugStatement;
				// INSERT…SELECT copies every t_file row of the source object, so all its versions,
				// each keeping its version number, description, content id and filename. Both
				// creator and modifier are set to the current user and timestamp. A source with no
				// rows inserts nothing and raises no error.
				debugStatement = @"INSERT INTO t_file (c_objid,   c_version,   c_descr,   c_contentid,   c_filename, c_crtd_by, c_crtd_on,   c_mdfd_by, c_mdfd_on  )
SELECT             @toobjid, f.c_version, f.c_descr, f.c_contentid, f.c_filename, @userid,   @timestamp,  @userid,   @timestamp
FROM        t_file f
WHERE       f.c_objid = @fromobjid";

                SqlCommand debugCmd = SetupCommand( debugConnection );
				debugCmd.CommandText = debugStatement;

                AddSimpleParameter( debugCmd, @"@fromobjid", xsbynebqtoqi, __fromObjId );
                AddSimpleParameter( debugCmd, @"@toobjid", xsbynebqtoqi, __toObjId );
                AddSimpleParameter( debugCmd, @"@userid", xsbynebqtoqi, waskdqranyqi.UserId );
                AddSimpleParameter( debugCmd, @"@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp );

                OpenConnection( debugConnection );
				debugCmd.ExecuteNonQuery();
				
			}
			catch( IceNetRuntimeException )
			{
				throw;
			}
			catch( DatabaseImplException )
			{
				throw;
			}
			catch( Exception ex )
			{
				// No message codes are tried here; every other exception goes straight to ReThrow.
				SqlLib.ReThrow( ex );
			}
			finally
			{
				CloseConnection( debugConnection );
			}
		}
		
		/// <summary>
		/// Deletes a file.
		/// </summary>
		public void FileDelete(string objId)
		{
			Checks();
			ArgumentChecks.DebugCheckString(@"objId", objId, true);
			CheckForWrite();
			int __objId = SqlLib.StringToInt32(objId, ArgumentChecks.ParseInternalIdentifier);

            SqlConnection debugConnection = CreateConnection( );

			try
			{
                // The whole file is removed through the stored procedure, unlike FileDeleteVersion
                // below, which issues its own DELETE statement.
                SqlCommand debugCmd = SetupProcedureCommand( debugConnection, @"up_spdm_file_delete" );

                AddSimpleParameter( debugCmd, @"@objid", xsbynebqtoqi, __objId );

                OpenConnection( debugConnection );
				debugCmd.ExecuteNonQuery();
				
			}
			catch( IceNetRuntimeException )
			{
				throw;
			}
			catch( DatabaseImplException )
			{
				throw;
			}
			catch( Exception ex )
            {
				SqlLib.ReThrow( ex );
			}
			finally
			{
				CloseConnection( debugConnection );
			}
		}
		
		/// <summary>
		/// Deletes a specific version of a file.
		/// </summary>
		public void FileDeleteVersion(string objId, long fileVersion)
		{
			Checks();
			ArgumentChecks.DebugCheckString(@"objId", objId, true);
			CheckForWrite();
			int __objId = SqlLib.StringToInt32(objId, ArgumentChecks.ParseInternalIdentifier);

            SqlConnection debugConnection = CreateConnection( );

			try
			{
                string debugStatement;
                // Removes only the row with this object id and version. The affected-row count is
                // not checked, so a version that does not exist deletes nothing without error.
                debugStatement = @"DELETE FROM t_file WHERE c_objid = @objid AND c_version = @version";

                SqlCommand debugCmd = SetupCommand( debugConnection );
				debugCmd.CommandText = debugStatement;

                AddSimpleParameter( debugCmd, @"@objid", xsbynebqtoqi, __objId );
                AddSimpleParameter( debugCmd, @"@version", xsbynebqtorh, fileVersion );

                OpenConnection( debugConnection );
				debugCmd.ExecuteNonQuery();

			}
			catch( IceNetRuntimeException )
			{
				throw;
			}
			catch( DatabaseImplException )
			{
				throw;
			}
			catch( Exception ex )
            {
				SqlLib.ReThrow( ex );
			}
			finally
			{
				CloseConnection( debugConnection );
			}
		}

		#endregion

    }
}
