/*
 * Lets the user pick a destination attribute type and either merge a whole attribute type into it
 * or re-point one object or relation attribute definition at it, depending on ItemType. The caller
 * sets the public ItemType and ItemId before showing the form. The Load handler uses them to fetch
 * the source type, directly or through the definition's AttrTypeId, and to label the window and
 * action button. The select button fills in the destination. The action button checks that both
 * types differ yet share value type and unit of measure, then dispatches to one of three
 * data-service routines.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
	/// <summary>
	/// Summary description for AttrTypeMerge.
	/// </summary>
	public class AttrTypeMerge : System.Windows.Forms.Form
	{
		#region Data members

		#region Public data members

		/// <summary>
		/// Item type.
		/// </summary>
		public Studio.UI.ItemType ItemType;
		/// <summary>
		/// Item id.
		/// </summary>
		public string ItemId;

		#endregion

		#region Private data members

		/// <summary>
		/// Relation attribute definition info.
		/// </summary>
		private Studio.WebProxy.RelAttrDefInfo m_sRelAttrDefInfo;
		/// <summary>
		/// Attribute definition info.
		/// </summary>
		private Studio.WebProxy.AttrDefInfo m_sAttrDefInfo;
		/// <summary>
		/// Attribute type info.
		/// </summary>
		private Studio.WebProxy.AttrTypeInfo m_sAttrTypeInfo;
		/// <summary>
		/// Destination attribute type info.
		/// </summary>
		private Studio.WebProxy.AttrTypeInfo m_sDestinationAttrTypeInfo;
		/// <summary>
		/// The components.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The new attribute type text box.
		/// </summary>
		private System.Windows.Forms.TextBox m_pTextBoxNew;
		/// <summary>
		/// The old attribute type label.
		/// </summary>
		private System.Windows.Forms.Label m_pLabelOldType;
		/// <summary>
		/// The select attribute type button.
		/// </summary>
		private System.Windows.Forms.Button m_pButtonSelect;
		/// <summary>
		/// The new attribute type label.
		/// </summary>
		private System.Windows.Forms.Label m_pLabelNewType;
		/// <summary>
		/// The old attribute type text box.
		/// </summary>
		private System.Windows.Forms.TextBox m_pTextBoxOld;
		/// <summary>
		/// The merge attribute types button.
		/// </summary>
		private System.Windows.Forms.Button m_pButtonMerge;

		/// <summary>
		/// The cancel merge attribute types button.
		/// </summary>
		private System.Windows.Forms.Button m_pButtonCanel;
		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public AttrTypeMerge()
		{

			InitializeComponent();
		}

		#endregion

		#region UI Events

		/// <summary>
		/// Opens the attribute type picker on the configured data service. Only an OK result
		/// replaces the stored destination and its shown name, so cancelling the picker keeps any
		/// earlier choice.
		/// </summary>
		private void m_pButtonSelect_Click(object sender, System.EventArgs e)
		{
			Studio.Controls.AttrTypeSelect.AttrTypeSelectControl dialog = new Studio.Controls.AttrTypeSelect.AttrTypeSelectControl(Studio.UI.Configuration.ControlsConfig.Settings.DataService);
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				m_sDestinationAttrTypeInfo = dialog.SelectedAttrType;
				m_pTextBoxNew.Text = m_sDestinationAttrTypeInfo.Name;
			}//if
		}

		#endregion

		#region Implementation
		/// <summary>
		/// Moves all usages of the source attribute type to the destination type and deletes the source type.
		/// </summary>
		private void MergeAttrTypes()
		{
			Studio.WebProxy.AttrDefInfo[] aAttrDefInfo;
			Studio.WebProxy.RelAttrDefInfo[] aRelAttrDefInfo;
			// Asks the data service for every object and relation attribute definition that uses
			// the source type. Either array may come back null, which the checks below treat as no
			// usages.
			Studio.UI.Configuration.ControlsConfig.Settings.DataService.AttrTypeGetWhereUsedList(m_sAttrTypeInfo.Id, out aAttrDefInfo, out aRelAttrDefInfo);
            
			if (aAttrDefInfo != null) 
			{
				foreach (Studio.WebProxy.AttrDefInfo sCurrentObj in aAttrDefInfo)
				{
                    // Each definition is moved on its own. A failing call throws out of this
                    // method, leaving the earlier definitions already moved and the source type
                    // not deleted.
                    Studio.UI.Configuration.ControlsConfig.Settings.DataService.AttrDefChangeAttrType(sCurrentObj.Id, m_sDestinationAttrTypeInfo.Id);
				}//foreach
			}//if

			if (aRelAttrDefInfo != null) 
			{
				foreach (Studio.WebProxy.RelAttrDefInfo sCurrentObj in aRelAttrDefInfo)
				{
					Studio.UI.Configuration.ControlsConfig.Settings.DataService.RelAttrDefChangeAttrType(sCurrentObj.Id, m_sDestinationAttrTypeInfo.Id);
				}//foreach
			}//if

            // Deletion comes last, so it runs only after every reassignment above has returned
            // without throwing.
            Studio.UI.Configuration.ControlsConfig.Settings.DataService.AttrTypeDelete(m_sAttrTypeInfo.Id);

			// Setting DialogResult on a modal form closes it and hands OK back to the caller of
			// ShowDialog.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Re-points only the single object attribute definition loaded in the Load handler; the
		/// old attribute type itself is left in place.
		/// </summary>
		private void ChangeObjAttrDefAttrTypes()
		{
            Studio.UI.Configuration.ControlsConfig.Settings.DataService.AttrDefChangeAttrType(m_sAttrDefInfo.Id, m_sDestinationAttrTypeInfo.Id);
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Same as the object case, but for the relation attribute definition loaded in the Load
		/// handler.
		/// </summary>
		private void ChangeRelAttrDefAttrTypes()
		{
            Studio.UI.Configuration.ControlsConfig.Settings.DataService.RelAttrDefChangeAttrType(m_sRelAttrDefInfo.Id, m_sDestinationAttrTypeInfo.Id);
			this.DialogResult = DialogResult.OK;
		}
		#endregion

		#region Form events

		/// <summary>
		/// Runs the checks in order and stops at the first one that fails, showing a localized
		/// message and leaving the dialog open so the user can choose again.
		/// </summary>
		private void m_pButtonMerge_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A null Id is treated as no destination having been picked yet with the select
				// button.
				if (m_sDestinationAttrTypeInfo.Id == null)
				{
					MessageBox.Show(Studio.Resources.Texts.CL10nHelper.L10n("ErrorMsg.MergeAttrTypesDestinationNotSelected"), "Error", MessageBoxButtons.OK);
					return;
				}

				// Merging a type into itself is refused. For ItemType AttrType, MergeAttrTypes
				// would otherwise re-point every usage onto the same type and then delete that
				// type.
				if (m_sAttrTypeInfo.Id.Equals(m_sDestinationAttrTypeInfo.Id))
				{
					MessageBox.Show(Studio.Resources.Texts.CL10nHelper.L10n("ErrorMsg.MergeAttrTypesIdsEqual"), "Error", MessageBoxButtons.OK);
					return;
				}

				// Value type and unit of measure must both match. For example, two types with the
				// same value type but different Uom are still rejected by the next check.
				if (m_sAttrTypeInfo.ValueType != m_sDestinationAttrTypeInfo.ValueType)
				{
					MessageBox.Show(Studio.Resources.Texts.CL10nHelper.L10n("ErrorMsg.MergeAttrTypesValueTypesDontMatch"), "Error", MessageBoxButtons.OK);
					return;
				}

				if (!m_sAttrTypeInfo.Uom.Equals(m_sDestinationAttrTypeInfo.Uom))
				{
					MessageBox.Show(Studio.Resources.Texts.CL10nHelper.L10n("ErrorMsg.MergeAttrTypesUomsDontMatch"), "Error", MessageBoxButtons.OK);
					return;
				}

				// An ItemType other than these three does nothing here, and the dialog stays open.
				switch(ItemType)
				{
					case Studio.UI.ItemType.AttrType:
						MergeAttrTypes();
						break;

					case Studio.UI.ItemType.ObjAttrDef:
						ChangeObjAttrDefAttrTypes();
						break;

					case Studio.UI.ItemType.RelAttrDef:
						ChangeRelAttrDefAttrTypes();
						break;
				}
			}
			catch(Exception ex) 
			{
				// A failure in the checks or the data service closes the dialog with Cancel before
				// the shared helper reports the exception.
				this.DialogResult = DialogResult.Cancel;
				Studio.Controls.Common.GUIExceptionHelper.ManageException(this, ex.Message, ex);
				return;
			}

		}

		/// <summary>
		/// Runs when the form loads. ItemType and ItemId must already be set, because every branch
		/// below reads them.
		/// </summary>
		private void AttrTypeMerge_Load(object sender, System.EventArgs e)
		{
			Studio.UI.Utils.StyleExtender.ApplyStyle(this);
			this.Icon = Studio.Controls.Properties.Resources.App;

			try
			{
				//get merge source attribute type
				if (ItemType == Studio.UI.ItemType.AttrType)
				{
					// For a whole type, ItemId is the attribute type id itself, and the action
					// button reads Merge.
					Studio.UI.Configuration.ControlsConfig.Settings.DataService.AttrTypeGetInfo(ItemId, out m_sAttrTypeInfo);

					this.Text = Studio.Resources.Texts.CL10nHelper.L10n("ContextMenu.AttributeTypeMerge");
					m_pButtonMerge.Text = Studio.Resources.Texts.CL10nHelper.L10n("Button.Merge");
				}
				else if (ItemType == Studio.UI.ItemType.ObjAttrDef)
				{
					// For a definition, ItemId names the definition. Its AttrTypeId then yields
					// the source type, and the title gets the definition's name appended.
					Studio.UI.Configuration.ControlsConfig.Settings.DataService.AttrDefGetInfo(ItemId, out m_sAttrDefInfo);
					Studio.UI.Configuration.ControlsConfig.Settings.DataService.AttrTypeGetInfo(m_sAttrDefInfo.AttrTypeId, out m_sAttrTypeInfo);

					this.Text = Studio.Resources.Texts.CL10nHelper.L10n("ContextMenu.AttributeDefinitionChangeAttributeType") + " - " + m_sAttrDefInfo.Name;
					m_pButtonMerge.Text = Studio.Resources.Texts.CL10nHelper.L10n("Button.Change");
				}
				else if (ItemType == Studio.UI.ItemType.RelAttrDef)
				{
					Studio.UI.Configuration.ControlsConfig.Settings.DataService.RelAttrDefGetInfo(ItemId, out m_sRelAttrDefInfo);
					Studio.UI.Configuration.ControlsConfig.Settings.DataService.AttrTypeGetInfo(m_sRelAttrDefInfo.AttrTypeId, out m_sAttrTypeInfo);

					this.Text = Studio.Resources.Texts.CL10nHelper.L10n("ContextMenu.AttributeDefinitionChangeAttributeType") + " - " + m_sRelAttrDefInfo.Name;
					m_pButtonMerge.Text = Studio.Resources.Texts.CL10nHelper.L10n("Button.Change");
				}

				// Shows the source type name in the disabled old-type box, so the user can change
				// only the destination.
				m_pTextBoxOld.Text = m_sAttrTypeInfo.Name;
			}
			catch(Exception ex) 
			{
				// A load failure closes the dialog with Cancel, so no merge or change can be
				// attempted.
				this.DialogResult = DialogResult.Cancel;
				Studio.Controls.Common.GUIExceptionHelper.ManageException(this, ex.Message, ex);
				return;
			}
		}
		#endregion

		#region Auto generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.m_pTextBoxNew = new System.Windows.Forms.TextBox();
			this.m_pLabelOldType = new System.Windows.Forms.Label();
			this.m_pButtonSelect = new System.Windows.Forms.Button();
			this.m_pLabelNewType = new System.Windows.Forms.Label();
			this.m_pTextBoxOld = new System.Windows.Forms.TextBox();
			this.m_pButtonMerge = new System.Windows.Forms.Button();
			this.m_pButtonCanel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_pTextBoxNew
			// 
			this.m_pTextBoxNew.Location = new System.Drawing.Point(111, 47);
			this.m_pTextBoxNew.Name = "m_pTextBoxNew";
			this.m_pTextBoxNew.Size = new System.Drawing.Size(180, 20);
			this.m_pTextBoxNew.TabIndex = 0;
			// 
			// m_pLabelOldType
			// 
			this.m_pLabelOldType.AutoSize = true;
			this.m_pLabelOldType.Location = new System.Drawing.Point(12, 20);
			this.m_pLabelOldType.Name = "m_pLabelOldType";
			this.m_pLabelOldType.Size = new System.Drawing.Size(87, 13);
			this.m_pLabelOldType.TabIndex = 1;
			this.m_pLabelOldType.Text = "Old attribute type";
			// 
			// m_pButtonSelect
			// 
			this.m_pButtonSelect.Location = new System.Drawing.Point(297, 45);
			this.m_pButtonSelect.Name = "m_pButtonSelect";
			this.m_pButtonSelect.Size = new System.Drawing.Size(29, 23);
			this.m_pButtonSelect.TabIndex = 2;
			this.m_pButtonSelect.Text = "...";
			this.m_pButtonSelect.UseVisualStyleBackColor = true;
			this.m_pButtonSelect.Click += new System.EventHandler(this.m_pButtonSelect_Click);
			// 
			// m_pLabelNewType
			// 
			this.m_pLabelNewType.AutoSize = true;
			this.m_pLabelNewType.Location = new System.Drawing.Point(12, 50);
			this.m_pLabelNewType.Name = "m_pLabelNewType";
			this.m_pLabelNewType.Size = new System.Drawing.Size(93, 13);
			this.m_pLabelNewType.TabIndex = 3;
			this.m_pLabelNewType.Text = "New attribute type";
			// 
			// m_pTextBoxOld
			// 
			this.m_pTextBoxOld.Enabled = false;
			this.m_pTextBoxOld.Location = new System.Drawing.Point(111, 17);
			this.m_pTextBoxOld.Name = "m_pTextBoxOld";
			this.m_pTextBoxOld.Size = new System.Drawing.Size(215, 20);
			this.m_pTextBoxOld.TabIndex = 4;
			// 
			// m_pButtonMerge
			// 
			this.m_pButtonMerge.Location = new System.Drawing.Point(170, 85);
			this.m_pButtonMerge.Name = "m_pButtonMerge";
			this.m_pButtonMerge.Size = new System.Drawing.Size(75, 23);
			this.m_pButtonMerge.TabIndex = 5;
			this.m_pButtonMerge.Text = "Merge";
			this.m_pButtonMerge.UseVisualStyleBackColor = true;
			this.m_pButtonMerge.Click += new System.EventHandler(this.m_pButtonMerge_Click);
			// 
			// m_pButtonCanel
			// 
			this.m_pButtonCanel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_pButtonCanel.Location = new System.Drawing.Point(251, 85);
			this.m_pButtonCanel.Name = "m_pButtonCanel";
			this.m_pButtonCanel.Size = new System.Drawing.Size(75, 23);
			this.m_pButtonCanel.TabIndex = 6;
			this.m_pButtonCanel.Text = "Cancel";
			this.m_pButtonCanel.UseVisualStyleBackColor = true;
			// 
			// AttrTypeMerge
			// 
			this.AcceptButton = this.m_pButtonMerge;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_pButtonCanel;
			this.ClientSize = new System.Drawing.Size(339, 114);
			this.Controls.Add(this.m_pButtonCanel);
			this.Controls.Add(this.m_pButtonMerge);
			this.Controls.Add(this.m_pTextBoxOld);
			this.Controls.Add(this.m_pLabelNewType);
			this.Controls.Add(this.m_pButtonSelect);
			this.Controls.Add(this.m_pLabelOldType);
			this.Controls.Add(this.m_pTextBoxNew);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AttrTypeMerge";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "AttrTypeMerge";
			this.Load += new System.EventHandler(this.AttrTypeMerge_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
