/*
 * Implements the relationship-instance operations of the PostgreSQL database class against the
 * per-type table t_xr_<type id>. These operations touch a row, set a position, read details, read,
 * write and clear single-value attribute columns, and read, write and clear the c_bulk column.
 * Every public method splits the relationship id into a local id and a type id with
 * ktayok.DeconcatenateRelationship, and every writer calls NotifyDbModification and confirms the
 * row exists through DB_CHECK_OBJECTINSTXR_EXISTS before building its SQL. Type and attribute ids
 * spliced into SQL text pass through SQL_NAME, values go in as bound parameters, and each
 * connection is opened only after binding and released in a finally block. Exceptions of the two
 * runtime types are rethrown unchanged; some general catch clauses first pass others to
 * ktayok.fubqia with a marker text and a callback, and all of them pass the exception to
 * ktayok.fubqib.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using Npgsql;
using RaltaDor.IceNet.CoreImpl;
using System.Data;
using System.Text;
using System.Security;
using System.Globalization;
using System;
using System.Linq;
using System.Collections.Generic;


namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;


// represents the DB functionality.
public partial class CDatabase : IDatabase, ICommandFactory
{
	//──────────────────────────────────────────────────────────────────────
	#region public XpmObject events
	//──────────────────────────────────────────────────────────────────────


	public void RelationshipTouch_Xpm(string id)
	{
        TraceFncApi ();
        qwqhki.cwiber ("id", id, true);

        // This runs before the id is split or any row is checked, so it has already happened when
        // a later check throws.
        NotifyDbModification ();

        // extract local id and type id from relationship instance.
        int rid;
        string sTypeId;
        // This overload takes a failure callback, and the callback turns whatever value it is
        // handed into model error 2900.
        ktayok.DeconcatenateRelationship (id, v => ExceptionHelper.ThrowModelError2900(null, v), out rid, out sTypeId);


        // check if this party instance exists.
        DB_CHECK_OBJINST_EXISTS ("t_party", updateContext.UserIdInteger, ExceptionHelper.ThrowDatabaseError4320);


        // check if a relationship instance with this local id exists.        
        DB_CHECK_OBJECTINSTXR_EXISTS (sTypeId, rid, () => ExceptionHelper.ThrowModelError2900 (null, id));

        // The statement sets only the modifier columns, from updateContext.UserIdInteger and
        // updateContext.Timestamp, both bound as parameters; the table name is the only spliced
        // text and comes through SQL_NAME.
        string sSql = "UPDATE t_xr_" + SQL_NAME (sTypeId) + "\n";
            sSql += "SET c_mdfd_by = @userid,\n";
            sSql += "    c_mdfd_on = @timestamp\n";
            sSql += "WHERE c_localid = @localid";

        logger.Debug (sSql);

        // The connection is created outside the try so that the finally block can release it even
        // when binding, opening or executing fails.
        NpgsqlConnection npgSqlConnection = CreateConnectionInternally ();

        try
        {
            NpgsqlCommand npgSqlCommand = CreateBlankSqlCommand (npgSqlConnection);

            npgSqlCommand.CommandText = sSql;

            AddInputParam (npgSqlCommand, "@localid", IntegerParam1, rid);
            AddInputParam (npgSqlCommand, "@userid", IntegerParam1, updateContext.UserIdInteger);
            AddInputParam (npgSqlCommand, "@timestamp", TimestampParam2, updateContext.Timestamp);
            // The connection is opened only after the command is fully built, so a failure while
            // binding never leaves an opened connection behind.
            OpenConnectionInternally (npgSqlConnection);
            npgSqlCommand.ExecuteNonQuery ();
        }
        catch (IceNetRuntimeException)
        {
            // Errors already in the program's own exception types pass through unchanged; without
            // these two clauses the general clause below would catch them as well.
            throw;
        }
        catch (DatabaseImplException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Each ktayok.fubqia call receives the exception, a marker text and a callback. The
            // first callback raises database error 4320 for the acting user id as invariant text,
            // and the second raises model error 2900 for the relationship id.
            ktayok.fubqia (ex, "PDTX_ADM_USRID_NEX", () => ExceptionHelper.ThrowDatabaseError4320 (ex, updateContext.UserIdInteger.ToString (CultureInfo.InvariantCulture)));
            ktayok.fubqia (ex, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900 (ex, id));

            // This call is reached only after both ktayok.fubqia calls have returned.
            ktayok.fubqib (ex);
        }
        finally
        {
            // The connection is released on every path, including after a rethrow from the catch
            // clauses.
            ReleaseConnectionInternally (npgSqlConnection);
        }
    }
    

	public void RelationshipSetPos_Xpm (string id, Direction direction, int pos)
	{
        TraceFncApi ();
        qwqhki.cwiber ("id", id, true);


        NotifyDbModification ();

        // extract local id and type id from relationship instance.
        int rid;
        string sTypeId;
        ktayok.DeconcatenateRelationship (id, v => ExceptionHelper.ThrowModelError2900(null, v), out rid, out sTypeId);

        // check if a relationship instance with this local id exists.
        DB_CHECK_OBJECTINSTXR_EXISTS (sTypeId, rid, () => ExceptionHelper.ThrowModelError2900 (null, id));

        string sSql = "UPDATE t_xr_" + SQL_NAME (sTypeId) + "\n";
            sSql += "SET c_pos" + (direction == Direction.From ? "from" : "to") + " = @pos\n"; 
            sSql += "WHERE c_localid = @localid;";
 
        logger.Debug (sSql);

        NpgsqlConnection npgSqlConnection = CreateConnectionInternally ();

        try
        {
            // Only @localid and @pos are bound; the column name is chosen by the direction test,
            // not passed in as text.
            NpgsqlCommand     npgSqlCommand = CreateBlankSqlCommand (npgSqlConnection) ;
            npgSqlCommand.CommandText = sSql ;
            
            AddInputParam (npgSqlCommand, "@localid", IntegerParam1, rid);
            AddInputParam (npgSqlCommand, "@pos", IntegerParam3, pos);

            OpenConnectionInternally (npgSqlConnection);
            npgSqlCommand.ExecuteNonQuery ();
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
            // Only the relationship marker is handed to ktayok.fubqia here.
            ktayok.fubqia (ex, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900 (ex, id));

            ktayok.fubqib (ex);
        }
        finally
        {
            ReleaseConnectionInternally (npgSqlConnection);
        }
	}


	/// <summary>
	/// Reads the endpoints, description, and creator and modifier names and times of one
	/// relationship into sRel. An id that cannot be split does not throw: the bool overload of
	/// DeconcatenateRelationship lets the method return with isFound false and an empty RelRecord.
	/// </summary>
	public void RelationshipGetDetails_Xpm(string id, out bool isFound, out RelRecord sRel)
	{ 
        TraceFncApi ();
        qwqhki.cwiber ("id", id, true);

        // Both out values are set before any early return, so every exit leaves them defined.
        isFound = false;
        sRel = new RelRecord ();


        // extract local id and type id from relationship instance.
        int localId;
        string sTypeId;
        bool isDeconcatenated = ktayok.DeconcatenateRelationship (id, out localId, out sTypeId);

        // A failed split means no table can be named, so the method returns without opening a
        // connection.
        if (!isDeconcatenated)
        {
            return;
        }

        // extract object instance information.
        NpgsqlConnection npgSqlConnection = CreateConnectionInternally ();

        try
        {
            // Column order fixes the reader ordinals 0 to 6 used below. Both party columns are
            // inner-joined to t_partyinfo, so a row whose c_crtd_by or c_mdfd_by has no
            // t_partyinfo entry is not returned and isFound stays false.
            string sSql = "SELECT\t\tri.c_objfromid,\n";
                sSql += "\t\t\tri.c_objtoid,\n";
                sSql += "\t\t\tri.c_descr,\n";
                sSql += "\t\t\tpc.c_name,\n";
                sSql += "\t\t\tri.c_crtd_on,\n";
                sSql += "\t\t\tpm.c_name,\n";
                sSql += "\t\t\tri.c_mdfd_on\n";
                sSql += "FROM\t\tt_xr_" + SQL_NAME (sTypeId) + " ri\n";
                sSql += "INNER JOIN t_partyinfo pc ON ri.c_crtd_by = pc.c_id\n";
                sSql += "INNER JOIN t_partyinfo pm ON ri.c_mdfd_by = pm.c_id\n";
                sSql += "WHERE      ri.c_localid = @localid;";


            logger.Debug (sSql);

            NpgsqlCommand npgSqlCommand = CreateBlankSqlCommand (npgSqlConnection);
            npgSqlCommand.CommandText = sSql ;
            AddInputParam (npgSqlCommand, "@localid", IntegerParam1, localId);

            OpenConnectionInternally (npgSqlConnection);

            using (NpgsqlDataReader npgSqlDataReader = npgSqlCommand.ExecuteReader ())
            {
                // The loop reads every returned row; if more than one matched, the values of the
                // last row read are the ones left in sRel.
                while (npgSqlDataReader.Read ())
                {
                    isFound         = true;	
                    sRel.RelId      = id;	
                    sRel.RelTypeId   = sTypeId;
                    // Object ids are read as 32-bit integers and written as invariant-culture
                    // text, so 42 becomes "42" regardless of the thread culture.
                    sRel.ObjIdFrom   = npgSqlDataReader.GetInt32 (0).ToString(CultureInfo.InvariantCulture);
                    sRel.ObjIdTo   = npgSqlDataReader.GetInt32 (1).ToString(CultureInfo.InvariantCulture);
                    sRel.Description = npgSqlDataReader.GetString (2);
                    // Party names lose any trailing whitespace before they are stored in the
                    // record.
                    sRel.CreatedBy   = npgSqlDataReader.GetString (3).TrimEnd();
                    sRel.CreatedOn   = qwqhkk.pypmtc (npgSqlDataReader.GetDateTime (4));
                    sRel.ChangedBy   = npgSqlDataReader.GetString (5).TrimEnd();
                    sRel.ChangedOn   = qwqhkk.pypmtc (npgSqlDataReader.GetDateTime (6));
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
            ktayok.fubqib (ex);
        }
        finally
        {
            ReleaseConnectionInternally (npgSqlConnection) ;
        }
	}


    /// <summary>
    /// Reads the single column c_a_&lt;attrDefId&gt; of the relationship row and converts it
    /// according to attrValueType. No existence check runs first: a missing row and a NULL column
    /// both leave attrValue null and isAttrValueAssigned false.
    /// </summary>
    public void RelationshipGetAttrValue_Xpm(string id, string attrDefId, AttrValueType attrValueType, out object? attrValue, out bool isAttrValueAssigned)
    { 
        TraceFncApi ();
        qwqhki.cwiber ("id", id, true);
        qwqhki.cwiber ("attrDefId", attrDefId, true);


        // Defaults are set first so that the missing-row path returns them unchanged.
        attrValue = null;
        isAttrValueAssigned = false;


        // extract local id and type id from relationship instance.
        ktayok.DeconcatenateRelationship (id, v => ExceptionHelper.ThrowModelError2900(null, v), out int localId, out string sTypeId);


        NpgsqlConnection npgSqlConnection = CreateConnectionInternally ();

        try
        {
            string sSql = "SELECT ri.c_a_" + SQL_NAME (attrDefId) + "\n";
                sSql += "FROM t_xr_" + SQL_NAME (sTypeId) + " ri\n";
                sSql += "WHERE ri.c_localid\t= @localid;";

            logger.Debug (sSql);

            NpgsqlCommand npgSqlCommand = CreateBlankSqlCommand (npgSqlConnection);
            npgSqlCommand.CommandText = sSql ;

            AddInputParam (npgSqlCommand, "@localid", IntegerParam1, localId);

            OpenConnectionInternally (npgSqlConnection);

            using (NpgsqlDataReader npgSqlDataReader = npgSqlCommand.ExecuteReader ())
            {
                if (npgSqlDataReader.Read ())
                {
                    // A NULL column counts as unassigned, which is how
                    // RelationshipRemoveAttrValues_Xpm leaves a cleared attribute.
                    isAttrValueAssigned = !npgSqlDataReader.IsDBNull (0);

                    if (isAttrValueAssigned)
                    {
                        if ((attrValueType == AttrValueType.String) || ((attrValueType == AttrValueType.Enum)))
                        {
                            attrValue = npgSqlDataReader.GetString (0);
                        }
                        else if (attrValueType == AttrValueType.Bool)
                        {
                            // Booleans are stored as BIGINT, so zero reads as false and any other
                            // number as true; for example, a stored 5 reads true.
                            attrValue = (npgSqlDataReader.GetInt64 (0) == 0 ? false : true);
                        }
                        else if (attrValueType == AttrValueType.Integer)
                        {
                            // Integers are read as Int64, so attrValue holds a boxed long, the
                            // same type the writer casts to.
                            attrValue = npgSqlDataReader.GetInt64 (0);
                        }
                        else if (attrValueType == AttrValueType.Real)
                        {
                            attrValue = npgSqlDataReader.GetDouble (0);
                        }
                        else if (attrValueType == AttrValueType.DateTime)
                        {
                            attrValue = qwqhkk.pypmtc (npgSqlDataReader.GetDateTime (0));
                        }
                        else
                        {
                            // This is thrown inside the try, so the first catch clause rethrows it
                            // as is instead of passing it to ktayok.fubqib.
                            throw new IceNetRuntimeException ("CDatabaseImpl.RelationshipGetAttrValue_Xpm: unknown attribute value type");
                        }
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
        catch (Exception ex)
        {
            ktayok.fubqib (ex);
        }
        finally
        {
            ReleaseConnectionInternally (npgSqlConnection);
        }
    }


    /// <summary>
    /// Reads every attribute column with standard storage from the row in one SELECT and returns
    /// one record for each non-NULL column. The table is named from pRelType.Id, while the id
    /// supplies only the local id.
    /// </summary>
    public void RelationshipGetAttrValues_Xpm(string id, IRelType pRelType, out RelAttrValueRecord[] aAttrValues)
    { 
        TraceFncApi ();
        qwqhki.cwiber ("id", id, true);
        qwqhki.cwibeq ("pRelType", pRelType);


        // extract local id and type id from relationship instance.
        ktayok.DeconcatenateRelationship (id, v => ExceptionHelper.ThrowModelError2900(null, v), out int localId, out string sTypeId);


        List<RelAttrValueRecord> aAttrValuesList = new List<RelAttrValueRecord> ();

        // include only the attributes with a column of their own (t_xr_<relTypeId> holds one per
        // single-value attribute; bulk values are in c_bulk).
        IRelAttrDef[] aAttrDefs = pRelType.GetAttrDefs ().Where (_ => _.StorageType == AttrStorageType.Standard).ToArray ();


        // With no standard-storage attributes, an empty array is returned and no connection is
        // created.
        if (aAttrDefs.Length == 0)
        {
            aAttrValues = aAttrValuesList.ToArray ();
            return;
        }

        NpgsqlConnection npgSqlConnection = CreateConnectionInternally ();

        try
        {
            StringBuilder sSqlAttrList = new StringBuilder ();
            sSqlAttrList.Append ("SELECT\n");
            for (int i = 0; i < aAttrDefs.Length; i++)
            {
                // The trailing comma is left off the last column. For attributes a and b this
                // gives ri.c_a_a, then ri.c_a_b, so result column i belongs to aAttrDefs[i].
                sSqlAttrList.Append ("    ri.c_a_" + SQL_NAME (aAttrDefs[i].Id) + (i < aAttrDefs.Length - 1 ? "," : "") + "\n");
            }
            sSqlAttrList.Append ("FROM t_xr_" + SQL_NAME (pRelType.Id) + " ri\n");
            sSqlAttrList.Append ("WHERE ri.c_localid\t= @localid;\n");

            string sSql = sSqlAttrList.ToString ();

            logger.Debug (sSql);

            NpgsqlCommand npgSqlCommand = CreateBlankSqlCommand (npgSqlConnection);
            npgSqlCommand.CommandText = sSql ;

            AddInputParam (npgSqlCommand, "@localid", IntegerParam1, localId);

            OpenConnectionInternally (npgSqlConnection);

            using (NpgsqlDataReader npgSqlDataReader = npgSqlCommand.ExecuteReader ())
            {
                // When no row exists, the reader yields nothing and the method returns an empty
                // array rather than an error.
                if (npgSqlDataReader.Read ())
                {
                    for (int i = 0; i < aAttrDefs.Length; i++)
                    {
                        // NULL columns are skipped, so the result can be shorter than aAttrDefs.
                        // For example, with a, b and c where b is NULL, records come back for a
                        // and c only.
                        if (!npgSqlDataReader.IsDBNull (i))
                        {
                            RelAttrValueRecord sRelAttrValue = new RelAttrValueRecord ();

                            sRelAttrValue.RelId = id;
                            sRelAttrValue.AttrDefId = aAttrDefs[i].Id;
                            // The value type comes from the attribute definition's type, and it
                            // selects the reader call below.
                            sRelAttrValue.ValueType = aAttrDefs[i].AttrType.ValueType;

                            if ((sRelAttrValue.ValueType == AttrValueType.String) || (sRelAttrValue.ValueType == AttrValueType.Enum))
                            {
                                sRelAttrValue.AttrValue = npgSqlDataReader.GetString (i);
                            }
                            else if (sRelAttrValue.ValueType == AttrValueType.Bool)
                            {
                                sRelAttrValue.AttrValue = (npgSqlDataReader.GetInt64 (i) == 0 ? false : true);
                            }
                            else if (sRelAttrValue.ValueType == AttrValueType.Integer)
                            {
                                sRelAttrValue.AttrValue = npgSqlDataReader.GetInt64 (i);
                            }
                            else if (sRelAttrValue.ValueType == AttrValueType.Real)
                            {
                                sRelAttrValue.AttrValue = npgSqlDataReader.GetDouble (i);
                            }
                            else if (sRelAttrValue.ValueType == AttrValueType.DateTime)
                            {
                                sRelAttrValue.AttrValue = qwqhkk.pypmtc (npgSqlDataReader.GetDateTime (i));
                            }
                            else
                            {
                                throw new IceNetRuntimeException ("RelationshipGetAttrValues_Xpm: unknown attribute value type");
                            }

                            aAttrValuesList.Add (sRelAttrValue);
                        }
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
        catch (Exception ex)
        {
            ktayok.fubqib (ex);
        }
        finally
        {
            ReleaseConnectionInternally (npgSqlConnection);
        }


        // The array is assigned after the try statement, on the path where no exception leaves it.
        aAttrValues = aAttrValuesList.ToArray ();
    }
    

    /// <summary>
    /// Writes all the given attribute values into their columns with one UPDATE. The row is
    /// confirmed to exist before the array length is tested, so an empty array still validates the
    /// id and runs NotifyDbModification, but writes nothing.
    /// </summary>
    public void RelationshipSetAttrValues_Xpm(string id, RelAttrValueRecord[] aAttrValues)
    {
        TraceFncApi ();
        qwqhki.cwiber ("id", id, true);
        qwqhki.cwibeq ("aAttrValues", aAttrValues);


        NotifyDbModification ();

        // extract local id and type id from relationship instance.
        int localId;
        string sTypeId;
        ktayok.DeconcatenateRelationship (id, v => ExceptionHelper.ThrowModelError2900(null, v), out localId, out sTypeId);


        // check if a relationship instance with this local id exists.
        DB_CHECK_OBJECTINSTXR_EXISTS (sTypeId, localId, () => ExceptionHelper.ThrowModelError2900 (null, id));


        if (aAttrValues.Length == 0)
        {
            return;
        }


        NpgsqlConnection npgSqlConnection = CreateConnectionInternally ();

        try
        {
            StringBuilder sSqlAttrList = new StringBuilder ();
            sSqlAttrList.Append ("UPDATE t_xr_" + SQL_NAME (sTypeId) + "\n");
            sSqlAttrList.Append ("SET\n");
            for (int i = 0; i < aAttrValues.Length; i++)
            {
                // Each entry yields c_a_<id> = @value_<id>. For ids color and size this gives
                // c_a_color = @value_color, then c_a_size = @value_size. An id repeated in the
                // array would assign one column twice, which PostgreSQL refuses.
                sSqlAttrList.Append ("    c_a_" + SQL_NAME (aAttrValues[i].AttrDefId) + " = @value_" + SQL_NAME (aAttrValues[i].AttrDefId) + (i < aAttrValues.Length - 1 ? "," : "") + "\n");
            }
            sSqlAttrList.Append ("WHERE c_localid = @localid");

            string sSql = sSqlAttrList.ToString ();

            logger.Debug (sSql);

            NpgsqlCommand npgSqlCommand = CreateBlankSqlCommand (npgSqlConnection);
            npgSqlCommand.CommandText = sSql ;

            AddInputParam (npgSqlCommand, "@localid", IntegerParam1, localId);

            // Parameter names are built from the raw AttrDefId. They match the SQL text because
            // SQL_NAME returns a valid name unchanged and has already thrown in the loop above for
            // any other.
            for (int i = 0; i < aAttrValues.Length; i++)
            {
                // Each AttrValue is cast to the type its ValueType implies; for example, Integer
                // must hold a boxed long. A mismatch throws InvalidCastException inside the try,
                // before the connection opens, and reaches the general catch.
                if ((aAttrValues[i].ValueType == AttrValueType.String) || (aAttrValues[i].ValueType == AttrValueType.Enum))
                {
                    AddInputParam (npgSqlCommand, "@value_" + aAttrValues[i].AttrDefId, Varchar256Param9, (string)aAttrValues[i].AttrValue!);
                }
                else if (aAttrValues [i].ValueType == AttrValueType.Bool)
                {
                    // A boolean is bound as 0 or 1 in a BIGINT, which is the form the readers turn
                    // back into false or true.
                    AddInputParam (npgSqlCommand, "@value_" + aAttrValues[i].AttrDefId, BigintParam3, ((bool)aAttrValues[i].AttrValue! == false ? 0L : 1L));
                }
                else if (aAttrValues [i].ValueType == AttrValueType.Integer)
                {
                    AddInputParam (npgSqlCommand, "@value_" + aAttrValues[i].AttrDefId, BigintParam3, (long)aAttrValues[i].AttrValue!);
                }
                else if (aAttrValues [i].ValueType == AttrValueType.Real)
                {
                    AddInputParam (npgSqlCommand, "@value_" + aAttrValues[i].AttrDefId, DoubleParam, (double)aAttrValues[i].AttrValue!);
                }
                else if (aAttrValues [i].ValueType == AttrValueType.DateTime)
                {
                    // DATE values arrive as DateTime, as the read side returns them; AddInputParam
                    // binds them without a kind.
                    AddInputParam (npgSqlCommand, "@value_" + aAttrValues[i].AttrDefId, TimestampParam1, (DateTime)aAttrValues[i].AttrValue!);
                }
                else
                {
                    throw new IceNetRuntimeException ("CDatabaseImpl.RelationshipGetAttrValue: unknown attribute value type");
                }
            }

            // The connection is opened only after every value has been cast and bound.
            OpenConnectionInternally (npgSqlConnection);
            npgSqlCommand.ExecuteNonQuery ();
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
            ktayok.fubqia (ex, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900 (ex, id));

            ktayok.fubqib (ex);
        }
        finally
        {
            ReleaseConnectionInternally (npgSqlConnection);
        }
    }


    /// <summary>
    /// Clears the listed attribute columns by setting them to NULL; only AttrDefId of each record
    /// is used and AttrValue is ignored. The row is checked before the empty-array return, as in
    /// RelationshipSetAttrValues_Xpm.
    /// </summary>
    public void RelationshipRemoveAttrValues_Xpm(string id, RelAttrValueRecord[] aAttrValues)
    { 
        TraceFncApi ();
        qwqhki.cwiber ("id", id, true);
        qwqhki.cwibeq ("aAttrValues", aAttrValues);


        NotifyDbModification ();
        

        // extract local id and type id from relationship instance.
        int localId;
        string sTypeId;
        ktayok.DeconcatenateRelationship (id, v => ExceptionHelper.ThrowModelError2900(null, v), out localId, out sTypeId);


        // check if a relationship instance with this local id exists.
        DB_CHECK_OBJECTINSTXR_EXISTS (sTypeId, localId, () => ExceptionHelper.ThrowModelError2900 (null, id));

        if (aAttrValues.Length == 0)
        {
            return;
        }


        NpgsqlConnection npgSqlConnection = CreateConnectionInternally ();

        try
        {
            StringBuilder sSqlAttrList = new StringBuilder ();
            sSqlAttrList.Append ("UPDATE t_xr_" + SQL_NAME (sTypeId) + "\n");
            sSqlAttrList.Append ("SET\n");
            for (int i = 0; i < aAttrValues.Length; i++)
            {
                // NULL is written into the SQL text directly, so @localid is the only bound
                // parameter.
                sSqlAttrList.Append ("    c_a_" + SQL_NAME (aAttrValues[i].AttrDefId) + " = NULL" + (i < aAttrValues.Length - 1 ? "," : "") + "\n");
            }
            sSqlAttrList.Append ("WHERE c_localid = @localid");

            string sSql = sSqlAttrList.ToString ();

            logger.Debug (sSql);

            NpgsqlCommand npgSqlCommand = CreateBlankSqlCommand (npgSqlConnection);
            npgSqlCommand.CommandText = sSql ;

            AddInputParam (npgSqlCommand, "@localid", IntegerParam1, localId);

            OpenConnectionInternally (npgSqlConnection);
            npgSqlCommand.ExecuteNonQuery ();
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
            ktayok.fubqia (ex, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900 (ex, id));

            ktayok.fubqib (ex);
        }
        finally
        {
            ReleaseConnectionInternally (npgSqlConnection);
        }
    }


    /// <summary>
    /// Returns the c_bulk bytes of the relationship row, or null when the row is missing or c_bulk
    /// is NULL; no existence check runs first.
    /// </summary>
    public void RelationshipGetAttrBulk_Xpm(string id, out byte[]? aDbAttrBulk)
    { 
        TraceFncApi ();
        qwqhki.cwiber ("id", id, true);


        // extract local id and type id from relationship instance.
        int localId;
        string sTypeId;
        ktayok.DeconcatenateRelationship (id, v => ExceptionHelper.ThrowModelError2900(null, v), out localId, out sTypeId);


        // The null default is what callers receive when the reader finds no row or a NULL column.
        aDbAttrBulk = null;


        // extract bulk data.
        NpgsqlConnection npgSqlConnection = CreateConnectionInternally ();

        try
        {
            string sSql = "SELECT c_bulk FROM t_xr_" + SQL_NAME (sTypeId) + " WHERE c_localid = @localid";

            logger.Debug (sSql);

            NpgsqlCommand npgSqlCommand = CreateBlankSqlCommand (npgSqlConnection);
            npgSqlCommand.CommandText = sSql ;
            AddInputParam (npgSqlCommand, "@localid", IntegerParam1, localId);

            OpenConnectionInternally (npgSqlConnection);
            using (NpgsqlDataReader npgSqlDataReader = npgSqlCommand.ExecuteReader (CommandBehavior.SequentialAccess))
            {
                if (npgSqlDataReader.Read () && (!npgSqlDataReader.IsDBNull (0)))
                {
                    // A call with a null buffer returns the column length without copying, and the
                    // second call copies that many bytes from offset 0. For example, a 10-byte
                    // value gives lenData 10 and a 10-byte array.
                    long lenData = npgSqlDataReader.GetBytes (0, 0, null, 0, 0);
                    aDbAttrBulk = new byte[lenData];
                    npgSqlDataReader.GetBytes (0, 0, aDbAttrBulk, 0, (int)lenData);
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
            ktayok.fubqib (ex);
        }
        finally
        {
            ReleaseConnectionInternally (npgSqlConnection);
        }
    }
    

    /// <summary>
    /// Replaces c_bulk with the given bytes, bound as a bytea parameter, after the row is confirmed
    /// to exist.
    /// </summary>
    public void RelationshipSetAttrBulk_Xpm(string id, byte[]? aDbAttrBulk)
    { 
        TraceFncApi ();
        qwqhki.cwiber ("id", id, true);
        qwqhki.cwibeq ("aDbAttrBulk", aDbAttrBulk);


        NotifyDbModification ();


        // extract local id and type id from relationship instance.
        int localId;
        string sTypeId;
        ktayok.DeconcatenateRelationship (id, v => ExceptionHelper.ThrowModelError2900(null, v), out localId, out sTypeId);


        // check if a relationship instance with this local id exists.
        DB_CHECK_OBJECTINSTXR_EXISTS (sTypeId, localId, () => ExceptionHelper.ThrowModelError2900 (null, id));



        NpgsqlConnection npgSqlConnection = CreateConnectionInternally ();

        try
        {
            string sSql = "UPDATE t_xr_" + SQL_NAME (sTypeId) + "\n";
                    sSql += "SET c_bulk = @bulk\n";
                    sSql += "WHERE c_localid = @localid";

            logger.Debug (sSql);

            NpgsqlCommand npgSqlCommand = CreateBlankSqlCommand (npgSqlConnection);
            npgSqlCommand.CommandText = sSql ;

            AddInputParam (npgSqlCommand, "@localid", IntegerParam1, localId);
            AddInputParam (npgSqlCommand, "@bulk", ByteaParam, aDbAttrBulk);

            OpenConnectionInternally (npgSqlConnection);
            npgSqlCommand.ExecuteNonQuery ();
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
            ktayok.fubqia (ex, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900 (ex, id));

            ktayok.fubqib (ex);
        }
        finally
        {
            ReleaseConnectionInternally (npgSqlConnection);
        }
    }


    /// <summary>
    /// Sets c_bulk to NULL, after which RelationshipGetAttrBulk_Xpm returns null for this row. Its
    /// general catch hands the exception only to ktayok.fubqib.
    /// </summary>
    public void RelationshipRemoveAttrBulk_Xpm(string id)
    { 
        TraceFncApi ();
        qwqhki.cwiber ("id", id, true);


        NotifyDbModification ();


        // extract local id and type id from relationship instance.
        int localId;
        string sTypeId;
        ktayok.DeconcatenateRelationship (id, v => ExceptionHelper.ThrowModelError2900(null, v), out localId, out sTypeId);


        // check if a relationship instance with this local id exists.
        DB_CHECK_OBJECTINSTXR_EXISTS (sTypeId, localId, () => ExceptionHelper.ThrowModelError2900 (null, id));


        NpgsqlConnection npgSqlConnection = CreateConnectionInternally ();

        try
        {
            string sSql = "UPDATE t_xr_" + SQL_NAME (sTypeId) + "\n";
                    sSql += "SET c_bulk = NULL\n";
                    sSql += "WHERE c_localid = @localid";

            logger.Debug (sSql);

            NpgsqlCommand npgSqlCommand = CreateBlankSqlCommand (npgSqlConnection);
            npgSqlCommand.CommandText = sSql ;

            AddInputParam (npgSqlCommand, "@localid", IntegerParam1, localId);

            OpenConnectionInternally (npgSqlConnection);
            npgSqlCommand.ExecuteNonQuery ();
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
            ktayok.fubqib (ex);
        }
        finally
        {
            ReleaseConnectionInternally (npgSqlConnection);
        }
    }
    

    //──────────────────────────────────────────────────────────────────────
    #endregion
    //──────────────────────────────────────────────────────────────────────


    //──────────────────────────────────────────────────────────────────────
    #region private DB helper functions
    //──────────────────────────────────────────────────────────────────────

    private static string ConvertAttrValueTypeTxAttributeValueTypePgt (AttrValueType attrValueType)
    {
        // Maps each value type to a PostgreSQL column type. Bool shares BIGINT with Integer, which
        // matches the 0 and 1 bound for booleans; any other value throws.
        return attrValueType switch
        {
            AttrValueType.Enum or AttrValueType.String => "VARCHAR(256)",
            AttrValueType.Bool or AttrValueType.Integer => "BIGINT",
            AttrValueType.Real => "FLOAT",
            AttrValueType.DateTime => "TIMESTAMP",
            _ => throw new IceNetRuntimeException ("AttrValueType mismatch.")
        };
    }


    /// <summary>
    /// Maps each value type to a table name, with Enum and String sharing one and Bool and Integer
    /// sharing another; any other value throws.
    /// </summary>
    private static string AttrValueTypeToTableName(AttrValueType attrValueType)
    {
        return attrValueType switch
        {
            AttrValueType.Enum => "t_attrinst",
            AttrValueType.String => "t_attrinst",
            AttrValueType.Bool => "t_attrinst_int",
            AttrValueType.Integer => "t_attrinst_int",
            AttrValueType.Real => "t_attrinst_real",
            AttrValueType.DateTime => "t_attrinst_date",
            _ => throw new IceNetRuntimeException ("AttrValueType mismatch.")
        };
    }


    /// <summary>
    /// Uses the same grouping as AttrValueTypeToTableName, with each table name carrying _r.
    /// </summary>
    private static string AttrValueTypeToTableNameR(AttrValueType attrValueType)
    {
        return attrValueType switch
        {
            AttrValueType.Enum => "t_attrinst_r",
            AttrValueType.String => "t_attrinst_r",
            AttrValueType.Bool => "t_attrinst_r_int",
            AttrValueType.Integer => "t_attrinst_r_int",
            AttrValueType.Real => "t_attrinst_r_real",
            AttrValueType.DateTime => "t_attrinst_r_date",
            _ => throw new IceNetRuntimeException ("AttrValueType mismatch.")
        };
    }


    // returns the name if it can safely be used as an unquoted SQL name.
    private static string SQL_NAME (string? sName)
    {
        // A name is accepted only when every character is a letter, digit or underscore by
        // char.IsLetterOrDigit, which also admits non-ASCII letters. For example, rel_1 is
        // returned unchanged and rel-1 throws; a null name returns string.Empty.
        if ((sName != null) && !sName.All (c => char.IsLetterOrDigit (c) || c == '_'))
        {
            throw new IceNetRuntimeException ("Invalid SQL name.");
        }

        return sName ?? string.Empty;
    }


    /// <summary>
    /// Runs SELECT EXISTS for a row with c_id equal to rid in the named table. When none exists, it
    /// calls onNotExists with a null exception and rid as invariant text. The table name is spliced
    /// into the SQL as given.
    /// </summary>
    private void DB_CHECK_OBJINST_EXISTS (string sTableName, int rid, Action<Exception, string> onNotExists)
    {
        NpgsqlConnection npgSqlConnection = CreateConnectionInternally ();

        try
        {
            string sSql = "SELECT EXISTS ( SELECT 1 FROM " + sTableName + " WHERE c_id = @id );";

            logger.Debug (sSql);

            using NpgsqlCommand npgSqlCommand = CreateBlankSqlCommand (npgSqlConnection);
            npgSqlCommand.CommandText = sSql;

            AddInputParam (npgSqlCommand, "@id", IntegerParam1, rid);

            OpenConnectionInternally (npgSqlConnection);

            // SELECT EXISTS yields exactly one boolean row, so the scalar is cast directly.
            bool bdbCheckSucceeded = (bool)npgSqlCommand.ExecuteScalar ()!;

            if (!bdbCheckSucceeded)
            {
                // The callback runs inside the try, so if it throws one of the two types rethrown
                // below, that exception leaves the method unchanged.
                onNotExists (null, rid.ToString(CultureInfo.InvariantCulture));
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
            ktayok.fubqib (ex);
        }
        finally
        {
            ReleaseConnectionInternally (npgSqlConnection);
        }
    }


    /// <summary>
    /// Performs the same existence check against t_xr_&lt;strtLocId&gt; on c_localid, with a
    /// ktayok.pbgcis callback that takes no arguments. It uses a connection of its own, released
    /// before the caller creates another one for its statement.
    /// </summary>
    private void DB_CHECK_OBJECTINSTXR_EXISTS (string strtLocId, int rid, ktayok.pbgcis onNotExists)
    { 
        NpgsqlConnection npgSqlConnection = CreateConnectionInternally ();

        try
        {
            string sSql = "SELECT EXISTS ( SELECT 1 FROM t_xr_" + SQL_NAME (strtLocId) + " WHERE c_localid = @localid );";

            logger.Debug (sSql);

            using NpgsqlCommand npgSqlCommand = CreateBlankSqlCommand (npgSqlConnection);
            npgSqlCommand.CommandText = sSql;

            AddInputParam (npgSqlCommand, "@localid", IntegerParam1, rid);

            OpenConnectionInternally (npgSqlConnection) ;

            bool bdbCheckSucceeded = (bool)npgSqlCommand.ExecuteScalar ()!;

            // The callback is called only when no row has this local id; when a row exists the
            // method returns silently.
            if (bdbCheckSucceeded == false)
            {
                onNotExists ();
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
            ktayok.fubqib (ex);
        }
        finally
        {
            ReleaseConnectionInternally (npgSqlConnection);
        }
    }


    //──────────────────────────────────────────────────────────────────────
    #endregion    
    //──────────────────────────────────────────────────────────────────────
}
