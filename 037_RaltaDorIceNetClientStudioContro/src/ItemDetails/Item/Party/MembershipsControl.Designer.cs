namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Party
{
    partial class MembershipsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pPanelMemberships = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_pPanelMemberships
            // 
            this.m_pPanelMemberships.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelMemberships.Location = new System.Drawing.Point(3, 3);
            this.m_pPanelMemberships.Name = "m_pPanelSubTypes";
            this.m_pPanelMemberships.Size = new System.Drawing.Size(274, 24);
            this.m_pPanelMemberships.TabIndex = 5;
            // 
            // MembershipsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_pPanelMemberships);
            this.MinimumSize = new System.Drawing.Size(280, 30);
            this.Name = "SubTypesControl";
            this.Size = new System.Drawing.Size(280, 30);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel m_pPanelMemberships;
    }
}
