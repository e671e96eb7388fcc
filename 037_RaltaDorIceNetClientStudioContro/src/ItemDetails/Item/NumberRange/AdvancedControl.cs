/*
 * Shows a number range's next value on demand and lets the user reset the range. The Next button
 * asks the data service for a block of BlockSize values under the stored range id and writes the
 * first one into a read-only text box. The Reset button asks the service to reset the range and
 * clears the text box. After either succeeds, OnForceUpdateContent is called. UpdateContent makes
 * no service call and only records the control's current height as HeightRequired.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.NumberRange
{
    /// <summary>
    /// AdvancedControl
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.NUMBER_RANGE, Priority = 1)]
    public partial class AdvancedControl : ContentBase, IContent
    {

        #region Members

        /// <summary>
        /// Range id kept from the constructor and passed to every service call; stays null when the
        /// parameterless constructor is used.
        /// </summary>
        private string m_rangeId = null;

        #endregion

        #region Initialization

        /// <summary>
        /// AdvancedControl
        /// </summary>
        /// <param name="pService"></param>
        /// <param name="rangeId"></param>
        /// <param name="itemType"></param>
        public AdvancedControl(IDataService pService, string rangeId, ItemType itemType)
            : base(pService, rangeId, itemType)
        {
            // Stays -1 until UpdateContent first succeeds and copies the control's height.
            HeightRequired = -1;
            // One value per request unless the host changes it through the public setter; the Next
            // handler passes it to the service.
            BlockSize = 1;
            InitializeComponent();
            Dock = DockStyle.Fill;
            // Localization
            m_pBtnNext.Text = CL10nHelper.L10n("General.NextValuePreview");
            m_pBtnReset.Text = CL10nHelper.L10n("General.Reset");
            // Assign rangeId
            m_rangeId = rangeId;
        }

        /// <summary>
        /// AdvancedControl
        /// </summary>
        public AdvancedControl()
        {
            // Only builds the child controls; the range id, BlockSize and HeightRequired are not
            // set here.
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Title
        /// </summary>
        public string Title => CL10nHelper.L10n("ItemDetails.Advanced");

        /// <summary>
        /// HeightRequired
        /// </summary>
        public int HeightRequired { get; private set; }

        /// <summary>
        /// BlockSize
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int BlockSize { get; set; }

        #endregion

        #region IContent

        /// <summary>
        /// UpdateContent
        /// </summary>
        /// <returns></returns>
        public bool UpdateContent()
        {
            try
            {
                SuspendLayout();
                // Reports the current Height unchanged; nothing is loaded from the service here.
                HeightRequired = Height;
                return true;
            }
            catch
            {
            }
            finally
            {
                ResumeLayout();
            }
            // Reached only when something in the try block threw, since the success path returns
            // true; the exception itself is swallowed.
            return false;
        }

        #endregion

        #region Events

        private void m_pBtnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // Asks for BlockSize values starting at firstValue, but only the first is shown.
                // A false result leaves the shown value as it is and shows a message.
                if (!Service.NumberRangeGetNextValueBlock(m_rangeId, BlockSize, out var firstValue))
                {
                    MessageBox.Show("Can't retrieve the next value.",
                                    "Server error:");
                    return;
                }
                m_pTextBoxCurrentValue.Text = firstValue.ToString();
                OnForceUpdateContent();
            }
            catch (ServiceErrorException exception)
            {
                // The service's error text is read from the ErrorMessage entry of the result.
                MessageBox.Show("Can't retrieve the next value: " + exception.ServiceResult["ErrorMessage"].ToString(),
                                "Server error:");
            }
            catch (Exception exception)
            {
                MessageBox.Show("Can't retrieve the next value: " + exception.Message,
                                "Unexpected error:");
            }
        }

        private void m_pBtnReset_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabling the button during the call blocks repeated clicks; the finally block
                // enables it again on every path, including the early return.
                m_pBtnReset.Enabled = false;
                if (!Service.NumberRangeReset(m_rangeId))
                {
                    // A false result returns without a message and leaves the shown value in
                    // place.
                    return;
                }
                m_pTextBoxCurrentValue.Clear();
                OnForceUpdateContent();
            }
            catch (ServiceErrorException exception)
            {
                MessageBox.Show("Can't reset the value: " + exception.ServiceResult["ErrorMessage"].ToString(),
                                "Server error:");
            }
            catch (Exception exception)
            {
                MessageBox.Show("Can't reset the value: " + exception.Message,
                                "Unexpected error:");
            }
            finally
            {
                m_pBtnReset.Enabled = true;
            }
        }

        #endregion
    }
}
