/*
 * Renders a one-row table with a query text box and a search button, plus a server validator, and
 * turns a button click into its own SubmitButtonClicked event for the containing control. The text
 * box is created in the constructor, so ContentQuery can be read and set before the child controls
 * exist. The button and the validator are created only in CreateChildControls. At Load the
 * children are built and the form's default button and focus are pointed at them, so Enter submits
 * and the caret lands in the box.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.UI.Controls;


namespace RaltaDor.IceNet.Domain.FullText.Controls
{

	public class FullTextSearchFormControl : IceNetWebControl, INamingContainer
	{

		#region events
		public event ButtonClickedEventHandler SubmitButtonClicked;
		#endregion


		#region properties

		public string ContentQuery
		{
			get { return m_pTextBox.Text; }
			set { m_pTextBox.Text = value; }
		}

		#endregion


		#region fields
		TextBox m_pTextBox;
		Button m_btFind;

		#endregion


		#region attributes
		private ILocalizationProvider m_pLocalizationProvider;
		#endregion



		#region constructors
		public FullTextSearchFormControl(ILocalizationProvider pLocalizationProvider)
		{
			m_pTextBox = new TextBox();
			m_pLocalizationProvider = pLocalizationProvider;
			InitPage();
		}

		public void InitPage()
		{
			Load += new EventHandler(Page_Load);
		}
		#endregion


		#region CreateChildControls
		protected override void CreateChildControls()
		{
			Table table1 = new Table();
			table1.CssClass = "ice_details";
			Controls.Add(table1);

			TableRow tr = new TableRow();
			table1.Controls.Add(tr);

			// first column
			TableCell tc = new TableCell();
			tc.CssClass = "ice_details";
			tr.Controls.Add(tc);
			m_pTextBox.CssClass = "ice_input";
			
		 
			m_pTextBox.Style["width"] = "40em";
			
			tc.Controls.Add(m_pTextBox);

			tc = new TableCell();
			tc.CssClass = "ice_details_lastcolumn";

			tr.Controls.Add(tc);

			// add button
			m_btFind = new Button();
			m_btFind.Text = WebTexts.Search;
			m_btFind.CssClass = "ice_input";
			m_btFind.Click += new EventHandler(m_btFind_Click);
			// The button is disabled when the full-text configuration reports the feature as off,
			// so no click and no redirect can happen.
			m_btFind.Enabled = XmlConfig<FulltextConfig>.Settings.IsEnabled;
			tc.Controls.Add(m_btFind);

			CustomValidator validator = new CustomValidator();
			validator.ErrorMessage = "<span class=\"ice_error\">"
				 + Html(Domain.Resources.SR.Fulltext_WrongQuerySyntax) + "</span><br />";
			validator.Display = ValidatorDisplay.Dynamic;
			validator.ServerValidate += new ServerValidateEventHandler(ValidateForm);

			Controls.Add(validator);

		}
		#endregion


		#region private methods

		private void Page_Load(object sender, EventArgs e)
		{
			// This must run first: m_btFind is null until CreateChildControls has run, and the
			// next line reads its UniqueID.
			EnsureChildControls();
			Page.Form.DefaultButton = m_btFind.UniqueID;
			Page.Form.DefaultFocus = m_pTextBox.ClientID;
		}
		
		protected void ValidateForm(Object source, ServerValidateEventArgs args)
		{
			// This accepts every input, so this validator on its own never makes Page.IsValid
			// false.
			args.IsValid = true;
		}

		private void m_btFind_Click(object sender, EventArgs e)
		{
			if (SubmitButtonClicked != null)
			{
				SubmitButtonClicked(this, new ItemEventArgs());
			}
		}
		#endregion

	}
}
