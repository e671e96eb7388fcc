/*
 * Implements the authorization and qualification operations of the Oracle database layer by
 * calling stored procedures in the spdm_procs package. Each public method follows the same path:
 * it validates its arguments, checks the transaction state, turns string ids into integers, builds
 * a procedure command on a pooled connection, opens the connection, executes, reads output
 * parameters or a cursor, and releases the connection in a finally block. Write methods call
 * EnsureTransactionActive, while read methods call ExecutePreCommitAction(ToggleState.On) instead.
 * Oracle errors are mapped by code to the library's own exception kinds before a generic database
 * handler is called. Update and delete look up the existing qualification through
 * QualificationGetDetails before touching it.
 */
using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

// Class OracleDatabase
public partial class OracleDatabase : IDatabase, ICommandFactory
{
	//------------------------------------------------------------
	// Interface implementation: IDatabase

	/// <summary>
	/// Method IDatabase.AuthAdd
	/// </summary>
	public void AuthAdd(AuthorizedItemType itemType, string itemId, string partyId, int authorization)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckValue("itemId", itemId, true);
		ArgumentValidator.CheckValue("partyId", partyId, true);

		// The transaction check runs before any id is parsed or any connection is taken, so a call
		// outside a transaction fails without database work.
		EnsureTransactionActive();

		// The party id always uses the invalid-parameter thrower, whatever the item type is; only
		// the item id's error kind depends on itemType.
		int lPartyId = DbConversions.ParseIdOrThrow(partyId, ArgumentValidator.ThrowInvalidParameterValue);

		// The thrower handed to ParseIdOrThrow matches the item type, so a malformed id raises the
		// same error kind as an item the procedure cannot find. For example, Folder with itemId
		// "x1" goes to ThrowFolderNotFound, and Profile with "x1" goes to ThrowSysAuthNotFound.
		int lItemId2 = -1;
		if (itemType == AuthorizedItemType.Object)
		{
			lItemId2 = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowLibraryNotFound);
		}
		else if (itemType == AuthorizedItemType.Folder)
		{
			lItemId2 = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowFolderNotFound);
		}
		else if (itemType == AuthorizedItemType.Package)
		{
			lItemId2 = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowTableNotFound);
		}
		else if (itemType == AuthorizedItemType.Party)
		{
			lItemId2 = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowInvalidParameterValue);
		}
		else if (itemType == AuthorizedItemType.Policy)
		{
			lItemId2 = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowTaskNotFound);
		}
		else if (itemType == AuthorizedItemType.Profile)
		{
			lItemId2 = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowSysAuthNotFound);
		}
		else
		{
			//==========
			ErrorLogger.PublishRuntimeException(null,
				string.Format("Unsupported authorized item type [{0}]", itemType));
			//==========
		}

		// The connection is taken only after all argument checks, so a validation failure never
		// holds a connection.
		var lConnection = GetConnection();

		try
		{
			// The procedure receives the numeric party id, the item type as formatted by
			// FormatAuthorizedItemType, the numeric item id and the authorization value, which is
			// passed through unchanged.
			var lCommand = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_auth_add");
			AddInputParameter2(lCommand, "p_partyid", IdParam, lPartyId);
			AddInputParameter2(lCommand, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType(itemType));
			AddInputParameter2(lCommand, "p_itemid2", IdParam, lItemId2);
			AddInputParameter2(lCommand, "p_auth", CountParamType, authorization);

			// The connection is opened after the command and its parameters are built, inside the
			// try block, so a failure to open is also routed through the error mapping below and
			// the finally release.
			OpenConnection(lConnection);

			lCommand.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			// Exceptions already of the library's own types are rethrown unchanged, so the generic
			// catch below does not translate them a second time.
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception lException)
		{
			// Each call pairs one Oracle error code with a delegate that throws a specific error
			// naming the offending argument. The party code reports partyId, and the other codes
			// report itemId with the same error kinds as the per-type parse step above. They are
			// tried in this order before the generic handler.
			DbConversions.HandleOracleError(lException, ErrorCode20065,
				delegate
				{
					//==========
					ArgumentValidator.ThrowInvalidParameterValue(lException, partyId);
					//==========
				});

			DbConversions.HandleOracleError(lException, ErrorCode20029,
				delegate
				{
					//==========
					ArgumentValidator.ThrowLibraryNotFound(lException, itemId);
					//==========
				});

			DbConversions.HandleOracleError(lException, ErrorCode20025,
				delegate
				{
					//==========
					ArgumentValidator.ThrowFolderNotFound(lException, itemId);
					//==========
				});

			DbConversions.HandleOracleError(lException, ErrorCode20043,
				delegate
				{
					//==========
					ArgumentValidator.ThrowTableNotFound(lException, itemId);
					//==========
				});

			DbConversions.HandleOracleError(lException, ErrorCode20037,
				delegate
				{
					//==========
					ArgumentValidator.ThrowInvalidParameterValue(lException, itemId);
					//==========
				});

			DbConversions.HandleOracleError(lException, ErrorCode20051,
				delegate
				{
					//==========
					ArgumentValidator.ThrowTaskNotFound(lException, itemId);
					//==========
				});

			DbConversions.HandleOracleError(lException, ErrorCode20079,
				delegate
				{
					//==========
					ArgumentValidator.ThrowSysAuthNotFound(lException, itemId);
					//==========
				});

			// The generic database handler is the last call for any exception that reaches this
			// catch.
			DbConversions.HandleDatabaseException(lException);
		}
		finally
		{
			// Release runs on success and on every thrown path, so each GetConnection is matched
			// by one ReleaseConnection.
			ReleaseConnection(lConnection);
		}
	}

	/// <summary>
	/// Method IDatabase.AuthRemove
	/// </summary>
	public void AuthRemove(AuthorizedItemType itemType, string itemId, string partyId)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckValue("itemId", itemId, true);
		ArgumentValidator.CheckValue("partyId", partyId, true);

		EnsureTransactionActive();

		int lPartyId = DbConversions.ParseIdOrThrow(partyId, ArgumentValidator.ThrowInvalidParameterValue);

		// The item id is parsed exactly as in AuthAdd, with the same per-type choice of error
		// kind.
		int lItemId2 = -1;
		if (itemType == AuthorizedItemType.Object)
		{
			lItemId2 = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowLibraryNotFound);
		}
		else if (itemType == AuthorizedItemType.Folder)
		{
			lItemId2 = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowFolderNotFound);
		}
		else if (itemType == AuthorizedItemType.Package)
		{
			lItemId2 = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowTableNotFound);
		}
		else if (itemType == AuthorizedItemType.Party)
		{
			lItemId2 = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowInvalidParameterValue);
		}
		else if (itemType == AuthorizedItemType.Policy)
		{
			lItemId2 = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowTaskNotFound);
		}
		else if (itemType == AuthorizedItemType.Profile)
		{
			lItemId2 = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowSysAuthNotFound);
		}
		else
		{
			//==========
			ErrorLogger.PublishRuntimeException(null,
				string.Format("Unsupported authorized item type [{0}]", itemType));
			//==========
		}

		// Retrieve name informations
		if (itemType == AuthorizedItemType.Profile)
		{
			// The protection check runs only for Profile items. It uses the detail lookups, which
			// may take their own connections, before this method takes its own.
			bool isFound;
			SysAuthItemRecord sSystemAuthorizationItem;
			SysAuthGetDetails(itemId, out isFound, out sSystemAuthorizationItem);
			// Removal is refused only when both lookups find their records and the names match
			// exactly, case included: the profile must be System.All and the party must be
			// Administrators. A profile or party that is not found passes the check and the
			// procedure decides.
			if (isFound && sSystemAuthorizationItem.Name == "System.All")
			{
				PartyRecord sParty;
				PartyGetDetails(partyId, out isFound, out sParty);
				if (isFound && sParty.Name == "Administrators")
				{
					//==========
					ArgumentValidator.ThrowRuntimeException(null,
						"Cannot remove [System.All] from [Administrators]");
					//==========
				}
			}
		}

		// The connection is taken only once the protection check has passed.
		var lConnection = GetConnection();

		try
		{
			var lCommand = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_auth_remove");
			AddInputParameter2(lCommand, "p_partyid", IdParam, lPartyId);
			AddInputParameter2(lCommand, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType(itemType));
			AddInputParameter2(lCommand, "p_itemid2", IdParam, lItemId2);

			OpenConnection(lConnection);

			lCommand.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception lException)
		{
			// The error-code mapping is the same, in the same order, as in AuthAdd.
			DbConversions.HandleOracleError(lException, ErrorCode20065,
				delegate
				{
					//==========
					ArgumentValidator.ThrowInvalidParameterValue(lException, partyId);
					//==========
				});

			DbConversions.HandleOracleError(lException, ErrorCode20029,
				delegate
				{
					//==========
					ArgumentValidator.ThrowLibraryNotFound(lException, itemId);
					//==========
				});

			DbConversions.HandleOracleError(lException, ErrorCode20025,
				delegate
				{
					//==========
					ArgumentValidator.ThrowFolderNotFound(lException, itemId);
					//==========
				});

			DbConversions.HandleOracleError(lException, ErrorCode20043,
				delegate
				{
					//==========
					ArgumentValidator.ThrowTableNotFound(lException, itemId);
					//==========
				});

			DbConversions.HandleOracleError(lException, ErrorCode20037,
				delegate
				{
					//==========
					ArgumentValidator.ThrowInvalidParameterValue(lException, itemId);
					//==========
				});

			DbConversions.HandleOracleError(lException, ErrorCode20051,
				delegate
				{
					//==========
					ArgumentValidator.ThrowTaskNotFound(lException, itemId);
					//==========
				});

			DbConversions.HandleOracleError(lException, ErrorCode20079,
				delegate
				{
					//==========
					ArgumentValidator.ThrowSysAuthNotFound(lException, itemId);
					//==========
				});

			DbConversions.HandleDatabaseException(lException);
		}
		finally
		{
			ReleaseConnection(lConnection);
		}
	}

	/// <summary>
	/// Method IDatabase.AuthGet
	/// </summary>
	public void AuthGet(AuthorizedItemType itemType, string itemId, string userName, out int authorization)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckValue("itemId", itemId, true);
		ArgumentValidator.CheckValue("userName", userName, true);

		// Read methods call the pre-commit action instead of requiring a transaction.
		ExecutePreCommitAction(ToggleState.On);

		// Item ids are parsed with the same per-type error kinds as in AuthAdd. The user is
		// identified by name, which is passed to the procedure as given.
		int lItemId = -1;
		if (itemType == AuthorizedItemType.Object)
		{
			lItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowLibraryNotFound);
		}
		else if (itemType == AuthorizedItemType.Folder)
		{
			lItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowFolderNotFound);
		}
		else if (itemType == AuthorizedItemType.Package)
		{
			lItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowTableNotFound);
		}
		else if (itemType == AuthorizedItemType.Party)
		{
			lItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowInvalidParameterValue);
		}
		else if (itemType == AuthorizedItemType.Policy)
		{
			lItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowTaskNotFound);
		}
		else if (itemType == AuthorizedItemType.Profile)
		{
			lItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowSysAuthNotFound);
		}
		else
		{
			//==========
			ErrorLogger.PublishRuntimeException(null,
				string.Format("Unsupported authorized item type [{0}]", itemType));
			//==========
		}

		// The out value is set to 0 before any database work, so it is assigned on every path that
		// leaves the method normally.
		authorization = 0;

		var lConnection = GetConnection();

		try
		{
			var lCommand = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_auth_get");
			AddInputParameter2(lCommand, "p_username", UserNameParam, userName);
			AddInputParameter2(lCommand, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType(itemType));
			AddInputParameter2(lCommand, "p_itemid2", IdParam, lItemId);
			// p_auth is an output parameter that the procedure fills with the computed
			// authorization value.
			var lPAuth = AddOutputParameter2(lCommand, "p_auth", CountParamType);

			OpenConnection(lConnection);

			lCommand.ExecuteNonQuery();

			// The output value is cast straight to int once ExecuteNonQuery has returned.
			authorization = (int)lPAuth.Value;
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception lException)
		{
			// Unlike the write methods, no Oracle codes are mapped here, so every other exception
			// goes straight to the generic handler.
			DbConversions.HandleDatabaseException(lException);
		}
		finally
		{
			ReleaseConnection(lConnection);
		}
	}

	//------------------------------------------------------------
	// Interface implementation: IDatabase

	/// <summary>
	/// Method IDatabase.PolicyAuthGet
	/// </summary>
	public void PolicyAuthGet(AuthorizedItemType itemType, string itemId, string userName, out int authLevel)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckValue("itemId", itemId, true);
		ArgumentValidator.CheckValue("userName", userName, true);

		ExecutePreCommitAction(ToggleState.On);

		int lItemId = -1;
		// Only Folder items are accepted, and a malformed folder id raises the folder-not-found
		// error.
		if (itemType == AuthorizedItemType.Folder)
		{
			lItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowFolderNotFound);
		}
		else
		{
			//==========
			ErrorLogger.PublishRuntimeException(null,
				string.Format("Unsupported authorized item type [{0}]", itemType));
			//==========
		}

		authLevel = 0;

		var lConnection = GetConnection();

		try
		{
			var lCommand = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_policyauth_get");
			AddInputParameter2(lCommand, "p_username", UserNameParam, userName);
			AddInputParameter2(lCommand, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType(itemType));
			AddInputParameter2(lCommand, "p_itemid2", IdParam, lItemId);
			// The procedure returns the level through p_auth, which is read back below as an int,
			// like AuthGet does.
			var lPAuth = AddOutputParameter2(lCommand, "p_auth", CountParamType);

			OpenConnection(lConnection);

			lCommand.ExecuteNonQuery();

			authLevel = (int)lPAuth.Value;
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception lException)
		{
			DbConversions.HandleDatabaseException(lException);
		}
		finally
		{
			ReleaseConnection(lConnection);
		}
	}

	/// <summary>
	/// Method IDatabase.AuthGet by name
	/// </summary>
	public void AuthGetByName(AuthorizedItemType itemType, string itemName, string userName, out int authorization)
	{
		LogCallerIfDebugEnabled();

		// The item is identified by name, so there is no id parsing and no per-type error choice.
		ArgumentValidator.CheckValue("itemName", itemName, true);
		ArgumentValidator.CheckValue("userName", userName, true);

		ExecutePreCommitAction(ToggleState.On);

		authorization = 0;

		var lConnection = GetConnection();

		try
		{
			// The item name goes to the procedure unchanged alongside the user name and the
			// formatted item type.
			var lCommand = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_auth_get_byname");
			AddInputParameter2(lCommand, "p_username", UserNameParam, userName);
			AddInputParameter2(lCommand, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType(itemType));
			AddInputParameter2(lCommand, "p_itemname", NameParam, itemName);
			var lPAuth = AddOutputParameter2(lCommand, "p_auth", CountParamType);

			OpenConnection(lConnection);

			lCommand.ExecuteNonQuery();

			authorization = (int)lPAuth.Value;
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception lException)
		{
			// No Oracle codes are mapped here, so every other exception goes to the generic
			// handler.
			DbConversions.HandleDatabaseException(lException);
		}
		finally
		{
			ReleaseConnection(lConnection);
		}
	}

	/// <summary>
	/// Method IDatabase.AuthGetList
	/// </summary>
	public void AuthGetList(AuthorizedItemType itemType, string itemId, out AuthRecord[] aAuthorizations)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckValue("itemId", itemId, true);

		ExecutePreCommitAction(ToggleState.On);

		int lItemId = -1;
		if (itemType == AuthorizedItemType.Object)
		{
			lItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowLibraryNotFound);
		}
		else if (itemType == AuthorizedItemType.Folder)
		{
			lItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowFolderNotFound);
		}
		else if (itemType == AuthorizedItemType.Package)
		{
			lItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowTableNotFound);
		}
		else if (itemType == AuthorizedItemType.Party)
		{
			lItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowInvalidParameterValue);
		}
		else if (itemType == AuthorizedItemType.Policy)
		{
			lItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowTaskNotFound);
		}
		else if (itemType == AuthorizedItemType.Profile)
		{
			lItemId = DbConversions.ParseIdOrThrow(itemId, ArgumentValidator.ThrowSysAuthNotFound);
		}
		else
		{
			//==========
			ErrorLogger.PublishRuntimeException(null,
				string.Format("Unsupported authorized item type [{0}]", itemType));
			//==========
		}

		// The list is created before the connection, so an empty cursor gives an empty array
		// rather than null.
		List<AuthRecord> lAuthorizations = new List<AuthRecord>();

		var lConnection = GetConnection();

		try
		{
			var lCommand = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_auth_getlist");
			AddInputParameter2(lCommand, "p_itemtype", ItemTypeParamType, DbConversions.FormatAuthorizedItemType(itemType));
			AddInputParameter2(lCommand, "p_itemid2", IdParam, lItemId);
			// The rows come back through a ref-cursor output parameter that ExecuteReader exposes
			// as the result set.
			AddOutputParameter2(lCommand, "io_cursor", CursorParam);

			OpenConnection(lConnection);

			// The using block disposes the reader before the finally block releases the
			// connection.
			using (var lReader = lCommand.ExecuteReader())
			{
				while (lReader.Read())
				{
					// Columns are read by position: 0 is the party id, turned into an
					// invariant-culture string (for example 17 becomes "17"); 1 is the party name;
					// 2 is the party type, with trailing whitespace trimmed before ParsePartyType;
					// 3 is the authorization. ItemType and ItemId are copied from the arguments,
					// not read from the row.
					AuthRecord sAuthorization = new AuthRecord()
					{
						ItemType = itemType,
						ItemId = itemId,
						PartyId = lReader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture),
						PartyName = lReader.GetString(1),
						PartyType = DbConversions.ParsePartyType(lReader.GetString(2).TrimEnd()),
						Authorization = lReader.GetInt32(3)
					};
					lAuthorizations.Add(sAuthorization);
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
		catch (Exception lException)
		{
			DbConversions.HandleDatabaseException(lException);
		}
		finally
		{
			ReleaseConnection(lConnection);
		}
		// The out array is built after the finally block, from whatever rows were added.
		aAuthorizations = lAuthorizations.ToArray();
	}

	//------------------------------------------------------------
	// Interface implementation: IDatabase

	/// <summary>
	/// Method IDatabase.QualificationCreate
	/// </summary>
	public void QualificationCreate(string name, string displayName, string description, out string id)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckValue("name", name, true);
		ArgumentValidator.CheckValue("displayName", displayName, true);
		// The description is checked with CheckStringValue, not with the CheckValue call used for
		// the other fields.
		ArgumentValidator.CheckStringValue("description", description);

		EnsureTransactionActive();

		// The namespace check uses a case-sensitive StartsWith, so a name such as "System.Foo" is
		// rejected and "system.Foo" is not. The check runs before any connection is taken.
		if (name.StartsWith("System."))
		{
			//==========
			ArgumentValidator.ThrowRuntimeException(null,
				"Cannot create qualifications in namespace 'System'");
			//==========
		}

		// The id is set to an empty string first, so the out parameter is assigned before any
		// database work.
		id = "";

		var lConnection = GetConnection();

		try
		{
			var lCommand = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_quali_create");
			AddInputParameter2(lCommand, "p_name", NameParam, name);
			AddInputParameter2(lCommand, "p_dispname", DisplayNameParam, displayName);
			AddInputParameter2(lCommand, "p_descr", DescriptionParam, description);
			// p_id is an output here; the procedure fills it with the new qualification's numeric
			// id.
			var lPId = AddOutputParameter2(lCommand, "p_id", IdParam);

			OpenConnection(lConnection);

			lCommand.ExecuteNonQuery();

			// The numeric id is returned as an invariant-culture string; for example, 42 becomes
			// "42".
			id = ((int)lPId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception lException)
		{
			// One Oracle code is mapped to a schema-conflict error naming the requested name; any
			// other error goes to the generic handler.
			DbConversions.HandleOracleError(lException, ErrorCode20067,
				delegate
				{
					//==========
					ArgumentValidator.ThrowSchemaConflict(lException, name);
					//==========
				});

			DbConversions.HandleDatabaseException(lException);
		}
		finally
		{
			ReleaseConnection(lConnection);
		}
	}

	/// <summary>
	/// Method IDatabase.QualificationUpdate
	/// </summary>
	public void QualificationUpdate(string id, string name, string displayName, string description)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckValue("id", id, true);
		ArgumentValidator.CheckValue("name", name, true);
		ArgumentValidator.CheckValue("displayName", displayName, true);
		ArgumentValidator.CheckStringValue("description", description);

		EnsureTransactionActive();

		bool isFound;
		QualificationRecord sQualification;
		// The existence lookup also rejects ids that cannot be parsed. For example, "abc" fails
		// TryParseId in QualificationGetDetails, which returns isFound false, so
		// qualification-not-found is thrown here.
		QualificationGetDetails(id, out isFound, out sQualification);
		if (isFound == false)
		{
			//==========
			ArgumentValidator.ThrowQualificationNotFound(null, id);
			//==========
		}

		// Both the new name and the stored name are tested, so a qualification cannot be renamed
		// into the System namespace and a System qualification cannot be changed at all.
		if (name.StartsWith("System.") || sQualification.Name.StartsWith("System."))
		{
			//==========
			ArgumentValidator.ThrowRuntimeException(null,
				"Cannot modify qualifications in namespace 'System'");
			//==========
		}

		// The lookup above already showed the id parses, so this conversion only supplies the
		// integer for the command.
		int lId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowQualificationNotFound);

		var lConnection = GetConnection();

		try
		{
			var lCommand = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_quali_update");
			AddInputParameter2(lCommand, "p_id", IdParam, lId);
			AddInputParameter2(lCommand, "p_name", NameParam, name);
			AddInputParameter2(lCommand, "p_dispname", DisplayNameParam, displayName);
			AddInputParameter2(lCommand, "p_descr", DescriptionParam, description);

			OpenConnection(lConnection);

			lCommand.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception lException)
		{
			// The not-found code reports the id and the conflict code reports the new name, tried
			// in that order before the generic handler.
			DbConversions.HandleOracleError(lException, ErrorCode20068,
				delegate
				{
					//==========
					ArgumentValidator.ThrowQualificationNotFound(lException, id);
					//==========
				});

			DbConversions.HandleOracleError(lException, ErrorCode20067,
				delegate
				{
					//==========
					ArgumentValidator.ThrowSchemaConflict(lException, name);
					//==========
				});

			DbConversions.HandleDatabaseException(lException);
		}
		finally
		{
			ReleaseConnection(lConnection);
		}
	}

	/// <summary>
	/// Method IDatabase.QualificationDelete
	/// </summary>
	public void QualificationDelete(string id)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckValue("id", id, true);

		EnsureTransactionActive();

		bool isFound;
		QualificationRecord sQualification;
		// The qualification is loaded first so that its stored name can be checked against the
		// System namespace before deletion.
		QualificationGetDetails(id, out isFound, out sQualification);
		if (isFound == false)
		{
			//==========
			ArgumentValidator.ThrowQualificationNotFound(null, id);
			//==========
		}

		// The check uses the stored name, not a caller-supplied value.
		if (sQualification.Name.StartsWith("System."))
		{
			//==========
			ArgumentValidator.ThrowRuntimeException(null,
				"Cannot delete profiles in namespace 'System'");
			//==========
		}

		int lId = DbConversions.ParseIdOrThrow(id, ArgumentValidator.ThrowSysAuthNotFound);

		var lConnection = GetConnection();

		try
		{
			var lCommand = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_quali_delete");
			AddInputParameter2(lCommand, "p_id", IdParam, lId);

			OpenConnection(lConnection);

			lCommand.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception lException)
		{
			// One Oracle code is mapped to a qualification-referenced error naming the id; any
			// other error goes to the generic handler.
			DbConversions.HandleOracleError(lException, ErrorCode20051,
				delegate
				{
					//==========
					ArgumentValidator.ThrowQualificationReferenced(lException, id);
					//==========
				});

			DbConversions.HandleDatabaseException(lException);
		}
		finally
		{
			ReleaseConnection(lConnection);
		}
	}

	/// <summary>
	/// Method IDatabase.QualificationGetDetails
	/// </summary>
	public void QualificationGetDetails(string id, out bool isFound, out QualificationRecord sQualification)
	{
		LogCallerIfDebugEnabled();

		ArgumentValidator.CheckValue("id", id, true);

		// Defaults are set before parsing, so an unparseable id returns a not-found result with an
		// empty record rather than throwing.
		isFound = false;
		sQualification = new QualificationRecord();

		int lId;
		// Ids that are not numeric cannot match a row, so the method returns before taking a
		// connection.
		if (!DbConversions.TryParseId(id, out lId))
		{
			return;
		}

		var lConnection = GetConnection();

		try
		{
			var lCommand = CreateProcedureCommand(lConnection, "spdm_procs.up_spdm_quali_getdetail");
			var lPId = AddInputParameter2(lCommand, "p_id", IdParam, lId);
			var lPName = AddOutputParameter2(lCommand, "p_name", NameParam);
			var lPDisplayName = AddOutputParameter2(lCommand, "p_dispname", DisplayNameParam);
			var lPDescription = AddOutputParameter2(lCommand, "p_descr", DescriptionParam);

			OpenConnection(lConnection);

			lCommand.ExecuteNonQuery();

			// Whether the record exists is decided only by whether the p_name output came back as
			// DBNull; the procedure raises no error for a missing id.
			isFound = !Convert.IsDBNull(lPName.Value);
			if (isFound)
			{
				// The id is read back from the input parameter, so it is the same integer that was
				// sent, formatted with the invariant culture.
				sQualification.Id = ((int)lPId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
				sQualification.Name = (string)lPName.Value;
				sQualification.DisplayName = (string)lPDisplayName.Value;
				// A null description becomes an empty string, whereas the name and display name
				// are cast directly.
				sQualification.Description = (Convert.IsDBNull(lPDescription.Value) ? "" : (string)lPDescription.Value);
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
		catch (Exception lException)
		{
			DbConversions.HandleDatabaseException(lException);
		}
		finally
		{
			ReleaseConnection(lConnection);
		}
	}
}
