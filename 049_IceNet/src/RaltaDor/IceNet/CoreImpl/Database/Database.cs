namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
  #region Namespace Imports

  using Microsoft.Data.SqlClient;
  using RaltaDor.IceNet.Core.Base;
  using RaltaDor.IceNet.Core.Database;
  using RaltaDor.IceNet.Core.Database.Implementation;
  using RaltaDor.IceNet.Core.Database.Query;
  using RaltaDor.IceNet.Core.Runtime;
  using RaltaDor.IceNet.Core.Runtime.Localization;
  using RaltaDor.IceNet.Core.Model;
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.IO;

  using Support = RaltaDor.IceNet.CoreImpl.Database.Implementation.Support;

  #endregion Namespace Imports

  /// <summary>
  /// This implementation specifig interface implements the database facade a for specified
  /// database.
  /// </summary>
  public partial class SqlDatabase : IDatabase, ICommandFactory
  {
    #region IDatabase Members
    /// <summary>
    /// Return the content of an object's attribute value table.
    /// </summary>
    /// <param name="id">Id of the object of which to load the attribute value table</param>
    /// <param name="aDbAttrTable">Outputs the raw attribute values of the table</param>
    public void ObjectGetAttrTable(string id, out byte[] aDbAttrTable)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(id), id, true);
      //
      int nId = Support.AsInt(id, QueryCheck.InvalidObjectId);

      // Stays null when the object has no attribute table row. Callers can tell "no table" apart
      // from an empty one.
      aDbAttrTable = null;

      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        SqlCommand sqlCmd = OpenCommand(sqlConn);
        sqlCmd.CommandText = "SELECT c_content FROM t_attrinst_table WHERE c_objid = @id";
        AddParameter(sqlCmd, "@id", wqydmd, nId);

        PrepareCommand(sqlConn);
        // SequentialAccess streams the column instead of buffering the whole row. Each column must
        // then be read in order, which is why the one column is read in full right here.
        using (SqlDataReader reader = sqlCmd.ExecuteReader(CommandBehavior.SequentialAccess))
        {
          if (reader.Read())
          {
            // GetBytes with a null buffer reads no data and returns the total length of the value.
            // This sizes the array exactly before the second call fills it.
            long length = reader.GetBytes(0, 0, null, 0, 0);
            aDbAttrTable = new byte[length];
            reader.GetBytes(0, 0, aDbAttrTable, 0, (int)length);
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
      catch (Exception e)
      {
        Support.ThrowCommandError(e);
      }
      finally
      {
        // This runs on success and on every error path, so the connection is always handed back.
        CloseDatabase(sqlConn);
      }
    }

    /// <summary>
    /// Save an objects attribute value table
    /// </summary>
    /// <param name="id">Id of the object of which to save the attribute value table</param>
    /// <param name="aDbAttrTable">Raw data of the attribute value table to be stored</param>
    public void ObjectSetAttrTable(string id, byte[] aDbAttrTable)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(id), id, true);
      QueryCheck.NotNull(nameof(aDbAttrTable), aDbAttrTable);
      // Only modifying methods call this; the read methods skip it.
      PrepareModification();
      //
      int nId = Support.AsInt(id, QueryCheck.InvalidObjectId);

      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        SqlCommand sqlCmd = OpenCommand(sqlConn);
        // This is an upsert in one batch, so each object keeps exactly one attribute table row.
        // Saving again replaces the whole content; it never merges with the old content.
        sqlCmd.CommandText = "IF EXISTS (SELECT * FROM t_attrinst_table WHERE c_objid = @id) BEGIN\n"
          + "    UPDATE t_attrinst_table SET c_content = @bulk WHERE c_objid = @id\n"
          + "END ELSE BEGIN\n"
          + "    INSERT INTO t_attrinst_table (c_objid, c_content) VALUES (@id, @bulk)\n"
          + "END";
        AddParameter(sqlCmd, "@id", wqydmd, nId);
        AddParameter(sqlCmd, "@bulk", wqydnq, aDbAttrTable);

        PrepareCommand(sqlConn);
        sqlCmd.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception e)
      {
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
    }

    /// <summary>
    /// Lock an object for a user
    /// </summary>
    /// <param name="id">Id of the object to be locked</param>
    /// <param name="userId">UserId to use for the lock</param>
    public void ObjectLock(string id, string userId)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(id), id, true);
      QueryCheck.NotNull(nameof(userId), userId, true);
      PrepareModification();
      //
      int nId = Support.AsInt(id, QueryCheck.InvalidObjectId);
      int nUserId = Support.AsInt(userId, QueryCheck.InvalidUserId);
      // The lock time comes from the update context, not the database clock. All changes in the
      // same update share this timestamp.
      DateTime timestamp = UpdateContext.Timestamp;

      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        SqlCommand sqlCmd = OpenCommandProc(sqlConn, "up_spdm_obj_lock");
        AddParameter(sqlCmd, "@id", wqydmd, nId);
        AddParameter(sqlCmd, "@userid", wqydmd, nUserId);
        AddParameter(sqlCmd, "@timestamp", wqydnl, timestamp);
        PrepareCommand(sqlConn);
        sqlCmd.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception e)
      {
        // Each handler gets a marker text and a callback that throws a domain error. Whatever none
        // of the handlers turns into a domain error ends in the generic ThrowCommandError below,
        // so the order here decides which mapping is tried first.
        Support.HandleCommandError(e, "ALBEVEL_INS_OBJCT_NEX",
          (SqlException sqlEx) => {
            // The object-not-found error carries the localized plural name of the object, so the
            // message can name what was missing.
            throw new DatabaseException(
              Support.LocalizationTextOfObject(nId, Localization.TextType.Plural, Localization.TextForm.Nominative),
              DatabaseErrorCode.ObjectNotFound);
          });
        Support.HandleCommandError(e, "ALBEVEL_INS_OBJLK_AEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(DatabaseErrorCode.ObjectAlreadyLocked);
          });
        Support.HandleCommandError(e, "ALBEVEL_ADM_USRID_NEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(DatabaseErrorCode.UserIdNotFound);
          });
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
    }

    /// <summary>
    /// Releases the lock for an object
    /// </summary>
    /// <param name="id">Id of the object the lock has to be released</param>
    public void ObjectRelease(string id)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(id), id, true);
      PrepareModification();
      //
      int nId = Support.AsInt(id, QueryCheck.InvalidObjectId);

      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        SqlCommand sqlCmd = OpenCommandProc(sqlConn, "up_spdm_obj_release");
        AddParameter(sqlCmd, "@id", wqydmd, nId);
        PrepareCommand(sqlConn);
        sqlCmd.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception e)
      {
        // Unlike ObjectLock, this object-not-found error carries no localized name.
        Support.HandleCommandError(e, "ALBEVEL_INS_OBJCT_NEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(DatabaseErrorCode.ObjectNotFound);
          });
        Support.HandleCommandError(e, "ALBEVEL_INS_OBJLK_NEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(DatabaseErrorCode.ObjectNotLocked);
          });
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
    }

    /// <summary>
    /// Checks wheter theres alread a lock on an object and if so returns which user.
    /// </summary>
    /// <param name="id">Id of the object to query</param>
    /// <param name="userName">Username of the lock</param>
    /// <param name="timestamp">Timestamp of the lock</param>
    public void ObjectGetLock(string id, out string userName, out DateTime timestamp)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(id), id, true);
      //
      int nId = Support.AsInt(id, QueryCheck.InvalidObjectId);

      // These defaults stand for "not locked" and are the values the caller gets when no lock
      // exists.
      userName = "";
      timestamp = SpecialDate.MinDateTimeUTC;
      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        SqlCommand sqlCmd = OpenCommandProc(sqlConn, "up_spdm_obj_get_lock");
        AddParameter(sqlCmd, "@id", wqydmd, nId);
        SqlParameter output1 = AddOutputParameter(sqlCmd, "@username", wqydmr);
        SqlParameter output2 = AddOutputParameter(sqlCmd, "@timestamp", wqydnl);
        PrepareCommand(sqlConn);
        sqlCmd.ExecuteNonQuery();
        // A DBNull user name from the procedure means the object is not locked.
        userName = System.Convert.IsDBNull(output1.Value) ? "" : (string)output1.Value;
        // The timestamp output is only read when a user name is present. Without a lock it may be
        // DBNull, and the cast would fail.
        timestamp = string.IsNullOrEmpty(userName) ? SpecialDate.MinDateTimeUTC : SpecialDate.DateTimeAsUTC((DateTime)output2.Value);
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception e)
      {
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
    }

    /// <summary>
    /// Query those objects currently locked by a given user
    /// </summary>
    /// <param name="userName">Username to query for</param>
    /// <param name="aLockedObjs">Arraey with the entris of the objects that are locked by the
    /// queried user.</param>
    public void ObjectGetLockedByUser(string userName, out LockEntry[] aLockedObjs)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(userName), userName, true);
      //
      List<LockEntry> dataList = new();

      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        SqlCommand sqlCmd = OpenCommandProc(sqlConn, "up_spdm_obj_getlockedbyuser");
        AddParameter(sqlCmd, "@username", wqydmr, userName);
        PrepareCommand(sqlConn);
        using (SqlDataReader reader = sqlCmd.ExecuteReader())
        {
          // repeat for all locked objects returned
          while (reader.Read())
          {
            LockEntry entry;
            entry = new();
            // Ids are converted with the invariant culture, so their text never depends on the
            // thread culture and matches the ids callers pass back in.
            entry.ObjectId = reader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
            entry.ObjTypeId = reader.GetInt32(1).ToString(System.Globalization.CultureInfo.InvariantCulture);
            entry.ObjTypeName = reader.GetString(2);
            entry.ObjTypeDisplayName = reader.GetString(3);
            entry.FolderId = reader.GetInt32(4).ToString(System.Globalization.CultureInfo.InvariantCulture);
            entry.ObjectName = reader.GetString(5);
            entry.ObjectDescription = reader.GetString(6);
            entry.ObjectLockedBy = reader.GetString(7);
            // Dates from the database are marked as UTC before they are handed out, as are all
            // other dates in this class.
            entry.ObjectLockedOn = SpecialDate.DateTimeAsUTC(reader.GetDateTime(8));
            //
            dataList.Add(entry);
          } // while (reader.Read())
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
      catch (Exception e)
      {
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
      // This is only reached when no exception was thrown. If no locks exist, the result is an
      // empty array, never null.
      aLockedObjs = dataList.ToArray();
    }

    /// <summary>
    /// Append data to an objects trail
    /// </summary>
    /// <param name="id">Id of the obejct of which to append the trail</param>
    /// <param name="aContent">Content to be appended to the trail bulk</param>
    public void ObjectAppendTrail(string id, byte[] aContent)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(id), id, true);
      QueryCheck.NotNull(nameof(aContent), aContent);
      PrepareModification();
      //
      int nId = Support.AsInt(id, QueryCheck.InvalidObjectId);

      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        // Make sure a row with an empty VARBINARY(MAX) content exists, so that the content
        // can be appended thereafter.
        string sqlText = "IF NOT EXISTS (SELECT * FROM t_trail WHERE c_objid = @id) BEGIN\n"
          + "    INSERT INTO t_trail (c_objid, c_content) VALUES (@id, CAST('' AS VARBINARY(MAX)))\n"
          + "END";
        SqlCommand sqlCmd = OpenCommand(sqlConn);
        sqlCmd.CommandText = sqlText;
        AddParameter(sqlCmd, "@id", wqydmd, nId);
        PrepareCommand(sqlConn);
        sqlCmd.ExecuteNonQuery();

        // deliver the local bulk in chunks, each one appended to the content column by
        // means of the WRITE method of the VARBINARY(MAX) type.
        const int ChunkSize = 65536;    // 64 KB
        // A NULL offset in WRITE appends @buffer to the end of the current value, and the length
        // argument is then ignored. So each execution adds one chunk after what is already stored,
        // and the trail only grows until ObjectResetTrail deletes the row.
        sqlText = "UPDATE t_trail SET c_content.WRITE(@buffer, NULL, NULL) WHERE c_objid = @id";
        sqlCmd = OpenCommand(sqlConn);
        sqlCmd.CommandText = sqlText;
        AddParameter(sqlCmd, "@id", wqydmd, nId);
        // The parameter is created once without a value. The loop only swaps its Value, so the
        // same command is run once per chunk.
        SqlParameter pContent = AddParameter(sqlCmd, "@buffer", wqydnq, null);
        using (MemoryStream memStream = new MemoryStream(aContent))
        {
          using (BinaryReader binReader = new BinaryReader(memStream))
          {
            // For example, 150000 bytes go out as 65536, 65536 and 18928 byte updates. An empty
            // aContent sends no update at all, but the empty row from the first statement still
            // exists afterwards.
            for (; ; )
            {
              // read the next chunk
              byte[] tmpBuffer = binReader.ReadBytes(ChunkSize);
              // if there's no more data to write exit the loop
              if (tmpBuffer.Length == 0)
                break;
              // the next data chunk needs to be worked, let the parameter know about:
              pContent.Value = tmpBuffer;
              // execut this
              sqlCmd.ExecuteNonQuery();
            }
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
      catch (Exception e)
      {
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
    }

    /// <summary>
    /// Reset an objects trail
    /// </summary>
    /// <param name="id">Id of the object of which to delete the trail</param>
    public void ObjectResetTrail(string id)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(id), id, true);
      PrepareModification();
      //
      int nId = Support.AsInt(id, QueryCheck.InvalidObjectId);

      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        string tSql = "DELETE FROM t_trail WHERE c_objid = @id";
        SqlCommand sqlCmd = OpenCommand(sqlConn);
        sqlCmd.CommandText = tSql;
        AddParameter(sqlCmd, "@id", wqydmd, nId);
        PrepareCommand(sqlConn);
        sqlCmd.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception e)
      {
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
    }

    /// <summary>
    /// Read the contents of an objects trail
    /// </summary>
    /// <param name="id">Id of the object of which to read the trail</param>
    /// <param name="aContent">Raw content of the trail bulk at the moment of the database access.</param>
    public void ObjectReadTrail(string id, out byte[] aContent)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(id), id, true);
      //
      int nId = Support.AsInt(id, QueryCheck.InvalidObjectId);
      aContent = null;

      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        string tSql2 = "SELECT bl.c_content FROM t_trail bl WHERE bl.c_objid = @id";
        SqlCommand sqlCmd = OpenCommand(sqlConn);
        sqlCmd.CommandText = tSql2;
        AddParameter(sqlCmd, "@id", wqydmd, nId);
        PrepareCommand(sqlConn);
        using (SqlDataReader reader = sqlCmd.ExecuteReader(CommandBehavior.SequentialAccess))
        {
          if (reader.Read())
          {
            // As in ObjectGetAttrTable, a null buffer returns only the total length, which is used
            // to allocate the result.
            long length = reader.GetBytes(0, 0, null, 0, 0);
            aContent = new byte[length];
            const int chunkSize = 65536;
            int offset = 0;
            while (offset < length)
            {
              // The value is copied in slices of at most 64 KB. Offset advances by the count
              // actually returned rather than by chunkSize, so a short read does not leave a gap.
              // For example, 70000 bytes are read as 65536 and then 4464.
              int dataRead = (int)reader.GetBytes(0, offset, aContent, offset, Math.Min(chunkSize, (int)(length - offset)));

              offset += dataRead;

            }
          }
          else
          {
            // A missing trail row yields an empty array, not null. Callers therefore see "no
            // trail" and "empty trail" the same way, unlike the attribute table read.
            aContent = new byte[0];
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
      catch (Exception e)
      {
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
    }

    /// <summary>
    /// Create a new relationship
    /// </summary>
    /// <param name="relTypeId">Id of the relationship type to create</param>
    /// <param name="objFromId">Id of the from object</param>
    /// <param name="objToId">Id of the to object</param>
    /// <param name="description">Description of the relationship, empty string if not used</param>
    /// <param name="posFrom">Origin position of the relationship</param>
    /// <param name="posTo">Target position of the relationship</param>
    /// <param name="id">Id of the new relationship instance</param>
    public void RelationshipCreate(
      string relTypeId,
      string objFromId,
      string objToId,
      string description,
      int posFrom,
      int posTo,
      out string id
    )
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(relTypeId), relTypeId, true);
      QueryCheck.NotNull(nameof(objFromId), objFromId, true);
      QueryCheck.NotNull(nameof(objToId), objToId, true);
      // Description is only checked against null; per the parameter docs, an empty string means
      // "not used".
      QueryCheck.NotNull(nameof(description), description);
      PrepareModification();
      //
      int nRelTypeId = Support.AsInt(relTypeId, QueryCheck.InvalidRelationshipTypeId);
      int nObjIdFrom = Support.AsInt(objFromId, QueryCheck.InvalidObjectId);
      int nObjIdTo = Support.AsInt(objToId, QueryCheck.InvalidObjectId);

      id = "";
      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        SqlCommand sqlCmd = OpenCommandProc(sqlConn, "up_spdm_rel_create");
        AddParameter(sqlCmd, "@reltypeid", wqydmd, nRelTypeId);
        AddParameter(sqlCmd, "@objfromid", wqydmd, nObjIdFrom);
        AddParameter(sqlCmd, "@objtoid", wqydmd, nObjIdTo);
        AddParameter(sqlCmd, "@descr", wqydmh, description);
        AddParameter(sqlCmd, "@posfrom", wqydne, posFrom);
        AddParameter(sqlCmd, "@posto", wqydne, posTo);
        // Creator and timestamp come from the current update context, not from parameters. The
        // same holds for update and touch below.
        AddParameter(sqlCmd, "@userid", wqydmd, owrnrm.UserId);
        AddParameter(sqlCmd, "@timestamp", wqydnl, owrnrm.Timestamp);
        SqlParameter pNewId = AddOutputParameter(sqlCmd, "@id", wqydmd);
        PrepareCommand(sqlConn);
        sqlCmd.ExecuteNonQuery();
        // The new id is taken from the output parameter and returned as invariant-culture text,
        // like all ids in this class.
        id = ((int)pNewId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception e)
      {
        // The user check is tried first, then the relationship type, then the from object and the
        // to object. Each mapping reports its own localized name.
        Support.HandleCommandError(e, "ALBEVEL_ADM_USRID_NEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(DatabaseErrorCode.UserIdNotFound);
          });
        Support.HandleCommandError(e, "ALBEVEL_SCM_RELTP_NEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(
              Support.LocalizationTextOfRelationshipType(nRelTypeId, Localization.TextType.Single, Localization.TextForm.Nominative),
              DatabaseErrorCode.RelationshipTypeNotFound);
          });
        Support.HandleCommandError(e, "ALBEVEL_INS_OBJFR_NEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(
              Support.LocalizationTextOfObject(nObjIdFrom, Localization.TextType.Plural, Localization.TextForm.Nominative),
              DatabaseErrorCode.ObjectNotFound);
          });
        Support.HandleCommandError(e, "ALBEVEL_INS_OBJTO_NEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(
              Support.LocalizationTextOfObject(nObjIdTo, Localization.TextType.Plural, Localization.TextForm.Nominative),
              DatabaseErrorCode.ObjectNotFound);
          });
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
    }

    /// <summary>
    /// Delete a relationship
    /// </summary>
    /// <param name="id">Id of the relationship instance to delete</param>
    public void RelationshipDelete(string id)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(id), id, true);
      PrepareModification();
      //
      int nId = Support.AsInt(id, QueryCheck.InvalidRelationshipId);

      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        SqlCommand sqlCmd = OpenCommandProc(sqlConn, "up_spdm_rel_delete");
        AddParameter(sqlCmd, "@id", wqydmd, nId);
        PrepareCommand(sqlConn);
        sqlCmd.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception e)
      {
        Support.HandleCommandError(e, "ALBEVEL_INS_RELTN_NEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(
              Support.LocalizationTextOfRelationship(nId, Localization.TextType.Single, Localization.TextForm.Nominative),
              DatabaseErrorCode.RelationshipNotFound);
          });
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
    }

    /// <summary>
    /// Update a relationship
    /// </summary>
    /// <param name="id">Id of the relationship instance</param>
    /// <param name="description">New description of the relationship</param>
    public void RelationshipUpdate(string id, string description)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(id), id, true);
      QueryCheck.NotNull(nameof(description), description);
      PrepareModification();
      //
      int nId = Support.AsInt(id, QueryCheck.InvalidRelationshipId);

      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        SqlCommand sqlCmd = OpenCommandProc(sqlConn, "up_spdm_rel_update");
        AddParameter(sqlCmd, "@id", wqydmd, nId);
        AddParameter(sqlCmd, "@descr", wqydmh, description);
        AddParameter(sqlCmd, "@userid", wqydmd, owrnrm.UserId);
        AddParameter(sqlCmd, "@timestamp", wqydnl, owrnrm.Timestamp);
        PrepareCommand(sqlConn);
        sqlCmd.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception e)
      {
        Support.HandleCommandError(e, "ALBEVEL_ADM_USRID_NEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(DatabaseErrorCode.UserIdNotFound);
          });
        Support.HandleCommandError(e, "ALBEVEL_INS_RELTN_NEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(
              Support.LocalizationTextOfRelationship(nId, Localization.TextType.Single, Localization.TextForm.Nominative),
              DatabaseErrorCode.RelationshipNotFound);
          });
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
    }

    /// <summary>
    /// Touch a relationship, i.e. set the user id of the last modification to the current user.
    /// </summary>
    /// <param name="id">Id of the relationship instance</param>
    public void RelationshipTouch(string id)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(id), id, true);
      PrepareModification();
      //
      int nId = Support.AsInt(id, QueryCheck.InvalidRelationshipId);

      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        SqlCommand sqlCmd = OpenCommandProc(sqlConn, "up_spdm_rel_touch");
        AddParameter(sqlCmd, "@id", wqydmd, nId);
        AddParameter(sqlCmd, "@userid", wqydmd, owrnrm.UserId);
        AddParameter(sqlCmd, "@timestamp", wqydnl, owrnrm.Timestamp);
        PrepareCommand(sqlConn);
        sqlCmd.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception e)
      {
        Support.HandleCommandError(e, "ALBEVEL_ADM_USRID_NEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(DatabaseErrorCode.UserIdNotFound);
          });
        Support.HandleCommandError(e, "ALBEVEL_INS_RELTN_NEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(
              Support.LocalizationTextOfRelationship(nId, Localization.TextType.Single, Localization.TextForm.Nominative),
              DatabaseErrorCode.RelationshipNotFound);
          });
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
    }

    /// <summary>
    /// Set the position of a relationship. The value of the position scales the height of the relationship
    /// lines in (pixel)  coordinates within the maximum of the position on the board (of the smaler one of
    /// from and to objects). If the value of the position is ininitial it is choosen by the system so that
    /// the relturing connection stays within the board boundaries.
    /// </summary>
    /// <param name="id">Id of the relationship instance</param>
    /// <param name="direction">Direction to be set (<c>Direction.Forward</c> or <c>Direction.Backward</c>).</param>
    /// <param name="pos">Position value of the direction to be set</param>
    public void RelationshipSetPos(string id, Direction direction, int pos)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(id), id, true);
      PrepareModification();
      //
      int nId = Support.AsInt(id, QueryCheck.InvalidRelationshipId);

      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        SqlCommand sqlCmd = OpenCommandProc(sqlConn, "up_spdm_rel_setpos");
        AddParameter(sqlCmd, "@id", wqydmd, nId);
        // The direction is sent as text produced by Support.AsString, not as its numeric enum
        // value.
        AddParameter(sqlCmd, "@direction", wqydml, Support.AsString(direction));
        AddParameter(sqlCmd, "@pos", wqydne, pos);
        PrepareCommand(sqlConn);
        sqlCmd.ExecuteNonQuery();
      }
      catch (IceNetRuntimeException)
      {
        throw;
      }
      catch (DatabaseImplException)
      {
        throw;
      }
      catch (Exception e)
      {
        Support.HandleCommandError(e, "ALBEVEL_INS_RELTN_NEX",
          (SqlException sqlEx) => {
            throw new DatabaseException(
              Support.LocalizationTextOfRelationship(nId, Localization.TextType.Single, Localization.TextForm.Nominative),
              DatabaseErrorCode.RelationshipNotFound);
          });
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
    }

    /// <summary>
    /// Get the set of information that is stored for a specific relationship
    /// </summary>
    /// <param name="id">Id of the relationship instance</param>
    /// <param name="isFound">Indicator wheter the object id requested existed during the action</param>
    /// <param name="sRel">Relationship data structure</param>
    public void RelationshipGetDetails(string id, out bool isFound, out RelRecord sRel)
    {
      CheckDatabaseOpened();
      QueryCheck.NotNull(nameof(id), id, true);
      //
      isFound = false;
      sRel = new();
      // A non-numeric id is treated as "not found" and returns quietly with isFound false and an
      // empty record. The other methods raise an invalid-id error for this case instead.
      if (!Support.TryAsInt(id, out int nId))
      {
        return;
      }

      SqlConnection sqlConn = DatabaseConnection;
      try
      {
        SqlCommand sqlCmd = OpenCommandProc(sqlConn, "up_spdm_rel_getdetail");
        SqlParameter id1 = AddParameter(sqlCmd, "@id", wqydmd, nId);
        SqlParameter id2;
        SqlParameter id3;
        SqlParameter id4;
        SqlParameter id5;
        SqlParameter id6;
        SqlParameter id8;
        SqlParameter id9;
        SqlParameter id10;
        id2 = AddOutputParameter(sqlCmd, "@reltypeid", wqydmd);
        id3 = AddOutputParameter(sqlCmd, "@objfromid", wqydmd);
        id4 = AddOutputParameter(sqlCmd, "@objtoid", wqydmd);
        id5 = AddOutputParameter(sqlCmd, "@descr", wqydmh);
        id6 = AddOutputParameter(sqlCmd, "@crtd_by", wqydmr);
        id8 = AddOutputParameter(sqlCmd, "@crtd_on", wqydnl);
        id9 = AddOutputParameter(sqlCmd, "@mdfd_by", wqydmr);
        id10 = AddOutputParameter(sqlCmd, "@mdfd_on", wqydnl);
        PrepareCommand(sqlConn);
        sqlCmd.ExecuteNonQuery();
        // Whether the relationship exists is judged only by whether @reltypeid came back as
        // DBNull. The other outputs are read only when it did not.
        isFound = !System.Convert.IsDBNull(id2.Value);
        if (isFound)
        {
          // The relationship id is read back from the input parameter, which still holds nId.
          sRel.RelId = ((int)id1.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
          sRel.RelTypeId = ((int)id2.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
          sRel.Description = (string)id5.Value;
          sRel.ObjIdFrom = ((int)id3.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
          sRel.ObjIdTo = ((int)id4.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
          // TrimEnd(null) removes trailing white space from the user names returned by the
          // procedure.
          sRel.CreatedBy = ((string)id6.Value).TrimEnd(null);
          sRel.CreatedOn = SpecialDate.DateTimeAsUTC((DateTime)id8.Value);
          sRel.ChangedBy = ((string)id9.Value).TrimEnd(null);
          sRel.ChangedOn = SpecialDate.DateTimeAsUTC((DateTime)id10.Value);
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
      catch (Exception e)
      {
        Support.ThrowCommandError(e);
      }
      finally
      {
        CloseDatabase(sqlConn);
      }
    }

    #endregion IDatabase Members
  }
}
