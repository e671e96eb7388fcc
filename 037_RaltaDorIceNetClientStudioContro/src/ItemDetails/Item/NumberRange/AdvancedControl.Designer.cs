namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.NumberRange
{
    partial class AdvancedControl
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
            this.m_pTextBoxCurrentValue = new System.Windows.Forms.TextBox();
            this.m_pBtnNext = new System.Windows.Forms.Button();
            this.m_pBtnReset = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_pTextBoxCurrentValue
            // 
            this.m_pTextBoxCurrentValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxCurrentValue.Location = new System.Drawing.Point(44, 5);
            this.m_pTextBoxCurrentValue.Name = "m_pTextBoxCurrentValue";
            this.m_pTextBoxCurrentValue.ReadOnly = true;
            this.m_pTextBoxCurrentValue.Size = new System.Drawing.Size(217, 20);
            this.m_pTextBoxCurrentValue.TabIndex = 0;
            // 
            // m_pBtnNext
            // 
            this.m_pBtnNext.Location = new System.Drawing.Point(3, 3);
            this.m_pBtnNext.Name = "m_pBtnNext";
            this.m_pBtnNext.Size = new System.Drawing.Size(35, 23);
            this.m_pBtnNext.TabIndex = 1;
            this.m_pBtnNext.Text = "->";
            this.m_pBtnNext.UseVisualStyleBackColor = true;
            this.m_pBtnNext.Click += new System.EventHandler(this.m_pBtnNext_Click);
            // 
            // m_pBtnReset
            // 
            this.m_pBtnReset.Location = new System.Drawing.Point(3, 32);
            this.m_pBtnReset.Name = "m_pBtnReset";
            this.m_pBtnReset.Size = new System.Drawing.Size(75, 23);
            this.m_pBtnReset.TabIndex = 2;
            this.m_pBtnReset.Text = "Reset";
            this.m_pBtnReset.UseVisualStyleBackColor = true;
            this.m_pBtnReset.Click += new System.EventHandler(this.m_pBtnReset_Click);
            // 
            // AdvancedControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_pBtnReset);
            this.Controls.Add(this.m_pBtnNext);
            this.Controls.Add(this.m_pTextBoxCurrentValue);
            this.MinimumSize = new System.Drawing.Size(264, 59);
            this.Name = "AdvancedControl";
            this.Size = new System.Drawing.Size(264, 59);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox m_pTextBoxCurrentValue;
        private System.Windows.Forms.Button m_pBtnNext;
        private System.Windows.Forms.Button m_pBtnReset;
    }
}
