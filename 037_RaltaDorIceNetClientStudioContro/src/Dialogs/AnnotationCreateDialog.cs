/*
 * A Windows Forms dialog that collects a target, an annotation type, a package, a name and a
 * description, then asks the data service to create an annotation from them. The constructor fills
 * the target-type list, loads the package list into a combo box and a name-keyed dictionary, and,
 * when ids are passed in, locks and presets the package and target. The selection sub-dialogs
 * write the shared fields m_targetId, m_targetType and m_pSelectedObjType. The Create handler
 * validates those fields and the package text, calls the service, stores the result in
 * CreatedAnnotation and sets DialogResult to OK.
 */
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    public class AnnotationCreateDialog : Form
    {
        /// <summary>
        /// Used to list packages, to look up target names and to create the annotation. It is null
        /// when the parameterless constructor is used.
        /// </summary>
        private readonly IDataService m_pService;

        /// <summary>
        /// Holds the id of the chosen target. The constructor or TargetSelected sets it, and while
        /// it is null the Create handler refuses to proceed.
        /// </summary>
        private string m_targetId;
        /// <summary>
        /// Always paired with m_targetId. Its value decides which service call is passed that id.
        /// </summary>
        private AnnotationTargetType m_targetType;
        /// <summary>
        /// Written only by AnnotationTypeSelected. The Create handler reads its Id to decide
        /// whether an annotation type has been chosen.
        /// </summary>
        private ObjectTypeInfo m_pSelectedObjType;

        /// <summary>
        /// Maps the package names shown in comboBoxPackage back to their PackageInfo. ToDictionary
        /// throws if two packages share a name.
        /// </summary>
        private IDictionary<string, PackageInfo> m_aPackages;


        #region Ui fields

        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label labelTarget;
        private System.Windows.Forms.TextBox textBoxTargetName;
        private System.Windows.Forms.ComboBox comboBoxTargetType;
        private System.Windows.Forms.Button buttonSelectTarget;
        private System.Windows.Forms.Label labelPackage;
        private System.Windows.Forms.Label labelAnnotationName;
        private System.Windows.Forms.TextBox textBoxAnnotationName;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Button buttonCreate;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSelectAnnotationType;
        private System.Windows.Forms.TextBox textBoxAnnotationTypeName;
        private System.Windows.Forms.Label labelAnnotationType;
        private System.Windows.Forms.ComboBox comboBoxPackage;
        private System.Windows.Forms.Button buttonSelectContainerPackage;

        /// <summary>
        /// Hidden keeps the designer from serializing this value. The setter goes through
        /// AnnotationTypeSelected, so the type name text box stays in step with the field.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ObjectTypeInfo AnnotationObjType
        {
            get => m_pSelectedObjType;
            set => AnnotationTypeSelected(value);
        }

        /// <summary>
        /// Set only after the service call in buttonCreate_Click, just before DialogResult becomes
        /// OK.
        /// </summary>
        public AnnotationInfo CreatedAnnotation { get; private set; }

        #endregion

        #endregion


        /// <summary>
        /// Passes a null service, so the main constructor returns once the target types are listed.
        /// No packages load, and m_aPackages stays null.
        /// </summary>
        public AnnotationCreateDialog() : this(null, null, null, AnnotationTargetType.ObjType)
        {
        }

        /// <summary>
        /// packageId and targetId are optional. A non-null value presets the matching input and
        /// disables the control that would change it.
        /// </summary>
        public AnnotationCreateDialog(IDataService service, string packageId, string targetId,
            AnnotationTargetType targetType)
        {
            InitializeComponent();

            Icon = global::RaltaDor.IceNet.Client.Studio.Controls.Properties.Resources.App;

            m_pService = service;

            m_targetId = targetId;
            m_targetType = targetType;

            // fill combo box
            comboBoxTargetType.Items.Add(AnnotationTargetType.ObjType);
            // The designer makes this combo a disabled DropDownList, so it only displays the type.
            // Code sets the type through SelectedItem.
            comboBoxTargetType.Items.Add(AnnotationTargetType.ObjAttrDef);
            comboBoxTargetType.Items.Add(AnnotationTargetType.RelType);
            comboBoxTargetType.Items.Add(AnnotationTargetType.RelAttrDef);
            comboBoxTargetType.Items.Add(AnnotationTargetType.AttrType);
            comboBoxTargetType.Items.Add(AnnotationTargetType.Package);

            // Everything below needs the service, including the package list and the target
            // summary.
            if (service == null)
            {
                return;
            }

            service.PackageGetList(out var aPackages);

            // fill combo box
            comboBoxPackage.Items.AddRange(aPackages.Select(p => p.Name)
                .ToArray<object>());
            // Keyed by the same Name strings that were added to the combo, so typed or selected
            // text can be resolved to a package.
            m_aPackages = aPackages.ToDictionary(p => p.Name);

            // package given: lock combo and set package
            if (packageId != null)
            {
                comboBoxPackage.Enabled = false;
                // The combo holds names, not PackageInfo objects, so the package whose Id matches
                // is found first and its Name is selected.
                comboBoxPackage.SelectedItem = m_aPackages.Values.FirstOrDefault(p => p.Id == packageId)
                    .Name;
            }

            // target given: lock target selection and set target
            if (targetId != null)
            {
                // The type combo is already disabled, so this locks the target completely once it
                // has been given.
                buttonSelectTarget.Enabled = false;
                comboBoxTargetType.SelectedItem = targetType;
                textBoxTargetName.Text = GetTargetSummary(targetId, targetType);
            }
        }

        /// <summary>
        /// Each target type has its own service lookup. Only the Name of the returned info is kept.
        /// Any other enum value throws ArgumentException.
        /// </summary>
        private string GetTargetSummary(string targetId, AnnotationTargetType targetType)
        {
            string summary;
            switch (targetType)
            {
                case AnnotationTargetType.AttrType:
                    m_pService.AttrTypeGetInfo(targetId, out var attrTypeInfo);
                    summary = attrTypeInfo.Name;
                    break;
                case AnnotationTargetType.Package:
                    m_pService.PackageGetInfo(targetId, out var packageInfo);
                    summary = packageInfo.Name;
                    break;
                case AnnotationTargetType.ObjType:
                    m_pService.ObjTypeGetInfo(targetId, out var objTypeInfo);
                    summary = objTypeInfo.Name;
                    break;
                case AnnotationTargetType.RelType:
                    m_pService.RelTypeGetInfo(targetId, out var relTypeInfo);
                    summary = relTypeInfo.Name;
                    break;
                case AnnotationTargetType.ObjAttrDef:
                    m_pService.AttrDefGetInfo(targetId, out var attrDefInfo);
                    summary = attrDefInfo.Name;
                    break;
                case AnnotationTargetType.RelAttrDef:
                    m_pService.RelAttrDefGetInfo(targetId, out var relAttrDefInfo);
                    summary = relAttrDefInfo.Name;
                    break;
                default:
                    throw new ArgumentException($"{targetType} is not a valid annotation target");
            }

            return summary;
        }

        /// <summary>
        /// The checks run in this order: package text present, package known, annotation type
        /// chosen, target chosen. Each failure shows a warning and returns, leaving the dialog open
        /// so the user can correct the input.
        /// </summary>
        private void buttonCreate_Click(object sender, EventArgs e)
        {
            // validate inputs
            var packageName = comboBoxPackage.Text;
            if (string.IsNullOrWhiteSpace(packageName))
            {
                MessageBox.Show(this,
                    string.Format("Package is mandatory"),
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // Free text is allowed in the combo, so the name may not match a loaded package. For
            // example, typing "X" when no package is named "X" shows the PackageDoesNotExist
            // message with "X" filled in.
            if (!m_aPackages.TryGetValue(packageName, out var packageInfo))
            {
                MessageBox.Show(this,
                    string.Format(CL10nHelper.L10n("ErrorMsg.PackageDoesNotExist"), comboBoxPackage.Text),
                    CL10nHelper.L10n("Title.PackageNotFound"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            if (m_pSelectedObjType.Id == null)
            {
                MessageBox.Show(this,
                    "Annotation type is mandatory",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            if (m_targetId == null)
            {
                MessageBox.Show(this,
                    "Target is mandatory",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }
            // The package is sent by its Id, taken from the dictionary entry, not by its displayed
            // name.
            m_pService.AnnotationTargetCreateAnnotation(m_targetType, m_targetId, m_pSelectedObjType.Id,
                textBoxAnnotationName.Text, textBoxDescription.Text, packageInfo.Id, out var annotationInfo);
            CreatedAnnotation = annotationInfo;
            // Setting DialogResult on a modal form closes it. The caller then reads
            // CreatedAnnotation.
            DialogResult = DialogResult.OK;
        }

        private void buttonSelectAnnotationType_Click(object sender, EventArgs e)
        {
            var objTypeSelectDialog = new ObjTypeSelectDialog();
            // The generic object-type picker is reused here with a caption for annotation types.
            objTypeSelectDialog.Text = "Select annotation type";

            // If the picker is cancelled, any earlier selection stays in place.
            if (objTypeSelectDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            AnnotationTypeSelected(objTypeSelectDialog.ObjectTypeInfo);
        }

        private void AnnotationTypeSelected(ObjectTypeInfo selectedObjectTypeInfo)
        {
            m_pSelectedObjType = selectedObjectTypeInfo;
            textBoxAnnotationTypeName.Text = m_pSelectedObjType.Name;
        }

        private void buttonSelectTarget_Click(object sender, EventArgs e)
        {
            // The user chooses both the target type and the target itself in this dialog.
            var dialog = new AnnotationTargetSelectDialog();

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            TargetSelected(dialog.TargetInfo);
        }

        /// <summary>
        /// The type is stored first. The switch then unwraps the info that matches that type,
        /// keeping its Id and Name. The text box and the disabled type combo are then updated to
        /// show the new target.
        /// </summary>
        private void TargetSelected(AnnotationTargetSelectDialog.UiAnnotationTargetInfo targetInfo)
        {
            m_targetType = targetInfo.TargetType;

            string name;
            switch (targetInfo.TargetType)
            {
                case AnnotationTargetType.AttrType:
                    var attrTypeInfo = targetInfo.AsAttrTypeInfo();
                    m_targetId = attrTypeInfo.Id;
                    name = attrTypeInfo.Name;
                    break;
                case AnnotationTargetType.Package:
                    var packageInfo = targetInfo.AsPackageInfo();
                    m_targetId = packageInfo.Id;
                    name = packageInfo.Name;
                    break;
                case AnnotationTargetType.ObjType:
                    var objTypeInfo = targetInfo.AsObjTypeInfo();
                    m_targetId = objTypeInfo.Id;
                    name = objTypeInfo.Name;
                    break;
                case AnnotationTargetType.RelType:
                    var relTypeInfo = targetInfo.AsRelTypeInfo();
                    m_targetId = relTypeInfo.Id;
                    name = relTypeInfo.Name;
                    break;
                case AnnotationTargetType.ObjAttrDef:
                    var attrDefInfo = targetInfo.AsObjAttrDefInfo();
                    m_targetId = attrDefInfo.Id;
                    name = attrDefInfo.Name;
                    break;
                case AnnotationTargetType.RelAttrDef:
                    var relAttrDefInfo = targetInfo.AsRelAttrDefInfo();
                    m_targetId = relAttrDefInfo.Id;
                    name = relAttrDefInfo.Name;
                    break;
                default:
                    throw new ArgumentException($"{m_targetType} is not a valid annotation target");
            }

            textBoxTargetName.Text = name;
            comboBoxTargetType.SelectedItem = m_targetType;
        }

        private void buttonSelectContainerPackage_Click(object sender, EventArgs e)
        {
            var packageSelectDialog = new PackageSelectDialog();
            if (packageSelectDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Selects the package by name, because the combo items are names.
            comboBoxPackage.SelectedItem = packageSelectDialog.SelectedPackage.Name;
        }

        /// <summary>
        /// components holds designer-created parts that need disposing along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Lays out the controls and wires the Click handlers. AcceptButton makes Enter run Create.
        /// Cancel's DialogResult together with CancelButton makes Esc close the dialog without
        /// creating anything. The target name box is read-only, so a target can be set only through
        /// code.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTarget = new System.Windows.Forms.Label();
            this.textBoxTargetName = new System.Windows.Forms.TextBox();
            this.comboBoxTargetType = new System.Windows.Forms.ComboBox();
            this.buttonSelectTarget = new System.Windows.Forms.Button();
            this.labelPackage = new System.Windows.Forms.Label();
            this.labelAnnotationName = new System.Windows.Forms.Label();
            this.textBoxAnnotationName = new System.Windows.Forms.TextBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.buttonCreate = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSelectAnnotationType = new System.Windows.Forms.Button();
            this.textBoxAnnotationTypeName = new System.Windows.Forms.TextBox();
            this.labelAnnotationType = new System.Windows.Forms.Label();
            this.comboBoxPackage = new System.Windows.Forms.ComboBox();
            this.buttonSelectContainerPackage = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelTarget
            // 
            this.labelTarget.AutoSize = true;
            this.labelTarget.Location = new System.Drawing.Point(12, 9);
            this.labelTarget.Name = "labelTarget";
            this.labelTarget.Size = new System.Drawing.Size(38, 13);
            this.labelTarget.TabIndex = 0;
            this.labelTarget.Text = "Target";
            // 
            // textBoxTargetName
            // 
            this.textBoxTargetName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTargetName.Location = new System.Drawing.Point(12, 58);
            this.textBoxTargetName.Name = "textBoxTargetName";
            this.textBoxTargetName.ReadOnly = true;
            this.textBoxTargetName.Size = new System.Drawing.Size(435, 20);
            this.textBoxTargetName.TabIndex = 2;
            // 
            // comboBoxTargetType
            // 
            this.comboBoxTargetType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxTargetType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTargetType.Enabled = false;
            this.comboBoxTargetType.FormattingEnabled = true;
            this.comboBoxTargetType.Location = new System.Drawing.Point(12, 28);
            this.comboBoxTargetType.Name = "comboBoxTargetType";
            this.comboBoxTargetType.Size = new System.Drawing.Size(435, 21);
            this.comboBoxTargetType.TabIndex = 1;
            // 
            // buttonSelectTarget
            // 
            this.buttonSelectTarget.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelectTarget.Location = new System.Drawing.Point(355, 86);
            this.buttonSelectTarget.Name = "buttonSelectTarget";
            this.buttonSelectTarget.Size = new System.Drawing.Size(92, 23);
            this.buttonSelectTarget.TabIndex = 3;
            this.buttonSelectTarget.Text = "Select ...";
            this.buttonSelectTarget.UseVisualStyleBackColor = true;
            this.buttonSelectTarget.Click += new System.EventHandler(this.buttonSelectTarget_Click);
            // 
            // labelPackage
            // 
            this.labelPackage.AutoSize = true;
            this.labelPackage.Location = new System.Drawing.Point(12, 181);
            this.labelPackage.Name = "labelPackage";
            this.labelPackage.Size = new System.Drawing.Size(50, 13);
            this.labelPackage.TabIndex = 7;
            this.labelPackage.Text = "Package";
            // 
            // labelAnnotationName
            // 
            this.labelAnnotationName.AutoSize = true;
            this.labelAnnotationName.Location = new System.Drawing.Point(12, 246);
            this.labelAnnotationName.Name = "labelAnnotationName";
            this.labelAnnotationName.Size = new System.Drawing.Size(87, 13);
            this.labelAnnotationName.TabIndex = 10;
            this.labelAnnotationName.Text = "Annotation name";
            // 
            // textBoxAnnotationName
            // 
            this.textBoxAnnotationName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxAnnotationName.Location = new System.Drawing.Point(12, 266);
            this.textBoxAnnotationName.Name = "textBoxAnnotationName";
            this.textBoxAnnotationName.Size = new System.Drawing.Size(435, 20);
            this.textBoxAnnotationName.TabIndex = 11;
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDescription.Location = new System.Drawing.Point(12, 310);
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(435, 20);
            this.textBoxDescription.TabIndex = 13;
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new System.Drawing.Point(9, 291);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(60, 13);
            this.labelDescription.TabIndex = 12;
            this.labelDescription.Text = "Description";
            // 
            // buttonCreate
            // 
            this.buttonCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreate.Location = new System.Drawing.Point(291, 360);
            this.buttonCreate.Name = "buttonCreate";
            this.buttonCreate.Size = new System.Drawing.Size(75, 23);
            this.buttonCreate.TabIndex = 14;
            this.buttonCreate.Text = "Create";
            this.buttonCreate.UseVisualStyleBackColor = true;
            this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(372, 360);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 15;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonSelectAnnotationType
            // 
            this.buttonSelectAnnotationType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelectAnnotationType.Location = new System.Drawing.Point(412, 139);
            this.buttonSelectAnnotationType.Name = "buttonSelectAnnotationType";
            this.buttonSelectAnnotationType.Size = new System.Drawing.Size(35, 22);
            this.buttonSelectAnnotationType.TabIndex = 6;
            this.buttonSelectAnnotationType.Text = "...";
            this.buttonSelectAnnotationType.UseVisualStyleBackColor = true;
            this.buttonSelectAnnotationType.Click += new System.EventHandler(this.buttonSelectAnnotationType_Click);
            // 
            // textBoxAnnotationTypeName
            // 
            this.textBoxAnnotationTypeName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxAnnotationTypeName.Location = new System.Drawing.Point(12, 141);
            this.textBoxAnnotationTypeName.Name = "textBoxAnnotationTypeName";
            this.textBoxAnnotationTypeName.Size = new System.Drawing.Size(394, 20);
            this.textBoxAnnotationTypeName.TabIndex = 5;
            // 
            // labelAnnotationType
            // 
            this.labelAnnotationType.AutoSize = true;
            this.labelAnnotationType.Location = new System.Drawing.Point(12, 122);
            this.labelAnnotationType.Name = "labelAnnotationType";
            this.labelAnnotationType.Size = new System.Drawing.Size(81, 13);
            this.labelAnnotationType.TabIndex = 4;
            this.labelAnnotationType.Text = "Annotation type";
            // 
            // comboBoxPackage
            // 
            this.comboBoxPackage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxPackage.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxPackage.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxPackage.DisplayMember = "Name";
            this.comboBoxPackage.Location = new System.Drawing.Point(12, 201);
            this.comboBoxPackage.Name = "comboBoxPackage";
            this.comboBoxPackage.Size = new System.Drawing.Size(394, 21);
            this.comboBoxPackage.TabIndex = 8;
            // 
            // buttonSelectContainerPackage
            // 
            this.buttonSelectContainerPackage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelectContainerPackage.Location = new System.Drawing.Point(412, 200);
            this.buttonSelectContainerPackage.Name = "buttonSelectContainerPackage";
            this.buttonSelectContainerPackage.Size = new System.Drawing.Size(35, 22);
            this.buttonSelectContainerPackage.TabIndex = 9;
            this.buttonSelectContainerPackage.Text = "...";
            this.buttonSelectContainerPackage.UseVisualStyleBackColor = true;
            this.buttonSelectContainerPackage.Click += new System.EventHandler(this.buttonSelectContainerPackage_Click);
            // 
            // AnnotationCreateDialog
            // 
            this.AcceptButton = this.buttonCreate;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(459, 395);
            this.Controls.Add(this.buttonSelectContainerPackage);
            this.Controls.Add(this.comboBoxPackage);
            this.Controls.Add(this.buttonSelectAnnotationType);
            this.Controls.Add(this.textBoxAnnotationTypeName);
            this.Controls.Add(this.labelAnnotationType);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonCreate);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.textBoxAnnotationName);
            this.Controls.Add(this.labelAnnotationName);
            this.Controls.Add(this.labelPackage);
            this.Controls.Add(this.buttonSelectTarget);
            this.Controls.Add(this.comboBoxTargetType);
            this.Controls.Add(this.textBoxTargetName);
            this.Controls.Add(this.labelTarget);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(475, 434);
            this.Name = "AnnotationCreateDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create Annotation";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
