/*
 * Stores and reads file content, version lists, last-sync tracking paths and folder and object
 * aliases in an Oracle database. Every method follows the same pattern: it validates its
 * arguments, parses any numeric id, gets a connection, builds either a stored-procedure call or
 * inline SQL or PL/SQL, opens the connection, executes, maps the results to out parameters, and
 * releases the connection in a finally block. The methods that change data call
 * EnsureTransactionActive before any database work; the read methods do not. Content bytes live in
 * t_dbfcontent keyed by an integer id, and tracked paths live in t_fctrack keyed by uuid. The
 * project's own exception types are rethrown unchanged, and any other exception is handed to the
 * DbConversions handlers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : RaltaDor.IceNet.Core.Database.Implementation.IDatabase, RaltaDor.IceNet.Core.Database.Query.ICommandFactory
{
#region IDatabase implementation	
#region file management	
	/// <summary>
	/// Gets all the versions of a content object
	/// </summary>
	/// <param name="objId">identifier of the content object</param>
	/// <param name="aVersions">out param, list with the versions of the content object</param>
	/// <is_view is_client>false</is_view>
	public void FileGetVersions(string objId, out RaltaDor.IceNet.Core.Database.Implementation.ContentVersionRecord[] aVersions)
	{
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "objId", objId, true);

		// The string id is turned into the integer the procedure expects, and
		// ArgumentValidator.ThrowNoSuchObject is passed as the handler for text that does not
		// parse. The result lists use the caller's original string as the object id.
		int p_objId = DbConversions.ParseIdOrThrow(objId, ArgumentValidator.ThrowNoSuchObject);

		List<ContentVersionRecord> ret = new List<ContentVersionRecord>();
		// The connection is obtained before the try block so that the finally block can release it
		// on every path, including failures while the reader is open.
		OracleConnection conn = GetConnection();
		try
		{
			// The procedure returns its rows through the ref-cursor output parameter io_cursor,
			// and ExecuteReader reads that cursor as an ordinary result set.
			OracleCommand cmd1 = CreateProcedureCommand( conn, "spdm_procs.up_spdm_file_getversions" );

			AddInputParameter2( cmd1, "p_objid", OracleDatabase.IdParam, p_objId ); 
			AddOutputParameter2( cmd1, "io_cursor", OracleDatabase.CursorParam ); 

			// The connection is opened only after the command and its parameters are built, just
			// before execution, and this order is the same in every method here.
			OpenConnection( conn );
			using(OracleDataReader odr = cmd1.ExecuteReader() )
			{
				while ( odr.Read() )
				{
					ContentVersionRecord elem;
					// Starting from default means any field not assigned below keeps its default
					// value in the returned record.
					elem = default(ContentVersionRecord);

										// ObjectId echoes the caller's string instead of reading a
										// column, so each record carries exactly the text that was
										// passed in.
										elem.ObjectId = objId;
					// Columns are read by position 0 to 14, so the cursor's column order in the
					// procedure must match this mapping. Only columns 1, 7, 8 and 10 are checked
					// for NULL and mapped to an empty string; the others are read as non-null.
					elem.Version = odr.GetInt64( 0 );
					elem.Description = (odr.IsDBNull( 1)) ? "" : odr.GetString( 1 );
					// Integer ids are formatted with the invariant culture, so a vault id of 1234
					// becomes "1234" whatever the thread's culture is.
					elem.VaultId = odr.GetInt32( 2).ToString( CultureInfo.InvariantCulture );
					elem.VaultName = odr.GetString( 3 );
					elem.VaultDisplayName = odr.GetString( 4 );
					// The stored integer is converted to the vault type value by
					// DbConversions.VaultTypeFromDbValue.
					elem.VaultType = DbConversions.VaultTypeFromDbValue( odr.GetInt32( 5 ) ); 
					elem.ContentId = odr.GetInt32( 6).ToString( CultureInfo.InvariantCulture );
					elem.ContentUuid = (odr.IsDBNull( 7)) ? "" : odr.GetString( 7 );
					elem.FileName = (odr.IsDBNull( 8)) ? "" : odr.GetString( 8 );
					elem.ContentSize = odr.GetInt64( 9 ); 
					elem.ContentHash = (odr.IsDBNull( 10)) ? "" : odr.GetString( 10 );
					elem.CreatedBy = odr.GetString( 11 );
					// Stored dates are passed through DateConverter.DateTimeFromDb rather than
					// returned raw, and the same applies to ChangedOn.
					elem.CreatedOn = DateConverter.DateTimeFromDb( odr.GetDateTime( 12 ) ); 
					elem.ChangedBy = odr.GetString( 13 );
					elem.ChangedOn = DateConverter.DateTimeFromDb( odr.GetDateTime( 14 ) ); 
					ret.Add( elem );
				}
			}
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			// Any other failure, such as an OracleException or a cast error, goes to
			// DbConversions.HandleDatabaseException.
			DbConversions.HandleDatabaseException( e );
		}
		finally 
		{
			ReleaseConnection( conn );
		}

		// The array is built after the connection is released, and a version list with no rows
		// gives an empty array rather than null.
		aVersions = ret.ToArray();
	} // FileGetVersions

	/// <summary>
	/// Writes the content of a blob (replaces any existing content)
	/// </summary>
	/// <param name="id">id identifying the item to work with</param>
	/// <param name="aContent">content to write into blob</param>
	/// <is_view is_client>false</is_view>
	public void FileContentWriteBlob(string id, byte[] aContent)
	{	
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "id", id, true);
		ArgumentValidator.CheckObject("aContent", aContent);
		// A write may only happen inside an active transaction, and this check runs before the id
		// is parsed or a connection is taken.
		EnsureTransactionActive();

		// Content ids use ThrowNoSuchContent as the handler when the text does not parse.
		int p_id = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowNoSuchContent);

		OracleConnection conn = GetConnection();
		try
		{
			OpenConnection( conn );

			// The block is an upsert: it updates the row first and inserts it only if the update
			// matched no row (SQL%ROWCOUNT = 0). So an existing id gets its whole content
			// replaced, and a new id gets a new row.
			const string strUpdateSql = "BEGIN\n    UPDATE t_dbfcontent SET c_content = :p_blob WHERE c_contentid = :p_id;\n    IF SQL%ROWCOUNT = 0 THEN\n        INSERT INTO t_dbfcontent (c_contentid, c_content) VALUES (:p_id, :p_blob);\n    END IF;\nEND;";
			OracleCommand myCommand = CreateCommand2( conn );
			myCommand.CommandText = strUpdateSql;
			AddInputParameter2( myCommand, "p_id", OracleDatabase.IdParam, p_id );
			// The byte array is bound with the blob parameter type, so the full array is sent as
			// the new content.
			AddInputParameter2( myCommand, "p_blob", OracleDatabase.BlobParamType, aContent );

			myCommand.ExecuteNonQuery();
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			DbConversions.HandleDatabaseException( e );
		}
		finally 
		{
			ReleaseConnection( conn );
		}
	} // FileContentWriteBlob

	/// <summary> 
	/// Writes content of a blob (by appending to the existing content)
	/// </summary>
	/// <param name="id">id identifying the item to work with</param>
	/// <param name="aContent">content to write into blob</param>
	/// <is_view is_client>false</is_view>
	public void FileContentWriteBlobAppend(string id, byte[] aContent)
	{	
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "id", id, true);
		ArgumentValidator.CheckObject("aContent", aContent);
		// Appending writes through a locked LOB locator, so it relies on an active transaction to
		// hold the lock from the select until the write.
		EnsureTransactionActive();

		int p_id = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowNoSuchContent);

		OracleConnection conn = GetConnection();
		try
		{
			OpenConnection( conn );

			// The block selects the blob locator FOR UPDATE, which locks the row until the
			// transaction ends, and returns the locator through :p_blob. A missing row is turned
			// into a NULL output instead of an Oracle no_data_found error, and every other error
			// is re-raised.
			const string strSelectSql = "DECLARE l_blob BLOB;\nBEGIN\n  SELECT c_content INTO l_blob FROM t_dbfcontent WHERE c_contentid = :p_id FOR UPDATE;\n  :p_blob := l_blob;\nEXCEPTION\n  WHEN no_data_found THEN\n    :p_blob := NULL;\n  WHEN OTHERS THEN\n    RAISE;\nEND;";
			OracleCommand myCommand = CreateCommand2( conn );
			myCommand.CommandText = strSelectSql;
			AddInputParameter2( myCommand, "p_id", OracleDatabase.IdParam, p_id );
			// The output parameter is kept so that its value, the locator, can be read after
			// execution.
			OracleParameter parB = AddOutputParameter2( myCommand, "p_blob", OracleDatabase.BlobParamType );

			myCommand.ExecuteNonQuery();

			// A DBNull output means no row had this id, which is reported through ThrowNoSuchId
			// with the caller's original id text.
			if (Convert.IsDBNull(parB.Value))
			{
				ArgumentValidator.ThrowNoSuchId( null, id );
			}
			// Writing to this OracleBlob stream changes the stored LOB through the locator, so no
			// separate UPDATE statement is needed.
			Stream blob = (OracleBlob)parB.Value; 
			// Moving to the end makes the write an append. For example, 100 existing bytes plus 20
			// new bytes fill positions 100 to 119 and leave a length of 120.
			blob.Position = blob.Length;
			blob.Write (aContent, 0, aContent.Length);
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			DbConversions.HandleDatabaseException( e );
		}
		finally 
		{
			ReleaseConnection( conn );
		}
	} // FileContentWriteBlobAppend

	/// <summary>
	/// Clones content of a blob
	/// </summary>
	/// <param name="id">id identifying the item to be written</param>
	/// <param name="originalId">id with the content to be cloned</param>
	/// <is_view is_client>false</is_view>
	public void FileContentWriteBlobClone(string id, string originalId)
	{
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "id", id, true);
		ArgumentValidator.CheckString( "originalId", originalId, true);
		EnsureTransactionActive();

		int p_id = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowNoSuchContent);
		// Both ids go through the same parse and the same not-found handler, so a bad id in either
		// position is reported as missing content.
		int p_orig_id = DbConversions.ParseIdOrThrow(originalId, ArgumentValidator.ThrowNoSuchContent);

		OracleConnection conn = GetConnection();
		try
		{
			// INSERT ... SELECT copies the original row's blob into a new row under :p_id in one
			// statement. If no row has :p_orig_id, zero rows are inserted and no error is raised
			// here. Unlike FileContentWriteBlob this only inserts and never updates.
			const string strCloneSql = "INSERT INTO t_dbfcontent (c_contentid, c_content)\nSELECT      :p_id, c.c_content\nFROM        t_dbfcontent c\nWHERE       c.c_contentid = :p_orig_id";
			OracleCommand myCommand = CreateCommand2( conn );
			myCommand.CommandText = strCloneSql;
			AddInputParameter2( myCommand, "p_id", OracleDatabase.IdParam, p_id );
			AddInputParameter2( myCommand, "p_orig_id", OracleDatabase.IdParam, p_orig_id );

			OpenConnection( conn );
			myCommand.ExecuteNonQuery();
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			DbConversions.HandleDatabaseException( e );
		}
		finally 
		{
			ReleaseConnection( conn );
		}
	} // FileContentWriteBlobClone

	/// <summary> 
	/// Deletes the content of a blob.
	/// </summary>
	/// <param name="id">id identifying the item to work with</param>
	/// <is_view is_client>false</is_view>
	public void FileContentDeleteBlob(string id)
	{
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "id", id, true);
		EnsureTransactionActive();

		int p_id = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowNoSuchContent);

		OracleConnection conn = GetConnection();
		try
		{
			// Deleting an id that has no row affects zero rows and raises nothing here.
			const string strDeleteSql = "DELETE FROM t_dbfcontent WHERE c_contentid = :p_id";
			OracleCommand myCommand = CreateCommand2( conn );
			myCommand.CommandText = strDeleteSql;
			AddInputParameter2( myCommand, "p_id", OracleDatabase.IdParam, p_id );

			OpenConnection( conn );
			myCommand.ExecuteNonQuery();
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			DbConversions.HandleDatabaseException( e );
		}
		finally 
		{
			ReleaseConnection( conn );
		}
	} // FileContentDeleteBlob

	/// <summary>
	/// Gets the length of a byte array blob.
	/// </summary>
	/// <param name="id">id identifying the item to work with</param>
	/// <param name="contentSize">length out param</param>
	/// <is_view is_client>false</is_view>
	public void FileContentGetBlobSize(string id, out long contentSize)
	{
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "id", id, true);

		int p_id = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowNoSuchContent);

		// The out parameter must be assigned on every path, so it starts at -1 before the database
		// is touched.
		contentSize = -1;
		OracleConnection conn = GetConnection();
		try
		{
			// Only the LOB locator is fetched, so reading its Length gives the size in bytes
			// without transferring the content.
			const string strSelectSql = "SELECT bl.c_content FROM t_dbfcontent bl WHERE bl.c_contentid = :p_id";
			OracleCommand myCommand = CreateCommand2( conn );
			myCommand.CommandText = strSelectSql;
			AddInputParameter2( myCommand, "p_id", OracleDatabase.IdParam, p_id );

			OpenConnection( conn );
			using(OracleDataReader odr = myCommand.ExecuteReader() )
			{
				if ( odr.Read() )
				{
					OracleBlob blob = odr.GetOracleBlob( 0 );
					contentSize = blob.Length;
				}
				else
				{	
					// No row for the id is reported through ThrowNoSuchId with the original id
					// text, as in the other readers.
					ArgumentValidator.ThrowNoSuchId( null, id );
				}   
			} //using
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			DbConversions.HandleDatabaseException( e );
		}
		finally 
		{
			ReleaseConnection( conn );
		}
	} // FileContentGetBlobSize

	/// <summary>
	/// Reads and returns the value of a binary item.
	/// </summary>
	/// <param name="id">id identifying the item to work with</param>
	/// <param name="aContent">content returned from blob</param>
	/// <is_view is_client>false</is_view>
	public void FileContentReadBlob(string id, out byte[] aContent)
	{
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "id", id, true);

		int p_id = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowNoSuchContent);

		// The out parameter starts as null so that it is assigned on every path, including the
		// exception paths.
		aContent = null;
		OracleConnection conn = GetConnection();
		try
		{
			const string strSelectSql = "SELECT bl.c_content FROM t_dbfcontent bl WHERE bl.c_contentid = :p_id";
			OracleCommand myCommand = CreateCommand2( conn );
			myCommand.CommandText = strSelectSql;
			AddInputParameter2( myCommand, "p_id", OracleDatabase.IdParam, p_id );

			OpenConnection( conn );
			using(OracleDataReader odr = myCommand.ExecuteReader() )
			{
				if ( odr.Read() )
				{
					OracleBlob blob = odr.GetOracleBlob( 0 );
					// The buffer is sized to the blob's full length and filled by one Read call
					// starting at offset 0.
					aContent = new byte[blob.Length];
					blob.Read( aContent, 0, (int)blob.Length);
				}
				else
				{	
					ArgumentValidator.ThrowNoSuchId( null, id );
				}   
			} //using
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			DbConversions.HandleDatabaseException( e );
		}
		finally 
		{
			ReleaseConnection( conn );
		}
	} // FileContentReadBlob

	/// <summary>
	/// Reads and returns the value of a part of a binary item.
	/// </summary>
	/// <param name="id">id identifying the item to work with</param>
	/// <param name="offset">number of bytes to skip</param>
	/// <param name="size">byte count of the part to read</param>
	/// <param name="aContent">content returned from blob</param>
	/// <is_view is_client>false</is_view>
	public void FileContentReadBlobPart(string id, long offset, int size, out byte[] aContent)
	{
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "id", id, true);

		int p_id = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowNoSuchContent);

		// The out parameter starts as null so that it is assigned on every path.
		aContent = null;
		OracleConnection conn = GetConnection();
		try
		{
			const string strSelectSql = "SELECT bl.c_content FROM t_dbfcontent bl WHERE bl.c_contentid = :p_id";
			OracleCommand myCommand = CreateCommand2( conn );
			myCommand.CommandText = strSelectSql;
			AddInputParameter2( myCommand, "p_id", OracleDatabase.IdParam, p_id );

			OpenConnection( conn );
			using(OracleDataReader odr = myCommand.ExecuteReader() )
			{
				if ( odr.Read() )
				{
					// The locator is used as a plain Stream so that Seek can position it. For
					// example, offset 1000 with size 256 requests the bytes at positions 1000 to
					// 1255.
					Stream blob = odr.GetOracleBlob( 0 );
					// The buffer is allocated with exactly size bytes before the seek, so its
					// length is set by the caller's argument and not by the blob.
					aContent = new byte[size]; 
					blob.Seek( offset, SeekOrigin.Begin );
					blob.Read( aContent, 0,  size );
				}
				else
				{	
					ArgumentValidator.ThrowNoSuchId( null, id );
				}   
			} //using
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			DbConversions.HandleDatabaseException( e );
		}
		finally 
		{
			ReleaseConnection( conn );
		}
	} // FileContentReadBlobPart

	/// <summary>
	/// Insert or update the path that was used to last sync the file with uuid
	/// </summary>
	/// <param name="uuid">file uuid</param>
	/// <param name="vaultName">vault name used to last sync</param>
	/// <param name="path">path used to last sync</param>
	/// <is_view is_client>false</is_view>
	public void FileContentSetTrackedPath(string uuid, string vaultName, string path)
	{
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "uuid", uuid, true);
		ArgumentValidator.CheckString( "vaultName", vaultName, true);
		ArgumentValidator.CheckString( "path", path, true);
		EnsureTransactionActive();

		OracleConnection conn = GetConnection();
		try
		{
			// This is an upsert keyed on c_uuid. An existing row has both its vault name and its
			// path overwritten, and otherwise a new row holding all three values is inserted.
			const string strUpdateSql = "BEGIN\n    UPDATE t_fctrack SET c_vaultname = :vaultname, c_path = :path WHERE c_uuid = :uuid;\n    IF SQL%ROWCOUNT = 0 THEN\n        INSERT INTO t_fctrack (c_uuid, c_vaultname, c_path) VALUES (:uuid, :vaultname, :path);\n    END IF;\nEND;";
			OracleCommand myCommand = CreateCommand2( conn );
			myCommand.CommandText = strUpdateSql;
			AddInputParameter2( myCommand, ":uuid", OracleDatabase.UuidParameter, uuid ); 
			AddInputParameter2( myCommand, ":vaultname", OracleDatabase.NameParam, vaultName );
			// The path is bound with the BinarySpec256F parameter spec, which is also the spec
			// used when the path is read back in FileContentGetTrackedPath.
			AddInputParameter2( myCommand, ":path", OracleDatabase.BinarySpec256F, path );

			OpenConnection( conn );
			myCommand.ExecuteNonQuery();
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			DbConversions.HandleDatabaseException( e );
		}
		finally 
		{
			ReleaseConnection( conn );
		}
	} // FileContentSetTrackedPath

	/// <summary> 
	/// Delete the path that was used to last sync the file with uuid
	/// </summary>
	/// <param name="uuid">file uuid</param>
	/// <is_view is_client>false</is_view>
	public void FileContentDeleteTrackedPath(string uuid)
	{	
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "uuid", uuid, true);
		EnsureTransactionActive();

		OracleConnection conn = GetConnection();
		try
		{
			// Removing a uuid that has no tracked row affects zero rows and raises nothing here.
			const string strDeleteSql = "DELETE FROM t_fctrack WHERE c_uuid = :uuid";
			OracleCommand myCommand = CreateCommand2( conn );
			myCommand.CommandText = strDeleteSql;
			AddInputParameter2( myCommand, ":uuid", OracleDatabase.UuidParameter, uuid ); 

			OpenConnection( conn );
			myCommand.ExecuteNonQuery();
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			DbConversions.HandleDatabaseException( e );
		}
		finally 
		{
			ReleaseConnection( conn );
		}
	} // FileContentDeleteTrackedPath

	/// <summary>
	/// Get the path that was used to last sync the file with uuid
	/// </summary>
	/// <param name="uuid">file uuid</param>
	/// <param name="isFound">out param, whether the file was found</param>
	/// <param name="vaultName">out param, vault name used to last sync</param>
	/// <param name="path">out param, path used to last sync</param>
	/// <is_view is_client>false</is_view>
	public void FileContentGetTrackedPath(string uuid, out bool isFound, out string vaultName, out string path)
	{
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "uuid", uuid, true);

		// These defaults are what the caller receives when no row exists: isFound is false and
		// both strings are empty.
		isFound = false;
		path = "";
		vaultName = "";
		OracleConnection conn = GetConnection();
		try
		{
			// SELECT INTO moves the row into locals, VARCHAR2(128) and NVARCHAR2(256), before
			// assigning the output binds. no_data_found sets both outputs to NULL, and any other
			// error, including several rows for the same uuid, is re-raised.
			const string strSelectSql = "DECLARE\n  l_vaultname VARCHAR2(128);\n  l_path NVARCHAR2(256);\nBEGIN\n  SELECT m.c_vaultname, m.c_path INTO l_vaultname, l_path FROM t_fctrack m WHERE m.c_uuid = :p_uuid;\n  :p_vaultname := l_vaultname;\n  :p_path := l_path;\nEXCEPTION\n  WHEN no_data_found THEN\n    :p_vaultname := NULL;\n    :p_path := NULL;\n  WHEN OTHERS THEN\n    RAISE;\nEND;";
			OracleCommand myCommand = CreateCommand2( conn );
			myCommand.CommandText = strSelectSql;
			AddInputParameter2( myCommand, ":p_uuid", OracleDatabase.UuidParameter, uuid ); 
			OracleParameter parVaultName = AddOutputParameter2( myCommand, ":p_vaultname", OracleDatabase.NameParam );
			OracleParameter parPath = AddOutputParameter2( myCommand, ":p_path", OracleDatabase.BinarySpec256F ); 

			OpenConnection( conn );
			myCommand.ExecuteNonQuery();

			// isFound depends only on the path output, so a row whose c_path is NULL is reported
			// as not found and leaves both strings empty.
			isFound = !Convert.IsDBNull(parPath.Value);
			if (isFound)
			{
				// The values are cast directly to string, which assumes the provider returns both
				// outputs as .NET strings.
				vaultName = (string)parVaultName.Value; 
				path = (string)parPath.Value; 
			}
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			DbConversions.HandleDatabaseException( e );
		}
		finally 
		{
			ReleaseConnection( conn );
		}
	} // FileContentGetTrackedPath
#endregion file management	
	

#region alias management
	/// <summary> 
	/// Creates an alias for a folder.
	/// </summary>
	/// <param name="aliasId">new alias</param>
	/// <param name="itemId">folder id</param>
	/// <is_view is_client>false</is_view>
	public void FolderAliasCreate(string itemId, string aliasId)
	{
		// The context holds the item id in Content and the alias in Reason, and the error
		// reporters below use these two fields. The later validation reads them from the context,
		// which holds the same strings as the arguments.
		var _ctx = new ContentFailureContext(); 
		_ctx.Content = itemId;
		_ctx.Reason = aliasId;

		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "aliasId", _ctx.Reason, true);
		ArgumentValidator.CheckString( "itemId", _ctx.Content, true);
		EnsureTransactionActive();

		// Folder ids use ThrowNoSuchFolder as the handler, while the object version below uses
		// ThrowNoSuchObject.
		int p_id = DbConversions.ParseIdOrThrow(_ctx.Content, ArgumentValidator.ThrowNoSuchFolder);

		OracleConnection conn = GetConnection();
		try
		{
			// The alias is passed as the raw string; only the folder id is parsed to an integer.
			OracleCommand cmd1 = CreateProcedureCommand( conn, "spdm_procs.up_spdm_folder_alias_create" );
			AddInputParameter2( cmd1, "p_aliasid", OracleDatabase.AliasIdParameter, _ctx.Reason ); 
			AddInputParameter2( cmd1, "p_id", OracleDatabase.IdParam, p_id ); 

			OpenConnection( conn );
			cmd1.ExecuteNonQuery();
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			// The exception is stored on the context and then checked in order. First
			// ErrorCode20025, reported with the item id through ReportContent, then
			// AliasCreateSecondErrorCode, reported with the alias through ReportReason. Anything
			// that matches neither goes to the generic handler.
			_ctx.Error = e;
			DbConversions.HandleOracleError( _ctx.Error, ErrorCode20025, _ctx.ReportContent ); 
			DbConversions.HandleOracleError( _ctx.Error, AliasCreateSecondErrorCode, _ctx.ReportReason ); 
			DbConversions.HandleDatabaseException( _ctx.Error );
		}
		finally 
		{
			ReleaseConnection( conn );
		}

	} // FolderAliasCreate

	/// <summary> 
	/// Creates an alias for an item
	/// </summary>
	/// <param name="aliasId">new alias</param>
	/// <param name="itemId">item id</param>
	/// <is_view is_client>false</is_view>
	public void ObjectAliasCreate(string itemId, string aliasId)
	{
		// For objects the alias is held in Label rather than Reason, so the alias error below is
		// reported through ReportLabel.
		var _ctx = new ContentLabelFailureContext(); 
		_ctx.Content = itemId;
		_ctx.Label = aliasId;

		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "aliasId", _ctx.Label, true);
		ArgumentValidator.CheckString( "itemId", _ctx.Content, true);
		EnsureTransactionActive();

		int p_id = DbConversions.ParseIdOrThrow(_ctx.Content, ArgumentValidator.ThrowNoSuchObject);

		OracleConnection conn = GetConnection();
		try
		{
			OracleCommand cmd1 = CreateProcedureCommand( conn, "spdm_procs.up_spdm_object_alias_create" );
			AddInputParameter2( cmd1, "p_aliasid", OracleDatabase.AliasIdParameter, _ctx.Label ); 
			AddInputParameter2( cmd1, "p_id", OracleDatabase.IdParam, p_id ); 

			OpenConnection( conn );
			cmd1.ExecuteNonQuery();
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			// The order matches FolderAliasCreate, but the item-side code checked here is
			// ErrorCode20029 instead of ErrorCode20025. The shared AliasCreateSecondErrorCode is
			// reported with the alias.
			_ctx.Error = e;
			DbConversions.HandleOracleError( _ctx.Error, ErrorCode20029, _ctx.ReportContent ); 
			DbConversions.HandleOracleError( _ctx.Error, AliasCreateSecondErrorCode, _ctx.ReportLabel ); 
			DbConversions.HandleDatabaseException( _ctx.Error );
		}
		finally 
		{
			ReleaseConnection( conn );
		}

	} // ObjectAliasCreate

	/// <summary> 
	/// Deletes a folder alias
	/// </summary>
	/// <param name="aliasId">alias id</param>
	/// <is_view is_client>false</is_view>
	public void FolderAliasDelete(string aliasId)
	{
		// Deleting needs only the alias string, so there is no id to parse and the alias itself
		// goes into Content for error reporting.
		var _ctx = new ContentOnlyFailureContext(); 
		_ctx.Content = aliasId;

		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "aliasId", _ctx.Content, true);
		EnsureTransactionActive();

		OracleConnection conn = GetConnection();
		try
		{
			OracleCommand cmd1 = CreateProcedureCommand( conn, "spdm_procs.up_spdm_folder_alias_delete" );
			AddInputParameter2( cmd1, "p_aliasid", OracleDatabase.AliasIdParameter, _ctx.Content ); 

			OpenConnection( conn );
			cmd1.ExecuteNonQuery();
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			// An error matching AliasDeleteErrorCode is reported with the alias through
			// ReportContent, and everything else goes to the generic handler.
			_ctx.Error = e;
			DbConversions.HandleOracleError( _ctx.Error, AliasDeleteErrorCode, _ctx.ReportContent ); 
			DbConversions.HandleDatabaseException( _ctx.Error );
		}
		finally 
		{
			ReleaseConnection( conn );
		}

	} // FolderAliasDelete

	/// <summary>
	/// Deletes an alias of an item
	/// </summary>
	/// <param name="aliasId">alias id</param>
	/// <is_view is_client>false</is_view>
	public void ObjectAliasDelete(string aliasId)
	{
		// The alias is carried in Payload, so both the validation and the error report read it
		// from there.
		var _ctx = new ObjectAliasDeleteRequest(); 
		_ctx.Payload = aliasId;

		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "aliasId", _ctx.Payload, true);
		EnsureTransactionActive();

		OracleConnection conn = GetConnection();
		try
		{
			OracleCommand cmd1 = CreateProcedureCommand( conn, "spdm_procs.up_spdm_object_alias_delete" );
			AddInputParameter2( cmd1, "p_aliasid", OracleDatabase.AliasIdParameter, _ctx.Payload ); 

			OpenConnection( conn );
			cmd1.ExecuteNonQuery();
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			_ctx.Error = e;
			// This uses the same AliasDeleteErrorCode as the folder version and reports the alias
			// through ReportPayload.
			DbConversions.HandleOracleError( _ctx.Error, AliasDeleteErrorCode, _ctx.ReportPayload ); 
			DbConversions.HandleDatabaseException( _ctx.Error );
		}
		finally 
		{
			ReleaseConnection( conn );
		}

	} // ObjectAliasDelete

	/// <summary> 
	/// Gets the list of aliases for a folder.
	/// </summary>
	/// <param name="itemId">folder id</param>
	/// <param name="aAlias">alias out param</param>
	/// <is_view is_client>false</is_view>
	public void FolderAliasGetList(string itemId, out string[] aAlias)
	{
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "itemId", itemId, true);

		// The folder id must parse as an integer, and text that does not parse goes to
		// ThrowNoSuchFolder before any connection is taken.
		int p_id = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowNoSuchFolder);

		List<string> ret = new List<string>();
		OracleConnection conn = GetConnection();
		try
		{
			OracleCommand cmd1 = CreateProcedureCommand( conn, "spdm_procs.up_spdm_folder_alias_getlist" );

			AddInputParameter2( cmd1, "p_id", OracleDatabase.IdParam, p_id ); 
			// The aliases come back through the ref-cursor output io_cursor, one alias string per
			// row in column 0.
			AddOutputParameter2( cmd1, "io_cursor", OracleDatabase.CursorParam ); 

			OpenConnection( conn );
			using(OracleDataReader odr = cmd1.ExecuteReader() )
			{
				while ( odr.Read() )
				{
					string elem = odr.GetString( 0 );
					ret.Add( elem );
				}
			}
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			DbConversions.HandleDatabaseException( e );
		}
		finally 
		{
			ReleaseConnection( conn );
		}

		// The array is built after the connection is released, and a folder with no aliases gives
		// an empty array rather than null.
		aAlias = ret.ToArray();
	} // FolderAliasGetList

	/// <summary> 
	/// Gets the list of aliases for an item.
	/// </summary>
	/// <param name="itemId">item id</param>
	/// <param name="aAlias">alias out param</param>
	/// <is_view is_client>false</is_view>
	public void ObjectAliasGetList(string itemId, out string[] aAlias)
	{
		LogCallerIfDebugEnabled();
		ArgumentValidator.CheckString( "itemId", itemId, true);

		// This mirrors FolderAliasGetList but uses the object procedure and ThrowNoSuchObject for
		// ids that do not parse.
		int p_id = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowNoSuchObject);

		List<string> ret = new List<string>();
		OracleConnection conn = GetConnection();
		try
		{
			OracleCommand cmd1 = CreateProcedureCommand( conn, "spdm_procs.up_spdm_object_alias_getlist" );

			AddInputParameter2( cmd1, "p_id", OracleDatabase.IdParam, p_id ); 
			AddOutputParameter2( cmd1, "io_cursor", OracleDatabase.CursorParam ); 

			OpenConnection( conn );
			using(OracleDataReader odr = cmd1.ExecuteReader() )
			{
				while ( odr.Read() )
				{
					string elem = odr.GetString( 0 );
					ret.Add( elem );
				}
			}
		}
		catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException ) 
		{
			throw; 
		}
		catch (RaltaDor.IceNet.Core.Database.Implementation.DatabaseImplException )
		{
			throw;
		}
		catch (Exception e)
		{
			DbConversions.HandleDatabaseException( e );
		}
		finally 
		{
			ReleaseConnection( conn );
		}

		// As in the folder version, no rows gives an empty array, and the list is only converted
		// after the connection has been released.
		aAlias = ret.ToArray();
	} // ObjectAliasGetList
#endregion alias management	
	
#endregion
}
