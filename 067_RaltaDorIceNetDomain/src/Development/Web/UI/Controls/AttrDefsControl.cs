/*
 * Renders a list of attribute definitions as a sortable table. CreateChildControls adds seven
 * header cells whose sort keys match the cases in the nested AttrDefComparer. It sorts the
 * AttrDefs array by the key and direction that TableBuilder reports, then writes one row per
 * definition. When BaseUrl is set, the name, attribute-type and object-type cells become links
 * carrying id query parameters. Assigning AttrDefs, or assigning BaseUrl a different value, clears
 * ChildControlsCreated so the table is rebuilt on next use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.UI;
using System.Data;
using RaltaDor.IceNet.Web.Utils;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
    /// <summary>
    /// Represents control for displaying list of attribute definitions.
    /// </summary>
    public class AttrDefsControl : IceNetWebControl
    {
        private string mvBaseUrl;
        private IAttrDef[] mvAttrDefs;
        private bool mvDisplayInherited;

        /// <summary>
        /// Gets or sets a string that represents the base URL. If this property is not empty then
        /// name of attribute definition and name of attribute type will be hyperlink to other pages.
        /// Query string of each hyperlink will contain parameter that will represents the selected
        /// attribute definition.
        /// </summary>
        public string BaseUrl
        {
            get { return mvBaseUrl; }
            set
            {
                // A rebuild is triggered only when the new URL differs from the current one;
                // assigning the same URL keeps the existing child controls.
                if (Nvl(mvBaseUrl, "").CompareTo(Nvl(value, "")) != 0)
                {
                    ChildControlsCreated = false;
                }

                mvBaseUrl = value;
            }
        }

        /// <summary>
        /// Gets or sets that attribute definitions that will be displayed in the list.
        /// </summary>
        public IAttrDef[] AttrDefs
        {
            get { return mvAttrDefs; }
            set
            {
                mvAttrDefs = value;
                // Unlike BaseUrl, this always forces a rebuild, even for the same array reference,
                // because sorting and row creation happen only in CreateChildControls.
                ChildControlsCreated = false;
            }
        }

        /// <summary>
        /// Gets or sets the display inherited for this control.
        /// </summary>
        /// <value>The display inherited.</value>
        public bool DisplayInherited
        {
            get {  return mvDisplayInherited; }
            set { mvDisplayInherited = value; }
        }

        protected override void CreateChildControls()
        {
            Table lvTable = new Table();
            // The inner table takes the control's own Width.
            lvTable.Width = this.Width;

            Controls.Add(lvTable);

            TableBuilder lvTableBuilder =
                new TableBuilder(lvTable,
                    Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            // The second argument of each header cell is its sort key. It must match a case label
            // in AttrDefComparer.Compare; for any other key the comparer returns 0 for every pair
            // and the order is left to Array.Sort.
            lvTableBuilder.NewHeaderCell(IceNetTexts.Name, "name");
            lvTableBuilder.NewHeaderCell(IceNetTexts.DisplayName, "dispname");
            lvTableBuilder.NewHeaderCell(IceNetTexts.Description, "descr");
            lvTableBuilder.NewHeaderCell(IceNetTexts.StorageType, "storageType");
            lvTableBuilder.NewHeaderCell(IceNetTexts.AttrType, "atype");
            lvTableBuilder.NewHeaderCell(IceNetTexts.ValueType, "valueType");
            lvTableBuilder.NewHeaderCell(IceNetTexts.ObjType, "otype");

            if (mvAttrDefs != null && mvAttrDefs.Length > 0)
            {
                // Sorting is done in place, so the array the caller assigned to AttrDefs is itself
                // reordered. It defaults to "name" when no sort column is requested. Array.Sort is
                // not stable, so rows with equal keys may appear in any order.
                Array.Sort(mvAttrDefs,
                    new AttrDefComparer(lvTableBuilder.GetSortDirection(),
                    lvTableBuilder.GetSortBy() == null ? "name" : lvTableBuilder.GetSortBy()));

                // The three icon URLs are resolved once, before the loop, from resources
                // registered for the ObjTypesControl type.
                string lvAttrTypeImageUrl =
                    Page.ClientScript.GetWebResourceUrl(
                        typeof(ObjTypesControl),
                        "RaltaDor.IceNet.Domain.Development.Web.UI.Images.attributetype.png");

                string lvAttrDefImageUrl =
                    Page.ClientScript.GetWebResourceUrl(
                        typeof(ObjTypesControl),
                        "RaltaDor.IceNet.Domain.Development.Web.UI.Images.attributedefinition.png");

                string lvObjTypeImageUrl =
                    Page.ClientScript.GetWebResourceUrl(
                        typeof(ObjTypesControl),
                        "RaltaDor.IceNet.Domain.Development.Web.UI.Images.objecttype.png");

                foreach (IAttrDef lvAttrDef in mvAttrDefs)
                {
                    lvTableBuilder.NewRow();
                    // With a base URL, the name link gets two parameters added in turn, first adid
                    // with the definition id and then otid with its object type id, so the target
                    // page can identify both.
                    if (!string.IsNullOrEmpty(mvBaseUrl))
                    {
                        lvTableBuilder.NewImageTextCell(lvAttrDef.Name, lvAttrDefImageUrl,
                            UrlUtils.GetUrlWithParam(
                                UrlUtils.GetUrlWithParam(mvBaseUrl, "adid", lvAttrDef.Id), "otid", lvAttrDef.ObjType.Id));
                    }
                    else
                    {
                        lvTableBuilder.NewImageTextCell(lvAttrDef.Name, lvAttrDefImageUrl);
                    }
                    lvTableBuilder.NewCell(lvAttrDef.DisplayName);
                    lvTableBuilder.NewCell(lvAttrDef.Description);
                    // The storage type is shown as its enum name; the comparer sorts on the same
                    // text, so the column orders alphabetically by name rather than by numeric
                    // value.
                    lvTableBuilder.NewCell(lvAttrDef.StorageType.ToString());
                    if (!string.IsNullOrEmpty(mvBaseUrl))
                    {
                        lvTableBuilder.NewImageTextCell(lvAttrDef.AttrType.Name, lvAttrTypeImageUrl,
                            UrlUtils.GetUrlWithParam(mvBaseUrl, "atid", lvAttrDef.AttrType.Id));
                    }
                    else
                    {
                        lvTableBuilder.NewImageTextCell(lvAttrDef.AttrType.Name, lvAttrTypeImageUrl);
                    }
                    lvTableBuilder.NewCell(lvAttrDef.AttrType.ValueType.ToString());
                    if (!string.IsNullOrEmpty(mvBaseUrl))
                    {
                        lvTableBuilder.NewImageTextCell(lvAttrDef.ObjType.Name, lvObjTypeImageUrl,
                            UrlUtils.GetUrlWithParam(mvBaseUrl, "otid", lvAttrDef.ObjType.Id));
                    }
                    else
                    {
                        lvTableBuilder.NewImageTextCell(lvAttrDef.ObjType.Name, lvObjTypeImageUrl);
                    }
                }
            }
            else
            {
                // A null or empty AttrDefs produces a single message row instead of data rows.
                lvTableBuilder.NewRow();
                lvTableBuilder.NewCell(WebTexts.NoItemsFound);
                lvTableBuilder.CurrentCell.ColumnSpan = 5;
            }
        }

        #region Attribute definition comparer

        /// <summary>
        /// Orders attribute definitions by one column key and direction, both fixed at
        /// construction.
        /// </summary>
        public class AttrDefComparer : IComparer<IAttrDef>
        {
            private string mvSortBy;
            private SortDirection mvSortDirection;

            public AttrDefComparer(SortDirection sortDir, string sortBy)
            {
                mvSortDirection = sortDir;
                mvSortBy = sortBy;
            }

            #region IComparer Members

            /// <summary>
            /// The key selects which text is compared, case-insensitively with the invariant
            /// culture; string.Compare places null before any string. An unknown key leaves the
            /// result 0. For descending order the sign is flipped: for names "b" and "A",
            /// Compare("b","A") is positive, so negation puts "b" first.
            /// </summary>
            public int Compare(IAttrDef x, IAttrDef y)
            {
                int lvResult = 0;

                switch (mvSortBy)
                {
                    case "name":
                        lvResult = string.Compare(x.Name, y.Name, StringComparison.InvariantCultureIgnoreCase);
                        break;

                    case "dispname":
                        lvResult = string.Compare(x.DisplayName, y.DisplayName, StringComparison.InvariantCultureIgnoreCase);
                        break;

                    case "descr":
                        lvResult = string.Compare(x.Description, y.Description, StringComparison.InvariantCultureIgnoreCase);
                        break;

                    case "atype":
                        lvResult = string.Compare(x.AttrType.Name, y.AttrType.Name, StringComparison.InvariantCultureIgnoreCase);
                        break;

                    case "valueType":
                        lvResult = string.Compare(x.AttrType.ValueType.ToString(), y.AttrType.ValueType.ToString(), StringComparison.InvariantCultureIgnoreCase);
                        break;

                    case "storageType":
                        lvResult = string.Compare(x.StorageType.ToString(), y.StorageType.ToString(), StringComparison.InvariantCultureIgnoreCase);
                        break;

                    case "otype":
                        lvResult = string.Compare(x.ObjType.Name, y.ObjType.Name, StringComparison.InvariantCultureIgnoreCase);
                        break;
                }

                if (mvSortDirection == SortDirection.Descending)
                {
                    return lvResult * (-1);
                }
                else
                {
                    return lvResult;
                }
            }

            #endregion
        }

        #endregion
    }
}
