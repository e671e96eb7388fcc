namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item
{
    partial class FilesControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel m_pPanelTreeControl;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.LinkLabel linkDeleteVersion;
        private System.Windows.Forms.LinkLabel linkShowFileContent;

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
            this.m_pPanelTreeControl = new System.Windows.Forms.Panel();
            this.labelMessage = new System.Windows.Forms.Label();
            this.linkDeleteVersion = new System.Windows.Forms.LinkLabel();
            this.linkShowFileContent = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // m_pPanelTreeControl
            // 
            this.m_pPanelTreeControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelTreeControl.AutoScroll = true;
            this.m_pPanelTreeControl.Location = new System.Drawing.Point(0, 0);
            this.m_pPanelTreeControl.Name = "m_pPanelTreeControl";
            this.m_pPanelTreeControl.Size = new System.Drawing.Size(300, 72);
            this.m_pPanelTreeControl.TabIndex = 0;
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Location = new System.Drawing.Point(13, 14);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(35, 13);
            this.labelMessage.TabIndex = 6;
            this.labelMessage.Text = "label1";
            // 
            // linkDeleteVersion
            // 
            this.linkDeleteVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkDeleteVersion.AutoSize = true;
            this.linkDeleteVersion.Location = new System.Drawing.Point(198, 75);
            this.linkDeleteVersion.Name = "linkDeleteVersion";
            this.linkDeleteVersion.Size = new System.Drawing.Size(75, 13);
            this.linkDeleteVersion.TabIndex = 7;
            this.linkDeleteVersion.TabStop = true;
            this.linkDeleteVersion.Text = "Delete version";
            this.linkDeleteVersion.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDeleteVersion_LinkClicked);
            // 
            // linkShowFileContent
            // 
            this.linkShowFileContent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkShowFileContent.AutoSize = true;
            this.linkShowFileContent.Location = new System.Drawing.Point(92, 75);
            this.linkShowFileContent.Name = "linkShowFileContent";
            this.linkShowFileContent.Size = new System.Drawing.Size(89, 13);
            this.linkShowFileContent.TabIndex = 8;
            this.linkShowFileContent.TabStop = true;
            this.linkShowFileContent.Text = "Show file content";
            this.linkShowFileContent.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkShowFileContent_LinkClicked);
            // 
            // FilesControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.linkShowFileContent);
            this.Controls.Add(this.linkDeleteVersion);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.m_pPanelTreeControl);
            this.Name = "FilesControl";
            this.Size = new System.Drawing.Size(300, 99);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
