namespace RaltaDor.IceNet.Client.Studio.Controls.DatabaseStatus
{
    partial class DatabaseStatus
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Repository Mode");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Database Time (UTC)");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Runtime Timestamp (UTC)");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Model Timestamp (UTC)");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Config Timestamp (UTC)");
            this.label1 = new System.Windows.Forms.Label();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeaderProperty = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
            this.label2 = new System.Windows.Forms.Label();
            this.radioButtonDesign = new System.Windows.Forms.RadioButton();
            this.radioButtonRuntime = new System.Windows.Forms.RadioButton();
            this.panelFill = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonResetConfigTimestamp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonResetCommonCache = new System.Windows.Forms.ToolStripButton();
            this.panelFill.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 30);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(115, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Database status:";
            // 
            // listView
            // 
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderProperty,
            this.columnHeaderValue});
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.HideSelection = false;
            this.listView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5});
            this.listView.Location = new System.Drawing.Point(4, 53);
            this.listView.Margin = new System.Windows.Forms.Padding(4);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(601, 256);
            this.listView.TabIndex = 1;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderProperty
            // 
            this.columnHeaderProperty.Text = "Property";
            this.columnHeaderProperty.Width = 163;
            // 
            // columnHeaderValue
            // 
            this.columnHeaderValue.Text = "Value";
            this.columnHeaderValue.Width = 135;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 7);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(158, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Switch repository mode:";
            // 
            // radioButtonDesign
            // 
            this.radioButtonDesign.AutoSize = true;
            this.radioButtonDesign.Location = new System.Drawing.Point(9, 31);
            this.radioButtonDesign.Margin = new System.Windows.Forms.Padding(4);
            this.radioButtonDesign.Name = "radioButtonDesign";
            this.radioButtonDesign.Size = new System.Drawing.Size(73, 21);
            this.radioButtonDesign.TabIndex = 4;
            this.radioButtonDesign.TabStop = true;
            this.radioButtonDesign.Text = "Design";
            this.radioButtonDesign.UseVisualStyleBackColor = true;
            // 
            // radioButtonRuntime
            // 
            this.radioButtonRuntime.AutoSize = true;
            this.radioButtonRuntime.Location = new System.Drawing.Point(95, 31);
            this.radioButtonRuntime.Margin = new System.Windows.Forms.Padding(4);
            this.radioButtonRuntime.Name = "radioButtonRuntime";
            this.radioButtonRuntime.Size = new System.Drawing.Size(81, 21);
            this.radioButtonRuntime.TabIndex = 5;
            this.radioButtonRuntime.TabStop = true;
            this.radioButtonRuntime.Text = "Runtime";
            this.radioButtonRuntime.UseVisualStyleBackColor = true;
            // 
            // panelFill
            // 
            this.panelFill.Controls.Add(this.label1);
            this.panelFill.Controls.Add(this.listView);
            this.panelFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFill.Location = new System.Drawing.Point(0, 0);
            this.panelFill.Margin = new System.Windows.Forms.Padding(4);
            this.panelFill.Name = "panelFill";
            this.panelFill.Padding = new System.Windows.Forms.Padding(0, 43, 0, 62);
            this.panelFill.Size = new System.Drawing.Size(611, 375);
            this.panelFill.TabIndex = 6;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.label2);
            this.panelBottom.Controls.Add(this.radioButtonRuntime);
            this.panelBottom.Controls.Add(this.radioButtonDesign);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 313);
            this.panelBottom.Margin = new System.Windows.Forms.Padding(4);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(611, 62);
            this.panelBottom.TabIndex = 7;
            // 
            // toolStrip
            // 
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRefresh,
            this.toolStripButtonResetConfigTimestamp,
            this.toolStripButtonResetCommonCache});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(764, 39);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip";
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRefresh.Image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-Refresh");
            this.toolStripButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Size = new System.Drawing.Size(29, 36);
            this.toolStripButtonRefresh.Text = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.ToolTipText = "Refresh database status";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButtonResetConfigTimestamp
            // 
            this.toolStripButtonResetConfigTimestamp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonResetConfigTimestamp.Image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-Undo");
            this.toolStripButtonResetConfigTimestamp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonResetConfigTimestamp.Name = "toolStripButtonResetConfigTimestamp";
            this.toolStripButtonResetConfigTimestamp.Size = new System.Drawing.Size(29, 36);
            this.toolStripButtonResetConfigTimestamp.Text = "toolStripButtonResetConfigTimestamp";
            this.toolStripButtonResetConfigTimestamp.ToolTipText = "Reset Config Timestamp";
            this.toolStripButtonResetConfigTimestamp.Click += new System.EventHandler(this.toolStripButtonResetConfigTimestamp_Click);
            // 
            // toolStripButtonResetCommonCache
            // 
            this.toolStripButtonResetCommonCache.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonResetCommonCache.Image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-Delete");
            this.toolStripButtonResetCommonCache.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonResetCommonCache.Name = "toolStripButtonResetCommonCache";
            this.toolStripButtonResetCommonCache.Size = new System.Drawing.Size(29, 36);
            this.toolStripButtonResetCommonCache.Text = "Reset Common Cache (Database)";
            this.toolStripButtonResetCommonCache.Click += new System.EventHandler(this.toolStripButtonResetCommonCache_Click);
            // 
            // DatabaseStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelFill);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "DatabaseStatus";
            this.Size = new System.Drawing.Size(611, 375);
            this.Load += new System.EventHandler(this.DatabaseStatus_Load);
            this.panelFill.ResumeLayout(false);
            this.panelFill.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader columnHeaderProperty;
        private System.Windows.Forms.ColumnHeader columnHeaderValue;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioButtonDesign;
        private System.Windows.Forms.RadioButton radioButtonRuntime;
        private System.Windows.Forms.Panel panelFill;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private System.Windows.Forms.ToolStripButton toolStripButtonResetConfigTimestamp;
        private System.Windows.Forms.ToolStripButton toolStripButtonResetCommonCache;
    }
}
