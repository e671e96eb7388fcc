namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    partial class WhereUsedDialog
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_pButtonCancel = new System.Windows.Forms.Button();
            this.m_pLabelId = new System.Windows.Forms.Label();
            this.m_pLabelItemType = new System.Windows.Forms.Label();
            this.m_pButtonFind = new System.Windows.Forms.Button();
            this.m_ptextBoxId = new System.Windows.Forms.TextBox();
            this.m_pComboBoxTypes = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // m_pButtonCancel
            // 
            this.m_pButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pButtonCancel.Location = new System.Drawing.Point(373, 114);
            this.m_pButtonCancel.Name = "m_pButtonCancel";
            this.m_pButtonCancel.Size = new System.Drawing.Size(93, 23);
            this.m_pButtonCancel.TabIndex = 16;
            this.m_pButtonCancel.Text = "Cancel";
            this.m_pButtonCancel.UseVisualStyleBackColor = true;
            this.m_pButtonCancel.Click += new System.EventHandler(this.m_pButtonCancel_Click);
            // 
            // m_pLabelId
            // 
            this.m_pLabelId.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pLabelId.AutoSize = true;
            this.m_pLabelId.Location = new System.Drawing.Point(2, 52);
            this.m_pLabelId.Name = "m_pLabelId";
            this.m_pLabelId.Size = new System.Drawing.Size(16, 13);
            this.m_pLabelId.TabIndex = 15;
            this.m_pLabelId.Text = "Id";
            // 
            // m_pLabelItemType
            // 
            this.m_pLabelItemType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pLabelItemType.AutoSize = true;
            this.m_pLabelItemType.Location = new System.Drawing.Point(2, 3);
            this.m_pLabelItemType.Name = "m_pLabelItemType";
            this.m_pLabelItemType.Size = new System.Drawing.Size(51, 13);
            this.m_pLabelItemType.TabIndex = 14;
            this.m_pLabelItemType.Text = "ItemType";
            // 
            // m_pButtonFind
            // 
            this.m_pButtonFind.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.m_pButtonFind.Location = new System.Drawing.Point(274, 114);
            this.m_pButtonFind.Name = "m_pButtonFind";
            this.m_pButtonFind.Size = new System.Drawing.Size(93, 23);
            this.m_pButtonFind.TabIndex = 13;
            this.m_pButtonFind.Text = "Find";
            this.m_pButtonFind.UseVisualStyleBackColor = true;
            this.m_pButtonFind.Click += new System.EventHandler(this.m_pButtonFind_Click);
            // 
            // m_ptextBoxId
            // 
            this.m_ptextBoxId.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ptextBoxId.Location = new System.Drawing.Point(5, 72);
            this.m_ptextBoxId.Name = "m_ptextBoxId";
            this.m_ptextBoxId.Size = new System.Drawing.Size(461, 20);
            this.m_ptextBoxId.TabIndex = 12;
            // 
            // m_pComboBoxTypes
            // 
            this.m_pComboBoxTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pComboBoxTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_pComboBoxTypes.FormattingEnabled = true;
            this.m_pComboBoxTypes.Location = new System.Drawing.Point(5, 23);
            this.m_pComboBoxTypes.Name = "m_pComboBoxTypes";
            this.m_pComboBoxTypes.Size = new System.Drawing.Size(461, 21);
            this.m_pComboBoxTypes.TabIndex = 11;
            // 
            // WhereUsedDialog
            // 
            this.AcceptButton = this.m_pButtonFind;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_pButtonCancel;
            this.ClientSize = new System.Drawing.Size(469, 144);
            this.Controls.Add(this.m_pButtonCancel);
            this.Controls.Add(this.m_pLabelId);
            this.Controls.Add(this.m_pLabelItemType);
            this.Controls.Add(this.m_pButtonFind);
            this.Controls.Add(this.m_ptextBoxId);
            this.Controls.Add(this.m_pComboBoxTypes);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WhereUsedDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WhereUsedDialog";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
