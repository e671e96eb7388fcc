/*
 * Passes one attribute row of a table to event handlers: the attribute definition, the cell
 * holding its label, the cell holding its value, and any extra cells in that row, so a handler can
 * change them.
 */
using System;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class CustomizableAttributeRowEventArgs : EventArgs
    {
        private IAttrDef fAttrDef;
        private TableCell fTextCell;
        private TableCell fValueCell;
        /// <summary>
        /// The three-argument constructor sets this to an empty array, never null; the
        /// four-argument one stores whatever array it is given.
        /// </summary>
        private TableCell[] aAdditionalCells;

        public CustomizableAttributeRowEventArgs(IAttrDef pAttrDef, TableCell pTextCell, TableCell pValueCell)
        {
            this.fAttrDef = pAttrDef;
            this.fTextCell = pTextCell;
            this.fValueCell = pValueCell;
            this.aAdditionalCells = new TableCell[] { };
        }

        public CustomizableAttributeRowEventArgs(IAttrDef pAttrDef, TableCell pTextCell, TableCell pValueCell, TableCell[] aAdditionalCells)
        {
            this.fAttrDef = pAttrDef;
            this.fTextCell = pTextCell;
            this.fValueCell = pValueCell;
            // The array reference is kept as passed, so later changes the caller makes to it show
            // through AdditionalCells.
            this.aAdditionalCells = aAdditionalCells;
        }

        public IAttrDef AttributeDefinition
        {
            get { return fAttrDef; }
        }

        public TableCell TextCell
        {
            get { return fTextCell; }
        }

        public TableCell ValueCell
        {
            get { return fValueCell; }
        }

        public TableCell[] AdditionalCells
        {
            get { return aAdditionalCells; }
        }
    }
}
