using RaltaDor.IceNet.Core.Model;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Database.Query {

    /// <summary>
    /// A (rather generic) data structure for the result of executing query specifications.
    /// There are various kinds of queries, with different kinds of result values:
    /// 
    /// - e.g. find and expand queries return a list of objects (checked out or read-only) or relationships or folders
    /// - join and expand queries also return a list of values collected by evaluating field specifications on reachable objects or assigned relationships or folders: e.g. as a data table with a column for each field, and a row for each resulting object
    /// - find and expand count queries return the number of expected instances as a result
    /// 
    /// In this class generalizing DbTable is used for the result of join queries.
    /// </summary>
    public class DbTable : IQueryResult {

        internal List<DbTableColumn> m_ltColumns;
        internal List<DbTableRow> m_ltRows;

        /// <summary>
        /// The column array is copied into a new list, so later changes to aColumns do not alter
        /// this table. A null array makes the List constructor throw ArgumentNullException. Rows
        /// always start empty.
        /// </summary>
        public DbTable(DbTableColumn[] aColumns) {
            m_ltColumns = new List<DbTableColumn>(aColumns);
            m_ltRows = new List<DbTableRow>();
        }

        /// <summary>
        /// Returns the live list, not a copy. Adding or removing columns here does not adjust
        /// existing rows, whose item arrays are indexed by column position.
        /// </summary>
        public List<DbTableColumn> Columns { get { return m_ltColumns; } }

        /// <summary>
        /// Positional access into Rows. An index below 0 or at or beyond Rows.Count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DbTableRow this[int index] { get { return m_ltRows[index]; } }

        /// <summary>
        /// Live list. Producers append rows here directly, and each row's item count is expected to
        /// match Columns.Count, though nothing enforces it.
        /// </summary>
        public List<DbTableRow> Rows { get { return m_ltRows; } }

        /// <summary>
        /// List.Sort is not stable, so rows that the comparer treats as equal may change their
        /// relative order. A null comparer falls back to the default comparer, which throws if
        /// DbTableRow offers no comparison.
        /// </summary>
        public void SortRows(IComparer<DbTableRow> pComparer) {
            m_ltRows.Sort(pComparer);
        }
    }

    /// <summary>
    /// Class for a column in a data table, i.e. for a field in the expression part of the
    /// specification of a join query.
    /// 
    /// For grouping, sorting, and aggregation, the properties of these fields can be specified.
    /// Column attributes are mostly copied from the corresponding query field specification.
    /// </summary>
    public class DbTableColumn {

        internal string m_name;
        // Value type of each cell in this column
        internal AttrValueType m_valueType;

        /// <summary>
        /// Name and value type are fixed after construction; both properties are read-only.
        /// </summary>
        public DbTableColumn(string name, AttrValueType valueType) {
            m_name = name;
            m_valueType = valueType;
        }
        public string Name { get { return m_name; } }
        public AttrValueType ValueType { get { return m_valueType; } }
    }

    /// <summary>
    /// Class for a row in a data table, corresponding e.g. to the entry of one object
    /// returned by a join query.
    /// </summary>
    public class DbTableRow {
        internal object[] m_aItems;

        /// <summary>
        /// The array is kept by reference and not copied. Changes through the caller's array, or
        /// through Items, show in this row.
        /// </summary>
        public DbTableRow(object[] aItems) {
            m_aItems = aItems;
        }

        /// <summary>
        /// The index is a column position in the owning DbTable. It throws IndexOutOfRangeException
        /// outside the array bounds.
        /// </summary>
        public object this[int index] { get { return m_aItems[index]; } }
        public object[] Items { get { return m_aItems; } }
    }
}
