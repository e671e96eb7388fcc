using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.UserManagement;

using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls
{
    /// <summary>
    /// Password control. The password fields are rendered into an IceNetTable.
    /// </summary>
    public class PasswordControl : IceNetCompositeControl, IObjectAttributesControl
    {
        // From IObjectAttributesControl
        public event EventHandler RenderingFinished;

        /// <summary>
        /// Null until CreateChildControls has run.
        /// </summary>
        public IceNetTable Table
        {
            get { return this.mTable; }
        }

        public IAttrDef GetAttribute(TableRow pRow)
        {
            return null;
        }

        public Control GetValueControl(TableRow pRow)
        {
            return null;
        }

        /// <summary>
        /// New rows are appended after all existing rows, so this equals the current row count.
        /// </summary>
        public int InsertNewRowsAt
        {
            get { return this.mTable.Rows.Count; }
        }

        public TableCell CreateOrGetPickerCell(TableRow pRow)
        {
            return null;
        }

        public string TypeName
        {
            get { return null; }
        }

        public bool ReadOnly
        {
            get { return false; }
        }

        #region === DELEGATING PROPERTIES ===
        private IceNetTable mTable;
        private PasswordControlExtender mExtender;

        /// <summary>
        /// These properties go straight to the extender created in the constructor, so they can be
        /// set before child controls exist.
        /// </summary>
        public string PartyId
        {
            set { this.mExtender.PartyId = value; }
            get { return this.mExtender.PartyId; }
        }

        /// <summary>
        /// Gets or sets the GiveCurrentPassword property. CurrentPassword textbox is not rendered if this property is false.
        /// </summary>
        public bool GiveCurrentPassword
        {
            set { this.mExtender.GiveCurrentPassword = value; }
            get { return this.mExtender.GiveCurrentPassword; }
        }

        /// <summary>
        /// Gets or sets the AllowToggleExistingUserExternalAuthentication property.
        /// </summary>
        public bool AllowToggleExistingUserExternalAuthentication
        {
            set { this.mExtender.AllowToggleExistingUserExternalAuthentication = value; }
            get { return this.mExtender.AllowToggleExistingUserExternalAuthentication; }
        }

        /// <summary>
        /// Gets or sets Width property of password text boxes.
        /// </summary>
        public Unit TextBoxWidth
        {
            set { this.mExtender.TextBoxWidth = value; }
            get { return this.mExtender.TextBoxWidth; }
        }

        /// <summary>
        /// Gets or sets table style. 
        /// </summary>
        public PasswordControlStyle TableStyle
        {
            set { this.mExtender.TableStyle = value; }
            get { return this.mExtender.TableStyle; }
        }

        /// <summary>
        /// Gets or sets the ValidationGroup to which all validators controls of all password textboxes belong
        /// </summary>
        public string ValidationGroup
        {
            set { this.mExtender.ValidationGroup = value; }
            get { return this.mExtender.ValidationGroup; }
        }

       /// <summary>
        /// Fired when the password has been successfully changed
        /// </summary>
        public event EventHandler<EventArgs> PasswordChangeSuccess;

        /// <summary>
        /// Fired when the password has not been successfully changed
        /// </summary>
        public event EventHandler<EventArgs> PasswordChangeFailed;

        #endregion

        /// <summary>
        /// Constructs new instance of the PasswordControl class.
        /// </summary>
        public PasswordControl()
        {
            // The extender is created first because every delegating property depends on it.
            this.mExtender = new PasswordControlExtender(this);
            this.mExtender.PasswordChangeSuccess += new EventHandler<EventArgs>(mExtender_PasswordChangeSuccess);
            this.mExtender.PasswordChangeFailed += new EventHandler<EventArgs>(mExtender_PasswordChangeFailed);
            this.Load += new EventHandler(PasswordControl_Load);
        }

        void PasswordControl_Load(object sender, EventArgs e)
        {
            // Forces the table to be built during Load so the extender's fields exist before
            // postback events such as button clicks are handled.
            this.EnsureChildControls(); 
        }

        #region Private Methods =============================================

        private void mExtender_PasswordChangeFailed(object sender, EventArgs e)
        {
            // Re-raised with this control as the sender, so subscribers never see the extender.
            if (this.PasswordChangeFailed != null)
                this.PasswordChangeFailed(this, new EventArgs());
        }

        private void mExtender_PasswordChangeSuccess(object sender, EventArgs e)
        {
            if (this.PasswordChangeSuccess != null)
                this.PasswordChangeSuccess(this, new EventArgs());
        }
        #endregion Private Methods

        #region Protected Methods ===========================================

        /// <summary>
        /// Creates child controls of this composite control. 
        /// Controls are added to <see cref="Controls"/> collection.
        /// </summary>
        protected override void CreateChildControls()
        {
            // The table must exist before RenderingFinished is raised, since handlers reach it
            // through Table and InsertNewRowsAt.
            this.mTable = new IceNetTable("ice_details", 0, 0);

            this.mTable.Width = this.Width;

            // Invoked with no null check, so at least one handler must be attached before child
            // controls are created, or this throws.
            this.RenderingFinished(this, new EventArgs());

            this.Controls.Add(this.mTable);
        }
        #endregion Protected Methods

    }
}
