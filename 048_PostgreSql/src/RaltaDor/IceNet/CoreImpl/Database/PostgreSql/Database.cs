using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
#pragma warning disable CA1502 // CyclomaticComplexity
#pragma warning disable MA0051 // Method is too long
using Npgsql;
#pragma warning restore CA1502 // CyclomaticComplexity
#pragma warning restore MA0051 // Method is too long
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Common;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Implementation.Sql;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSql;

/// <summary>
/// Provides function for database.
/// </summary>
public partial class Database : IDatabase, ICommandFactory
{
	#region --- IDatabase ---

	public void FavoriteGetList(string userName, string objTypeId, out FavoriteObjectEntry[] aFavorites)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(userName), userName, true);
		// The final false lets objTypeId be empty, which means all object types.
		Class_Argument.ThrowIfNullOrEmpty(nameof(objTypeId), objTypeId, false);

		DoCommonOpenPrecondition(DatabaseOpenState.Opened);
		// -1 is sent when no object type is given; the procedure is left to treat it as no filter.
		int objTypeIdValue = -1;
		if (string.IsNullOrEmpty(objTypeId) == false)
		{
			objTypeIdValue = Class_DbHelper.ParseAndValidateHelper(objTypeId, Class_Argument.ThrowInvalidObjTypeId);
		}

		// The out value stays null if the query fails, and is set only after the connection is
		// closed.
		aFavorites = null;
		List<FavoriteObjectEntry> favorites = new List<FavoriteObjectEntry>();

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_favorite_getlist");
			AddInParameter(command, "p_username", jqpvwy, userName);
			AddInParameter(command, "p_objtypeid", jqpvwk, objTypeIdValue);
			
			DoCommonPreExecutionStep(connection);
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					FavoriteObjectEntry favorite = default;
					favorite.ObjectId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					favorite.ObjectName = reader.GetString(1);
					favorite.ObjTypeId = reader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
					favorite.ObjTypeName = reader.GetString(3);
					favorite.ObjTypeDispName = reader.GetString(4);
					favorite.FavoriteDescription = reader.GetString(5);
					favorites.Add(favorite);
				}
			}
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			// Errors other than the library's own exceptions are handed to
			// Handle_GeneralException, which is expected to throw; the two catch blocks above
			// rethrow as they are so they are not wrapped again.
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}

		// An empty result gives an empty array, not null.
		aFavorites = favorites.ToArray();
	}

	public void FavoriteDelete(string userName, string objectId)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(userName), userName, true);
		Class_Argument.ThrowIfNullOrEmpty(nameof(objectId), objectId, true);

		DoCommonWritePrecondition();
		int objIdValue = Class_DbHelper.ParseAndValidateHelper(objectId, Class_Argument.ThrowInvalidObjectId);

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_favorite_delete");
			AddInParameter(command, "p_username", jqpvwy, userName);
			AddInParameter(command, "p_objid", jqpvwk, objIdValue);

			DoCommonPreExecutionStep(connection);
			command.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}
	}

	public void FavoriteFolderAdd(string userName, string folderId, string description)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(userName), userName, true);
		Class_Argument.ThrowIfNullOrEmpty(nameof(folderId), folderId, true);
		// The description may be empty but the user name and folder id must not be.
		Class_Argument.ThrowIfNullOrEmpty(nameof(description), description, false);

		DoCommonWritePrecondition();
		int folderIdValue = Class_DbHelper.ParseAndValidateHelper(folderId, Class_Argument.ThrowInvalidFolderId);

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_favorite_folder_add");
			AddInParameter(command, "p_username", jqpvwy, userName);
			AddInParameter(command, "p_folderid", jqpvwk, folderIdValue);
			AddInParameter(command, "p_descr", jqpvwo, description);

			DoCommonPreExecutionStep(connection);
			command.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}
	}

	public void FavoriteFolderSetDescription(string userName, string folderId, string description)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(userName), userName, true);
		Class_Argument.ThrowIfNullOrEmpty(nameof(folderId), folderId, true);
		Class_Argument.ThrowIfNullOrEmpty(nameof(description), description, false);

		DoCommonWritePrecondition();
		int folderIdValue = Class_DbHelper.ParseAndValidateHelper(folderId, Class_Argument.ThrowInvalidFolderId);

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_favorite_folder_set_description");
			AddInParameter(command, "p_username", jqpvwy, userName);
			AddInParameter(command, "p_folderid", jqpvwk, folderIdValue);
			AddInParameter(command, "p_descr", jqpvwo, description);

			DoCommonPreExecutionStep(connection);
			command.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}
	}

	public void FavoriteFolderGetList(string userName, out FavoriteFolderEntry[] aFavorites)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(userName), userName, true);

		// Unlike FavoriteGetList, no open-state precondition is checked before the connection is
		// used.
		aFavorites = null;
		List<FavoriteFolderEntry> favorites = [];

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_favorite_folder_getlist");
			AddInParameter(command, "p_username", jqpvwy, userName);

			DoCommonPreExecutionStep(connection);
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					FavoriteFolderEntry favorite = default;
					favorite.FolderId = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					favorite.FolderName = reader.GetString(1);
					favorite.FolderDescription = reader.GetString(2);
					favorite.FavoriteDescription = reader.GetString(3);
					favorites.Add(favorite);
				}
			}
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}

		aFavorites = favorites.ToArray();		
	}

	public void FavoriteFolderDelete(string userName, string folderId)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(userName), userName, true);
		Class_Argument.ThrowIfNullOrEmpty(nameof(folderId), folderId, true);

		DoCommonWritePrecondition();
		int folderIdValue = Class_DbHelper.ParseAndValidateHelper(folderId, Class_Argument.ThrowInvalidFolderId);

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_favorite_folder_delete");
			AddInParameter(command, "p_username", jqpvwy, userName);
			AddInParameter(command, "p_folderid", jqpvwk, folderIdValue);

			DoCommonPreExecutionStep(connection);
			command.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}
	}

	public ICompiledQuery CompileQuery(IDatabaseRepository pRepository, IQuerySpecification pSpecification)
	{
		// The as-cast and the is-test both check the same type; when the test fails,
		// ThrowInternalError is relied on to throw before the null is used.
		var querySpecification = pSpecification as IQuerySpecificationImpl;
		if (pSpecification is IQuerySpecificationImpl == false)
		{
			Class_Error.ThrowInternalError(null, "Specification does not implement IQuerySpecificationImpl");
		}

		return querySpecification.Compile(pRepository);
	}

	public IQueryResult ExecuteQuery(IDatabaseRepository pRepository, ICompiledQuery pQuery, IQueryParameters pParameters)
	{
		DoCommonPrecondition();
		// A query runs only when the database is opened and a transaction is active, since the
		// compiled query runs on the shared connection inside that transaction.
		DoCommonOpenPrecondition(DatabaseOpenState.Opened);
		DoCommonOpenPrecondition(DatabaseOpenState.TransactionActive);

		IQueryResult queryResult = null;

		// Cast ICompiledQuery to ICompiledQueryImpl so that Execute() is accessible
		var compiledQuery = pQuery as ICompiledQueryImpl;
		if (compiledQuery == null)
		{
			Class_Error.ThrowInternalError(null, "Compiled query does not implement ICompiledQueryImpl");
		}

		// Execute query
		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			DoCommonPreExecutionStep(connection);
			// This instance is passed as the ICommandFactory, so the compiled query builds its
			// commands the same way as the other methods here.
			queryResult = compiledQuery.Execute(pRepository, connection, this, pParameters);
			jqpvwj.Debug("ExecuteQuery completed.");
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}

		// Null is returned only if the general handler does not throw.
		return queryResult;
	}

	public void NumberRangeCreate(string name, string displayName, string description,
		long minValue, long maxValue, out string id)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(name), name, true);
		Class_Argument.ThrowIfNullOrEmpty(nameof(displayName), displayName, true);
		// Description may be empty here, but not null.
		Class_Argument.ThrowIfNull(nameof(description), description);

		DoCommonWritePrecondition();
		DoNumberRangeWritePrecondition();

		// The out id stays empty if the procedure fails.
		id = "";

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_numberrange_create");
			AddInParameter(command, "p_name", jqpvwl, name);
			AddInParameter(command, "p_dispname", jqpvwm, displayName);
			AddInParameter(command, "p_descr", jqpvwo, description);
			AddInParameter(command, "p_minval", jqpvxn, minValue);
			AddInParameter(command, "p_maxval", jqpvxn, maxValue);
			var pId = AddOutParameter(command, "p_id", jqpvwk);

			DoCommonPreExecutionStep(connection);
			command.ExecuteNonQuery();

			// The procedure returns an integer id, while callers use ids as strings, so it is
			// formatted with the invariant culture.
			id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			// A database error with this code is turned into an already-exists error for the name;
			// any other error falls through to the general handler.
			Class_DbHelper.HandleDatabaseException(ex, "PDTX_INS_NMBRG_AEX",
				() => Class_Argument.ThrowNumberRangeAlreadyExists(ex, name));
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}
	}

	public void NumberRangeUpdate(string id, string name, string displayName, string description,
		long minValue, long maxValue)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(id), id, true);
		Class_Argument.ThrowIfNullOrEmpty(nameof(name), name, true);
		Class_Argument.ThrowIfNullOrEmpty(nameof(displayName), displayName, true);
		Class_Argument.ThrowIfNull(nameof(description), description);

		DoCommonWritePrecondition();
		DoNumberRangeWritePrecondition();

		// A malformed id is reported as a missing number range, not as an argument error.
		int idx = Class_DbHelper.ParseAndValidateHelper(id, Class_Argument.ThrowNumberRangeNotFound);

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_numberrange_update");
			AddInParameter(command, "p_id", jqpvwk, idx);
			AddInParameter(command, "p_name", jqpvwl, name);
			AddInParameter(command, "p_dispname", jqpvwm, displayName);
			AddInParameter(command, "p_descr", jqpvwo, description);
			AddInParameter(command, "p_minval", jqpvxn, minValue);
			AddInParameter(command, "p_maxval", jqpvxn, maxValue);

			DoCommonPreExecutionStep(connection);
			command.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			// Update can fail either because the id is gone or because the new name clashes with
			// another range; each database code maps to its own error, and the first that matches
			// throws.
			Class_DbHelper.HandleDatabaseException(ex, "PDTX_INS_NMBRG_NEX",
				() => Class_Argument.ThrowNumberRangeNotFound(ex, id));
			Class_DbHelper.HandleDatabaseException(ex, "PDTX_INS_NMBRG_AEX",
				() => Class_Argument.ThrowNumberRangeAlreadyExists(ex, name));
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}
	}

	public void NumberRangeDelete(string id)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(id), id, true);

		DoCommonWritePrecondition();
		DoNumberRangeWritePrecondition();

		int idx = Class_DbHelper.ParseAndValidateHelper(id, Class_Argument.ThrowNumberRangeNotFound);

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_numberrange_delete");
			AddInParameter(command, "p_id", jqpvwk, idx);

			DoCommonPreExecutionStep(connection);
			command.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.HandleDatabaseException(ex, "PDTX_INS_NMBRG_NEX",
				() => Class_Argument.ThrowNumberRangeNotFound(ex, id));
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}
	}

	public void NumberRangeReset(string id)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(id), id, true);

		DoCommonWritePrecondition();
		DoNumberRangeWritePrecondition();

		int idx = Class_DbHelper.ParseAndValidateHelper(id, Class_Argument.ThrowNumberRangeNotFound);

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_numberrange_reset");
			AddInParameter(command, "p_id", jqpvwk, idx);

			DoCommonPreExecutionStep(connection);
			command.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.HandleDatabaseException(ex, "PDTX_INS_NMBRG_NEX",
				() => Class_Argument.ThrowNumberRangeNotFound(ex, id));
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}
	}

	public void NumberRangeGetList(out NumberRangeRecord[] aNumberRanges)
	{
		DoCommonPrecondition();

		List<NumberRangeRecord> numberRanges = [];

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_numberrange_getlist");

			DoCommonPreExecutionStep(connection);
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					NumberRangeRecord numberRange = default;
					numberRange.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					numberRange.Name = reader.GetString(1);
					numberRange.DisplayName = reader.GetString(2);
					numberRange.Description = reader.GetString(3);
					numberRange.MinValue = reader.GetInt64(4);
					numberRange.MaxValue = reader.GetInt64(5);
					numberRanges.Add(numberRange);
				}
			}
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}

		aNumberRanges = numberRanges.ToArray();
	}

	public void NumberRangeGetDetailsById(string id, out bool isFound, out NumberRangeRecord sNumberRange)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(id), id, true);

		isFound = false;
		sNumberRange = new NumberRangeRecord();

		// A non-numeric id cannot match any row, so it is reported as not found instead of raising
		// an argument error, unlike the other number range methods.
		if (Class_DbHelper.TryParseId(id, out int idValue) == false)
		{
			// NOTE: Invalid value is not found
			return;
		}

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_numberrange_getdetail");
			var pId = AddInParameter(command, "p_id", jqpvwk, idValue);
			var pName = AddOutParameter(command, "p_name", jqpvwl);
			var pDispName = AddOutParameter(command, "p_dispname", jqpvwm);
			var pDescr = AddOutParameter(command, "p_descr", jqpvwo);
			var pMinVal = AddOutParameter(command, "p_minval", jqpvxn);
			var pMaxVal = AddOutParameter(command, "p_maxval", jqpvxn);

			DoCommonPreExecutionStep(connection);
			command.ExecuteNonQuery();

			// The procedure leaves its out parameters null when no row matches, so a null name is
			// the not-found signal.
			isFound = Convert.IsDBNull(pName.Value) == false;
			if (isFound)
			{
				// The id is read back from the in parameter, which still holds the parsed value,
				// so the returned Id is normalised, e.g. "007" comes back as "7".
				sNumberRange.Id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
				sNumberRange.Name = (string)pName.Value;
				sNumberRange.DisplayName = (string)pDispName.Value;
				sNumberRange.Description = (string)pDescr.Value;
				sNumberRange.MinValue = (long)pMinVal.Value;
				sNumberRange.MaxValue = (long)pMaxVal.Value;
			}
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}
	}

	public void NumberRangeGetDetailsByName(string name, out bool isFound, out NumberRangeRecord sNumberRange)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(name), name, true);

		isFound = false;
		sNumberRange = new NumberRangeRecord();

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_numberrange_getdetail_byname");
			var pId = AddOutParameter(command, "p_id", jqpvwk);
			var pName = AddInParameter(command, "p_name", jqpvwl, name);
			var pDispName = AddOutParameter(command, "p_dispname", jqpvwm);
			var pDescr = AddOutParameter(command, "p_descr", jqpvwo);
			var pMinVal = AddOutParameter(command, "p_minval", jqpvxn);
			var pMaxVal = AddOutParameter(command, "p_maxval", jqpvxn);

			DoCommonPreExecutionStep(connection);
			command.ExecuteNonQuery();

			// Here the id is the out value, so a null id marks a missing range.
			isFound = Convert.IsDBNull(pId.Value) == false;
			if (isFound)
			{
				sNumberRange.Id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
				// The name returned is the one passed in, not a value read from the row.
				sNumberRange.Name = (string)pName.Value;
				sNumberRange.DisplayName = (string)pDispName.Value;
				sNumberRange.Description = (string)pDescr.Value;
				sNumberRange.MinValue = (long)pMinVal.Value;
				sNumberRange.MaxValue = (long)pMaxVal.Value;
			}
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}
	}

	public void NumberRangeGetNextValuePreview(string id, out long nextValuePreview)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(id), id, true);

		DoNumberRangeReadPrecondition();

		nextValuePreview = -1;

		int idx = Class_DbHelper.ParseAndValidateHelper(id, Class_Argument.ThrowNumberRangeNotFound);

		// Preview reads the counter on its own connection, outside any transaction the caller
		// holds on the shared connection, so it sees only committed counter state and never
		// touches the caller's transaction.
		try
		{
			jqpvwj.Debug("Create separate NumberRanges database connection...");
			// The connection is created from jqpvwe directly instead of through
			// OpenNpgsqlConnection, so it is disposed here by the using block and not by
			// CloseNpgsqlConnection.
			using (NpgsqlConnection connection = new NpgsqlConnection(jqpvwe))
			{
				// Do not include "PreExecutionStep" as this is a separate connection and only a query
				using (NpgsqlCommand command = new NpgsqlCommand())
				{
					command.Connection = connection;
					// A timeout of zero or less leaves the Npgsql default in place rather than
					// setting an unlimited or invalid timeout.
					if (jqpvwh > 0)
					{
						command.CommandTimeout = jqpvwh;
					}
					// The value is read from the counter table and no row is changed, so the
					// number shown is what the next reservation would start from, not a reserved
					// value; another caller may take it first.
					command.CommandText = @"SELECT c_nextval FROM t_numberrange_ctr WHERE c_id = @p_id";
					AddInParameter(command, "p_id", jqpvwk, idx);

					connection.Open();

					var pNextValue = command.ExecuteScalar();
					// ExecuteScalar returns null when no row matches the id and DBNull when the
					// column is null; both are reported as a missing number range.
					if ((pNextValue == null) || (Convert.IsDBNull(pNextValue)))
					{
						Class_Argument.ThrowNumberRangeNotFound(null, id);
					}

					// The cast assumes c_nextval is returned as a 64-bit integer; any other column
					// type would throw here and end up in the general exception handler.
					nextValuePreview = (long)pNextValue;
				}
			}
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
	}

	public void NumberRangeGetNextValue(string id, int blockSize, out long nextValue)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(id), id, true);

		DoNumberRangeReadPrecondition();

		nextValue = -1;

		int idx = Class_DbHelper.ParseAndValidateHelper(id, Class_Argument.ThrowNumberRangeNotFound);

		// Reservation uses a separate connection with its own transaction, so the values taken are
		// committed at once and stay taken even if the caller's work on the shared connection is
		// later rolled back.
		try
		{
			jqpvwj.Debug("Create separate NumberRanges database connection...");
			using (NpgsqlConnection connection = new NpgsqlConnection(jqpvwe))
			{
				// Do not include "PreExecutionStep" as this is a separate connection
				connection.Open();
				// The counter update and the read of p_nextval happen in one transaction; if
				// anything throws before Commit, disposing the transaction rolls back the
				// reservation.
				using (NpgsqlTransaction transaction = connection.BeginTransaction())
				{
					NpgsqlCommand command = new NpgsqlCommand();
					command.Connection = connection;
					command.Transaction = transaction;
					if (jqpvwh > 0)
					{
						command.CommandTimeout = jqpvwh;
					}
					command.CommandType = CommandType.StoredProcedure;
					command.CommandText = "up_spdm_numberrange_get_next_value";
					AddInParameter(command, "p_id", jqpvwk, idx);
					// blockSize is passed through unchecked; the range of sizes accepted is
					// decided by the procedure.
					AddInParameter(command, "p_blocksize", jqpvxu, blockSize);
					var pNextValue = AddOutParameter(command, "p_nextval", jqpvxn);

					// Zero affected rows is taken to mean the procedure found no counter for this
					// id.
					if (command.ExecuteNonQuery() == 0)
					{
						Class_Argument.ThrowNumberRangeNotFound(null, id);
					}

					// The out value is read before Commit, so a failing Commit still rolls back
					// and the caller gets an exception instead of a value that was never reserved.
					nextValue = (long)pNextValue.Value;
					transaction.Commit();
				}
			}
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
	}

	#region --- Misc ---

	/// <param name="expiration"> The absolute expiration date and time. <see cref="Class_Time.NO_EXPIRATION"/></param>
	public void CommonCacheDataSet(string key, DateTime expiration, byte[] data)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(key), key, true);
		// A zero-length data array is allowed; only null is refused.
		Class_Argument.ThrowIfNull(nameof(data), data);

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_common_cache_data_set");
			AddInParameter(command, "p_key", jqpvwp, key);
			// The expiry is absolute; Class_Time.NO_EXPIRATION marks an entry that never expires.
			AddInParameter(command, "p_expiration", jqpvxp, expiration);
			AddInParameter(command, "p_data", jqpvxx, data);

			DoCommonPreExecutionStep(connection);
			command.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}
	}

	/// <param name="expiration"> The absolute expiration date and time. <see cref="Class_Time.NO_EXPIRATION"/></param>
	public void CommonCacheDataGet(string key, out bool isFound, out DateTime expiration, out byte[] data)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(key), key, true);

		isFound = false;
		// When the key is missing, expiration is NO_EXPIRATION and data is null, so callers must
		// check isFound first.
		expiration = Class_Time.NO_EXPIRATION;
		data = null;

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_common_cache_data_get");
			AddInParameter(command, "p_key", jqpvwp, key);
			var pExpiration = AddOutParameter(command, "p_expiration", jqpvxp);
			var pData = AddOutParameter(command, "p_data", jqpvxx);

			DoCommonPreExecutionStep(connection);
			command.ExecuteNonQuery();

			// A null expiration out value is the not-found signal; data is read only when it is
			// present.
			isFound = Convert.IsDBNull(pExpiration.Value) == false;
			if (isFound)
			{
				// The stored time is checked by AssertValidDateTime before it is handed back.
				expiration = Class_Time.AssertValidDateTime((DateTime)pExpiration.Value);
				data = (byte[])pData.Value;
			}
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}
	}

	public void CommonCacheDataDelete(string key)
	{
		DoCommonPrecondition();

		Class_Argument.ThrowIfNullOrEmpty(nameof(key), key, true);

		NpgsqlConnection connection = OpenNpgsqlConnection();
		try
		{
			NpgsqlCommand command = CreateSpNpgsqlCommand(connection, "up_spdm_common_cache_data_delete");
			AddInParameter(command, "p_key", jqpvwp, key);

			DoCommonPreExecutionStep(connection);
			// Deleting a key that does not exist is not reported back here; the return value of
			// ExecuteNonQuery is not used.
			command.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception ex)
		{
			Class_DbHelper.Handle_GeneralException(ex);
		}
		finally
		{
			CloseNpgsqlConnection(connection);
		}
	}

	#endregion // Misc

	#endregion // IDatabase
}
