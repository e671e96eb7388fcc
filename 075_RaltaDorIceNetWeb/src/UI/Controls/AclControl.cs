using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Resources;
using TableCell = System.Web.UI.WebControls.TableCell;
using TableRow = System.Web.UI.WebControls.TableRow;
using Pair = RaltaDor.IceNet.Sdk.Utils.Pair;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>The AclControl shows permisison assigned to a folder or an object  and allows 
    /// putting permissions to them. The content must be set via ItemType and ItemId.</summary>
    [ToolboxBitmap(typeof(AclControl))]
    public class AclControl : IceNetCompositeControl, INamingContainer
    {
        #region EventNames
        private static readonly object RemoveClickEventKey = new object();
        private static readonly object AddClickEventKey = new object();
        private static readonly object ApplyToSubfoldersClickEventKey = new object();
        private static readonly object ApplyToSubstructureClickEventKey = new object();
        private static readonly object RecurseFolderEventKey = new object();
        #endregion

        #region Events
        public bool ShowAuthLevelScore { get; set; }

        public bool ShowUsers { get; set; }

        public bool ShowAddForm { get; set; }

        /// <summary>
        /// Occurs before rendering a new row in the table of permissions assigned to a folder
        /// or an object.The event handler can set the PartyDisplayName property to
        /// modify the appearance.</summary>
        public event EventHandler<DisplayPartyEventArgs> DisplayParty;

        /// <summary>
        /// Occurs when clicking the remove button</summary>
        public event EventHandler RemoveClick
        {
            add { Events.AddHandler(RemoveClickEventKey, value); }
            remove { Events.RemoveHandler(RemoveClickEventKey, value); }
        }

        /// <summary>
        /// Occurs when clicking the add button</summary>
        public event EventHandler AddClick
        {
            add { Events.AddHandler(AddClickEventKey, value); }
            remove { Events.RemoveHandler(AddClickEventKey, value); }
        }

        /// <summary>
        /// Occurs when clicking the apply to subfolders button</summary>
        public event EventHandler ApplyToSubfoldersClick
        {
            add { Events.AddHandler(ApplyToSubfoldersClickEventKey, value); }
            remove { Events.RemoveHandler(ApplyToSubfoldersClickEventKey, value); }
        }

        /// <summary>
        /// Occurs when clicking the apply to substructure button</summary>
        public event EventHandler ApplyToSubstructureClick
        {
            add { Events.AddHandler(ApplyToSubstructureClickEventKey, value); }
            remove { Events.RemoveHandler(ApplyToSubstructureClickEventKey, value); }
        }

        /// <summary>
        /// Occurs before recursing into a children folder of a folder.</summary>
        public event EventHandler<AclRecurseFolderEventArgs> RecurseFolder
        {
            add { Events.AddHandler(RecurseFolderEventKey, value); }
            remove { Events.RemoveHandler(RecurseFolderEventKey, value); }
        }
        #endregion

        /// <summary>
        /// Qualifications of the assigned qualified access levels (= qualifications) of the 
        /// currently entered signature level.
        /// This list must be prepared manually and contain all existing qualifications.
        /// </summary>
        private readonly List<IQualification> _qualifications = new List<IQualification>();

        /// <summary>
        /// List of checkboxes for the party checkbox above the permissions production.
        /// </summary>
        private readonly Dictionary<string, CheckBox> _partyChecks = new Dictionary<string, CheckBox>();

        /// <summary>
        /// Contains the checkboxes of the assigned qualifications in the matrix of the permissions production.
        /// </summary>
        private readonly Dictionary<Pair<string, string>, CheckBox> _qualificationChecks =
            new Dictionary<Pair<string, string>, CheckBox>();

        /// <summary>
        /// Blocks to manage the permissions
        /// </summary>
        private readonly List<AclCustomAuthLevel> _customAuthLevels = new List<AclCustomAuthLevel>();

        /// <summary>
        /// Whether the configured levels have already been added to _customAuthLevels.
        /// </summary>
        private bool _configuredAuthLevelsLoaded;

        /// <summary>
        /// Type of the object: 0=Object, 1=Folder
        /// </summary>
        private AuthorizedItemType _itemType;

        /// <summary>
        /// Identification of the object whose permissions are to be changed.
        /// </summary>
        private string _itemId;

        /// <summary>
        /// Read-only representation?
        /// </summary>
        private bool _readOnly;

        /// <summary>
        /// Should the selectable parties be restricted by the authorization check?
        /// </summary>
        private bool _checkPartiesAcl;

        /// <summary>
        /// Should internal parties be shown/ changeable?
        /// </summary>
        private bool _showInternalParties;

        /// <summary>
        /// Should the displaying of authorization controls for subfolders be enabled at all?
        /// </summary>
        private bool _enableSubfoldersControls = true;

        /// <summary>
        /// Should the displaying of authorization controls for substructure be enabled at all?
        /// </summary>
        private bool _enableSubstructureControls;

        /// <summary>
        /// List of the parties selectable in the add form.
        /// </summary>
        private IceNetListBox _addParties;

        /// <summary>
        /// List of the access levels and qualifications selectable in the add form.
        /// </summary>
        private IceNetListBox _addAccessLevels;

        /// <summary>
        /// Checkbox for adding a permission to all subfolders.
        /// </summary>
        private CheckBox _addToSubfoldersCheck;

        /// <summary>
        /// Checkbox for adding a permission to the substructure.
        /// </summary>
        private CheckBox _addToSubstructureCheck;

        /// <summary>
        /// Checkbox for removing permissions from all subfolders.
        /// </summary>
        private CheckBox _removeFromSubfoldersCheck;

        /// <summary>
        /// Checkbox for removing permissions from the substructure.
        /// </summary>
        private CheckBox _removeFromSubstructureCheck;

        #region create

        /// <summary>
        /// Class constructor.
        /// </summary>
        public AclControl()
            : base()
        {
            ShowAuthLevelScore = true;
            ShowUsers = true;
            ShowAddForm = true;
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="itemType">Folder/Object  whose permissions are to be shown.</param>
        /// <param name="itemId">Identification of the Folder/Object</param>
        public AclControl(AuthorizedItemType itemType, string itemId) : this()
        {
            _itemType = itemType;
            _itemId = itemId;
        }

        /// <summary>
        /// Returns the parties the user may pick. Names starting with "#" count as internal and are
        /// hidden unless ShowInternalParties is set. In competitive mode, a user who lacks level 10
        /// on "System.All" sees only parties on which they hold at least level 10.
        /// </summary>
        private IParty[] GetSelectableParties(string userid)
        {
            IParty[] result = Repository.GetParties();

            if (!_showInternalParties)
                result = result.Where(party => !party.Name.StartsWith("#")).ToArray();
           
            if (_checkPartiesAcl && !HasAuthorization("System.All", AuthorizationLevel.Read))
                result = result.Where(party => Repository.GetAuthorizationLevel(party, userid) >= 10).ToArray();

            return result;
        }
        #endregion

        #region CreateChildControls

        /// <summary>
        /// Generates the child controls for a  AclControl </summary>
        protected override void CreateChildControls()
        {
            // CreateChildControls runs again whenever an Enable* property changes. The configured
            // levels are added only once, so a rebuild does not append another copy of them.
            if (!_configuredAuthLevelsLoaded)
            {
                _customAuthLevels.AddRange(DatabaseUtils.GetAuthorizationLevels(false).Select(p => new AclCustomAuthLevel(p.Second, p.First)));
                _configuredAuthLevelsLoaded = true;
            }
            _partyChecks.Clear();
            _qualificationChecks.Clear();
            // Sorted by value in ascending order, so the add form lists the levels from lowest to
            // highest.
            _customAuthLevels.Sort((a, b) => a.Value.CompareTo(b.Value));
            
            // Without an ItemId only a notice is rendered. None of the checkboxes or list boxes
            // are created, so the selection properties cannot be read.
            if (ItemId == null)
            {
                this.Controls.Add(new IceNetLabel("ItemId and/or ItemType not set"));
                return;
            }
            if (CheckPartiesAcl)
            {
                this.Controls.Add(new IceNetLabel(WebTexts.SoftwareRunsInCompetitiveMode));
            }

            Table table = new Table { Width = Width };
            this.Controls.Add(table);
            TableBuilder builder = new TableBuilder(table, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            if (!_readOnly)
            {
                builder.NewHeaderCell(" ");
            }

            builder.NewHeaderCell(IceNetTexts.Party);
            builder.NewHeaderCell(IceNetTexts.Description);
            builder.NewHeaderCell(IceNetTexts.Permissions);

            AuthorizationEntry[] authorizations = Repository.GetAuthorizations(_itemType, _itemId);
            // Multiplying the comparison by -1 sorts entries by level in descending order, so the
            // highest authorization is shown first.
            Array.Sort(authorizations, (a, b) => -1 * a.Authorization.CompareTo(b.Authorization));

            QualificationEntry[] qualifications = null;

            // Qualification rows are only loaded when Qualifications has been filled, and a row is
            // shown only if its name appears in that list.
            if (Qualifications.Count > 0)
            {
                if (ItemType == AuthorizedItemType.Object)
                {
                    qualifications = Repository.GetQualifications(Repository.GetObject(ItemId));
                }
                else if (ItemType == AuthorizedItemType.Folder)
                {
                    qualifications = Repository.GetQualifications(Repository.GetFolder(ItemId));
                }
            }

            IParty[] availableParties = GetSelectableParties(IceNetUserName);

            // create party dictionary
            Hashtable partyDic = new Hashtable(availableParties.Length);
            foreach (IParty p in availableParties)
            {
                partyDic[p.Id] = p.Description;
            }

            bool hasPermissions = false;

            // fill table
            if (authorizations.Length > 0)
            {
                foreach (AuthorizationEntry entry in authorizations)
                {
                    // Entries for parties the current user may not select, such as internal or
                    // unauthorized parties, are hidden and cannot be removed here.
                    if (partyDic.ContainsKey(entry.PartyId))
                    {
                        hasPermissions = true;

                        string permDescr = null;
                        foreach (AclCustomAuthLevel customAuthLevel in _customAuthLevels)
                        {
                            // The loop does not break, so if several custom levels share a value
                            // the last one wins.
                            if (entry.Authorization == customAuthLevel.Value)
                            {
                                permDescr = customAuthLevel.DisplayName;
                            }
                        }

                        if (permDescr == null)
                        {
                            // Levels with no configured name fall back to the standard text from
                            // DatabaseUtils.
                            permDescr = DatabaseUtils.GetAuthorizationText(entry.Authorization);
                        }

                        if (ShowAuthLevelScore)
                        {
                            permDescr += " (" + entry.Authorization + ")";
                        }

                        // Checkbox IDs built from the party id must stay stable between requests
                        // so the posted checked state maps back to the same party.
                        CheckBox doDeleteCheck = new CheckBox {ID = "authcheck_" + entry.PartyId};
                        // Dictionary.Add throws if two entries share a PartyId, so at most one
                        // authorization row per party is expected.
                        _partyChecks.Add(entry.PartyId, doDeleteCheck);

                        builder.NewRow();

                        if (!_readOnly)
                        {
                            builder.NewCell().Controls.Add(doDeleteCheck);
                        }

                        TableCell partyCell;
                        builder.NewImageTextCell(GetPartyDisplayNameForTable(entry), Page.ClientScript.GetWebResourceUrl(typeof(AclControl), GetPartyTypeImage(entry.PartyType)), out partyCell);
                        partyCell.CssClass += entry.PartyType == PartyType.User ? " ice_acl_user " : " ice_acl_team ";
                        // The party id is appended as its own CSS class, which gives client-side
                        // script or styling a per-party hook.
                        partyCell.CssClass += entry.PartyId;
                        builder.NewCell((string)partyDic[entry.PartyId]);
                        builder.NewCell(permDescr);
                    }
                }
            }
            
            if (qualifications != null && qualifications.Length > 0)
            {
                foreach (QualificationEntry qe in qualifications)
                {
                    if (partyDic.ContainsKey(qe.PartyId) && _qualifications.Any(
                        q => q.Name == qe.QualificationName))
                    {
                        hasPermissions = true;
                        string descr = DatabaseUtils.GetQualificationDisplayName(qe.QualificationName,
                                                                                qe.QualificationDisplayName);

                        CheckBox doDeleteCheck = new CheckBox
                                                     {ID = "qualicheck_" + qe.QualificationId + "_" + qe.PartyId};
                        _qualificationChecks.Add(Pair.Make(qe.QualificationId, qe.PartyId), doDeleteCheck);

                        builder.NewRow();

                        if (!_readOnly)
                        {
                            builder.NewCell().Controls.Add(doDeleteCheck);
                        }

                        TableCell partyCell;
                        builder.NewImageTextCell(qe.PartyName, Page.ClientScript.GetWebResourceUrl(typeof(AclControl), GetPartyTypeImage(qe.PartyType)), out partyCell);
                        partyCell.CssClass += qe.PartyType == PartyType.User ? " ice_acl_user " : " ice_acl_team ";
                        partyCell.CssClass += qe.PartyId;
                        builder.NewCell((string)partyDic[qe.PartyId]);
                        builder.NewCell(descr);
                    }
                }
            }

            if (!hasPermissions)
            {
                builder.NewRow();
                // The column count must match the header. The selection column is present only
                // when the control is not read-only.
                int columns = _readOnly ? 3 : 4;
                TableCell cell = builder.NewCell();
                cell.HorizontalAlign = HorizontalAlign.Center;
                cell.ColumnSpan = columns;
                cell.Controls.Add(new IceNetSpan(Web.Resources.SR.Acl_NoPermissionsAssigned, IceNetStyleClass.Italic));
            }

            if (!_readOnly)
            {
                builder.NewRow();

                TableCell removeCell = builder.NewCell(TableBuilder.CellStyle.Button);
                removeCell.ColumnSpan = 4;

                Table innerTable = new Table {Width = Width};
                removeCell.Controls.Add(innerTable);

                TableRow innerTR = new TableRow();
                innerTable.Rows.Add(innerTR);

                TableCell cell_l = new TableCell();
                Button remove = new IceNetButton(WebTexts.Remove);
                remove.ID = "removebutton";
                remove.Click += RemoveClicked;
                cell_l.Width = Unit.Percentage(10);

                cell_l.Controls.Add(remove);
                innerTR.Cells.Add(cell_l);

                // Only one of the two removal checkboxes is created, depending on the item type.
                // The Remove* properties assume the matching one exists whenever its Enable flag
                // is set.
                if (ItemType == AuthorizedItemType.Folder && _enableSubfoldersControls)
                {
                    remove.Style["width"] = "100%";

                    TableCell cell_r = new TableCell();
                    _removeFromSubfoldersCheck = new CheckBox();
                    _removeFromSubfoldersCheck.Text = Web.Resources.SR.Acl_RemovePermissionsFromSubfolders;
                    _removeFromSubfoldersCheck.ID = "removefromsubfolderscheck";
                    cell_r.Controls.Add(_removeFromSubfoldersCheck);
                    cell_r.RowSpan = 1;
                    innerTR.Cells.Add(cell_r);
                }
                else if (ItemType == AuthorizedItemType.Object && _enableSubstructureControls)
                {
                    remove.Style["width"] = "100%";

                    TableCell cell_r = new TableCell();
                    _removeFromSubstructureCheck = new CheckBox();
                    _removeFromSubstructureCheck.Text = Web.Resources.SR.Acl_RemovePermissionsFromSubstructure;
                    _removeFromSubstructureCheck.ID = "removefromsubstructurecheck";
                    cell_r.Controls.Add(_removeFromSubstructureCheck);
                    cell_r.RowSpan = 1;
                    innerTR.Cells.Add(cell_r);
                }
            }

            if (!_readOnly)
            {
                this.Controls.Add(new LiteralControl("<br />"));
                CreateAddTable();
            }

            if (!_readOnly)
            {
                // && binds tighter than ||, so this reads as (folder and subfolders enabled) or
                // (object and substructure enabled).
                if (ItemType == AuthorizedItemType.Folder && _enableSubfoldersControls || ItemType == AuthorizedItemType.Object && _enableSubstructureControls)
                {
                    this.Controls.Add(new LiteralControl("<br />"));
                    CreateApplyToTable();
                }
            }
        }

        /// <summary>
        /// Creates the control part for adding qualifications to the ACL</summary>
        private void CreateAddTable()
        {
            if (!ShowAddForm)
            {
                return;
            }

            Table table = new Table { Width = Width };
            this.Controls.Add(table);
            TableBuilder builder = new TableBuilder(table, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            builder.NewHeaderCell(Web.Resources.SR.Acl_AddPermission).ColumnSpan = 2;

            IParty[] availableParties = GetSelectableParties(IceNetUserName);
            // Groups come first, then roles, then users, each ordered by name (see PartyComparer).
            Array.Sort(availableParties, new PartyComparer());
            _addParties = new IceNetListBox(1);
            _addParties.ID = "partylist";

            foreach (IParty party in availableParties)
            {
                if (party is IRole)
                {
                    _addParties.CssClass = "ice_input ice_acl_partylist";
                    // The list value is the party name, not the id, so AddAuthParty passes a name
                    // to the repository.
                    ListItem li = new ListItem(IceNetTexts.Role + " " + GetPartyDisplayNameForTable(party), party.Name);
                    li.Attributes.Add("class", party.Id);
                    _addParties.Items.Add(li);
                }
                else if (party is IGroup)
                {
                    _addParties.CssClass = "ice_input ice_acl_partylist";
                    ListItem li = new ListItem(IceNetTexts.Group + " " + GetPartyDisplayNameForTable(party), party.Name);
                    li.Attributes.Add("class", party.Id);
                    _addParties.Items.Add(li);
                }
                else if(party is IUser && ShowUsers)
                {
                    _addParties.Items.Add(new ListItem(IceNetTexts.User + " " + GetPartyDisplayNameForTable(party), party.Name));
                }
            }

            builder.NewRow();
            builder.NewCell(IceNetTexts.Party);
            builder.NewCell().Controls.Add(_addParties);

            _addAccessLevels = new IceNetListBox(1);
            _addAccessLevels.ID = "authlevellist";
            
            foreach (AclCustomAuthLevel customAuthLevel in _customAuthLevels)
            {
                // Numeric levels are stored as their value, and qualifications as "quali_" plus
                // the id. AddAuthLevel and AddQualification tell the two apart by that prefix.
                _addAccessLevels.Items.Add(new ListItem(customAuthLevel.DisplayName, customAuthLevel.Value.ToString()));
            }

            if (ItemType == AuthorizedItemType.Object || ItemType == AuthorizedItemType.Folder)
            {
                foreach (IQualification q in _qualifications)
                {
                    _addAccessLevels.Items.Add(new ListItem(DatabaseUtils.GetDisplayName(q), "quali_" + q.Id));
                }
            }

            builder.NewRow();
            builder.NewCell(IceNetTexts.Permission);
            builder.NewCell().Controls.Add(_addAccessLevels);

            Table innerTable = new Table { Width = Unit.Percentage(100) };
            TableRow innerTR = new TableRow();
            innerTable.Rows.Add(innerTR);

            TableCell cell_l = new TableCell();
            cell_l.Width = Unit.Percentage(10);
            innerTR.Cells.Add(cell_l);
                    
            TableCell cell_r = new TableCell();
            innerTR.Cells.Add(cell_r);

            IceNetButton add = new IceNetButton(WebTexts.Add);
            add.ID = "authaddbutton";
            add.Width = Unit.Percentage(100);
            add.Click += AddClicked;
            cell_l.Controls.Add(add);

            builder.NewRow();

            TableCell addCell = builder.NewCell(TableBuilder.CellStyle.Button);
            addCell.ColumnSpan = 2;
            addCell.Controls.Add(innerTable);

            if (ItemType == AuthorizedItemType.Folder && _enableSubfoldersControls)
            {
                _addToSubfoldersCheck = new CheckBox();
                _addToSubfoldersCheck.ID = "subfoldercheck";
                _addToSubfoldersCheck.Text = Web.Resources.SR.Acl_AddPermissionToSubfolders;
                cell_r.Controls.Add(_addToSubfoldersCheck);
            }
            else if (ItemType == AuthorizedItemType.Object && _enableSubstructureControls)
            {
                _addToSubstructureCheck = new CheckBox();
                _addToSubstructureCheck.ID = "substructurecheck";
                _addToSubstructureCheck.Text = Web.Resources.SR.Acl_AddPermissionToSubstructure;
                cell_r.Controls.Add(_addToSubstructureCheck);
            }
        }

        private void CreateApplyToTable()
        {
            bool applyToSubfolders = ItemType == AuthorizedItemType.Folder;

            Table table = new Table { Width = Width };
            this.Controls.Add(table);
            TableBuilder builder = new TableBuilder(table, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            builder.NewHeaderCell(applyToSubfolders ? Web.Resources.SR.Acl_ApplyToSubfolders : Web.Resources.SR.Acl_ApplyToSubstructure).ColumnSpan = 2;
            
            builder.NewRow();
            builder.NewCell();

            if (applyToSubfolders)
            {
                Button applyToSubfolders_ = new IceNetButton(Web.Resources.SR.Acl_ApplyToSubfolders);
                applyToSubfolders_.ID = "applytosubfoldersbutton";
                applyToSubfolders_.Click += ApplyToSubfoldersClickedEventHandler;
                builder.CurrentCell.Controls.Add(applyToSubfolders_);
            }
            else
            {
                Button applyToSubstructure = new IceNetButton(Web.Resources.SR.Acl_ApplyToSubstructure);
                applyToSubstructure.ID = "applytosubstructurebutton";
                applyToSubstructure.Click += ApplyToSubstructureClickedEventHandler;
                builder.CurrentCell.Controls.Add(applyToSubstructure);
            }

            builder.CurrentCell.Style["width"] = "1%";

            builder.NewCell();
            builder.CurrentCell.Controls.Add(new IceNetLabel(applyToSubfolders ? Web.Resources.SR.Acl_ApplyToSubfoldersDetailed : Web.Resources.SR.Acl_ApplyToSubstructureDetailed));
        }
        #endregion

        #region OnLocalizationEvents
        private void RemoveClicked(object sender, EventArgs e)
        {
            // Handlers are kept in the control's Events list, so the event raises nothing until a
            // page subscribes to it.
            EventHandler handler = (EventHandler)Events[RemoveClickEventKey];
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        private void AddClicked(object sender, EventArgs e)
        {
            EventHandler handler = (EventHandler)Events[AddClickEventKey];
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        private void ApplyToSubfoldersClickedEventHandler(object sender, EventArgs e)
        {
            EventHandler handler = (EventHandler)Events[ApplyToSubfoldersClickEventKey];
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        private void ApplyToSubstructureClickedEventHandler(object sender, EventArgs e)
        {
            EventHandler handler = (EventHandler)Events[ApplyToSubstructureClickEventKey];
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Set the folder or object whose permissions are to be displayed.</summary>
        public AuthorizedItemType ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }

        /// <summary>
        /// Sets the Id of the folder or object whose permissions are to be displayed.</summary>
        public string ItemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        /// <summary>
        /// Sets whether the control is readonly/only for display purposes.</summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        /// <summary>
        /// Sets whether backend authorization checks should be applied.</summary>
        public bool CheckPartiesAcl
        {
            get { return _checkPartiesAcl; }
            set { _checkPartiesAcl = value; }
        }

        /// <summary>
        /// Sets whether internal parties should be shown.</summary>
        public bool ShowInternalParties
        {
            get { return _showInternalParties; }
            set { _showInternalParties = value; }
        }

        /// <summary>
        /// Should the displaying of authorization controls for subfolders be enabled at all?
        /// </summary>
        public bool EnableSubfoldersControls
        {
            get
            {
                return _enableSubfoldersControls;
            }
            set
            {
                if (_enableSubfoldersControls != value)
                {
                    // Forces the child controls to be rebuilt, so the subfolder checkboxes appear
                    // or disappear to match the new setting.
                    ChildControlsCreated = false;
                }
                _enableSubfoldersControls = value;
            }
        }

        /// <summary>
        /// Should the displaying of authorization controls for substructure be enabled at all?
        /// </summary>
        public bool EnableSubstructureControls
        {
            get
            {
                return _enableSubstructureControls;
            }
            set
            {
                if (_enableSubstructureControls != value)
                {
                    ChildControlsCreated = false;
                }
                _enableSubstructureControls = value;
            }
        }

        /// <summary>
        /// Deprecated - please use SelectedAuthorizedParties instead.
        /// </summary>
        [Obsolete("Use SelectedAuthorizedParties instead.")]
        public string[] SelectedParties
        {
            get { return SelectedAuthorizedParties; }
        }

        /// <summary>
        /// Returns the party identifier (as a string array) of the selected lines of the entry table.
        /// </summary>
        public string[] SelectedAuthorizedParties
        {
            get
            {
                List<string> parties = new List<string>();
                foreach (string key in _partyChecks.Keys)
                {
                    if (_partyChecks[key].Checked)
                    {
                        parties.Add(key);
                    }
                }
                return parties.ToArray();
            }
        }

        /// <summary>
        /// Returns a collection of qualification and party identifier pairs for the selected
        /// rows of the table.
        /// </summary>
        public Pair<string, string>[] SelectedQualificationAssignments
        {
            get
            {
                List<Pair<string, string>> fsets = new List<Pair<string, string>>();
                foreach (Pair<string, string> key in _qualificationChecks.Keys)
                {
                    if (_qualificationChecks[key].Checked)
                    {
                        fsets.Add(key);
                    }
                }
                return fsets.ToArray();
            }
        }
        
        /// <summary>
        /// The apply to subfolder flag is set to deep scroll for inherited-enabled objects.</summary>
        public bool AddAuthToSubfolders
        {
            // The checkbox exists only for folders with the add form shown. Reading or setting
            // this on an object, or with ShowAddForm off, dereferences null unless the Enable flag
            // is false.
            get
            {
                if (!_enableSubfoldersControls)
                {
                    return false;
                }

                return _addToSubfoldersCheck.Checked;
            }
            set
            {
                _addToSubfoldersCheck.Checked = value;
            }
        }

        /// <summary>
        /// The apply to substructure flag is set to deep scroll for inherited-enabled folders.</summary>
        public bool AddAuthToSubstructure
        {
            get
            {
                if (!_enableSubstructureControls)
                {
                    return false;
                }

                return _addToSubstructureCheck.Checked;
            }
        }

        /// <summary>
        /// In the adder field, the identification of the party is selected from the table of authorizations</summary>
        public string AddAuthParty
        {
            get
            {
                return _addParties.SelectedValue;
            }
        }

        /// <summary>
        /// The entry level is selected in the  entry field; read from table of authorizations.</summary>
        public int AddAuthLevel
        {
            get
            {
                // A qualification choice maps to level 0. Callers should check AddQualification
                // first, as AddAuth does.
                if (_addAccessLevels.SelectedValue.StartsWith("quali_"))
                {
                    return 0;
                }
                // Convert.ToInt32 throws FormatException if the value is neither numeric nor
                // prefixed.
                return Convert.ToInt32(_addAccessLevels.SelectedValue);
            }
        }

        /// <summary>
        /// The qualification selected in the input field (= the selected qualified access level).</summary>
        public IQualification AddQualification
        {
            get
            {
                if (!_addAccessLevels.SelectedValue.StartsWith("quali_"))
                {
                    return null;
                }
                return Repository.GetQualificationById(_addAccessLevels.SelectedValue.Substring("quali_".Length));
            }
        }

        /// <summary>
        /// For folders, the settings should be applied to all subfolders on removal.</summary>
        public bool RemoveAuthFromSubfolders
        {
            get
            {
                if (!_enableSubfoldersControls)
                {
                    return false;
                }

                return _removeFromSubfoldersCheck.Checked;
            }
        }

        /// <summary>
        /// For objects, the settings should be applied to all substructure on removal.</summary>
        public bool RemoveAuthFromSubstructure
        {
            get
            {
                if (!_enableSubstructureControls)
                {
                    return false;
                }

                return _removeFromSubstructureCheck.Checked;
            }
        }

        /// <summary>
        /// Custom access levels: the access levels configured for user view.
        /// Example: Annotator = 5, Approver = 10,...</summary>
        [Obsolete("Use configuration settings [ice.net/authorization/levels/level] and localization with component [Authorization] and prefix [AuthLevel_] instead.")]
        public List<AclCustomAuthLevel> CustomAuthLevels
        {
            get
            {
                return _customAuthLevels;
            }
        }

        /// <summary>
        /// List of qualifications for which the qualified access level can be used.
        /// </summary>
        public List<IQualification> Qualifications
        {
            get
            {
                return _qualifications;
            }
        }
        #endregion

        #region AddAuth
        /// <summary>
        /// Add a newly set up authorization or qualification.</summary>
        public void AddAuth()
        {
            // With the subfolder box checked, the grant goes through the recursive path, which
            // also covers the start folder, and the single-item path below is not run.
            if (ItemType == AuthorizedItemType.Folder && AddAuthToSubfolders)
            {
                AddAuthInSubfolders(Repository.GetFolder(ItemId));
                return;
            }

            // AddQualification looks the qualification up in the repository on each read, so this
            // path performs several lookups.
            if (AddQualification != null)
            {
                if (ItemType == AuthorizedItemType.Folder)
                {
                    Repository.AssignQualification(Repository.GetFolder(ItemId), AddAuthParty, AddQualification.Name);
                }
                else if (ItemType == AuthorizedItemType.Object)
                {
                    Repository.AssignQualification(Repository.GetObject(ItemId), AddAuthParty, AddQualification.Name);
                }
            }
            else
            {
                // When a qualification entry is selected, AddAuthLevel returns 0, so this branch
                // only runs for numeric levels.
                Repository.AddAuthorization(ItemType, ItemId, AddAuthParty, AddAuthLevel);
            }
        }

        /// <summary>
        /// Adds an authorization or qualification to all subfolders of the given folder.</summary>
        /// <param name="folder"></param>
        private void AddAuthInSubfolders(IFolder folder)
        {
            // Qualifications are only assigned when absent, but authorizations are added without
            // first checking for an existing one.
            if (AddQualification != null)
            {
                if (!Repository.HasQualification(folder, AddAuthParty, AddQualification.Name))
                {
                    Repository.AssignQualification(folder, AddAuthParty, AddQualification.Name);
                }
            }
            else
            {
                Repository.AddAuthorization(folder, AddAuthParty, AddAuthLevel);
            }
             
            // Child folders that fail CheckFolderAuthorization are not visited, and neither are
            // their descendants.
            foreach (IFolder f in folder.GetChildFolders())
            {
                if (CheckFolderAuthorization(f))
                {
                    AddAuthInSubfolders(f);
                }
            }
        }
        #endregion

        #region RemoveAuth
        /// <summary>
        /// Removes the authorization or qualification from the folder or object.</summary>
        public void RemoveAuth()
        {
            // With the subfolder box checked, removal runs recursively from the start folder
            // instead of through the single-item path.
            if (ItemType == AuthorizedItemType.Folder && RemoveAuthFromSubfolders)
            {
                RemoveAuthFromSubfolders_(Repository.GetFolder(ItemId));
                return;
            }

            foreach (string party in SelectedAuthorizedParties)
            {
                // Each selected party is removed from the current item. The keys come from the
                // checkboxes built in CreateChildControls.
                Repository.Database.AuthRemove(ItemType, ItemId, party);
            }

            foreach (Pair<string, string> qfset in SelectedQualificationAssignments)
            {
                if (ItemType == AuthorizedItemType.Folder)
                {
                    // Each selection pair is (qualification id, party id), the order used when
                    // _qualificationChecks was filled.
                    Repository.RemoveQualification(Repository.GetFolder(ItemId), Repository.GetPartyById(qfset.Second).Name, Repository.GetQualificationById(qfset.First).Name);
                }
                else if (ItemType == AuthorizedItemType.Object)
                {
                    Repository.RemoveQualification(Repository.GetObject(ItemId), Repository.GetPartyById(qfset.Second).Name, Repository.GetQualificationById(qfset.First).Name);
                }
            }
        }

        private void RemoveAuthFromSubfolders_(IFolder folder)
        {
            foreach (string party in SelectedAuthorizedParties)
            {
                Repository.Database.AuthRemove(AuthorizedItemType.Folder, folder.Id, party);
            }

            foreach (Pair<string, string> qfset in SelectedQualificationAssignments)
            {
                // The lookup is by name, and each pair is removed only where the folder still
                // holds it, so folders without that assignment are passed over.
                if (Repository.HasQualification(folder, Repository.GetPartyById(qfset.Second).Name, Repository.GetQualificationById(qfset.First).Name))
                {
                    Repository.RemoveQualification(folder, Repository.GetPartyById(qfset.Second).Name, Repository.GetQualificationById(qfset.First).Name);
                }
            }

            foreach (IFolder f in folder.GetChildFolders())
            {
                if (CheckFolderAuthorization(f))
                {
                    RemoveAuthFromSubfolders_(f);
                }
            }
        }
        #endregion

        #region ApplyAuths
        /// <summary>
        /// Copies the permissions of the current object to all folders in the substructure.</summary>
        public void ApplyAuths()
        {
            // Only folders are handled. For an object this method does nothing.
            if (ItemType == AuthorizedItemType.Folder)
            {
                // get all entries
                AuthorizationEntry[] authEntries =
                    Repository.GetAuthorizations(AuthorizedItemType.Folder, ItemId);
                
                Hashtable authSetEntries = new Hashtable();
                foreach (AuthorizationEntry entry in authEntries)
                {
                    // Hashtable.Add throws on a duplicate key, so this assumes the repository
                    // returns at most one entry per party for a folder.
                    authSetEntries.Add(entry.PartyId, entry.Authorization);
                }

                // The source authorizations and qualifications are read once and reused for the
                // whole subtree, so every descendant is aligned to the same snapshot.
                QualificationEntry[] qEntries = Repository.GetQualifications(Repository.GetFolder(ItemId));
                
                // put all for subfolders
                foreach (IFolder folder in Repository.GetFolder(ItemId).GetChildFolders())
                {
                    // The source folder itself is not changed here; only its children, and their
                    // children in turn, are aligned.
                    if (CheckFolderAuthorization(folder))
                    {
                        ApplyAuth_(folder, authSetEntries, qEntries);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the folder's direct authorizations match the source set, then recurses into child
        /// folders that pass CheckFolderAuthorization. Parties absent from the source lose their
        /// entry, parties with a different level get the source level, and parties missing on the
        /// folder are added. Example: the source has A=20 and B=10 and the folder has A=50 and C=5.
        /// C is removed, A is removed and re-added at 20, and B is added at 10.
        /// </summary>
        private void ApplyAuth_(IFolder folder, Hashtable authEntriesForFolder, QualificationEntry[] qEntries)
        {
            AuthorizationEntry[] authEntries =
                Repository.GetAuthorizations(AuthorizedItemType.Folder, folder.Id);

            Hashtable authSetEntries = new Hashtable();
            foreach (AuthorizationEntry entry in authEntries)
            {
                authSetEntries.Add(entry.PartyId, entry.Authorization);
            }

            ArrayList toAdd = new ArrayList();
            ArrayList toRemove = new ArrayList();

            foreach (string party in authSetEntries.Keys)
            {
                if (!authEntriesForFolder.Contains(party))
                {
                    toRemove.Add(party);
                }
                else
                {
                    // Both tables map a party id to its authorization level, so these casts rely
                    // on the values having been stored as int by the loops above.
                    int partyZahl = (int) authSetEntries[party];
                    int folderZahl = (int) authEntriesForFolder[party];
                    // A higher current level is removed before the source level is added again. A
                    // lower level is only added, with no removal, so the add is expected to raise
                    // the level in place.
                    if (partyZahl > folderZahl)
                    {
                        toAdd.Add(party);
                        toRemove.Add(party);
                    }
                    else if (partyZahl < folderZahl)
                    {
                        toAdd.Add(party);
                    }
                }
            }

            foreach (string partyId in authEntriesForFolder.Keys)
            {
                if (!authSetEntries.Contains(partyId))
                {
                    toAdd.Add(partyId);
                }
            }

            // All removals run before any adds, so a party listed in both lists ends up with the
            // source level and not with no entry.
            foreach (string partyId in toRemove)
            {
                Repository.Database.AuthRemove(AuthorizedItemType.Folder, folder.Id, partyId);
            }

            foreach (string partyId in toAdd)
            {
                // Every party in toAdd comes from the source table's keys, so this lookup always
                // finds a level.
                Repository.Database.AuthAdd(AuthorizedItemType.Folder, folder.Id, partyId,
                                            (int) authEntriesForFolder[partyId]);
            }
            
            // Qualifications are compared by qualification name and party name, not by id, so a
            // matching pair on the subfolder is kept as it is.
            foreach (QualificationEntry q in Repository.GetQualifications(folder))
            {
                if (!qEntries.Any(e => e.QualificationName == q.QualificationName
                                       && e.PartyName == q.PartyName))
                {
                    Repository.RemoveQualification(folder, q.PartyName, q.QualificationName);
                }
            }

            // assign qualifications 
            foreach (QualificationEntry q in qEntries)
            {
                // Checking first avoids assigning a pair the folder already holds.
                if (!Repository.HasQualification(folder, q.PartyName, q.QualificationName))
                {
                    Repository.AssignQualification(folder, q.PartyName, q.QualificationName);
                }
            }

            foreach (IFolder f in folder.GetChildFolders())
            {
                if (CheckFolderAuthorization(f))
                {
                    ApplyAuth_(f, authEntriesForFolder, qEntries);
                }
            }
        }
        #endregion

        /// <summary>
        /// Calls the RecurseFolder event handler to check if the folder shoud be recursed.
        /// Aborts recursion, if user has no permissions.
        /// </summary>
        /// <param name="folder">current folder to be checked</param>
        /// <returns></returns>
        private bool CheckFolderAuthorization(IFolder folder)
        {
            // A folder where the current user has authorization below 50 is skipped together with
            // its whole subtree, so add, remove and apply never reach folders beneath it.
            if (!Repository.HasAuthorization(folder, IceNetUserName, AuthorizationLevel.Administration))
                return false;

            EventHandler<AclRecurseFolderEventArgs> handler = (EventHandler<AclRecurseFolderEventArgs>)Events[RecurseFolderEventKey];

            if (handler != null)
            {
                AclRecurseFolderEventArgs eventArgs = new AclRecurseFolderEventArgs();
                eventArgs.Cancel = false;
                eventArgs.Folder = folder;

                // A handler can set Cancel to skip this folder and everything below it.
                handler(this, eventArgs);

                if (eventArgs.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Calls the DisplayParty event handler for every party (user, group, role) in the access table.
        /// </summary>
        /// <param name="party">Data of the user, group or role</param>
        /// <returns>The name of the user, group or role visible in the table.</returns>
        private string GetPartyDisplayNameForTable(IParty party)
        {
            string displayName = party.Name;

            // Without a handler the logon name is shown. With a handler, whatever PartyDisplayName
            // it leaves is used, which defaults to the logon name.
            if (this.DisplayParty != null)
            {
                DisplayPartyEventArgs args =
                    new DisplayPartyEventArgs(party is IGroup ? PartyType.Group :
                    party is IRole ? PartyType.Role : PartyType.User, party.Name);
                this.DisplayParty(this, args);
                displayName = args.PartyDisplayName;
            }

            return displayName;
        }

        /// <summary>
        /// Calls the DisplayParty event handler for every party (user, group, role) in the access table.
        /// </summary>
        /// <param name="entry">Data of the user, group or role</param>
        /// <returns>The name of the user, group or role visible in the table.</returns>
        private string GetPartyDisplayNameForTable(AuthorizationEntry entry)
        {
            string displayName = entry.PartyName;

            if (this.DisplayParty != null)
            {
                DisplayPartyEventArgs args =
                    new DisplayPartyEventArgs(entry.PartyType, entry.PartyName);
                this.DisplayParty(this, args);
                displayName = args.PartyDisplayName;
            }

            return displayName;
        }

        /// <summary>
        /// Returns the party icon displayed according to its type</summary>
        /// <param name="partyType">User type</param>
        /// <returns></returns>
        private string GetPartyTypeImage(PartyType partyType)
        {
            // Builds the name of an embedded resource. An unknown party type yields only the
            // prefix, with no file name.
            string imgName = "RaltaDor.IceNet.Web.UI.Images.";
            if (partyType == PartyType.Group)
            {
                imgName += "group.gif";
            }
            else if (partyType == PartyType.User)
            {
                imgName += "user.gif";
            }
            else if (partyType == PartyType.Role)
            {
                imgName += "role.png";
            }
            
            return imgName;
        }

        /// <summary>
        /// Represents the event arguments of the DisplayParty event.</summary>
        public class DisplayPartyEventArgs : EventArgs
        {
            /// <summary>
            /// Gets the type of the party.
            /// </summary>
            public PartyType PartyType { get; private set; }

            /// <summary>
            /// Gets the logon name of the party.
            /// </summary>
            public string PartyName { get; private set; }

            /// <summary>
            /// Gets or sets the display name of the party.
            /// </summary>
            public string PartyDisplayName { get; set; }

            /// <summary>
            /// Class constructor.
            /// </summary>
            /// <param name="partyType">Type of the party.</param>
            /// <param name="partyName">Logon name of the party.</param>
            public DisplayPartyEventArgs(PartyType partyType, string partyName)
            {
                PartyType = partyType;
                PartyName = partyName;

                // Default the display name to the logon name.
                PartyDisplayName = partyName;
            }
        }

        private class PartyComparer : IComparer<IParty>
        {
            public int Compare(IParty x, IParty y)
            {
                // Rank 0 is a group, 1 a role, and anything else 2, so users and unknown types
                // sort last.
                int partyRank1 = (x is IGroup ? 0 : (x is IRole ? 1 : 2));
                int partyRank2 = (y is IGroup ? 0 : (y is IRole ? 1 : 2));

                if (partyRank1 == partyRank2)
                {
                    // Uses culture-sensitive string comparison on the party name within the same
                    // rank.
                    return x.Name.CompareTo(y.Name);
                }
                return partyRank1.CompareTo(partyRank2);
            }
        }
    }
}
