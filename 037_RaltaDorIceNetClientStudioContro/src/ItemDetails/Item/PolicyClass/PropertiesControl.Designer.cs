namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.PolicyClass
{
    partial class PropertiesControl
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
            this.m_pLabelID = new System.Windows.Forms.Label();
            this.m_pTextBoxID = new System.Windows.Forms.TextBox();
            this.m_pLabelDescription = new System.Windows.Forms.Label();
            this.m_pTextBoxDescription = new System.Windows.Forms.TextBox();
            this.m_pButtonSubmit = new System.Windows.Forms.Button();
            this.m_pLabelName = new System.Windows.Forms.Label();
            this.m_pTextBoxName = new System.Windows.Forms.TextBox();
            this.m_pTextBoxDisplayName = new System.Windows.Forms.TextBox();
            this.m_pLabelDisplayName = new System.Windows.Forms.Label();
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
            this.m_pTextBoxID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pTextBoxID.Location = new System.Drawing.Point(109, 12);
            this.m_pTextBoxID.Name = "m_pTextBoxID";
            this.m_pTextBoxID.ReadOnly = true;
            this.m_pTextBoxID.Size = new System.Drawing.Size(158, 20);
            this.m_pTextBoxID.TabIndex = 1;
            // 
            // m_pLabelDescription
            // 
            this.m_pLabelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pLabelDescription.AutoSize = true;
            this.m_pLabelDescription.Location = new System.Drawing.Point(3, 97);
            this.m_pLabelDescription.Name = "m_pLabelDescription";
            this.m_pLabelDescription.Size = new System.Drawing.Size(63, 13);
            this.m_pLabelDescription.TabIndex = 6;
            this.m_pLabelDescription.Text = "Description:";
            // 
            // m_pTextBoxDescription
            // 
            this.m_pTextBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxDescription.Location = new System.Drawing.Point(109, 97);
            this.m_pTextBoxDescription.Multiline = true;
            this.m_pTextBoxDescription.Name = "m_pTextBoxDescription";
            this.m_pTextBoxDescription.Size = new System.Drawing.Size(158, 54);
            this.m_pTextBoxDescription.TabIndex = 7;
            this.m_pTextBoxDescription.Leave += new System.EventHandler(this.TextBoxDescription_Leave);
            // 
            // m_pButtonSubmit
            // 
            this.m_pButtonSubmit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonSubmit.Location = new System.Drawing.Point(192, 152);
            this.m_pButtonSubmit.Name = "m_pButtonSubmit";
            this.m_pButtonSubmit.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonSubmit.TabIndex = 8;
            this.m_pButtonSubmit.Text = "Save";
            this.m_pButtonSubmit.UseVisualStyleBackColor = true;
            this.m_pButtonSubmit.Click += new System.EventHandler(this.ButtonSubmit_Click);
            // 
            // m_pLabelName
            // 
            this.m_pLabelName.AutoSize = true;
            this.m_pLabelName.Location = new System.Drawing.Point(3, 43);
            this.m_pLabelName.Name = "m_pLabelName";
            this.m_pLabelName.Size = new System.Drawing.Size(38, 13);
            this.m_pLabelName.TabIndex = 2;
            this.m_pLabelName.Text = "Name:";
            // 
            // m_pTextBoxName
            // 
            this.m_pTextBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxName.BackColor = System.Drawing.SystemColors.Window;
            this.m_pTextBoxName.Location = new System.Drawing.Point(109, 40);
            this.m_pTextBoxName.Name = "m_pTextBoxName";
            this.m_pTextBoxName.Size = new System.Drawing.Size(158, 20);
            this.m_pTextBoxName.TabIndex = 3;
            this.m_pTextBoxName.Leave += new System.EventHandler(this.m_pTextBoxName_Leave);
            // 
            // m_pTextBoxDisplayName
            // 
            this.m_pTextBoxDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxDisplayName.BackColor = System.Drawing.SystemColors.Window;
            this.m_pTextBoxDisplayName.Location = new System.Drawing.Point(109, 68);
            this.m_pTextBoxDisplayName.Name = "m_pTextBoxDisplayName";
            this.m_pTextBoxDisplayName.Size = new System.Drawing.Size(158, 20);
            this.m_pTextBoxDisplayName.TabIndex = 5;
            this.m_pTextBoxDisplayName.Leave += new System.EventHandler(this.m_pTextBoxDisplayName_Leave);
            // 
            // m_pLabelDisplayName
            // 
            this.m_pLabelDisplayName.AutoSize = true;
            this.m_pLabelDisplayName.Location = new System.Drawing.Point(3, 71);
            this.m_pLabelDisplayName.Name = "m_pLabelDisplayName";
            this.m_pLabelDisplayName.Size = new System.Drawing.Size(75, 13);
            this.m_pLabelDisplayName.TabIndex = 4;
            this.m_pLabelDisplayName.Text = "Display Name:";
            // 
            // PropertiesControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_pTextBoxDisplayName);
            this.Controls.Add(this.m_pLabelDisplayName);
            this.Controls.Add(this.m_pTextBoxName);
            this.Controls.Add(this.m_pLabelName);
            this.Controls.Add(this.m_pButtonSubmit);
            this.Controls.Add(this.m_pTextBoxDescription);
            this.Controls.Add(this.m_pLabelDescription);
            this.Controls.Add(this.m_pTextBoxID);
            this.Controls.Add(this.m_pLabelID);
            this.MinimumSize = new System.Drawing.Size(270, 158);
            this.Name = "PropertiesControl";
            this.Size = new System.Drawing.Size(270, 176);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_pLabelID;
        private System.Windows.Forms.TextBox m_pTextBoxID;
        private System.Windows.Forms.Label m_pLabelDescription;
        private System.Windows.Forms.TextBox m_pTextBoxDescription;
        private System.Windows.Forms.Button m_pButtonSubmit;
        private System.Windows.Forms.Label m_pLabelName;
        private System.Windows.Forms.TextBox m_pTextBoxName;
        private System.Windows.Forms.TextBox m_pTextBoxDisplayName;
        private System.Windows.Forms.Label m_pLabelDisplayName;
    }
}
