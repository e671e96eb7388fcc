/*
 * Implements the annotation operations of the SQL Server database backend. Each public method
 * checks the session and its arguments, decodes string ids into integers and opens a connection.
 * It then runs one or more stored procedures through the class's command helpers and closes the
 * connection in a finally block. The methods that write call CheckWriteAccess, and every command
 * executes only after AttachTransaction has been called on its connection. The project's own
 * exception types are rethrown unchanged; any other error is offered to Utils.AssertMappable with
 * error codes and the inputs that name the failing object, then to Utils.AssertUnknown.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Data.Common;
using System.Globalization;
using System.Linq;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

//------------------------------------------------------------------------------

public partial class SqlDatabase : IDatabase, ICommandFactory
{
	//??????????????????????????????????????????????????????????????????????????

	private const string DATABASE_TYPE = "SQLServer";
	private const string DATABASE_VERSION = "8.2.0.0";

	//??????????????????????????????????????????????????????????????????????????

	private string m_DatabaseName;
	internal string m_SpecificDatabase;

	public CDatabaseSettings m_Settings;
	public CDatabaseSession m_Session;

	public int m_CommandTimeout;

	internal List<CCommandParm> m_CommandParms;

	//??????????????????????????????????????????????????????????????????????????

	public void AnnotationCreate(
		string packageId,
		string objTypeId,
		AnnotationTargetType targetType,
		string targetId,
		string name,
		string description,
		out string id)
	{
		// Steps run in a fixed order: session check, argument checks, write-access check, id
		// decoding, and only then a connection. Malformed input is therefore rejected before any
		// database work starts.
		CheckConnected();

		ParmUtils.CheckString("packageId", packageId, true);
		ParmUtils.CheckString("objTypeId", objTypeId, true);
		ParmUtils.CheckString("targetId", targetId, true);
		ParmUtils.CheckString("name", name, true);
		ParmUtils.CheckObject("description", description);

		CheckWriteAccess();

		int nPackageId = Utils.DecodeId1(packageId, ParmUtils.DecodePackageId);
		int nObjTypeId = Utils.DecodeId1(objTypeId, ParmUtils.DecodeObjTypeId);
		// The decoder for the target id is picked from the target type. The same string can decode
		// differently depending on whether it names a package, a type or a definition.
		int nTargetId = Utils.DecodeId1(targetId, Utils.GetAnnotationTargetDecoder(targetType));

		// The out parameter is assigned before the try. The compiler then sees it as assigned on
		// every path, including the generic catch, which ends without a return value of its own.
		id = "";

		SqlConnection oConn = GetOpenConnection();
		try
		{
			SqlCommand oCmd = CreateCommand(oConn, "up_spdm_ann_obj_create");

			AddInputParameter(oCmd, "@objtypeid", xsbynebqtoqi, nObjTypeId);
			AddInputParameter(oCmd, "@packid", xsbynebqtoqi, nPackageId);
			AddInputParameter(oCmd, "@targettype", xsbynebqtoru, Utils.PrepareAnnotationTargetType(targetType));
			AddInputParameter(oCmd, "@targetid", xsbynebqtoqi, nTargetId);
			AddInputParameter(oCmd, "@name", xsbynebqtoql, name);
			AddInputParameter(oCmd, "@descr", xsbynebqtoqm, description);

			// The procedure writes the new annotation's integer key into this output parameter. It
			// is read back after ExecuteNonQuery.
			SqlParameter oPmId = AddOutputParameter(oCmd, "@id", xsbynebqtoqi);

			// The transaction is attached after the command and its parameters are built but
			// before execution, so the insert belongs to the caller's current unit of work.
			AttachTransaction(oConn);

			oCmd.ExecuteNonQuery();

			// The key is formatted with the invariant culture and prefixed, so a returned key of
			// 42 becomes "a.42". This is the form that the other annotation methods decode with
			// DecodeId2.
			id = ("a." + ((int)(oPmId.Value)).ToString(CultureInfo.InvariantCulture));
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception oError)
		{
			// The three checks each pair an error code with the inputs that identify the failing
			// object: the object type, the package, or the target type and id. Any error that none
			// of them maps goes to AssertUnknown.
			Utils.AssertMappable(oError, "PDTX_SCM_OBJTP_NEX", () => new object[] { objTypeId, oError.Message });
			Utils.AssertMappable(oError, "PDTX_SCM_PACKG_NEX", () => new object[] { packageId, oError.Message });
			Utils.AssertMappable(oError, "PDTX_SCM_ANTGT_NEX", () => new object[] { targetType, targetId, oError.Message });

			Utils.AssertUnknown(oError);
		}
		finally
		{
			// Runs on every exit path, including rethrows, so the connection taken by
			// GetOpenConnection is always handed back.
			CloseConnection(oConn);
		}
	}

	public void AnnotationDelete(
		string id)
	{
		CheckConnected();

		ParmUtils.CheckString("id", id, true);

		CheckWriteAccess();

		// Annotation ids use DecodeId2, while package, type and definition ids use DecodeId1.
		int nId = Utils.DecodeId2(id, ParmUtils.DecodeAnnotationId);

		SqlConnection oConn = GetOpenConnection();
		try
		{
			SqlCommand oCmd = CreateCommand(oConn, "up_spdm_ann_obj_delete");

			AddInputParameter(oCmd, "@id", xsbynebqtoqi, nId);

			AttachTransaction(oConn);

			oCmd.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception oError)
		{
			// The id is reported as the caller supplied it, not as the decoded integer.
			Utils.AssertMappable(oError, "PDTX_SCM_ANOBJ_NEX", () => new object[] { id, oError.Message });

			Utils.AssertUnknown(oError);
		}
		finally
		{
			CloseConnection(oConn);
		}
	}

	public void AnnotationChangeType(
		string id,
		string objTypeId)
	{
		CheckConnected();

		ParmUtils.CheckString("id", id, true);
		ParmUtils.CheckString("objTypeId", objTypeId, true);

		CheckWriteAccess();

		// Both ids are decoded before the connection opens, so a bad type id fails without
		// touching the database.
		int nId = Utils.DecodeId2(id, ParmUtils.DecodeAnnotationId);
		int nObjTypeId = Utils.DecodeId1(objTypeId, ParmUtils.DecodeObjTypeId);

		SqlConnection oConn = GetOpenConnection();
		try
		{
			SqlCommand oCmd = CreateCommand(oConn, "up_spdm_ann_obj_change_type");

			AddInputParameter(oCmd, "@id", xsbynebqtoqi, nId);
			AddInputParameter(oCmd, "@otid", xsbynebqtoqi, nObjTypeId);

			AttachTransaction(oConn);

			oCmd.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception oError)
		{
			// Either the annotation or the new object type can be the missing object, so both
			// mappings are tried in turn.
			Utils.AssertMappable(oError, "PDTX_SCM_ANOBJ_NEX", () => new object[] { id, oError.Message });
			Utils.AssertMappable(oError, "PDTX_SCM_OBJTP_NEX", () => new object[] { objTypeId, oError.Message });

			Utils.AssertUnknown(oError);
		}
		finally
		{
			CloseConnection(oConn);
		}
	}

	public void AnnotationUpdate(
		string id,
		string name,
		string description)
	{
		CheckConnected();

		ParmUtils.CheckString("id", id, true);
		ParmUtils.CheckString("name", name, true);
		ParmUtils.CheckObject("description", description);

		CheckWriteAccess();

		int nId = Utils.DecodeId2(id, ParmUtils.DecodeAnnotationId);

		SqlConnection oConn = GetOpenConnection();
		try
		{
			SqlCommand oCmd = CreateCommand(oConn, "up_spdm_ann_obj_update");

			AddInputParameter(oCmd, "@id", xsbynebqtoqi, nId);
			AddInputParameter(oCmd, "@name", xsbynebqtoql, name);
			AddInputParameter(oCmd, "@descr", xsbynebqtoqm, description);

			AttachTransaction(oConn);

			oCmd.ExecuteNonQuery();
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException)
		{
			throw;
		}
		catch (Exception oError)
		{
			Utils.AssertMappable(oError, "PDTX_SCM_ANOBJ_NEX", () => new object[] { id, oError.Message });

			Utils.AssertUnknown(oError);
		}
		finally
		{
			CloseConnection(oConn);
		}
	}

	public void AnnotationGetDetails(
		string id,
		out bool isFound,
		out AnnotationRecord sDetails)
	{
		CheckConnected();

		ParmUtils.CheckString("id", id, true);

		// The outputs start as "not found" with an empty record. Every early or failed path leaves
		// them in that state.
		isFound = default(bool);
		sDetails = default(AnnotationRecord);

		int nId;
		// Lookup uses TryDecodeId2 rather than DecodeId2, so an id that cannot be decoded simply
		// yields isFound false instead of an error.
		if (!Utils.TryDecodeId2(id, out nId))
		{
			return;
		}

		SqlConnection oConn = GetOpenConnection();
		try
		{
			SqlCommand oCmd = CreateCommand(oConn, "up_spdm_ann_obj_getdetail");

			// The input parameter is kept so its value can be echoed back into ObjId below.
			SqlParameter oPmId = AddInputParameter(oCmd, "@id", xsbynebqtoqi, nId);

			SqlParameter oPmObjTypeId = AddOutputParameter(oCmd, "@objtypeid", xsbynebqtoqi);
			SqlParameter oPmPackId = AddOutputParameter(oCmd, "@packid", xsbynebqtoqi);
			SqlParameter oPmName = AddOutputParameter(oCmd, "@name", xsbynebqtoql);
			SqlParameter oPmDescr = AddOutputParameter(oCmd, "@descr", xsbynebqtoqm);

			// The six association outputs describe the annotation's target. The branches below
			// read them to choose the target.
			SqlParameter oPmAssocPackId = AddOutputParameter(oCmd, "@asspackid", xsbynebqtoqi);
			SqlParameter oPmAssocAttrTypeId = AddOutputParameter(oCmd, "@assattrtypeid", xsbynebqtoqi);
			SqlParameter oPmAssocObjTypeId = AddOutputParameter(oCmd, "@assobjtypeid", xsbynebqtoqi);
			SqlParameter oPmAssocRelTypeId = AddOutputParameter(oCmd, "@assreltypeid", xsbynebqtoqi);
			SqlParameter oPmAssocAttrDefId = AddOutputParameter(oCmd, "@assattrdefid", xsbynebqtoqi);
			SqlParameter oPmAssocRelAttrDefId = AddOutputParameter(oCmd, "@assrelattrdefid", xsbynebqtoqi);

			AttachTransaction(oConn);

			oCmd.ExecuteNonQuery();

			// A non-null name is what marks the annotation as existing; the other outputs are only
			// read when it is present.
			isFound = !Convert.IsDBNull(oPmName.Value);
			if (isFound)
			{
				// Only ObjId gets the "a." prefix. TypeId and PackageId are plain
				// invariant-culture numbers.
				sDetails.ObjId = ("a." + ((int)(oPmId.Value)).ToString(CultureInfo.InvariantCulture));
				sDetails.TypeId = ((int)(oPmObjTypeId.Value)).ToString(CultureInfo.InvariantCulture);
				sDetails.PackageId = ((int)(oPmPackId.Value)).ToString(CultureInfo.InvariantCulture);
				sDetails.Name = ((string)(oPmName.Value));
				sDetails.Description = ((string)(oPmDescr.Value));

				// The first non-null association wins, checked in the order package, attribute
				// type, object type, relation type, attribute definition, relation attribute
				// definition. For example, if the package output is null and the attribute type
				// output is 7, then TargetType becomes AttrType and TargetId becomes "7".
				if (!Convert.IsDBNull(oPmAssocPackId.Value))
				{
					sDetails.TargetType = AnnotationTargetType.Package;
					sDetails.TargetId = ((int)(oPmAssocPackId.Value)).ToString(CultureInfo.InvariantCulture);
				}
				else if (!Convert.IsDBNull(oPmAssocAttrTypeId.Value))
				{
					sDetails.TargetType = AnnotationTargetType.AttrType;
					sDetails.TargetId = ((int)(oPmAssocAttrTypeId.Value)).ToString(CultureInfo.InvariantCulture);
				}
				else if (!Convert.IsDBNull(oPmAssocObjTypeId.Value))
				{
					sDetails.TargetType = AnnotationTargetType.ObjType;
					sDetails.TargetId = ((int)(oPmAssocObjTypeId.Value)).ToString(CultureInfo.InvariantCulture);
				}
				else if (!Convert.IsDBNull(oPmAssocRelTypeId.Value))
				{
					sDetails.TargetType = AnnotationTargetType.RelType;
					sDetails.TargetId = ((int)(oPmAssocRelTypeId.Value)).ToString(CultureInfo.InvariantCulture);
				}
				else if (!Convert.IsDBNull(oPmAssocAttrDefId.Value))
				{
					sDetails.TargetType = AnnotationTargetType.ObjAttrDef;
					sDetails.TargetId = ((int)(oPmAssocAttrDefId.Value)).ToString(CultureInfo.InvariantCulture);
				}
				else if (!Convert.IsDBNull(oPmAssocRelAttrDefId.Value))
				{
					sDetails.TargetType = AnnotationTargetType.RelAttrDef;
					sDetails.TargetId = ((int)(oPmAssocRelAttrDefId.Value)).ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					// Reached when the annotation exists but no association output is set.
					ErrorUtils.AssertArgument(null, "CDatabaseImpl.AnnotationGetDetails: AnnotationTargetType mismatch.");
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
		catch (Exception oError)
		{
			Utils.AssertUnknown(oError);
		}
		finally
		{
			CloseConnection(oConn);
		}
	}

	public void AnnotationGetAttrValue(
		string id,
		string attrDefId,
		AttrValueType attrValueType,
		out object attrValue,
		out bool isAttrValueAssigned)
	{
		CheckConnected();

		ParmUtils.CheckString("id", id, true);
		ParmUtils.CheckString("attrDefId", attrDefId, true);

		// Both outputs start at their defaults, so paths that assign nothing still return a
		// defined value.
		attrValue = default(object);
		isAttrValueAssigned = default(bool);

		int nId = Utils.DecodeId2(id, ParmUtils.DecodeAnnotationId);
		int nAttrDefId = Utils.DecodeId1(attrDefId, ParmUtils.DecodeAttrDefId);

		SqlConnection oConn = GetOpenConnection();
		try
		{
			SqlCommand oCmd = CreateCommand(oConn, "up_spdm_ann_obj_getattrval");

			AddInputParameter(oCmd, "@id", xsbynebqtoqi, nId);
			AddInputParameter(oCmd, "@attrdefid", xsbynebqtoqi, nAttrDefId);
			// The procedure fills only the output that matches the requested value type. The
			// switch below reads just that one.
			AddInputParameter(oCmd, "@valuetype", xsbynebqtoqs, Utils.PrepareAttrValueType(attrValueType));

			SqlParameter oPmValueText = AddOutputParameter(oCmd, "@value_string", xsbynebqtork);
			SqlParameter oPmValueInteger = AddOutputParameter(oCmd, "@value_integer", xsbynebqtorl);
			SqlParameter oPmValueDouble = AddOutputParameter(oCmd, "@value_real", xsbynebqtorm);
			SqlParameter oPmValueDate = AddOutputParameter(oCmd, "@value_date", xsbynebqtorn);

			AttachTransaction(oConn);

			oCmd.ExecuteNonQuery();

			switch (attrValueType)
			{
			// String and Enum share the text output. A null becomes "" with isAttrValueAssigned
			// false, so callers must use the flag, not the value, to tell unset from empty.
			case AttrValueType.String:
			case AttrValueType.Enum:
				attrValue = (Convert.IsDBNull(oPmValueText.Value) ? "" : ((string)(oPmValueText.Value)));
				isAttrValueAssigned = (!Convert.IsDBNull(oPmValueText.Value));
				break;
			case AttrValueType.Bool:
				// Null maps to false with the flag false. A stored 0 maps to false with the flag
				// true, and any other stored number maps to true.
				attrValue = ((!Convert.IsDBNull(oPmValueInteger.Value)) && ((long)(oPmValueInteger.Value) != 0));
				isAttrValueAssigned = (!Convert.IsDBNull(oPmValueInteger.Value));
				break;
			case AttrValueType.Integer:
				// The integer output is read as a long. A null yields the int 0, so the boxed type
				// of attrValue differs between the assigned and unassigned cases.
				attrValue = (Convert.IsDBNull(oPmValueInteger.Value) ? 0 : ((long)(oPmValueInteger.Value)));
				isAttrValueAssigned = (!Convert.IsDBNull(oPmValueInteger.Value));
				break;
			case AttrValueType.Real:
				attrValue = (Convert.IsDBNull(oPmValueDouble.Value) ? (double)(0) : ((double)(oPmValueDouble.Value)));
				isAttrValueAssigned = (!Convert.IsDBNull(oPmValueDouble.Value));
				break;
			case AttrValueType.DateTime:
				// An unset date is reported as DateUtils.InitialDate. A stored date is passed
				// through DateUtils.ConvertDateFromBackend first.
				attrValue = (Convert.IsDBNull(oPmValueDate.Value) ? DateUtils.InitialDate : DateUtils.ConvertDateFromBackend((DateTime)(oPmValueDate.Value)));
				isAttrValueAssigned = (!Convert.IsDBNull(oPmValueDate.Value));
				break;
			default:
				ErrorUtils.AssertArgument(null, "CDatabaseImpl.AnnotationGetAttrValue: unknown attribute value type.");
				break;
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
		catch (Exception oError)
		{
			Utils.AssertUnknown(oError);
		}
		finally
		{
			CloseConnection(oConn);
		}
	}

	public void AnnotationGetAttrValues(
		string id,
		out AttrValueRecord[] aAttrValues)
	{
		CheckConnected();

		ParmUtils.CheckString("id", id, true);

		int nId = Utils.DecodeId2(id, ParmUtils.DecodeAnnotationId);

		// Rows are collected in a list and turned into the out array only after the connection has
		// been closed.
		List<AttrValueRecord> aResult = new List<AttrValueRecord>();

		SqlConnection oConn = GetOpenConnection();
		try
		{
			SqlCommand oCmd = CreateCommand(oConn, "up_spdm_ann_obj_getattrvals");

			AddInputParameter(oCmd, "@id", xsbynebqtoqi, nId);

			AttachTransaction(oConn);

			// The procedure returns four result sets in a fixed order: text, integer, real, then
			// date values. Each row holds the attribute definition id in column 0 and the value in
			// column 1.
			using (SqlDataReader oReader = oCmd.ExecuteReader())
			{
				while (oReader.Read())
				{
					AttrValueRecord sValueRecord;
					sValueRecord = default(AttrValueRecord);

					// ObjId echoes the caller's id string as given. Every value from the first set
					// is labelled String, so enum values are not told apart here.
					sValueRecord.ObjId = id;
					sValueRecord.AttrDefId = (oReader.GetInt32(0)).ToString(CultureInfo.InvariantCulture);
					sValueRecord.ValueType = AttrValueType.String;
					sValueRecord.AttrValue = oReader.GetString(1);

					aResult.Add(sValueRecord);
				}

				// NextResult moves to the integer set. Skipping it would read integer rows with
				// GetString.
				oReader.NextResult();

				while (oReader.Read())
				{
					AttrValueRecord sValueRecord;
					sValueRecord = default(AttrValueRecord);

					sValueRecord.ObjId = id;
					sValueRecord.AttrDefId = (oReader.GetInt32(0)).ToString(CultureInfo.InvariantCulture);
					// Bool values are stored in the integer set and come back labelled Integer
					// with a long value, not as Bool.
					sValueRecord.ValueType = AttrValueType.Integer;
					sValueRecord.AttrValue = oReader.GetInt64(1);

					aResult.Add(sValueRecord);
				}

				oReader.NextResult();

				while (oReader.Read())
				{
					AttrValueRecord sValueRecord;
					sValueRecord = default(AttrValueRecord);

					sValueRecord.ObjId = id;
					sValueRecord.AttrDefId = (oReader.GetInt32(0)).ToString(CultureInfo.InvariantCulture);
					sValueRecord.ValueType = AttrValueType.Real;
					sValueRecord.AttrValue = oReader.GetDouble(1);

					aResult.Add(sValueRecord);
				}

				oReader.NextResult();

				while (oReader.Read())
				{
					AttrValueRecord sValueRecord;
					sValueRecord = default(AttrValueRecord);

					sValueRecord.ObjId = id;
					sValueRecord.AttrDefId = (oReader.GetInt32(0)).ToString(CultureInfo.InvariantCulture);
					sValueRecord.ValueType = AttrValueType.DateTime;
					// Dates are passed through the same backend conversion used by
					// AnnotationGetAttrValue.
					sValueRecord.AttrValue = DateUtils.ConvertDateFromBackend(oReader.GetDateTime(1));

					aResult.Add(sValueRecord);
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
		catch (Exception oError)
		{
			Utils.AssertUnknown(oError);
		}
		finally
		{
			CloseConnection(oConn);
		}

		// The out array is assigned after the finally block, so it is only set when the try or
		// catch completes normally.
		aAttrValues = aResult.ToArray();
	}

	public void AnnotationSetAttrValues(
		string id,
		AttrValueRecord[] aAttrValues)
	{
		CheckConnected();

		ParmUtils.CheckString("id", id, true);
		ParmUtils.CheckObject("aAttrValues", aAttrValues);

		CheckWriteAccess();

		// The id is decoded before the empty-array check, so a malformed id is rejected even when
		// there is nothing to write.
		int nId = Utils.DecodeId2(id, ParmUtils.DecodeAnnotationId);

		if (aAttrValues.Length == 0)
		{
			return;
		}

		SqlConnection oConn = GetOpenConnection();
		// Holds the definition id of the value currently being written. The catch uses it to name
		// the attribute definition in a PDTX_SCM_ATRDF_NEX error.
		string attrDefId = "";
		try
		{
			// Here the transaction is attached once, before any command is built, and all four
			// commands below share it.
			AttachTransaction(oConn);

			// Writing takes four passes over the same array, one per stored procedure: text,
			// integer, real and date. Values are therefore written grouped by kind, not in array
			// order.
			SqlCommand oCmdText = CreateCommand(oConn, "up_spdm_ann_obj_setattrval");

			// Parameters are created once with placeholder values and reassigned for each record.
			// One command object serves every value of its kind.
			SqlParameter oPmObjId = AddInputParameter(oCmdText, "@id", xsbynebqtoqi, -1);
			SqlParameter oPmAttrDefId = AddInputParameter(oCmdText, "@attrdefid", xsbynebqtoqi, -1);
			SqlParameter oPmValueText = AddInputParameter(oCmdText, "@value", xsbynebqtork, "");

			foreach (AttrValueRecord sValue in aAttrValues)
			{
				if (sValue.ValueType == AttrValueType.String ||
					sValue.ValueType == AttrValueType.Enum)
				{
					int nAttrDefId = Utils.DecodeId1(sValue.AttrDefId, ParmUtils.DecodeAttrDefId);

					oPmObjId.Value = nId;
					oPmAttrDefId.Value = nAttrDefId;
					oPmValueText.Value = sValue.AttrValue;
					attrDefId = sValue.AttrDefId;

					oCmdText.ExecuteNonQuery();
				}
			}

			SqlCommand oCmdInteger = CreateCommand(oConn, "up_spdm_ann_obj_setattrval_int");

			SqlParameter oPmIntObjId = AddInputParameter(oCmdInteger, "@id", xsbynebqtoqi, -1);
			SqlParameter oPmIntAttrDefId = AddInputParameter(oCmdInteger, "@attrdefid", xsbynebqtoqi, -1);
			SqlParameter oPmIntValueInteger = AddInputParameter(oCmdInteger, "@value", xsbynebqtorl, 0L);

			foreach (AttrValueRecord sValue in aAttrValues)
			{
				if (sValue.ValueType == AttrValueType.Integer ||
					sValue.ValueType == AttrValueType.Bool)
				{
					int nAttrDefId = Utils.DecodeId1(sValue.AttrDefId, ParmUtils.DecodeAttrDefId);

					oPmIntObjId.Value = nId;
					oPmIntAttrDefId.Value = nAttrDefId;
					// Bool values share the integer procedure and are sent as 1L or 0L. Integer
					// values pass through unchanged.
					oPmIntValueInteger.Value = (sValue.ValueType == AttrValueType.Bool ? (object)(long)(((bool)(sValue.AttrValue)) ? 1 : 0) : sValue.AttrValue);
					attrDefId = sValue.AttrDefId;

					oCmdInteger.ExecuteNonQuery();
				}
			}

			SqlCommand oCmdDouble = CreateCommand(oConn, "up_spdm_ann_obj_setattrval_real");

			SqlParameter oPmRealObjId = AddInputParameter(oCmdDouble, "@id", xsbynebqtoqi, -1);
			SqlParameter oPmRealAttrDefId = AddInputParameter(oCmdDouble, "@attrdefid", xsbynebqtoqi, -1);
			SqlParameter oPmRealValueDouble = AddInputParameter(oCmdDouble, "@value", xsbynebqtorm, 0d);

			foreach (AttrValueRecord sValue in aAttrValues)
			{
				if (sValue.ValueType == AttrValueType.Real)
				{
					int nAttrDefId = Utils.DecodeId1(sValue.AttrDefId, ParmUtils.DecodeAttrDefId);

					oPmRealObjId.Value = nId;
					oPmRealAttrDefId.Value = nAttrDefId;
					oPmRealValueDouble.Value = sValue.AttrValue;
					attrDefId = sValue.AttrDefId;

					oCmdDouble.ExecuteNonQuery();
				}
			}

			SqlCommand oCmdDate = CreateCommand(oConn, "up_spdm_ann_obj_setattrval_date");

			SqlParameter oPmDateObjId = AddInputParameter(oCmdDate, "@id", xsbynebqtoqi, -1);
			SqlParameter oPmDateAttrDefId = AddInputParameter(oCmdDate, "@attrdefid", xsbynebqtoqi, -1);
			SqlParameter oPmDateValueDate = AddInputParameter(oCmdDate, "@value", xsbynebqtorn, DateUtils.InitialDate);

			foreach (AttrValueRecord sValue in aAttrValues)
			{
				if (sValue.ValueType == AttrValueType.DateTime)
				{
					int nAttrDefId = Utils.DecodeId1(sValue.AttrDefId, ParmUtils.DecodeAttrDefId);

					oPmDateObjId.Value = nId;
					oPmDateAttrDefId.Value = nAttrDefId;
					oPmDateValueDate.Value = sValue.AttrValue;
					// Dates earlier than SqlDateTime.MinValue, such as DateTime.MinValue, are
					// raised to that minimum, because the database date parameter cannot hold
					// anything earlier.
					if ((DateTime)(sValue.AttrValue) < (DateTime)SqlDateTime.MinValue)
					{
						oPmDateValueDate.Value = SqlDateTime.MinValue;
					}
					attrDefId = sValue.AttrDefId;

					oCmdDate.ExecuteNonQuery();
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
		catch (Exception oError)
		{
			Utils.AssertMappable(oError, "PDTX_SCM_ANOBJ_NEX", () => new object[] { id, oError.Message });
			// attrDefId still holds the last definition sent when the failure occurred, or "" if
			// no value had been written yet.
			Utils.AssertMappable(oError, "PDTX_SCM_ATRDF_NEX", () => new object[] { attrDefId, oError.Message });

			Utils.AssertUnknown(oError);
		}
		finally
		{
			CloseConnection(oConn);
		}
	}
}
