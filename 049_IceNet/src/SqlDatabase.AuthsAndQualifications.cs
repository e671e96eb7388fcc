/*
 * Wraps stored procedures for authorization grants, permission lookups and qualification records.
 * Each method runs the same sequence: a leading helper call, argument checks, a second helper
 * call, and conversion of string ids to integers through a delegate chosen by item type. It then
 * takes a connection, builds a command for one procedure, adds input and output parameters,
 * executes it and copies output values into out arguments. IceNetRuntimeException and
 * DatabaseImplException pass through unchanged, and any other exception goes to the shared
 * handler. The connection is handed to the finally-block helper on every exit path.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.SqlClient;
using knobesavewam = RaltaDor.IceNet.CoreImpl.Database.Sql.SqlDatabase;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

public partial class SqlDatabase : ICommandFactory, IDatabase
{
  /// <summary>
  /// Looks up an authorization item by name; the procedure reports the match only through output
  /// parameters, so no result set is read.
  /// </summary>
  public void SysAuthGetDetailsByName(string name, out bool isFound, out SysAuthItemRecord sRecord)
  {
    this.nepjchjwapuo();
    fddllecnpdik.pruifpgxhhjj(nameof (name), name, true);
    // The out values are set before any database work, so a caller that is not found still gets
    // false and an empty record rather than unassigned outputs.
    isFound = false;
    sRecord = new SysAuthItemRecord();
    SqlConnection conn = this.nepjchjwapuf();
    try
    {
      SqlCommand sqlCommand = this.nepjchjwapui(conn, "up_spdm_sys_auth_getdetail_byname");
      // Parameters made with nepjchjwapum are read back after execution, so they carry values out
      // of the procedure; @name is the only input.
      SqlParameter sqlParameter1 = this.nepjchjwapum(sqlCommand, "@id", knobesavewam.xsbynebqtoqi);
      this.nepjchjwapuk(sqlCommand, "@name", knobesavewam.xsbynebqtoqj, name);
      SqlParameter sqlParameter2 = this.nepjchjwapum(sqlCommand, "@descr", knobesavewam.xsbynebqtoqm);
      this.nepjchjwapug(conn);
      sqlCommand.ExecuteNonQuery();
      // A null @id after execution is the not-found signal, so the id, name and description are
      // filled only when it holds a value.
      isFound = !Convert.IsDBNull(sqlParameter1.Value);
      if (isFound)
      {
        // The integer key is turned into the record's string id with the invariant culture, so 42
        // becomes "42" whatever the thread culture.
        sRecord.Id = ((int) sqlParameter1.Value).ToString(CultureInfo.InvariantCulture);
        sRecord.Name = name;
        sRecord.Description = (string) sqlParameter2.Value;
      }
    }
    catch (IceNetRuntimeException ex)
    {
      // Exceptions of these two types are assumed to be already in final form and are rethrown
      // with their stack intact; only other exceptions reach the general handler.
      throw;
    }
    catch (DatabaseImplException ex)
    {
      throw;
    }
    catch (Exception ex)
    {
      knobesavewak.rwhovstgbsnh(ex);
    }
    finally
    {
      // This runs on success, rethrow and handler paths alike, so the connection from nepjchjwapuf
      // is always passed back.
      this.nepjchjwapuh(conn);
    }
  }

  /// <summary>
  /// Grants a party an authorization value on an item; both ids arrive as strings and are turned
  /// into integer keys before the procedure call.
  /// </summary>
  public void AuthAdd(AuthorizedItemType itemType, string itemId, string partyId, int authorization)
  {
    // The ids are kept on a scope object because the error-mapping delegates built below are
    // instance methods of that object, and the caught exception is stored there too.
    knobesavewam.qvybcvumwlkc scope = new knobesavewam.qvybcvumwlkc()
    {
      faxslpqjfhcp = partyId,
      faxslpqjfhcq = itemId
    };
    this.nepjchjwapuo();
    fddllecnpdik.pruifpgxhhjj("itemId", scope.faxslpqjfhcq, true);
    fddllecnpdik.pruifpgxhhjj("partyId", scope.faxslpqjfhcp, true);
    this.nepjchjwapup();
    // The party id is always converted with the party delegate; the item id below uses the same
    // one only when the item type is Party.
    int partyIdNum = knobesavewak.rwhovstgbsmz(scope.faxslpqjfhcp, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhli));
    // Stays -1 only if the type is unsupported and the reporting call returns instead of throwing.
    int itemIdNum = -1;
    // Each supported item type picks its own delegate for the conversion, so one numeric string
    // such as "12" is checked against the kind of item named by itemType.
    if (itemType == AuthorizedItemType.Folder)
      itemIdNum = knobesavewak.rwhovstgbsmz(scope.faxslpqjfhcq, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkp));
    else if (itemType == AuthorizedItemType.Object)
      itemIdNum = knobesavewak.rwhovstgbsmz(scope.faxslpqjfhcq, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkt));
    else if (itemType == AuthorizedItemType.Package)
      itemIdNum = knobesavewak.rwhovstgbsmz(scope.faxslpqjfhcq, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhju));
    else if (itemType == AuthorizedItemType.Party)
      itemIdNum = knobesavewak.rwhovstgbsmz(scope.faxslpqjfhcq, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhli));
    else if (itemType == AuthorizedItemType.Policy)
      itemIdNum = knobesavewak.rwhovstgbsmz(scope.faxslpqjfhcq, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhma));
    else if (itemType == AuthorizedItemType.Profile)
      itemIdNum = knobesavewak.rwhovstgbsmz(scope.faxslpqjfhcq, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhlm));
    else
      fddllecnpdio.ovdrvuahggnz(null, string.Format("Unsupported authorized item type [{0}]", itemType));
    // All validation and id conversion finish before a connection is taken, so bad input never
    // takes a connection.
    SqlConnection conn = this.nepjchjwapuf();
    try
    {
      SqlCommand sqlCommand = this.nepjchjwapui(conn, "up_spdm_auth_add");
      this.nepjchjwapuk(sqlCommand, "@partyid", knobesavewam.xsbynebqtoqi, partyIdNum);
      // The enum goes through rwhovstgbsmv before binding, so the procedure receives that
      // converted value rather than the enum itself.
      this.nepjchjwapuk(sqlCommand, "@itemtype", knobesavewam.xsbynebqtoru, knobesavewak.rwhovstgbsmv(itemType));
      this.nepjchjwapuk(sqlCommand, "@itemid2", knobesavewam.xsbynebqtoqi, itemIdNum);
      this.nepjchjwapuk(sqlCommand, "@auth", knobesavewam.xsbynebqtors, authorization);
      this.nepjchjwapug(conn);
      sqlCommand.ExecuteNonQuery();
    }
    catch (IceNetRuntimeException ex)
    {
      throw;
    }
    catch (DatabaseImplException ex)
    {
      throw;
    }
    catch (Exception ex)
    {
      // Each code string below is paired with a delegate on the scope, and all seven pairs are
      // tried against the same stored exception before it goes to the general handler.
      scope.faxslpqjfhcr = ex;
      knobesavewak.rwhovstgbsng(scope.faxslpqjfhcr, "PDTX_ADM_PTYAU_NEX", new knobesavewak.frtoolymkgfq(scope.qyxgvidwegri));
      knobesavewak.rwhovstgbsng(scope.faxslpqjfhcr, "PDTX_INS_OBJCT_NEX", new knobesavewak.frtoolymkgfq(scope.qyxgvidwegrj));
      knobesavewak.rwhovstgbsng(scope.faxslpqjfhcr, "PDTX_INS_FOLDR_NEX", new knobesavewak.frtoolymkgfq(scope.qyxgvidwegrk));
      knobesavewak.rwhovstgbsng(scope.faxslpqjfhcr, "PDTX_SCM_PACKG_NEX", new knobesavewak.frtoolymkgfq(scope.qyxgvidwegrl));
      knobesavewak.rwhovstgbsng(scope.faxslpqjfhcr, "PDTX_ADM_PARTY_NEX", new knobesavewak.frtoolymkgfq(scope.qyxgvidwegrm));
      knobesavewak.rwhovstgbsng(scope.faxslpqjfhcr, "PDTX_ADM_FNCTN_NEX", new knobesavewak.frtoolymkgfq(scope.qyxgvidwegrn));
      knobesavewak.rwhovstgbsng(scope.faxslpqjfhcr, "PDTX_ADM_POLCY_NEX", new knobesavewak.frtoolymkgfq(scope.qyxgvidwegro));
      knobesavewak.rwhovstgbsnh(scope.faxslpqjfhcr);
    }
    finally
    {
      this.nepjchjwapuh(conn);
    }
  }

  /// <summary>
  /// Removes a party's authorization on an item; id conversion matches AuthAdd, with an extra guard
  /// for profiles.
  /// </summary>
  public void AuthRemove(AuthorizedItemType itemType, string itemId, string partyId)
  {
    knobesavewam.qvybcvumwlkd scope = new knobesavewam.qvybcvumwlkd()
    {
      ydrlmnapkyxj = partyId,
      ydrlmnapkyxk = itemId
    };
    this.nepjchjwapuo();
    fddllecnpdik.pruifpgxhhjj("itemId", scope.ydrlmnapkyxk, true);
    fddllecnpdik.pruifpgxhhjj("partyId", scope.ydrlmnapkyxj, true);
    this.nepjchjwapup();
    int partyIdNum = knobesavewak.rwhovstgbsmz(scope.ydrlmnapkyxj, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhli));
    int itemIdNum = -1;
    if (itemType == AuthorizedItemType.Folder)
      itemIdNum = knobesavewak.rwhovstgbsmz(scope.ydrlmnapkyxk, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkp));
    else if (itemType == AuthorizedItemType.Object)
      itemIdNum = knobesavewak.rwhovstgbsmz(scope.ydrlmnapkyxk, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkt));
    else if (itemType == AuthorizedItemType.Package)
      itemIdNum = knobesavewak.rwhovstgbsmz(scope.ydrlmnapkyxk, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhju));
    else if (itemType == AuthorizedItemType.Party)
      itemIdNum = knobesavewak.rwhovstgbsmz(scope.ydrlmnapkyxk, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhli));
    else if (itemType == AuthorizedItemType.Policy)
      itemIdNum = knobesavewak.rwhovstgbsmz(scope.ydrlmnapkyxk, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhma));
    else if (itemType == AuthorizedItemType.Profile)
      itemIdNum = knobesavewak.rwhovstgbsmz(scope.ydrlmnapkyxk, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhlm));
    else
      fddllecnpdio.ovdrvuahggnz(null, string.Format("Unsupported authorized item type [{0}]", itemType));
    // Only profiles get the guard: the item is looked up, and if it is "System.All" and the party
    // is "Administrators" the removal is refused before any connection is taken.
    if (itemType == AuthorizedItemType.Profile)
    {
      bool isFound;
      SysAuthItemRecord sRecord;
      this.SysAuthGetDetails(scope.ydrlmnapkyxk, out isFound, out sRecord);
      // Both conditions must hold; removing "System.All" from any other party, or another profile
      // from "Administrators", goes ahead.
      if (isFound && sRecord.Name == "System.All")
      {
        PartyRecord party;
        this.PartyGetDetails(scope.ydrlmnapkyxj, out isFound, out party);
        if (isFound && party.Name == "Administrators")
          fddllecnpdik.pruifpgxhhjq(null, "Cannot remove [System.All] from [Administrators]");
      }
    }
    SqlConnection conn = this.nepjchjwapuf();
    try
    {
      SqlCommand sqlCommand = this.nepjchjwapui(conn, "up_spdm_auth_remove");
      this.nepjchjwapuk(sqlCommand, "@partyid", knobesavewam.xsbynebqtoqi, partyIdNum);
      this.nepjchjwapuk(sqlCommand, "@itemtype", knobesavewam.xsbynebqtoru, knobesavewak.rwhovstgbsmv(itemType));
      this.nepjchjwapuk(sqlCommand, "@itemid2", knobesavewam.xsbynebqtoqi, itemIdNum);
      this.nepjchjwapug(conn);
      sqlCommand.ExecuteNonQuery();
    }
    catch (IceNetRuntimeException ex)
    {
      throw;
    }
    catch (DatabaseImplException ex)
    {
      throw;
    }
    catch (Exception ex)
    {
      scope.ydrlmnapkyxl = ex;
      // The same seven code and delegate pairs as in AuthAdd, this time bound to this method's own
      // scope object.
      knobesavewak.rwhovstgbsng(scope.ydrlmnapkyxl, "PDTX_ADM_PTYAU_NEX", new knobesavewak.frtoolymkgfq(scope.bfdfotubkfrt));
      knobesavewak.rwhovstgbsng(scope.ydrlmnapkyxl, "PDTX_INS_OBJCT_NEX", new knobesavewak.frtoolymkgfq(scope.bfdfotubkfru));
      knobesavewak.rwhovstgbsng(scope.ydrlmnapkyxl, "PDTX_INS_FOLDR_NEX", new knobesavewak.frtoolymkgfq(scope.bfdfotubkfrv));
      knobesavewak.rwhovstgbsng(scope.ydrlmnapkyxl, "PDTX_SCM_PACKG_NEX", new knobesavewak.frtoolymkgfq(scope.bfdfotubkfrw));
      knobesavewak.rwhovstgbsng(scope.ydrlmnapkyxl, "PDTX_ADM_PARTY_NEX", new knobesavewak.frtoolymkgfq(scope.bfdfotubkfrx));
      knobesavewak.rwhovstgbsng(scope.ydrlmnapkyxl, "PDTX_ADM_FNCTN_NEX", new knobesavewak.frtoolymkgfq(scope.bfdfotubkfry));
      knobesavewak.rwhovstgbsng(scope.ydrlmnapkyxl, "PDTX_ADM_POLCY_NEX", new knobesavewak.frtoolymkgfq(scope.bfdfotubkfrz));
      knobesavewak.rwhovstgbsnh(scope.ydrlmnapkyxl);
    }
    finally
    {
      this.nepjchjwapuh(conn);
    }
  }

  public void AuthGet(AuthorizedItemType itemType, string itemId, string userName, out int authorization)
  {
    this.nepjchjwapuo();
    fddllecnpdik.pruifpgxhhjj("itemId", itemId, true);
    fddllecnpdik.pruifpgxhhjj("userName", userName, true);
    // Lookups call nepjchjwapur with this flag where the write methods call nepjchjwapup.
    this.nepjchjwapur(knobesavewap.fbggowrivtjg);
    int itemIdNum = -1;
    if (itemType == AuthorizedItemType.Folder)
      itemIdNum = knobesavewak.rwhovstgbsmz(itemId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkp));
    else if (itemType == AuthorizedItemType.Object)
      itemIdNum = knobesavewak.rwhovstgbsmz(itemId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkt));
    else if (itemType == AuthorizedItemType.Package)
      itemIdNum = knobesavewak.rwhovstgbsmz(itemId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhju));
    else if (itemType == AuthorizedItemType.Party)
      itemIdNum = knobesavewak.rwhovstgbsmz(itemId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhli));
    else if (itemType == AuthorizedItemType.Policy)
      itemIdNum = knobesavewak.rwhovstgbsmz(itemId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhma));
    else if (itemType == AuthorizedItemType.Profile)
      itemIdNum = knobesavewak.rwhovstgbsmz(itemId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhlm));
    else
      fddllecnpdio.ovdrvuahggnz(null, string.Format("Unsupported authorized item type [{0}]", itemType));
    // Zero is the value the caller sees if the handler below returns without throwing.
    authorization = 0;
    SqlConnection conn = this.nepjchjwapuf();
    try
    {
      SqlCommand sqlCommand = this.nepjchjwapui(conn, "up_spdm_auth_get");
      this.nepjchjwapuk(sqlCommand, "@username", knobesavewam.xsbynebqtoqw, userName);
      this.nepjchjwapuk(sqlCommand, "@itemtype", knobesavewam.xsbynebqtoru, knobesavewak.rwhovstgbsmv(itemType));
      this.nepjchjwapuk(sqlCommand, "@itemid2", knobesavewam.xsbynebqtoqi, itemIdNum);
      SqlParameter sqlParameter = this.nepjchjwapum(sqlCommand, "@auth", knobesavewam.xsbynebqtors);
      this.nepjchjwapug(conn);
      sqlCommand.ExecuteNonQuery();
      // The output is cast straight to int, so a value from the procedure comes back unchanged,
      // for example 7 stays 7.
      authorization = (int) sqlParameter.Value;
    }
    catch (IceNetRuntimeException ex)
    {
      throw;
    }
    catch (DatabaseImplException ex)
    {
      throw;
    }
    catch (Exception ex)
    {
      knobesavewak.rwhovstgbsnh(ex);
    }
    finally
    {
      this.nepjchjwapuh(conn);
    }
  }

  /// <summary>
  /// A narrower variant of AuthGet that runs a separate procedure; only Object items are accepted.
  /// </summary>
  public void PolicyAuthGet(AuthorizedItemType itemType, string itemId, string userName, out int authLevel)
  {
    this.nepjchjwapuo();
    fddllecnpdik.pruifpgxhhjj("itemId", itemId, true);
    fddllecnpdik.pruifpgxhhjj("userName", userName, true);
    this.nepjchjwapur(knobesavewap.fbggowrivtjg);
    int itemIdNum = -1;
    // Any other type, even one that AuthGet supports, goes to the unsupported-type report.
    if (itemType == AuthorizedItemType.Object)
      itemIdNum = knobesavewak.rwhovstgbsmz(itemId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkt));
    else
      fddllecnpdio.ovdrvuahggnz(null, string.Format("Unsupported authorized item type [{0}]", itemType));
    authLevel = 0;
    SqlConnection conn = this.nepjchjwapuf();
    try
    {
      SqlCommand sqlCommand = this.nepjchjwapui(conn, "up_spdm_policyauth_get");
      this.nepjchjwapuk(sqlCommand, "@username", knobesavewam.xsbynebqtoqw, userName);
      this.nepjchjwapuk(sqlCommand, "@itemtype", knobesavewam.xsbynebqtoru, knobesavewak.rwhovstgbsmv(itemType));
      this.nepjchjwapuk(sqlCommand, "@itemid2", knobesavewam.xsbynebqtoqi, itemIdNum);
      SqlParameter sqlParameter = this.nepjchjwapum(sqlCommand, "@auth", knobesavewam.xsbynebqtors);
      this.nepjchjwapug(conn);
      sqlCommand.ExecuteNonQuery();
      authLevel = (int) sqlParameter.Value;
    }
    catch (IceNetRuntimeException ex)
    {
      throw;
    }
    catch (DatabaseImplException ex)
    {
      throw;
    }
    catch (Exception ex)
    {
      knobesavewak.rwhovstgbsnh(ex);
    }
    finally
    {
      this.nepjchjwapuh(conn);
    }
  }

  /// <summary>
  /// Looks up authorization by item name instead of id, so no type-specific id conversion is done;
  /// the type is still sent so the procedure can resolve the name.
  /// </summary>
  public void AuthGetByName(AuthorizedItemType itemType, string itemName, string userName, out int authorization)
  {
    this.nepjchjwapuo();
    fddllecnpdik.pruifpgxhhjj("itemName", itemName, true);
    fddllecnpdik.pruifpgxhhjj("userName", userName, true);
    this.nepjchjwapur(knobesavewap.fbggowrivtjg);
    // Zero is the default if execution fails and the handler returns.
    authorization = 0;
    SqlConnection conn = this.nepjchjwapuf();
    try
    {
      SqlCommand sqlCommand = this.nepjchjwapui(conn, "up_spdm_auth_get_byname");
      this.nepjchjwapuk(sqlCommand, "@username", knobesavewam.xsbynebqtoqw, userName);
      this.nepjchjwapuk(sqlCommand, "@itemtype", knobesavewam.xsbynebqtoru, knobesavewak.rwhovstgbsmv(itemType));
      this.nepjchjwapuk(sqlCommand, "@itemname", knobesavewam.xsbynebqtoqj, itemName);
      SqlParameter sqlParameter = this.nepjchjwapum(sqlCommand, "@auth", knobesavewam.xsbynebqtors);
      this.nepjchjwapug(conn);
      sqlCommand.ExecuteNonQuery();
      authorization = (int) sqlParameter.Value;
    }
    catch (IceNetRuntimeException ex)
    {
      throw;
    }
    catch (DatabaseImplException ex)
    {
      throw;
    }
    catch (Exception ex)
    {
      knobesavewak.rwhovstgbsnh(ex);
    }
    finally
    {
      this.nepjchjwapuh(conn);
    }
  }

  /// <summary>
  /// Lists every party authorization on one item; no caller or user check is made here beyond the
  /// leading helper call.
  /// </summary>
  public void AuthGetList(AuthorizedItemType itemType, string itemId, out AuthRecord[] aAuthorizations)
  {
    this.nepjchjwapuo();
    fddllecnpdik.pruifpgxhhjj("itemId", itemId, true);
    int itemIdNum = -1;
    if (itemType == AuthorizedItemType.Folder)
      itemIdNum = knobesavewak.rwhovstgbsmz(itemId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkp));
    else if (itemType == AuthorizedItemType.Object)
      itemIdNum = knobesavewak.rwhovstgbsmz(itemId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhkt));
    else if (itemType == AuthorizedItemType.Package)
      itemIdNum = knobesavewak.rwhovstgbsmz(itemId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhju));
    else if (itemType == AuthorizedItemType.Party)
      itemIdNum = knobesavewak.rwhovstgbsmz(itemId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhli));
    else if (itemType == AuthorizedItemType.Policy)
      itemIdNum = knobesavewak.rwhovstgbsmz(itemId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhma));
    else if (itemType == AuthorizedItemType.Profile)
      itemIdNum = knobesavewak.rwhovstgbsmz(itemId, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhlm));
    else
      fddllecnpdio.ovdrvuahggnz(null, string.Format("Unsupported authorized item type [{0}]", itemType));
    // Rows are gathered in a list and turned into an array only after the finally block, so an
    // item with no grants yields an empty array, not null.
    List<AuthRecord> authRecordList = new List<AuthRecord>();
    SqlConnection conn = this.nepjchjwapuf();
    try
    {
      SqlCommand sqlCommand = this.nepjchjwapui(conn, "up_spdm_auth_getlist");
      this.nepjchjwapuk(sqlCommand, "@itemtype", knobesavewam.xsbynebqtoru, knobesavewak.rwhovstgbsmv(itemType));
      this.nepjchjwapuk(sqlCommand, "@itemid2", knobesavewam.xsbynebqtoqi, itemIdNum);
      this.nepjchjwapug(conn);
      // The reader is disposed by the using block before the finally helper runs on the
      // connection.
      using (SqlDataReader sqlDataReader = sqlCommand.ExecuteReader())
      {
        while (sqlDataReader.Read())
        {
          AuthRecord authRecord = new AuthRecord();
          authRecord.ItemType = itemType;
          authRecord.ItemId = itemId;
          // Columns are read by position: 0 party key, 1 party name, 2 party type text, 3
          // authorization; the procedure's column order must match.
          authRecord.PartyId = sqlDataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
          authRecord.PartyName = sqlDataReader.GetString(1);
          // Trailing whitespace is trimmed before the type text is converted, so "Group   " and
          // "Group" give the same result.
          authRecord.PartyType = knobesavewak.rwhovstgbsmt(sqlDataReader.GetString(2).TrimEnd());
          authRecord.Authorization = sqlDataReader.GetInt32(3);
          authRecordList.Add(authRecord);
        }
      }
    }
    catch (IceNetRuntimeException ex)
    {
      throw;
    }
    catch (DatabaseImplException ex)
    {
      throw;
    }
    catch (Exception ex)
    {
      knobesavewak.rwhovstgbsnh(ex);
    }
    finally
    {
      this.nepjchjwapuh(conn);
    }
    aAuthorizations = authRecordList.ToArray();
  }

  public void QualificationCreate(string name, string displayName, string description, out string id)
  {
    knobesavewam.qvybcvumwlke scope = new knobesavewam.qvybcvumwlke()
    {
      nqxifyslafuc = name
    };
    this.nepjchjwapuo();
    fddllecnpdik.pruifpgxhhjj("name", scope.nqxifyslafuc, true);
    fddllecnpdik.pruifpgxhhjj("displayName", displayName, true);
    // The description goes through pruifpgxhhji rather than the required-value check used for the
    // name and display name.
    fddllecnpdik.pruifpgxhhji("description", description);
    this.nepjchjwapup();
    // Names in the "System." namespace are refused: "System.Audit" is blocked, while "SystemAudit"
    // passes because it lacks the dot.
    if (scope.nqxifyslafuc.StartsWith("System."))
      fddllecnpdik.pruifpgxhhjq(null, "Cannot create qualification in namespace 'System'");
    // The id starts empty, so a caller sees "" if the handler returns without throwing.
    id = "";
    SqlConnection conn = this.nepjchjwapuf();
    try
    {
      SqlCommand sqlCommand = this.nepjchjwapui(conn, "up_spdm_quali_create");
      this.nepjchjwapuk(sqlCommand, "@name", knobesavewam.xsbynebqtoqj, scope.nqxifyslafuc);
      this.nepjchjwapuk(sqlCommand, "@dispname", knobesavewam.xsbynebqtoqk, displayName);
      this.nepjchjwapuk(sqlCommand, "@descr", knobesavewam.xsbynebqtoqm, description);
      SqlParameter sqlParameter = this.nepjchjwapum(sqlCommand, "@id", knobesavewam.xsbynebqtoqi);
      this.nepjchjwapug(conn);
      sqlCommand.ExecuteNonQuery();
      // A new key such as 17 is returned as "17" using the invariant culture.
      id = ((int) sqlParameter.Value).ToString(CultureInfo.InvariantCulture);
    }
    catch (IceNetRuntimeException ex)
    {
      throw;
    }
    catch (DatabaseImplException ex)
    {
      throw;
    }
    catch (Exception ex)
    {
      scope.nqxifyslafud = ex;
      // Only one error code is mapped here, then the exception goes to the general handler.
      knobesavewak.rwhovstgbsng(scope.nqxifyslafud, "PDTX_ADM_QUALI_AEX", new knobesavewak.frtoolymkgfq(scope.npyecdgyakto));
      knobesavewak.rwhovstgbsnh(scope.nqxifyslafud);
    }
    finally
    {
      this.nepjchjwapuh(conn);
    }
  }

  /// <summary>
  /// Updates a qualification's name, display name and description by id, after checking that the
  /// record exists and is outside the reserved namespace.
  /// </summary>
  public void QualificationUpdate(string id, string name, string displayName, string description)
  {
    knobesavewam.qvybcvumwlkf scope = new knobesavewam.qvybcvumwlkf()
    {
      wvwgwddvgjqj = id,
      wvwgwddvgjqk = name
    };
    this.nepjchjwapuo();
    fddllecnpdik.pruifpgxhhjj("id", scope.wvwgwddvgjqj, true);
    fddllecnpdik.pruifpgxhhjj("name", scope.wvwgwddvgjqk, true);
    fddllecnpdik.pruifpgxhhjj("displayName", displayName, true);
    fddllecnpdik.pruifpgxhhji("description", description);
    this.nepjchjwapup();
    bool isFound;
    QualificationRecord qRecord;
    // The existing record is read first because the namespace rule applies to its stored name as
    // well as to the new name.
    this.QualificationGetDetails(scope.wvwgwddvgjqj, out isFound, out qRecord);
    if (!isFound)
      fddllecnpdik.pruifpgxhhlo(null, scope.wvwgwddvgjqj);
    // Both directions are blocked: renaming "Custom.A" to "System.A" fails on the new name, and
    // any change to "System.B" fails on the stored one.
    if (scope.wvwgwddvgjqk.StartsWith("System.") || qRecord.Name.StartsWith("System."))
      fddllecnpdik.pruifpgxhhjq(null, "Cannot modify qualifications in namespace 'System'");
    // The id is converted only after the lookup, and the not-found delegate passed here is the
    // same call used when the lookup misses.
    int idNum = knobesavewak.rwhovstgbsmz(scope.wvwgwddvgjqj, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhlo));
    SqlConnection conn = this.nepjchjwapuf();
    try
    {
      SqlCommand sqlCommand = this.nepjchjwapui(conn, "up_spdm_quali_update");
      this.nepjchjwapuk(sqlCommand, "@id", knobesavewam.xsbynebqtoqi, idNum);
      this.nepjchjwapuk(sqlCommand, "@name", knobesavewam.xsbynebqtoqj, scope.wvwgwddvgjqk);
      this.nepjchjwapuk(sqlCommand, "@dispname", knobesavewam.xsbynebqtoqk, displayName);
      this.nepjchjwapuk(sqlCommand, "@descr", knobesavewam.xsbynebqtoqm, description);
      this.nepjchjwapug(conn);
      sqlCommand.ExecuteNonQuery();
    }
    catch (IceNetRuntimeException ex)
    {
      throw;
    }
    catch (DatabaseImplException ex)
    {
      throw;
    }
    catch (Exception ex)
    {
      scope.wvwgwddvgjql = ex;
      knobesavewak.rwhovstgbsng(scope.wvwgwddvgjql, "PDTX_ADM_QUALI_NEX", new knobesavewak.frtoolymkgfq(scope.kmmytothpntq));
      knobesavewak.rwhovstgbsng(scope.wvwgwddvgjql, "PDTX_ADM_QUALI_AEX", new knobesavewak.frtoolymkgfq(scope.kmmytothpntr));
      knobesavewak.rwhovstgbsnh(scope.wvwgwddvgjql);
    }
    finally
    {
      this.nepjchjwapuh(conn);
    }
  }

  /// <summary>
  /// Deletes a qualification by id after confirming it exists and is not in the reserved namespace.
  /// </summary>
  public void QualificationDelete(string id)
  {
    knobesavewam.qvybcvumwlkg scope = new knobesavewam.qvybcvumwlkg()
    {
      jqdvptepjtsq = id
    };
    this.nepjchjwapuo();
    fddllecnpdik.pruifpgxhhjj("id", scope.jqdvptepjtsq, true);
    this.nepjchjwapup();
    bool isFound;
    QualificationRecord qRecord;
    this.QualificationGetDetails(scope.jqdvptepjtsq, out isFound, out qRecord);
    if (!isFound)
      fddllecnpdik.pruifpgxhhlo(null, scope.jqdvptepjtsq);
    // Only the stored name is checked, since delete takes no new name.
    if (qRecord.Name.StartsWith("System."))
      fddllecnpdik.pruifpgxhhjq(null, "Cannot delete qualifications in namespace 'System'");
    // The string id becomes the integer key only after both checks pass, so a refused delete never
    // reaches the connection.
    int idNum = knobesavewak.rwhovstgbsmz(scope.jqdvptepjtsq, new knobesavewak.frtoolymkgfp(fddllecnpdik.pruifpgxhhlo));
    SqlConnection conn = this.nepjchjwapuf();
    try
    {
      SqlCommand sqlCommand = this.nepjchjwapui(conn, "up_spdm_quali_delete");
      this.nepjchjwapuk(sqlCommand, "@id", knobesavewam.xsbynebqtoqi, idNum);
      this.nepjchjwapug(conn);
      sqlCommand.ExecuteNonQuery();
    }
    catch (IceNetRuntimeException ex)
    {
      throw;
    }
    catch (DatabaseImplException ex)
    {
      throw;
    }
    catch (Exception ex)
    {
      scope.jqdvptepjtsr = ex;
      knobesavewak.rwhovstgbsng(scope.jqdvptepjtsr, "PDTX_ADM_QUALI_NEX", new knobesavewak.frtoolymkgfq(scope.lqfvpuuunrep));
      knobesavewak.rwhovstgbsnh(scope.jqdvptepjtsr);
    }
    finally
    {
      this.nepjchjwapuh(conn);
    }
  }
}
