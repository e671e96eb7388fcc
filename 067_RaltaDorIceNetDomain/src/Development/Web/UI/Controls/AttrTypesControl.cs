/*
 * Renders a sortable data table of attribute types with six columns: name, display name,
 * description, value type, unit and range. CreateChildControls builds the header through
 * TableBuilder, which also supplies the sort key and direction from the request. It then sorts the
 * array with AttrTypeComparer and writes one row per type. Each name cell is an image cell whose
 * link comes from UrlFormat, else from BaseUrl, else is left out. Setting AttrTypes, or changing
 * UrlFormat or BaseUrl, marks child controls for rebuilding.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls {
    
    public class AttrTypesControl : IceNetWebControl {

        #region Fields

        private string m_urlFormat;
        private string m_baseUrl;
        private IAttrType[] m_attrTypes;

        #endregion
        #region Properties

        /// <summary>
        /// A composite format string whose {0} receives the type's Id. It takes priority over
        /// BaseUrl.
        /// </summary>
        public string UrlFormat {
            get { return m_urlFormat; }
            set {
                if (Nvl(m_urlFormat, "").CompareTo(Nvl(value, "")) != 0) {
                    ChildControlsCreated = false;
                }
                m_urlFormat = value;
            }
        }

        public string BaseUrl {
            get { return m_baseUrl; }
            set {
                if (Nvl(m_baseUrl, "").CompareTo(Nvl(value, "")) != 0) {
                    ChildControlsCreated = false;
                }
                m_baseUrl = value;
            }
        }

        /// <summary>
        /// The array set here is sorted in place during CreateChildControls, so its order also
        /// changes for whoever holds it.
        /// </summary>
        public IAttrType[] AttrTypes {
            get { return m_attrTypes; } 
            set {
                ChildControlsCreated = false;
                m_attrTypes = value;
            }
        }

        #endregion

        #region ctor
        
        public AttrTypesControl() {
        }
        
        #endregion

        protected override void CreateChildControls() {
            Table table = new Table();

            // The table takes the control's own Width.
            table.Width = Width;

            Controls.Add(table);

            TableBuilder tableBuilder = new TableBuilder(table, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            // The second argument of each header cell is the sort key that AttrTypeComparer
            // switches on.
            tableBuilder.NewHeaderCell(IceNetTexts.Name, "name");
            tableBuilder.NewHeaderCell(IceNetTexts.DisplayName, "dispname");
            tableBuilder.NewHeaderCell(IceNetTexts.Description, "descr");
            tableBuilder.NewHeaderCell(IceNetTexts.ValueType, "type");
            tableBuilder.NewHeaderCell(IceNetTexts.Unit, "unit");
            tableBuilder.NewHeaderCell(IceNetTexts.Range, "range");

            if (m_attrTypes != null && m_attrTypes.Length > 0) {
                
                // Without a sort key from the request, the list is sorted by name. The direction
                // always comes from TableBuilder.
                Array.Sort(m_attrTypes, new AttrTypeComparer(tableBuilder.GetSortDirection(),
                    string.IsNullOrEmpty(tableBuilder.GetSortBy())?"name":tableBuilder.GetSortBy()));

                string img = Page.ClientScript.GetWebResourceUrl(typeof(ObjTypesControl), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.attributetype.png");
                foreach (IAttrType type in m_attrTypes) {
                    tableBuilder.NewRow();
                    // With UrlFormat set to view.aspx?id={0} and Id 7, the link becomes
                    // view.aspx?id=7. Otherwise BaseUrl gets an atid parameter, and with neither
                    // set the cell has no link.
                    if (!string.IsNullOrEmpty(m_urlFormat)) {
                        tableBuilder.NewImageTextCell(type.Name, img, string.Format(m_urlFormat, type.Id));
                    } else if (!string.IsNullOrEmpty(m_baseUrl)) {
                        tableBuilder.NewImageTextCell(type.Name, img,
                            UrlUtils.GetUrlWithParam(m_baseUrl, "atid", type.Id));
                    } else {
                        tableBuilder.NewImageTextCell(type.Name, img);
                    }
                    tableBuilder.NewCell(type.DisplayName);
                    tableBuilder.NewCell(type.Description);
                    tableBuilder.NewCell(type.ValueType.ToString());
                    tableBuilder.NewCell(type.Uom);
                    tableBuilder.NewCell(type.RangeSpec);
                }
            }
            else {
                tableBuilder.NewRow();
                tableBuilder.NewCell(WebTexts.NoItemsFound);
                // Spans all six header columns.
                tableBuilder.CurrentCell.ColumnSpan = 6;
            }
        }

        /// <summary>
        /// Compares two attribute types by one column, chosen by its sort key, case-insensitively
        /// with the invariant culture.
        /// </summary>
        public class AttrTypeComparer : IComparer<IAttrType> {

            private string m_sortBy;
            private SortDirection m_sortDir;

            public AttrTypeComparer(SortDirection sortDir, string sortBy) {
                m_sortDir = sortDir;
                m_sortBy = sortBy;
            }

            public int Compare(IAttrType x, IAttrType y) {
                int ret = 0;

                // An unknown key leaves ret at 0, so every pair compares equal and the comparer
                // imposes no order.
                switch (m_sortBy) {
                    case "name":
                        // String.Compare places null before any string, so types with no value in
                        // the sorted column come first in ascending order.
                        ret = String.Compare(x.Name, y.Name, StringComparison.InvariantCultureIgnoreCase);
                        break;
                    case "dispname":
                        ret = String.Compare(x.DisplayName, y.DisplayName, StringComparison.InvariantCultureIgnoreCase);
                        break;
                    case "descr":
                        ret = String.Compare(x.Description, y.Description, StringComparison.InvariantCultureIgnoreCase);
                        break;
                    case "type":
                        ret = String.Compare(x.ValueType.ToString(), y.ValueType.ToString(), StringComparison.InvariantCultureIgnoreCase);
                        break;
                    case "unit":
                        ret = String.Compare(x.Uom, y.Uom, StringComparison.InvariantCultureIgnoreCase);
                        break;
                    case "range":
                        ret = String.Compare(x.RangeSpec, y.RangeSpec, StringComparison.InvariantCultureIgnoreCase);
                        break;
                }

                // Only Descending reverses the result. For example, names abc and ABD compare
                // negative in ascending order and positive in descending order.
                if (m_sortDir != SortDirection.Descending) {
                    return ret;
                }
                return ret*-1;
            }
        }
    }
}
