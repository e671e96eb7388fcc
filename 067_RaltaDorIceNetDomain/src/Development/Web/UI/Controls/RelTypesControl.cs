/*
 * Renders relationship types as a sortable data table with name, display name, description and the
 * cardinality of each end. CreateChildControls builds the header and sorts the array in place with
 * RelTypeComparer, using the builder's sort key and direction. It then writes one row per type,
 * turning each end's Cardinality into a label through GetCardinalityString. Assigning RelTypes or
 * a changed BaseUrl discards built children so they are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class RelTypesControl : IceNetWebControl
    {
        private IRelType[] relationshipTypes;

        public IRelType[] RelTypes
        {
            get => relationshipTypes; set
            {
                ChildControlsCreated = false;
                this.relationshipTypes = value;
            }
        }

        private string baseUrl;

        public string BaseUrl
        {
            get => baseUrl; set
            {
                // Comparing through Nvl treats null and empty as equal, so only a real change
                // causes a rebuild.
                if (IceNetWebControl.Nvl(this.baseUrl, "").CompareTo(IceNetWebControl.Nvl(value, "")) != 0) ChildControlsCreated = false;
                this.baseUrl = value;
            }
        }

        /// <summary>
        /// Maps each Cardinality member to its display label, for example C0_n to "0..n" and C1 to
        /// "1"; a value outside the five cases gives an empty string.
        /// </summary>
        private string GetCardinalityString(Cardinality cardinality)
        {
            string text = "";
            switch (cardinality)
            {
                case Cardinality.Aggregation:
                    text = "Aggregation";
                    break;
                case Cardinality.C0_1:
                    text = "0..1";
                    break;
                case Cardinality.C0_n:
                    text = "0..n";
                    break;
                case Cardinality.C1:
                    text = "1";
                    break;
                case Cardinality.C1_n:
                    text = "1..n";
                    break;
            }
            return text;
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
            // The header keys "from" and "to" select the cardinality cases of RelTypeComparer.
            builder.NewHeaderCell(IceNetTexts.Cardinality + " " + IceNetTexts.From, "from");
            builder.NewHeaderCell(IceNetTexts.Cardinality + " " + IceNetTexts.To, "to");

            if (relationshipTypes != null && relationshipTypes.Length > 0)
            {
                string rticon = Page.ClientScript.GetWebResourceUrl(typeof(ObjTypesControl), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.relationshiptype.png");
                // The array handed in through RelTypes is reordered in place; when the builder has
                // no sort key, name is used.
                Array.Sort<IRelType>(relationshipTypes, new RelTypeComparer(builder.GetSortDirection(), builder.GetSortBy() ?? "name"));
                foreach (var rt in relationshipTypes)
                {
                    builder.NewRow();
                    // Names become links with rtid set to the type's id only when BaseUrl is
                    // non-empty; PackagePageControl leaves it unset, so there the names are plain
                    // text.
                    if (!string.IsNullOrEmpty(baseUrl))
                        builder.NewImageTextCell(rt.Name, rticon, UrlUtils.GetUrlWithParam(baseUrl, "rtid", rt.Id));
                    else
                        builder.NewImageTextCell(rt.Name, rticon);
                    builder.NewCell(rt.DisplayName);
                    builder.NewCell(rt.Description);
                    // Both ends go through GetCardinalityString, so the cells show labels such as
                    // "1..n" rather than member names.
                    builder.NewCell(GetCardinalityString(rt.CardinalityFrom));
                    builder.NewCell(GetCardinalityString(rt.CardinalityTo));
                }
            }
            else
            {
                // Null and empty arrays both end here, with the header and one no-items row.
                builder.NewRow();
                builder.NewCell(WebTexts.NoItemsFound);
                builder.CurrentCell.ColumnSpan = 5;
            }
        }

        public class RelTypeComparer : IComparer<IRelType>
        {
            private string sortBy;
            private SortDirection sortDir;

            public RelTypeComparer(SortDirection sortDir, string sortBy)
            {
                this.sortDir = sortDir;
                this.sortBy = sortBy;
            }

            public int Compare(IRelType x, IRelType y)
            {
                int compare = 0;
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
                    case "from":
                        // Cardinality sorts by the enum member name, not by the shown label: in
                        // ascending order Aggregation comes before C0_1, and C1 before C1_n
                        // because the shorter name is its prefix.
                        compare = string.Compare(x.CardinalityFrom.ToString(), y.CardinalityFrom.ToString(), StringComparison.InvariantCultureIgnoreCase);
                        break;
                    case "to":
                        compare = string.Compare(x.CardinalityTo.ToString(), y.CardinalityTo.ToString(), StringComparison.InvariantCultureIgnoreCase);
                        break;
                }
                // Descending negates the result; an unrecognised key leaves 0, so all pairs
                // compare equal.
                if (sortDir == SortDirection.Descending) return compare * -1;
                return compare;

            }
        }
    }
}
