namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    partial class VaultSelectDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pButtonCancel = new System.Windows.Forms.Button();
            this.m_pButtonOK = new System.Windows.Forms.Button();
            this.comboBoxVaultName = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_pButtonCancel
            // 
            this.m_pButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_pButtonCancel.Location = new System.Drawing.Point(118, 61);
            this.m_pButtonCancel.Name = "m_pButtonCancel";
            this.m_pButtonCancel.Size = new System.Drawing.Size(88, 24);
            this.m_pButtonCancel.TabIndex = 5;
            this.m_pButtonCancel.Text = "Cancel";
            // 
            // m_pButtonOK
            // 
            this.m_pButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_pButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_pButtonOK.Location = new System.Drawing.Point(12, 61);
            this.m_pButtonOK.Name = "m_pButtonOK";
            this.m_pButtonOK.Size = new System.Drawing.Size(80, 24);
            this.m_pButtonOK.TabIndex = 4;
            this.m_pButtonOK.Text = "Select";
            // 
            // comboBoxVaultName
            // 
            this.comboBoxVaultName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxVaultName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVaultName.FormattingEnabled = true;
            this.comboBoxVaultName.Location = new System.Drawing.Point(12, 27);
            this.comboBoxVaultName.Name = "comboBoxVaultName";
            this.comboBoxVaultName.Size = new System.Drawing.Size(194, 21);
            this.comboBoxVaultName.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Vault:";  
            // 
            // VaultSelectDialog
            // 
            this.AcceptButton = this.m_pButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_pButtonCancel;
            this.ClientSize = new System.Drawing.Size(216, 97);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxVaultName);
            this.Controls.Add(this.m_pButtonCancel);
            this.Controls.Add(this.m_pButtonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "VaultSelectDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select vault...";
            this.Load += new System.EventHandler(this.VaultSelectDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        public System.Windows.Forms.Button m_pButtonCancel;
        private System.Windows.Forms.Button m_pButtonOK;
        private System.Windows.Forms.ComboBox comboBoxVaultName;
        private System.Windows.Forms.Label label3;
    }
}
