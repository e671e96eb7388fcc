/*
 * Shows a text box and a search button in a one-row table, plus a custom validator, and raises
 * SubmitButtonClicked to subscribers when the button is clicked. The text box is created in the
 * constructor rather than in CreateChildControls, so ContentQuery can be read or set before the
 * child controls exist. On load it builds its children and makes the button the form's default
 * button and the text box the default focus, so pressing Enter runs a search. The button is
 * enabled only when fulltext search is enabled in configuration.
 */
using System;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using WebControls = System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.Fulltext.Controls
{
    public class FullTextSearchFormControl : IceNetWebControl, System.Web.UI.INamingContainer
    {
        /// <summary>
        /// Safe to use before CreateChildControls because the text box exists from construction,
        /// which is how the parent control preloads the query.
        /// </summary>
        public string ContentQuery
        {
            get { return m_pTextBox.Text; }
            set { m_pTextBox.Text = value; }
        }

        /// <summary>
        /// Backing delegate for SubmitButtonClicked; stays null until someone subscribes.
        /// </summary>
        private ButtonClickedEventHandler SubmitButtonClickedEventHandler;

        /// <summary>
        /// Event Handler for the Search Button
        /// </summary>
        public event RaltaDor.IceNet.Web.UI.ButtonClickedEventHandler SubmitButtonClicked
        {
            add { SubmitButtonClickedEventHandler += value; }
            remove { SubmitButtonClickedEventHandler -= value; }
        }


        public FullTextSearchFormControl()
        {
            this.m_pTextBox = new WebControls.TextBox();
            this.InitPage();
        }


        public void InitPage()
        {
            this.Load += new EventHandler(this.Page_Load);
        }


        WebControls.TextBox       m_pTextBox;
        WebControls.Button        m_btFind;

        override protected void CreateChildControls()
        {
            WebControls.Table pTable = new WebControls.Table();
            pTable.CssClass = "ice_details";
            this.Controls.Add(pTable);


            WebControls.TableRow pTableRowData = new WebControls.TableRow();
            pTable.Controls.Add(pTableRowData);

            WebControls.TableCell pTableCellData = new WebControls.TableCell();
            pTableCellData.CssClass = "ice_details";
            pTableRowData.Controls.Add(pTableCellData);

            m_pTextBox.CssClass = "ice_input";
            m_pTextBox.Style["width"] = "40em";
            pTableCellData.Controls.Add(m_pTextBox);


            pTableCellData = new WebControls.TableCell();
            pTableCellData.CssClass = "ice_details_lastcolumn";
            pTableRowData.Controls.Add(pTableCellData);

            m_btFind = new WebControls.Button();
            m_btFind.Text    = WebTexts.Search;
            m_btFind.CssClass = "ice_input";
            m_btFind.Click += new EventHandler(m_btFind_Click);
            // With fulltext disabled in configuration the form still renders, but the button
            // cannot be clicked.
            m_btFind.Enabled  = FulltextConfig.Settings.IsEnabled;

            pTableCellData.Controls.Add(m_btFind);

            WebControls.CustomValidator pErrorValidator = new WebControls.CustomValidator();
            // The message is markup wrapped around the resource text, and Dynamic display makes it
            // take up space only while it is shown.
            pErrorValidator.ErrorMessage = @"<span class=""ice_error"">" + Html(Resources.SR.Fulltext_WrongQuerySyntax) + @"</span><br />";
            pErrorValidator.Display = WebControls.ValidatorDisplay.Dynamic;
            pErrorValidator.ServerValidate += new WebControls.ServerValidateEventHandler(ValidateForm);
            this.Controls.Add(pErrorValidator);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // The children must exist first because m_btFind is created in CreateChildControls and
            // would otherwise still be null below.
            this.EnsureChildControls();

            this.Page.Form.DefaultButton    = m_btFind.UniqueID;
            this.Page.Form.DefaultFocus     = m_pTextBox.ClientID;
        }

        /// <summary>
        /// Always reports valid, so this validator never shows its message.
        /// </summary>
        protected void ValidateForm(object source, WebControls.ServerValidateEventArgs args)
        {
            args.IsValid = true;
        }

        private void m_btFind_Click(object sender, EventArgs e)
        {
            // Null when no one subscribed; clicking then does nothing.
            if (this.SubmitButtonClickedEventHandler != null)
                this.SubmitButtonClickedEventHandler(this, new RaltaDor.IceNet.Web.UI.ItemEventArgs());
        }
    }
}
