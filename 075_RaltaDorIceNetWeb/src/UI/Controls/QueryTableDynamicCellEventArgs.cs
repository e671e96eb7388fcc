using System;

using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.UI.Controls {
    /// <summary>
    /// Event arguments for an DynamicCell event.
    /// </summary>
    public class QueryTableDynamicCellEventArgs {

        /// <summary>
        /// Set once by the constructor; the event handler can only read it.
        /// </summary>
        String name;
        /// <summary>
        /// The name of the dynamic cell.
        /// </summary>
        public String Name
        {
            get { return name; }
        }


        DbTable table;
        /// <summary>
        /// The table containing the dynamic cell. 
        /// </summary>
        public DbTable Table
        {
            get { return table; }
        }


        DbTableRow row;
        /// <summary>
        /// The table row containing the dynamic cell.
        /// </summary>
        public DbTableRow DbRow
        {
            get { return row; }
        }


        int columnIndex;
        /// <summary>
        /// The index of the column.
        /// </summary>
        public int ColumnIndex
        {
            get { return columnIndex; }
        }


        /// <summary>
        /// Initialised from the constructor argument; a handler may overwrite it to change what the
        /// cell shows.
        /// </summary>
        String text;
        /// <summary>
        /// The text to be displayed in the dynamic cell.
        /// </summary>
        public String Text
        {
            get { return text; }
            set { text = value; }
        }


        String imageUrl ;
        /// <summary>
        /// The url of the image to be displayed in the dynamic cell.
        /// </summary>
        public String ImageUrl
        {
            get { return imageUrl; }
            set { imageUrl = value; }
        }


        String navigateUrl;
        /// <summary>
        /// The URL to link to when the cell is clicked.
        /// </summary>
        public String NavigateUrl
        {
            get { return navigateUrl; }
            set { navigateUrl = value; }
        }


        /// <summary>
        /// Always a fresh, empty collection per event, so handlers add to it rather than replace
        /// it.
        /// </summary>
        JavaScriptEventItemCollection javascriptEventItems;
        /// <summary>
        /// Define client script event handlers for the dynamic cell.
        /// </summary>
        public JavaScriptEventItemCollection JavaScriptEventItems
        {
            get { return javascriptEventItems ; }
        }


        /// <summary>
        /// Starts false for every event; a handler sets it to true to drop the whole row, not just
        /// this cell.
        /// </summary>
        bool cancelRow;
        /// <summary>
        /// Whether to remove the containing row from display.
        /// </summary>
        public bool CancelRow
	    {
		    get { return cancelRow;}
		    set { cancelRow = value;}
	    }


        /// <summary>
        /// Creates a QueryTableDynamicCellEventArgs instance.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pDbTable"></param>
        /// <param name="pDbRow"></param>
        /// <param name="columnIndex"></param>
        /// <param name="text"></param>
        /// <param name="imageUrl"></param>
        /// <param name="navigateUrl"></param>
        public QueryTableDynamicCellEventArgs(String name, DbTable pDbTable, DbTableRow pDbRow, int columnIndex, String text, String imageUrl, String navigateUrl)
        {
            // Every field comes straight from the arguments; no argument is checked for null.
            this.name = name;
            this.table = pDbTable;
            this.row = pDbRow;
            this.text = text;
            this.navigateUrl = navigateUrl;
            this.imageUrl = imageUrl;
            this.columnIndex = columnIndex ;
            this.cancelRow = false ;
            this.javascriptEventItems = new JavaScriptEventItemCollection();
        }
    }


    /// <summary>
    /// Event arguments for an DynamicCellRebuild event (nearly identical 
    /// to a DynamicCell event).
    /// </summary>
    public class QueryTableDynamicCellRebuildEventArgs {

        /// <summary>
        /// Unlike the DynamicCell arguments, every value here is read-only except what is done
        /// through Cell.
        /// </summary>
        String name ;
        /// <summary>
        /// The name of the dynamic cell.
        /// </summary>
        public String Name
        {
            get { return name; }
        }

        
        DbTable table;
        /// <summary>
        /// The table containing the dynamic cell. 
        /// </summary>
        public DbTable Table
        {
            get { return table; }
        }


        DbTableRow row;
        /// <summary>
        /// The table row containing the dynamic cell.
        /// </summary>
        public DbTableRow DbRow
        {
            get { return row; }
        }


        int columnIndex;
        /// <summary>
        /// The index of the column.
        /// </summary>
        public int ColumnIndex
        {
            get { return columnIndex; }
        }


        String text;
        /// <summary>
        /// The text to be displayed in the dynamic cell.
        /// </summary>
        public String Text
        {
            get { return text; }
        }


        String imageUrl ;
        /// <summary>
        /// The URL of the image to be displayed in the dynamic cell.
        /// </summary>
        public String ImageUrl
        {
            get { return imageUrl; }
        }


        String navigateUrl;
        /// <summary>
        /// The URL to link to when the cell is clicked.
        /// </summary>
        public String NavigateUrl
        {
            get { return navigateUrl; }
        }


        /// <summary>
        /// The only way to change output in a rebuild handler is to change this cell's child
        /// controls.
        /// </summary>
        System.Web.UI.WebControls.TableCell cell;
        /// <summary>
        /// The web table cell control for this dynamic cell. Customize the cell by
        /// adding controls to it here.
        /// </summary>
        public System.Web.UI.WebControls.TableCell Cell 
	    {
		    get { return cell;}
	    }


        /// <summary>
        /// Creates a QueryTableDynamicCellRebuildEventArgs instance.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pDbTable"></param>
        /// <param name="pDbRow"></param>
        /// <param name="columnIndex"></param>
        /// <param name="text"></param>
        /// <param name="imageUrl"></param>
        /// <param name="navigateUrl"></param>
        /// <param name="pCell"></param>
        public QueryTableDynamicCellRebuildEventArgs(String name, DbTable pDbTable, DbTableRow pDbRow, int columnIndex, String text, String imageUrl, String navigateUrl, System.Web.UI.WebControls.TableCell pCell)
        {
            // No CancelRow or script collection here: a rebuild can only alter the cell, not
            // remove the row.
            this.name = name;
            this.table = pDbTable;
            this.row = pDbRow;
            this.text = text;
            this.navigateUrl = navigateUrl;
            this.imageUrl = imageUrl;
            this.cell = pCell;
            this.columnIndex = columnIndex;
        }
    }
}
