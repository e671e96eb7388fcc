/*
 * Orders DbTableRow instances by the value at one fixed field index. Nulls go after non-null
 * values, IComparable values are compared directly, and any other values are compared by their
 * ToString() text. The result is negated for descending order.
 */
using System;
using System.Collections.Generic;

using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Web.UI.Controls {
    /// <summary>
    /// Implements a DbTableRow comparer, which is used for sorting the rows of 
    /// a QueryTable.
    /// </summary>
    public class QueryTableRowComparer : IComparer<DbTableRow> {
        
        int fieldIndex;
        System.Web.UI.WebControls.SortDirection sortDirection;


        /// <summary>
        /// Compare function for sorting.
        /// </summary>
        public int Compare(DbTableRow x, DbTableRow y) {
            Object objX = x.Items[fieldIndex];
            Object objY = y.Items[fieldIndex];
            int result = 0 ;
            if (objX == null && objY == null) {
                result = 0;
            } else if (objX == null) {
                // In ascending order a null sorts after any non-null value. For example, null
                // versus 5 yields +1.
                result = +1;
            } else if (objY == null) {
                result = -1;
            } else if (objX is System.IComparable && objY is System.IComparable) {
                result = (objX as System.IComparable).CompareTo(objY as System.IComparable);
            } else {
                result = objX.ToString().CompareTo(objY.ToString());
            }

            // The negation comes after the null checks, so descending order also moves nulls to
            // the front. For example, the +1 for null versus 5 becomes -1.
            result = (sortDirection == System.Web.UI.WebControls.SortDirection.Descending) ? -1 * result : result ;
            return result;
        }

        /// <summary>
        /// Creates a QueryTableRowComparer instance.
        /// </summary>
        public QueryTableRowComparer(int sortFieldIndex, System.Web.UI.WebControls.SortDirection sortDirection) {
            this.fieldIndex = sortFieldIndex;
            this.sortDirection = sortDirection;
        }


    }
}
