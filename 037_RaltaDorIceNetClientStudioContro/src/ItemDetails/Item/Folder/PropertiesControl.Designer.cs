namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Folder
{
    partial class PropertiesControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_pLabelID;
        private System.Windows.Forms.TextBox m_pTextBoxID;
        private System.Windows.Forms.Label m_pLabelName;
        private System.Windows.Forms.TextBox m_pTextBoxName;
        private System.Windows.Forms.Label m_pLabelDescription;
        private System.Windows.Forms.TextBox m_pTextBoxDescription;
        private System.Windows.Forms.Label m_pLabelCreatedBy;
        private System.Windows.Forms.Label m_pLabelChangedBy;
        private System.Windows.Forms.SplitContainer m_pSplitContainerCreatedChanged;
        private System.Windows.Forms.TextBox m_pTextBoxChangedBy;
        private System.Windows.Forms.TextBox m_pTextBoxCreatedBy;
        private System.Windows.Forms.TextBox m_pTextBoxChangedOn;
        private System.Windows.Forms.Label m_pLabelChangedOn;
        private System.Windows.Forms.TextBox m_pTextBoxCreatedOn;
        private System.Windows.Forms.Label m_pLabelCreatedOn;
        private System.Windows.Forms.Button m_pButtonSubmit;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_pLabelID = new System.Windows.Forms.Label();
            this.m_pTextBoxID = new System.Windows.Forms.TextBox();
            this.m_pLabelName = new System.Windows.Forms.Label();
            this.m_pTextBoxName = new System.Windows.Forms.TextBox();
            this.m_pLabelDescription = new System.Windows.Forms.Label();
            this.m_pTextBoxDescription = new System.Windows.Forms.TextBox();
            this.m_pLabelCreatedBy = new System.Windows.Forms.Label();
            this.m_pLabelChangedBy = new System.Windows.Forms.Label();
            this.m_pSplitContainerCreatedChanged = new System.Windows.Forms.SplitContainer();
            this.m_pTextBoxChangedBy = new System.Windows.Forms.TextBox();
            this.m_pTextBoxCreatedBy = new System.Windows.Forms.TextBox();
            this.m_pTextBoxChangedOn = new System.Windows.Forms.TextBox();
            this.m_pLabelChangedOn = new System.Windows.Forms.Label();
            this.m_pTextBoxCreatedOn = new System.Windows.Forms.TextBox();
            this.m_pLabelCreatedOn = new System.Windows.Forms.Label();
            this.m_pButtonSubmit = new System.Windows.Forms.Button();
            this.m_pSplitContainerCreatedChanged.Panel1.SuspendLayout();
            this.m_pSplitContainerCreatedChanged.Panel2.SuspendLayout();
            this.m_pSplitContainerCreatedChanged.SuspendLayout();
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
            this.m_pTextBoxID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pTextBoxID.Location = new System.Drawing.Point(109, 12);
            this.m_pTextBoxID.Name = "m_pTextBoxID";
            this.m_pTextBoxID.ReadOnly = true;
            this.m_pTextBoxID.Size = new System.Drawing.Size(204, 22);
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
            this.m_pTextBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxName.Location = new System.Drawing.Point(109, 38);
            this.m_pTextBoxName.Name = "m_pTextBoxName";
            this.m_pTextBoxName.Size = new System.Drawing.Size(204, 20);
            this.m_pTextBoxName.TabIndex = 3;
            this.m_pTextBoxName.Leave += new System.EventHandler(TextBoxName_Leave);
            // 
            // m_pLabelDescription
            // 
            this.m_pLabelDescription.AutoSize = true;
            this.m_pLabelDescription.Location = new System.Drawing.Point(3, 65);
            this.m_pLabelDescription.Name = "m_pLabelDescription";
            this.m_pLabelDescription.Size = new System.Drawing.Size(63, 13);
            this.m_pLabelDescription.TabIndex = 4;
            this.m_pLabelDescription.Text = "Description:";
            // 
            // m_pTextBoxDescription
            // 
            this.m_pTextBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxDescription.Location = new System.Drawing.Point(109, 63);
            this.m_pTextBoxDescription.Multiline = true;
            this.m_pTextBoxDescription.Name = "m_pTextBoxDescription";
            this.m_pTextBoxDescription.Size = new System.Drawing.Size(204, 54);
            this.m_pTextBoxDescription.TabIndex = 5;
            this.m_pTextBoxDescription.Leave += new System.EventHandler(TextBoxDescription_Leave);
            // 
            // m_pLabelCreatedBy
            // 
            this.m_pLabelCreatedBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pLabelCreatedBy.AutoSize = true;
            this.m_pLabelCreatedBy.Location = new System.Drawing.Point(3, 124);
            this.m_pLabelCreatedBy.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pLabelCreatedBy.Name = "m_pLabelCreatedBy";
            this.m_pLabelCreatedBy.Size = new System.Drawing.Size(61, 13);
            this.m_pLabelCreatedBy.TabIndex = 6;
            this.m_pLabelCreatedBy.Text = "Created by:";
            // 
            // m_pLabelChangedBy
            // 
            this.m_pLabelChangedBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pLabelChangedBy.AutoSize = true;
            this.m_pLabelChangedBy.Location = new System.Drawing.Point(3, 147);
            this.m_pLabelChangedBy.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pLabelChangedBy.Name = "m_pLabelChangedBy";
            this.m_pLabelChangedBy.Size = new System.Drawing.Size(67, 13);
            this.m_pLabelChangedBy.TabIndex = 7;
            this.m_pLabelChangedBy.Text = "Changed by:";
            // 
            // m_pSplitContainerCreatedChanged
            // 
            this.m_pSplitContainerCreatedChanged.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pSplitContainerCreatedChanged.IsSplitterFixed = true;
            this.m_pSplitContainerCreatedChanged.Location = new System.Drawing.Point(102, 115);
            this.m_pSplitContainerCreatedChanged.Margin = new System.Windows.Forms.Padding(2);
            this.m_pSplitContainerCreatedChanged.Name = "m_pSplitContainerCreatedChanged";
            // 
            // m_pSplitContainerCreatedChanged.Panel1
            // 
            this.m_pSplitContainerCreatedChanged.Panel1.Controls.Add(this.m_pTextBoxChangedBy);
            this.m_pSplitContainerCreatedChanged.Panel1.Controls.Add(this.m_pTextBoxCreatedBy);
            // 
            // m_pSplitContainerCreatedChanged.Panel2
            // 
            this.m_pSplitContainerCreatedChanged.Panel2.Controls.Add(this.m_pTextBoxChangedOn);
            this.m_pSplitContainerCreatedChanged.Panel2.Controls.Add(this.m_pLabelChangedOn);
            this.m_pSplitContainerCreatedChanged.Panel2.Controls.Add(this.m_pTextBoxCreatedOn);
            this.m_pSplitContainerCreatedChanged.Panel2.Controls.Add(this.m_pLabelCreatedOn);
            this.m_pSplitContainerCreatedChanged.Size = new System.Drawing.Size(214, 53);
            this.m_pSplitContainerCreatedChanged.SplitterDistance = 96;
            this.m_pSplitContainerCreatedChanged.SplitterWidth = 1;
            this.m_pSplitContainerCreatedChanged.TabIndex = 8;
            // 
            // m_pTextBoxChangedBy
            // 
            this.m_pTextBoxChangedBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxChangedBy.Enabled = false;
            this.m_pTextBoxChangedBy.Location = new System.Drawing.Point(5, 28);
            this.m_pTextBoxChangedBy.Margin = new System.Windows.Forms.Padding(2);
            this.m_pTextBoxChangedBy.Name = "m_pTextBoxChangedBy";
            this.m_pTextBoxChangedBy.Size = new System.Drawing.Size(88, 20);
            this.m_pTextBoxChangedBy.TabIndex = 1;
            // 
            // m_pTextBoxCreatedBy
            // 
            this.m_pTextBoxCreatedBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxCreatedBy.Enabled = false;
            this.m_pTextBoxCreatedBy.Location = new System.Drawing.Point(5, 6);
            this.m_pTextBoxCreatedBy.Margin = new System.Windows.Forms.Padding(2);
            this.m_pTextBoxCreatedBy.Name = "m_pTextBoxCreatedBy";
            this.m_pTextBoxCreatedBy.Size = new System.Drawing.Size(88, 20);
            this.m_pTextBoxCreatedBy.TabIndex = 0;
            // 
            // m_pTextBoxChangedOn
            // 
            this.m_pTextBoxChangedOn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxChangedOn.Enabled = false;
            this.m_pTextBoxChangedOn.Location = new System.Drawing.Point(24, 28);
            this.m_pTextBoxChangedOn.Margin = new System.Windows.Forms.Padding(2);
            this.m_pTextBoxChangedOn.Name = "m_pTextBoxChangedOn";
            this.m_pTextBoxChangedOn.Size = new System.Drawing.Size(90, 20);
            this.m_pTextBoxChangedOn.TabIndex = 3;
            // 
            // m_pLabelChangedOn
            // 
            this.m_pLabelChangedOn.AutoSize = true;
            this.m_pLabelChangedOn.Location = new System.Drawing.Point(-2, 31);
            this.m_pLabelChangedOn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pLabelChangedOn.Name = "m_pLabelChangedOn";
            this.m_pLabelChangedOn.Size = new System.Drawing.Size(22, 13);
            this.m_pLabelChangedOn.TabIndex = 2;
            this.m_pLabelChangedOn.Text = "on:";
            // 
            // m_pTextBoxCreatedOn
            // 
            this.m_pTextBoxCreatedOn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxCreatedOn.Enabled = false;
            this.m_pTextBoxCreatedOn.Location = new System.Drawing.Point(24, 6);
            this.m_pTextBoxCreatedOn.Margin = new System.Windows.Forms.Padding(2);
            this.m_pTextBoxCreatedOn.Name = "m_pTextBoxCreatedOn";
            this.m_pTextBoxCreatedOn.Size = new System.Drawing.Size(90, 20);
            this.m_pTextBoxCreatedOn.TabIndex = 1;
            // 
            // m_pLabelCreatedOn
            // 
            this.m_pLabelCreatedOn.AutoSize = true;
            this.m_pLabelCreatedOn.Location = new System.Drawing.Point(-2, 8);
            this.m_pLabelCreatedOn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pLabelCreatedOn.Name = "m_pLabelCreatedOn";
            this.m_pLabelCreatedOn.Size = new System.Drawing.Size(22, 13);
            this.m_pLabelCreatedOn.TabIndex = 0;
            this.m_pLabelCreatedOn.Text = "on:";
            // 
            // m_pButtonSubmit
            // 
            this.m_pButtonSubmit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonSubmit.Location = new System.Drawing.Point(237, 170);
            this.m_pButtonSubmit.Name = "m_pButtonSubmit";
            this.m_pButtonSubmit.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonSubmit.TabIndex = 11;
            this.m_pButtonSubmit.Text = "Save";
            this.m_pButtonSubmit.UseVisualStyleBackColor = true;
            this.m_pButtonSubmit.Click += new System.EventHandler(ButtonSubmit_Click);
            // 
            // PropertiesControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_pButtonSubmit);
            this.Controls.Add(this.m_pLabelChangedBy);
            this.Controls.Add(this.m_pLabelCreatedBy);
            this.Controls.Add(this.m_pTextBoxDescription);
            this.Controls.Add(this.m_pLabelDescription);
            this.Controls.Add(this.m_pTextBoxName);
            this.Controls.Add(this.m_pLabelName);
            this.Controls.Add(this.m_pTextBoxID);
            this.Controls.Add(this.m_pLabelID);
            this.Controls.Add(this.m_pSplitContainerCreatedChanged);
            this.MinimumSize = new System.Drawing.Size(315, 193);
            this.Name = "PropertiesControl";
            this.Size = new System.Drawing.Size(315, 193);
            this.m_pSplitContainerCreatedChanged.Panel1.ResumeLayout(false);
            this.m_pSplitContainerCreatedChanged.Panel1.PerformLayout();
            this.m_pSplitContainerCreatedChanged.Panel2.ResumeLayout(false);
            this.m_pSplitContainerCreatedChanged.Panel2.PerformLayout();
            this.m_pSplitContainerCreatedChanged.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
