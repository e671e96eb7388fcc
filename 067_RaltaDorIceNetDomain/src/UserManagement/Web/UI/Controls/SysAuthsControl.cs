/*
 * Lists repository profiles in a sortable data table, with a checkbox column and an action button
 * unless ReadOnly is set. CreateChildControls builds the header, fetches all profiles and drops
 * "System." names unless ShowSystemProfiles is set. It then sorts by the table's sort column, or
 * by name ascending, and adds one row per profile or a single "no items" row. Each row's checkbox
 * is appended to m_profileCheckboxes in the same order as m_profiles, and GetSelectedSysAuths
 * pairs the two lists by index. Selection is therefore readable only after child controls are
 * built.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls
{
    /// <summary>
    /// A control that shows the contents of an IceNet systemauthorization in a data table.
    /// </summary>
    public class SysAuthsControl : IceNetCompositeControl, INamingContainer
    {
        /// <summary>
        /// Index i belongs to m_profiles[i]; the list stays empty in read-only mode, so no profile
        /// is ever reported as selected then.
        /// </summary>
        private List<CheckBox> m_profileCheckboxes = new List<CheckBox>();
        /// <summary>
        /// The filtered, sorted array that CreateChildControls stores for index lookup by
        /// GetSelectedSysAuths.
        /// </summary>
        private IProfile[] m_profiles;
        private bool m_readonly = false;
        private string m_authurl;
        private string m_buttonCaption;

        /// <summary>
        /// Whether profiles starting with "System." are shown.
        /// </summary>
        public bool m_showSystemSysAuths;

        /// <summary>
        /// Orders profiles by the "name" or "descr" key, ascending or descending.
        /// </summary>
        private class ProfilesComparer : IComparer
        {
            private string m_sortby;
            private SortDirection m_sortdir;

            public ProfilesComparer(string sortby, SortDirection sortdir)
            {
                m_sortby = sortby;
                m_sortdir = sortdir;
            }

            public int Compare(object x, object y)
            {
                IProfile p = (IProfile)x;
                IProfile q = (IProfile)y;

                int result = 0;
                // Any other key leaves result at 0, so all profiles compare equal and their order
                // is left to Array.Sort.
                switch (m_sortby)
                {
                    case "name":
                        // Both names go through Nvl with an empty-string default before CompareTo.
                        result = Nvl(p.Name).CompareTo(Nvl(q.Name));
                        break;
                    case "descr":
                        result = Nvl(p.Description).CompareTo(Nvl(q.Description));
                        break;
                }

                if (m_sortdir == SortDirection.Descending)
                {
                    // Descending order negates the ascending result, for example -1 becomes 1.
                    return result * -1;
                }
                return result;
            }

            public string Nvl(string value)
            {
                return StringUtils.Nvl(value, "");
            }
        }

        /// <summary>
        /// Gets or sets whether this control is shows readonly data only. 
        /// </summary>
        /// <value><c>true</c> if represents read-only data; otherwise, <c>false</c>.</value>
        public bool ReadOnly
        {
            get { return m_readonly; }
            set { m_readonly = value; }
        }

        /// <summary>
        /// Gets or sets the system authorization URL.
        /// </summary>
        /// <value>The system auth URL.</value>
        public string SysAuthUrl
        {
            get { return m_authurl; }
            set { m_authurl = value; }
        }

        /// <summary>
        /// Gets or sets the button caption.
        /// </summary>
        /// <value>The button caption.</value>
        public string ButtonCaption
        {
            get { return m_buttonCaption; }
            set { m_buttonCaption = value; }
        }

        /// <summary>
        /// Occurs when the user has clicked on the button.
        /// </summary>
        public event EventHandler ButtonClick;

        /// <summary>
        /// Gets or sets whether profiles starting with "System." are shown.
        /// </summary>
        public bool ShowSystemProfiles
        {
            get { return m_showSystemSysAuths; }
            set { m_showSystemSysAuths = value; }
        }

        /// <summary>
        /// Called by the ASP.NET page when the child controls have to be created.
        /// </summary>
        protected override void CreateChildControls()
        {
            Table table = new Table();
            table.Width = Unit.Percentage(100);
            Controls.Add(table);
            // The header row is built first, so profile rows follow it.
            TableBuilder tableBuilder = new TableBuilder(table, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);
            InitHeaderRow(tableBuilder);
            // All profiles are fetched again on every build of the child controls.
            IProfile[] profiles = Repository.GetProfiles();
            m_profiles = HideSystemProfiles(profiles);
            if (m_profiles != null && m_profiles.Length > 0)
            {
                // When the builder reports a sort column, its column and direction are used;
                // otherwise the list is sorted by name ascending.
                if (tableBuilder.GetSortBy() != null)
                {
                    Array.Sort(m_profiles, new ProfilesComparer(tableBuilder.GetSortBy(), tableBuilder.GetSortDirection()));
                }
                else
                {
                    Array.Sort(m_profiles, new ProfilesComparer("name", SortDirection.Ascending));
                }
                foreach (IProfile p in m_profiles)
                {
                    InitProfileRow(p, tableBuilder);
                }
            }
            else
            {
                // Reached when no profile is left, including when every one was a hidden "System."
                // profile.
                InitNoProfileRow(tableBuilder);
            }
            // The button row is added only in edit mode.
            if (!ReadOnly)
            {
                InitButtonRow(tableBuilder);
            }
        }

        /// <summary>
        /// When hiding is on, this returns a new array without names starting with "System."; for
        /// example ["System.Admin", "Editors"] becomes ["Editors"]. Otherwise it returns the input
        /// array itself.
        /// </summary>
        private IProfile[] HideSystemProfiles(IProfile[] allprofiles)
        {
            if (!m_showSystemSysAuths)
            {
                List<IProfile> result = new List<IProfile>();
                foreach (IProfile p in allprofiles)
                {
                    if (!p.Name.StartsWith("System."))
                    {
                        result.Add(p);
                    }
                }
                return result.ToArray();
            }
            return allprofiles;
        }

        private void InitButtonRow(TableBuilder builder)
        {
            builder.NewRow();
            TableCell cell = builder.NewCell();
            // The cell spans three columns: checkbox, name and description.
            cell.ColumnSpan = 3;
            cell.CssClass = "ice_datatable_btn";
            Button button = new Button();
            button.Text = m_buttonCaption;
            button.CssClass = ("ice_input");
            button.Click += new EventHandler(button_Click);
            cell.Controls.Add(button);
        }

        private void button_Click(object sender, EventArgs e)
        {
            if (ButtonClick != null)
            {
                // Unlike the details control, the sender passed on is the button itself, not this
                // control.
                ButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Returns a list with all selected IceNet profiles.
        /// </summary>
        /// <returns></returns>
        public List<IProfile> GetSelectedSysAuths()
        {
            List<IProfile> selectedAuths = new List<IProfile>();
            // Walks the checkboxes by index and takes the profile at the same position in
            // m_profiles.
            for (int i = 0; i < m_profileCheckboxes.Count; i++)
            {
                if (m_profileCheckboxes[i].Checked)
                {
                    selectedAuths.Add(m_profiles[i]);
                }
            }
            return selectedAuths;
        }

        private void InitNoProfileRow(TableBuilder builder)
        {
            builder.NewRow();
            TableCell cell = builder.NewCell(WebTexts.NoItemsFound);
            // The message spans the name and description columns, plus the checkbox column in edit
            // mode, which gives 3.
            cell.ColumnSpan = 2;
            if (!ReadOnly)
            {
                cell.ColumnSpan++;
            }
        }

        private void InitProfileRow(IProfile profile, TableBuilder builder)
        {
            builder.NewRow();
            if (!ReadOnly)
            {
                TableCell td = builder.NewCell();
                CheckBox cb = new CheckBox();
                cb.CssClass = ("ice_input");
                // Each checkbox takes the profile id as its ID inside this naming container, so on
                // postback its checked state is matched to that profile's box.
                cb.ID = profile.Id;
                m_profileCheckboxes.Add(cb);
                td.Controls.Add(cb);
            }

            // The icon URL points to an embedded image in the assembly that defines
            // IceNetWebControl.
            String icon = Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.systemauthorization.png");
            // When SysAuthUrl is set, the name links to it with the profile id as the "id" query
            // parameter; otherwise the name is plain text.
            if (!string.IsNullOrEmpty(m_authurl))
            {
                builder.NewImageTextCell(profile.Name, icon, UrlUtils.GetUrlWithParam(this.m_authurl, "id", profile.Id));
            }
            else
            {
                builder.NewImageTextCell(profile.Name, icon);
            }
            builder.NewCell(profile.Description);
        }

        private void InitHeaderRow(TableBuilder builder)
        {
            if (!ReadOnly)
            {
                // An empty header cell sits above the checkbox column, so the headers line up with
                // the data rows.
                builder.NewHeaderCell("");
            }
            // The sort keys given here, "name" and "descr", are the same strings ProfilesComparer
            // switches on.
            builder.NewHeaderCell(IceNetTexts.Name, "name");
            builder.NewHeaderCell(IceNetTexts.Description, "descr");
        }
    }
}
