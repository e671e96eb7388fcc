namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    partial class SearchAnnotationsDialog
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
            this.buttonSelectAnnotationContainerPackage = new System.Windows.Forms.Button();
            this.comboBoxAnnotationContainerPackage = new System.Windows.Forms.ComboBox();
            this.labelAnnotationContainerPackage = new System.Windows.Forms.Label();
            this.buttonSelectTargetItemPackage = new System.Windows.Forms.Button();
            this.comboBoxTargetItemPackage = new System.Windows.Forms.ComboBox();
            this.labelTargetItemPackage = new System.Windows.Forms.Label();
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
            this.comboBoxAnnotationType.Size = new System.Drawing.Size(620, 24);
            this.comboBoxAnnotationType.TabIndex = 2;
            // 
            // buttonAnnotationTypeSelect
            // 
            this.buttonAnnotationTypeSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAnnotationTypeSelect.Location = new System.Drawing.Point(639, 37);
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
            this.labelTargetTypes.Location = new System.Drawing.Point(9, 166);
            this.labelTargetTypes.Name = "labelTargetTypes";
            this.labelTargetTypes.Size = new System.Drawing.Size(78, 16);
            this.labelTargetTypes.TabIndex = 7;
            this.labelTargetTypes.Text = "Assigned to";
            // 
            // buttonSearch
            // 
            this.buttonSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSearch.Location = new System.Drawing.Point(528, 449);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(75, 23);
            this.buttonSearch.TabIndex = 12;
            this.buttonSearch.Text = "Search";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(609, 449);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // panelTargetTypes
            // 
            this.panelTargetTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTargetTypes.Location = new System.Drawing.Point(12, 185);
            this.panelTargetTypes.Name = "panelTargetTypes";
            this.panelTargetTypes.Size = new System.Drawing.Size(672, 178);
            this.panelTargetTypes.TabIndex = 8;
            // 
            // buttonSelectAnnotationContainerPackage
            // 
            this.buttonSelectAnnotationContainerPackage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelectAnnotationContainerPackage.Location = new System.Drawing.Point(639, 102);
            this.buttonSelectAnnotationContainerPackage.Name = "buttonSelectAnnotationContainerPackage";
            this.buttonSelectAnnotationContainerPackage.Size = new System.Drawing.Size(45, 23);
            this.buttonSelectAnnotationContainerPackage.TabIndex = 6;
            this.buttonSelectAnnotationContainerPackage.Text = "...";
            this.buttonSelectAnnotationContainerPackage.UseVisualStyleBackColor = true;
            this.buttonSelectAnnotationContainerPackage.Click += new System.EventHandler(this.buttonSelectAnnotationContainerPackage_Click);
            // 
            // comboBoxAnnotationContainerPackage
            // 
            this.comboBoxAnnotationContainerPackage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxAnnotationContainerPackage.FormattingEnabled = true;
            this.comboBoxAnnotationContainerPackage.Location = new System.Drawing.Point(13, 102);
            this.comboBoxAnnotationContainerPackage.Name = "comboBoxAnnotationContainerPackage";
            this.comboBoxAnnotationContainerPackage.Size = new System.Drawing.Size(620, 24);
            this.comboBoxAnnotationContainerPackage.TabIndex = 5;
            // 
            // labelAnnotationContainerPackage
            // 
            this.labelAnnotationContainerPackage.AutoSize = true;
            this.labelAnnotationContainerPackage.Location = new System.Drawing.Point(13, 78);
            this.labelAnnotationContainerPackage.Name = "labelAnnotationContainerPackage";
            this.labelAnnotationContainerPackage.Size = new System.Drawing.Size(185, 16);
            this.labelAnnotationContainerPackage.TabIndex = 4;
            this.labelAnnotationContainerPackage.Text = "Annotation container package";
            // 
            // buttonSelectTargetItemPackage
            // 
            this.buttonSelectTargetItemPackage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelectTargetItemPackage.Location = new System.Drawing.Point(638, 404);
            this.buttonSelectTargetItemPackage.Name = "buttonSelectTargetItemPackage";
            this.buttonSelectTargetItemPackage.Size = new System.Drawing.Size(45, 23);
            this.buttonSelectTargetItemPackage.TabIndex = 11;
            this.buttonSelectTargetItemPackage.Text = "...";
            this.buttonSelectTargetItemPackage.UseVisualStyleBackColor = true;
            this.buttonSelectTargetItemPackage.Click += new System.EventHandler(this.buttonSelectTargetItemPackage_Click);
            // 
            // comboBoxTargetItemPackage
            // 
            this.comboBoxTargetItemPackage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxTargetItemPackage.FormattingEnabled = true;
            this.comboBoxTargetItemPackage.Location = new System.Drawing.Point(12, 404);
            this.comboBoxTargetItemPackage.Name = "comboBoxTargetItemPackage";
            this.comboBoxTargetItemPackage.Size = new System.Drawing.Size(620, 24);
            this.comboBoxTargetItemPackage.TabIndex = 10;
            // 
            // labelTargetItemPackage
            // 
            this.labelTargetItemPackage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelTargetItemPackage.AutoSize = true;
            this.labelTargetItemPackage.Location = new System.Drawing.Point(12, 380);
            this.labelTargetItemPackage.Name = "labelTargetItemPackage";
            this.labelTargetItemPackage.Size = new System.Drawing.Size(315, 16);
            this.labelTargetItemPackage.TabIndex = 9;
            this.labelTargetItemPackage.Text = "Annotations assigned to model items from package:";
            // 
            // SearchAnnotationsDialog
            // 
            this.AcceptButton = this.buttonSearch;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(696, 484);
            this.Controls.Add(this.buttonSelectTargetItemPackage);
            this.Controls.Add(this.comboBoxTargetItemPackage);
            this.Controls.Add(this.labelTargetItemPackage);
            this.Controls.Add(this.buttonSelectAnnotationContainerPackage);
            this.Controls.Add(this.comboBoxAnnotationContainerPackage);
            this.Controls.Add(this.labelAnnotationContainerPackage);
            this.Controls.Add(this.panelTargetTypes);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSearch);
            this.Controls.Add(this.labelTargetTypes);
            this.Controls.Add(this.buttonAnnotationTypeSelect);
            this.Controls.Add(this.comboBoxAnnotationType);
            this.Controls.Add(this.labelAnnotationType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchAnnotationsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Search annotations";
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
        private System.Windows.Forms.Button buttonSelectAnnotationContainerPackage;
        private System.Windows.Forms.ComboBox comboBoxAnnotationContainerPackage;
        private System.Windows.Forms.Label labelAnnotationContainerPackage;
        private System.Windows.Forms.Button buttonSelectTargetItemPackage;
        private System.Windows.Forms.ComboBox comboBoxTargetItemPackage;
        private System.Windows.Forms.Label labelTargetItemPackage;
    }
}
