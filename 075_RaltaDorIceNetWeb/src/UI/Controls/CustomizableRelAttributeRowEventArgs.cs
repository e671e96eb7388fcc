/*
 * Does the same for a relation attribute row as the plain attribute row arguments do: it hands
 * handlers the IRelAttrDef definition, its label cell, its value cell and any additional cells of
 * that row.
 */
using System;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class CustomizableRelAttributeRowEventArgs : EventArgs
    {
        private IRelAttrDef fAttrDef;
        private TableCell fTextCell;
        private TableCell fValueCell;
        /// <summary>
        /// An empty array from the three-argument constructor; the four-argument constructor keeps
        /// the caller's array, which may be null.
        /// </summary>
        private TableCell[] aAdditionalCells;

        public CustomizableRelAttributeRowEventArgs(IRelAttrDef pAttrDef, TableCell pTextCell, TableCell pValueCell)
        {
            this.fAttrDef = pAttrDef;
            this.fTextCell = pTextCell;
            this.fValueCell = pValueCell;
            this.aAdditionalCells = new TableCell[] { };
        }

        public CustomizableRelAttributeRowEventArgs(IRelAttrDef pAttrDef, TableCell pTextCell, TableCell pValueCell, TableCell[] aAdditionalCells)
        {
            this.fAttrDef = pAttrDef;
            this.fTextCell = pTextCell;
            this.fValueCell = pValueCell;
            // Stored by reference, so the handler and the caller share the same array instance.
            this.aAdditionalCells = aAdditionalCells;
        }

        public IRelAttrDef AttributeDefinition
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
