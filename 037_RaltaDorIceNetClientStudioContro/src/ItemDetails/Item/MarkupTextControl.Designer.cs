namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item
{
    partial class MarkupTextControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblDocumentations;
        private System.Windows.Forms.TextBox tbxMarkupText;
        private System.Windows.Forms.ComboBox cbxDocumentations;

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
            this.btnSave = new System.Windows.Forms.Button();
            this.lblDocumentations = new System.Windows.Forms.Label();
            this.tbxMarkupText = new System.Windows.Forms.TextBox();
            this.cbxDocumentations = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(442, 219);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "button1";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblDocumentations
            // 
            this.lblDocumentations.AutoSize = true;
            this.lblDocumentations.Location = new System.Drawing.Point(3, 9);
            this.lblDocumentations.Name = "lblDocumentations";
            this.lblDocumentations.Size = new System.Drawing.Size(35, 13);
            this.lblDocumentations.TabIndex = 1;
            this.lblDocumentations.Text = "label1";
            // 
            // tbxMarkupText
            // 
            this.tbxMarkupText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxMarkupText.Font = new System.Drawing.Font("Courier New", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxMarkupText.Location = new System.Drawing.Point(6, 33);
            this.tbxMarkupText.Multiline = true;
            this.tbxMarkupText.Name = "tbxMarkupText";
            this.tbxMarkupText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxMarkupText.Size = new System.Drawing.Size(511, 180);
            this.tbxMarkupText.TabIndex = 3;
            this.tbxMarkupText.TextChanged += new System.EventHandler(this.tbxMarkupText_TextChanged);
            // 
            // cbxDocumentations
            // 
            this.cbxDocumentations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxDocumentations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDocumentations.FormattingEnabled = true;
            this.cbxDocumentations.Location = new System.Drawing.Point(107, 6);
            this.cbxDocumentations.Name = "cbxDocumentations";
            this.cbxDocumentations.Size = new System.Drawing.Size(410, 21);
            this.cbxDocumentations.TabIndex = 4;
            this.cbxDocumentations.SelectedIndexChanged += new System.EventHandler(this.cbxDocumentations_SelectedIndexChanged);
            // 
            // MarkupTextControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.cbxDocumentations);
            this.Controls.Add(this.tbxMarkupText);
            this.Controls.Add(this.lblDocumentations);
            this.Controls.Add(this.btnSave);
            this.Name = "MarkupTextControl";
            this.Size = new System.Drawing.Size(520, 245);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
