namespace RaltaDor.IceNet.Client.Studio.Controls.NumberRangeNavigator
{
    partial class NumberRangeNavigator
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel m_panelBackground;
        private System.Windows.Forms.Panel panelTreeContainer;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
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
            this.m_panelBackground = new System.Windows.Forms.Panel();
            this.panelTreeContainer = new System.Windows.Forms.Panel();

            this.m_panelBackground.SuspendLayout();
            this.SuspendLayout();

            // m_panelBackground
            this.m_panelBackground.Controls.Add(panelTreeContainer);
            this.m_panelBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panelBackground.Location = new System.Drawing.Point(0, 0);
            this.m_panelBackground.Name = "m_panelBackground";
            this.m_panelBackground.Size = new System.Drawing.Size(219, 219);
            this.m_panelBackground.TabIndex = 1;

            this.panelTreeContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTreeContainer.Location = new System.Drawing.Point(0, 0);
            this.panelTreeContainer.Name = "panelTreeContainer";
            this.panelTreeContainer.Size = new System.Drawing.Size(219, 219);
            this.panelTreeContainer.TabIndex = 2;

            // NumberRangeNavigator
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_panelBackground);
            this.Name = "NumberRangeNavigator";
            this.Size = new System.Drawing.Size(219, 219);
            this.Load += new System.EventHandler(this.NumberRangeNavigator_Load);

            this.m_panelBackground.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
