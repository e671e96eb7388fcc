/*
 * Renders a two-column details table for one folder, with an optional title row, a folder-name row
 * when Folder is set, a name text box and a description text box (or a read-only description
 * label), an optional change-info row and a submit button row in edit mode. The table is built in
 * CreateChildControls, and the Title, ReadOnly and ShowChangeInfo setters clear
 * ChildControlsCreated so the table is rebuilt when one of them changes. On the first request the
 * Load handler fills the inputs from Folder, and Save writes the text boxes back into a folder. A
 * click on the button is passed on to SubmitButtonClicked subscribers through the control's Events
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using RaltaDor.IceNet.Core.Model;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;
using System.Web.UI;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	[ParseChildren(true), PersistChildren(false)]
	public class FolderDetailsControl : IceNetWebControl, INamingContainer
	{
		#region Constants
		/// <summary>
		/// The handler is stored in Events under this object's identity. Because the field is
		/// static, every instance uses the same key.
		/// </summary>
		public static readonly object SubmitButtonClickedKey = new object();
		#endregion

		#region Member Vars
		private IceNetTable _table = null;
		private Label _nameLabel = null;
		private TextBox _nameTextBox = null;
		private Label _descrLabel = null;
		private TextBox _descrTextbox = null;
		private IceNetButton _excecuteButton = null;
		private IFolder _pFolder;
		private String _ButtonCaption;
		private bool _ReadOnly = false;
		private bool _ShowChangeInfo = false;
		private bool _ClickOnce;
		private string m_title;
		private TableCell _descriptionCell;
		#endregion

		#region Evt Handling

		/// <summary>
		/// Der Click auf den Execute-Button
		/// </summary>
		public event ButtonClickedEventHandler SubmitButtonClicked
		{
			// Handlers go into the inherited Events list rather than a delegate field, so
			// btnexe_Click has to fetch the delegate back with the same key.
			add
			{
				Events.AddHandler(SubmitButtonClickedKey, value);
			}
			remove
			{
				Events.RemoveHandler(SubmitButtonClickedKey, value);
			}
		}

		#endregion 

		#region c'tors
		public FolderDetailsControl() : base()
		{
			// Hooking Load lets this_Load fill the inputs once the folder and flags have been set
			// on the control.
			this.Load += new EventHandler(this_Load);
		}

		public FolderDetailsControl(IFolder pFolder) : this()
		{
			Folder = pFolder;
		}
		#endregion

		#region Evthandling

		protected override void Render(HtmlTextWriter writer)
		{
			if (DesignMode)
				return;
			base.Render(writer);
		}

		protected override void CreateChildControls()
		{
			// The collection is cleared before building, because a rebuild after
			// ChildControlsCreated is reset would otherwise add a second table.
			Controls.Clear();
			if (DesignMode)
				return;

			createLabelCells();
			if (ShowChangeInfo)
				createChangeInfo();
			if (!ReadOnly)
				createExecuteCell();

			// This call comes after every row has been added, so the range it gets covers the
			// finished table.
			_table.AddCssSuffixForLastCells("_lastcolumn", 0, _table.Rows.Count);
		}

		private void createLabelCells()
		{
			if (!ReadOnly)
			{
				// The validator finds the name box through the ID "nametextbox" set below, and
				// both live in this naming container. EnableClientScript is false, so the check
				// runs only on the server.
				RequiredFieldValidator rfnamevalidator = new RequiredFieldValidator();
				rfnamevalidator.CssClass = "ice_text_error";
				rfnamevalidator.EnableClientScript = false;
				rfnamevalidator.Display = ValidatorDisplay.Dynamic;
				rfnamevalidator.ControlToValidate = "nametextbox";
				rfnamevalidator.ErrorMessage = WebTexts.MissingName;
				Controls.Add(rfnamevalidator);
			}

			// haveTitle records whether a title row or folder row sits above the name row. If
			// neither does, the name row's top borders are removed.
			bool haveTitle = false;
			_table = new IceNetTable("ice_details", 0, 0);

			_table.Width = Width;
			Controls.Add(_table);

			// A null or empty Title adds no title row. A title cell spans both columns.
			if (Title != null && !Title.Equals(""))
			{
				TableRow row = new TableRow();
				_table.Rows.Add(row);
				TableCell cell = new TableCell();
				_descriptionCell = cell;
				_descriptionCell.CssClass = "ice_details";
				cell.Controls.Add(new IceNetSpan(Title, "ice_text_title"));
				cell.Style["border-top"] = "0px";
				cell.ColumnSpan = 2;
				row.Cells.Add(cell);
				haveTitle = true;
			}

			if ((Folder != null))
			{
				TableRow row = new TableRow();
				_table.Rows.Add(row);

				TableCell cell = new TableCell();
				cell.CssClass = "ice_details";

				cell.Controls.Add(new IceNetSpan(RaltaDor.IceNet.Sdk.IceNetTexts.Folder, "ice_text_title"));
				cell.Style["border-top"] = "0px";
				row.Cells.Add(cell);

				cell = new TableCell();
				cell.CssClass = "ice_details";
				cell.Controls.Add(new IceNetSpan(Folder.Name, "ice_text_title"));
				cell.Style["border-top"] = "0px";
				row.Cells.Add(cell);
				haveTitle = true;	
			}
			
			if (!ReadOnly)
			{
				TableRow row = new TableRow();
				_table.Rows.Add(row);

				TableCell labelCell = new TableCell();
				labelCell.CssClass = "ice_details";
				labelCell.Text = RaltaDor.IceNet.Sdk.IceNetTexts.Name;
				row.Cells.Add(labelCell);

				TableCell cell = new TableCell();
				row.Cells.Add(cell);

				if (!ReadOnly)
				{
					cell.CssClass = "ice_details_edit";
					_nameTextBox = new TextBox();
					_nameTextBox.CssClass = "ice_input";
					_nameTextBox.ID = "nametextbox";
					_nameTextBox.Style["width"] = "20em";
					cell.Controls.Add(_nameTextBox);
				}
				else
				{
					cell.CssClass = "ice_details";
					_nameLabel = new Label();
					_nameLabel.ID = "namelabel";
					cell.Controls.Add(_nameLabel);
				}

				// With no Title and no Folder, the name row is the first row, so its top borders
				// are set to none.
				if (! haveTitle)
				{
					labelCell.Style["border-top"] = "none";
					cell.Style["border-top"] = "none";
				}				
			}

			TableRow descrRow = new TableRow();
			_table.Rows.Add(descrRow);
			
			TableCell descrCell = new TableCell();
			descrCell.CssClass = "ice_details";
			descrCell.Text = RaltaDor.IceNet.Sdk.IceNetTexts.Description;
			descrRow.Cells.Add(descrCell);

			descrCell = new TableCell();
			descrRow.Cells.Add(descrCell);
			
			if (!ReadOnly)
			{
				descrCell.CssClass = "ice_details_edit";
				_descrTextbox = new TextBox();
				_descrTextbox.CssClass = "ice_input";
				_descrTextbox.ID = "descrtextbox";
				_descrTextbox.TextMode = TextBoxMode.MultiLine;
				_descrTextbox.Style["width"] = "20em";
				_descrTextbox.Style["height"] = "100px";
				descrCell.Controls.Add(_descrTextbox);

				// The pattern accepts 0 to MaxDescriptionLength characters of any kind, newlines
				// included, because [\S\s] matches every character. If the limit is N, a text of
				// N+1 characters fails to match.
				RegularExpressionValidator rmaxLengthValidator = new RegularExpressionValidator();
				rmaxLengthValidator.ID = "maxLengthValidator";
				rmaxLengthValidator.ControlToValidate = _descrTextbox.ID;
				rmaxLengthValidator.SetFocusOnError = true;
                rmaxLengthValidator.ValidationExpression = "^([\\S\\s]{0," + ModelUtils.MaxDescriptionLength.ToString() + "})$";
				rmaxLengthValidator.ErrorMessage = WebTexts.MaximumNumberOfCharacters(ModelUtils.MaxDescriptionLength);
				descrCell.Controls.Add(new LiteralControl("<br/>"));
				descrCell.Controls.Add(rmaxLengthValidator);
			}
			else 
			{
				descrCell.CssClass = "ice_details";
				_descrLabel = new Label();
				_descrLabel.ID = "descrlabel";
				_descrLabel.Style["font-weight"] = "bold";
				descrCell.Controls.Add(_descrLabel);
			}
			
		}

		/// <summary>
		/// EnsureChildControls is needed first because the text boxes and the label exist only
		/// after CreateChildControls. The inputs are filled only when the page is not a postback,
		/// so posted user input is not overwritten.
		/// </summary>
		private void this_Load(object sender, EventArgs e)
		{
			this.EnsureChildControls();
			// Felder laden
			if (!this.Page.IsPostBack)
			{
				if (Folder != null)
				{
					if (!ReadOnly)
					{
						_nameTextBox.Text = Folder.Name;
						_descrTextbox.Text = Folder.Description;
					}
					else
					{
						// Newlines are replaced with <br /> so that line breaks in the description
						// appear in the read-only HTML.
						this._descrLabel.Text = this.Html(Folder.Description).Replace("\n", "<br />");
					}
				}
			}
		}
		#endregion

		#region Properties
		[DefaultValue("")]
		public String ButtonCaption
		{
			get
			{
				return _ButtonCaption;
			}
			set
			{
				_ButtonCaption = value;
			}
		}

		[DefaultValue("")]
		public string Title
		{
			get
			{
				return m_title;
			}

            set
            {
                // A null value is compared as "". For example, changing "A" to "A" keeps the built
                // table, and changing "A" to null rebuilds it. While the stored title is null,
                // every assignment rebuilds.
                if (m_title == null || !m_title.Equals(value ?? ""))
                    ChildControlsCreated = false;

                m_title = value;
            }
		}

        [DefaultValue("")]
		public string Name
		{
			get
			{
				// The child controls are created first so that the text box exists before its Text
				// is read.
				EnsureChildControls();
				return _nameTextBox.Text;
			}
			set
			{
				EnsureChildControls();
				_nameTextBox.Text = value;
			}
		}

        [DefaultValue("")]
		public string Description
		{
			get
			{
				EnsureChildControls();
				return _descrTextbox.Text;
			}
			set
			{
				EnsureChildControls();
				_descrTextbox.Text = value;
			}
		}

		
		public IFolder Folder
		{
			get
			{
				return _pFolder;
			}

            set
            {
                _pFolder = value;
            }
		}

		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return _ReadOnly;
			}

            set
            {
                // The layout depends on this flag, so any real change clears ChildControlsCreated
                // and forces the next access to rebuild the table.
                if (_ReadOnly != value)
                    ChildControlsCreated = false;

                _ReadOnly = value;
            }
		}

        [DefaultValue(false)]
		public bool ShowChangeInfo
		{
			get
			{
				return _ShowChangeInfo;
			}

            set
            {
                if (_ShowChangeInfo != value)
                    ChildControlsCreated = false;

                _ShowChangeInfo = value;
            }
		}

		public bool ClickOnce
		{
			get
			{
				return _ClickOnce;
			}
			set
			{
				_ClickOnce = value;
			}
		}

		/// <summary>
		/// Shows the change info
		/// </summary>
		private void createChangeInfo()
		{ 
			// This method reads Folder.ChangedOn and Folder.ChangedBy, so it relies on Folder
			// being set whenever ShowChangeInfo is true.
			TableCell c1 = new TableCell();
			c1.CssClass = "ice_details"; 
			c1.Text = IceNetTexts.Changed;

			TableCell colTableCellForDate = new TableCell(); 
			colTableCellForDate.CssClass = "ice_details";
			// Cell Text is written as raw HTML, so the user name is HTML-encoded. The date comes
			// from DateTimeUtils.RenderLocal.
			colTableCellForDate.Text = DateTimeUtils.RenderLocal(Folder.ChangedOn) + " [" + HttpUtility.HtmlEncode(Folder.ChangedBy) + "]";

			TableRow dataRow = new TableRow(); 
			dataRow.Cells.AddRange(new TableCell[] { c1, colTableCellForDate });

		    this._table.Rows.Add(dataRow);
		} 		

		/// <summary>
		/// ButtonCaption and ClickOnce are copied into the button when it is created. Values set
		/// after the child controls exist only take effect once the table is rebuilt.
		/// </summary>
		private void createExecuteCell()
		{
			TableRow row = new TableRow();
			
			TableCell cell = new TableCell();
			_excecuteButton = new IceNetButton();
			_excecuteButton.Text = _ButtonCaption;
			_excecuteButton.CssClass = "ice_input";
			_excecuteButton.Click += new EventHandler(btnexe_Click);
			_excecuteButton.ClickOnce = ClickOnce;

			cell.ColumnSpan = 2;
			cell.CssClass = "ice_details";
			cell.Controls.Add(_excecuteButton);
			
			row.Cells.Add(cell);
			_table.Rows.Add(row);
		}

		[Obsolete("Use the Save method instead.")]
		public void PostData(IFolder pFolder)
		{
			Save(pFolder);
		}

		/// <summary>
		/// Save copies the edit boxes into the given folder and does not call EnsureChildControls,
		/// so it needs the child controls already built in edit mode.
		/// </summary>
		public void Save(IFolder pFolder)
		{
			pFolder.Name = _nameTextBox.Text;
			pFolder.Description = _descrTextbox.Text;
		}

		private void btnexe_Click(object sender, EventArgs e)
		{
			// The delegate is looked up with the key used by the event accessors. With no
			// subscribers nothing happens, and subscribers receive a new, empty ItemEventArgs.
			ButtonClickedEventHandler pEventHandler = (ButtonClickedEventHandler)Events[SubmitButtonClickedKey];
			if (pEventHandler != null)
			{
				ItemEventArgs pEventArgs = new ItemEventArgs();
				pEventHandler(this, pEventArgs);
			}
		}	
		#endregion
	}
}
