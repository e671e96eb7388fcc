/*
 * Implements the policy-class and policy operations of the SQL Server database class, one stored
 * procedure per operation. Every method runs the same sequence: ThrowOnInvalidConnection, argument
 * checks through Throw.setAndCheck, conversion of string IDs to int, GetConnection, building the
 * command with AddCommand and AddParam, ActivateConnection, execution, and DestroyConnection in
 * finally. Writing methods also call ThrowOnInactiveConnection, and the delete and update methods
 * first read the stored record through the GetDetails methods to refuse names starting with
 * "System.". Provider errors are mapped to domain exceptions by error code, with
 * DbUtil.ThrowException handling anything unmatched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
	/// <summary>
	/// This class implements the database interface for SQL Server databases.
	/// </summary>
	public partial class SqlDatabase : RaltaDor.IceNet.Core.Database.Implementation.IDatabase , RaltaDor.IceNet.Core.Database.Query.ICommandFactory
	{
		#region policy classes
		/// <summary>
		/// Delete a policy class.
		/// </summary>
		/// <param name="id">Policy class ID.</param>
		public void PolicyClassDelete(string id)
		{
			ThrowOnInvalidConnection();
		
			Throw.setAndCheck("id", id, true);
		
			ThrowOnInactiveConnection();
		
			bool found;
			PolicyClassRecord sPolicyClass;
			// The lookup opens and releases its own connection before this method takes one. A
			// non-numeric id comes back as not found, so it is reported through Throw.PolicyClass
			// here rather than by the int conversion below.
			PolicyClassGetDetails(id, out found, out sPolicyClass);
			if (!found)
				Throw.PolicyClass(null, id);
		
			// The guard tests the stored name, not any input. A class named "System.Audit" is
			// refused, while "SystemAudit" passes because the dot is part of the prefix.
			if (sPolicyClass.Name.StartsWith("System."))
				Throw.Argument(null, "Cannot delete policy classes in namespace 'System'.");
		
			int lId = id.ToInt32(Throw.PolicyClass);
		
			SqlConnection dbConn = GetConnection();
		
			try
			{
				SqlCommand dbCmd = AddCommand(dbConn, "up_spdm_policy_class_delete");
				AddParam(dbCmd, "@id", xsbynebqtoqi, lId);
				// The connection is activated only after the command and its parameters are built,
				// right before execution.
				ActivateConnection(dbConn);
		
				dbCmd.ExecuteNonQuery();
			}
			catch (IceNetRuntimeException) { throw; }
			catch (DatabaseImplException) { throw; }
			catch (Exception ex)
			{
				// Errors not already rethrown above are checked against known error codes in
				// order, mapping to Throw.PolicyClass or Throw.PolicyClassRef with the id.
				// Anything left over goes to DbUtil.ThrowException.
				DbUtil.ThrowExceptionMatching(ex, "PDTX_ADM_PLCLS_NEX", () => Throw.PolicyClass(ex, id));
				DbUtil.ThrowExceptionMatching(ex, "PDTX_ADM_PLCLS_RFD", () => Throw.PolicyClassRef(ex, id));
				DbUtil.ThrowException(ex);
			}
			finally
			{
				// Runs after success and after every exception path, including the plain rethrows,
				// so the connection from GetConnection is handed to DestroyConnection each time.
				DestroyConnection(dbConn);
			}
		}


		/// <summary>
		/// Return the list of all existing policy classes.
		/// </summary>
		/// <param name="aPolicyClasses">List of all policy classes.</param>
		public void PolicyClassGetList(out PolicyClassRecord[] aPolicyClasses)
		{
			ThrowOnInvalidConnection();
		
			// Rows are buffered in a list because their count is unknown until the reader is
			// exhausted.
			List< PolicyClassRecord > listPolicyClasses = new List<PolicyClassRecord>();
		
			SqlConnection dbConn = GetConnection();
		
			try
			{
				SqlCommand dbCmd = AddCommand(dbConn, "up_spdm_policy_class_getlist");
				ActivateConnection(dbConn);
		
				using (SqlDataReader rReader = dbCmd.ExecuteReader())
				{
					while (rReader.Read())
					{
						PolicyClassRecord sPolicyClass = new PolicyClassRecord();
						// Columns are read by position, so the procedure must return id, name,
						// display name and description in that order. The int id becomes a string
						// with invariant culture, e.g. 17 becomes "17". A NULL in any column makes
						// the typed getter throw, which ends in DbUtil.ThrowException.
						sPolicyClass.Id = rReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
						sPolicyClass.Name = rReader.GetString(1);
						sPolicyClass.DisplayName = rReader.GetString(2);
						sPolicyClass.Description = rReader.GetString(3);
		
						listPolicyClasses.Add(sPolicyClass);
					}
				}
			}
			catch (IceNetRuntimeException) { throw; }
			catch (DatabaseImplException) { throw; }
			catch (Exception ex)
			{
				DbUtil.ThrowException(ex);
			}
			finally
			{
				DestroyConnection(dbConn);
			}
		
			// Assigned after the finally block, so it is reached only when no exception escaped.
			// When no rows came back it is an empty array, not null.
			aPolicyClasses = listPolicyClasses.ToArray();
		}


		/// <summary>
		/// Get the properties of a specific policy class.
		/// </summary>
		/// <param name="id">Policy class ID.</param>
		/// <param name="isFound">Whether a policy class was found for the given <paramref
		/// name="id"/> or not.</param>
		/// <param name="sPolicyClass">Properties of policy class.</param>
		public void PolicyClassGetDetails(string id, out bool isFound, out PolicyClassRecord sPolicyClass)
		{
			ThrowOnInvalidConnection();
		
			Throw.setAndCheck("id", id, true);
		
			// Both outputs are set before any early return, so a not-found result yields isFound
			// false and an empty record rather than null.
			isFound = false;
			sPolicyClass = new PolicyClassRecord();
		
			int lId;
			// A non-numeric id such as "abc" cannot match an int key, so it is reported as not
			// found without opening a connection.
			if (!id.TryToInt32(out lId))
				return;
		
			SqlConnection dbConn = GetConnection();
		
			try
			{
				SqlCommand dbCmd = AddCommand(dbConn, "up_spdm_policy_class_getdetail");
				AddParam(dbCmd, "@id", xsbynebqtoqi, lId);
				// These parameters are given no value. They are read back after ExecuteNonQuery as
				// the values the procedure filled in.
				SqlParameter pName = AddParam(dbCmd, "@name", xsbynebqtoqj);
				SqlParameter pDispName = AddParam(dbCmd, "@dispname", xsbynebqtoqk);
				SqlParameter pDescr = AddParam(dbCmd, "@descr", xsbynebqtoqm);
				ActivateConnection(dbConn);
		
				dbCmd.ExecuteNonQuery();
		
				// Existence is decided by @name alone: DBNull there means no row. If @name is set
				// but display name or description is DBNull, the string cast throws and ends in
				// DbUtil.ThrowException.
				isFound = !Convert.IsDBNull(pName.Value);
		
				if (isFound)
				{
					// The caller's id string is stored as given, not reformatted from the parsed
					// int.
					sPolicyClass.Id = id;
					sPolicyClass.Name = (string)pName.Value;
					sPolicyClass.DisplayName = (string)pDispName.Value;
					sPolicyClass.Description = (string)pDescr.Value;
				}
			}
			catch (IceNetRuntimeException) { throw; }
			catch (DatabaseImplException) { throw; }
			catch (Exception ex)
			{
				DbUtil.ThrowException(ex);
			}
			finally
			{
				DestroyConnection(dbConn);
			}
		}


		/// <summary>
		/// Get the properties of a specific policy class.
		/// </summary>
		/// <param name="name">Name policy class.</param>
		/// <param name="isFound">Whether a policy class was found for the given <paramref
		/// name="name"/> or not.</param>
		/// <param name="sPolicyClass">Properties of policy class.</param>
		public void PolicyClassGetDetailsByName(string name, out bool isFound, out PolicyClassRecord sPolicyClass)
		{
			ThrowOnInvalidConnection();
		
			Throw.setAndCheck("name", name, true);
		
			isFound = false;
			sPolicyClass = new PolicyClassRecord();
		
			SqlConnection dbConn = GetConnection();
		
			try
			{
				SqlCommand dbCmd = AddCommand(dbConn, "up_spdm_policy_class_getdetail_byname");
				// The roles are reversed from PolicyClassGetDetails: @name is the input and @id is
				// the returned value that signals a match.
				SqlParameter pName = AddParam(dbCmd, "@name", xsbynebqtoqj, name);
				SqlParameter pId = AddParam(dbCmd, "@id", xsbynebqtoqi);
				SqlParameter pDispName = AddParam(dbCmd, "@dispname", xsbynebqtoqk);
				SqlParameter pDescr = AddParam(dbCmd, "@descr", xsbynebqtoqm);
				ActivateConnection(dbConn);
		
				dbCmd.ExecuteNonQuery();
		
				// A DBNull @id means no class carries this name.
				isFound = !Convert.IsDBNull(pId.Value);
		
				if (isFound)
				{
					// The unboxing cast requires the returned @id to be an Int32. It is formatted
					// invariantly, e.g. 8 becomes "8".
					sPolicyClass.Id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
					sPolicyClass.Name = (string)pName.Value;
					sPolicyClass.DisplayName = (string)pDispName.Value;
					sPolicyClass.Description = (string)pDescr.Value;
				}
			}
			catch (IceNetRuntimeException) { throw; }
			catch (DatabaseImplException) { throw; }
			catch (Exception ex)
			{
				DbUtil.ThrowException(ex);
			}
			finally
			{
				DestroyConnection(dbConn);
			}
		}


		/// <summary>
		/// Get the list of policies that are of the given policy class.
		/// </summary>
		/// <param name="id">Policy class ID.</param>
		/// <param name="aPolicies">List of policies.</param>
		public void PolicyClassGetPolicies(string id, out PolicyRecord[] aPolicies)
		{
			ThrowOnInvalidConnection();
		
			Throw.setAndCheck("id", id, true);
		
			// Unlike PolicyClassGetDetails, a non-numeric id is an error here, raised through
			// Throw.PolicyClass. The class is not looked up first, so the result depends only on
			// what the procedure returns.
			int lId = id.ToInt32(Throw.PolicyClass);
		
			List< PolicyRecord > listPolicies = new List<PolicyRecord>();
		
			SqlConnection dbConn = GetConnection();
		
			try
			{
				SqlCommand dbCmd = AddCommand(dbConn, "up_spdm_policy_class_getpolicies");
				AddParam(dbCmd, "@id", xsbynebqtoqi, lId);
				ActivateConnection(dbConn);
		
				using (SqlDataReader rReader = dbCmd.ExecuteReader())
				{
					while (rReader.Read())
					{
						PolicyRecord sPolicy = new PolicyRecord();
						// Same positional layout as the policy list readers: id, name,
						// description, class id, with both ints formatted invariantly.
						sPolicy.Id = rReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
						sPolicy.Name = rReader.GetString(1);
						sPolicy.Description = rReader.GetString(2);
						sPolicy.ClassId = rReader.GetInt32(3).ToString(CultureInfo.InvariantCulture);
		
						listPolicies.Add(sPolicy);
					}
				}
			}
			catch (IceNetRuntimeException) { throw; }
			catch (DatabaseImplException) { throw; }
			catch (Exception ex)
			{
				DbUtil.ThrowException(ex);
			}
			finally
			{
				DestroyConnection(dbConn);
			}
		
			aPolicies = listPolicies.ToArray();
		}
		#endregion


		#region policies
		/// <summary>
		/// Add a new policy to the existing policy configuration.
		/// </summary>
		/// <param name="name">Policy name.</param>
		/// <param name="description">Policy description.</param>
		/// <param name="classId">Policy class id.</param>
		/// <param name="id">Policy ID.</param>
		public void PolicyCreate(string name, string description, string classId, out string id)
		{
			ThrowOnInvalidConnection();
		
			Throw.setAndCheck("name", name, true);
			Throw.setAndCheck("description", description);
			Throw.setAndCheck("classId", classId, true);
		
			ThrowOnInactiveConnection();
		
			// Only the new name can be checked because nothing exists yet. For example,
			// "System.Backup" is refused before any database call.
			if (name.StartsWith("System."))
				Throw.Argument(null, "Cannot create policies in namespace 'System'.");
		
			// Gives the out parameter a value before the try, so it is assigned on every path
			// through the catch block. On success it is overwritten with the returned key.
			id = "";
		
			// A non-numeric class id is reported as a policy class error, not as an argument
			// error.
			int lClassId = classId.ToInt32(Throw.PolicyClass);
		
			SqlConnection dbConn = GetConnection();
		
			try
			{
				SqlCommand dbCmd = AddCommand(dbConn, "up_spdm_policy_create");
		
				AddParam(dbCmd, "@name", xsbynebqtoqj, name);
				AddParam(dbCmd, "@descr", xsbynebqtoqm, description);
				AddParam(dbCmd, "@classid", xsbynebqtoqi, lClassId);
		
				// Receives the key the procedure assigns to the new policy.
				SqlParameter pId = AddParam(dbCmd, "@id", xsbynebqtoqi);
		
				ActivateConnection(dbConn);
		
				dbCmd.ExecuteNonQuery();
		
				// The new key, e.g. 105, is returned to the caller as "105".
				id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
			}
			catch (IceNetRuntimeException) { throw; }
			catch (DatabaseImplException) { throw; }
			catch (Exception ex)
			{
				// Matched codes report the duplicate policy by its name or the policy class by the
				// caller's classId string. Unmatched errors fall through to DbUtil.ThrowException.
				DbUtil.ThrowExceptionMatching(ex, "PDTX_ADM_POLCY_AEX", () => Throw.PolicyDup(ex, name));
				DbUtil.ThrowExceptionMatching(ex, "PDTX_ADM_PLCLS_NEX", () => Throw.PolicyClassRef(ex, classId));
				DbUtil.ThrowException(ex);
			}
			finally
			{
				DestroyConnection(dbConn);
			}
		}




		/// <summary>
		/// Update a policy of the existing policy configuration.
		/// </summary>
		/// <param name="id">Policy ID.</param>
		/// <param name="name">Policy name.</param>
		/// <param name="description">Policy description.</param>
		public void PolicyUpdate(string id, string name, string description)
		{
			ThrowOnInvalidConnection();
		
			Throw.setAndCheck("id", id, true);
			Throw.setAndCheck("name", name, true);
			Throw.setAndCheck("description", description);
		
			ThrowOnInactiveConnection();
		
			bool found;
			PolicyRecord sPolicy;
			// Reads the current record on its own connection. An unknown or non-numeric id stops
			// the update through Throw.Policy.
			PolicyGetDetails(id, out found, out sPolicy);
			if (!found)
				Throw.Policy(null, id);
		
			// Both the new and the stored name are guarded. Renaming "Mine" to "System.X" or
			// "System.X" to "Mine" is refused, as is any edit to a policy already under "System.".
			if (name.StartsWith("System.") || sPolicy.Name.StartsWith("System."))
				Throw.Argument(null, "Cannot modify policies in namespace 'System'.");
		
			int lId = id.ToInt32(Throw.Policy);
		
			SqlConnection dbConn = GetConnection();
		
			try
			{
				SqlCommand dbCmd = AddCommand(dbConn, "up_spdm_policy_update");
		
				AddParam(dbCmd, "@id", xsbynebqtoqi, lId);
				AddParam(dbCmd, "@name", xsbynebqtoqj, name);
				AddParam(dbCmd, "@descr", xsbynebqtoqm, description);
		
				ActivateConnection(dbConn);
		
				dbCmd.ExecuteNonQuery();
			}
			catch (IceNetRuntimeException) { throw; }
			catch (DatabaseImplException) { throw; }
			catch (Exception ex)
			{
				// Checked in order: a missing policy is reported with the id, and a name clash
				// with the new name.
				DbUtil.ThrowExceptionMatching(ex, "PDTX_ADM_POLCY_NEX", () => Throw.Policy(ex, id));
				DbUtil.ThrowExceptionMatching(ex, "PDTX_ADM_POLCY_AEX", () => Throw.PolicyDup(ex, name));
				DbUtil.ThrowException(ex);
			}
			finally
			{
				DestroyConnection(dbConn);
			}
		}



		/// <summary>
		/// Delete a policy.
		/// </summary>
		/// <param name="id">Policy ID.</param>
		public void PolicyDelete(string id)
		{
			ThrowOnInvalidConnection();
		
			Throw.setAndCheck("id", id, true);
		
			ThrowOnInactiveConnection();
		
			bool found;
			PolicyRecord sPolicy;
			// The stored name is needed for the guard below, and a missing policy is reported
			// before any delete is attempted.
			PolicyGetDetails(id, out found, out sPolicy);
			if (!found)
				Throw.Policy(null, id);
		
			// Protects existing policies whose stored name starts with "System.".
			if (sPolicy.Name.StartsWith("System."))
				Throw.Argument(null, "Cannot delete policies in namespace 'System'.");
		
			int lId = id.ToInt32(Throw.Policy);
		
			SqlConnection dbConn = GetConnection();
		
			try
			{
				SqlCommand dbCmd = AddCommand(dbConn, "up_spdm_policy_delete");
		
				AddParam(dbCmd, "@id", xsbynebqtoqi, lId);
				ActivateConnection(dbConn);
		
				dbCmd.ExecuteNonQuery();
			}
			catch (IceNetRuntimeException) { throw; }
			catch (DatabaseImplException) { throw; }
			catch (Exception ex)
			{
				// Covers a policy that disappears between the lookup above and the delete.
				DbUtil.ThrowExceptionMatching(ex, "PDTX_ADM_POLCY_NEX", () => Throw.Policy(ex, id));
				DbUtil.ThrowException(ex);
			}
			finally
			{
				DestroyConnection(dbConn);
			}
		}


		/// <summary>
		/// Return the list of all existing policies.
		/// </summary>
		/// <param name="aPolicies">Array of all policies.</param>
		public void PolicyGetList(out PolicyRecord[] aPolicies)
		{
			ThrowOnInvalidConnection();
		
			List< PolicyRecord > listPolicies = new List<PolicyRecord>();
		
			SqlConnection dbConn = GetConnection();
		
			try
			{
				SqlCommand dbCmd = AddCommand(dbConn, "up_spdm_policy_getlist");
				ActivateConnection(dbConn);
		
				using (SqlDataReader rReader = dbCmd.ExecuteReader())
				{
					while (rReader.Read())
					{
						PolicyRecord sPolicy = new PolicyRecord();
						// The columns are id, name, description and class id, read by position.
						// Both int columns are formatted with the invariant culture.
						sPolicy.Id = rReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
						sPolicy.Name = rReader.GetString(1);
						sPolicy.Description = rReader.GetString(2);
						sPolicy.ClassId = rReader.GetInt32(3).ToString(CultureInfo.InvariantCulture);
		
						listPolicies.Add(sPolicy);
					}
				}
			}
			catch (IceNetRuntimeException) { throw; }
			catch (DatabaseImplException) { throw; }
			catch (Exception ex)
			{
				DbUtil.ThrowException(ex);
			}
			finally
			{
				DestroyConnection(dbConn);
			}
		
			aPolicies = listPolicies.ToArray();
		}

		/// <summary>
		/// Lists the policies attached to one authorized item. Only AuthorizedItemType.Object is
		/// accepted, and its itemId must convert to int or Throw.Object is raised.
		/// </summary>
		public void PolicyGetList(string itemId, RaltaDor.IceNet.Core.Database.AuthorizedItemType itemType, out PolicyRecord[] aPolicies)
		{
			ThrowOnInvalidConnection();
		
			Throw.setAndCheck("itemId", itemId, true);
		
			// The -1 gives the variable a value on the branch where Throw.Argument is called
			// instead of a conversion.
			int lItem2 = -1;
			if (itemType == AuthorizedItemType.Object)
				 lItem2 = itemId.ToInt32(Throw.Object);
			else
				Throw.Argument(null, string.Format("Unsupported authorized item type [{0}]", itemType));
		
			List< PolicyRecord > listPolicies = new List<PolicyRecord>();
		
			SqlConnection dbConn = GetConnection();
		
			try
			{
				SqlCommand dbCmd = AddCommand(dbConn, "up_spdm_policy_getlist_byitem");
		
				AddParam(dbCmd, "@itemid2", xsbynebqtoqi, lItem2);
				// The item type is passed in the form returned by DbUtil.getItemType.
				AddParam(dbCmd, "@itemtype", xsbynebqtoru, DbUtil.getItemType(itemType));
		
				ActivateConnection(dbConn);
		
				using (SqlDataReader rReader = dbCmd.ExecuteReader())
				{
					while (rReader.Read())
					{
						PolicyRecord sPolicy = new PolicyRecord();
						sPolicy.Id = rReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
						sPolicy.Name = rReader.GetString(1);
						sPolicy.Description = rReader.GetString(2);
						sPolicy.ClassId = rReader.GetInt32(3).ToString(CultureInfo.InvariantCulture);
		
						listPolicies.Add(sPolicy);
					}
				}
			}
			catch (IceNetRuntimeException) { throw; }
			catch (DatabaseImplException) { throw; }
			catch (Exception ex)
			{
				DbUtil.ThrowException(ex);
			}
			finally
			{
				DestroyConnection(dbConn);
			}
		
			// Empty when the item has no policies.
			aPolicies = listPolicies.ToArray();
		}

		/// <summary>
		/// Get the properties of a specific policy.
		/// </summary>
		/// <param name="id">Policy ID.</param>
		/// <param name="isFound">Whether a policy was found for the given <paramref
		/// name="id"/> or not.</param>
		/// <param name="sPolicy">Properties of policy.</param>
		public void PolicyGetDetails(string id, out bool isFound, out PolicyRecord sPolicy)
		{
			ThrowOnInvalidConnection();
		
			Throw.setAndCheck("id", id, true);
		
			isFound = false;
			sPolicy = new PolicyRecord();
		
			int lId;
			// A non-numeric id returns isFound false without a database call. PolicyUpdate and
			// PolicyDelete rely on this to report such ids as missing policies.
			if (!id.TryToInt32(out lId))
				return;
		
			SqlConnection dbConn = GetConnection();
		
			try
			{
				SqlCommand dbCmd = AddCommand(dbConn, "up_spdm_policy_getdetail");
				AddParam(dbCmd, "@id", xsbynebqtoqi, lId);
				SqlParameter pName = AddParam(dbCmd, "@name", xsbynebqtoqj);
				SqlParameter pDescr = AddParam(dbCmd, "@descr", xsbynebqtoqm);
				SqlParameter pClassId = AddParam(dbCmd, "@classid", xsbynebqtoqi);
				ActivateConnection(dbConn);
		
				dbCmd.ExecuteNonQuery();
		
				// Existence is keyed on @name. The other returned values are only read when it is
				// set.
				isFound = !Convert.IsDBNull(pName.Value);
		
				if (isFound)
				{
					sPolicy.Id = id;
					sPolicy.Name = (string)pName.Value;
					sPolicy.Description = (string)pDescr.Value;
					// The class id comes back as an int and is formatted invariantly, e.g. 3
					// becomes "3".
					sPolicy.ClassId = ((int)pClassId.Value).ToString(CultureInfo.InvariantCulture);
				}
			}
			catch (IceNetRuntimeException) { throw; }
			catch (DatabaseImplException) { throw; }
			catch (Exception ex)
			{
				DbUtil.ThrowException(ex);
			}
			finally
			{
				DestroyConnection(dbConn);
			}
		}


		/// <summary>
		/// Get a policy.
		/// </summary>
		/// <param name="name">Name policy.</param>
		/// <param name="isFound">Whether a policy was found for the given <paramref
		/// name="name"/> or not.</param>
		/// <param name="sPolicy">Properties of policy.</param>
		public void PolicyGetDetailsByName(string name, out bool isFound, out PolicyRecord sPolicy)
		{
			ThrowOnInvalidConnection();
		
			Throw.setAndCheck("name", name, true);
		
			isFound = false;
			sPolicy = new PolicyRecord();
		
			SqlConnection dbConn = GetConnection();
		
			try
			{
				SqlCommand dbCmd = AddCommand(dbConn, "up_spdm_policy_getdetail_byname");
				SqlParameter pName = AddParam(dbCmd, "@name", xsbynebqtoqj, name);
				SqlParameter pId = AddParam(dbCmd, "@id", xsbynebqtoqi);
				SqlParameter pDescr = AddParam(dbCmd, "@descr", xsbynebqtoqm);
				SqlParameter pClassId = AddParam(dbCmd, "@classid", xsbynebqtoqi);
				ActivateConnection(dbConn);
		
				dbCmd.ExecuteNonQuery();
		
				// A DBNull @id means no policy carries this name.
				isFound = !Convert.IsDBNull(pId.Value);
		
				if (isFound)
				{
					sPolicy.Id = ((int)pId.Value).ToString(CultureInfo.InvariantCulture);
					sPolicy.Name = (string)pName.Value;
					sPolicy.Description = (string)pDescr.Value;
					// Both ints are unboxed from the returned values, so the procedure must supply
					// them as Int32 when a match is found.
					sPolicy.ClassId = ((int)pClassId.Value).ToString(CultureInfo.InvariantCulture);
				}
			}
			catch (IceNetRuntimeException) { throw; }
			catch (DatabaseImplException) { throw; }
			catch (Exception ex)
			{
				DbUtil.ThrowException(ex);
			}
			finally
			{
				DestroyConnection(dbConn);
			}
		}


		/// <summary>
		/// Add an item to the given policy.
		/// </summary>
		/// <param name="policyId">ID of policy.</param>
		/// <param name="itemType">Type of authorized item.</param>
		/// <param name="itemId">ID of authorized item.</param>
		public void PolicyAddItem(string policyId, AuthorizedItemType itemType, string itemId)
		{
			ThrowOnInvalidConnection();
		
			Throw.setAndCheck("policyId", policyId, true);
			Throw.setAndCheck("itemId", itemId, true);
		
			ThrowOnInactiveConnection();
		
			// The policy id is converted before the item id, so a bad policy id is reported first,
			// through Throw.Policy.
			int lPol = policyId.ToInt32(Throw.Policy);
		
			// Only object items can be attached. Any other type is refused through Throw.Argument
			// before a connection is taken.
			int lItem2 = -1;
			if (itemType == AuthorizedItemType.Object)
				 lItem2 = itemId.ToInt32(Throw.Object);
			else
				Throw.Argument(null, string.Format("Unsupported item type [{0}]", itemType));
		
			SqlConnection dbConn = GetConnection();
		
			try
			{
				SqlCommand dbCmd = AddCommand(dbConn, "up_spdm_policy_additem");
		
				// Parameter names must match the procedure; their order here follows the procedure
				// call, with the converted ints and the database form of the item type.
				AddParam(dbCmd, "@policyid", xsbynebqtoqi, lPol);
				AddParam(dbCmd, "@itemtype", xsbynebqtoru, DbUtil.getItemType(itemType));
				AddParam(dbCmd, "@itemid2", xsbynebqtoqi, lItem2);
		
				ActivateConnection(dbConn);
		
				dbCmd.ExecuteNonQuery();
			}
			catch (IceNetRuntimeException) { throw; }
			catch (DatabaseImplException) { throw; }
			catch (Exception ex)
			{
				// Error codes are tried in order for the policy, the object and the folder, each
				// reported with the caller's original id string. The assignment code is checked
				// only for object items, and DbUtil.ThrowException handles everything else.
				DbUtil.ThrowExceptionMatching(ex, "PDTX_ADM_POLCY_NEX", () => Throw.Policy(ex, policyId));
				DbUtil.ThrowExceptionMatching(ex, "PDTX_INS_OBJCT_NEX", () => Throw.Object(ex, itemId));
				DbUtil.ThrowExceptionMatching(ex, "PDTX_INS_FOLDR_NEX", () => Throw.Folder(ex, itemId));
				if (itemType == AuthorizedItemType.Object)
				{
					DbUtil.ThrowExceptionMatching(ex, "PDTX_ADM_PLASS_AEX", () => Throw.PolicyItem(ex, itemId));
				}
				DbUtil.ThrowException(ex);
			}
			finally
			{
				DestroyConnection(dbConn);
			}
		}
		#endregion
	}
}
