/*
 * Copies a DbTable into a named DataTable, with one column per DbTable column typed through
 * AttrValueType.ToType.
 */
using System.Data;
using System.Linq;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods
{
    public static class DbTableExtension
    {
        public static DataTable ToDataTable(this DbTable dbTable, string tableName)
        {
            DataTable table = new DataTable(tableName);

            table.Columns.AddRange(dbTable.Columns.Select(c => new DataColumn(c.Name, c.ValueType.ToType())).ToArray());

            foreach (DbTableRow row in dbTable.Rows)
            {
                // Items fill columns by position. An item array longer than the column list makes
                // Rows.Add throw.
                table.Rows.Add(row.Items);
            }

            return table;
        }
    }
}
