using System;
using System.Web;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Ajax.UI;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;

namespace RaltaDor.IceNet.Domain.Reporting.UI
{
    /// <summary>
    /// Adds value pickers and validators to a report-parameter table after it has rendered. For
    /// each row that has a ReportParam, it raises ShowSelectLink so that subscribers can fill
    /// ShowLinkEventArgs with predefined values, a menu manager or a picker URL. For text inputs it
    /// then sets read-only display text and a required validator for non-optional parameters. It
    /// always adds the control's custom validator, a select link when a menu manager is given, and
    /// a popup link when a URL is given. For dropdown rows it only preselects the predefined value.
    /// </summary>
    public class DynamicEnumReportParamsControlExtender
    {
        /// <summary>
        /// Raised without a null check, so a handler must be attached before rendering finishes.
        /// </summary>
        public event ShowLinkEventHandler ShowSelectLink;
        /// <summary>
        /// The alias keys are registered with RefreshOpenerHelper, so the popup can address the
        /// right text boxes by client ID.
        /// </summary>
        public const string ValueControlAlias = "value";
        public const string DisplayValueControlAlias = "displayedValue";

        private ILocalizationProvider m_pLocalizationProvider;
        private IReportParamsControl m_pControl;

        public DynamicEnumReportParamsControlExtender(IReportParamsControl pControl, ILocalizationProvider pLocalizationProvider)
        {
            m_pLocalizationProvider = pLocalizationProvider;
            m_pControl = pControl;
            m_pControl.RenderingFinished += new EventHandler(Control_RenderingFinished);
        }
        private void Control_RenderingFinished(object sender, EventArgs e)
        {
            foreach (TableRow row in m_pControl.Table.Rows)
            {
                ReportParam pReportParam = m_pControl.GetReportParam(row);
                if (pReportParam != null)
                {
                    ShowLinkEventArgs args = new ShowLinkEventArgs(pReportParam);
                    ShowSelectLink(this, args);
                    TextBox pTextBoxDisplayValue = m_pControl.GetDisplayValueControl(row);
                    TextBox pTextBoxValue = m_pControl.GetValueControl(row);
                    if (pTextBoxValue != null)
                    {
                        // Hidden mode shows a read-only display box, while the separate value box
                        // holds the real value.
                        if (args.HiddenValueControl)
                        {
                            pTextBoxDisplayValue.Attributes["readonly"] = "readonly";
                            // Without a translation the prompt becomes
                            // "[Message.PleaseSelectValue]...".
                            pTextBoxDisplayValue.Text = args.PredefinedDisplayValue != null ? args.PredefinedDisplayValue : L10n("Message.PleaseSelectValue", true) + "...";
                            if (args.PredefinedValue != null)
                            {
                                pTextBoxValue.Text = args.PredefinedValue.ToString();
                            }
                        }
                        else
                        {
                            // Otherwise the display box serves as the value box. With the display
                            // slot set to null, only one control goes to the select link and only
                            // the value alias is registered.
                            pTextBoxValue = pTextBoxDisplayValue;
                            pTextBoxDisplayValue = null;
                            if (args.PredefinedValue != null)
                            {
                                pTextBoxValue.Text = args.PredefinedValue.ToString();
                            }
                        }
                        // The required validator and the custom validator both target whichever
                        // box holds the value after the swap above.
                        if (!pReportParam.Optional)
                        {
                            RequiredFieldValidator req = CreateRequiredFieldValidator(pTextBoxValue);
                            m_pControl.GetValidatorCell(row).Controls.Add(req);
                        }
                        CustomValidator customValidator = m_pControl.GetCustomValidator(pTextBoxValue, pReportParam);
                        m_pControl.GetValidatorCell(row).Controls.Add(customValidator);
                        SelectLink pSelectLink = args.BuildSelectLink(pTextBoxValue, pTextBoxDisplayValue);
                        if (pSelectLink != null)
                        {
                            // Null predefined values are stored as empty strings. The select menu
                            // manager reads back exactly these four attributes.
                            pSelectLink.UserParams.SetAttribute<ReportParamDescription>(ReportParamDescription.ReportParamName, pReportParam.Name);
                            pSelectLink.UserParams.SetAttribute<ReportParamDescription>(ReportParamDescription.Report, pReportParam.Report.Name);
                            pSelectLink.UserParams.SetAttribute<ReportParamDescription>(ReportParamDescription.PredefinedValue, args.PredefinedValue != null ? args.PredefinedValue.ToString() : "");
                            pSelectLink.UserParams.SetAttribute<ReportParamDescription>(ReportParamDescription.PredefinedDisplayValue, args.PredefinedDisplayValue != null ? args.PredefinedDisplayValue : "");
                            m_pControl.GetPickerCell(row).Controls.Add(pSelectLink);
                        }
                        if (args.Url != null)
                        {
                            HyperLink HyperLinkSite = new HyperLink();
                            RefreshOpenerHelper helper = new RefreshOpenerHelper();
                            if (args.HiddenValueControl)
                            {
                                helper.AddControlAlias(DisplayValueControlAlias, pTextBoxDisplayValue.ClientID);
                                helper.AddControlAlias(ValueControlAlias, pTextBoxValue.ClientID);
                            }
                            else
                            {
                                helper.AddControlAlias(ValueControlAlias, pTextBoxValue.ClientID);
                            }
                            // For example, Url /pick.aspx, report Sales and param Region give
                            // /pick.aspx?report=Sales&param=Region&ids=<encoded aliases>. Only the
                            // ids part is URL-encoded.
                            string url = args.Url + "?report=" + pReportParam.Report.Name + "&param=" + pReportParam.Name + "&ids=" + HttpUtility.UrlEncode(helper.ToString());
                            // The onclick opens the picker in a new window and returns false to
                            // cancel normal navigation. NavigateUrl remains the target if script
                            // does not run.
                            HyperLinkSite.Attributes["onclick"] = "window.open('" + url + "','_blank','left=200,top=100,scrollbars=yes,resizable=yes,width=700,height=700'); return false;";
                            HyperLinkSite.ImageUrl = "~/images/search16.gif";
                            HyperLinkSite.NavigateUrl = url;
                            m_pControl.GetPickerCell(row).Controls.Add(HyperLinkSite);
                        }
                    }
                    else
                    {
                        // Rows without a value text box are treated as dropdowns, which only get
                        // the predefined selection.
                        DropDownList pEnumValueControl = m_pControl.GetEnumValueControl(row);
                        if (pEnumValueControl != null && args.PredefinedValue != null)
                        {
                            pEnumValueControl.SelectedValue = args.PredefinedValue.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ControlToValidate takes the control's ID, not its ClientID. With client script off, the
        /// check runs only on the server.
        /// </summary>
        protected RequiredFieldValidator CreateRequiredFieldValidator(System.Web.UI.Control pControl)
        {
            return new RequiredFieldValidator()
            {
                ErrorMessage = "<span class=\"ice_text_error\">*</span>",
                Display = ValidatorDisplay.Dynamic,
                ControlToValidate = pControl.ID,
                EnableClientScript = false
            };
        }

        /// <summary>
        /// Returns the provider's text. When no text is available and forceString is true, it
        /// returns the id in brackets; when forceString is false, it returns null.
        /// </summary>
        private string L10n(string textId, bool forceString)
        {
            if (m_pLocalizationProvider != null)
            {
                string l10n = m_pLocalizationProvider.L10n(textId);
                if (l10n != null || !forceString)
                {
                    return l10n;
                }
                return "[" + textId + "]";
            }

            if (!forceString)
            {
                return null;
            }
            return "[" + textId + "]";
        }
    }
}
