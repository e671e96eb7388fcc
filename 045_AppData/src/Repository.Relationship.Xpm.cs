/*
 * Reads and writes rows of per-type relationship tables in Oracle. Each table is t_xr_ plus the
 * relationship type name and holds one row per relationship, keyed by c_localid. Each public
 * method splits the dotted relationship id into that local number and the type name. It then
 * builds a PL/SQL block with the type name and attribute ids pasted into table and column names,
 * binds values as parameters, runs it on a newly created connection and releases that connection
 * in finally. The two writing methods require an active transaction and raise an application error
 * when the row is missing, while the reading methods turn a missing row into nulls. Runtime and
 * database-implementation exceptions pass through unchanged; any other exception is handed to
 * ModelDbMappings.HandleDatabaseException.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace App.Data
{
    public partial class OracleDatabase
    {
        /// <summary>
        /// Stores a position for one end of a relationship: Direction.From writes c_posfrom and any
        /// other direction writes c_posto. An active transaction is required, and an id with no
        /// matching row raises the application error PDTX_INS_RELTN_NEX from inside the block.
        /// </summary>
        public void RelationshipSetPos_Xpm(string id, Direction direction, int pos)
        {
            // Built only so the error context in the catch block can describe which relationship
            // the failing request was for.
            RelationshipPosRequest request = new RelationshipPosRequest();
            request.RequestId = id;
            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);
            RequireActiveTransaction();

            int pos_relationship;
            string relTableName;
            // Splits id into the integer local id and the table suffix. A malformed id is reported
            // through ArgumentChecker.OnNotFound, unlike the TryParse path in
            // RelationshipGetDetails_Xpm.
            ModelDbMappings.ParseDottedOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnNotFound), out pos_relationship, out relTableName);

            // The connection is created before the try, so once it exists finally releases it on
            // every path, including the return and the rethrows.
            OracleConnection dbCon = CreateConnection();
            try
            {
                // The suffix is concatenated into the SQL text, so it is checked for allowed
                // identifier characters before use.
                RequireSqlIdentifier(relTableName);

                // The count-then-raise step turns a missing row into an explicit error; a bare
                // UPDATE would match zero rows and succeed silently. The error number is the
                // negated AppErrorCode, the same code passed to HandleOracleError in the catch
                // block.
                string cmdText =
@"DECLARE
    l_nb_entries NUMBER;
BEGIN

    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_xr_" + relTableName + @" ri
    WHERE  ri.c_localid = :localid;
" +
/***************************************************************/
@"
    IF l_nb_entries = 0 THEN
        raise_application_error(-" + AppErrorCode + @", 'PDTX_INS_RELTN_NEX');
    END IF;
" +
/***************************************************************/
@"
    UPDATE t_xr_" + relTableName + @"
    SET c_pos" + (direction == Direction.From ? "from" : "to") + @" = :pos
    WHERE c_localid = :localid;
END;
";
                LogSql(cmdText);

                OracleCommand dbCmd = CreateCommand(dbCon);
                dbCmd.CommandText = cmdText;

                // Both values are bound, not concatenated; :localid appears twice in the block but
                // is added once by name.
                AddInputParameter(dbCmd, ":localid", IdParam, pos_relationship);
                AddInputParameter(dbCmd, ":pos", PositionParam, pos);

                OpenConnectionInternal(dbCon);
                dbCmd.ExecuteNonQuery();
                return;
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                // Non-runtime errors are first offered to HandleOracleError with the app error
                // code and context.Describe, so the PDTX_INS_RELTN_NEX failure can be described
                // against this request. After that, the exception goes to HandleDatabaseException.
                PosErrorContext context = new PosErrorContext();
                context.Request = request;
                context.Error = exc;
                ModelDbMappings.HandleOracleError(context.Error, AppErrorCode, new ModelDbMappings.ErrorAction(context.Describe));
                ModelDbMappings.HandleDatabaseException(context.Error);
            }
            finally
            {
                ReleaseConnectionInternal(dbCon);
            }
        }

        /// <summary>
        /// Loads the endpoints, description and audit names and dates of one relationship into
        /// sRel. isFound stays false and sRel stays a fresh record if the id does not parse or no
        /// row matches. The same happens when the creator or modifier has no t_partyinfo entry,
        /// because both joins are inner joins.
        /// </summary>
        public void RelationshipGetDetails_Xpm(string id, out bool isFound, out RelRecord sRel)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);

            isFound = false;
            sRel = new RelRecord();

            int pos_relationship;
            string relTableName;
            // A malformed id is treated as not found here, not as an argument error.
            bool rel_found = ModelDbMappings.TryParseDottedPair(id, out pos_relationship, out relTableName);
            if (!rel_found)
                return;

            OracleConnection dbCon = CreateConnection();
            try
            {
                RequireSqlIdentifier(relTableName);

                // The no_data_found handler nulls every output, so a missing row comes back as
                // DBNull values rather than an exception; the isFound test below relies on that.
                string cmdText =
@"DECLARE
BEGIN
    SELECT		ri.c_objfromid,
    			ri.c_objtoid,
    			ri.c_descr,
    			pc.c_name,
    			ri.c_crtd_on,
    			pm.c_name,
    			ri.c_mdfd_on
    INTO		:objfromid,
    			:objtoid,
    			:descr,
    			:crtd_by,
    			:crtd_on,
    			:mdfd_by,
    			:mdfd_on
    FROM		t_xr_" + relTableName + @" ri
    INNER JOIN t_partyinfo pc ON ri.c_crtd_by = pc.c_id
    INNER JOIN t_partyinfo pm ON ri.c_mdfd_by = pm.c_id
    WHERE      ri.c_localid = :localid;
EXCEPTION
    WHEN no_data_found THEN
        :objfromid := NULL;
        :objtoid   := NULL;
        :descr     := NULL;
        :crtd_by   := NULL;
        :crtd_on   := NULL;
        :mdfd_by   := NULL;
        :mdfd_on   := NULL;
    WHEN OTHERS THEN
        RAISE;
END;";
                LogSql(cmdText);

                OracleCommand dbCmd = CreateCommand(dbCon);
                dbCmd.CommandText = cmdText;

                AddInputParameter(dbCmd, ":localid", IdParam, pos_relationship);
    			// Output parameters are read back after execution, so each one is kept in a local.
    			OracleParameter sqlpOBJFROMID = AddOutputParameter(dbCmd, ":objfromid", IdParam);
    			OracleParameter sqlpOBJTOID = AddOutputParameter(dbCmd, ":objtoid", IdParam);
    			OracleParameter sqlpDESCR = AddOutputParameter(dbCmd, ":descr", DescriptionParam);
    			OracleParameter sqlpCRTDBY = AddOutputParameter(dbCmd, ":crtd_by", NameParam2);
    			OracleParameter sqlpCRTDON = AddOutputParameter(dbCmd, ":crtd_on", DateParam);
    			OracleParameter sqlpMDFDBY = AddOutputParameter(dbCmd, ":mdfd_by", NameParam2);
    			OracleParameter sqlpMDFDON = AddOutputParameter(dbCmd, ":mdfd_on", DateParam);

                OpenConnectionInternal(dbCon);
                dbCmd.ExecuteNonQuery();

                // Only c_objfromid decides existence. When it is set, every other column except
                // the description is cast directly, so a DBNull in one of them throws
                // InvalidCastException, which the generic catch passes to HandleDatabaseException.
                isFound = !Convert.IsDBNull(sqlpOBJFROMID.Value);
        		if (isFound)
                {
        			// RelId keeps the dotted id as passed and RelTypeId is the suffix parsed from
        			// it. The object ids are formatted with the invariant culture, so 1234 becomes
        			// "1234" with no group separator.
        			sRel.RelId = id;
        			sRel.RelTypeId = relTableName;

	        		// A null description becomes an empty string; no other field gets this
	        		// fallback.
	        		sRel.Description = Convert.IsDBNull(sqlpDESCR.Value) ? "" : (string)sqlpDESCR.Value;
    	    		sRel.ObjIdFrom = ((Int32)sqlpOBJFROMID.Value).ToString(CultureInfo.InvariantCulture);
        			sRel.ObjIdTo = ((Int32)sqlpOBJTOID.Value).ToString(CultureInfo.InvariantCulture);
        			sRel.CreatedBy = (string)sqlpCRTDBY.Value;
        			sRel.CreatedOn = DateConverter.NormalizeDate((DateTime)sqlpCRTDON.Value);
        			sRel.ChangedBy = (string)sqlpMDFDBY.Value;
        			sRel.ChangedOn = DateConverter.NormalizeDate((DateTime)sqlpMDFDON.Value);
        		}
                return;
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                ReleaseConnectionInternal(dbCon);
            }
        }

        /// <summary>
        /// Reads one column c_a_&lt;attrDefId&gt; of one relationship. When the column is null or
        /// the row is missing, isAttrValueAssigned is false and attrValue holds a type default (0L,
        /// 0.0, DateConverter.NullDate or ""), so callers must test the flag, not the value.
        /// </summary>
        public void RelationshipGetAttrValue_Xpm(string id,
            string attrDefId, AttrValueType attrValueType,
            out object attrValue, out bool isAttrValueAssigned)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);
            ArgumentChecker.RequireArgument("attrDefId", attrDefId, true);

            attrValue = null;
            isAttrValueAssigned = false;

            int pos_relationship;
            string relTableName;
            ModelDbMappings.ParseDottedOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnNotFound), out pos_relationship, out relTableName);

            OracleConnection dbCon = CreateConnection();
            try
            {
                // Both names are pasted into the SQL text, so both are checked before the block is
                // built.
                RequireSqlIdentifier(attrDefId);
                RequireSqlIdentifier(relTableName);

                string cmdText =
@"DECLARE
BEGIN
    SELECT ri.c_a_" + attrDefId + @"
    INTO :value
    FROM t_xr_" + relTableName + @" ri
    WHERE ri.c_localid	= :localid;
EXCEPTION
    WHEN no_data_found THEN
        :value := NULL;
    WHEN OTHERS THEN
        RAISE;
END;
";
                LogSql(cmdText);

                OracleCommand dbCmd = CreateCommand(dbCon);
                dbCmd.CommandText = cmdText;

                // The output parameter type follows the requested value type: Bool and
                // IntegerValue share ColumnDefinition30, FloatValue uses ColumnDefinition31 and
                // DateTimeValue uses DateValueType. Text, CLOB and any other type fall back to
                // ColumnDefinition29.
                OracleParamType oracleType = ColumnDefinition29;
                if( attrValueType == AttrValueType.Bool ||
                    attrValueType == AttrValueType.IntegerValue )
                {
                    oracleType = ColumnDefinition30;
                }
                else if( attrValueType == AttrValueType.FloatValue )
                {
                    oracleType = ColumnDefinition31;
                }
                else if( attrValueType == AttrValueType.DateTimeValue )
                {
                    oracleType = DateValueType;
                }

                AddInputParameter(dbCmd, ":localid", IdParam, pos_relationship);
                OracleParameter sqlpATTRVALUE = AddOutputParameter(dbCmd, ":value", oracleType);

                OpenConnectionInternal(dbCon);
                dbCmd.ExecuteNonQuery();

                // Bool and integer values arrive as decimal and are narrowed to Int64. A Bool is
                // true for any nonzero number (2 reads as true) and false when the column is null.
                switch (attrValueType)
                {
                    case AttrValueType.Bool:
                    {
            			attrValue = !Convert.IsDBNull(sqlpATTRVALUE.Value) && Convert.ToInt64((decimal)sqlpATTRVALUE.Value) != 0;
                        isAttrValueAssigned = !Convert.IsDBNull(sqlpATTRVALUE.Value);
        				break;
                    }
    		        case AttrValueType.IntegerValue:
    			    {
                		attrValue = Convert.IsDBNull(sqlpATTRVALUE.Value) ? (object)0L : Convert.ToInt64((decimal)sqlpATTRVALUE.Value);
                        isAttrValueAssigned = !Convert.IsDBNull(sqlpATTRVALUE.Value);
        				break;
                    }
                    case AttrValueType.FloatValue:
                    {
                		attrValue = Convert.IsDBNull(sqlpATTRVALUE.Value) ? (object)0.0 : (Double)sqlpATTRVALUE.Value;
                        isAttrValueAssigned = !Convert.IsDBNull(sqlpATTRVALUE.Value);
        				break;
                    }
                    case AttrValueType.DateTimeValue:
                    {
                        attrValue = Convert.IsDBNull(sqlpATTRVALUE.Value) ? DateConverter.NullDate : DateConverter.NormalizeDate((DateTime)sqlpATTRVALUE.Value);
                        isAttrValueAssigned = !Convert.IsDBNull(sqlpATTRVALUE.Value);
                        break;
                    }
                    case AttrValueType.TextValue:
                    case AttrValueType.HtmlCLOBValue:
                    {
                		attrValue = Convert.IsDBNull(sqlpATTRVALUE.Value) ? "" : (string)sqlpATTRVALUE.Value;
                        isAttrValueAssigned = !Convert.IsDBNull(sqlpATTRVALUE.Value);
                        break;
                    }
                    // An unknown type is only logged: attrValue stays null and isAttrValueAssigned
                    // stays false.
                    default:
                    {
                        ErrorLogger.Report((Exception)null, "CDatabaseImpl.RelationshipGetAttrValue_Xpm: unknown attribute value type");
                        break;
                    }
                }
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                ModelDbMappings.HandleDatabaseException(exc);
            }
            finally
            {
                ReleaseConnectionInternal(dbCon);
            }
        }

        /// <summary>
        /// Reads all non-complex attributes of one relationship in one query. It returns one record
        /// per attribute whose column is not null, and null columns produce no record. The table
        /// name comes from pRelType.Id, not from the type parsed out of id.
        /// </summary>
        public void RelationshipGetAttrValues_Xpm(string id, IRelType pRelType, out RelAttrValueRecord[] aAttrValues)
        {
            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);
            ArgumentChecker.RequireArgument("pRelType", (object)pRelType);

            int pos_relationship;
            string relTableName;
            ModelDbMappings.ParseDottedOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnNotFound), out pos_relationship, out relTableName);

            List<RelAttrValueRecord> attrValueRecords = new List<RelAttrValueRecord>();

            // Complex attribute definitions are left out of the query. If no definitions remain,
            // no connection is opened and an empty array is returned.
            IRelAttrDef[] aAttrDefs = pRelType.GetAttrDefs().Where(d => d.IsComplex() == false).ToArray();
            if (aAttrDefs.Length != 0)
            {
                OracleConnection dbCon = CreateConnection();
                try
                {
                    StringBuilder sb = new StringBuilder();

                    sb.Append("DECLARE\n");
                    sb.Append("BEGIN\n");

                    sb.Append("    SELECT\n");
                    // Every column except the last gets a trailing comma, so defs A and B yield
                    // c_a_A, then c_a_B. The INTO list below is built in the same order (:value_A,
                    // :value_B), which SELECT INTO needs to pair each column with its output.
                    for (int i = 0; i < aAttrDefs.Length; i++)
                    {
                        sb.Append("        ri.c_a_" + aAttrDefs[i].Id + (i < aAttrDefs.Length-1 ? "," : "") + "\n");
                    }

                    sb.Append("    INTO\n");
                    for (int i = 0; i < aAttrDefs.Length; i++)
                    {
                        sb.Append("        :value_" + aAttrDefs[i].Id + (i < aAttrDefs.Length-1 ? "," : "") + "\n");
                    }

                    // This block has no no_data_found handler, so a missing row raises an Oracle
                    // error that reaches HandleDatabaseException instead of producing an empty
                    // array.
                    sb.Append("    FROM t_xr_" + pRelType.Id + " ri\n" +
                        "    WHERE ri.c_localid	= :localid;\n");

                    sb.Append("END;\n");

                    string cmdText = sb.ToString();
                    LogSql(cmdText);

                    OracleCommand dbCmd = CreateCommand(dbCon);
                    dbCmd.CommandText = cmdText;

                    AddInputParameter(dbCmd, ":localid", IdParam, pos_relationship);
                    // Parameter types follow the same mapping as in RelationshipGetAttrValue_Xpm,
                    // so the decimal, Double and DateTime casts below match what was bound.
                    foreach (IRelAttrDef ad in aAttrDefs)
                    {
                        OracleParamType oracleType = ColumnDefinition29;
                        if (ad.AttrType.ValueType == AttrValueType.Bool ||
                            ad.AttrType.ValueType == AttrValueType.IntegerValue)
                        {
                            oracleType = ColumnDefinition30;
                        }
                        else if (ad.AttrType.ValueType == AttrValueType.FloatValue)
                        {
                            oracleType = ColumnDefinition31;
                        }
                        else if (ad.AttrType.ValueType == AttrValueType.DateTimeValue)
                        {
                            oracleType = DateValueType;
                        }

                        AddOutputParameter(dbCmd, ":value_" + ad.Id, oracleType);
                    }

                    OpenConnectionInternal(dbCon);
                    dbCmd.ExecuteNonQuery();

                    foreach (IRelAttrDef ad in aAttrDefs)
                    {
                        // Outputs are looked up by name in the command's collection, since they
                        // were not kept in locals.
                        OracleParameter sqlp = dbCmd.Parameters[":value_" + ad.Id];
                        if (!Convert.IsDBNull(sqlp.Value))
                        {
                            RelAttrValueRecord avr = new RelAttrValueRecord();
                            avr.RelId = id;
                            avr.AttrDefId = ad.Id;
                            avr.ValueType = ad.AttrType.ValueType;

                            switch (ad.AttrType.ValueType)
                            {
                                case AttrValueType.Bool:
                                {
                                    avr.AttrValue = Convert.ToInt64((decimal)sqlp.Value) != 0;
                                    break;
                                }
                                case AttrValueType.IntegerValue:
                                {
                                    avr.AttrValue = Convert.ToInt64((decimal)sqlp.Value);
                                    break;
                                }
                                case AttrValueType.FloatValue:
                                {
                                    avr.AttrValue = (Double)sqlp.Value;
                                    break;
                                }
                                case AttrValueType.DateTimeValue:
                                {
                                    avr.AttrValue = DateConverter.NormalizeDate((DateTime)sqlp.Value);
                                    break;
                                }
                                case AttrValueType.TextValue:
                                case AttrValueType.HtmlCLOBValue:
                                {
                                    avr.AttrValue = (string)sqlp.Value;
                                    break;
                                }
                                // An unknown type is logged, but the record is still added without
                                // an AttrValue assigned here.
                                default:
                                {
                                    ErrorLogger.Report((Exception)null, "CDatabaseImpl.RelationshipGetAttrValues_Xpm: unknown attribute value type");
                                    break;
                                }
                            }

                            attrValueRecords.Add(avr);
                        }
                    }
                }
                catch (IceNetRuntimeException) { throw; }
                catch (DatabaseImplException) { throw; }
                catch (Exception exc)
                {
                    ModelDbMappings.HandleDatabaseException(exc);
                }
                finally
                {
                    ReleaseConnectionInternal(dbCon);
                }
            }

            // When no simple attributes exist, the array returned is empty.
            aAttrValues = attrValueRecords.ToArray();
        }

        /// <summary>
        /// Writes several attribute columns of one relationship in a single UPDATE. An active
        /// transaction is required, and the block raises PDTX_INS_RELTN_NEX when the row does not
        /// exist.
        /// </summary>
        public void RelationshipSetAttrValues_Xpm(string id, RelAttrValueRecord[] aAttrValues)
        {
            AttrValuesRequest request = new AttrValuesRequest();
            request.RequestId = id;
            TraceCaller();

            ArgumentChecker.RequireArgument("id", id, true);
            ArgumentChecker.RequireArgument("aAttrValues", (object)aAttrValues);
            RequireActiveTransaction();

            int pos_relationship;
            string relTableName;
            ModelDbMappings.ParseDottedOrNotify(id, new ModelDbMappings.NotFoundHandler(ArgumentChecker.OnNotFound), out pos_relationship, out relTableName);

            // An empty array returns after the id is parsed but before a connection is created, so
            // a malformed id is still reported while nothing is written.
            if( aAttrValues.Length == 0 )
                return;

            OracleConnection dbCon = CreateConnection();
            try
            {
                RequireSqlIdentifier(relTableName);

                StringBuilder sb = new StringBuilder();

                sb.Append(
@"DECLARE
    l_nb_entries NUMBER;
BEGIN

    SELECT COUNT(*)
    INTO   l_nb_entries
    FROM   t_xr_" + relTableName + @" ri
    WHERE  ri.c_localid = :localid;
" +
/***************************************************************/
@"
    IF l_nb_entries = 0 THEN
        raise_application_error(-" + AppErrorCode + @", 'PDTX_INS_RELTN_NEX');
    END IF;
" +
/***************************************************************/
@"
    UPDATE t_xr_" + relTableName + @"
    SET
");

                // Each attribute id is checked before it is pasted into both the column name and
                // the parameter name. For ids X and Y the SET list reads c_a_X = :value_X, then
                // c_a_Y = :value_Y.
                for (int i = 0; i < aAttrValues.Length; i++)
                {
                    RequireSqlIdentifier(aAttrValues[i].AttrDefId);
                    sb.Append("        c_a_" + aAttrValues[i].AttrDefId + " = :value_" + aAttrValues[i].AttrDefId + (i<aAttrValues.Length-1 ? "," : "") + "\n");
                }

                sb.Append("    WHERE c_localid = :localid;\n" +
                    "END;");

                string cmdText = sb.ToString();
                LogSql(cmdText);

                OracleCommand dbCmd = CreateCommand(dbCon);
                dbCmd.CommandText = cmdText;

                AddInputParameter(dbCmd, ":localid", IdParam, pos_relationship);
                // AttrValue is cast to the type its ValueType declares, so a mismatch throws
                // InvalidCastException, which the generic catch passes on. Bool is stored as 1 or
                // 0, matching the readers' rule that any nonzero number is true.
                foreach (RelAttrValueRecord r in aAttrValues)
                {
                    if (r.ValueType == AttrValueType.Bool)
                        AddInputParameter(dbCmd, ":value_" + r.AttrDefId, ColumnDefinition30, (bool)r.AttrValue ? 1L : 0L);
                    else if (r.ValueType == AttrValueType.IntegerValue)
                        AddInputParameter(dbCmd, ":value_" + r.AttrDefId, ColumnDefinition30, (Int64)r.AttrValue);
                    else if (r.ValueType == AttrValueType.FloatValue)
                        AddInputParameter(dbCmd, ":value_" + r.AttrDefId, ColumnDefinition31, (Double)r.AttrValue);
                    else if (r.ValueType == AttrValueType.DateTimeValue)
                        AddInputParameter(dbCmd, ":value_" + r.AttrDefId, DateValueType, (DateTime)r.AttrValue);
                    else if (r.ValueType == AttrValueType.TextValue || r.ValueType == AttrValueType.HtmlCLOBValue)
                        AddInputParameter(dbCmd, ":value_" + r.AttrDefId, ColumnDefinition29, (string)r.AttrValue);
                    else
                        ErrorLogger.Report((Exception)null, "CDatabaseImpl.RelationshipSetAttrValues_Xpm: unknown attribute value type");
                }

                OpenConnectionInternal(dbCon);
                dbCmd.ExecuteNonQuery();
                return;
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception exc)
            {
                // Errors are routed as in RelationshipSetPos_Xpm, but the context carries the
                // attribute-values request.
                AttrValuesErrorContext context = new AttrValuesErrorContext();
                context.Request = request;
                context.Error = exc;
                ModelDbMappings.HandleOracleError(context.Error, AppErrorCode, new ModelDbMappings.ErrorAction(context.Describe));
                ModelDbMappings.HandleDatabaseException(context.Error);
            }
            finally
            {
                ReleaseConnectionInternal(dbCon);
            }
        }

        /// <summary>
        /// Accepts a non-empty name only when every character is an ASCII letter, digit, _, $ or #.
        /// For example, rel_1 passes, while rel-1 or a name containing a space throws
        /// ArgumentException. A null or empty name is not rejected here.
        /// </summary>
        private static void RequireSqlIdentifier(string name)
        {
            if (!string.IsNullOrEmpty(name) && !Regex.IsMatch(name, "^[A-Za-z0-9_$#]+$"))
                throw new ArgumentException("Invalid identifier: " + name);
        }
    }
}
