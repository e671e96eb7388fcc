using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

// The package methods that none of the fragments holds, translated from the PostgreSQL driver
// (048 CDatabase.ConnectionsAndPackages.cs) to the SQL Server procedures (parameters '@name').
public partial class SqlDatabase
{
	/// <summary>
	/// Creates a package and returns its key in id as an invariant-culture decimal string, for
	/// example 42 becomes "42". The description goes through cwibeq, unlike the other three
	/// arguments.
	/// </summary>
	public void PackageCreate(string name, string displayName, string description, string version, out string id)
	{
		TraceFncApi();
		qwqhki.cwiber("name", name, true);
		qwqhki.cwiber("displayName", displayName, true);
		qwqhki.cwibeq("description", description);
		qwqhki.cwiber("version", version, true);
		NotifyDbModification();

		// id is set before the try because an out parameter must be assigned on every normal
		// return, including one that falls out of the catch block.
		id = "";
		SqlConnection connection = CreateConnectionInternally();
		try
		{
			SqlCommand command = CreateSqlCommand(connection, "up_spdm_package_create");
			AddInputParam(command, "@name", VarCharType1, name);
			AddInputParam(command, "@dispname", NVarCharType1, displayName);
			AddInputParam(command, "@descr", NVarCharType3, description);
			AddInputParam(command, "@version", VarCharType2, version);
			SqlParameter paramId = AddOutputParam(command, "@id", IntType1);
			OpenConnectionInternally(connection);
			command.ExecuteNonQuery();
			// The procedure returns the new key as an int; ids cross the interface as strings.
			id = ((int)paramId.Value).ToString(CultureInfo.InvariantCulture);
		}
		catch (IceNetRuntimeException)
		{
			// The two known exception types are rethrown unchanged, so the catch (Exception) below
			// never maps them a second time. Every method here follows the same pattern.
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception e)
		{
			// Only PDTX_SCM_PACKG_AEX is mapped here, to model error 2202 with the package name.
			// Anything else goes on to rwhovstgbsnh.
			knobesavewak.rwhovstgbsng(e, "PDTX_SCM_PACKG_AEX", () => ExceptionHelper.ThrowModelError2202(e, name));
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			// The connection is released in finally, so it goes back on success, on a rethrow and
			// on a mapped error alike.
			ReleaseConnectionInternally(connection);
		}
	}

	public void PackageDelete(string id)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);
		NotifyDbModification();
		// Registered before the delete runs, so the object type cache is rebuilt at commit.
		RegisterPreCommitAction(knobesavewap.fbggowrivtjf);
		// The id is converted outside the try, before any connection exists. A failure here is
		// neither mapped by the catch below nor leaves a connection to release.
		int packageId = knobesavewak.rwhovstgbsmz(id, qwqhki.cwibfc);
		SqlConnection connection = CreateConnectionInternally();
		try
		{
			SqlCommand command = CreateSqlCommand(connection, "up_spdm_package_delete");
			AddInputParam(command, "@id", IntType1, packageId);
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
		catch (Exception e)
		{
			// A delete maps only the missing-package code. The procedure's other errors reach
			// rwhovstgbsnh.
			knobesavewak.rwhovstgbsng(e, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(e, id));
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	public void PackageUpdate(string id, string name, string displayName, string description, string version)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);
		qwqhki.cwiber("name", name, true);
		qwqhki.cwiber("displayName", displayName, true);
		qwqhki.cwibeq("description", description);
		qwqhki.cwiber("version", version, true);
		NotifyDbModification();
		// Unlike PackageDelete, an update registers no pre-commit action.
		int packageId = knobesavewak.rwhovstgbsmz(id, qwqhki.cwibfc);
		SqlConnection connection = CreateConnectionInternally();
		try
		{
			SqlCommand command = CreateSqlCommand(connection, "up_spdm_package_update");
			AddInputParam(command, "@id", IntType1, packageId);
			AddInputParam(command, "@name", VarCharType1, name);
			AddInputParam(command, "@dispname", NVarCharType1, displayName);
			AddInputParam(command, "@descr", NVarCharType3, description);
			AddInputParam(command, "@version", VarCharType2, version);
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
		catch (Exception e)
		{
			// A missing package first, then a name that already exists.
			knobesavewak.rwhovstgbsng(e, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(e, id));
			knobesavewak.rwhovstgbsng(e, "PDTX_SCM_PACKG_AEX", () => ExceptionHelper.ThrowModelError2202(e, name));
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	public void PackageGetDetails(string id, out bool isFound, out PackageRecord sRecord)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);

		// Both out values are set before the early return, so an unknown id yields isFound false
		// and a default record.
		isFound = false;
		sRecord = default;
		// An id that is not a number means "not found", not an error.
		if (!knobesavewak.rwhovstgbsna(id, out int packageId))
		{
			return;
		}
		SqlConnection connection = CreateConnectionInternally();
		try
		{
			SqlCommand command = CreateSqlCommand(connection, "up_spdm_package_getdetail");
			// The Id below is rebuilt from this input parameter, so it is the packageId passed in,
			// not a value the procedure returns.
			SqlParameter paramId = AddInputParam(command, "@id", IntType1, packageId);
			SqlParameter paramName = AddOutputParam(command, "@name", VarCharType1);
			SqlParameter paramDisplayName = AddOutputParam(command, "@dispname", NVarCharType1);
			SqlParameter paramDescription = AddOutputParam(command, "@descr", NVarCharType3);
			SqlParameter paramVersion = AddOutputParam(command, "@version", VarCharType2);
			OpenConnectionInternally(connection);
			command.ExecuteNonQuery();
			// A NULL name output marks the package as missing.
			isFound = !Convert.IsDBNull(paramName.Value);
			if (isFound)
			{
				sRecord.Id = ((int)paramId.Value).ToString(CultureInfo.InvariantCulture);
				sRecord.Name = (string)paramName.Value;
				sRecord.DisplayName = (string)paramDisplayName.Value;
				sRecord.Description = (string)paramDescription.Value;
				sRecord.Version = (string)paramVersion.Value;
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
			// Reads map no error codes. Every other exception goes to rwhovstgbsnh.
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>
	/// No numeric check is needed up front, since the lookup key is the name.
	/// </summary>
	public void PackageGetDetailsByName(string name, out bool isFound, out PackageRecord sRecord)
	{
		TraceFncApi();
		qwqhki.cwiber("name", name, true);

		isFound = false;
		sRecord = default;
		SqlConnection connection = CreateConnectionInternally();
		try
		{
			SqlCommand command = CreateSqlCommand(connection, "up_spdm_package_getdetail_bn");
			SqlParameter paramId = AddOutputParam(command, "@id", IntType1);
			SqlParameter paramName = AddInputParam(command, "@name", VarCharType1, name);
			SqlParameter paramDisplayName = AddOutputParam(command, "@dispname", NVarCharType1);
			SqlParameter paramDescription = AddOutputParam(command, "@descr", NVarCharType3);
			SqlParameter paramVersion = AddOutputParam(command, "@version", VarCharType2);
			OpenConnectionInternally(connection);
			command.ExecuteNonQuery();
			// The name is an input, so the id output tells whether the package was found.
			isFound = !Convert.IsDBNull(paramId.Value);
			if (isFound)
			{
				sRecord.Id = ((int)paramId.Value).ToString(CultureInfo.InvariantCulture);
				// Name comes from the input parameter, so it is the name as passed in.
				sRecord.Name = (string)paramName.Value;
				sRecord.DisplayName = (string)paramDisplayName.Value;
				sRecord.Description = (string)paramDescription.Value;
				sRecord.Version = (string)paramVersion.Value;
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
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	public void PackageGetList(out PackageRecord[] aPackages)
	{
		TraceFncApi();
		// packages starts as an empty list, so if the catch returns without throwing, aPackages is
		// an empty array rather than null.
		List<PackageRecord> packages = new List<PackageRecord>();
		SqlConnection connection = CreateConnectionInternally();
		try
		{
			SqlCommand command = CreateSqlCommand(connection, "up_spdm_package_getlist");
			OpenConnectionInternally(connection);
			packages = ReadPackageRecords(command);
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
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}

		// The array is built after finally, once the connection has been released.
		aPackages = packages.ToArray();
	}

	public void PackageAddDependency(string id, string targetId)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);
		qwqhki.cwiber("targetId", targetId, true);
		NotifyDbModification();
		int packageId = knobesavewak.rwhovstgbsmz(id, qwqhki.cwibfc);
		// Both ids are converted before the connection is created, each through rwhovstgbsmz with
		// qwqhki.cwibfc.
		int targetPackageId = knobesavewak.rwhovstgbsmz(targetId, qwqhki.cwibfc);
		SqlConnection connection = CreateConnectionInternally();
		try
		{
			SqlCommand command = CreateSqlCommand(connection, "up_spdm_package_dpcy_add");
			AddInputParam(command, "@id", IntType1, packageId);
			AddInputParam(command, "@tgtid", IntType1, targetPackageId);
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
		catch (Exception e)
		{
			// A missing source package, a missing target package, an existing dependency.
			knobesavewak.rwhovstgbsng(e, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(e, id));
			knobesavewak.rwhovstgbsng(e, "PDTX_SCM_PKTGT_NEX", () => qwqhki.cwibfc(e, targetId));
			knobesavewak.rwhovstgbsng(e, "PDTX_SCM_PKDPC_AEX", () => ExceptionHelper.ThrowModelError2206(e, id, targetId));
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	public void PackageRemoveDependency(string id, string targetId)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);
		qwqhki.cwiber("targetId", targetId, true);
		NotifyDbModification();
		int packageId = knobesavewak.rwhovstgbsmz(id, qwqhki.cwibfc);
		int targetPackageId = knobesavewak.rwhovstgbsmz(targetId, qwqhki.cwibfc);
		SqlConnection connection = CreateConnectionInternally();
		try
		{
			SqlCommand command = CreateSqlCommand(connection, "up_spdm_package_dpcy_remove");
			AddInputParam(command, "@id", IntType1, packageId);
			AddInputParam(command, "@tgtid", IntType1, targetPackageId);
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
		catch (Exception e)
		{
			// As for adding a dependency, with a missing dependency as the last case.
			knobesavewak.rwhovstgbsng(e, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(e, id));
			knobesavewak.rwhovstgbsng(e, "PDTX_SCM_PKTGT_NEX", () => qwqhki.cwibfc(e, targetId));
			knobesavewak.rwhovstgbsng(e, "PDTX_SCM_PKDPC_NEX", () => ExceptionHelper.ThrowModelError2205(e, id, targetId));
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	public void PackageGetDependencies(string id, out PackageRecord[] aTargetPackages)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);
		// Unlike PackageGetDetails, a non-numeric id is not turned into an empty result. It goes
		// through rwhovstgbsmz like the writes.
		int packageId = knobesavewak.rwhovstgbsmz(id, qwqhki.cwibfc);
		List<PackageRecord> targets = new List<PackageRecord>();
		SqlConnection connection = CreateConnectionInternally();
		try
		{
			SqlCommand command = CreateSqlCommand(connection, "up_spdm_package_dpcy_getlist");
			AddInputParam(command, "@id", IntType1, packageId);
			OpenConnectionInternally(connection);
			targets = ReadPackageRecords(command);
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
			knobesavewak.rwhovstgbsng(e, "PDTX_SCM_PACKG_NEX", () => qwqhki.cwibfc(e, id));
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}

		aTargetPackages = targets.ToArray();
	}

	/// <summary>
	/// Reads the package rows of a procedure: id, name, display name, description, version, in
	/// that order. The reader is closed before the connection is released.
	/// </summary>
	private static List<PackageRecord> ReadPackageRecords(SqlCommand command)
	{
		List<PackageRecord> packages = new List<PackageRecord>();
		using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.Default))
		{
			while (reader.Read())
			{
				// Columns are read by ordinal, not by name. If the procedure reorders its result
				// set, the typed getters read the wrong fields or throw.
				PackageRecord package = default;
				package.Id = reader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
				package.Name = reader.GetString(1);
				package.DisplayName = reader.GetString(2);
				package.Description = reader.GetString(3);
				package.Version = reader.GetString(4);
				packages.Add(package);
			}
		}
		return packages;
	}
}
