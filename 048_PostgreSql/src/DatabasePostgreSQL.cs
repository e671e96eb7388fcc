/*
 * Maps database operations onto PostgreSQL through Npgsql for policy objects, package
 * dependencies, type inheritance, roles, enum values, named timestamps, server parameters and
 * statistics, user sessions and favorites. Most methods follow one path: trace the call, pass
 * string arguments to qwqhki.cwiber, convert string ids to int with ktayok.fubqht, create a
 * connection, build a command, open the connection, execute it, copy rows or output parameters
 * into records, and release the connection in a finally block. Commands are either named by a
 * string passed to CreateSqlCommand or given inline SQL after CreateBlankSqlCommand, with
 * @-placeholders bound by AddInputParam. The methods that write call NotifyDbModification before
 * any connection exists. Integer ids go back to callers as invariant-culture decimal strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.CoreImpl.Base;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;


namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

public partial class CDatabase: IDatabase, ICommandFactory
	{
	/// <summary>
	/// Lists the objects of one policy and object type through up_spdm_policy_getobjs_bytype.
	/// inclSubtypes and maxCount are passed to the procedure unchanged. Each row is read by column
	/// position 0 to 10, so the procedure's column order must match the indexes below. If there are
	/// no rows, the output is an empty array.
	/// </summary>
	public void PolicyGetObjsByType(string policyId, string objTypeId,
	       bool inclSubtypes, int maxCount, out ObjectRecord[] aObjects)
		{
		TraceFncApi();

		qwqhki.cwiber("policyId", policyId, true);
		qwqhki.cwiber("objTypeId", objTypeId, true);
		// This runs before the connection is created, so whatever ktayop.eoxhrn selects happens
		// ahead of the read.
		ExecuteRegisteredPreCommitAction(ktayop.eoxhrn);

		// The procedure receives the int that fubqht returns. The lambda is the callback passed to
		// it, which raises database error 4465 with the value. The object type id uses
		// qwqhki.cwibfl as its callback instead.
		int cPolicyId = ktayok.fubqht(policyId, v => ExceptionHelper.ThrowDatabaseError4465(null, v));
		int cObjTypeId = ktayok.fubqht(objTypeId, qwqhki.cwibfl);
		
		// Rows collect here and become the output array only after the connection has been
		// released.
		List <ObjectRecord> rcObjects = new List<ObjectRecord> ();                
		NpgsqlConnection npgsqlConn = CreateConnectionInternally();
		
		try
			{
			NpgsqlCommand cmd = CreateSqlCommand(npgsqlConn,
			                                         "up_spdm_policy_getobjs_bytype");
			AddInputParam(cmd, "p_policyid", IntegerParam1, cPolicyId);
			AddInputParam(cmd, "p_otid", IntegerParam1, cObjTypeId);
			AddInputParam(cmd, "p_incl_subtypes", BooleanParam, inclSubtypes);
			AddInputParam(cmd, "p_max_count", IntegerParam4, maxCount);
			
			// The connection is opened only after the command and its parameters are fully built.
			// ReleaseConnectionInternally in the finally block runs whether the call succeeds or fails.
			OpenConnectionInternally(npgsqlConn);
                                                                              
			// The reader is disposed by the using block before the finally block releases the
			// connection.
			using (NpgsqlDataReader driverRes = cmd.ExecuteReader (CommandBehavior.Default))
				{
				while (driverRes.Read ())
					{
					ObjectRecord objList = new ObjectRecord ();
					// Integer ids are formatted with the invariant culture, so 12345 always
					// becomes "12345", with no group separator from the thread culture.
					objList.ObjId = driverRes.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					objList.TypeId = driverRes.GetInt32(1).ToString(CultureInfo.InvariantCulture);
					objList.FolderId = driverRes.GetInt32(2).ToString(CultureInfo.InvariantCulture);
					objList.Name = driverRes.GetString(3);
					objList.Description = driverRes.GetString(4);
					// Trailing blanks are removed from user columns, so a stored "admin   " is
					// returned as "admin". Name and Description keep their text exactly as read.
					objList.CreatedBy = driverRes.GetString(5).TrimEnd();
					// Every date taken from the reader goes through qwqhkk.pypmtc before it is
					// stored in the record.
					objList.CreatedOn = qwqhkk.pypmtc(driverRes.GetDateTime(6));
					objList.ChangedBy = driverRes.GetString(7).TrimEnd();
					objList.ChangedOn = qwqhkk.pypmtc(driverRes.GetDateTime(8));
					// Columns 9 and 10 are checked for NULL. A NULL lock user becomes "" and a
					// NULL lock date becomes qwqhkk.sjfjjl, the same value the other methods here
					// use as their date default.
					objList.LockedBy = driverRes.IsDBNull(9) ? "" : driverRes.GetString(9).TrimEnd();
					objList.LockedOn = driverRes.IsDBNull(10) 
					             ? qwqhkk.sjfjjl : qwqhkk.pypmtc(driverRes.GetDateTime(10));

					rcObjects.Add (objList);
					}
				}
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		
		// The out parameter is assigned after the try/finally, so the array holds every row that
		// was read before the reader closed.
		aObjects = rcObjects.ToArray ();
		}
		
		
	/// <summary>
	/// Asks up_spdm_policy_getassignment whether an item is assigned to a policy, reading the
	/// answer from the boolean output parameter p_assigned. Only AuthorizedItemType.Object is
	/// converted to an id; any other type is handed to qwqhkm.gpnvzf with a message naming it.
	/// </summary>
	public void PolicyAssignmentGet(string policyId, 
	                                  AuthorizedItemType itemType,string itemId, out bool isFound)
		{
		TraceFncApi();
		
		qwqhki.cwiber("policyId", policyId, true);
		qwqhki.cwiber("itemId", itemId, true);		
		
		// Assigning the out parameter before anything can throw meets the C# rule that out
		// parameters are set on every return path, including the one through the catch handler.
		isFound = false;
		
		int cPolicyId = ktayok.fubqht(policyId, v => ExceptionHelper.ThrowDatabaseError4465(null, v));
		// -1 is the value sent as p_itemid2 unless the Object branch replaces it with the
		// converted id.
		int cItemId2 = -1;

		if (itemType == AuthorizedItemType.Object)
			{
			// For objects, the id is converted with qwqhki.cwibgb as the callback. FavoriteAdd and
			// FavoriteSetDescription use the same callback.
			cItemId2 = ktayok.fubqht(itemId, qwqhki.cwibgb);
			}
		else
			{
			qwqhkm.gpnvzf(null, "Unsupported item type [" + itemType + "]");
			}
		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
		
		try
			{
			NpgsqlCommand cmd = CreateSqlCommand(npgsqlConn,
			                                         "up_spdm_policy_getassignment");
			AddInputParam(cmd, "p_policyid", IntegerParam1, cPolicyId);
			// ktayok.fubqhp turns the enum into the value sent in the Char10Param5 parameter.
			AddInputParam(cmd, "p_itemtype", Char10Param5,
			                   ktayok.fubqhp(itemType));
			AddInputParam(cmd, "p_itemid2", IntegerParam1, cItemId2);
			// The output parameter is kept in a variable because its Value is filled in only when
			// ExecuteNonQuery completes.
			NpgsqlParameter parIsAssigned = AddOutputParam (cmd, "p_assigned",
			                                                     BooleanParam);

			OpenConnectionInternally(npgsqlConn);
			cmd.ExecuteNonQuery ();
			// This is an unboxing cast, so the procedure must set p_assigned to a boolean and not
			// leave it NULL.
			isFound = (bool)parIsAssigned.Value;
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		}

		
	/// <summary>
	/// Returns every row of t_packdepend as a pair of source and target ids, sorted by source id.
	/// The SQL gives no order for rows that share a source.
	/// </summary>
	public void PackageDependenciesGetlist (out PackageDependencyRecord[] aDependencies)
		{
		TraceFncApi();
		
		List<PackageDependencyRecord> rcRelations = new List<PackageDependencyRecord> ();

		NpgsqlConnection npgsqlConn = CreateConnectionInternally();
        
		try
			{
			// Inline SQL with no parameters, so nothing has to be bound before the connection
			// opens.
			NpgsqlCommand cmd = CreateBlankSqlCommand(npgsqlConn);

			cmd.CommandText = 
				"SELECT c_depsrcid, c_deptgtid " +
				"FROM t_packdepend " +
				"ORDER by c_depsrcid";
								
			OpenConnectionInternally(npgsqlConn);
			
			using (NpgsqlDataReader driverRes = cmd.ExecuteReader (CommandBehavior.Default))
				{
				while (driverRes.Read ())
					{
					PackageDependencyRecord oPair = new PackageDependencyRecord ();

					oPair.DependencySourceId = driverRes.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					oPair.DependencyTargetId = driverRes.GetInt32(1).ToString(CultureInfo.InvariantCulture);
					rcRelations.Add (oPair);
					}
				}
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		
		aDependencies = rcRelations.ToArray ();
		}

		
	/// <summary>
	/// orderBy changes only the ORDER BY column; both queries return the same two columns. For rows
	/// (super 1, sub 5) and (super 2, sub 3), Super yields (1,5),(2,3) and Sub yields (2,3),(1,5).
	/// </summary>
	public void InheritGetlist (ObjTypeRole orderBy, out InheritRecord[] aInherits)
		{
		TraceFncApi();
		
		List <InheritRecord> rcRelations = new List <InheritRecord> ();

		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
        
		try
			{
			NpgsqlCommand cmd = CreateBlankSqlCommand(npgsqlConn);

			if (orderBy == ObjTypeRole.Super)
				{
				cmd.CommandText = 
					"SELECT c_super, c_sub " +
					"FROM t_inherit " +
					"ORDER by c_super";
				}
			else if (orderBy == ObjTypeRole.Sub)
				{
				cmd.CommandText = 
					"SELECT c_super, c_sub " +
					"FROM t_inherit " +
					"ORDER by c_sub";
				}
			else
				{
				// Any other role value reaches qwqhkm.gpnvzf with this message, and no CommandText
				// is assigned on this path.
				qwqhkm.gpnvzf(null, "InheritGetlist - Wrong parameter: orderBy");
				}
								
			OpenConnectionInternally(npgsqlConn);
			
			using (NpgsqlDataReader driverRes = cmd.ExecuteReader (CommandBehavior.Default))
				{
				while (driverRes.Read ())
					{
					// The record is declared without new, so it is a struct, and C# requires both
					// fields to be assigned before it can be passed to Add.
					InheritRecord oPair;

					oPair.SupertypeId = driverRes.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					oPair.SubtypeId = driverRes.GetInt32(1).ToString(CultureInfo.InvariantCulture);
					rcRelations.Add (oPair);
					}
				}
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}

		aInherits = rcRelations.ToArray ();
		}


	/// <summary>
	/// Returns every row of t_roletype as an object type id, a relationship type id and a parsed
	/// direction. The query has no ORDER BY, so the order is whatever the server returns.
	/// </summary>
	public void RolesGetlist (out ArcTypeRecord[] aRoles)
		{
		TraceFncApi();

		List <ArcTypeRecord> rcRelations = new List <ArcTypeRecord> ();

		NpgsqlConnection npgsqlConn = CreateConnectionInternally();
        
		try
			{
			NpgsqlCommand cmd = CreateBlankSqlCommand(npgsqlConn);
			
			cmd.CommandText =
				"SELECT c_objtypeid, c_reltypeid, c_direction " +
				"FROM t_roletype";
			
			OpenConnectionInternally(npgsqlConn);
				
			using (NpgsqlDataReader driverRes = cmd.ExecuteReader (CommandBehavior.Default))
				{
				while (driverRes.Read ())
					{
					ArcTypeRecord oRecord = new ArcTypeRecord ();
					
					oRecord.ObjTypeId = driverRes.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					oRecord.RelTypeId = driverRes.GetInt32(1).ToString(CultureInfo.InvariantCulture);
					// The direction text is trimmed at the end before ktayok.ParseDirection reads
					// it, so padded values parse the same as unpadded ones.
					oRecord.Direction = ktayok.ParseDirection(driverRes.GetString(2).TrimEnd());
					rcRelations.Add (oRecord);
					}
				}
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}

		aRoles = rcRelations.ToArray ();
		}
		
		
	/// <summary>
	/// Returns enum values sorted by attribute type, then by c_pos, so the values of each type are
	/// contiguous and in position order. For example, (7, pos 2, "b"), (7, pos 1, "a"), (3, pos 1,
	/// "x") come back as (3,"x"), (7,"a"), (7,"b"). c_pos itself is not returned.
	/// </summary>
	public void EnumValueGetlistOrdered (out EnumValueRecord[] aEnumValues)
		{
		TraceFncApi();
		
		List <EnumValueRecord> rcRelations = new List <EnumValueRecord> ();

		NpgsqlConnection npgsqlConn = CreateConnectionInternally();
        
		try
			{
			NpgsqlCommand cmd = CreateBlankSqlCommand(npgsqlConn);

			cmd.CommandText =
				"SELECT c_atid, c_value " +
				"FROM t_attrtype_enum " +
				"ORDER by c_atid, c_pos";
			
			OpenConnectionInternally(npgsqlConn);
				
			using (NpgsqlDataReader driverRes = cmd.ExecuteReader (CommandBehavior.Default))
				{
				while (driverRes.Read ())
					{
					EnumValueRecord oRecord;
					
					oRecord.AttrTypeId = driverRes.GetInt32(0).ToString(CultureInfo.InvariantCulture);
					// Enum values are not trimmed, unlike the user and direction columns elsewhere
					// in this class.
					oRecord.EnumValue = driverRes.GetString(1);
					rcRelations.Add (oRecord);
					}
				}
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}

		aEnumValues = rcRelations.ToArray ();
		}
		
		
	/// <summary>
	/// Reads the timestamp from the output parameter of up_spdm_spdm_utcdatetime, so the value
	/// comes from the database and not the local clock, and passes it through qwqhkk.pypmtc.
	/// </summary>
	public void GetCurrentTimestamp(out DateTime timeStamp)
		{
		TraceFncApi();
		
		// The default is set first so the out parameter has a value on every path.
		timeStamp = qwqhkk.sjfjjl;
        
		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
        
		try
			{
			NpgsqlCommand cmd = CreateSqlCommand(npgsqlConn,
			                                          "up_spdm_spdm_utcdatetime");
			NpgsqlParameter parTimestamp = AddOutputParam (cmd, "p_timestamp",
			                                                    TimestampParam2);
			
			OpenConnectionInternally(npgsqlConn);
			cmd.ExecuteNonQuery ();
			timeStamp = qwqhkk.pypmtc ((DateTime)parTimestamp.Value);
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		}


	/// <summary>
	/// Looks up one row of t_scmts by name. isFound tells a missing row apart from a found one.
	/// </summary>
	public void TimestampGet(string name, out bool isFound, out DateTime timeStamp)
		{
		TraceFncApi();
		qwqhki.cwiber("name", name, true);
        		
		isFound = false;
		timeStamp = qwqhkk.sjfjjl;
        
		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
        
		try
			{
			NpgsqlCommand cmd = CreateBlankSqlCommand(npgsqlConn);
						
			cmd.CommandText = 
				"SELECT sts.c_timestamp " +
				"FROM t_scmts sts WHERE c_id = @p_id";
			
			// Binds the @p_id placeholder in the SQL. The name must stay "p_id" to match it.
			AddInputParam(cmd, "p_id", Varchar64Param5, name);
			OpenConnectionInternally(npgsqlConn);
			
			object driverRes = cmd.ExecuteScalar ();
			// ExecuteScalar returns null when no row matches and DBNull when the row's c_timestamp
			// is NULL. Both cases leave isFound false and timeStamp at qwqhkk.sjfjjl.
			isFound = driverRes != null && !Convert.IsDBNull (driverRes);
			if (isFound)
				{
				timeStamp = qwqhkk.pypmtc ((DateTime)driverRes);
				}
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		}
		
		
	/// <summary>
	/// Stores a named timestamp through up_spdm_spdm_model_set_ts. The value is sent as given;
	/// unlike the read paths, it is not passed through qwqhkk.pypmtc.
	/// </summary>
	public void TimestampSet(string name, DateTime timeStamp)
		{
		TraceFncApi();
		qwqhki.cwiber("name", name, true);
		// This is called before the connection is created, so it runs even when the later database
		// call fails.
		NotifyDbModification ();
	
		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
        
		try
			{
			NpgsqlCommand cmd = CreateSqlCommand(npgsqlConn,
			                                          "up_spdm_spdm_model_set_ts");
			AddInputParam(cmd, "p_id", Varchar64Param5, name);
			AddInputParam(cmd, "p_timestamp", TimestampParam2, timeStamp);
			
			OpenConnectionInternally(npgsqlConn);
			cmd.ExecuteNonQuery ();
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		}


	/// <summary>
	/// Deletes the t_scmts row with this name. The affected-row count from ExecuteNonQuery is
	/// ignored, so a name with no row completes without error.
	/// </summary>
	public void TimestampDelete(string name)
		{
		TraceFncApi();
		qwqhki.cwiber("name", name, true);
		NotifyDbModification ();
			
		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
        
		try
			{
			NpgsqlCommand cmd = CreateBlankSqlCommand(npgsqlConn);
						
			cmd.CommandText = 
				"DELETE FROM t_scmts " +
				"WHERE c_id = @p_id";
			
			AddInputParam(cmd, "p_id", Varchar64Param5, name);
			OpenConnectionInternally(npgsqlConn);
		
			cmd.ExecuteNonQuery ();
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		} 

		
	/// <summary>
	/// The implementation class is entered first. The server version is then read, then pg_settings, and
	/// later entries overwrite earlier ones, so a name present in both sources keeps the
	/// pg_settings value.
	/// </summary>
	public IDictionary<string, string> GetDbParameters ()
		{
		TraceFncApi();
		
		IDictionary<string, string> rcDict = new Dictionary<string, string> ();
		// This key is set before anything is read from the server.
		rcDict ["IceNet.DatabaseImplementationClass"] = this.GetType ().AssemblyQualifiedName;
		
		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
        
		try
			{
			// The connection is opened before the commands are built because both queries below
			// share it.
			OpenConnectionInternally(npgsqlConn);

			// Each command and reader is disposed before the next query runs on the same
			// connection.
			using(var cmd = CreateBlankSqlCommand(npgsqlConn))
				{
				cmd.CommandText =
					 "SELECT 'VERSION', version()";
			
				using (NpgsqlDataReader drv = cmd.ExecuteReader (CommandBehavior.Default))
					{
					while (drv.Read ())
						{
						// Both columns are converted with Convert.ToString and the invariant
						// culture. The first query's key is the literal 'VERSION', and its value
						// is the output of version().
						rcDict [Convert.ToString (drv.GetValue (0), CultureInfo.InvariantCulture)] =
                               Convert.ToString (drv.GetValue (1), CultureInfo.InvariantCulture);
						}
					}
				}

			using(var cmd = CreateBlankSqlCommand(npgsqlConn))
				{
				cmd.CommandText =
					 "SELECT name,\r\n\t                             setting\r\n                        FROM     pg_settings";
			
				using (NpgsqlDataReader drv = cmd.ExecuteReader (CommandBehavior.Default))
					{
					while (drv.Read ())
						{
						rcDict [Convert.ToString (drv.GetValue (0), CultureInfo.InvariantCulture)] =
                               Convert.ToString (drv.GetValue (1), CultureInfo.InvariantCulture);
						}
					}
				}

			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		
		return rcDict;
		}


	/// <summary>
	/// Fills DatabaseStatistics from the four integer output parameters of up_spdm_get_db_stats.
	/// Each is unboxed with an int cast, so the procedure must return a non-NULL integer for all
	/// four.
	/// </summary>
	public void GetDbStats (out DatabaseStatistics sDbStats)
		{
		TraceFncApi();
		
		// A fresh statistics object is assigned first so the out parameter is always set.
		sDbStats = new DatabaseStatistics ();
        
		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
        
		try
			{
			NpgsqlCommand cmd = CreateSqlCommand(npgsqlConn,
			                                          "up_spdm_get_db_stats");
			NpgsqlParameter parFolderCount = AddOutputParam (cmd, "p_folder_count",
			                                                      IntegerParam4);
			NpgsqlParameter parObjCount = AddOutputParam (cmd, "p_object_count",
			                                                      IntegerParam4);
			NpgsqlParameter parRelCount = AddOutputParam (cmd, "p_rel_count",
			                                                      IntegerParam4);
			NpgsqlParameter parAttrValueCount = AddOutputParam (cmd, "p_attrvalue_count",
			                                                      IntegerParam4);			
			OpenConnectionInternally(npgsqlConn);
			
			cmd.ExecuteNonQuery ();
			sDbStats.FolderCount = (int)parFolderCount.Value;
			sDbStats.ObjectCount = (int)parObjCount.Value;
			sDbStats.RelationshipCount = (int)parRelCount.Value;
			sDbStats.AttrValueCount = (int)parAttrValueCount.Value;
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		}


	/// <summary>
	/// Reads the session id and timestamp stored for a user through up_spdm_session_get_sid. A NULL
	/// output becomes "" or qwqhkk.sjfjjl.
	/// </summary>
	public void SessionGetSid (string userId, out string sessionId, out DateTime timestamp)
		{
		TraceFncApi();
		qwqhki.cwiber("userId", userId, true);
		
		sessionId = "";
		timestamp = qwqhkk.sjfjjl;
        
		// The user id is converted with a callback that raises database error 4320. SessionSetSid
		// and SessionDelSid use the same callback.
		int cUserId = ktayok.fubqht(userId, v => ExceptionHelper.ThrowDatabaseError4320(null, v));

		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
        
		try
			{
			NpgsqlCommand cmd = CreateSqlCommand(npgsqlConn,
			                                          "up_spdm_session_get_sid");
			AddInputParam(cmd, "p_uid", IntegerParam1, cUserId);
			NpgsqlParameter parSid = AddOutputParam (cmd, "p_sid",
			                                                    Varchar256Param10);
			NpgsqlParameter parTimestamp = AddOutputParam (cmd, "p_timestamp",
			                                                    TimestampParam2);
		OpenConnectionInternally(npgsqlConn);
			cmd.ExecuteNonQuery ();

			// Output values are read only after ExecuteNonQuery, and each is checked for DBNull
			// before its cast.
			sessionId = Convert.IsDBNull (parSid.Value) ? "" : (string)parSid.Value;
			timestamp = Convert.IsDBNull (parTimestamp.Value) 
			            ? qwqhkk.sjfjjl : qwqhkk.pypmtc ((DateTime)parTimestamp.Value);
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		}


	/// <summary>
	/// Stores a user's session id and timestamp through up_spdm_session_set_sid. Both string
	/// arguments are passed to qwqhki.cwiber with true, and the timestamp is sent unchanged.
	/// </summary>
	public void SessionSetSid (string userId, string sessionId, DateTime timestamp)
		{
		TraceFncApi();
		qwqhki.cwiber("userId", userId, true);
		qwqhki.cwiber("sessionId", sessionId, true);

		NotifyDbModification ();
        
		int cUserId = ktayok.fubqht(userId, v => ExceptionHelper.ThrowDatabaseError4320(null, v));

		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
        
		try
			{
			NpgsqlCommand cmd = CreateSqlCommand(npgsqlConn,
			                                          "up_spdm_session_set_sid");
			AddInputParam(cmd, "p_uid", IntegerParam1, cUserId);
			AddInputParam(cmd, "p_sid", Varchar256Param10, sessionId);
			AddInputParam(cmd, "p_timestamp", TimestampParam2, timestamp);

			OpenConnectionInternally(npgsqlConn);
			cmd.ExecuteNonQuery ();
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		}


	/// <summary>
	/// Removes the stored session of a user through up_spdm_session_del_sid, after calling
	/// NotifyDbModification.
	/// </summary>
	public void SessionDelSid (string userId)
		{
		TraceFncApi();
		qwqhki.cwiber("userId", userId, true);
		
		NotifyDbModification ();
        
		int cUserId = ktayok.fubqht(userId, v => ExceptionHelper.ThrowDatabaseError4320(null, v));

		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
        
		try
			{
			NpgsqlCommand cmd = CreateSqlCommand(npgsqlConn,
			                                          "up_spdm_session_del_sid");
			AddInputParam(cmd, "p_uid", IntegerParam1, cUserId);
			OpenConnectionInternally(npgsqlConn);

			cmd.ExecuteNonQuery ();
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		}


	/// <summary>
	/// Lists sessions whose timestamp is strictly later than the argument, so a session stamped
	/// exactly at the given time is left out. The inner join drops any session whose c_uid has no
	/// t_partyinfo row.
	/// </summary>
	public void SessionGetList (DateTime timestamp, out SessionEntry[] aSessions)
		{
		TraceFncApi();
		
		// This null is replaced by the array built after the finally block.
		aSessions = null;
		
		List <SessionEntry> rcSessions = new List <SessionEntry> ();

		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
        
		try
			{
			NpgsqlCommand cmd = CreateBlankSqlCommand(npgsqlConn);
						
			cmd.CommandText =
				"SELECT p.c_name, s.c_sid, s.c_timestamp " +
				"FROM t_aspsid s " +
				"INNER JOIN t_partyinfo p ON p.c_id = s.c_uid " +
				"WHERE s.c_timestamp > @p_rel_ts";
			
			AddInputParam(cmd, "p_rel_ts", TimestampParam2, timestamp);
			OpenConnectionInternally(npgsqlConn);
			
			using (NpgsqlDataReader driverRes = cmd.ExecuteReader (CommandBehavior.Default))
				{
				while (driverRes.Read ())
					{
					SessionEntry x = new SessionEntry ();
					
					x.UserName = driverRes.GetString (0);
					// A NULL session id becomes "" and a NULL timestamp becomes qwqhkk.sjfjjl, the
					// same mapping SessionGetSid uses.
					x.SessionId = driverRes.IsDBNull (1) ? "" : driverRes.GetString (1);
					x.Timestamp = driverRes.IsDBNull (2) 
					              ? qwqhkk.sjfjjl : qwqhkk.pypmtc (driverRes.GetDateTime (2));

					rcSessions.Add (x);
					}
				}
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		
		aSessions = rcSessions.ToArray ();
		}


	/// <summary>
	/// Adds an object to a user's favorites through up_spdm_favorite_add. The user is sent by name,
	/// not converted to an id.
	/// </summary>
	public void FavoriteAdd (string userName, string objectId, string description)
		{
		TraceFncApi();
		qwqhki.cwiber("userName", userName, true);
		qwqhki.cwiber("objectId", objectId, true);
		// The description is the one argument passed with false instead of true.
		qwqhki.cwiber("description", description, false);
	
		NotifyDbModification ();
        
		// The object id is converted with the same qwqhki.cwibgb callback used for object ids in
		// PolicyAssignmentGet.
		int cObjId = ktayok.fubqht(objectId, qwqhki.cwibgb);

		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
        
		try
			{
			NpgsqlCommand cmd = CreateSqlCommand(npgsqlConn,
			                                          "up_spdm_favorite_add");
			AddInputParam(cmd, "p_username", Varchar128Param2, userName);
			AddInputParam(cmd, "p_objid", IntegerParam1, cObjId);
			AddInputParam(cmd, "p_descr", Varchar256Param2, description);

			OpenConnectionInternally(npgsqlConn);
			cmd.ExecuteNonQuery ();
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		}


	/// <summary>
	/// Takes the same checks and parameters as FavoriteAdd but calls
	/// up_spdm_favorite_set_description. The parameter names and types must match that procedure.
	/// </summary>
	public void FavoriteSetDescription (string userName, string objectId, string description)
		{
		TraceFncApi();
		qwqhki.cwiber("userName", userName, true);
		qwqhki.cwiber("objectId", objectId, true);
		qwqhki.cwiber("description", description, false);
	
		NotifyDbModification ();
        
		int cObjId = ktayok.fubqht(objectId, qwqhki.cwibgb);

		NpgsqlConnection npgsqlConn = CreateConnectionInternally ();
        
		try
			{
			NpgsqlCommand cmd = CreateSqlCommand(npgsqlConn,
			                                          "up_spdm_favorite_set_description");
			AddInputParam(cmd, "p_username", Varchar128Param2, userName);
			AddInputParam(cmd, "p_objid", IntegerParam1, cObjId);
			AddInputParam(cmd, "p_descr", Varchar256Param2, description);

			OpenConnectionInternally(npgsqlConn);
			cmd.ExecuteNonQuery ();
			}
		catch (IceNetRuntimeException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (DatabaseImplException)
			{
			// rethrow exceptions which could come from the called functions
			throw;
			}
		catch (Exception z)
			{
			ktayok.fubqib (z);
			}
		finally
			{
			ReleaseConnectionInternally (npgsqlConn);
			}
		}


	/// <summary>
	/// Forwards to the three-argument overload with "" as its second argument.
	/// </summary>
	public void FavoriteGetList (string userName, out FavoriteObjectEntry[] aFavorites)
		{
		FavoriteGetList (userName, "", out aFavorites);
		}
	}
