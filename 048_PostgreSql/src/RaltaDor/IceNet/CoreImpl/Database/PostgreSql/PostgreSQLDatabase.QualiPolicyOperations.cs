using System.Globalization;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using Npgsql;
using NpgsqlTypes;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

public partial class CDatabase
{
    // ###################################################################
    // Qualification
    // ###################################################################

    /// <summary>
    /// Delete an existing qualification.
    /// </summary>
    /// System qualifications cannot be deleted.
    /// <param name="id">
    /// The ID of the qualification to delete.
    /// </param>
    /// <exception cref="IceNetRuntimeException">
    /// <list type="bullet">
    /// <item><term>PDTX_ADM_QUALI_NEX</term>
    ///       <description>Qualification does not exist.</description></item>
    /// </list>
    /// </exception>
    public void QualificationDelete(string id)
    {
        // --- Check and prepare parameters
        TraceFncApi();
        qwqhki.cwiber("id", id);
        NotifyDbModification();

        bool isFound;
        QualificationRecord sQualification;
        // The existence and namespace checks run before any connection is opened, so a missing or
        // system qualification fails without a database round trip.
        QualificationGetDetails(id, out isFound, out sQualification);

        if (!isFound)
        {
            qwqhki.cwibgw(null, id);
        }

        // The prefix test is case-sensitive and ordinal only by default culture rules, so a name
        // such as "system.X" passes this check.
        if (sQualification.Name.StartsWith("System."))
        {
            qwqhkm.gpnvzf(null, "Cannot delete qualifications in namespace 'System'");
        }

        // --- Convert some parameters
        int p_id = ktayok.fubqht(id, qwqhki.cwibgw);

        // --- Execute
        NpgsqlConnection dbConnection = CreateConnectionInternally();
        // The two rethrow clauses let domain and implementation errors pass unchanged; only other
        // exceptions reach the translation below.
        try
        {
            NpgsqlCommand dbCommand = CreateSqlCommand(dbConnection, "up_spdm_quali_delete");
            AddInputParam(dbCommand, "p_id", IntegerParam1, p_id);
            OpenConnectionInternally(dbConnection);
            dbCommand.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (System.Exception exc)
        {
            // The qualification can vanish between the lookup and this call, so a not-exists error
            // from the procedure is mapped to the same domain error as the check above.
            ktayok.fubqia(exc, "PDTX_ADM_QUALI_NEX", () => qwqhki.cwibgw(exc, id));
            // Reached when no mapping above applied; any remaining exception is handed on for
            // generic translation.
            ktayok.fubqib(exc);
        }
        finally
        {
            // The connection is released on every path, including the rethrown ones.
            ReleaseConnectionInternally(dbConnection);
        }
    }

    /// <summary>
    /// Get list of all qualifications
    /// </summary>
    /// <param name="aQualifications">
    /// Array of Qualification identities.
    /// </param>
    public void QualificationGetList(out QualificationRecord[] aQualifications)
    {
        // --- Check and prepare parameters
        TraceFncApi();
        // --- Execute
        System.Collections.Generic.List<QualificationRecord> qualifications = new System.Collections.Generic.List<QualificationRecord>();
        NpgsqlConnection dbConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand dbCommand = CreateSqlCommand(dbConnection, "up_spdm_quali_getlist");
            OpenConnectionInternally(dbConnection);
            using (NpgsqlDataReader dbReader = dbCommand.ExecuteReader())
            {
                while (dbReader.Read())
                {
                    QualificationRecord sItem = new QualificationRecord();
                    // Column order is fixed by the procedure: 0 ID, 1 name, 2 display name, 3
                    // description. The integer ID is formatted with the invariant culture so it
                    // round-trips through the string-based ID parameters of the other methods.
                    sItem.Id = dbReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    sItem.Name = dbReader.GetString(1);
                    sItem.DisplayName = dbReader.GetString(2);
                    sItem.Description = dbReader.GetString(3);
                    qualifications.Add(sItem);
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
        catch (System.Exception exc)
        {
            ktayok.fubqib(exc);
        }
        finally
        {
            ReleaseConnectionInternally(dbConnection);
        }
        // Assigned after the finally block, so on an exception the out value is never set; with no
        // rows the result is an empty array, not null.
        aQualifications = qualifications.ToArray();
    }

    /// <summary>
    /// Get details of an existing qualification
    /// </summary>
    /// <param name="id">
    /// The ID of the qualification to retrieve.
    /// </param>
    /// <param name="isFound">
    /// Is set to true if the qualification exists, otherwise false will
    /// be returned.
    /// </param>
    /// <param name="sRecord">
    /// When <c>isFound == true</c>, the detailed record of the qualification.
    /// </param>
    public void QualificationGetDetails(string id, out bool isFound, out QualificationRecord sRecord)
    {
        // --- Check and prepare parameters
        TraceFncApi();
        qwqhki.cwiber("id", id);
        // The outputs are set before the early return so callers always receive a non-null record,
        // even when the ID is not numeric.
        isFound = false;
        sRecord = new QualificationRecord();
        int p_id;
        // An ID that is not a valid Int32 is reported as "not found" instead of raising an error,
        // which lets callers such as QualificationDelete produce their own not-exists error.
        if(!ktayok.fubqhu(id, out p_id))
        {
            return;
        }
        // --- Execute
        NpgsqlConnection dbConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand dbCommand = CreateSqlCommand(dbConnection, "up_spdm_quali_getdetail");
            AddInputParam(dbCommand, "p_id", IntegerParam1, p_id);
            NpgsqlParameter pOutName = AddOutputParam(dbCommand, "p_name", Varchar128Param1);
            NpgsqlParameter pOutDisplayName = AddOutputParam(dbCommand, "p_dispname", Varchar64Param1);
            NpgsqlParameter pOutDescription = AddOutputParam(dbCommand, "p_descr", Varchar256Param2);
            OpenConnectionInternally(dbConnection);
            dbCommand.ExecuteNonQuery();
            // Execute does not notify us whether we found something or not,
            // instead we check for 'null'.
            isFound = !System.Convert.IsDBNull(pOutName.Value);
            // --- Convert outgoing parameters, if needed
            if (isFound)
            {
                // The caller's ID string is kept as given rather than reformatted from the
                // database value.
                sRecord.Id = id;
                sRecord.Name = (string)pOutName.Value;
                sRecord.DisplayName = (string)pOutDisplayName.Value;
                sRecord.Description = (string)pOutDescription.Value;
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
        catch (System.Exception exc)
        {
            ktayok.fubqib(exc);
        }
        finally
        {
            ReleaseConnectionInternally(dbConnection);
        }
    }

    /// <summary>
    /// Like QualificationGetDetails() but using the qualification name
    /// instead of its ID.
    /// </summary>
    /// <param name="name">
    /// The qualification name as in QualificationDetails.Name.
    /// </param>
    /// <param name="isFound">
    /// Is set to true if the qualification exists, otherwise false will
    /// be returned.
    /// </param>
    /// <param name="sRecord">
    /// When <c>isFound == true</c>, the detailed record of the qualification.
    /// </param>
    public void QualificationGetDetailsByName(string name, out bool isFound, out QualificationRecord sRecord)
    {
        // --- Check and prepare parameters
        TraceFncApi();
        qwqhki.cwiber("name", name);
        isFound = false;
        sRecord = new QualificationRecord();
        // --- Execute
        NpgsqlConnection dbConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand dbCommand = CreateSqlCommand(dbConnection, "up_spdm_quali_getdetail_byname");
            NpgsqlParameter pOutId = AddOutputParam(dbCommand, "p_id", IntegerParam1);
            AddInputParam(dbCommand, "p_name", Varchar128Param1, name);
            NpgsqlParameter pOutDisplayName = AddOutputParam(dbCommand, "p_dispname", Varchar64Param1);
            NpgsqlParameter pOutDescription = AddOutputParam(dbCommand, "p_descr", Varchar256Param2);
            OpenConnectionInternally(dbConnection);
            dbCommand.ExecuteNonQuery();
            // Execute does not notify us whether we found something or not,
            // instead we check for 'null'.
            isFound = !System.Convert.IsDBNull(pOutId.Value);
            // --- Convert outgoing parameters, if needed
            if (isFound)
            {
                sRecord.Id = ((int)pOutId.Value).ToString(CultureInfo.InvariantCulture);
                // The name is taken from the input, so its spelling is whatever the caller passed,
                // not the stored value.
                sRecord.Name = name;
                sRecord.DisplayName = (string)pOutDisplayName.Value;
                sRecord.Description = (string)pOutDescription.Value;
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
        catch (System.Exception exc)
        {
            ktayok.fubqib(exc);
        }
        finally
        {
            ReleaseConnectionInternally(dbConnection);
        }
    }

    /// <summary>
    /// Assign a qualification
    /// </summary>
    /// <param name="itemType">
    /// Type of the authorized item: Can be user, folder or object.
    /// </param>
    /// <param name="itemId">
    /// This is the identity of the authorized item:
    /// User: itemId := Party ID
    /// Folder: itemId := Folder ID
    /// Object: itemId := Object ID
    /// </param>
    /// <param name="partyId">
    /// The qualification holder's ID.
    /// </param>
    /// <param name="qualiId">
    /// The qualification's ID.
    /// </param>
    /// <exception cref="IceNetRuntimeException">
    /// <list type="bullet">
    /// <item><term>PDTX_ADM_PARTY_NEX</term>
    ///       <description>Party does not exist.</description></item>
    /// <item><term>PDTX_ADM_QUALI_NEX</term>
    ///       <description>Qualification does not exist.</description></item>
    /// <item><term>PDTX_INS_OBJCT_NEX</term>
    ///       <description>The Object does not exist.</description></item>
    /// <item><term>PDTX_INS_FOLDR_NEX</term>
    ///       <description>The Folder does not exist.</description></item>
    /// <item><term>PDTX_ADM_POLCY_NEX</term>
    ///       <description>The User does not exist.</description></item>
    /// <item><term>PDTX_ADM_QLASS_AEX</term>
    ///       <description>Qualification is already assigned.</description></item>
    /// </list>
    /// </exception>
    public void QualificationAssignmentSet(AuthorizedItemType itemType, string itemId, string partyId, string qualiId)
    {
        // --- Check and prepare parameters
        TraceFncApi();
        qwqhki.cwiber("itemId", itemId);
        qwqhki.cwiber("partyId", partyId);
        qwqhki.cwiber("qualiId", qualiId);
        NotifyDbModification();

        // Each ID is converted with its own error callback, so a malformed party, qualification or
        // item ID yields the matching not-exists error before any database call.
        int p_partyid = ktayok.fubqht(partyId, qwqhki.cwibgq);
        int p_qualiid = ktayok.fubqht(qualiId, qwqhki.cwibgw);
        // -1 stays only if the item type is unsupported; the else branch below is expected to
        // raise before execution.
        int p_itemid2 = -1;

        if (itemType == AuthorizedItemType.Object)
        {
            p_itemid2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
        }
        else if (itemType == AuthorizedItemType.Folder)
        {
            p_itemid2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowModelError2700(null, v));
        }
        else if (itemType == AuthorizedItemType.Policy)
        {
            p_itemid2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
        }
        else
        {
            // Only object, folder and policy items are accepted; any other enum value is rejected
            // here.
            qwqhkm.gpnvzf(null, $"Unsupported item type [{itemType}]");
        }

        // --- Execute
        NpgsqlConnection dbConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand dbCommand = CreateSqlCommand(dbConnection, "up_spdm_qlass_set");
            AddInputParam(dbCommand, "p_partyid", IntegerParam1, p_partyid);
            // The item type is passed as a 16-bit code alongside the item ID, so the procedure
            // decides which table the item ID refers to.
            AddInputParam(dbCommand, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));
            AddInputParam(dbCommand, "p_itemid2", IntegerParam1, p_itemid2);
            AddInputParam(dbCommand, "p_qualiid", IntegerParam1, p_qualiid);
            OpenConnectionInternally(dbConnection);
            dbCommand.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (System.Exception exc)
        {
            // All not-exists codes are tested in turn; the procedure reports at most one, and the
            // first match raises.
            ktayok.fubqia(exc, "PDTX_ADM_PARTY_NEX", () => qwqhki.cwibgq(exc, partyId));
            ktayok.fubqia(exc, "PDTX_ADM_QUALI_NEX", () => qwqhki.cwibgw(exc, qualiId));
            ktayok.fubqia(exc, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(exc, itemId));
            ktayok.fubqia(exc, "PDTX_INS_FOLDR_NEX", () => ExceptionHelper.ThrowModelError2700(exc, itemId));
            ktayok.fubqia(exc, "PDTX_ADM_POLCY_NEX", () => qwqhki.cwibgb(exc, itemId));
            // The already-assigned code is reported through the error for the item's own type, so
            // the caller sees which object, folder or policy already holds the assignment.
            if (itemType == AuthorizedItemType.Object)
            {
                ktayok.fubqia(exc, "PDTX_ADM_QLASS_AEX", () => qwqhki.cwibgb(exc, itemId));
            }
            else if (itemType == AuthorizedItemType.Folder)
            {
                ktayok.fubqia(exc, "PDTX_ADM_QLASS_AEX", () => ExceptionHelper.ThrowModelError2700(exc, itemId));
            }
            else if (itemType == AuthorizedItemType.Policy)
            {
                ktayok.fubqia(exc, "PDTX_ADM_QLASS_AEX", () => qwqhki.cwibgb(exc, itemId));
            }
            // Reached when no code above matched; the exception is translated generically.
            ktayok.fubqib(exc);
        }
        finally
        {
            ReleaseConnectionInternally(dbConnection);
        }
    }

    /// <summary>
    /// Remove a qualification assigned previously
    /// </summary>
    /// <param name="itemType">
    /// Type of the authorized item: Can be user, folder or object.
    /// </param>
    /// <param name="itemId">
    /// This is the identity of the authorized item:
    /// User: itemId := Party ID
    /// Folder: itemId := Folder ID
    /// Object: itemId := Object ID
    /// </param>
    /// <param name="partyId">
    /// The qualification holder's ID.
    /// </param>
    /// <param name="qualiId">
    /// The qualification's ID.
    /// </param>
    /// <exception cref="IceNetRuntimeException">
    /// <list type="bullet">
    /// <item><term>PDTX_ADM_PARTY_NEX</term>
    ///       <description>Party does not exist.</description></item>
    /// <item><term>PDTX_ADM_QUALI_NEX</term>
    ///       <description>Qualification does not exist.</description></item>
    /// <item><term>PDTX_INS_OBJCT_NEX</term>
    ///       <description>The Object does not exist.</description></item>
    /// <item><term>PDTX_INS_FOLDR_NEX</term>
    ///       <description>The Folder does not exist.</description></item>
    /// <item><term>PDTX_ADM_POLCY_NEX</term>
    ///       <description>The User does not exist.</description></item>
    /// <item><term>PDTX_ADM_QLASS_NEX</term>
    ///       <description>Qualification is not assigned.</description></item>
    /// </list>
    /// </exception>
    public void QualificationAssignmentRemove(AuthorizedItemType itemType, string itemId, string partyId, string qualiId)
    {
        // --- Check and prepare parameters
        TraceFncApi();
        qwqhki.cwiber("itemId", itemId);
        qwqhki.cwiber("partyId", partyId);
        qwqhki.cwiber("qualiId", qualiId);
        NotifyDbModification();

        // Same validation and type dispatch as QualificationAssignmentSet; both methods must stay
        // in step with the procedure's item-type codes.
        int p_partyid = ktayok.fubqht(partyId, qwqhki.cwibgq);
        int p_qualiid = ktayok.fubqht(qualiId, qwqhki.cwibgw);
        int p_itemid2 = -1;
        if (itemType == AuthorizedItemType.Object)
        {
            p_itemid2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
        }
        else if (itemType == AuthorizedItemType.Folder)
        {
            p_itemid2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowModelError2700(null, v));
        }
        else if (itemType == AuthorizedItemType.Policy)
        {
            p_itemid2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
        }
        else
        {
            qwqhkm.gpnvzf(null, $"Unsupported item type [{itemType}]");
        }

        // --- Execute
        NpgsqlConnection dbConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand dbCommand = CreateSqlCommand(dbConnection, "up_spdm_qlass_remove");
            AddInputParam(dbCommand, "p_partyid", IntegerParam1, p_partyid);
            AddInputParam(dbCommand, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));
            AddInputParam(dbCommand, "p_itemid2", IntegerParam1, p_itemid2);
            AddInputParam(dbCommand, "p_qualiid", IntegerParam1, p_qualiid);
            OpenConnectionInternally(dbConnection);
            dbCommand.ExecuteNonQuery();
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (System.Exception exc)
        {
            ktayok.fubqia(exc, "PDTX_ADM_PARTY_NEX", () => qwqhki.cwibgq(exc, partyId));
            ktayok.fubqia(exc, "PDTX_ADM_QUALI_NEX", () => qwqhki.cwibgw(exc, qualiId));
            ktayok.fubqia(exc, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(exc, itemId));
            ktayok.fubqia(exc, "PDTX_INS_FOLDR_NEX", () => ExceptionHelper.ThrowModelError2700(exc, itemId));
            ktayok.fubqia(exc, "PDTX_ADM_POLCY_NEX", () => qwqhki.cwibgb(exc, itemId));
            // The not-assigned code is raised through the error of the item's type, mirroring the
            // already-assigned case in QualificationAssignmentSet.
            if (itemType == AuthorizedItemType.Object)
            {
                ktayok.fubqia(exc, "PDTX_ADM_QLASS_NEX", () => qwqhki.cwibgb(exc, itemId));
            }
            else if (itemType == AuthorizedItemType.Folder)
            {
                ktayok.fubqia(exc, "PDTX_ADM_QLASS_NEX", () => ExceptionHelper.ThrowModelError2700(exc, itemId));
            }
            else if (itemType == AuthorizedItemType.Policy)
            {
                ktayok.fubqia(exc, "PDTX_ADM_QLASS_NEX", () => qwqhki.cwibgb(exc, itemId));
            }
            ktayok.fubqib(exc);
        }
        finally
        {
            ReleaseConnectionInternally(dbConnection);
        }
    }

    /// <summary>
    /// Check if authorized item is assigned a given qualification.
    /// </summary>
    /// <param name="itemType">
    /// Type of the authorized item: Can be user, folder or object.
    /// </param>
    /// <param name="itemId">
    /// This is the identity of the authorized item:
    /// User: itemId := Party ID
    /// Folder: itemId := Folder ID
    /// Object: itemId := Object ID
    /// </param>
    /// <param name="userName">
    /// The user's name for which the qualification should be queried
    /// to find out if it is assigned.
    /// </param>
    /// <param name="qualiId">
    /// The qualification to search for.
    /// </param>
    /// <param name="isQualified">
    /// Whether the qualification is assigned to the item.
    /// </param>
    public void QualificationAssignmentGet(AuthorizedItemType itemType, string itemId, string userName, string qualiId, out bool isQualified)
    {
        // --- Check and prepare parameters
        TraceFncApi();
        qwqhki.cwiber("itemId", itemId);
        qwqhki.cwiber("userName", userName);
        qwqhki.cwiber("qualiId", qualiId);
        // Unlike the set and remove methods, this query requires the policy administration
        // privilege instead of the plain check used there.
        ExecuteRegisteredPreCommitAction(ktayop.eoxhro);

        // No party ID is taken here; the user is matched by name in the procedure.
        int p_qualiid = ktayok.fubqht(qualiId, qwqhki.cwibgw);
        int p_itemid2 = -1;
        if (itemType == AuthorizedItemType.Object)
        {
            p_itemid2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
        }
        else if (itemType == AuthorizedItemType.Folder)
        {
            p_itemid2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowModelError2700(null, v));
        }
        else if (itemType == AuthorizedItemType.Policy)
        {
            p_itemid2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
        }
        else
        {
            qwqhkm.gpnvzf(null, $"Unsupported item type [{itemType}]");
        }

        // --- Execute
        isQualified = false;
        NpgsqlConnection dbConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand dbCommand = CreateSqlCommand(dbConnection, "up_spdm_qlass_get");
            AddInputParam(dbCommand, "p_username", Varchar128Param2, userName);
            AddInputParam(dbCommand, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));
            AddInputParam(dbCommand, "p_itemid2", IntegerParam1, p_itemid2);
            AddInputParam(dbCommand, "p_qualiid", IntegerParam1, p_qualiid);
            NpgsqlParameter pOutIsQualified = AddOutputParam(dbCommand, "p_qualified", BooleanParam);
            OpenConnectionInternally(dbConnection);
            dbCommand.ExecuteNonQuery();
            // The procedure must always set this output; a NULL would fail the cast.
            isQualified = (bool)pOutIsQualified.Value;
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (System.Exception exc)
        {
            ktayok.fubqib(exc);
        }
        finally
        {
            ReleaseConnectionInternally(dbConnection);
        }
    }

    /// <summary>
    /// Get list of all assigned qualifications
    /// </summary>
    /// <param name="itemType">
    /// Type of the authorized item: Can be user, folder or object.
    /// </param>
    /// <param name="itemId">
    /// This is the identity of the authorized item:
    /// User: itemId := Party ID
    /// Folder: itemId := Folder ID
    /// Object: itemId := Object ID
    /// </param>
    /// <param name="aQualifications">
    /// Array of assigned qualifications.
    /// </param>
    public void QualificationAssignmentGetList(AuthorizedItemType itemType, string itemId, out QualificationAssignmentRecord[] aQualifications)
    {
        // --- Check and prepare parameters
        TraceFncApi();
        qwqhki.cwiber("itemId", itemId);

        // Type dispatch matches the other assignment methods; the privilege check is the plain
        // one, so any caller passing it may list assignments.
        int p_itemid2 = -1;
        if (itemType == AuthorizedItemType.Object)
        {
            p_itemid2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
        }
        else if (itemType == AuthorizedItemType.Folder)
        {
            p_itemid2 = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowModelError2700(null, v));
        }
        else if (itemType == AuthorizedItemType.Policy)
        {
            p_itemid2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
        }
        else
        {
            qwqhkm.gpnvzf(null, $"Unsupported item type [{itemType}]");
        }

        // --- Execute
        System.Collections.Generic.List<QualificationAssignmentRecord> qualifications = new System.Collections.Generic.List<QualificationAssignmentRecord>();
        NpgsqlConnection dbConnection = CreateConnectionInternally();
        try
        {
            NpgsqlCommand dbCommand = CreateSqlCommand(dbConnection, "up_spdm_qlass_getlist");
            AddInputParam(dbCommand, "p_itemtype", Char10Param5, ktayok.fubqhp(itemType));
            AddInputParam(dbCommand, "p_itemid2", IntegerParam1, p_itemid2);
            OpenConnectionInternally(dbConnection);
            using (NpgsqlDataReader dbReader = dbCommand.ExecuteReader())
            {
                while (dbReader.Read())
                {
                    QualificationAssignmentRecord sItem = new QualificationAssignmentRecord();
                    // Item type and ID are copied from the input instead of read back, so each
                    // record carries exactly the caller's strings.
                    sItem.ItemType = itemType;
                    sItem.ItemId = itemId;
                    sItem.PartyId = dbReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                    sItem.PartyName = dbReader.GetString(1);
                    // The party type column is a fixed-width character value; trailing padding is
                    // removed before it is mapped to a party type.
                    sItem.PartyType = ktayok.fubqhn(dbReader.GetString(2).TrimEnd());
                    // Columns 0 to 5 are party ID, party name, party type, qualification ID,
                    // qualification name and qualification display name, in that order.
                    sItem.QualificationId = dbReader.GetInt32(3).ToString(CultureInfo.InvariantCulture);
                    sItem.QualificationName = dbReader.GetString(4);
                    sItem.QualificationDisplayName = dbReader.GetString(5);
                    qualifications.Add(sItem);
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
        catch (System.Exception exc)
        {
            ktayok.fubqib(exc);
        }
        finally
        {
            ReleaseConnectionInternally(dbConnection);
        }
        aQualifications = qualifications.ToArray();
    }

    /// <summary>
    /// Check if authorized item is assigned a given qualification via a policy.
    /// </summary>
    /// <param name="itemType">
    /// Type of the authorized item: Only objects are supported.
    /// </param>
    /// <param name="itemId">
    /// This is the identity of the authorized item:
    /// Object: itemId := Object ID
    /// </param>
    /// <param name="userName">
    /// The user's name for which the qualification should be queried
    /// to find out if it is assigned.
    /// </param>
    /// <param name="ignoreMemberships">
    /// Whether only direct assignments to the user are considered,
    /// ignoring group memberships.
    /// </param>
    /// <param name="aQualiIds">
    /// The IDs of the qualifications to search for.
    /// </param>
    /// <param name="isQualified">
    /// Whether the qualification is assigned to the item.
    /// </param>
    public void PolicyQualificationAssignmentGet(AuthorizedItemType itemType, string itemId, string userName, bool ignoreMemberships, string[] aQualiIds, out bool isQualified)
    {
        // --- Check and prepare parameters
        TraceFncApi();
        qwqhki.cwiber("itemId", itemId);
        qwqhki.cwiber("userName", userName);
        // The array itself must be non-empty per the true flag, and each entry is checked with the
        // qualification-ID error as its callback.
        qwqhki.cwibes("aQualiIds", aQualiIds, true, (id, no) => qwqhki.cwiber("aQualiIds", id, true));
        ExecuteRegisteredPreCommitAction(ktayop.eoxhro);

        // All IDs are parsed up front so a malformed entry fails before any connection is opened.
        int[] qualiIds = aQualiIds
            .Select(id => ktayok.fubqht(id, qwqhki.cwibgw))
            .ToArray();
        int p_itemid2 = -1;
        // Only objects are supported here: the SQL below matches the ID against the objects of
        // the policies.
        if (itemType == AuthorizedItemType.Object)
        {
            p_itemid2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
        }
        else
        {
            qwqhkm.gpnvzf(null, $"Unsupported item type [{itemType}]");
        }

        // --- Execute

        isQualified = false;
        NpgsqlConnection dbConnection = CreateConnectionInternally();
        try
        {
            // A plain command is used instead of a procedure because the query shape depends on
            // ignoreMemberships.
            NpgsqlCommand dbCommand = CreateBlankSqlCommand(dbConnection);
            // Executing a stored procedure to calculate this turned out to be
            // too complicated, therefore we build ourselves.
            dbCommand.CommandText =
                "SELECT\n" +
                "      po.c_policyid\n" +
                "FROM  t_policy_obj_ass po\n" +
                "WHERE po.c_objid = @objid\n" +
                "AND   po.c_policyid IN\n" +
                "  ( SELECT qla.c_policyid\n" +
                "    FROM  t_pol_qlass qla\n" +
                    (ignoreMemberships
                        ? "    INNER JOIN t_partyinfo pyi ON qla.c_partyid  = pyi.c_id\n"
                        : "    INNER JOIN t_member_cache mc ON qla.c_partyid = mc.c_partyid\n" +
                          "    INNER JOIN t_partyinfo pyi ON mc.c_userid  = pyi.c_id\n") +
                "    WHERE qla.c_qualiid " + qwqhki.cwibev(qualiIds) + "\n" +
                "    AND   pyi.c_name = @username\n" +
                "  )\n" +
                "FETCH FIRST 1 ROWS ONLY";
            AddInputParam(dbCommand, "@objid", IntegerParam1, p_itemid2);
            AddInputParam(dbCommand, "@username", Varchar128Param2, userName);
            OpenConnectionInternally(dbConnection);

            // ExecuteScalar returns null when no row matches; FETCH FIRST 1 ROWS ONLY stops at the
            // first matching policy, so one hit is enough to answer true.
            object res = dbCommand.ExecuteScalar();
            // A row means some policy on the object grants one of the listed qualifications to the
            // named user, directly or, unless ignoreMemberships is set, through the member cache.
            isQualified = res != null;
        }
        catch (IceNetRuntimeException)
        {
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (System.Exception exc)
        {
            ktayok.fubqib(exc);
        }
        finally
        {
            ReleaseConnectionInternally(dbConnection);
        }
    }
}
