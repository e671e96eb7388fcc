namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    partial class SearchAnnotatedItemsDialog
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
            this.labelAnnotationType = new System.Windows.Forms.Label();
            this.comboBoxAnnotationType = new System.Windows.Forms.ComboBox();
            this.buttonAnnotationTypeSelect = new System.Windows.Forms.Button();
            this.labelTargetTypes = new System.Windows.Forms.Label();
            this.buttonSearch = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelTargetTypes = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // labelAnnotationType
            // 
            this.labelAnnotationType.AutoSize = true;
            this.labelAnnotationType.Location = new System.Drawing.Point(13, 13);
            this.labelAnnotationType.Name = "labelAnnotationType";
            this.labelAnnotationType.Size = new System.Drawing.Size(99, 16);
            this.labelAnnotationType.TabIndex = 1;
            this.labelAnnotationType.Text = "Annotation type";
            // 
            // comboBoxAnnotationType
            // 
            this.comboBoxAnnotationType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxAnnotationType.FormattingEnabled = true;
            this.comboBoxAnnotationType.Location = new System.Drawing.Point(13, 37);
            this.comboBoxAnnotationType.Name = "comboBoxAnnotationType";
            this.comboBoxAnnotationType.Size = new System.Drawing.Size(664, 24);
            this.comboBoxAnnotationType.TabIndex = 2;
            // 
            // buttonAnnotationTypeSelect
            // 
            this.buttonAnnotationTypeSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAnnotationTypeSelect.Location = new System.Drawing.Point(683, 37);
            this.buttonAnnotationTypeSelect.Name = "buttonAnnotationTypeSelect";
            this.buttonAnnotationTypeSelect.Size = new System.Drawing.Size(45, 23);
            this.buttonAnnotationTypeSelect.TabIndex = 3;
            this.buttonAnnotationTypeSelect.Text = "...";
            this.buttonAnnotationTypeSelect.UseVisualStyleBackColor = true;
            this.buttonAnnotationTypeSelect.Click += new System.EventHandler(this.buttonAnnotationTypeSelect_Click);
            // 
            // labelTargetTypes
            // 
            this.labelTargetTypes.AutoSize = true;
            this.labelTargetTypes.Location = new System.Drawing.Point(9, 87);
            this.labelTargetTypes.Name = "labelTargetTypes";
            this.labelTargetTypes.Size = new System.Drawing.Size(78, 16);
            this.labelTargetTypes.TabIndex = 7;
            this.labelTargetTypes.Text = "Assigned to";
            // 
            // buttonSearch
            // 
            this.buttonSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSearch.Location = new System.Drawing.Point(572, 255);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(75, 23);
            this.buttonSearch.TabIndex = 8;
            this.buttonSearch.Text = "Search";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(653, 255);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // panelTargetTypes
            // 
            this.panelTargetTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTargetTypes.Location = new System.Drawing.Point(12, 106);
            this.panelTargetTypes.Name = "panelTargetTypes";
            this.panelTargetTypes.Size = new System.Drawing.Size(716, 143);
            this.panelTargetTypes.TabIndex = 10;
            // 
            // SearchAnnotatedItemsDialog
            // 
            this.AcceptButton = this.buttonSearch;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(740, 290);
            this.Controls.Add(this.panelTargetTypes);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSearch);
            this.Controls.Add(this.labelTargetTypes);
            this.Controls.Add(this.buttonAnnotationTypeSelect);
            this.Controls.Add(this.comboBoxAnnotationType);
            this.Controls.Add(this.labelAnnotationType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SearchAnnotationTargetDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Search annotated items";
            this.Load += new System.EventHandler(this.SearchAnnotationTargetDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelAnnotationType;
        private System.Windows.Forms.ComboBox comboBoxAnnotationType;
        private System.Windows.Forms.Button buttonAnnotationTypeSelect;
        private System.Windows.Forms.Label labelTargetTypes;
        private System.Windows.Forms.Button buttonSearch;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panelTargetTypes;
    }
}
