/*
 * Implements part of CDatabase's database interface on PostgreSQL through Npgsql: user favorites
 * and favorite folders, number ranges, compiling and running query specifications, and a shared
 * key/value cache of byte data. Nearly every method follows the same sequence: check arguments
 * with qwqhki.cwiber or cwibeq, create a connection with CreateConnectionInternally, build a
 * stored-procedure command with CreateSqlCommand and typed parameters, open the connection,
 * execute, map results, and release the connection in finally. IceNetRuntimeException and
 * DatabaseImplException are rethrown unchanged; any other exception goes to ktayok.fubqib, and the
 * number-range write methods first try ktayok.fubqia mappings to model errors. The two next-value
 * methods instead use their own connection built from mConnectionString.
 */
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
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

/// <summary>
/// Provides function for database.
/// </summary>
public partial class CDatabase : IDatabase, ICommandFactory
{
	#region --- IDatabase ---

	/// <summary>
	/// Lists a user's favorites, optionally limited to one object type, and maps each returned row
	/// into a FavoriteObjectEntry.
	/// </summary>
	public void FavoriteGetList(string userName, string objTypeId, out FavoriteObjectEntry[] aFavorites)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(userName), userName, true);
		// objTypeId may be null or empty; that case is handled just below rather than rejected.
		qwqhki.cwiber(nameof(objTypeId), objTypeId, false);

		ExecuteRegisteredPreCommitAction(ktayop.eoxhrn);
		// -1 is sent as p_objtypeid when no object type is given, so the procedure always receives
		// an integer.
		int objTypeIdValue = -1;
		if (string.IsNullOrEmpty(objTypeId) == false)
		{
			objTypeIdValue = ktayok.fubqht(objTypeId, qwqhki.cwibfl);
		}

		// The out parameter needs a value before any path can leave; it stays null only until the
		// collected list is copied after the connection is released.
		aFavorites = null;
		List<FavoriteObjectEntry> favorites = new List<FavoriteObjectEntry>();

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_favorite_getlist");
			AddInputParam(command, "p_username", Varchar128Param2, userName);
			AddInputParam(command, "p_objtypeid", IntegerParam1, objTypeIdValue);
			
			OpenConnectionInternally(connection);
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					FavoriteObjectEntry favorite = default;
					// Columns are read by position, so the procedure's column order must stay id,
					// name, type id, type name, type display name, description. Integer ids become
					// invariant strings, so 1234 becomes "1234" with no group separator.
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
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}

		// A query that returns no rows gives an empty array, not null.
		aFavorites = favorites.ToArray();
	}

	/// <summary>
	/// Removes one object from a user's favorites.
	/// </summary>
	public void FavoriteDelete(string userName, string objectId)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(userName), userName, true);
		qwqhki.cwiber(nameof(objectId), objectId, true);

		// NotifyDbModification runs before the id is parsed, so it happens even when parsing then
		// throws.
		NotifyDbModification();
		// objectId must convert to an integer; on failure ktayok.fubqht is given qwqhki.cwibgb as
		// its failure handler.
		int objIdValue = ktayok.fubqht(objectId, qwqhki.cwibgb);

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_favorite_delete");
			AddInputParam(command, "p_username", Varchar128Param2, userName);
			AddInputParam(command, "p_objid", IntegerParam1, objIdValue);

			OpenConnectionInternally(connection);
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
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Adds a folder to a user's favorites with an optional description.
	/// </summary>
	public void FavoriteFolderAdd(string userName, string folderId, string description)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(userName), userName, true);
		qwqhki.cwiber(nameof(folderId), folderId, true);
		qwqhki.cwiber(nameof(description), description, false);

		NotifyDbModification();
		// A folder id that does not convert to an integer leads to model error 2700 with the
		// rejected value and no inner exception; the other folder methods use the same rule.
		int folderIdValue = ktayok.fubqht(folderId, v => ExceptionHelper.ThrowModelError2700(null, v));

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_favorite_folder_add");
			AddInputParam(command, "p_username", Varchar128Param2, userName);
			AddInputParam(command, "p_folderid", IntegerParam1, folderIdValue);
			AddInputParam(command, "p_descr", Varchar256Param2, description);

			OpenConnectionInternally(connection);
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
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Changes the description stored with a favorite folder; it sends the same three parameters as
	/// FavoriteFolderAdd.
	/// </summary>
	public void FavoriteFolderSetDescription(string userName, string folderId, string description)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(userName), userName, true);
		qwqhki.cwiber(nameof(folderId), folderId, true);
		qwqhki.cwiber(nameof(description), description, false);

		NotifyDbModification();
		int folderIdValue = ktayok.fubqht(folderId, v => ExceptionHelper.ThrowModelError2700(null, v));

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_favorite_folder_set_description");
			AddInputParam(command, "p_username", Varchar128Param2, userName);
			AddInputParam(command, "p_folderid", IntegerParam1, folderIdValue);
			AddInputParam(command, "p_descr", Varchar256Param2, description);

			OpenConnectionInternally(connection);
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
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Lists a user's favorite folders; unlike FavoriteGetList it runs no registered pre-commit
	/// action before reading.
	/// </summary>
	public void FavoriteFolderGetList(string userName, out FavoriteFolderEntry[] aFavorites)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(userName), userName, true);

		aFavorites = null;
		List<FavoriteFolderEntry> favorites = [];

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_favorite_folder_getlist");
			AddInputParam(command, "p_username", Varchar128Param2, userName);

			OpenConnectionInternally(connection);
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					FavoriteFolderEntry favorite = default;
					// Column order must be folder id, folder name, folder description, favorite
					// description.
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
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}

		aFavorites = favorites.ToArray();		
	}

	/// <summary>
	/// Removes a folder from a user's favorites.
	/// </summary>
	public void FavoriteFolderDelete(string userName, string folderId)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(userName), userName, true);
		qwqhki.cwiber(nameof(folderId), folderId, true);

		NotifyDbModification();
		int folderIdValue = ktayok.fubqht(folderId, v => ExceptionHelper.ThrowModelError2700(null, v));

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_favorite_folder_delete");
			AddInputParam(command, "p_username", Varchar128Param2, userName);
			AddInputParam(command, "p_folderid", IntegerParam1, folderIdValue);

			OpenConnectionInternally(connection);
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
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Hands compilation to the specification itself; only specifications that also implement
	/// IQuerySpecificationImpl can be compiled.
	/// </summary>
	public ICompiledQuery CompileQuery(IDatabaseRepository pRepository, IQuerySpecification pSpecification)
	{
		// The as-cast yields null for any other specification type, which is the case passed to
		// qwqhkm.gpnvzf.
		var querySpecification = pSpecification as IQuerySpecificationImpl;
		if (pSpecification is IQuerySpecificationImpl == false)
		{
			qwqhkm.gpnvzf(null, "Specification does not implement IQuerySpecificationImpl");
		}

		return querySpecification.Compile(pRepository);
	}

	/// <summary>
	/// Runs a compiled query on a freshly opened connection and returns whatever result the query
	/// builds.
	/// </summary>
	public IQueryResult ExecuteQuery(IDatabaseRepository pRepository, ICompiledQuery pQuery, IQueryParameters pParameters)
	{
		TraceFncApi();
		// Both registered pre-commit actions, eoxhrn and eoxhro, run before the query;
		// FavoriteGetList runs only eoxhrn.
		ExecuteRegisteredPreCommitAction(ktayop.eoxhrn);
		ExecuteRegisteredPreCommitAction(ktayop.eoxhro);

		IQueryResult queryResult = null;

		// Cast ICompiledQuery to ICompiledQueryImpl so that Execute() is accessible
		var compiledQuery = pQuery as ICompiledQueryImpl;
		if (compiledQuery == null)
		{
			qwqhkm.gpnvzf(null, "Compiled query does not implement ICompiledQueryImpl");
		}

		// Execute query
		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			OpenConnectionInternally(connection);
			// This object is passed as the ICommandFactory, so the compiled query creates its
			// commands through this class on the opened connection, and the connection is released
			// after Execute returns.
			queryResult = compiledQuery.Execute(pRepository, connection, this, pParameters);
			logger.Debug("ExecuteQuery completed.");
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
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}

		// Stays null if the generic handler returns instead of throwing.
		return queryResult;
	}

	/// <summary>
	/// Creates a number range and returns the new id the procedure assigns, as an invariant string.
	/// </summary>
	public void NumberRangeCreate(string name, string displayName, string description,
		long minValue, long maxValue, out string id)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(name), name, true);
		qwqhki.cwiber(nameof(displayName), displayName, true);
		// description goes through cwibeq, not cwiber, unlike name and displayName.
		qwqhki.cwibeq(nameof(description), description);

		NotifyDbModification();
		// Create, update, delete and reset all call SetTransactionNumberRangeUpdated; the
		// next-value methods call AssertNumberRangeUpdateOnTransactionAbort instead.
		SetTransactionNumberRangeUpdated();

		id = "";

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_numberrange_create");
			AddInputParam(command, "p_name", Varchar128Param1, name);
			AddInputParam(command, "p_dispname", Varchar64Param1, displayName);
			AddInputParam(command, "p_descr", Varchar256Param2, description);
			AddInputParam(command, "p_minval", BigintParam3, minValue);
			AddInputParam(command, "p_maxval", BigintParam3, maxValue);
			var pId = AddOutputParam(command, "p_id", IntegerParam1);

			OpenConnectionInternally(connection);
			command.ExecuteNonQuery();

			// p_id comes back boxed as an int; a null value would fail this cast and reach the
			// generic handler.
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
			// ktayok.fubqia is given the exception, the tag PDTX_INS_NMBRG_AEX and a callback that
			// throws model error 3202 for the name; ktayok.fubqib follows for anything not mapped.
			ktayok.fubqia(ex, "PDTX_INS_NMBRG_AEX",
				() => ExceptionHelper.ThrowModelError3202(ex, name));
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Replaces every stored field of an existing number range, looked up by id.
	/// </summary>
	public void NumberRangeUpdate(string id, string name, string displayName, string description,
		long minValue, long maxValue)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(id), id, true);
		qwqhki.cwiber(nameof(name), name, true);
		qwqhki.cwiber(nameof(displayName), displayName, true);
		qwqhki.cwibeq(nameof(description), description);

		NotifyDbModification();
		SetTransactionNumberRangeUpdated();

		// A malformed id gets model error 3200, the same error mapped from the PDTX_INS_NMBRG_NEX
		// tag below, so a bad id and an unknown id look the same to callers.
		int idx = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError3200(null, v));

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_numberrange_update");
			AddInputParam(command, "p_id", IntegerParam1, idx);
			AddInputParam(command, "p_name", Varchar128Param1, name);
			AddInputParam(command, "p_dispname", Varchar64Param1, displayName);
			AddInputParam(command, "p_descr", Varchar256Param2, description);
			AddInputParam(command, "p_minval", BigintParam3, minValue);
			AddInputParam(command, "p_maxval", BigintParam3, maxValue);

			OpenConnectionInternally(connection);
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
			// Two mappings are tried in order: PDTX_INS_NMBRG_NEX to 3200 with the id, then
			// PDTX_INS_NMBRG_AEX to 3202 with the name.
			ktayok.fubqia(ex, "PDTX_INS_NMBRG_NEX",
				() => ExceptionHelper.ThrowModelError3200(ex, id));
			ktayok.fubqia(ex, "PDTX_INS_NMBRG_AEX",
				() => ExceptionHelper.ThrowModelError3202(ex, name));
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Deletes a number range by id; only the PDTX_INS_NMBRG_NEX mapping applies here.
	/// </summary>
	public void NumberRangeDelete(string id)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(id), id, true);

		NotifyDbModification();
		SetTransactionNumberRangeUpdated();

		int idx = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError3200(null, v));

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_numberrange_delete");
			AddInputParam(command, "p_id", IntegerParam1, idx);

			OpenConnectionInternally(connection);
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
			ktayok.fubqia(ex, "PDTX_INS_NMBRG_NEX",
				() => ExceptionHelper.ThrowModelError3200(ex, id));
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Calls the reset procedure for one number range by id, with the same error mappings as
	/// delete.
	/// </summary>
	public void NumberRangeReset(string id)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(id), id, true);

		NotifyDbModification();
		SetTransactionNumberRangeUpdated();

		int idx = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError3200(null, v));

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_numberrange_reset");
			AddInputParam(command, "p_id", IntegerParam1, idx);

			OpenConnectionInternally(connection);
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
			ktayok.fubqia(ex, "PDTX_INS_NMBRG_NEX",
				() => ExceptionHelper.ThrowModelError3200(ex, id));
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Returns every number range; the two long columns at positions 4 and 5 are the minimum and
	/// maximum.
	/// </summary>
	public void NumberRangeGetList(out NumberRangeRecord[] aNumberRanges)
	{
		TraceFncApi();

		List<NumberRangeRecord> numberRanges = [];

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_numberrange_getlist");

			OpenConnectionInternally(connection);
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
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}

		aNumberRanges = numberRanges.ToArray();
	}

	/// <summary>
	/// Fetches one number range by id through output parameters; isFound reports whether it exists.
	/// </summary>
	public void NumberRangeGetDetailsById(string id, out bool isFound, out NumberRangeRecord sNumberRange)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(id), id, true);

		isFound = false;
		// A new record is returned even when nothing is found, so callers must check isFound.
		sNumberRange = new NumberRangeRecord();

		// Here an id that does not convert is treated as not found and no query runs, whereas the
		// other number-range methods throw model error 3200.
		if (ktayok.fubqhu(id, out int idValue) == false)
		{
			// NOTE: Invalid value is not found
			return;
		}

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_numberrange_getdetail");
			var pId = AddInputParam(command, "p_id", IntegerParam1, idValue);
			var pName = AddOutputParam(command, "p_name", Varchar128Param1);
			var pDispName = AddOutputParam(command, "p_dispname", Varchar64Param1);
			var pDescr = AddOutputParam(command, "p_descr", Varchar256Param2);
			var pMinVal = AddOutputParam(command, "p_minval", BigintParam3);
			var pMaxVal = AddOutputParam(command, "p_maxval", BigintParam3);

			OpenConnectionInternally(connection);
			command.ExecuteNonQuery();

			// Existence is judged by p_name coming back non-null.
			isFound = Convert.IsDBNull(pName.Value) == false;
			if (isFound)
			{
				// pId is the input parameter, so Id is rebuilt from the converted integer rather
				// than copied from the argument string.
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
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Same lookup as by id, but keyed on name, with p_id as an output.
	/// </summary>
	public void NumberRangeGetDetailsByName(string name, out bool isFound, out NumberRangeRecord sNumberRange)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(name), name, true);

		isFound = false;
		sNumberRange = new NumberRangeRecord();

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_numberrange_getdetail_byname");
			var pId = AddOutputParam(command, "p_id", IntegerParam1);
			var pName = AddInputParam(command, "p_name", Varchar128Param1, name);
			var pDispName = AddOutputParam(command, "p_dispname", Varchar64Param1);
			var pDescr = AddOutputParam(command, "p_descr", Varchar256Param2);
			var pMinVal = AddOutputParam(command, "p_minval", BigintParam3);
			var pMaxVal = AddOutputParam(command, "p_maxval", BigintParam3);

			OpenConnectionInternally(connection);
			command.ExecuteNonQuery();

			// Here existence is judged by p_id, since p_name is an input.
			isFound = Convert.IsDBNull(pId.Value) == false;
			if (isFound)
			{
				sNumberRange.Id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
				// p_name is an input, so Name holds the value passed in, not one read back from
				// the table.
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
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Reads a counter's next value with a plain SELECT that never advances it.
	/// </summary>
	public void NumberRangeGetNextValuePreview(string id, out long nextValuePreview)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(id), id, true);

		// The check runs before the separate connection is opened.
		AssertNumberRangeUpdateOnTransactionAbort();

		nextValuePreview = -1;

		// A malformed id gets model error 3200 before any connection is made.
		int idx = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError3200(null, v));

		try
		{
			logger.Debug("Create separate NumberRanges database connection...");
			// The connection is created from mConnectionString directly instead of through
			// OpenNpgsqlConnection, so it is disposed here by the using block and not by
			// CloseNpgsqlConnection.
			using (NpgsqlConnection connection = new NpgsqlConnection(mConnectionString))
			{
				// Do not include "PreExecutionStep" as this is a separate connection and only a query
				using (NpgsqlCommand command = new NpgsqlCommand())
				{
					command.Connection = connection;
					// Only a positive jqpvwh overrides the command timeout; zero or less keeps
					// Npgsql's default.
					if (jqpvwh > 0)
					{
						command.CommandTimeout = jqpvwh;
					}
					// This is text SQL with @p_id bound by name, not a stored-procedure call.
					command.CommandText = @"SELECT c_nextval FROM t_numberrange_ctr WHERE c_id = @p_id";
					AddInputParam(command, "p_id", IntegerParam1, idx);

					connection.Open();

					var pNextValue = command.ExecuteScalar();
					// ExecuteScalar gives null when no row matches and DBNull when the column is
					// null; both become model error 3200 for the given id.
					if ((pNextValue == null) || (Convert.IsDBNull(pNextValue)))
					{
						ExceptionHelper.ThrowModelError3200(null, id);
					}

					// The unboxing cast needs c_nextval to be returned as a 64-bit integer.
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
			ktayok.fubqib(ex);
		}
	}

	/// <summary>
	/// Takes the next value of a counter on its own connection and transaction, committed before
	/// return, apart from any work done through CreateConnectionInternally.
	/// </summary>
	public void NumberRangeGetNextValue(string id, int blockSize, out long nextValue)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(id), id, true);

		AssertNumberRangeUpdateOnTransactionAbort();

		nextValue = -1;

		int idx = ktayok.fubqht(id, v => ExceptionHelper.ThrowModelError3200(null, v));

		try
		{
			logger.Debug("Create separate NumberRanges database connection...");
			using (NpgsqlConnection connection = new NpgsqlConnection(mConnectionString))
			{
				// Do not include "PreExecutionStep" as this is a separate connection
				connection.Open();
				// If the procedure returns no value, the exception below leaves before Commit, and
				// disposing the uncommitted transaction rolls it back.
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
					AddInputParam(command, "p_id", IntegerParam1, idx);
					// blockSize is passed as given; how far the counter moves for it is decided by
					// the procedure.
					AddInputParam(command, "p_blocksize", IntegerParam4, blockSize);
					var pNextValue = AddOutputParam(command, "p_nextval", BigintParam3);

					// No value returned means the procedure found no counter for this id.
					command.ExecuteNonQuery();
					if (pNextValue.Value == null || Convert.IsDBNull(pNextValue.Value))
					{
						ExceptionHelper.ThrowModelError3200(null, id);
					}

					// Read before Commit; if Commit throws, the value is already assigned but the
					// generic handler still runs.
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
			ktayok.fubqib(ex);
		}
	}

	#region --- Misc ---

	/// <param name="expiration"> The absolute expiration date and time. <see cref="qwqhkk.sjfjjl"/></param>
	public void CommonCacheDataSet(string key, DateTime expiration, byte[] data)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(key), key, true);
		// The data array goes through cwibeq, the same check used for number-range descriptions.
		qwqhki.cwibeq(nameof(data), data);

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_common_cache_data_set");
			AddInputParam(command, "p_key", Varchar256Param3, key);
			// The expiry is absolute; qwqhkk.sjfjjl marks an entry that never expires.
			AddInputParam(command, "p_expiration", TimestampParam1, expiration);
			// The byte array is sent as one bytea value.
			AddInputParam(command, "p_data", ByteaParam, data);

			OpenConnectionInternally(connection);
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
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <param name="expiration"> The absolute expiration date and time. <see cref="qwqhkk.sjfjjl"/></param>
	public void CommonCacheDataGet(string key, out bool isFound, out DateTime expiration, out byte[] data)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(key), key, true);

		isFound = false;
		// When no entry is found, expiration keeps qwqhkk.sjfjjl and data stays null.
		expiration = qwqhkk.sjfjjl;
		data = null;

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_common_cache_data_get");
			AddInputParam(command, "p_key", Varchar256Param3, key);
			var pExpiration = AddOutputParam(command, "p_expiration", TimestampParam1);
			var pData = AddOutputParam(command, "p_data", ByteaParam);

			OpenConnectionInternally(connection);
			command.ExecuteNonQuery();

			// Presence is judged by the expiration output alone.
			isFound = Convert.IsDBNull(pExpiration.Value) == false;
			if (isFound)
			{
				// The stored timestamp passes through qwqhkk.pypmtc before it is returned.
				expiration = qwqhkk.pypmtc((DateTime)pExpiration.Value);
				// p_data must be non-null whenever an expiration is returned, otherwise the cast
				// throws into the generic handler.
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
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// Deletes the cache entry for key by handing the key to the delete procedure.
	/// </summary>
	public void CommonCacheDataDelete(string key)
	{
		TraceFncApi();

		qwqhki.cwiber(nameof(key), key, true);

		NpgsqlConnection connection = CreateConnectionInternally();
		try
		{
			NpgsqlCommand command = CreateSqlCommand(connection, "up_spdm_common_cache_data_delete");
			AddInputParam(command, "p_key", Varchar256Param3, key);

			OpenConnectionInternally(connection);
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
			ktayok.fubqib(ex);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	#endregion // Misc

	#endregion // IDatabase
}
