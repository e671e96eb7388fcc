/*
 * Builds the full-text search form: a one-row table with a query text box, a search button and a
 * server-side validator. The text box is created in the constructor, while the button and
 * validator are created later in CreateChildControls. The Load handler forces that creation and
 * makes the button the form's default button and the text box its default focus. A button click
 * raises SubmitButtonClicked, and the query itself is read through ContentQuery.
 */
using System;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.Fulltext.Controls
{
    /// <summary>
    /// Suche-Formular für die Volltext-Suche.
    /// </summary>
    public class FulltextSearchFormControl : IceNetWebControl, System.Web.UI.INamingContainer
    {
        /// <summary>
        /// Created in the constructor rather than in CreateChildControls, so ContentQuery can be
        /// read or set before the child controls are built.
        /// </summary>
        System.Web.UI.WebControls.TextBox m_pTextBox;
        /// <summary>
        /// Null until CreateChildControls has run, which is why Page_Load calls EnsureChildControls
        /// before using it.
        /// </summary>
        System.Web.UI.WebControls.Button m_btFind;

        

        /// <summary>
        /// Works directly on the text box without calling EnsureChildControls; this is safe only
        /// because the box already exists from the constructor.
        /// </summary>
        public string ContentQuery
        {
            get
            {
                return this.m_pTextBox.Text;
            }
            set
            {
                this.m_pTextBox.Text = value;
            }
        }


        #region Events

        /// <summary>
        /// Eventhandler für Button-Klick.
        /// </summary>
        public event ButtonClickedEventHandler SubmitButtonClicked;

        #endregion

        #region Kontruktor/Init

        /// <summary>
        /// Einfacher Konstruktor.
        /// </summary>
        public FulltextSearchFormControl()
        {

            this.m_pTextBox = new System.Web.UI.WebControls.TextBox();
          
            // Only subscribes Page_Load to Load; the child controls are not built here.
            InitPage();
        }

        /// <summary>
        /// Initialisiert die Seite.
        /// </summary>
        public void InitPage()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #endregion

        #region Events

        /// <summary>
        /// Erstellt die benötigten Controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            Table table = new Table();
            table.CssClass = "ice_details";
            this.Controls.Add(table);

            TableRow row = new TableRow();
            table.Controls.Add(row);

            TableCell cell = new TableCell();
            cell.CssClass = "ice_details";
            row.Controls.Add(cell);

            //Eingabefeld
            this.m_pTextBox.CssClass = "ice_input";
            this.m_pTextBox.Style["width"] = "40em";
            cell.Controls.Add(this.m_pTextBox);

            cell = new TableCell();
            cell.CssClass = "ice_details_lastcolumn";
            row.Controls.Add(cell);

            //Button
            this.m_btFind = new System.Web.UI.WebControls.Button();
            this.m_btFind.Text = WebTexts.Search;
            this.m_btFind.CssClass = "ice_input";
            this.m_btFind.Click += new EventHandler(m_btFind_Click);
            // When full-text search is switched off in the settings, the button is rendered
            // disabled but the form is still shown.
            m_btFind.Enabled = FulltextConfig.Settings.IsEnabled;
            cell.Controls.Add(this.m_btFind);

            CustomValidator cv1 = new CustomValidator();
            // Only the resource text is passed through Html; the surrounding span and br markup
            // are added as is.
            cv1.ErrorMessage = "<span class=\"ice_error\">" + Html(RaltaDor.IceNet.Domain.Resources.SR.Fulltext_WrongQuerySyntax) + "</span><br />";
            cv1.Display = ValidatorDisplay.Dynamic;
            cv1.ServerValidate +=new ServerValidateEventHandler(ValidateForm);
            this.Controls.Add(cv1);
        }

        /// <summary>
        /// Page.Load-Event.
        /// </summary>
        /// <param name="sender">Objekt, von dem dieses Ereignis ausgelöst wurde</param>
        /// <param name="e">Enthält die Ereignisdaten</param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            
            this.EnsureChildControls();
            // The Form properties expect different identifiers: DefaultButton takes the UniqueID
            // and DefaultFocus takes the ClientID, so pressing Enter in the form triggers this
            // search button.
            this.Page.Form.DefaultButton = this.m_btFind.UniqueID;
            this.Page.Form.DefaultFocus = this.m_pTextBox.ClientID;
        }

        /// <summary>
        /// Sets IsValid to true whatever the input is.
        /// </summary>
        protected void ValidateForm(object source, ServerValidateEventArgs args)
        {
            args.IsValid = true;
        }
        
      
        #endregion

        

        #region Button-Handler

        /// <summary>
        /// Wird bei Klick auf Suchen-Button ausgeführt.
        /// </summary>
        /// <param name="sender">Sender-Objekt</param>
        /// <param name="e">EventArgs</param>
        private void m_btFind_Click(object sender, System.EventArgs e)
        {
            // With no subscribers the click does nothing.
            if (this.SubmitButtonClicked != null)
            {
                // The ItemEventArgs carries no query data, so the search text is available only
                // through ContentQuery on the sender.
                this.SubmitButtonClicked(this, new ItemEventArgs());
            }
        }

        #endregion


    }
}
