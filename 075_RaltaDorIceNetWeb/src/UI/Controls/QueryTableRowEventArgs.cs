using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Web.UI.Controls {
    /// <summary>
    /// Event arguments for events that pass a data row that is either about to be added 
    /// or has just been added to a query table.
    /// </summary>
    public class QueryTableRowEventArgs {

        DbTable table ;
        /// <summary>
        /// The table that contains the data row.
        /// </summary>
        public DbTable Table
        {
            get { return table; }
        }

        DbTableRow row ;
        /// <summary>
        /// The data row added to a table.
        /// </summary>
        public DbTableRow DbRow
        {
            get { return row; }
        }

        /// <summary>
        /// Starts false; a handler sets it to true to cancel the row operation for this row.
        /// </summary>
        bool cancel ;
        /// <summary>
        /// Whether to cancel the row operation. False by default.
        /// </summary>
        public bool Cancel 
	    {
		    get { return cancel;}
		    set { cancel = value;}
	    }


        /// <summary>
        /// Creates a QueryTableRowEventArgs instance.
        /// </summary>
        /// <param name="pDbTable"></param>
        /// <param name="pDbRow"></param>
        public QueryTableRowEventArgs(DbTable pDbTable, DbTableRow pDbRow)
        {
            this.table = pDbTable ;
            this.row = pDbRow;
            this.cancel = false ;
        }
    }
}
