namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.ObjectType
{
    partial class SuperTypesControl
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
            this.m_pPanelSuperTypes = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_pPanelSuperTypes
            // 
            this.m_pPanelSuperTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelSuperTypes.Location = new System.Drawing.Point(3, 3);
            this.m_pPanelSuperTypes.Name = "m_pPanelSuperTypes";
            this.m_pPanelSuperTypes.Size = new System.Drawing.Size(274, 23);
            this.m_pPanelSuperTypes.TabIndex = 3;
            // 
            // SuperTypesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_pPanelSuperTypes);
            this.MinimumSize = new System.Drawing.Size(280, 30);
            this.Name = "SuperTypesControl";
            this.Size = new System.Drawing.Size(280, 30);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel m_pPanelSuperTypes;
    }
}
