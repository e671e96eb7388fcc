using System;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.NumberRange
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
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.m_pTextBoxMax = new Common.Controls.NumericTextBox();
            this.m_pLabelID = new Label();
            this.m_pTextBoxMin = new Common.Controls.NumericTextBox();
            this.m_pLabelName = new Label();
            this.m_pLabelDisplayName = new Label();
            this.m_pLabelDescription = new Label();
            this.m_pLabelMin = new Label();
            this.m_pLabelMax = new Label();
            this.m_pLabelNextValue = new Label();
            this.m_pTextBoxID = new TextBox();
            this.m_pTextBoxName = new TextBox();
            this.m_pTextBoxDisplayName = new TextBox();
            this.m_pTextBoxDescription = new TextBox();
            this.m_pTextBoxNextValue = new TextBox();
            this.m_pButtonSubmit = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 34.4697F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65.5303F));
            this.tableLayoutPanel1.Controls.Add(this.m_pTextBoxMax, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.m_pLabelID, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_pTextBoxMin, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.m_pLabelName, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_pLabelDisplayName, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_pLabelDescription, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_pLabelMin, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.m_pLabelMax, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.m_pLabelNextValue, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.m_pTextBoxID, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_pTextBoxName, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_pTextBoxDisplayName, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_pTextBoxDescription, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_pTextBoxNextValue, 1, 6);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(4, 4);
            this.tableLayoutPanel1.Margin = new Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(352, 270);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // m_pTextBoxMax
            // 
            this.m_pTextBoxMax.AllowEmpty = true;
            this.m_pTextBoxMax.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxMax.EmptyValue = -1M;
            this.m_pTextBoxMax.Location = new System.Drawing.Point(125, 208);
            this.m_pTextBoxMax.Margin = new Padding(4);
            this.m_pTextBoxMax.Maximum = 100M;
            this.m_pTextBoxMax.Minimum = 0M;
            this.m_pTextBoxMax.Name = "m_pTextBoxMax";
            this.m_pTextBoxMax.Size = new System.Drawing.Size(223, 22);
            this.m_pTextBoxMax.TabIndex = 4;
            this.m_pTextBoxMax.Value = 0M;
            // 
            // m_pLabelID
            // 
            this.m_pLabelID.AutoSize = true;
            this.m_pLabelID.Location = new System.Drawing.Point(4, 4);
            this.m_pLabelID.Margin = new Padding(4);
            this.m_pLabelID.Name = "m_pLabelID";
            this.m_pLabelID.Size = new System.Drawing.Size(25, 17);
            this.m_pLabelID.TabIndex = 0;
            this.m_pLabelID.Text = "ID:";
            // 
            // m_pTextBoxMin
            // 
            this.m_pTextBoxMin.AllowEmpty = false;
            this.m_pTextBoxMin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxMin.EmptyValue = -1M;
            this.m_pTextBoxMin.Location = new System.Drawing.Point(125, 176);
            this.m_pTextBoxMin.Margin = new Padding(4);
            this.m_pTextBoxMin.Maximum = 100M;
            this.m_pTextBoxMin.Minimum = 0M;
            this.m_pTextBoxMin.Name = "m_pTextBoxMin";
            this.m_pTextBoxMin.Size = new System.Drawing.Size(223, 22);
            this.m_pTextBoxMin.TabIndex = 2;
            this.m_pTextBoxMin.Text = "0";
            this.m_pTextBoxMin.Value = 0M;
            // 
            // m_pLabelName
            // 
            this.m_pLabelName.AutoSize = true;
            this.m_pLabelName.Location = new System.Drawing.Point(4, 36);
            this.m_pLabelName.Margin = new Padding(4);
            this.m_pLabelName.Name = "m_pLabelName";
            this.m_pLabelName.Size = new System.Drawing.Size(49, 17);
            this.m_pLabelName.TabIndex = 1;
            this.m_pLabelName.Text = "Name:";
            // 
            // m_pLabelDisplayName
            // 
            this.m_pLabelDisplayName.AutoSize = true;
            this.m_pLabelDisplayName.Location = new System.Drawing.Point(4, 68);
            this.m_pLabelDisplayName.Margin = new Padding(4);
            this.m_pLabelDisplayName.Name = "m_pLabelDisplayName";
            this.m_pLabelDisplayName.Size = new System.Drawing.Size(99, 17);
            this.m_pLabelDisplayName.TabIndex = 2;
            this.m_pLabelDisplayName.Text = "Display Name:";
            // 
            // m_pLabelDescription
            // 
            this.m_pLabelDescription.AutoSize = true;
            this.m_pLabelDescription.Location = new System.Drawing.Point(4, 100);
            this.m_pLabelDescription.Margin = new Padding(4);
            this.m_pLabelDescription.Name = "m_pLabelDescription";
            this.m_pLabelDescription.Size = new System.Drawing.Size(83, 17);
            this.m_pLabelDescription.TabIndex = 3;
            this.m_pLabelDescription.Text = "Description:";
            // 
            // m_pLabelMin
            // 
            this.m_pLabelMin.AutoSize = true;
            this.m_pLabelMin.Location = new System.Drawing.Point(4, 176);
            this.m_pLabelMin.Margin = new Padding(4);
            this.m_pLabelMin.Name = "m_pLabelMin";
            this.m_pLabelMin.Size = new System.Drawing.Size(34, 17);
            this.m_pLabelMin.TabIndex = 4;
            this.m_pLabelMin.Text = "Min:";
            // 
            // m_pLabelMax
            // 
            this.m_pLabelMax.AutoSize = true;
            this.m_pLabelMax.Location = new System.Drawing.Point(4, 208);
            this.m_pLabelMax.Margin = new Padding(4);
            this.m_pLabelMax.Name = "m_pLabelMax";
            this.m_pLabelMax.Size = new System.Drawing.Size(37, 17);
            this.m_pLabelMax.TabIndex = 5;
            this.m_pLabelMax.Text = "Max:";
            // 
            // m_pLabelNextValue
            // 
            this.m_pLabelNextValue.AutoSize = true;
            this.m_pLabelNextValue.Location = new System.Drawing.Point(4, 240);
            this.m_pLabelNextValue.Margin = new Padding(4);
            this.m_pLabelNextValue.Name = "m_pLabelNextValue";
            this.m_pLabelNextValue.Size = new System.Drawing.Size(21, 17);
            this.m_pLabelNextValue.TabIndex = 6;
            this.m_pLabelNextValue.Text = "->";
            // 
            // m_pTextBoxID
            // 
            this.m_pTextBoxID.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxID.Location = new System.Drawing.Point(125, 5);
            this.m_pTextBoxID.Margin = new Padding(4);
            this.m_pTextBoxID.Name = "m_pTextBoxID";
            this.m_pTextBoxID.ReadOnly = true;
            this.m_pTextBoxID.Size = new System.Drawing.Size(223, 22);
            this.m_pTextBoxID.TabIndex = 7;
            // 
            // m_pTextBoxName
            // 
            this.m_pTextBoxName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxName.Location = new System.Drawing.Point(125, 37);
            this.m_pTextBoxName.Margin = new Padding(4);
            this.m_pTextBoxName.Name = "m_pTextBoxName";
            this.m_pTextBoxName.Size = new System.Drawing.Size(223, 22);
            this.m_pTextBoxName.TabIndex = 8;
            // 
            // m_pTextBoxDisplayName
            // 
            this.m_pTextBoxDisplayName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxDisplayName.Location = new System.Drawing.Point(125, 69);
            this.m_pTextBoxDisplayName.Margin = new Padding(4);
            this.m_pTextBoxDisplayName.Name = "m_pTextBoxDisplayName";
            this.m_pTextBoxDisplayName.Size = new System.Drawing.Size(223, 22);
            this.m_pTextBoxDisplayName.TabIndex = 9;
            // 
            // m_pTextBoxDescription
            // 
            this.m_pTextBoxDescription.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxDescription.Location = new System.Drawing.Point(125, 100);
            this.m_pTextBoxDescription.Margin = new Padding(4);
            this.m_pTextBoxDescription.Multiline = true;
            this.m_pTextBoxDescription.Name = "m_pTextBoxDescription";
            this.m_pTextBoxDescription.Size = new System.Drawing.Size(223, 68);
            this.m_pTextBoxDescription.TabIndex = 10;
            // 
            // m_pTextBoxNextValue
            // 
            this.m_pTextBoxNextValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pTextBoxNextValue.Location = new System.Drawing.Point(125, 240);
            this.m_pTextBoxNextValue.Margin = new Padding(4);
            this.m_pTextBoxNextValue.Name = "m_pTextBoxNextValue";
            this.m_pTextBoxNextValue.ReadOnly = true;
            this.m_pTextBoxNextValue.Size = new System.Drawing.Size(223, 22);
            this.m_pTextBoxNextValue.TabIndex = 13;
            // 
            // m_pButtonSubmit
            // 
            this.m_pButtonSubmit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_pButtonSubmit.Location = new System.Drawing.Point(256, 277);
            this.m_pButtonSubmit.Margin = new Padding(4);
            this.m_pButtonSubmit.Name = "m_pButtonSubmit";
            this.m_pButtonSubmit.Size = new System.Drawing.Size(100, 28);
            this.m_pButtonSubmit.TabIndex = 1;
            this.m_pButtonSubmit.Text = "Save";
            this.m_pButtonSubmit.UseVisualStyleBackColor = true;
            this.m_pButtonSubmit.Click += new System.EventHandler(this.m_pButtonSubmit_Click);
            // 
            // PropertiesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_pButtonSubmit);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new Padding(4);
            this.MinimumSize = new System.Drawing.Size(360, 309);
            this.Name = "PropertiesControl";
            this.Size = new System.Drawing.Size(360, 309);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
		}

		#endregion
		private TableLayoutPanel tableLayoutPanel1;
		private Label m_pLabelID;
		private Label m_pLabelName;
		private Label m_pLabelDisplayName;
		private Label m_pLabelDescription;
		private Label m_pLabelMin;
		private Button m_pButtonSubmit;
		private Label m_pLabelMax;
		private Label m_pLabelNextValue;
		private TextBox m_pTextBoxID;
		private TextBox m_pTextBoxName;
		private TextBox m_pTextBoxDisplayName;
		private TextBox m_pTextBoxDescription;
		private TextBox m_pTextBoxNextValue;
		private Controls.Common.Controls.NumericTextBox m_pTextBoxMax;
		private Controls.Common.Controls.NumericTextBox m_pTextBoxMin;
		private NumberRangeInfo m_sBackup;
	}
}
