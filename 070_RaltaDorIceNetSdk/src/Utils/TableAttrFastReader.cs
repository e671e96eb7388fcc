/*
 * Fetches stored attribute-table rows for many object ids in one database round trip and decodes
 * them into arrays of attribute values. GetAttrValues puts the ids into FetchQueryParameters and
 * runs a FetchQuerySpecification through the repository. That specification compiles into a
 * FetchCompiledQuery whose SQL depends on the database family. Its Execute validates the ids,
 * binds them as a set parameter and fills a FetchQueryResult with one content byte array per
 * returned id. GetAttrValues then decodes each byte array with CAttrTableReader and can narrow and
 * reorder each row to the attribute definitions the caller asked for.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Sdk.Utils {
    public class TableAttrFastReader {

        /// <summary>
        /// Used only to write each compiled SQL string at debug level.
        /// </summary>
        private static readonly ILogger mLogger = LoggingUtils.GetLogger("ic.sk.ut.bk");

        /// <summary>
        /// Runs the fetch query; set once in the constructor.
        /// </summary>
        private readonly IDatabaseRepository mRepository;

        public TableAttrFastReader(IDatabaseRepository pRepository) {
            mRepository = pRepository;
        }

        /// <summary>
        /// Every requested id gets an entry, and ids without a stored row map to an empty list. If
        /// aAttrDefs is null, rows keep the decoded column order. Otherwise each row holds exactly
        /// the requested definitions in the caller's order. Ids that do not parse, or that repeat,
        /// make the query throw before any row is read.
        /// </summary>
        public IDictionary<string, List<AttrValue[]>> GetAttrValues(IObjType pObjType, IEnumerable<string> enObjectIds, IAttrDef[] aAttrDefs = null) {
            ExceptionUtils.CheckParamNotNull("pObjType", pObjType);
            ExceptionUtils.CheckParamNotNull("enObjectIds", enObjectIds);

            var spec = new FetchQuerySpecification();
            var parameters = (FetchQueryParameters)spec.GetParameters();
            // The ids are turned into an array once, so the same sequence is sent to the query and
            // walked below.
            parameters.ObjectIds = enObjectIds.ToArray();
            var queryResult = (FetchQueryResult)mRepository.ExecuteQuery(spec, parameters);
            var result = new Dictionary<string, List<AttrValue[]>>();
            foreach (var objectId in parameters.ObjectIds) {
                List<AttrValue[]> attrValues = null;
                byte[] bytes;
                // Keys in the query result are invariant-culture decimal strings, so a row is
                // found only when the caller's id string matches that form.
                if (queryResult.AttrValueBytesByObjectId.TryGetValue(objectId, out bytes)) {
                    attrValues = CoreImpl.Model.Database.CAttrTableReader.ReadAttributesFromBytes(pObjType, bytes);
                    if (aAttrDefs != null) {
                        // A definition's index in this Table-only list is used as its column index
                        // into each decoded row.
                        var allAttrDefs = pObjType.GetAttrDefs(true).Where(attrDef => attrDef.StorageType == AttrStorageType.Table).ToArray();
                        var attrOrdering = new int[aAttrDefs.Length];
                        for (int i = 0; i < aAttrDefs.Length; ++i) {
                            // For example, if the type's table attributes are [A, B, C] and
                            // aAttrDefs is [C, A], attrOrdering becomes [2, 0], and a decoded row
                            // [a, b, c] becomes [c, a].
                            int position = Array.FindIndex(allAttrDefs, attrDef => attrDef.Id == aAttrDefs[i].Id);
                            if (position < 0) {
                                // The first requested definition that is not a table attribute of
                                // the type aborts the whole call, and no partial result is
                                // returned.
                                throw new ApplicationException("TableAttrFastReader error: Table attribute definition [Id=" + aAttrDefs[i].Id + "] [Name=" + aAttrDefs[i].Name + "] is not available in object type [Name=" + pObjType.Name + "].");
                            }
                            attrOrdering[i] = position;
                        }
                        var newAttrValues = new List<AttrValue[]>();
                        foreach (var theseAttrValues in attrValues) {
                            var newAttrValueSet = new AttrValue[aAttrDefs.Length];
                            for (int i = 0; i < aAttrDefs.Length; ++i) {
                                newAttrValueSet[i] = theseAttrValues[attrOrdering[i]];
                            }
                            newAttrValues.Add(newAttrValueSet);
                        }
                        attrValues = newAttrValues;
                    }

                } else {
                    attrValues = new List<AttrValue[]>();
                }
                result[objectId] = attrValues;
            }

            return result;
        }

        /// <summary>
        /// Ids are carried as strings and parsed to integers only in FetchCompiledQuery.Execute.
        /// </summary>
        internal class FetchQueryParameters : IQueryParameters {
            public string[] ObjectIds;
        }

        internal class FetchQueryResult : IQueryResult {
            /// <summary>
            /// Holds only ids that had a row; missing ids are simply absent.
            /// </summary>
            public Dictionary<string, byte[]> AttrValueBytesByObjectId = new Dictionary<string, byte[]>();
        }

        internal class FetchQuerySpecification : IQuerySpecificationImpl, IQuerySpecification {

            /// <summary>
            /// Each family's SQL selects the object-id and content columns of the attribute table,
            /// filtered by the id set bound as p_ids. Any other family throws.
            /// </summary>
            ICompiledQuery IQuerySpecificationImpl.Compile(IDatabaseRepository pRepository) {
                var compiledQuery = new FetchCompiledQuery();
                const string tableName = "t_attrinst_table";
                const string jColPropId = "c_content";
                const string jColObjectId = "c_objid";
                // SQL Server copies the table-valued parameter into a table variable of type
                // ttp_int before filtering.
                if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer) {
                    compiledQuery.SqlString = 
@"DECLARE @t_set_ids ttp_int
INSERT INTO @t_set_ids (c_value) SELECT (c_value) FROM @p_ids

SELECT " + jColObjectId + ", " + jColPropId + @"
FROM " + tableName + @"
WHERE " + jColObjectId + @" IN (SELECT c_value FROM @t_set_ids)
";
                } else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle) {
                    // Oracle copies the bound associative array into a ttp_int nested table. An
                    // empty array, or one whose first element is null, leaves it empty, so no rows
                    // match. Rows come back through the io_cursor output parameter. The
                    // CARDINALITY hint tells the optimizer to assume about 100 rows in the
                    // collection.
                    compiledQuery.SqlString =
@"DECLARE
    TYPE aat_int      IS TABLE OF NUMBER(9, 0)   INDEX BY BINARY_INTEGER;
    l_array_ids  aat_int := :p_ids;
    l_table_ids  ttp_int := ttp_int();
BEGIN
    IF l_array_ids.COUNT > 0 AND NOT l_array_ids(1) IS NULL THEN
        l_table_ids.EXTEND(l_array_ids.COUNT);
        FOR i IN l_array_ids.FIRST .. l_array_ids.LAST LOOP
            l_table_ids(i) := l_array_ids(i);
        END LOOP;
    END IF;
    OPEN :io_cursor FOR
        SELECT " + jColObjectId + ", " + jColPropId + @"
        FROM " + tableName + @"
        WHERE " + jColObjectId + @" IN (SELECT /*+ CARDINALITY(t, 100) */ t.column_value FROM TABLE(l_table_ids) t);
END;
";
                } else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres) {
                    // PostgreSQL compares against the bound array directly with = ANY.
                    compiledQuery.SqlString =
                        @"SELECT " + jColObjectId + ", " + jColPropId + @"
FROM " + tableName + @"
WHERE " + jColObjectId + @" = ANY (@p_ids)
";
                } else {
                    throw ExceptionUtils.CreateApplicationException("Unsupported Database Provider.");
                }
                mLogger.DebugFormat("SQL: \n{0}", compiledQuery.SqlString);
                return compiledQuery;
            }

            /// <summary>
            /// Returns a new, empty parameter object for the caller to fill with ids.
            /// </summary>
            public IQueryParameters GetParameters() {
                return new FetchQueryParameters();
            }
        }

        internal class FetchCompiledQuery : ICompiledQueryImpl, ICompiledQuery {

            /// <summary>
            /// Filled by Compile and used unchanged as the command text in Execute.
            /// </summary>
            internal string SqlString;

            public IQueryParameters GetParameters() {
                return new FetchQueryParameters();
            }

            public IQueryResult Execute(IDatabaseRepository pRepository, System.Data.IDbConnection pDbConnection, ICommandFactory pCommandFactory, IQueryParameters pQueryParameters) {

                var queryParameters = pQueryParameters as FetchQueryParameters;

                var result = new FetchQueryResult();

                var ids = queryParameters.ObjectIds;
                // Every id must parse to an integer; otherwise "Invalid ID." is thrown before the
                // database is touched.
                int[] idValues = new int[ids.Length];
                for (int i = 0; i < ids.Length; ++i) {
                    int idValue;
                    if (!CoreImpl.Base.DatabaseImplUtil.TryParseId(ids[i], out idValue)) {
                        throw ExceptionUtils.CreateApplicationException("Invalid ID.");
                    }
                    idValues[i] = idValue;
                }
                // Repeated ids are rejected; for example, ["7", "7"] throws "Duplicate ID.".
                if (CollectionUtils.HasDuplicates(idValues)) {
                    throw ExceptionUtils.CreateApplicationException("Duplicate ID.");
                }

                var command = pCommandFactory.CreateCommand(pDbConnection);
                command.CommandText = SqlString;
                pCommandFactory.AddInputSetParameter("BulkAttrCompiledQuery", command, "p_ids", idValues);
                // Only the Oracle SQL is a PL/SQL block that returns its rows through a cursor, so
                // only Oracle needs this output binding.
                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle) {
                    pCommandFactory.AddOutputCursorParameter(command, "io_cursor");
                }
                using (var dataReader = command.ExecuteReader()) {
                    while (dataReader.Read()) {
                        // Formats the id as a plain decimal string, for example 42 becomes "42",
                        // so it can be used as a key for the caller's lookup.
                        var objectId = dataReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        // Load complete attr value set.
                        var bytes = (byte[]) dataReader.GetValue(1);
                        // If several rows share an id, the indexer keeps the last one read.
                        result.AttrValueBytesByObjectId[objectId] = bytes;
                    }
                }
                return result;
            }
        }
    }
}
