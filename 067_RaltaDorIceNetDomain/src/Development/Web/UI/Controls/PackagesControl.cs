/*
 * Renders an array of packages as a sortable data table with name, display name, description and
 * version columns. CreateChildControls adds the table, gets the sort key and direction from
 * TableBuilder and sorts the array with PackageComparer, whose keys match the header keys. Setting
 * either property discards built children so the table is rebuilt.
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
    public class PackagesControl : IceNetWebControl
    {
        private IPackage[] packages;

        public IPackage[] Packages
        {
            get => packages; set
            {
                ChildControlsCreated = false;
                this.packages = value;
            }
        }

        private string baseUrl;

        public string BaseUrl
        {
            get => baseUrl; set
            {
                // Null and empty count as the same URL here, so only a real change forces a
                // rebuild.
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
            builder.NewHeaderCell(IceNetTexts.Version, "version");

            if (packages != null && packages.Length > 0)
            {
                string icon = Page.ClientScript.GetWebResourceUrl(typeof(ObjTypesControl), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.package.png");
                // Array.Sort reorders the very array passed in through Packages, not a copy. When
                // the builder has no sort key, the table sorts by name.
                Array.Sort<IPackage>(packages, new PackageComparer(builder.GetSortDirection(), builder.GetSortBy() ?? "name"));
                foreach (var pkg in packages)
                {
                    builder.NewRow();
                    // With a base URL, each name links to it with pid set to the package id;
                    // without one, the name is plain text.
                    if (!string.IsNullOrEmpty(baseUrl))
                        builder.NewImageTextCell(pkg.Name, icon, UrlUtils.GetUrlWithParam(baseUrl, "pid", pkg.Id));
                    else
                        builder.NewImageTextCell(pkg.Name, icon);
                    builder.NewCell(pkg.DisplayName);
                    builder.NewCell(pkg.Description);
                    builder.NewCell(pkg.Version);
                }
            }
            else
            {
                // An empty or null array still gets the header row plus one row holding the
                // no-items text.
                builder.NewRow();
                builder.NewCell(WebTexts.NoItemsFound);
                builder.CurrentCell.ColumnSpan = 5;
            }
        }

        public class PackageComparer : IComparer<IPackage>
        {
            private string sortBy;
            private SortDirection sortDir;

            public PackageComparer(SortDirection sortDir, string sortBy)
            {
                this.sortDir = sortDir;
                this.sortBy = sortBy;
            }

            public int Compare(IPackage x, IPackage y)
            {
                // A sort key that matches no case leaves compare at 0, so every pair counts as
                // equal.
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
                    case "version":
                        // Versions compare as text, not as numbers: "1.10" sorts before "1.9"
                        // because '1' comes before '9'.
                        compare = string.Compare(x.Version, y.Version, StringComparison.InvariantCultureIgnoreCase);
                        break;
                }
                // Descending just negates the ascending result; string.Compare ranks a null field
                // before any string.
                if (sortDir == SortDirection.Descending) return compare * -1;
                return compare;

            }
        }

    }
}
