using System.ComponentModel;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.FileContent
{
    partial class PropertiesControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pTextBoxUuid = new System.Windows.Forms.TextBox();
            this.m_pLabelUuid = new System.Windows.Forms.Label();
            this.m_pLabelVaultName = new System.Windows.Forms.Label();
            this.m_pLabelSize = new System.Windows.Forms.Label();
            this.m_pTextBoxVaultName = new System.Windows.Forms.TextBox();
            this.m_pTextBoxSize = new System.Windows.Forms.TextBox();
            this.m_pLabelChangedBy = new System.Windows.Forms.Label();
            this.m_pLabelCreatedOn = new System.Windows.Forms.Label();
            this.m_pLabelCreatedBy = new System.Windows.Forms.Label();
            this.m_pTextBoxChangedBy = new System.Windows.Forms.TextBox();
            this.m_pTextBoxCreatedOn = new System.Windows.Forms.TextBox();
            this.m_pTextBoxCreatedBy = new System.Windows.Forms.TextBox();
            this.m_pTextBoxChangedOn = new System.Windows.Forms.TextBox();
            this.m_pLabelChangedOn = new System.Windows.Forms.Label();
            this.m_pTextBoxHash = new System.Windows.Forms.TextBox();
            this.m_pLabelHash = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pTextBoxUuid
            // 
            this.m_pTextBoxUuid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxUuid.Location = new System.Drawing.Point(107, 11);
            this.m_pTextBoxUuid.Name = "m_pTextBoxUuid";
            this.m_pTextBoxUuid.ReadOnly = true;
            this.m_pTextBoxUuid.Size = new System.Drawing.Size(747, 20);
            this.m_pTextBoxUuid.TabIndex = 1;
            // 
            // m_pLabelUuid
            // 
            this.m_pLabelUuid.AutoSize = true;
            this.m_pLabelUuid.Location = new System.Drawing.Point(3, 14);
            this.m_pLabelUuid.Name = "m_pLabelUuid";
            this.m_pLabelUuid.Size = new System.Drawing.Size(75, 13);
            this.m_pLabelUuid.TabIndex = 0;
            this.m_pLabelUuid.Text = "m_pLabelUuid";
            // 
            // m_pLabelVaultName
            // 
            this.m_pLabelVaultName.AutoSize = true;
            this.m_pLabelVaultName.Location = new System.Drawing.Point(3, 40);
            this.m_pLabelVaultName.Name = "m_pLabelVaultName";
            this.m_pLabelVaultName.Size = new System.Drawing.Size(105, 13);
            this.m_pLabelVaultName.TabIndex = 2;
            this.m_pLabelVaultName.Text = "m_pLabelVaultName";
            // 
            // m_pLabelSize
            // 
            this.m_pLabelSize.AutoSize = true;
            this.m_pLabelSize.Location = new System.Drawing.Point(3, 65);
            this.m_pLabelSize.Name = "m_pLabelSize";
            this.m_pLabelSize.Size = new System.Drawing.Size(73, 13);
            this.m_pLabelSize.TabIndex = 3;
            this.m_pLabelSize.Text = "m_pLabelSize";
            // 
            // m_pTextBoxVaultName
            // 
            this.m_pTextBoxVaultName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxVaultName.Location = new System.Drawing.Point(107, 37);
            this.m_pTextBoxVaultName.Name = "m_pTextBoxVaultName";
            this.m_pTextBoxVaultName.ReadOnly = true;
            this.m_pTextBoxVaultName.Size = new System.Drawing.Size(747, 20);
            this.m_pTextBoxVaultName.TabIndex = 4;
            // 
            // m_pTextBoxSize
            // 
            this.m_pTextBoxSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxSize.Location = new System.Drawing.Point(107, 62);
            this.m_pTextBoxSize.Name = "m_pTextBoxSize";
            this.m_pTextBoxSize.ReadOnly = true;
            this.m_pTextBoxSize.Size = new System.Drawing.Size(747, 20);
            this.m_pTextBoxSize.TabIndex = 5;
            // 
            // m_pLabelChangedBy
            // 
            this.m_pLabelChangedBy.AutoSize = true;
            this.m_pLabelChangedBy.Location = new System.Drawing.Point(3, 32);
            this.m_pLabelChangedBy.Name = "m_pLabelChangedBy";
            this.m_pLabelChangedBy.Size = new System.Drawing.Size(108, 13);
            this.m_pLabelChangedBy.TabIndex = 8;
            this.m_pLabelChangedBy.Text = "m_pLabelChangedBy";
            // 
            // m_pLabelCreatedOn
            // 
            this.m_pLabelCreatedOn.AutoSize = true;
            this.m_pLabelCreatedOn.Location = new System.Drawing.Point(7, 7);
            this.m_pLabelCreatedOn.Name = "m_pLabelCreatedOn";
            this.m_pLabelCreatedOn.Size = new System.Drawing.Size(104, 13);
            this.m_pLabelCreatedOn.TabIndex = 7;
            this.m_pLabelCreatedOn.Text = "m_pLabelCreatedOn";
            // 
            // m_pLabelCreatedBy
            // 
            this.m_pLabelCreatedBy.AutoSize = true;
            this.m_pLabelCreatedBy.Location = new System.Drawing.Point(3, 6);
            this.m_pLabelCreatedBy.Name = "m_pLabelCreatedBy";
            this.m_pLabelCreatedBy.Size = new System.Drawing.Size(102, 13);
            this.m_pLabelCreatedBy.TabIndex = 6;
            this.m_pLabelCreatedBy.Text = "m_pLabelCreatedBy";
            // 
            // m_pTextBoxChangedBy
            // 
            this.m_pTextBoxChangedBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxChangedBy.Location = new System.Drawing.Point(107, 29);
            this.m_pTextBoxChangedBy.Name = "m_pTextBoxChangedBy";
            this.m_pTextBoxChangedBy.ReadOnly = true;
            this.m_pTextBoxChangedBy.Size = new System.Drawing.Size(300, 20);
            this.m_pTextBoxChangedBy.TabIndex = 11;
            // 
            // m_pTextBoxCreatedOn
            // 
            this.m_pTextBoxCreatedOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxCreatedOn.Location = new System.Drawing.Point(92, 3);
            this.m_pTextBoxCreatedOn.Name = "m_pTextBoxCreatedOn";
            this.m_pTextBoxCreatedOn.ReadOnly = true;
            this.m_pTextBoxCreatedOn.Size = new System.Drawing.Size(345, 20);
            this.m_pTextBoxCreatedOn.TabIndex = 10;
            // 
            // m_pTextBoxCreatedBy
            // 
            this.m_pTextBoxCreatedBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxCreatedBy.Location = new System.Drawing.Point(107, 3);
            this.m_pTextBoxCreatedBy.Name = "m_pTextBoxCreatedBy";
            this.m_pTextBoxCreatedBy.ReadOnly = true;
            this.m_pTextBoxCreatedBy.Size = new System.Drawing.Size(300, 20);
            this.m_pTextBoxCreatedBy.TabIndex = 9;
            // 
            // m_pTextBoxChangedOn
            // 
            this.m_pTextBoxChangedOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxChangedOn.Location = new System.Drawing.Point(92, 29);
            this.m_pTextBoxChangedOn.Name = "m_pTextBoxChangedOn";
            this.m_pTextBoxChangedOn.ReadOnly = true;
            this.m_pTextBoxChangedOn.Size = new System.Drawing.Size(345, 20);
            this.m_pTextBoxChangedOn.TabIndex = 13;
            // 
            // m_pLabelChangedOn
            // 
            this.m_pLabelChangedOn.AutoSize = true;
            this.m_pLabelChangedOn.Location = new System.Drawing.Point(7, 33);
            this.m_pLabelChangedOn.Name = "m_pLabelChangedOn";
            this.m_pLabelChangedOn.Size = new System.Drawing.Size(110, 13);
            this.m_pLabelChangedOn.TabIndex = 12;
            this.m_pLabelChangedOn.Text = "m_pLabelChangedOn";
            // 
            // m_pTextBoxHash
            // 
            this.m_pTextBoxHash.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxHash.Location = new System.Drawing.Point(107, 88);
            this.m_pTextBoxHash.Name = "m_pTextBoxHash";
            this.m_pTextBoxHash.ReadOnly = true;
            this.m_pTextBoxHash.Size = new System.Drawing.Size(747, 20);
            this.m_pTextBoxHash.TabIndex = 15;
            // 
            // m_pLabelHash
            // 
            this.m_pLabelHash.AutoSize = true;
            this.m_pLabelHash.Location = new System.Drawing.Point(3, 91);
            this.m_pLabelHash.Name = "m_pLabelHash";
            this.m_pLabelHash.Size = new System.Drawing.Size(78, 13);
            this.m_pLabelHash.TabIndex = 14;
            this.m_pLabelHash.Text = "m_pLabelHash";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 111);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.m_pTextBoxChangedBy);
            this.splitContainer1.Panel1.Controls.Add(this.m_pLabelCreatedBy);
            this.splitContainer1.Panel1.Controls.Add(this.m_pLabelChangedBy);
            this.splitContainer1.Panel1.Controls.Add(this.m_pTextBoxCreatedBy);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.m_pLabelCreatedOn);
            this.splitContainer1.Panel2.Controls.Add(this.m_pTextBoxCreatedOn);
            this.splitContainer1.Panel2.Controls.Add(this.m_pLabelChangedOn);
            this.splitContainer1.Panel2.Controls.Add(this.m_pTextBoxChangedOn);
            this.splitContainer1.Size = new System.Drawing.Size(854, 59);
            this.splitContainer1.SplitterDistance = 410;
            this.splitContainer1.TabIndex = 16;
            // 
            // PropertiesControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.m_pTextBoxHash);
            this.Controls.Add(this.m_pLabelHash);
            this.Controls.Add(this.m_pTextBoxSize);
            this.Controls.Add(this.m_pTextBoxVaultName);
            this.Controls.Add(this.m_pLabelSize);
            this.Controls.Add(this.m_pLabelVaultName);
            this.Controls.Add(this.m_pTextBoxUuid);
            this.Controls.Add(this.m_pLabelUuid);
            this.MinimumSize = new System.Drawing.Size(250, 206);
            this.Name = "PropertiesControl";
            this.Size = new System.Drawing.Size(857, 252);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_pLabelUuid;
        private System.Windows.Forms.TextBox m_pTextBoxUuid;
        private System.Windows.Forms.Label m_pLabelVaultName;
        private System.Windows.Forms.Label m_pLabelSize;
        private System.Windows.Forms.TextBox m_pTextBoxVaultName;
        private System.Windows.Forms.TextBox m_pTextBoxSize;
        private System.Windows.Forms.Label m_pLabelChangedBy;
        private System.Windows.Forms.Label m_pLabelCreatedOn;
        private System.Windows.Forms.Label m_pLabelCreatedBy;
        private System.Windows.Forms.TextBox m_pTextBoxChangedBy;
        private System.Windows.Forms.TextBox m_pTextBoxCreatedOn;
        private System.Windows.Forms.TextBox m_pTextBoxCreatedBy;
        private System.Windows.Forms.TextBox m_pTextBoxChangedOn;
        private System.Windows.Forms.Label m_pLabelChangedOn;
        private System.Windows.Forms.TextBox m_pTextBoxHash;
        private System.Windows.Forms.Label m_pLabelHash;
        private System.Windows.Forms.SplitContainer splitContainer1;
    }
}
