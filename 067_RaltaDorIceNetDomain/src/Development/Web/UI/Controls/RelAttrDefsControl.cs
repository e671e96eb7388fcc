/*
 * Renders relationship attribute definitions as a sortable data table of name, display name and
 * description. CreateChildControls gets the sort key and direction from TableBuilder, sorts the
 * array in place with RelAttrDefComparer and adds one row per definition, or a single no-items
 * row. Assigning RelAttrDefs or a different BaseUrl discards built children so they are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web.UI;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
    public class RelAttrDefsControl : IceNetWebControl
    {
        private IRelAttrDef[] relAttrTypes;

        public IRelAttrDef[] RelAttrDefs
        {
            get => relAttrTypes; set
            {
                // The setter keeps the caller's array reference, and the sort in
                // CreateChildControls then reorders that array.
                ChildControlsCreated = false;
                this.relAttrTypes = value;
            }
        }

        private string baseUrl;

        public string BaseUrl
        {
            get => baseUrl; set
            {
                if (IceNetWebControl.Nvl(this.baseUrl, "").CompareTo(IceNetWebControl.Nvl(value, "")) != 0) ChildControlsCreated = false;
                this.baseUrl = value;
            }
        }

        protected override void CreateChildControls()
        {
            Table table = new Table();
            table.Width = this.Width;
            this.Controls.Add(table);
            TableBuilder builder = new TableBuilder(table, this.Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            builder.NewHeaderCell(IceNetTexts.Name, "name");
            builder.NewHeaderCell(IceNetTexts.DisplayName, "dispname");
            builder.NewHeaderCell(IceNetTexts.Description, "descr");

            if (relAttrTypes != null && relAttrTypes.Length > 0)
            {
                string icon = Page.ClientScript.GetWebResourceUrl(typeof(ObjTypesControl), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.attributedefinition.png");
                // Sorting falls back to name when the builder reports no sort key; name, dispname
                // and descr are the only keys the comparer knows.
                Array.Sort<IRelAttrDef>(relAttrTypes, new RelAttrDefComparer(builder.GetSortDirection(), builder.GetSortBy() ?? "name"));
                foreach (var rta in relAttrTypes)
                {
                    builder.NewRow();
                    // Names link to the base URL with rtid set to the definition's id, but only
                    // when a base URL is set.
                    if (!string.IsNullOrEmpty(baseUrl))
                        builder.NewImageTextCell(rta.Name, icon, UrlUtils.GetUrlWithParam(baseUrl, "rtid", rta.Id));
                    else
                        builder.NewImageTextCell(rta.Name, icon);
                    builder.NewCell(rta.DisplayName);
                    builder.NewCell(rta.Description);
                }
            }
            else
            {
                // Null and empty arrays both take this path, leaving the header and a single
                // no-items row.
                builder.NewRow();
                builder.NewCell(WebTexts.NoItemsFound);
                builder.CurrentCell.ColumnSpan = 5;
            }
        }

        public class RelAttrDefComparer : IComparer<IRelAttrDef>
        {
            private string sortBy;
            private SortDirection sortDir;

            public RelAttrDefComparer(SortDirection sortDir, string sortBy)
            {
                this.sortDir = sortDir;
                this.sortBy = sortBy;
            }

            public int Compare(IRelAttrDef x, IRelAttrDef y)
            {
                int compare = 0;
                // The comparison ignores case under the invariant culture; an unknown key keeps
                // compare at 0.
                switch (sortBy)
                {
                    case "name":
                        compare = string.Compare(x.Name, y.Name, StringComparison.InvariantCultureIgnoreCase);
                        break;
                    case "dispname":
                        compare = string.Compare(x.DisplayName, y.DisplayName, StringComparison.InvariantCultureIgnoreCase);
                        break;
                    case "descr":
                        compare = string.Compare(x.Description, y.Description, StringComparison.InvariantCultureIgnoreCase);
                        break;
                }
                // Descending order negates the ascending result, so -1 for "alpha" against "beta"
                // becomes 1.
                if (sortDir == SortDirection.Descending) return compare * -1;
                return compare;

            }
        }
    }
}
