using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// Base of the small create dialogs: a column of labelled fields with OK and Cancel. OK runs
    /// Apply (which calls the service); the dialog closes only when it succeeds, a service error is
    /// shown and the dialog stays open.
    /// </summary>
    public class FieldDialog : Form
    {
        private readonly TableLayoutPanel m_pFields = new TableLayoutPanel();
        private readonly Button m_pButtonOk = new Button();
        private readonly Button m_pButtonCancel = new Button();

        public FieldDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            Icon = Properties.Resources.App;

            // Two columns, so each label and its control added by AddField form one row.
            m_pFields.ColumnCount = 2;
            m_pFields.AutoSize = true;
            m_pFields.Dock = DockStyle.Top;
            m_pFields.Padding = new Padding(8);

            // Right-to-left flow: Cancel, added first, ends up rightmost with OK to its left.
            FlowLayoutPanel pButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(8) };
            m_pButtonCancel.Text = CL10nHelper.L10n("Button.Cancel");
            m_pButtonCancel.DialogResult = DialogResult.Cancel;
            m_pButtonOk.Text = CL10nHelper.L10n("Button.OK");
            // OK has no DialogResult of its own, so the form only closes when ButtonOk_Click sets
            // one after Apply succeeds.
            m_pButtonOk.Click += ButtonOk_Click;
            pButtons.Controls.Add(m_pButtonCancel);
            pButtons.Controls.Add(m_pButtonOk);
            Controls.Add(m_pFields);
            Controls.Add(pButtons);
            AcceptButton = m_pButtonOk;
            CancelButton = m_pButtonCancel;
            // The dialog takes its panels' size (Mono's auto-size leaves docked children out of a form's width).
            Load += (s, e) => ClientSize = new Size(Math.Max(m_pFields.PreferredSize.Width, pButtons.PreferredSize.Width), m_pFields.PreferredSize.Height + pButtons.PreferredSize.Height);
        }

        /// <summary>
        /// This default is null when no settings are configured. Dialogs that take a service assign
        /// it in their constructor, and they must do so before AddPackageChoice or any other
        /// service call there.
        /// </summary>
        protected IDataService Service { get; set; } = ControlsConfig.Settings?.DataService;

        protected T AddField<T>(string labelTextId, T control) where T : Control
        {
            // Fixed width, so every field lines up in the second column.
            control.Width = 260;
            m_pFields.Controls.Add(new Label { Text = CL10nHelper.L10n(labelTextId), AutoSize = true, Anchor = AnchorStyles.Left });
            m_pFields.Controls.Add(control);
            return control;
        }

        protected TextBox AddText(string labelTextId) => AddField(labelTextId, new TextBox());

        /// <summary>
        /// Selecting the first item means SelectedItem is null only when the list is empty; the
        /// Apply methods check for that.
        /// </summary>
        protected ComboBox AddChoice(string labelTextId, IEnumerable<object> items)
        {
            ComboBox pCombo = AddField(labelTextId, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            foreach (object item in items)
                pCombo.Items.Add(item);
            if (pCombo.Items.Count > 0)
                pCombo.SelectedIndex = 0;
            return pCombo;
        }

        protected ComboBox AddPackageChoice()
        {
            List<object> names = new List<object>();
            // A null service or a failed call leaves the list empty, so SelectedPackageName stays
            // null and Apply refuses.
            if (Service != null && Service.PackageGetList(out PackageInfo[] aPackages))
                foreach (PackageInfo package in aPackages)
                    names.Add(package.Name);
            // Ordinal order; the casts hold because the list holds only package names.
            names.Sort((a, b) => string.Compare((string)a, (string)b, StringComparison.Ordinal));
            return AddChoice("General.Package", names);
        }

        /// <summary>Does what the dialog is for; false keeps it open.</summary>
        protected virtual bool Apply() => true;

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Apply())
                    return;
            }
            catch (ServiceErrorException ex)
            {
                MessageBox.Show(this, Convert.ToString(ex.ServiceResult[Common.CFaultCodes.s_ErrorMessage]), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>Adds a key to a folder or an object.</summary>
    public class NewKeyDialog : FieldDialog
    {
        private readonly TextBox m_pKey;

        public NewKeyDialog()
        {
            Text = CL10nHelper.L10n("ContextMenu.CreateKey");
            m_pKey = AddText("General.Key");
        }

        public UI.ItemType ItemType { get; set; }
        public string ItemId { get; set; }

        protected override bool Apply()
        {
            // A key that is empty or only whitespace keeps the dialog open without a message; the
            // trimmed text is what gets stored.
            if (m_pKey.Text.Trim().Length == 0)
                return false;
            return ItemType == UI.ItemType.Folder ? Service.FolderCreateKey(ItemId, m_pKey.Text.Trim()) : Service.ObjectCreateKey(ItemId, m_pKey.Text.Trim());
        }
    }

    /// <summary>Creates a policy class.</summary>
    public class PolicyClassCreateDialog : FieldDialog
    {
        private readonly TextBox m_pName, m_pDisplayName, m_pDescription;
        public PolicyClassInfo m_pPolicyClassInfo;

        public PolicyClassCreateDialog()
        {
            Text = CL10nHelper.L10n("General.PolicyClass");
            m_pName = AddText("General.Name");
            m_pDisplayName = AddText("General.DisplayName");
            m_pDescription = AddText("General.Description");
        }

        protected override bool Apply()
        {
            string id = Service.PolicyClassCreate(m_pName.Text, m_pDisplayName.Text, m_pDescription.Text);
            // A null id means the create failed. On success the created class is read back into
            // the public field for the caller.
            return id != null && Service.PolicyClassGetById(id, out m_pPolicyClassInfo);
        }
    }

    /// <summary>Creates a policy of a policy class.</summary>
    public class PolicyCreateDialog : FieldDialog
    {
        private readonly TextBox m_pName, m_pDescription;
        private readonly ComboBox m_pPolicyClass;
        public PolicyInfo m_pPolicyInfo;

        public PolicyCreateDialog(IDataService pService)
        {
            Service = pService;
            Text = CL10nHelper.L10n("General.Policy");
            m_pName = AddText("General.Name");
            m_pDescription = AddText("General.Description");
            List<object> classes = new List<object>();
            if (Service.PolicyClassGetList(out PolicyClassInfo[] aClasses))
                foreach (PolicyClassInfo policyClass in aClasses)
                    classes.Add(new ListSelectDialogEntry(policyClass.Name, policyClass.Id));
            m_pPolicyClass = AddChoice("General.PolicyClass", classes);
        }

        protected override bool Apply()
        {
            if (m_pPolicyClass.SelectedItem == null)
                return false;
            string id = Service.PolicyCreate(m_pName.Text, m_pDescription.Text, (string)((ListSelectDialogEntry)m_pPolicyClass.SelectedItem).Value);
            return id != null && Service.PolicyGetById(id, out m_pPolicyInfo);
        }
    }

    /// <summary>Creates a package.</summary>
    public class PackageCreateDialog : FieldDialog
    {
        private readonly TextBox m_pName, m_pDisplayName, m_pDescription, m_pVersion;

        public PackageCreateDialog(IDataService pService)
        {
            Service = pService;
            Text = CL10nHelper.L10n("General.Package");
            m_pName = AddText("General.Name");
            m_pDisplayName = AddText("General.DisplayName");
            m_pDescription = AddText("General.Description");
            m_pVersion = AddText("General.Version");
            // Prefilled default version; the user may change it.
            m_pVersion.Text = "1.0";
        }

        public PackageInfo Package { get; private set; }

        protected override bool Apply()
        {
            if (!Service.PackageCreate(m_pName.Text, m_pDisplayName.Text, m_pDescription.Text, m_pVersion.Text, out string id))
                return false;
            Service.PackageGetInfo(id, out PackageInfo package);
            Package = package;
            return true;
        }
    }

    /// <summary>Creates an attribute type in a package.</summary>
    public class AttrTypeCreateDialog : FieldDialog
    {
        private readonly ComboBox m_pPackage, m_pValueType;
        private readonly TextBox m_pName, m_pDisplayName, m_pDescription, m_pUnit, m_pRangeSpec;

        public AttrTypeCreateDialog(IDataService pService)
        {
            Service = pService;
            Text = CL10nHelper.L10n("General.AttributeType");
            m_pPackage = AddPackageChoice();
            m_pName = AddText("General.Name");
            m_pDisplayName = AddText("General.DisplayName");
            m_pDescription = AddText("General.Description");
            m_pValueType = AddChoice("General.Type", new object[] { AttrValueType.String, AttrValueType.Enum, AttrValueType.Bool, AttrValueType.Integer, AttrValueType.Real, AttrValueType.DateTime });
            m_pUnit = AddText("General.Unit");
            m_pRangeSpec = AddText("General.Range");
        }

        public string SelectedPackageName
        {
            get { return (string)m_pPackage.SelectedItem; }
            set { if (value != null) m_pPackage.SelectedItem = value; }
        }

        public AttrTypeInfo AttributeType { get; private set; }

        protected override bool Apply()
        {
            // The service takes the package id, so the chosen name is resolved first.
            if (SelectedPackageName == null || !Service.PackageGetInfoByName(SelectedPackageName, out PackageInfo package))
                return false;
            if (!Service.AttrTypeCreate(m_pName.Text, m_pDisplayName.Text, m_pDescription.Text, m_pUnit.Text, m_pRangeSpec.Text, package.Id, (AttrValueType)m_pValueType.SelectedItem, out string id))
                return false;
            Service.AttrTypeGetInfo(id, out AttrTypeInfo attrType);
            AttributeType = attrType;
            return true;
        }
    }

    /// <summary>Creates an object type in a package, optionally as a sub type of another.</summary>
    public class ObjectTypeCreateDialog : FieldDialog
    {
        private readonly string m_superTypeId;
        private readonly ComboBox m_pPackage;
        private readonly TextBox m_pName, m_pDisplayName, m_pDescription;
        private readonly CheckBox m_pAbstract, m_pBulk;

        public ObjectTypeCreateDialog(IDataService pService, string superTypeId)
        {
            Service = pService;
            m_superTypeId = superTypeId;
            Text = CL10nHelper.L10n("General.ObjectType");
            m_pPackage = AddPackageChoice();
            m_pName = AddText("General.Name");
            m_pDisplayName = AddText("General.DisplayName");
            m_pDescription = AddText("General.Description");
            m_pAbstract = AddField("General.IsAbstract", new CheckBox());
            m_pBulk = AddField("General.IsBulk", new CheckBox());
        }

        public string SelectedPackageName
        {
            get { return (string)m_pPackage.SelectedItem; }
            set { if (value != null) m_pPackage.SelectedItem = value; }
        }

        public ObjectTypeInfo ObjectType { get; private set; }

        protected override bool Apply()
        {
            if (SelectedPackageName == null || !Service.PackageGetInfoByName(SelectedPackageName, out PackageInfo package))
                return false;
            if (!Service.ObjTypeCreate(m_pName.Text, m_pDisplayName.Text, m_pDescription.Text, m_pAbstract.Checked, m_pBulk.Checked, package.Id, out ObjectTypeInfo objType))
                return false;
            // The super type link needs the new type's id, so it can only be added after the
            // create.
            if (m_superTypeId != null)
                Service.ObjTypeAddSupertype(objType.Id, m_superTypeId);
            ObjectType = objType;
            return true;
        }
    }

    /// <summary>Creates a relationship type in a package.</summary>
    public class RelTypeCreateDialog : FieldDialog
    {
        private readonly ComboBox m_pPackage, m_pCardinalityFrom, m_pCardinalityTo;
        private readonly TextBox m_pName, m_pDisplayName, m_pDescription, m_pRoleFrom, m_pRoleTo;

        public RelTypeCreateDialog(IDataService pService)
        {
            Service = pService;
            Text = CL10nHelper.L10n("General.RelationshipType");
            m_pPackage = AddPackageChoice();
            m_pName = AddText("General.Name");
            m_pDisplayName = AddText("General.DisplayName");
            m_pDescription = AddText("General.Description");
            m_pRoleFrom = AddText("General.RoleFrom");
            m_pRoleTo = AddText("General.RoleTo");
            object[] cardinalities = { "0..n", "1..n", "0..1", "1", "Aggregation" };
            m_pCardinalityFrom = AddChoice("General.CardinalityFrom", cardinalities);
            m_pCardinalityTo = AddChoice("General.CardinalityTo", cardinalities);
        }

        public string SelectedPackageName
        {
            get { return (string)m_pPackage.SelectedItem; }
            set { if (value != null) m_pPackage.SelectedItem = value; }
        }

        public RelTypeInfo RelationshipType { get; private set; }

        protected override bool Apply()
        {
            if (SelectedPackageName == null)
                return false;
            if (!Service.RelTypeCreate(m_pName.Text, m_pDisplayName.Text, m_pDescription.Text, m_pRoleFrom.Text, m_pRoleTo.Text,
                    Utils.MapCardinality.GetCardinalityFromDisplayValue((string)m_pCardinalityFrom.SelectedItem),
                    Utils.MapCardinality.GetCardinalityFromDisplayValue((string)m_pCardinalityTo.SelectedItem), SelectedPackageName, out string id))
                return false;
            Service.RelTypeGetInfo(id, out RelTypeInfo relType);
            RelationshipType = relType;
            return true;
        }
    }

    /// <summary>Creates a number range.</summary>
    public class NumberRangeCreateDialog : FieldDialog
    {
        private readonly TextBox m_pName, m_pDisplayName, m_pDescription;
        private readonly Common.Controls.NumericTextBox m_pMin, m_pMax;

        public NumberRangeCreateDialog()
        {
            Text = CL10nHelper.L10n("General.NumberRange");
            m_pName = AddText("General.Name");
            m_pDisplayName = AddText("General.DisplayName");
            m_pDescription = AddText("General.Description");
            // Both bounds accept up to long.MaxValue; the upper one starts at that value.
            m_pMin = AddField("General.Minimum", new Common.Controls.NumericTextBox { Maximum = long.MaxValue });
            m_pMax = AddField("General.Maximum", new Common.Controls.NumericTextBox { Maximum = long.MaxValue });
            m_pMax.Value = long.MaxValue;
        }

        public NumberRangeInfo NumberRangeInfo { get; private set; }

        protected override bool Apply()
        {
            // An empty field yields null: an empty minimum becomes 0 and an empty maximum
            // long.MaxValue.
            if (!Service.NumberRangeCreate(m_pName.Text, m_pDisplayName.Text, m_pDescription.Text, (long)(m_pMin.Value ?? 0), (long)(m_pMax.Value ?? long.MaxValue), out string id))
                return false;
            Service.NumberRangeGetInfo(id, out NumberRangeInfo info);
            NumberRangeInfo = info;
            return true;
        }
    }

    /// <summary>Asks for the name (and vault) a new file object (a chart) is saved under.</summary>
    public class ObjectGetNameDialog : FieldDialog
    {
        private readonly TextBox m_pName;
        private readonly ComboBox m_pVault;

        public ObjectGetNameDialog()
        {
            Text = CL10nHelper.L10n("General.Name");
            m_pName = AddText("General.Name");
            List<object> vaults = new List<object>();
            // Uses the default service from the settings, since this dialog takes none; without it
            // the vault list is empty and VaultName is null.
            if (Service != null && Service.VaultGetList(out VaultInfo[] aVaults))
                foreach (VaultInfo vault in aVaults)
                    vaults.Add(vault.Name);
            m_pVault = AddChoice("General.Vault", vaults);
        }

        public string ObjectName
        {
            get { return m_pName.Text; }
            set { m_pName.Text = value; }
        }

        public string VaultName => (string)m_pVault.SelectedItem;

        /// <summary>
        /// A name that is empty or only whitespace keeps the dialog open.
        /// </summary>
        protected override bool Apply() => ObjectName.Trim().Length > 0;
    }

    /// <summary>Asks for the name and description of a new object.</summary>
    public class ObjectCreateDialog : FieldDialog
    {
        public TextBox m_pName;
        public TextBox m_pDescr;

        public ObjectCreateDialog()
        {
            Text = CL10nHelper.L10n("General.Object");
            m_pName = AddText("General.Name");
            m_pDescr = AddText("General.Description");
        }

        protected override bool Apply() => m_pName.Text.Trim().Length > 0;
    }

    /// <summary>Picks a date and time.</summary>
    public class DateTimePickerDialog : FieldDialog
    {
        private readonly DateTimePicker m_pPicker;

        public DateTimePickerDialog()
        {
            Text = CL10nHelper.L10n("General.Date");
            // Shows 24-hour time with seconds.
            m_pPicker = AddField("General.Date", new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss" });
        }

        public DateTime Value
        {
            get { return m_pPicker.Value; }
            // DateTimePicker throws ArgumentOutOfRangeException for values outside its
            // MinDate..MaxDate.
            set { m_pPicker.Value = value; }
        }
    }

    /// <summary>Chooses one relationship type (items of comboBoxSelection are RelComboItem).</summary>
    public class RelTypeSelectDialog : FieldDialog
    {
        public ComboBox comboBoxSelection;

        public RelTypeSelectDialog()
        {
            Text = CL10nHelper.L10n("General.RelationshipType");
            // Items are supplied by the caller; OK is refused until one is selected.
            comboBoxSelection = AddField("General.RelationshipType", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
        }

        protected override bool Apply() => comboBoxSelection.SelectedItem != null;
    }

    /// <summary>Asks whether a file is opened for editing (checked out) or only viewed.</summary>
    public class FileCheckoutQueryDialog : FieldDialog
    {
        private readonly RadioButton m_pEdit, m_pView;

        public FileCheckoutQueryDialog()
        {
            Text = CL10nHelper.L10n("General.File");
            // Both radio buttons share the fields panel, so they are exclusive; Edit is the
            // default.
            m_pEdit = AddField("ContextMenu.Edit", new RadioButton { Checked = true });
            m_pView = AddField("ContextMenu.View", new RadioButton());
        }

        public bool EditModeSelected => m_pEdit.Checked;
    }

    /// <summary>An entry of a choice list: the text shown and the value behind it.</summary>
    public class ListSelectDialogEntry
    {
        public ListSelectDialogEntry(string text, object value) { Text = text; Value = value; }
        public string Text { get; }
        public object Value { get; }
        /// <summary>
        /// This text is what ComboBox and CheckedListBox display for the entry.
        /// </summary>
        public override string ToString() => Text;
    }
}
