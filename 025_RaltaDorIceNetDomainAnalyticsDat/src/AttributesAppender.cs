/*
 * Fills the attribute columns of data-warehouse tables for object types, object-type table
 * attributes and relationship types. Each Append method builds a new DbTable whose columns follow
 * the given schema. It takes an id range from the first and last input rows and queries the
 * repository for attribute values in that range. Each value goes through the shared
 * AttributesEvaluator before landing in its cell, which is found through maps from id to row and
 * from attribute definition to column. Object and relationship appends copy the input rows first
 * and raise OnProcessedItemAttrs once per copied row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.AccelerationQueries;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.AccelerationQueries.Xpm;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Schema;
using RaltaDor.IceNet.Sdk.Utils;
using AttrColumn = RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Schema.AttrColumn;
using Attribute = RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Attribute;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse
{
    public class AttributesAppender
    {
		/// <summary>
		/// Shared by all three Append methods; it turns each raw Attribute into a cell value using
		/// that attribute's AttrColumn.
		/// </summary>
		private AttributesEvaluator m_attributeEvaluator;

		/// <summary>
		/// Raised with null event args once per input row copied in AppendObjAttrs and
		/// AppendRelAttrs; AppendTblAttrs does not raise it.
		/// </summary>
		public event EventHandler OnProcessedItemAttrs;

        public AttributesAppender()
        {
			m_attributeEvaluator = new AttributesEvaluator();
        }

        /// <summary>
        /// Hands the repository to the evaluator whose GetValue every Append method uses when
        /// writing cells.
        /// </summary>
        public void Initialize(IDatabaseRepository repository)
        {
			m_attributeEvaluator.Initialize(repository);
        }

		/// <summary>
		/// The first cell of each input row must hold the object id as a string. The query range
		/// comes from the first and last rows, so rows need ascending ids for all of them to be
		/// covered. An empty table throws at First(), and a duplicate object id throws from
		/// Dictionary.Add.
		/// </summary>
		public DbTable AppendObjAttrs(IDatabaseRepository repository, DbTable table, ObjTypeTableSchema tableSchema)
		{
			// attrDefIds maps an attribute definition id to its output column index; objIds maps
			// an object id to its output row index.
			var attrDefIds = new Dictionary<int, int>();
			var objIds = new Dictionary<long, int>();
			var attrColumnsDictionary = new Dictionary<int, AttrColumn>();
			var schemaTable = new DbTable(new DbTableColumn[0]);
			foreach (BaseColumn column in tableSchema.Columns)
			{
				if (column is AttrColumn)
				{
					// AttrDefId is a string; a non-numeric value throws FormatException, and two
					// columns with the same id throw from Add.
					var attrDefId = int.Parse((column as AttrColumn).AttrDefId);
					// Read before the column is added below, so the count is this column's own
					// index: for a schema [Id, Name, attr 17], definition 17 maps to 2.
					attrDefIds.Add(attrDefId, schemaTable.Columns.Count);
					attrColumnsDictionary.Add(attrDefId, column as AttrColumn);
				}
				schemaTable.Columns.Add(new DbTableColumn(column.Name, column.ValueType));
			}
			foreach (DbTableRow row in table.Rows)
			{
				var objId = long.Parse((string)row.Items[0]);
				objIds.Add(objId, schemaTable.Rows.Count);
				// Sized to the full schema. The copy fills the leading cells from the input row,
				// and attribute cells stay null until a query result fills them. An input row
				// longer than the schema makes CopyTo throw.
				object[] items = new object[tableSchema.Columns.Count];
				((object[])row.Items).CopyTo(items, 0);
				schemaTable.Rows.Add(new DbTableRow(items));
				if (OnProcessedItemAttrs != null)
				{
					OnProcessedItemAttrs.Invoke(this, null);
				}
			}
			var firstObjId = (string)table.Rows.First().Items.First();
			var lastObjId = (string)table.Rows.Last().Items.First();
			var resultSets = GetObjAttributes(repository, tableSchema, firstObjId, lastObjId);
			// Results whose object or definition is not in the maps are dropped. A later result
			// for the same cell overwrites an earlier one.
			foreach (var resultSet in resultSets)
			{
				if (objIds.ContainsKey(resultSet.Id) && attrDefIds.ContainsKey(resultSet.AttrDefId))
				{
					var index = attrDefIds[resultSet.AttrDefId];
					var row = objIds[resultSet.Id];
					((object[])schemaTable.Rows[row].Items)[index] = m_attributeEvaluator.GetValue(resultSet, attrColumnsDictionary[resultSet.AttrDefId]);
				}
			}
			return schemaTable;
		}

		/// <summary>
		/// Collects attributes from up to three sources: extended (Xpm) queries per owning object
		/// type, typed standard queries, and a bulk query. attrCheck decides whether standard
		/// queries run. It is true for non-extended schemas; for extended ones it becomes true only
		/// when some standard definition belongs to a non-extended object type.
		/// </summary>
		private Attribute[] GetObjAttributes(IDatabaseRepository repository, ObjTypeTableSchema tableSchema, string minId, string maxId)
		{
			var resultSets =new List<Attribute>();
			var attrColumns = tableSchema.GetAttrColumns().ToList();
			bool attrCheck = true;
			
			if (tableSchema.IsExtended)
			{
				attrCheck = false;
				var query = new XpmObjAttrQuerySpecification();
				var parameters = new XpmObjAttrQueryParameters();
				parameters.MinObjectId = minId;
				parameters.MaxObjectId = maxId;
				// Lazy sequence; it is re-enumerated each time it is used below.
				var xpmObjAds = attrColumns.Where(a => a.StorageType == AttrStorageType.Standard).Select(a => a.AttrDef);
				foreach (var objType in RaltaDor.IceNet.Sdk.Utils.CollectionExtensions.DistinctBy(xpmObjAds, a => a.ObjType.Id).Select(a => a.ObjType))
				{
					// Owner types that are not extended are skipped here and served by the
					// standard queries further down.
					if (!repository.IsExtended(repository.GetObjTypeById(objType.Id)))
					{
						attrCheck = true;
						continue;
					}
					// The query keeps the table's object type but limits AttrDefs to definitions
					// owned by the current type, giving one query per distinct owner type.
					parameters.ObjType = tableSchema.ObjType;
					parameters.AttrDefs = xpmObjAds.Where(a => a.ObjType.Id.Equals(objType.Id)).ToArray();
					var result = (XpmObjAttrQueryResult)repository.ExecuteQuery(query, parameters);
					resultSets.AddRange(result.AttrValues.Select(a => new Attribute() { Id = a.ObjectId, AttrDefId = a.AttrDefId, Value = a.Value }));
				}
					
			}


			// Runs one query per value type present, each over the whole id range of the table's
			// object type. Rows for definitions not in the schema are filtered out later by
			// AppendObjAttrs.
			if (attrCheck)
			{
				var parameters = new StandardObjAttrQueryParameters();
				parameters.ObjTypeId = tableSchema.ObjTypeId;
				parameters.MinObjectId = minId;
				parameters.MaxObjectId = maxId;

				if (attrColumns.Any(ai => ai.StorageType == AttrStorageType.Standard && (ai.ValueType == AttrValueType.String || ai.ValueType == AttrValueType.String)))
				{
					resultSets.AddRange(GetObjAttributes<string>(repository, parameters));
				}

				// Integer and Bool share the long query. Values for Bool definitions become
				// booleans (0 gives false, 5 gives true), and null values are left as they are.
				if (attrColumns.Any(ai => ai.StorageType == AttrStorageType.Standard && (ai.ValueType == AttrValueType.Integer || ai.ValueType == AttrValueType.Bool)))
				{
					// This test looks at every column, whatever its storage type.
					if (attrColumns.Any(a => a.ValueType == AttrValueType.Bool))
					{
						var booleanAttrDefIds = new HashSet<int>(attrColumns.Where(ac => ac.ValueType == AttrValueType.Bool).Select(ac => int.Parse(ac.AttrDef.Id)));
						var resultList = GetObjAttributes<long>(repository, parameters).ToList();
						foreach (var result in resultList)
						{
							if (booleanAttrDefIds.Contains(result.AttrDefId) && result.Value != null)
								result.Value = (long)result.Value != 0;
						}
						resultSets.AddRange(resultList);
					}
					else
						resultSets.AddRange(GetObjAttributes<long>(repository, parameters));
				}

				if (attrColumns.Any(ai => ai.StorageType == AttrStorageType.Standard && ai.ValueType == AttrValueType.Real))
				{
					resultSets.AddRange(GetObjAttributes<double>(repository, parameters));
				}

				if (attrColumns.Any(ai => ai.StorageType == AttrStorageType.Standard && ai.ValueType == AttrValueType.DateTime))
				{
					resultSets.AddRange(GetObjAttributes<DateTime>(repository, parameters));
				}
			}
				

			// Bulk-stored attributes are fetched separately, whether or not the schema is
			// extended.
			if (attrColumns.Any(ai => ai.StorageType == AttrStorageType.Bulk))
			{
				var parameters = new BulkObjAttrQueryParameters();
				parameters.ObjTypeId = tableSchema.ObjTypeId;
				parameters.MinObjectId = minId;
				parameters.MaxObjectId = maxId;
				resultSets.AddRange(GetObjBulkAttributes(repository, parameters));
			}

			return resultSets.ToArray();
		}

		/// <summary>
		/// T picks the typed query specification and result class; each value is boxed into
		/// Attribute.Value.
		/// </summary>
		private Attribute[] GetObjAttributes<T>(IDatabaseRepository repository, StandardObjAttrQueryParameters parameters)
		{
			var query = new StandardObjAttrQuerySpecification<T>();
			var result = (StandardObjAttrQueryResult<T>)repository.ExecuteQuery(query, parameters);
			return result.AttrValues.Select(a => new Attribute() { Id = a.ObjectId, AttrDefId = a.AttrDefId, Value = a.Value }).ToArray(); 
		}

		private Attribute[] GetObjBulkAttributes(IDatabaseRepository repository, BulkObjAttrQueryParameters parameters)
		{
			var query = new BulkObjAttrQuerySpecification();
			var result = (BulkObjAttrQueryResult)repository.ExecuteQuery(query, parameters);
			return result.AttrValues.Select(a => new Attribute() { Id = a.ObjectId, AttrDefId = a.AttrDefId, Value = a.Value }).ToArray();
		}

		/// <summary>
		/// Input rows are not copied; they only supply the id range. Each query result set becomes
		/// one output row, with the object id (long) in cell 0 and a 1-based sequence number in
		/// cell 1. The schema therefore needs at least two columns.
		/// </summary>
		public DbTable AppendTblAttrs(IDatabaseRepository repository, DbTable table, ObjTypeAttrsTableSchema tableSchema)
		{
			var attrDefIds = new Dictionary<int, int>();
			var attrColumnsDictionary = new Dictionary<int, AttrColumn>();
			var schemaTable = new DbTable(new DbTableColumn[0]);
			foreach (BaseColumn column in tableSchema.Columns)
			{
				if (column is AttrColumn)
				{
					var attrDefId = int.Parse((column as AttrColumn).AttrDefId);
					attrDefIds.Add(attrDefId, schemaTable.Columns.Count);
					attrColumnsDictionary.Add(attrDefId, column as AttrColumn);
				}
				schemaTable.Columns.Add(new DbTableColumn(column.Name, column.ValueType));
			}
			var firstObjId = (string)table.Rows.First().Items.First();
			var lastObjId = (string)table.Rows.Last().Items.First();

			var resultSets = GetTblAttributes(repository, tableSchema.ObjTypeId, firstObjId, lastObjId);
			// The sequence number only counts adjacent result sets with the same id. Ids 5, 5, 7
			// give numbers 1, 2, 1, so results must arrive grouped by object.
			var prevObjId = -1L;
			var rowCount = 1;
			foreach (var resultSet in resultSets)
			{
				// An empty result set would throw here.
				var objId = resultSet[0].Id;
				if (prevObjId == objId) rowCount += 1;
				else { prevObjId = objId; rowCount = 1; }
				object[] items = new object[tableSchema.Columns.Count];
				items[0] = objId;
				items[1] = rowCount;
				foreach (var attr in resultSet)
				{
					if (attrColumnsDictionary.ContainsKey(attr.AttrDefId))
					{
						// Values arrive as strings and are parsed by column type; only "t" means
						// true. A parse failure or null input (long.Parse(null) throws) ends up as
						// DBNull. For string columns, a non-string value becomes null.
						try
						{
							var valueType = attrColumnsDictionary[attr.AttrDefId].ValueType;
							if (valueType == AttrValueType.Integer) attr.Value = long.Parse(attr.Value as string);
							else if (valueType == AttrValueType.Bool) attr.Value = attr.Value as string == "t";
							else if (valueType == AttrValueType.Real) attr.Value = double.Parse(attr.Value as string);
							else if (valueType == AttrValueType.DateTime) attr.Value = DateTimeUtils.ParseUtc(attr.Value as string);
							else attr.Value = attr.Value as string;
						}
						catch { attr.Value = System.DBNull.Value; }
					}
					
					// attrDefIds and attrColumnsDictionary share their keys, so this matches the
					// check above.
					if (attrDefIds.ContainsKey(attr.AttrDefId))
					{
						var column = attrDefIds[attr.AttrDefId];
						items[column] = m_attributeEvaluator.GetValue(attr, attrColumnsDictionary[attr.AttrDefId]);
						
					}
				}
				// ToArray gives each row its own copy of the items.
				schemaTable.Rows.Add(new DbTableRow(items.ToArray()));
			}
			return schemaTable;
		}

		/// <summary>
		/// Each inner collection in the response becomes one Attribute array, which AppendTblAttrs
		/// turns into one output row.
		/// </summary>
		private List<Attribute[]> GetTblAttributes(IDatabaseRepository repository, string objTypeId, string minId, string maxId)
		{
			var result = new List<Attribute[]>();
			var parameters = new TableObjAttrQueryParameters();
			parameters.ObjTypeId = objTypeId;
			parameters.MinObjectId = minId;
			parameters.MaxObjectId = maxId;
			var query = new TableObjAttrQuerySpecification();
			var response = (TableObjAttrQueryResult)repository.ExecuteQuery(query, parameters);
			foreach (var tableRow in response.AttrValues)
			{
				var attrs = new List<Attribute>();
				foreach (var row in tableRow)
				{
					attrs.Add(new Attribute { Id = row.ObjectId, AttrDefId = row.AttrDefId, Value = row.Value});
				}
				result.Add(attrs.ToArray());
			}
			return result;
		}
		
		/// <summary>
		/// Works like AppendObjAttrs, but the first cell must already hold a boxed long; any other
		/// type throws InvalidCastException. Extended schemas use one Xpm query, others use typed
		/// standard queries, and there is no bulk path.
		/// </summary>
		public DbTable AppendRelAttrs(IDatabaseRepository repository, DbTable table, RelTypeTableSchema tableSchema)
		{
			var attrDefIds = new Dictionary<int, int>();
			var relIds = new Dictionary<long, int>();
			var attrColumnsDictionary = new Dictionary<int, AttrColumn>();
			var schemaTable = new DbTable(new DbTableColumn[0]);
			foreach (BaseColumn column in tableSchema.Columns)
			{
				if (column is AttrColumn)
				{
					var attrDefId = int.Parse((column as AttrColumn).AttrDefId);
					attrDefIds.Add(attrDefId, schemaTable.Columns.Count);
					attrColumnsDictionary.Add(attrDefId, column as AttrColumn);
				}
				schemaTable.Columns.Add(new DbTableColumn(column.Name, column.ValueType));
			}
			foreach (DbTableRow row in table.Rows)
			{
				var objId = (long)row.Items[0];
				relIds.Add(objId, schemaTable.Rows.Count);
				object[] items = new object[tableSchema.Columns.Count];
				((object[])row.Items).CopyTo(items, 0);
				schemaTable.Rows.Add(new DbTableRow(items));
				if (OnProcessedItemAttrs != null)
				{
					OnProcessedItemAttrs.Invoke(this, null);
				}
			}
			var firstId = (long)((object[])table.Rows.First().Items).First();
			var lastId = (long)((object[])table.Rows.Last().Items).First();
			Attribute[] resultSets;
			if (tableSchema.IsExtended)
			{
				resultSets = GetExRelAttributes(repository, tableSchema, firstId, lastId);
			}
			else
			{
				resultSets = GetRelAttributes(repository, tableSchema, firstId, lastId);
			}
			foreach (var resultSet in resultSets)
			{
				if (relIds.ContainsKey(resultSet.Id) && attrDefIds.ContainsKey(resultSet.AttrDefId))
				{
					var index = attrDefIds[resultSet.AttrDefId];
					var row = relIds[resultSet.Id];
					((object[])schemaTable.Rows[row].Items)[index] = m_attributeEvaluator.GetValue(resultSet, attrColumnsDictionary[resultSet.AttrDefId]);
				}
			}
			return schemaTable;
		}

		/// <summary>
		/// Runs a single query only when the schema has attribute columns. The parameters object
		/// comes from query.GetParameters(), and the results already arrive as Attribute instances.
		/// </summary>
		private Attribute[] GetExRelAttributes(IDatabaseRepository repository, RelTypeTableSchema tableSchema, long minId, long maxId)
		{
			var resultSets = new List<Attribute>();
			var attrColumns = tableSchema.GetAttrColumns();
			if (attrColumns.Any())
			{
				
					var query = new XpmRelAttrQuerySpecification();
					var parameters = (XpmRelAttrQueryParameters)query.GetParameters();
					parameters.RelType = tableSchema.RelType;
					parameters.MinRelId = minId;
					parameters.MaxRelId = maxId;
					parameters.RelAttrDefs = attrColumns.Select(a => a.RelAttrDef).ToArray();
					var result = (XpmRelAttrQueryResult)repository.ExecuteQuery(query, parameters);
					resultSets.AddRange(result.Attributes);
				
			}
			return resultSets.ToArray();
		}

		/// <summary>
		/// Like the standard object path, but every attribute column counts regardless of storage
		/// type. The relation id range is passed through MinObjectId/MaxObjectId.
		/// </summary>
		private Attribute[] GetRelAttributes(IDatabaseRepository repository, RelTypeTableSchema tableSchema, long minId, long maxId)
		{
			var resultSets = new List<Attribute>();
			var parameters = new StandardRelAttrQueryParameters();
			parameters.RelTypeId = tableSchema.RelTypeId;
			parameters.MinObjectId = minId;
			parameters.MaxObjectId = maxId;
			var attrColumns = tableSchema.GetAttrColumns().ToList();

			if (attrColumns.Any(a => a.ValueType == AttrValueType.String || a.ValueType == AttrValueType.String))
			{
				resultSets.AddRange(GetRelAttributes<string>(repository, parameters));
			}

			if (attrColumns.Any(a => a.ValueType == AttrValueType.Integer || a.ValueType == AttrValueType.Bool))
			{
				if (attrColumns.Any(a => a.ValueType == AttrValueType.Bool))
				{
					// Bool definitions are identified by RelAttrDef.Id here instead of AttrDef.Id.
					var booleanAttrDefIds = new HashSet<int>(attrColumns.Where(ac => ac.ValueType == AttrValueType.Bool).Select(ac => int.Parse(ac.RelAttrDef.Id)));
					var resultList = GetRelAttributes<long>(repository, parameters).ToList();
					foreach (var result in resultList)
					{
						if (booleanAttrDefIds.Contains(result.AttrDefId) && result.Value != null)
							result.Value = (long)result.Value != 0;
					}
					resultSets.AddRange(resultList);
				}
				else
					resultSets.AddRange(GetRelAttributes<long>(repository, parameters));
			}
			if (attrColumns.Any(a => a.ValueType == AttrValueType.Real))
			{
				resultSets.AddRange(GetRelAttributes<double>(repository, parameters));
			}

			if (attrColumns.Any(a => a.ValueType == AttrValueType.DateTime))
			{
				resultSets.AddRange(GetRelAttributes<DateTime>(repository, parameters));
			}

			return resultSets.ToArray();
		}

		/// <summary>
		/// RelId is copied into Attribute.Id so that AppendRelAttrs can find the row through
		/// relIds.
		/// </summary>
		private Attribute[] GetRelAttributes<T>(IDatabaseRepository repository, StandardRelAttrQueryParameters parameters)
		{
			var query = new StandardRelAttrQuerySpecification<T>();
			var result = (StandardRelAttrQueryResult<T>)repository.ExecuteQuery(query, parameters);
			return result.AttrValues.Select(a => new Attribute() { Id = a.RelId, AttrDefId = a.AttrDefId, Value = a.Value }).ToArray();
		}
	}
}
