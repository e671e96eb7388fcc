/*
 * Renders a two-column details table for one portal page. It shows the page name as a title and,
 * unless read-only, offers text boxes for name and description plus a Save button.
 * PortletsPageInfo and ReadOnly must be set before the child controls are built, because
 * InitializeContent reads both. The Load handler forces that build, so the text boxes and button
 * exist before postback events fire. Clicking Save raises SubmitButtonClicked with an empty
 * ItemEventArgs, so a subscriber reads the entered values back through Name and Description. In
 * read-only mode no text boxes or button are created, and those two properties throw instead.
 */
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Resources;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
    public class PageInfoControl : IceNetWebControl, INamingContainer
    {
        /// <summary>
        /// Button zum Anlegen einer neuen Page
        /// </summary>
        private Button _submitBtnAdd;

        /// <summary>
        /// Button zum Anlegen einer neuen Page
        /// </summary>
        public Button SubmitBtnAdd
        {
            get { return _submitBtnAdd; }
        }

        /// <summary>
        /// Benutzerdefinierter Event-Handler für Klick auf Save-Button
        /// </summary>
        public event ButtonClickedEventHandler SubmitButtonClicked;

        /// <summary>
        /// Edit box for the page name; it stays null in read-only mode and until the child controls
        /// are built.
        /// </summary>
        private TextBox txtName;

        /// <summary>
        /// Multi-line edit box for the description, created only when the control is not read-only.
        /// </summary>
        private TextBox txtDescr;

        /// <summary>
        /// Title label in the first row, filled with the page name in both modes.
        /// </summary>
        private Label lblShowName;

        /// <summary>
        /// Takes the place of txtDescr in read-only mode and shows the description instead of an
        /// edit box.
        /// </summary>
        private Label lblShowDescr;

        /// <summary>
        /// Vorbelegung für die Page-Bezeichnung
        /// </summary>
        private const string DefaultNameValue = "New Page";

        /// <summary>
        /// Vorbelegung für die Page-Descripton
        /// </summary>
        private const string DefaultDescriptionValue = "New Page";

        /// <summary>
        /// Read only by InitializeContent, so changing it after the child controls exist does not
        /// change the layout until they are rebuilt.
        /// </summary>
        private bool _readOnly = false;

        /// <summary>
        /// Übergeordnetist für Administrationsbereich gedacht
        /// </summary>
        public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; } }

        /// <summary>
        /// Static, so the default text can be read without an instance; DefaultDescription returns
        /// the same text as this.
        /// </summary>
        public static string DefaultName
        {
            get { return PageInfoControl.DefaultNameValue; }
        }

        public static string DefaultDescription
        {
            get { return PageInfoControl.DefaultDescriptionValue; }
        }

        /// <summary>
        /// Name (Bezeichnung)
        /// </summary>
        public string Name
        {
            get 
            {
                // In read-only mode the name row is never built, so there is no text box to read
                // from.
                if (this.ReadOnly)
                {
                    throw new System.ApplicationException("Property [Name] is not available in read-only mode.");
                }
                // Before the child controls are built txtName is null; the Load handler builds
                // them on every request.
                return txtName.Text; 
            }
        }

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get 
            {
                if (this.ReadOnly)
                {
                    throw new System.ApplicationException("Property [Description] is not available in read-only mode.");
                }
                return txtDescr.Text; 
            }
        }

        /// <summary>
        /// Infos zur Seite im Branding
        /// </summary>
        public PageInfo PortletsPageInfo
        {
            get { return portlsPgInfo; }
            set { portlsPgInfo = value; }
        }

        /// <summary>
        /// Infos zur Seite im Branding
        /// </summary>
        private PageInfo portlsPgInfo;

        /// <summary>
        /// Class to use for the details table.
        /// </summary>
        protected string m_tableComponentsClass = "ice_details";

        /// <summary>
        /// Konstruktor
        /// </summary>
        public PageInfoControl() : base()
        {
            // The button is created here rather than in InitializeContent, so SubmitBtnAdd returns
            // a button even before child controls exist; InitializeContent only sets its text,
            // style and Click handler.
            this._submitBtnAdd = new Button();
            // Building the children on Load puts the text boxes and button in place before the
            // Save button's Click event is raised.
            this.Load += new System.EventHandler(PageInfo_Load);
        }

        /// <summary>
        /// Aufbau des Controls
        /// </summary>
        protected override void CreateChildControls()
        {
            this.InitializeContent();
        }

        private void PageInfo_Load(object sender, System.EventArgs e)
        {
            this.EnsureChildControls();
        }

        private void InitializeContent()
        {
            // Each row is built by reassigning componentsInnerRow1 and componentsInnerCell1, so
            // what a later Controls.Add attaches depends on which branches ran before it.
            Table _components = new Table();
            _components.CssClass = m_tableComponentsClass;

            // First description row...
            TableRow componentsInnerRow1 = new TableRow();
            componentsInnerRow1.CssClass = m_tableComponentsClass;
            _components.Controls.Add(componentsInnerRow1);
            TableCell componentsInnerCell1 = new TableCell();
            componentsInnerCell1.CssClass = m_tableComponentsClass;
            componentsInnerRow1.Controls.Add(componentsInnerCell1);

            Label descriptionLabel = new Label();
            descriptionLabel.Text = SR.Portlet_Page;
            descriptionLabel.CssClass = "ice_text_title";
            componentsInnerCell1.Controls.Add(descriptionLabel);

            // ... and value
            componentsInnerCell1 = new TableCell();
            componentsInnerCell1.CssClass = "ice_details_lastcolumn";
            componentsInnerRow1.Controls.Add(componentsInnerCell1);
            lblShowName = new Label();
            lblShowName.CssClass = "ice_text_title";
            componentsInnerCell1.Controls.Add(lblShowName);

            // Name row...
            if (!_readOnly)
            {
                componentsInnerRow1 = new TableRow();
                componentsInnerRow1.CssClass = m_tableComponentsClass;
                _components.Controls.Add(componentsInnerRow1);
                componentsInnerCell1 = new TableCell();
                componentsInnerCell1.CssClass = m_tableComponentsClass;

                //Description
                Label descrLabel = new Label();
                descrLabel.Text = IceNetTexts.Name;
                componentsInnerCell1.Controls.Add(descrLabel);
                componentsInnerRow1.Controls.Add(componentsInnerCell1);
            
                // ... and value
                componentsInnerCell1 = new TableCell();
                componentsInnerCell1.CssClass = "ice_details_lastcolumn";

                TextBox edit = new TextBox();
                edit.CssClass = "ice_input";
                edit.Style["width"] = "20em";

                this.txtName = edit;
                componentsInnerCell1.Controls.Add(edit);
            }

            // Requires PortletsPageInfo to be set; a null or empty name leaves the title and text
            // box untouched rather than falling back to DefaultName.
            if (!string.IsNullOrEmpty(portlsPgInfo.Name))
            {
                if (!_readOnly)
                {
                    txtName.Text = portlsPgInfo.Name;
                }

                // The title gets the name through Html in both modes, while the text box receives
                // the raw name.
                lblShowName.Text = Html(portlsPgInfo.Name);                
            }
            componentsInnerRow1.Controls.Add(componentsInnerCell1);

            // Description row...
            componentsInnerRow1 = new TableRow();
            componentsInnerRow1.CssClass = m_tableComponentsClass;
            _components.Controls.Add(componentsInnerRow1);
            componentsInnerCell1 = new TableCell();
            componentsInnerCell1.CssClass = m_tableComponentsClass;

            //Description
            Label descLabel = new Label();
            descLabel.Text = IceNetTexts.Description;
            componentsInnerCell1.Controls.Add(descLabel);
            componentsInnerRow1.Controls.Add(componentsInnerCell1);
            
            // ... and value
            componentsInnerCell1 = new TableCell();
            componentsInnerCell1.CssClass = "ice_details_lastcolumn";

            // The value cell holds either a four-row multi-line text box for editing or a plain
            // label for display, so exactly one of txtDescr and lblShowDescr is assigned.
            if (!_readOnly)
            {
                TextBox edit2 = new TextBox();
                edit2.CssClass = "ice_input";
                edit2.Style["width"] = "20em";
                edit2.TextMode = TextBoxMode.MultiLine;
                edit2.Rows = 4;

                this.txtDescr = edit2;
                componentsInnerCell1.Controls.Add(edit2);
            }
            else
            {
                Label edit2 = new Label();
                this.lblShowDescr = edit2;
                componentsInnerCell1.Controls.Add(edit2);
            }            
            
            // As with the name, an empty description leaves the field blank; in read-only mode the
            // description is shown through Html in the label.
            if(!string.IsNullOrEmpty(portlsPgInfo.Description))
            {
                if (!_readOnly)
                {
                    txtDescr.Text = portlsPgInfo.Description;
                }
                else
                {
                    lblShowDescr.Text = Html(portlsPgInfo.Description);
                }
            }
            componentsInnerRow1.Controls.Add(componentsInnerCell1);


            
            // The Save row spans both columns and exists only in editing mode, so
            // SubmitButtonClicked can fire only if ReadOnly was false when the children were
            // built.
            if (!_readOnly)
            {              
                // Save button...
                componentsInnerRow1 = new TableRow();
                _components.Controls.Add(componentsInnerRow1);
                componentsInnerCell1 = new TableCell();
                componentsInnerCell1.ColumnSpan = 2;
                componentsInnerCell1.CssClass = "ice_details_lastcolumn";

                _submitBtnAdd.Text = WebTexts.Save;
                _submitBtnAdd.CssClass = "ice_input";
                // Attaching the Click handler here means the button raises nothing in read-only
                // mode, where this block never runs.
                _submitBtnAdd.Click += new System.EventHandler(this.btnSubmitClick);
                componentsInnerCell1.Controls.Add(_submitBtnAdd);

                componentsInnerRow1.Controls.Add(componentsInnerCell1);
            }
            
            // The table is the only child this method adds to the control.
            this.Controls.Add(_components);
        }

        /// <summary>
        /// Eventhandler für Klick auf Save-Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSubmitClick(object sender, System.EventArgs e)
        {
            // With no subscriber the click is ignored; unlike PortalConfigContentControl, this
            // control has no built-in save.
            if (SubmitButtonClicked != null)
            {
                SubmitButtonClicked(this, new ItemEventArgs());
            }
        }
    }
}
