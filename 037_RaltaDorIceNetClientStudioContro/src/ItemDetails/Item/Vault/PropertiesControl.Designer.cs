#pragma warning disable 1591

using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Vault {
    partial class PropertiesControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label m_pLabelID;
        private System.Windows.Forms.TextBox m_pTextBoxID;
        private System.Windows.Forms.Label m_pLabelName;
        private System.Windows.Forms.TextBox m_pTextBoxName;
        private System.Windows.Forms.Label m_pLabelDisplayName;
        private System.Windows.Forms.TextBox m_pTextBoxDisplayName;
        private System.Windows.Forms.Label m_pLabelDescription;
        private System.Windows.Forms.TextBox m_pTextBoxDescription;
        private System.Windows.Forms.Label m_pLabelVaultType;
        private System.Windows.Forms.TextBox m_pTextBoxVaultType;
        private System.Windows.Forms.Button m_pButtonSubmit;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.m_pLabelID = new System.Windows.Forms.Label();
            this.m_pTextBoxID = new System.Windows.Forms.TextBox();
            this.m_pLabelName = new System.Windows.Forms.Label();
            this.m_pTextBoxName = new System.Windows.Forms.TextBox();
            this.m_pLabelDisplayName = new System.Windows.Forms.Label();
            this.m_pTextBoxDisplayName = new System.Windows.Forms.TextBox();
            this.m_pLabelDescription = new System.Windows.Forms.Label();
            this.m_pTextBoxDescription = new System.Windows.Forms.TextBox();
            this.m_pLabelVaultType = new System.Windows.Forms.Label();
            this.m_pTextBoxVaultType = new System.Windows.Forms.TextBox();
            this.m_pButtonSubmit = new System.Windows.Forms.Button();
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
            this.m_pTextBoxID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pTextBoxID.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.m_pTextBoxID.Location = new System.Drawing.Point(109, 12);
            this.m_pTextBoxID.Name = "m_pTextBoxID";
            this.m_pTextBoxID.ReadOnly = true;
            this.m_pTextBoxID.Size = new System.Drawing.Size(253, 22);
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
            this.m_pTextBoxName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.m_pTextBoxName.Location = new System.Drawing.Point(109, 38);
            this.m_pTextBoxName.Name = "m_pTextBoxName";
            this.m_pTextBoxName.Size = new System.Drawing.Size(253, 20);
            this.m_pTextBoxName.TabIndex = 3;
            this.m_pTextBoxName.Leave += new System.EventHandler(this.TextBoxName_Leave);
            // 
            // m_pLabelDisplayName
            // 
            this.m_pLabelDisplayName.AutoSize = true;
            this.m_pLabelDisplayName.Location = new System.Drawing.Point(3, 67);
            this.m_pLabelDisplayName.Name = "m_pLabelDisplayName";
            this.m_pLabelDisplayName.Size = new System.Drawing.Size(72, 13);
            this.m_pLabelDisplayName.TabIndex = 4;
            this.m_pLabelDisplayName.Text = "DisplayName:";
            // 
            // m_pTextBoxDisplayName
            // 
            this.m_pTextBoxDisplayName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.m_pTextBoxDisplayName.Location = new System.Drawing.Point(109, 64);
            this.m_pTextBoxDisplayName.Name = "m_pTextBoxDisplayName";
            this.m_pTextBoxDisplayName.Size = new System.Drawing.Size(253, 20);
            this.m_pTextBoxDisplayName.TabIndex = 5;
            this.m_pTextBoxDisplayName.Leave += new System.EventHandler(this.TextBoxDisplayName_Leave);
            // 
            // m_pLabelDescription
            // 
            this.m_pLabelDescription.AutoSize = true;
            this.m_pLabelDescription.Location = new System.Drawing.Point(3, 93);
            this.m_pLabelDescription.Name = "m_pLabelDescription";
            this.m_pLabelDescription.Size = new System.Drawing.Size(63, 13);
            this.m_pLabelDescription.TabIndex = 6;
            this.m_pLabelDescription.Text = "Description:";
            // 
            // m_pTextBoxDescription
            // 
            this.m_pTextBoxDescription.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.m_pTextBoxDescription.Location = new System.Drawing.Point(109, 90);
            this.m_pTextBoxDescription.Multiline = true;
            this.m_pTextBoxDescription.Name = "m_pTextBoxDescription";
            this.m_pTextBoxDescription.Size = new System.Drawing.Size(253, 54);
            this.m_pTextBoxDescription.TabIndex = 7;
            this.m_pTextBoxDescription.Leave += new System.EventHandler(this.TextBoxDescription_Leave);
            // 
            // m_pLabelVaultType
            // 
            this.m_pLabelVaultType.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.m_pLabelVaultType.AutoSize = true;
            this.m_pLabelVaultType.Location = new System.Drawing.Point(3, 153);
            this.m_pLabelVaultType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_pLabelVaultType.Name = "m_pLabelVaultType";
            this.m_pLabelVaultType.Size = new System.Drawing.Size(45, 13);
            this.m_pLabelVaultType.TabIndex = 8;
            this.m_pLabelVaultType.Text = "Version:";
            // 
            // m_pTextBoxVaultType
            // 
            this.m_pTextBoxVaultType.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
                | AnchorStyles.Right)));
            this.m_pTextBoxVaultType.Enabled = false;
            this.m_pTextBoxVaultType.Location = new System.Drawing.Point(109, 150);
            this.m_pTextBoxVaultType.Margin = new System.Windows.Forms.Padding(2);
            this.m_pTextBoxVaultType.Name = "m_pTextBoxVaultType";
            this.m_pTextBoxVaultType.Size = new System.Drawing.Size(253, 20);
            this.m_pTextBoxVaultType.TabIndex = 9;
            // 
            // m_pButtonSubmit
            // 
            this.m_pButtonSubmit.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.m_pButtonSubmit.Location = new System.Drawing.Point(287, 171);
            this.m_pButtonSubmit.Name = "m_pButtonSubmit";
            this.m_pButtonSubmit.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonSubmit.TabIndex = 12;
            this.m_pButtonSubmit.Text = "Save";
            this.m_pButtonSubmit.UseVisualStyleBackColor = true;
            this.m_pButtonSubmit.Click += new System.EventHandler(this.ButtonSubmit_Click);
            // 
            // PropertiesControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_pButtonSubmit);
            this.Controls.Add(this.m_pTextBoxVaultType);
            this.Controls.Add(this.m_pLabelVaultType);
            this.Controls.Add(this.m_pTextBoxDescription);
            this.Controls.Add(this.m_pLabelDescription);
            this.Controls.Add(this.m_pTextBoxDisplayName);
            this.Controls.Add(this.m_pLabelDisplayName);
            this.Controls.Add(this.m_pTextBoxName);
            this.Controls.Add(this.m_pLabelName);
            this.Controls.Add(this.m_pTextBoxID);
            this.Controls.Add(this.m_pLabelID);
            this.MinimumSize = new System.Drawing.Size(365, 194);
            this.Name = "PropertiesControl";
            this.Size = new System.Drawing.Size(365, 194);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
