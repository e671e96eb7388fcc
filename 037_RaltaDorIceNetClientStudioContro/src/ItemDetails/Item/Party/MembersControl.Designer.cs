namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Party
{
    partial class MembersControl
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
            this.m_pPanelMembers = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.m_pLinkLabelRemoveMember = new System.Windows.Forms.LinkLabel();
            this.m_pLinkLabelAddMember = new System.Windows.Forms.LinkLabel();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pPanelMembers
            // 
            this.m_pPanelMembers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelMembers.Location = new System.Drawing.Point(3, 3);
            this.m_pPanelMembers.Name = "m_pPanelMembers";
            this.m_pPanelMembers.Size = new System.Drawing.Size(274, 18);
            this.m_pPanelMembers.TabIndex = 3;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(this.m_pLinkLabelRemoveMember);
            this.flowLayoutPanel1.Controls.Add(this.m_pLinkLabelAddMember);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(4, 31);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(271, 22);
            this.flowLayoutPanel1.TabIndex = 4;
            // 
            // m_pLinkLabelRemoveMember
            // 
            this.m_pLinkLabelRemoveMember.AutoSize = true;
            this.m_pLinkLabelRemoveMember.Location = new System.Drawing.Point(180, 0);
            this.m_pLinkLabelRemoveMember.Name = "m_pLinkLabelRemoveMember";
            this.m_pLinkLabelRemoveMember.Size = new System.Drawing.Size(88, 13);
            this.m_pLinkLabelRemoveMember.TabIndex = 0;
            this.m_pLinkLabelRemoveMember.TabStop = true;
            this.m_pLinkLabelRemoveMember.Text = "Remove Member";
            this.m_pLinkLabelRemoveMember.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_pLinkLabelRemoveMember_LinkClicked);
            // 
            // m_pLinkLabelAddMember
            // 
            this.m_pLinkLabelAddMember.AutoSize = true;
            this.m_pLinkLabelAddMember.Location = new System.Drawing.Point(107, 0);
            this.m_pLinkLabelAddMember.Name = "m_pLinkLabelAddMember";
            this.m_pLinkLabelAddMember.Size = new System.Drawing.Size(67, 13);
            this.m_pLinkLabelAddMember.TabIndex = 1;
            this.m_pLinkLabelAddMember.TabStop = true;
            this.m_pLinkLabelAddMember.Text = "Add Member";
            this.m_pLinkLabelAddMember.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_pLinkLabelAddMember_LinkClicked);
            // 
            // MembersControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.m_pPanelMembers);
            this.MinimumSize = new System.Drawing.Size(280, 30);
            this.Name = "MembersControl";
            this.Size = new System.Drawing.Size(280, 56);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel m_pPanelMembers;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.LinkLabel m_pLinkLabelRemoveMember;
        private System.Windows.Forms.LinkLabel m_pLinkLabelAddMember;
    }
}
