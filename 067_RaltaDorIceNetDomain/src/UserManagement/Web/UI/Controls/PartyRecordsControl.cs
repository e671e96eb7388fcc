using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Collections;
using System.Collections.Generic;

using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls
{
    /// <summary>
    /// Generates HTML representation of internal user management database
    /// Responsibility:
    /// - allows to select individual rows (ann returns selected records)
    /// </summary>
    public class PartyRecordsControl : IceNetCompositeControl, System.Web.UI.INamingContainer
    {
        #region Private fields ==============================================

        private IParty[] mParties;
        /// <summary>
        /// Filled in row order during CreateChildControls; mCheckBoxParties holds the party for the
        /// checkbox at the same index, so both lists must always be appended together.
        /// </summary>
        private readonly List<CheckBox> mCheckBoxes = new List<CheckBox>(); // List of all checkboxes
        private readonly List<IParty> mCheckBoxParties = new List<IParty>(); // List of all checkbox parties
        private EventHandler mButtonClick;
        private Table mTable;
        private bool mTableTag = true;
        /// <summary>
        /// If true, create table. If false, only rows are created, so that the control can be embedded in other table outsite
        /// </summary>
        public bool TableTag
        {
            set { mTableTag = value; }
            get { return mTableTag; }
        }

        /// <summary>
        /// The caption of the button that returns all checked records
        /// </summary>
        public string ButtonCaption;

        /// <summary>
        /// If true, user does not have any buttons so that the user cannot make any changes.
        /// </summary>
        public bool ReadOnly;

        /// <summary>
        /// Event which is fired when user clicks on the return button
        /// </summary>
        public event EventHandler ButtonClick
        {
            // Explicit accessors keep the handlers in mButtonClick, which pButton_Click invokes
            // directly.
            add
            {
                mButtonClick = (EventHandler)System.Delegate.Combine(mButtonClick, value);
            }
            remove
            {
                mButtonClick = (EventHandler)System.Delegate.Remove(mButtonClick, value);
            }
        }

        private string mPartyUrl;
        /// <summary>
        /// Url to link to IParty records. 
        /// The result is xxx.html?id=xxx&type=xxx, where type represents Role/Group/User
        /// </summary>
        public string PartyUrl
        {
            set
            {
                this.mPartyUrl = value;
            }
            get
            {
                return this.mPartyUrl;
            }
        }

        /// <summary>
        /// If true, Inactive column and properties are visible
        /// </summary>
        private bool mShowIsInactive;
        /// <summary>
        /// If true, Inactive column and properties are visible
        /// </summary>
        public bool ShowIsInactive
        {
            get { return this.mShowIsInactive; }
            set { this.mShowIsInactive = value; }
        }


        #endregion Private fields


        /// <summary>
        /// Constructs instance of the PartyRecordsControl class.
        /// </summary>
        /// <param name="aParties">List of IParty records to display</param>
        public PartyRecordsControl(IParty[] aParties)
        {
            this.mParties = aParties;
        }

        #region ASP.net event handling methods ==============================
        /// <summary>
        /// Renders rows of the table.
        /// </summary>
        protected override void CreateChildControls()
        {
            this.mTable = new Table();
            this.mTable.Width = System.Web.UI.WebControls.Unit.Percentage(100);
            // The builder reads sort column and direction from the raw request URL, so header
            // links and sorting survive postbacks.
            TableBuilder pBuilder = new TableBuilder(this.mTable, this.Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            RenderHeader(pBuilder);
            // A null array and an empty array both produce the single "no items" row.
            if (this.mParties == null || this.mParties.Length == 0)
            {
                RenderEmpty(pBuilder);
            }
            else
            {
                // Sorting happens in place on the array passed to the constructor, so the caller's
                // array is reordered as well.
                if (pBuilder.GetSortBy() != null)
                {
                    Array.Sort(this.mParties, new MyComparer(pBuilder.GetSortBy(), pBuilder.GetSortDirection()));
                }
                else
                {
                    // With no sort requested, rows default to ascending by name.
                    Array.Sort(this.mParties, new MyComparer("name", SortDirection.Ascending));
                }
                foreach (IParty pParty in this.mParties)
                {
                    RenderRow(pParty, pBuilder);
                }

            }
            // The button row is added even when the list is empty, as long as the control is not
            // read-only.
            if (!this.ReadOnly)
                RenderCommitButton(pBuilder);
            this.Controls.Add(this.mTable);
        }

        private void RenderEmpty(TableBuilder pBuilder)
        {
            pBuilder.NewRow();
            TableCell pCell = pBuilder.NewCell(WebTexts.NoItemsFound);
            pCell.Style[HtmlTextWriterStyle.TextAlign] = "center";
            pCell.Style[HtmlTextWriterStyle.FontStyle] = "italic";
            // The span must match the header: type, name and description give 3, the checkbox
            // column adds 1 and the two inactive columns add 2, so a full header spans 6.
            pCell.ColumnSpan = 3;
            if (!this.ReadOnly)
                pCell.ColumnSpan++;
            if (this.ShowIsInactive)
                pCell.ColumnSpan += 2;
        }


        /// <summary>
        /// Renders one data row of the table. 
        /// </summary>
        /// <param name="pParty">Party to be presented</param>
        /// <param name="pBuilder">Table builder</param>
        private void RenderRow(IParty pParty, TableBuilder pBuilder)
        {
            pBuilder.NewRow();
            if (!this.ReadOnly)
            {
                TableCell pCheckTableCell = pBuilder.NewCell();
                CheckBox pCheckBox = new CheckBox();
                pCheckBox.CssClass = "ice_input";
                // The checkbox ID is the party Id, so Ids must be unique within the naming
                // container and stable between requests for checked state to be restored on
                // postback.
                pCheckBox.ID = pParty.Id;
                mCheckBoxes.Add(pCheckBox);
                mCheckBoxParties.Add(pParty);
                pCheckTableCell.Controls.Add(pCheckBox);
            }

            string pType = null;
            string pGifUrl = null;

            if (pParty is IGroup)
            {
                pType = "group";
                pGifUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.group.gif");
            }
            else if (pParty is IRole)
            {
                pType = "role";
                pGifUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.role.png");
            }
            else
            {
                pType = "user";
                // Inactive status only changes the icon for users; groups and roles always get
                // their fixed icons.
                if (pParty.IsInactive)
                {
                    if (this.Repository.LicenseInfo.LicenseType == Core.Runtime.LicenseType.Evaluation)
                    {
                        DateTime pDate = this.Repository.DatabaseTime;

                        // On an evaluation license, a user who was last active less than one day
                        // before the database time gets the one-day icon. For example, last active
                        // 10:00 and database time 09:00 the next day still counts as within one
                        // day.
                        if (pParty.LastActiveOn + TimeSpan.FromDays(1) > pDate)
                        {
                            pGifUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.user_inactive_one_day.png");
                        }
                        else
                        {
                            pGifUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.user_inactive.png");
                        }
                    }
                    else
                    {
                        pGifUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.user_inactive.png");
                    }
                }
                else
                {
                    pGifUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.user.gif");
                }
            }


            pBuilder.NewImageCell(pGifUrl);
            if (!string.IsNullOrEmpty(this.PartyUrl))
            {
                // Produces PartyUrl with id and type appended, where type is group, role or user.
                string pDrillUrl = UrlUtils.GetUrlWithParam(this.PartyUrl, "id", pParty.Id);
                pDrillUrl = UrlUtils.GetUrlWithParam(pDrillUrl, "type", pType);
                pBuilder.NewCell(pParty.Name, pDrillUrl);
            }
            else
            {
                pBuilder.NewCell(pParty.Name);
            }

            if (this.ShowIsInactive)
            {
                if (pParty.IsInactive)
                {
                    pBuilder.NewCell("X").Style[HtmlTextWriterStyle.TextAlign] = "center";
                    // A last-activity value at or below the UTC minimum is treated as never active
                    // and leaves the cell empty.
                    if (pParty.LastActiveOn > DateTimeUtils.MinValueUtc)
                        pBuilder.NewCell(DateTimeUtils.RenderLocal(pParty.LastActiveOn));
                    else
                        pBuilder.NewCell();
                }
                else
                {
                    // Two empty cells keep active rows aligned with the Inactive and Last active
                    // columns.
                    pBuilder.NewCell();
                    pBuilder.NewCell();
                }
            }

            pBuilder.NewCell(pParty.Description);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Without the table tag only the rows are written, so the caller must supply the
            // surrounding table; mTable must already exist, which CreateChildControls ensures.
            if (!this.TableTag)
            {
                foreach (TableRow pRow in this.mTable.Rows)
                    pRow.RenderControl(writer);
            }
            else
            {
                base.Render(writer);
            }
        }

        /// <summary>
        /// Renders last row of the table with a commit button.
        /// </summary>
        /// <param name="pBuilder">Table builder</param>
        private void RenderCommitButton(TableBuilder pBuilder)
        {
            pBuilder.NewRow();
            TableCell pCell = pBuilder.NewCell();
            // Always spans 4 (checkbox, type, name, description) because this row only exists when
            // the checkbox column is shown; the inactive columns add 2.
            pCell.ColumnSpan = 4;
            if (this.ShowIsInactive)
                pCell.ColumnSpan += 2;
            pCell.CssClass = "ice_datatable_btn";
            Button pButton = new Button();
            pButton.Text = this.ButtonCaption;
            pButton.CssClass = "ice_input";
            pButton.Click += new EventHandler(pButton_Click);
            pCell.Controls.Add(pButton);
        }

        /// <summary>
        /// Occurs when the return button is clicked. Fires an event.
        /// </summary>
        /// <param name="sender">This control</param>
        /// <param name="e">Event arguments</param>
        private void pButton_Click(Object sender, EventArgs e)
        {
            if (mButtonClick != null)
                mButtonClick(sender, e);
        }
        #endregion ASP.net event handling methods


        #region Private methods =============================================

        /// <summary>
        /// Renders table header.
        /// </summary>
        /// <param name="pBuilder">Builder</param>
        private void RenderHeader(TableBuilder pBuilder)
        {
            // The empty header cell sits above the checkbox column, so header and row cells stay
            // in the same order.
            if (!this.ReadOnly)
                pBuilder.NewHeaderCell("");

            // The second argument of each header is the sort key that MyComparer recognises.
            pBuilder.NewHeaderCell(WebTexts.Type, "type");
            pBuilder.NewHeaderCell(IceNetTexts.Name, "name");
            if (this.ShowIsInactive)
            {
                pBuilder.NewHeaderCell(IceNetTexts.Inactive, "inactive");
                pBuilder.NewHeaderCell(IceNetTexts.LastActive, "lastactive");
            }
            pBuilder.NewHeaderCell(IceNetTexts.Description, "descr");
        }
        #endregion Private methods

        #region Public methods ==============================================

        /// <summary>
        /// Returns a list of selected parties (only in PostBack).
        /// </summary>
        /// <returns>List of selected parties</returns>
        public List<IParty> GetSelectedParites()
        {
            // The checkbox lists are rebuilt by CreateChildControls on every request, so checked
            // state is only meaningful after postback data has been loaded.
            List<IParty> pRdList = new List<IParty>();
            for (int i = 0; i < this.mCheckBoxes.Count; i++)
            {
                if (this.mCheckBoxes[i].Checked)
                {
                    pRdList.Add(this.mCheckBoxParties[i]);
                }
            }
            return pRdList;
        }


        #endregion Public methods

        /// <summary>
        /// Comparer for sorting parties
        /// </summary>
        class MyComparer : IComparer
        {
            private string mSortBy;
            private SortDirection mSortDirection;

            /// <summary>
            /// Constructor creates instance of this class and assigns the sort criteria.
            /// </summary>        
            /// <param name="pSortBy">Sort criteria (the field name)</param>
            /// <param name="pSortDirection">Sort direction (ascending or descending)</param>
            public MyComparer(string pSortBy, SortDirection pSortDirection)
            {
                this.mSortBy = pSortBy;
                this.mSortDirection = pSortDirection;
            }

            private string GetTypeName(IParty pParty)
            {
                string pType = null;

                if (pParty is IGroup)
                {
                    pType = IceNetTexts.Group;
                }
                else if (pParty is IRole)
                {
                    pType = IceNetTexts.Role;
                }
                else
                {
                    pType = IceNetTexts.User;
                }
                return pType;
            }


            /// <summary>
            /// Implements the IComparer interface method for IParties
            /// </summary>
            public int Compare(object pX, object pY)
            {
                // Casts throw if the array holds anything other than IParty.
                IParty pParty1 = (IParty)pX;
                IParty pParty2 = (IParty)pY;

                int pComparison = 0;

                // An unrecognised sort key leaves every comparison at 0, so the existing order is
                // not reliably kept because Array.Sort is unstable.
                switch (this.mSortBy)
                {
                    case ("type"):
                        // Type is compared by its localized display text, so the order of users,
                        // groups and roles can differ between languages.
                        pComparison = GetTypeName(pParty1).CompareTo(GetTypeName(pParty2));
                        break;
                    case ("name"):
                        pComparison = VN(pParty1.Name).CompareTo(VN(pParty2.Name));
                        break;
                    case ("inactive"):
                        pComparison = pParty1.IsInactive.CompareTo(pParty2.IsInactive);
                        break;
                    case ("lastactive"):
                        // Sorts by inactive flag first, then by last activity, so active and
                        // inactive users are never interleaved.
                        pComparison = pParty1.IsInactive.CompareTo(pParty2.IsInactive);
                        if (pComparison != 0) break;
                        pComparison = pParty1.LastActiveOn.CompareTo(pParty2.LastActiveOn);
                        break;
                    case ("descr"):
                        pComparison = VN(pParty1.Description).CompareTo(VN(pParty2.Description));
                        break;
                }

                // Descending simply negates the result, which also reverses the inactive grouping.
                return (this.mSortDirection != SortDirection.Descending) ? pComparison : (pComparison * -1);
            }

            /// <summary>
            /// Empty values are replaced by the alternative value.
            /// </summary>
            public string Nvl(string pStr, string pAltValue)
            {
                return RaltaDor.IceNet.Web.Utils.StringUtils.Nvl(pStr, pAltValue);
            }

            /// <summary>
            /// Empty values collate at the beginning.
            /// </summary>
            public string VN(string pStr)
            {
                // Null names and descriptions become empty strings so CompareTo is never called on
                // null and they sort first in ascending order.
                return RaltaDor.IceNet.Web.Utils.StringUtils.Nvl(pStr, "");
            }
        }
    }
}
