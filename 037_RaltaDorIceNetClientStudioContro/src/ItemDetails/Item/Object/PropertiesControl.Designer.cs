namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Object
{
    partial class PropertiesControl 
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pLabelID = new System.Windows.Forms.Label();
            this.m_pTextBoxID = new System.Windows.Forms.TextBox();
            this.m_pLabelName = new System.Windows.Forms.Label();
            this.m_pTextBoxName = new System.Windows.Forms.TextBox();
            this.m_pLabelDescription = new System.Windows.Forms.Label();
            this.m_pTextBoxDescription = new System.Windows.Forms.TextBox();
            this.m_pSplitContainerCreatedChangedLocked = new System.Windows.Forms.SplitContainer();
            this.m_pLockImage = new System.Windows.Forms.Label();
            this.m_pTextBoxLockedBy = new System.Windows.Forms.TextBox();
            this.m_pLabelLockedBy = new System.Windows.Forms.Label();
            this.m_pTextBoxChangedBy = new System.Windows.Forms.TextBox();
            this.m_pLabelChangedBy = new System.Windows.Forms.Label();
            this.m_pTaskItemLockUnlock = new System.Windows.Forms.LinkLabel();
            this.m_pTextBoxCreatedBy = new System.Windows.Forms.TextBox();
            this.m_pLabelCreatedBy = new System.Windows.Forms.Label();
            this.m_pTextBoxLockedOn = new System.Windows.Forms.TextBox();
            this.m_pLabelLockedOn = new System.Windows.Forms.Label();
            this.m_pTextBoxChangedOn = new System.Windows.Forms.TextBox();
            this.m_pLabelChangedOn = new System.Windows.Forms.Label();
            this.m_pTextBoxCreatedOn = new System.Windows.Forms.TextBox();
            this.m_pCheckBoxFile = new System.Windows.Forms.CheckBox();
            this.m_pLabelCreatedOn = new System.Windows.Forms.Label();
            this.m_pLabelObjectType = new System.Windows.Forms.Label();
            this.m_pLabelFolder = new System.Windows.Forms.Label();
            this.m_pTaskItemFolder = new System.Windows.Forms.LinkLabel();
            this.m_pButtonSubmit = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_pTextBoxObjectType = new System.Windows.Forms.TextBox();
            this.m_pButtonObjType = new System.Windows.Forms.Button();
            this.m_pTaskItemObjectType = new System.Windows.Forms.LinkLabel();
            this.m_pSplitContainerCreatedChangedLocked.Panel1.SuspendLayout();
            this.m_pSplitContainerCreatedChangedLocked.Panel2.SuspendLayout();
            this.m_pSplitContainerCreatedChangedLocked.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pLabelID
            // 
            this.m_pLabelID.AutoSize = true;
            this.m_pLabelID.Location = new System.Drawing.Point(3, 15);
            this.m_pLabelID.Name = "m_pLabelID";
            this.m_pLabelID.Size = new System.Drawing.Size(21, 13);
            this.m_pLabelID.TabIndex = 0;
            this.m_pLabelID.Text = "ID:";
            // 
            // m_pTextBoxID
            // 
            this.m_pTextBoxID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pTextBoxID.Location = new System.Drawing.Point(109, 12);
            this.m_pTextBoxID.Name = "m_pTextBoxID";
            this.m_pTextBoxID.ReadOnly = true;
            this.m_pTextBoxID.Size = new System.Drawing.Size(332, 22);
            this.m_pTextBoxID.TabIndex = 1;
            // 
            // m_pLabelName
            // 
            this.m_pLabelName.AutoSize = true;
            this.m_pLabelName.Location = new System.Drawing.Point(3, 41);
            this.m_pLabelName.Name = "m_pLabelName";
            this.m_pLabelName.Size = new System.Drawing.Size(38, 13);
            this.m_pLabelName.TabIndex = 2;
            this.m_pLabelName.Text = "Name:";
            // 
            // m_pTextBoxName
            // 
            this.m_pTextBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxName.Location = new System.Drawing.Point(109, 38);
            this.m_pTextBoxName.Name = "m_pTextBoxName";
            this.m_pTextBoxName.Size = new System.Drawing.Size(332, 20);
            this.m_pTextBoxName.TabIndex = 3;
            this.m_pTextBoxName.Leave += new System.EventHandler(this.TextBoxName_Leave);
            // 
            // m_pLabelDescription
            // 
            this.m_pLabelDescription.AutoSize = true;
            this.m_pLabelDescription.Location = new System.Drawing.Point(3, 66);
            this.m_pLabelDescription.Name = "m_pLabelDescription";
            this.m_pLabelDescription.Size = new System.Drawing.Size(63, 13);
            this.m_pLabelDescription.TabIndex = 6;
            this.m_pLabelDescription.Text = "Description:";
            // 
            // m_pTextBoxDescription
            // 
            this.m_pTextBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxDescription.Location = new System.Drawing.Point(109, 66);
            this.m_pTextBoxDescription.Multiline = true;
            this.m_pTextBoxDescription.Name = "m_pTextBoxDescription";
            this.m_pTextBoxDescription.Size = new System.Drawing.Size(332, 90);
            this.m_pTextBoxDescription.TabIndex = 7;
            this.m_pTextBoxDescription.Leave += new System.EventHandler(this.TextBoxDescription_Leave);
            // 
            // m_pSplitContainerCreatedChangedLocked
            // 
            this.m_pSplitContainerCreatedChangedLocked.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pSplitContainerCreatedChangedLocked.IsSplitterFixed = true;
            this.m_pSplitContainerCreatedChangedLocked.Location = new System.Drawing.Point(2, 161);
            this.m_pSplitContainerCreatedChangedLocked.Margin = new System.Windows.Forms.Padding(2);
            this.m_pSplitContainerCreatedChangedLocked.Name = "m_pSplitContainerCreatedChangedLocked";
            // 
            // m_pSplitContainerCreatedChangedLocked.Panel1
            // 
            this.m_pSplitContainerCreatedChangedLocked.Panel1.Controls.Add(this.m_pLockImage);
            this.m_pSplitContainerCreatedChangedLocked.Panel1.Controls.Add(this.m_pTextBoxLockedBy);
            this.m_pSplitContainerCreatedChangedLocked.Panel1.Controls.Add(this.m_pLabelLockedBy);
            this.m_pSplitContainerCreatedChangedLocked.Panel1.Controls.Add(this.m_pTextBoxChangedBy);
            this.m_pSplitContainerCreatedChangedLocked.Panel1.Controls.Add(this.m_pLabelChangedBy);
            this.m_pSplitContainerCreatedChangedLocked.Panel1.Controls.Add(this.m_pTaskItemLockUnlock);
            this.m_pSplitContainerCreatedChangedLocked.Panel1.Controls.Add(this.m_pTextBoxCreatedBy);
            this.m_pSplitContainerCreatedChangedLocked.Panel1.Controls.Add(this.m_pLabelCreatedBy);
            // 
            // m_pSplitContainerCreatedChangedLocked.Panel2
            // 
            this.m_pSplitContainerCreatedChangedLocked.Panel2.Controls.Add(this.m_pTextBoxLockedOn);
            this.m_pSplitContainerCreatedChangedLocked.Panel2.Controls.Add(this.m_pLabelLockedOn);
            this.m_pSplitContainerCreatedChangedLocked.Panel2.Controls.Add(this.m_pTextBoxChangedOn);
            this.m_pSplitContainerCreatedChangedLocked.Panel2.Controls.Add(this.m_pLabelChangedOn);
            this.m_pSplitContainerCreatedChangedLocked.Panel2.Controls.Add(this.m_pTextBoxCreatedOn);
            this.m_pSplitContainerCreatedChangedLocked.Panel2.Controls.Add(this.m_pCheckBoxFile);
            this.m_pSplitContainerCreatedChangedLocked.Panel2.Controls.Add(this.m_pLabelCreatedOn);
            this.m_pSplitContainerCreatedChangedLocked.Size = new System.Drawing.Size(439, 95);
            this.m_pSplitContainerCreatedChangedLocked.SplitterDistance = 267;
            this.m_pSplitContainerCreatedChangedLocked.SplitterWidth = 1;
            this.m_pSplitContainerCreatedChangedLocked.TabIndex = 8;
            // 
            // m_pLockImage
            // 
            this.m_pLockImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pLockImage.AutoSize = true;
            this.m_pLockImage.Location = new System.Drawing.Point(234, 78);
            this.m_pLockImage.Name = "m_pLockImage";
            this.m_pLockImage.Size = new System.Drawing.Size(23, 13);
            this.m_pLockImage.TabIndex = 18;
            this.m_pLockImage.Text = "img";
            // 
            // m_pTextBoxLockedBy
            // 
            this.m_pTextBoxLockedBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxLockedBy.Enabled = false;
            this.m_pTextBoxLockedBy.Location = new System.Drawing.Point(106, 47);
            this.m_pTextBoxLockedBy.Margin = new System.Windows.Forms.Padding(2);
            this.m_pTextBoxLockedBy.Name = "m_pTextBoxLockedBy";
            this.m_pTextBoxLockedBy.Size = new System.Drawing.Size(159, 20);
            this.m_pTextBoxLockedBy.TabIndex = 5;
            // 
            // m_pLabelLockedBy
            // 
            this.m_pLabelLockedBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pLabelLockedBy.AutoSize = true;
            this.m_pLabelLockedBy.Location = new System.Drawing.Point(1, 50);
            this.m_pLabelLockedBy.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pLabelLockedBy.Name = "m_pLabelLockedBy";
            this.m_pLabelLockedBy.Size = new System.Drawing.Size(60, 13);
            this.m_pLabelLockedBy.TabIndex = 4;
            this.m_pLabelLockedBy.Text = "Locked by:";
            // 
            // m_pTextBoxChangedBy
            // 
            this.m_pTextBoxChangedBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pTextBoxChangedBy.Enabled = false;
            this.m_pTextBoxChangedBy.Location = new System.Drawing.Point(106, 23);
            this.m_pTextBoxChangedBy.Margin = new System.Windows.Forms.Padding(2);
            this.m_pTextBoxChangedBy.Name = "m_pTextBoxChangedBy";
            this.m_pTextBoxChangedBy.Size = new System.Drawing.Size(159, 20);
            this.m_pTextBoxChangedBy.TabIndex = 3;
            // 
            // m_pLabelChangedBy
            // 
            this.m_pLabelChangedBy.AutoSize = true;
            this.m_pLabelChangedBy.Location = new System.Drawing.Point(1, 25);
            this.m_pLabelChangedBy.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pLabelChangedBy.Name = "m_pLabelChangedBy";
            this.m_pLabelChangedBy.Size = new System.Drawing.Size(67, 13);
            this.m_pLabelChangedBy.TabIndex = 2;
            this.m_pLabelChangedBy.Text = "Changed by:";
            // 
            // m_pTaskItemLockUnlock
            // 
            this.m_pTaskItemLockUnlock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pTaskItemLockUnlock.AutoSize = true;
            this.m_pTaskItemLockUnlock.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_pTaskItemLockUnlock.Location = new System.Drawing.Point(104, 78);
            this.m_pTaskItemLockUnlock.Name = "m_pTaskItemLockUnlock";
            this.m_pTaskItemLockUnlock.Size = new System.Drawing.Size(70, 13);
            this.m_pTaskItemLockUnlock.TabIndex = 9;
            this.m_pTaskItemLockUnlock.TabStop = true;
            this.m_pTaskItemLockUnlock.Text = "Lock/Unlock";
            this.m_pTaskItemLockUnlock.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.TaskItemLockUnlock_LinkClicked);
            // 
            // m_pTextBoxCreatedBy
            // 
            this.m_pTextBoxCreatedBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pTextBoxCreatedBy.Enabled = false;
            this.m_pTextBoxCreatedBy.Location = new System.Drawing.Point(106, 0);
            this.m_pTextBoxCreatedBy.Margin = new System.Windows.Forms.Padding(2);
            this.m_pTextBoxCreatedBy.Name = "m_pTextBoxCreatedBy";
            this.m_pTextBoxCreatedBy.Size = new System.Drawing.Size(159, 20);
            this.m_pTextBoxCreatedBy.TabIndex = 1;
            // 
            // m_pLabelCreatedBy
            // 
            this.m_pLabelCreatedBy.AutoSize = true;
            this.m_pLabelCreatedBy.Location = new System.Drawing.Point(1, 2);
            this.m_pLabelCreatedBy.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pLabelCreatedBy.Name = "m_pLabelCreatedBy";
            this.m_pLabelCreatedBy.Size = new System.Drawing.Size(61, 13);
            this.m_pLabelCreatedBy.TabIndex = 0;
            this.m_pLabelCreatedBy.Text = "Created by:";
            // 
            // m_pTextBoxLockedOn
            // 
            this.m_pTextBoxLockedOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxLockedOn.Enabled = false;
            this.m_pTextBoxLockedOn.Location = new System.Drawing.Point(26, 47);
            this.m_pTextBoxLockedOn.Margin = new System.Windows.Forms.Padding(2);
            this.m_pTextBoxLockedOn.Name = "m_pTextBoxLockedOn";
            this.m_pTextBoxLockedOn.Size = new System.Drawing.Size(145, 20);
            this.m_pTextBoxLockedOn.TabIndex = 5;
            // 
            // m_pLabelLockedOn
            // 
            this.m_pLabelLockedOn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pLabelLockedOn.AutoSize = true;
            this.m_pLabelLockedOn.Location = new System.Drawing.Point(0, 47);
            this.m_pLabelLockedOn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pLabelLockedOn.Name = "m_pLabelLockedOn";
            this.m_pLabelLockedOn.Size = new System.Drawing.Size(22, 13);
            this.m_pLabelLockedOn.TabIndex = 4;
            this.m_pLabelLockedOn.Text = "on:";
            // 
            // m_pTextBoxChangedOn
            // 
            this.m_pTextBoxChangedOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pTextBoxChangedOn.Enabled = false;
            this.m_pTextBoxChangedOn.Location = new System.Drawing.Point(26, 23);
            this.m_pTextBoxChangedOn.Margin = new System.Windows.Forms.Padding(2);
            this.m_pTextBoxChangedOn.Name = "m_pTextBoxChangedOn";
            this.m_pTextBoxChangedOn.Size = new System.Drawing.Size(145, 20);
            this.m_pTextBoxChangedOn.TabIndex = 3;
            // 
            // m_pLabelChangedOn
            // 
            this.m_pLabelChangedOn.AutoSize = true;
            this.m_pLabelChangedOn.Location = new System.Drawing.Point(0, 25);
            this.m_pLabelChangedOn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pLabelChangedOn.Name = "m_pLabelChangedOn";
            this.m_pLabelChangedOn.Size = new System.Drawing.Size(22, 13);
            this.m_pLabelChangedOn.TabIndex = 2;
            this.m_pLabelChangedOn.Text = "on:";
            // 
            // m_pTextBoxCreatedOn
            // 
            this.m_pTextBoxCreatedOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pTextBoxCreatedOn.Enabled = false;
            this.m_pTextBoxCreatedOn.Location = new System.Drawing.Point(26, 0);
            this.m_pTextBoxCreatedOn.Margin = new System.Windows.Forms.Padding(2);
            this.m_pTextBoxCreatedOn.Name = "m_pTextBoxCreatedOn";
            this.m_pTextBoxCreatedOn.Size = new System.Drawing.Size(145, 20);
            this.m_pTextBoxCreatedOn.TabIndex = 1;
            // 
            // m_pCheckBoxFile
            // 
            this.m_pCheckBoxFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pCheckBoxFile.AutoSize = true;
            this.m_pCheckBoxFile.Enabled = false;
            this.m_pCheckBoxFile.Location = new System.Drawing.Point(26, 76);
            this.m_pCheckBoxFile.Margin = new System.Windows.Forms.Padding(2);
            this.m_pCheckBoxFile.Name = "m_pCheckBoxFile";
            this.m_pCheckBoxFile.Size = new System.Drawing.Size(39, 17);
            this.m_pCheckBoxFile.TabIndex = 10;
            this.m_pCheckBoxFile.Text = "file";
            this.m_pCheckBoxFile.UseVisualStyleBackColor = true;
            // 
            // m_pLabelCreatedOn
            // 
            this.m_pLabelCreatedOn.AutoSize = true;
            this.m_pLabelCreatedOn.Location = new System.Drawing.Point(0, 2);
            this.m_pLabelCreatedOn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pLabelCreatedOn.Name = "m_pLabelCreatedOn";
            this.m_pLabelCreatedOn.Size = new System.Drawing.Size(22, 13);
            this.m_pLabelCreatedOn.TabIndex = 0;
            this.m_pLabelCreatedOn.Text = "on:";
            // 
            // m_pLabelObjectType
            // 
            this.m_pLabelObjectType.AutoSize = true;
            this.m_pLabelObjectType.Location = new System.Drawing.Point(3, 264);
            this.m_pLabelObjectType.Name = "m_pLabelObjectType";
            this.m_pLabelObjectType.Size = new System.Drawing.Size(64, 13);
            this.m_pLabelObjectType.TabIndex = 13;
            this.m_pLabelObjectType.Text = "Object type:";
            // 
            // m_pLabelFolder
            // 
            this.m_pLabelFolder.AutoSize = true;
            this.m_pLabelFolder.Location = new System.Drawing.Point(3, 286);
            this.m_pLabelFolder.Name = "m_pLabelFolder";
            this.m_pLabelFolder.Size = new System.Drawing.Size(39, 13);
            this.m_pLabelFolder.TabIndex = 15;
            this.m_pLabelFolder.Text = "Folder:";
            // 
            // m_pTaskItemFolder
            // 
            this.m_pTaskItemFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pTaskItemFolder.AutoSize = true;
            this.m_pTaskItemFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_pTaskItemFolder.Location = new System.Drawing.Point(106, 286);
            this.m_pTaskItemFolder.Name = "m_pTaskItemFolder";
            this.m_pTaskItemFolder.Size = new System.Drawing.Size(36, 13);
            this.m_pTaskItemFolder.TabIndex = 16;
            this.m_pTaskItemFolder.TabStop = true;
            this.m_pTaskItemFolder.Text = "Folder";
            this.m_pTaskItemFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.TaskItemFolder_LinkClicked);
            // 
            // m_pButtonSubmit
            // 
            this.m_pButtonSubmit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonSubmit.Location = new System.Drawing.Point(365, 302);
            this.m_pButtonSubmit.Name = "m_pButtonSubmit";
            this.m_pButtonSubmit.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonSubmit.TabIndex = 17;
            this.m_pButtonSubmit.Text = "Save";
            this.m_pButtonSubmit.UseVisualStyleBackColor = true;
            this.m_pButtonSubmit.Click += new System.EventHandler(this.ButtonSubmit_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panel1.Controls.Add(this.m_pTextBoxObjectType);
            this.panel1.Controls.Add(this.m_pButtonObjType);
            this.panel1.Controls.Add(this.m_pTaskItemObjectType);
            this.panel1.Location = new System.Drawing.Point(108, 259);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(332, 26);
            this.panel1.TabIndex = 20;
            // 
            // m_pTextBoxObjectType
            // 
            this.m_pTextBoxObjectType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxObjectType.Location = new System.Drawing.Point(1, 2);
            this.m_pTextBoxObjectType.Name = "m_pTextBoxObjectType";
            this.m_pTextBoxObjectType.ReadOnly = true;
            this.m_pTextBoxObjectType.Size = new System.Drawing.Size(217, 20);
            this.m_pTextBoxObjectType.TabIndex = 23;
            // 
            // m_pButtonObjType
            // 
            this.m_pButtonObjType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonObjType.Location = new System.Drawing.Point(221, 0);
            this.m_pButtonObjType.Name = "m_pButtonObjType";
            this.m_pButtonObjType.Size = new System.Drawing.Size(24, 23);
            this.m_pButtonObjType.TabIndex = 22;
            this.m_pButtonObjType.Text = "...";
            this.m_pButtonObjType.UseVisualStyleBackColor = true;
            this.m_pButtonObjType.Click += new System.EventHandler(this.m_pButtonObjType_Click);
            // 
            // m_pTaskItemObjectType
            // 
            this.m_pTaskItemObjectType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTaskItemObjectType.AutoSize = true;
            this.m_pTaskItemObjectType.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_pTaskItemObjectType.Location = new System.Drawing.Point(251, 5);
            this.m_pTaskItemObjectType.Name = "m_pTaskItemObjectType";
            this.m_pTaskItemObjectType.Size = new System.Drawing.Size(78, 13);
            this.m_pTaskItemObjectType.TabIndex = 20;
            this.m_pTaskItemObjectType.TabStop = true;
            this.m_pTaskItemObjectType.Text = "Go to definition";
            this.m_pTaskItemObjectType.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.TaskItemObjectType_LinkClicked);
            // 
            // PropertiesControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_pButtonSubmit);
            this.Controls.Add(this.m_pTaskItemFolder);
            this.Controls.Add(this.m_pLabelFolder);
            this.Controls.Add(this.m_pLabelObjectType);
            this.Controls.Add(this.m_pSplitContainerCreatedChangedLocked);
            this.Controls.Add(this.m_pTextBoxDescription);
            this.Controls.Add(this.m_pLabelDescription);
            this.Controls.Add(this.m_pTextBoxName);
            this.Controls.Add(this.m_pLabelName);
            this.Controls.Add(this.m_pTextBoxID);
            this.Controls.Add(this.m_pLabelID);
            this.MinimumSize = new System.Drawing.Size(353, 328);
            this.Name = "PropertiesControl";
            this.Size = new System.Drawing.Size(443, 328);
            this.m_pSplitContainerCreatedChangedLocked.Panel1.ResumeLayout(false);
            this.m_pSplitContainerCreatedChangedLocked.Panel1.PerformLayout();
            this.m_pSplitContainerCreatedChangedLocked.Panel2.ResumeLayout(false);
            this.m_pSplitContainerCreatedChangedLocked.Panel2.PerformLayout();
            this.m_pSplitContainerCreatedChangedLocked.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_pLabelID;
        private System.Windows.Forms.TextBox m_pTextBoxID;
        private System.Windows.Forms.Label m_pLabelName;
        private System.Windows.Forms.TextBox m_pTextBoxName;
        private System.Windows.Forms.Label m_pLabelDescription;
        private System.Windows.Forms.TextBox m_pTextBoxDescription;
        private System.Windows.Forms.SplitContainer m_pSplitContainerCreatedChangedLocked;
        private System.Windows.Forms.TextBox m_pTextBoxLockedBy;
        private System.Windows.Forms.Label m_pLabelLockedBy;
        private System.Windows.Forms.TextBox m_pTextBoxChangedBy;
        private System.Windows.Forms.Label m_pLabelChangedBy;
        private System.Windows.Forms.TextBox m_pTextBoxCreatedBy;
        private System.Windows.Forms.Label m_pLabelCreatedBy;
        private System.Windows.Forms.TextBox m_pTextBoxLockedOn;
        private System.Windows.Forms.Label m_pLabelLockedOn;
        private System.Windows.Forms.TextBox m_pTextBoxChangedOn;
        private System.Windows.Forms.Label m_pLabelChangedOn;
        private System.Windows.Forms.TextBox m_pTextBoxCreatedOn;
        private System.Windows.Forms.CheckBox m_pCheckBoxFile;
        private System.Windows.Forms.Label m_pLabelCreatedOn;
        private System.Windows.Forms.Label m_pLabelObjectType;
        private System.Windows.Forms.Label m_pLabelFolder;
        private System.Windows.Forms.LinkLabel m_pTaskItemLockUnlock;
        private System.Windows.Forms.LinkLabel m_pTaskItemFolder;
        private System.Windows.Forms.Button m_pButtonSubmit;
        private System.Windows.Forms.Label m_pLockImage;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button m_pButtonObjType;
        private System.Windows.Forms.LinkLabel m_pTaskItemObjectType;
        private System.Windows.Forms.TextBox m_pTextBoxObjectType;
    }
}
