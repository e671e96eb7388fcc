/*
 * Reads packed bulk attribute content for many objects or relationships in one query and unpacks
 * it into arrays of attribute values. Each GetAttrValues overload builds a QuerySpecficationImpl,
 * fills a ParamsImpl with the ids and passes both to the repository's ExecuteQuery. It then casts
 * the result to ResultImpl, the type that CompiledQueryImpl.Execute fills. Compile picks the table
 * and columns and emits SQL Server, Oracle or Postgres text. Execute binds the ids as an integer
 * set and keys the returned bytes by id string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Sdk.Utils
{
	public class BulkAttrFastReader
	{
		/// <summary>
		/// Execute requires every string in ObjIds to parse as an integer id.
		/// </summary>
		internal class ParamsImpl : IQueryParameters
		{
			public string[] ObjIds;
		}

		internal class ResultImpl : IQueryResult
		{
			/// <summary>
			/// Keys are ids written back as invariant decimal strings, and values are the raw bytes
			/// of the content column; if an id came back twice, the later row would win.
			/// </summary>
			public Dictionary<string, byte[]> mDicObjId2AttrValue = new Dictionary<string, byte[]>();
		}

		/// <summary>
		/// Exactly one of ObjType or RelType is expected; when ObjType is set, the object table is
		/// used even if RelType is also set.
		/// </summary>
		internal class QuerySpecficationImpl : IQuerySpecificationImpl, IQuerySpecification
		{
			private IObjType mObjType;
			private IRelType mRelType;

			public IObjType ObjType
			{
				get
				{
					return this.mObjType;
				}

				set
				{
					this.mObjType = value;
				}
			}

			public IRelType RelType
			{
				get
				{
					return this.mRelType;
				}

				set
				{
					this.mRelType = value;
				}
			}

			ICompiledQuery IQuerySpecificationImpl.Compile(IDatabaseRepository pRepository)
			{
				CompiledQueryImpl compiledQueryImpl = new CompiledQueryImpl();
				// These defaults are the object case and are replaced only when ObjType is null
				// and RelType is set.
				string value = "t_attrinst_bulk";
				string value2 = "c_content";
				string value3 = "c_objid";
				if (this.ObjType == null)
				{
					if (this.RelType != null)
					{
						// Extended relationship types keep content in their own table, named from
						// the type id (an id of 42 gives t_xr_42) with columns c_bulk and
						// c_localid. Other relationship types share t_attrinst_r_bulk, keyed by
						// c_relid.
						if (pRepository.IsExtended(this.RelType))
						{
							value = "t_xr_" + this.RelType.Id;
							value2 = "c_bulk";
							value3 = "c_localid";
						}
						else
						{
							value = "t_attrinst_r_bulk";
							value2 = "c_content";
							value3 = "c_relid";
						}
					}
					else
					{
						throw ExceptionUtils.CreateInternalError(null, "Either ObjType or RelType must not be null.");
					}
				}
				if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
				{
					// On SQL Server, @p_ids is copied into a ttp_int table variable, which the IN
					// subquery then filters on.
					compiledQueryImpl.mQueryString = string.Concat(new string[]
					{
						"DECLARE @t_set_ids ttp_int\nINSERT INTO @t_set_ids (c_value) SELECT (c_value) FROM @p_ids\n\nSELECT ",
						value3,
						", ",
						value2,
						"\nFROM ",
						value,
						"\nWHERE ",
						value3,
						" IN (SELECT c_value FROM @t_set_ids)\n"
					});
				}
				else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
				{
					// On Oracle, :p_ids arrives as an associative array and is copied into a
					// ttp_int nested table, skipped when empty or when the first element is null.
					// Rows come back through the :io_cursor ref cursor, which Execute binds only
					// for Oracle. The CARDINALITY hint tells the optimizer to assume 100 ids.
					compiledQueryImpl.mQueryString = string.Concat(new string[]
					{
						"DECLARE\n    TYPE aat_int      IS TABLE OF NUMBER(9, 0)   INDEX BY BINARY_INTEGER;\n    l_array_ids  aat_int := :p_ids;\n    l_table_ids  ttp_int := ttp_int();\nBEGIN\n    IF l_array_ids.COUNT > 0 AND NOT l_array_ids(1) IS NULL THEN\n        l_table_ids.EXTEND(l_array_ids.COUNT);\n        FOR i IN l_array_ids.FIRST .. l_array_ids.LAST LOOP\n            l_table_ids(i) := l_array_ids(i);\n        END LOOP;\n    END IF;\n    OPEN :io_cursor FOR\n        SELECT ",
						value3,
						", ",
						value2,
						"\n        FROM ",
						value,
						"\n        WHERE ",
						value3,
						" IN (SELECT /*+ CARDINALITY(t, 100) */ t.column_value FROM TABLE(l_table_ids) t);\nEND;\n"
					});
				}
				else
				{
					// Postgres compares against the array parameter with = ANY, and any other
					// database family is rejected.
					if (pRepository.Database.DatabaseFamily != DatabaseFamily.Postgres)
					{
						throw ExceptionUtils.CreateInternalError(null, "Unsupported Database Provider.");
					}
					compiledQueryImpl.mQueryString = string.Concat(new string[]
					{
						"SELECT ",
						value3,
						", ",
						value2,
						"\nFROM ",
						value,
						"\nWHERE ",
						value3,
						" = ANY (@p_ids)\n"
					});
				}
				BulkAttrFastReader.sLogger.DebugFormat("SQL: \n{0}", new object[]
				{
					compiledQueryImpl.mQueryString
				});
				return compiledQueryImpl;
			}

			/// <summary>
			/// Returns an empty ParamsImpl, and the caller must set ObjIds before running the
			/// query.
			/// </summary>
			public IQueryParameters GetParameters()
			{
				return new BulkAttrFastReader.ParamsImpl();
			}
		}

		internal class CompiledQueryImpl : ICompiledQueryImpl, ICompiledQuery
		{
			internal string mQueryString;

			public IQueryParameters GetParameters()
			{
				return new BulkAttrFastReader.ParamsImpl();
			}

			public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
			{
				// Execute requires a ParamsImpl with ObjIds already set.
				BulkAttrFastReader.ParamsImpl parameters = pParameters as BulkAttrFastReader.ParamsImpl;
				BulkAttrFastReader.ResultImpl result = new BulkAttrFastReader.ResultImpl();
				string[] objIds = parameters.ObjIds;
				int[] array = new int[objIds.Length];
				for (int i = 0; i < objIds.Length; i++)
				{
					int value;
					// A single id that fails to parse aborts the whole query before any SQL runs.
					if (!CoreImpl.Base.DatabaseImplUtil.TryParseId(objIds[i], out value))
					{
						throw ExceptionUtils.CreateInternalError(null, "Invalid ID.");
					}
					array[i] = value;
				}
				// Repeated ids are rejected, so ["7","7"] throws "Duplicate ID."
				if (CollectionUtils.HasDuplicates<int>(array))
				{
					throw ExceptionUtils.CreateInternalError(null, "Duplicate ID.");
				}
				IDbCommand dbCommand = pCommandFactory.CreateCommand(pConnection);
				dbCommand.CommandText = this.mQueryString;
				// The set is bound under the name p_ids, matching the @p_ids and :p_ids
				// placeholders in the compiled text.
				pCommandFactory.AddInputSetParameter("BulkAttrCompiledQuery", dbCommand, "p_ids", array);
				if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
				{
					pCommandFactory.AddOutputCursorParameter(dbCommand, "io_cursor");
				}
				using (IDataReader dataReader = dbCommand.ExecuteReader())
				{
					while (dataReader.Read())
					{
						// Column 0 is the id, turned back into an invariant string. Lookups in
						// GetAttrValues find a row only when the caller's id string has that same
						// form.
						int id = dataReader.GetInt32(0);
						string key = id.ToString(CultureInfo.InvariantCulture);
						// Column 1 holds the packed content and is stored as the byte array the
						// reader returns.
						byte[] mDicObjId2AttrValue = (byte[])dataReader.GetValue(1);
						result.mDicObjId2AttrValue[key] = mDicObjId2AttrValue;
					}
				}
				return result;
			}
		}

		private static readonly ILogger sLogger = LoggingUtils.GetLogger("ic.sk.ut.bk");

		private IDatabaseRepository mRepository;

		public BulkAttrFastReader(IDatabaseRepository pRepository)
		{
			this.mRepository = pRepository;
		}

		/// <summary>
		/// Needs at least one definition, because aAttrDefs[0].ObjType is what sets the object
		/// path. Returns one array per requested id, in aAttrDefs order.
		/// </summary>
		public IDictionary<string, AttrValue[]> GetAttrValues(IAttrDef[] aAttrDefs, IEnumerable<string> enObjectIds)
		{
			ExceptionUtils.CheckParamNotNull("aAttrDefs", aAttrDefs);
			ExceptionUtils.CheckParamNotNull("enObjectIds", enObjectIds);
			BulkAttrFastReader.QuerySpecficationImpl querySpecficationImpl = new BulkAttrFastReader.QuerySpecficationImpl();
			querySpecficationImpl.ObjType = aAttrDefs[0].ObjType;
			BulkAttrFastReader.ParamsImpl paramsImpl = (BulkAttrFastReader.ParamsImpl)querySpecficationImpl.GetParameters();
			// The ids are turned into an array once, so the query and the loop below work on the
			// same sequence.
			paramsImpl.ObjIds = enObjectIds.ToArray<string>();
			BulkAttrFastReader.ResultImpl result = (BulkAttrFastReader.ResultImpl)this.mRepository.ExecuteQuery(querySpecficationImpl, paramsImpl);
			Dictionary<string, AttrValue[]> dictionary = new Dictionary<string, AttrValue[]>();
			string[] objIds = paramsImpl.ObjIds;
			for (int i = 0; i < objIds.Length; i++)
			{
				string key = objIds[i];
				// Defaults are filled first so the reader only overwrites attributes present in
				// the packed content.
				AttrValue[] array = new AttrValue[aAttrDefs.Length];
				for (int j = 0; j < aAttrDefs.Length; j++)
				{
					array[j].AttrDef = aAttrDefs[j];
					array[j].Value = ModelUtils.GetDefaultValue(aAttrDefs[j].AttrType.ValueType);
				}
				byte[] aContent;
				// Ids with no row keep their default values, so every requested id still gets an
				// entry.
				if (result.mDicObjId2AttrValue.TryGetValue(key, out aContent))
				{
					CoreImpl.Model.Database.CAttrBulkReader.ReadAttributesFromBytes(aContent, array);
				}
				dictionary[key] = array;
			}
			return dictionary;
		}

		/// <summary>
		/// Relationship version: the path comes from aAttrDefs[0].RelType. Entries get only their
		/// AttrDef, and the Value of any attribute missing from the content stays at the struct's
		/// default.
		/// </summary>
		public IDictionary<string, RelAttrValue[]> GetAttrValues(IRelAttrDef[] aAttrDefs, IEnumerable<string> enRelationshipIds)
		{
			ExceptionUtils.CheckParamNotNull("aAttrDefs", aAttrDefs);
			ExceptionUtils.CheckParamNotNull("enRelationshipIds", enRelationshipIds);
			BulkAttrFastReader.QuerySpecficationImpl querySpecficationImpl = new BulkAttrFastReader.QuerySpecficationImpl();
			querySpecficationImpl.RelType = aAttrDefs[0].RelType;
			BulkAttrFastReader.ParamsImpl paramsImpl = (BulkAttrFastReader.ParamsImpl)querySpecficationImpl.GetParameters();
			paramsImpl.ObjIds = enRelationshipIds.ToArray<string>();
			BulkAttrFastReader.ResultImpl result = (BulkAttrFastReader.ResultImpl)this.mRepository.ExecuteQuery(querySpecficationImpl, paramsImpl);
			Dictionary<string, RelAttrValue[]> dictionary = new Dictionary<string, RelAttrValue[]>();
			string[] objIds = paramsImpl.ObjIds;
			for (int i = 0; i < objIds.Length; i++)
			{
				string key = objIds[i];
				RelAttrValue[] array = new RelAttrValue[aAttrDefs.Length];
				for (int j = 0; j < aAttrDefs.Length; j++)
				{
					array[j].AttrDef = aAttrDefs[j];
				}
				byte[] aContent;
				// Unpacking overwrites only the attributes found in the stored content.
				if (result.mDicObjId2AttrValue.TryGetValue(key, out aContent))
				{
					CoreImpl.Model.Database.CAttrBulkReader.ReadAttributesFromBytes(aContent, array);
				}
				dictionary[key] = array;
			}
			return dictionary;
		}
	}
}
