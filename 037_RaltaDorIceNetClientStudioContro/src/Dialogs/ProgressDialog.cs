using System;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// Shows the progress of a content transfer (or another activity) of one item; Cancel stops the
    /// transfer at its next progress report (ContentTransferEventArgs.Cancel).
    /// </summary>
    public class ProgressDialog : Form
    {
        private readonly Label m_pLabelActivity = new Label();
        private readonly Label m_pLabelProgress = new Label();
        private readonly ProgressBar m_pProgressBar = new ProgressBar();
        private readonly Button m_pButtonCancel = new Button();
        private bool m_cancelled;

        public ProgressDialog(string title)
        {
            Text = title;
            Size = new Size(380, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            Icon = Properties.Resources.App;

            m_pLabelActivity.SetBounds(12, 10, 340, 18);
            m_pProgressBar.SetBounds(12, 32, 340, 20);
            m_pLabelProgress.SetBounds(12, 56, 340, 18);
            m_pButtonCancel.Text = CL10nHelper.L10n("Button.Cancel");
            m_pButtonCancel.SetBounds(277, 78, 75, 24);
            // Only sets a flag: the transfer learns of it at its next progress report.
            m_pButtonCancel.Click += (s, e) => m_cancelled = true;
            Controls.AddRange(new Control[] { m_pLabelActivity, m_pProgressBar, m_pLabelProgress, m_pButtonCancel });
            IsTransfer = true;
        }

        /// <summary>A transfer shows bytes; another activity only its text.</summary>
        public bool IsTransfer { get; set; }

        public string Activity
        {
            get { return m_pLabelActivity.Text; }
            set { m_pLabelActivity.Text = value; }
        }

        public string ProgressText
        {
            get { return m_pLabelProgress.Text; }
            set { m_pLabelProgress.Text = value; }
        }

        /// <summary>
        /// A ContentTransferEventHandler: shows the part done and passes a cancel request back.
        /// </summary>
        public void UpdateProgress(object sender, ContentTransferEventArgs e)
        {
            // Example: 300 of 1200 gives 25. An unknown total (0) shows 0 and avoids a division by
            // zero; progress past the total is capped at 100.
            int percent = e.ProgressTotal > 0 ? (int)Math.Min(100, e.Progress * 100 / e.ProgressTotal) : 0;
            m_pProgressBar.Value = percent;
            // A message from the transfer takes precedence over the byte count.
            if (e.Message != null)
                ProgressText = e.Message;
            else if (IsTransfer)
                ProgressText = e.Progress + " / " + e.ProgressTotal;
            // The flag is never reset, so every later report asks to cancel too.
            e.Cancel = m_cancelled;
            // Pumps pending messages so the form repaints and a Cancel click is handled between
            // reports.
            Application.DoEvents();
        }
    }
}
