using System;
using System.Data;
using System.Data.SqlTypes;
using System.Text;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

// The attribute value and bulk methods of the relationships in their own tables (t_xr_<relTypeId>,
// row c_localid, value columns c_a_<attrDefId>, bulk column c_bulk) that none of the fragments
// holds, translated from the PostgreSQL driver (048 CDatabaseImpl.RelationshipXpm.cs) to T-SQL. The statements
// first check that the row exists, as the statements of CDatabaseImpl_XUB_REL.cs do.
public partial class SqlDatabase
{
	public void RelationshipSetAttrValues_Xpm(string id, RelAttrValueRecord[] aAttrValues)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);
		qwqhki.cwibeq("aAttrValues", aAttrValues);
		NotifyDbModification();

		knobesavewak.DeconcatenateRelationship(id, v => ExceptionHelper.ThrowModelError2900(null, v), out int localId, out string typeId);
		// Attribute ids become column names, so each must be a number.
		int[] attrDefIds = new int[aAttrValues.Length];
		for (int i = 0; i < aAttrValues.Length; i++)
		{
			attrDefIds[i] = knobesavewak.rwhovstgbsmz(aAttrValues[i].AttrDefId, v => ExceptionHelper.ThrowModelError2504(null, v));
		}

		SqlConnection connection = CreateConnectionInternally();
		try
		{
			StringBuilder sql = new StringBuilder(RelationshipXpmGuard(typeId));
			// Without values there is no SET list; only the existence check runs.
			if (aAttrValues.Length > 0)
			{
				sql.Append("UPDATE t_xr_" + typeId + "\nSET\n");
				for (int i = 0; i < aAttrValues.Length; i++)
				{
					sql.Append("    c_a_" + attrDefIds[i] + " = @value_" + attrDefIds[i] + (i < aAttrValues.Length - 1 ? "," : "") + "\n");
				}
				sql.Append("WHERE c_localid = @localid");
			}
			TraceSql(sql.ToString());

			SqlCommand command = CreateBlankSqlCommand(connection);
			command.CommandText = sql.ToString();
			AddInputParam(command, "@localid", IntType1, localId);
			for (int i = 0; i < aAttrValues.Length; i++)
			{
				string name = "@value_" + attrDefIds[i];
				object value = aAttrValues[i].AttrValue;
				switch (aAttrValues[i].ValueType)
				{
					case AttrValueType.String:
					case AttrValueType.Enum:
						AddInputParam(command, name, NVarCharType10, (string)value);
						break;
					case AttrValueType.Bool:
						// Booleans are stored as 0 or 1 in the integer column.
						AddInputParam(command, name, BigIntType3, (bool)value ? 1L : 0L);
						break;
					case AttrValueType.Integer:
						AddInputParam(command, name, BigIntType3, Convert.ToInt64(value));
						break;
					case AttrValueType.Real:
						AddInputParam(command, name, FloatType, (double)value);
						break;
					case AttrValueType.DateTime:
						// Dates are stored as given (local time); a date before the first SQL datetime
						// is stored as that first date.
						DateTime date = (DateTime)value;
						AddInputParam(command, name, DateTimeType1, date < (DateTime)SqlDateTime.MinValue ? (DateTime)SqlDateTime.MinValue : date);
						break;
					default:
						ExceptionHelper.ThrowRuntimeError1001(null, "SqlDatabase.RelationshipSetAttrValues_Xpm: unknown attribute value type");
						break;
				}
			}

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
			knobesavewak.rwhovstgbsng(e, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900(e, id));
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	public void RelationshipRemoveAttrValues_Xpm(string id, RelAttrValueRecord[] aAttrValues)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);
		qwqhki.cwibeq("aAttrValues", aAttrValues);
		NotifyDbModification();

		knobesavewak.DeconcatenateRelationship(id, v => ExceptionHelper.ThrowModelError2900(null, v), out int localId, out string typeId);

		SqlConnection connection = CreateConnectionInternally();
		try
		{
			StringBuilder sql = new StringBuilder(RelationshipXpmGuard(typeId));
			if (aAttrValues.Length > 0)
			{
				sql.Append("UPDATE t_xr_" + typeId + "\nSET\n");
				for (int i = 0; i < aAttrValues.Length; i++)
				{
					// Only the attribute id is used; values and types are ignored when clearing.
					int attrDefId = knobesavewak.rwhovstgbsmz(aAttrValues[i].AttrDefId, v => ExceptionHelper.ThrowModelError2504(null, v));
					sql.Append("    c_a_" + attrDefId + " = NULL" + (i < aAttrValues.Length - 1 ? "," : "") + "\n");
				}
				sql.Append("WHERE c_localid = @localid");
			}
			TraceSql(sql.ToString());

			SqlCommand command = CreateBlankSqlCommand(connection);
			command.CommandText = sql.ToString();
			AddInputParam(command, "@localid", IntType1, localId);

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
			knobesavewak.rwhovstgbsng(e, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900(e, id));
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	public void RelationshipGetAttrBulk_Xpm(string id, out byte[] aDbAttrBulk)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);

		knobesavewak.DeconcatenateRelationship(id, v => ExceptionHelper.ThrowModelError2900(null, v), out int localId, out string typeId);

		// Stays null when there is no row or c_bulk is NULL.
		aDbAttrBulk = null;

		SqlConnection connection = CreateConnectionInternally();
		try
		{
			string sql = "SELECT c_bulk FROM t_xr_" + typeId + " WHERE c_localid = @localid";
			TraceSql(sql);

			SqlCommand command = CreateBlankSqlCommand(connection);
			command.CommandText = sql;
			AddInputParam(command, "@localid", IntType1, localId);

			OpenConnectionInternally(connection);
			// SequentialAccess streams the column instead of buffering the whole row.
			using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
			{
				if (reader.Read() && !reader.IsDBNull(0))
				{
					// A null buffer returns the total length, so the array is sized before the
					// second call fills it.
					long length = reader.GetBytes(0, 0, null, 0, 0);
					aDbAttrBulk = new byte[length];
					reader.GetBytes(0, 0, aDbAttrBulk, 0, (int)length);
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
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	public void RelationshipSetAttrBulk_Xpm(string id, byte[] aDbAttrBulk)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);
		// Clearing goes through RelationshipRemoveAttrBulk_Xpm; an empty array stores zero bytes.
		qwqhki.cwibeq("aDbAttrBulk", aDbAttrBulk);
		NotifyDbModification();

		knobesavewak.DeconcatenateRelationship(id, v => ExceptionHelper.ThrowModelError2900(null, v), out int localId, out string typeId);

		SetRelationshipXpmBulk(id, typeId, localId, "@bulk", aDbAttrBulk);
	}

	public void RelationshipRemoveAttrBulk_Xpm(string id)
	{
		TraceFncApi();
		qwqhki.cwiber("id", id, true);
		NotifyDbModification();

		knobesavewak.DeconcatenateRelationship(id, v => ExceptionHelper.ThrowModelError2900(null, v), out int localId, out string typeId);

		SetRelationshipXpmBulk(id, typeId, localId, "NULL", null);
	}

	/// <summary>Sets c_bulk of a relationship row to the parameter @bulk or to NULL.</summary>
	private void SetRelationshipXpmBulk(string id, string typeId, int localId, string value, byte[] aDbAttrBulk)
	{
		SqlConnection connection = CreateConnectionInternally();
		try
		{
			string sql = RelationshipXpmGuard(typeId) +
				"UPDATE t_xr_" + typeId + "\n" +
				"SET c_bulk = " + value + "\n" +
				"WHERE c_localid = @localid";
			TraceSql(sql);

			SqlCommand command = CreateBlankSqlCommand(connection);
			command.CommandText = sql;
			AddInputParam(command, "@localid", IntType1, localId);
			if (aDbAttrBulk != null)
			{
				AddInputParam(command, "@bulk", VarBinaryType, aDbAttrBulk);
			}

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
			knobesavewak.rwhovstgbsng(e, "PDTX_INS_RELTN_NEX", () => ExceptionHelper.ThrowModelError2900(e, id));
			knobesavewak.rwhovstgbsnh(e);
		}
		finally
		{
			ReleaseConnectionInternally(connection);
		}
	}

	/// <summary>Start of a statement that raises PDTX_INS_RELTN_NEX when row @localid does not exist.</summary>
	private static string RelationshipXpmGuard(string typeId)
	{
		return "SET NOCOUNT ON\n\n" +
			"IF NOT EXISTS\n" +
			"  ( SELECT *\n" +
			"    FROM t_xr_" + typeId + " ri\n" +
			"    WHERE ri.c_localid = @localid )\n" +
			"BEGIN\n" +
			"    RAISERROR('PDTX_INS_RELTN_NEX', 16, 1)\n" +
			"    RETURN\n" +
			"END\n\n";
	}
}
