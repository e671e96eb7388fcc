/*
 * Shows or edits one package's name, display name, description and version. In read-only mode it
 * uses labels; in edit mode it uses text boxes with required-field validators. CreateChildControls
 * builds the current mode's controls, FillLayout places them in a three-column details table, and
 * fillData copies the package values in. The host page reads the entered values back through Name,
 * CreatePackage or Save, typically from its handler for SubmitButtonClicked, which relays the
 * inner button's click. Property setters that affect the layout mark the child controls for
 * rebuilding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Domain.Resources;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
	public class PackageControl : IceNetWebControl
	{
		#region FieldDeclarations
		/// <summary>
		/// The name label is built in both modes and shows the package name in the header row.
		/// </summary>
		Label m_lbName;
		Label m_lbDisplayName;
		Label m_lbDescription;
		Label m_lbVersion;
		
		TextBox m_tbName;
		TextBox m_tbDisplayName;
		TextBox m_tbDescription;
		TextBox m_tbVersion;

		ValidationSummary m_valSummary;
		RequiredFieldValidator m_valName;
		RequiredFieldValidator m_valDispName;


		/// <summary>
		/// Holds the package being shown or edited. Null means a new package, which also makes the
		/// default caption Create.
		/// </summary>
		IPackage m_pPackage;
		Button m_pbnSubmit;
		bool m_bReadOnly;
		Unit m_pTextBoxWidth = new Unit(20, UnitType.Em);
		/// <summary>
		/// Backing delegate for SubmitButtonClicked, invoked by OnSubmitButtonClicked.
		/// </summary>
		EventHandler m_eSubmitButtonClicked;
		string m_sButtonCaption;

		#endregion

		#region PropertyImplementations
		public IPackage Package
		{
			get { return m_pPackage; }
			// Any assignment forces a rebuild, so the labels and text boxes are refilled from the
			// new package.
			set { ChildControlsCreated = false; m_pPackage = value; }
		}

		public bool ReadOnly
		{
			get { return m_bReadOnly; }
			set { if (m_bReadOnly != value) ChildControlsCreated = false; m_bReadOnly = value; }
		}

		/// <summary>
		/// The attribute's default matches the field initializer, 20em.
		/// </summary>
		[DefaultValue(typeof(Unit), "20em")]
		public Unit TextBoxWidth
		{
			get { return m_pTextBoxWidth; }
			set
			{
				if (!m_pTextBoxWidth.Equals(value))
					ChildControlsCreated = false;

				m_pTextBoxWidth = value;
			}
		}

		public event EventHandler SubmitButtonClicked
		{
			add { m_eSubmitButtonClicked += value; }
			remove { m_eSubmitButtonClicked -= value; }
		}

		public string ButtonCaption
		{
			get
			{
				// The default caption is derived once and then cached. Changing Package after the
				// first read therefore does not switch between Save and Create.
				if (String.IsNullOrEmpty(m_sButtonCaption))
				{
					if (m_pPackage != null)
					{
						m_sButtonCaption = WebTexts.Save;
					}
					else
					{
						m_sButtonCaption = WebTexts.Create;
					}
				}

				return m_sButtonCaption;
			}
			set
			{
				// The comparison uses the effective caption, so assigning the current default does
				// not trigger a rebuild. Assigning null or empty clears the cache, and the getter
				// derives the default again.
				if (Nvl(this.ButtonCaption, "").CompareTo(Nvl(value, "")) != 0)
					ChildControlsCreated = false;

				m_sButtonCaption = value;
			}
		}

		public string Name
		{
			get
			{
				// In read-only mode the text boxes are never created, so reading the name throws
				// instead. In edit mode the child controls must already exist, because m_tbName is
				// only created in CreateChildControls.
				if (ReadOnly)
					throw new System.ApplicationException("Property [Name] is not available in read-only mode.");
				return m_tbName.Text;
			}
		}

		#endregion

		#region MethodDeclarations
		public PackageControl()
		{
		}
		#endregion

		#region MethodImplementations
		private void fillData()
		{
			if (m_pPackage != null)
			{
				// Read-only labels receive values passed through Html, while the edit-mode text
				// boxes get the raw values.
				m_lbName.Text = Html(m_pPackage.Name);

				if (m_bReadOnly)
				{
					m_lbDisplayName.Text = Html(m_pPackage.DisplayName);
					m_lbDescription.Text = Html(m_pPackage.Description);
					m_lbVersion.Text = Html(m_pPackage.Version);
				}
				else
				{
					m_tbName.Text = m_pPackage.Name;
					m_tbDisplayName.Text = m_pPackage.DisplayName;
					m_tbDescription.Text = m_pPackage.Description;
					m_tbVersion.Text = m_pPackage.Version;
				}
			}
		}



		/// <summary>
		/// Only the controls for the current mode are built; FillLayout picks each pair's control
		/// by mode.
		/// </summary>
		protected override void CreateChildControls()
		{
			// Name
			m_lbName = new Label();
			m_lbName.CssClass = "ice_text_title";
			if (m_bReadOnly)
			{
				// DisplayName
				m_lbDisplayName = new Label();

				// Description
				m_lbDescription = new Label();

				// Version
				m_lbVersion = new Label();
			}
			else
			{
				this.m_valSummary = new ValidationSummary();
				this.m_valSummary.DisplayMode = ValidationSummaryDisplayMode.List;

				// Name
				this.m_tbName = new TextBox();
				this.m_tbName.CssClass = "ice_input";
				this.m_tbName.Width = this.TextBoxWidth;
				// Only the validated boxes get short IDs, because ControlToValidate refers to a
				// control by its ID within the same naming container.
				this.m_tbName.ID = "n";

				// Name validator
				this.m_valName = new RequiredFieldValidator();
				this.m_valName.CssClass = "ice_error";
				this.m_valName.ErrorMessage = SR.Development_EnterField(IceNetTexts.Name);
				// The asterisk appears beside the field, while ErrorMessage is listed in the
				// validation summary.
				this.m_valName.Text = "*";
				this.m_valName.ControlToValidate = m_tbName.ID;

				// DisplayName
				this.m_tbDisplayName = new TextBox();
				this.m_tbDisplayName.CssClass = "ice_input";
				this.m_tbDisplayName.Width = this.TextBoxWidth;
				this.m_tbDisplayName.ID = "dn";

				// DisplayName validator
				this.m_valDispName = new RequiredFieldValidator();
				this.m_valDispName.CssClass = "ice_error";
				this.m_valDispName.ErrorMessage = SR.Development_EnterField(IceNetTexts.DisplayName);
				this.m_valDispName.Text = "*";
				this.m_valDispName.ControlToValidate = m_tbDisplayName.ID;

				// Description
				this.m_tbDescription = new TextBox();
				this.m_tbDescription.CssClass = "ice_input";
				this.m_tbDescription.Width = this.TextBoxWidth;

				// Version
				this.m_tbVersion = new TextBox();
				this.m_tbVersion.CssClass = "ice_input";
				this.m_tbVersion.Width = this.TextBoxWidth;

				// Button
				this.m_pbnSubmit = new Button();
				this.m_pbnSubmit.CssClass = "ice_input";
				// The inner click is routed through OnSubmitButtonClicked, so subscribers of
				// SubmitButtonClicked receive it.
				this.m_pbnSubmit.Click += new EventHandler(OnSubmitButtonClicked);
				this.m_pbnSubmit.Text = this.ButtonCaption;

			}
			// Layout runs before fillData, so the controls are already in the control tree when
			// their text is set.
			FillLayout();
			fillData();
		}

		private void OnSubmitButtonClicked(object pSender, EventArgs e)
		{
			// With no subscriber the click is ignored. The sender passed on is the inner button.
			if (m_eSubmitButtonClicked != null)
			{
				m_eSubmitButtonClicked(pSender, e);
			}
		}

		public IPackage CreatePackage()
		{
			// Reads the edit-mode text boxes, so it depends on ReadOnly being false and on child
			// controls having been created.
			return Repository.CreatePackage(m_tbName.Text, m_tbDisplayName.Text, m_tbDescription.Text, m_tbVersion.Text);
		}

		public IPackage Save(IPackage pPackage)
		{
			// In read-only mode the package is returned unchanged.
			if (!m_bReadOnly)
			{
				pPackage.Name = m_tbName.Text;
				pPackage.DisplayName = m_tbDisplayName.Text;
				pPackage.Description = m_tbDescription.Text;
				pPackage.Version = m_tbVersion.Text;
			}
			return pPackage;
		}

		public IPackage Save()
		{
			return Save(m_pPackage);
		}

		private void FillLayout()
		{
			// The summary is added ahead of the table, so it renders above the fields.
			if (!m_bReadOnly)
				Controls.Add(m_valSummary);

			Table tblMain = new Table();
			Controls.Add(tblMain);

			TableBuilder.CssStyles pStyles = new TableBuilder.CssStyles();
			pStyles.RowCssClass = "ice_details";
			pStyles.TableCssClass = "ice_details";
			pStyles.CellCssClass = "ice_details";

			TableBuilder tb = new TableBuilder(tblMain, Page.Request.RawUrl, pStyles);

			// Header
			tb.NewRow();

			tb.NewCell();
			tb.CurrentCell.Controls.Add(new IceNetLabel(IceNetTexts.Package, "ice_text_title"));

			tb.NewCell();
			tb.CurrentCell.Controls.Add(m_lbName);

			tb.NewCell();
			// Every row has three cells: a caption, a value, and a last column that holds the
			// validator when there is one.
			tb.CurrentCell.CssClass = "ice_details_lastcolumn";

			// Name
			if (!m_bReadOnly)
			{
				// The editable name row exists only in edit mode; in read-only mode the name
				// appears only in the header row.
				tb.NewRow();
				tb.NewCell(IceNetTexts.Name);
				tb.NewCell();
				tb.CurrentCell.Controls.Add(m_tbName);
				tb.NewCell();
				tb.CurrentCell.Controls.Add(m_valName);
				tb.CurrentCell.CssClass = "ice_details_lastcolumn";
			}

			// DisplayName
			tb.NewRow();
			tb.NewCell(IceNetTexts.DisplayName);
			// The control of the pair is chosen by mode, since the other may remain from an
			// earlier build in the other mode.
			tb.NewCell(); tb.CurrentCell.Controls.Add(m_bReadOnly ? m_lbDisplayName : m_tbDisplayName);
			tb.NewCell();
			if (!m_bReadOnly)
			{
				tb.CurrentCell.Controls.Add(m_valDispName);
			}
			tb.CurrentCell.CssClass = "ice_details_lastcolumn";

			// Description
			tb.NewRow();
			tb.NewCell(IceNetTexts.Description);
			tb.NewCell(); tb.CurrentCell.Controls.Add(m_bReadOnly ? m_lbDescription : m_tbDescription);
			tb.NewCell();
			tb.CurrentCell.CssClass = "ice_details_lastcolumn";

			// Version
			tb.NewRow();
			tb.NewCell(IceNetTexts.Version);
			tb.NewCell(); tb.CurrentCell.Controls.Add(m_bReadOnly ? m_lbVersion : m_tbVersion);
			tb.NewCell();
			tb.CurrentCell.CssClass = "ice_details_lastcolumn";

			// Button
			if (!m_bReadOnly)
			{
				tb.NewRow();
				tb.NewCell();
				tb.CurrentCell.Controls.Add(m_pbnSubmit);
				// The button cell spans the three columns of the rows above.
				tb.CurrentCell.ColumnSpan = 3;

			}
		}

		#endregion
	}
}
