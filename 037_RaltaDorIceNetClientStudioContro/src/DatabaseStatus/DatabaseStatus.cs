/*
 * Shows the repository mode and four timestamps in a list, and lets the user switch the mode
 * between Design and Runtime. Load, Refresh and both reset buttons all end in LoadData, which
 * reads everything from the service in one call and rebuilds the rows. A radio-button switch asks
 * the service to set the mode and then reloads. LoadData detaches the change handler while it sets
 * the buttons, so that showing the current mode does not send it back to the service.
 */
using System;
using System.Drawing;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.DatabaseStatus
{
    public partial class DatabaseStatus : RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl, IDatabaseStatus, IControl
    {
        public DatabaseStatus()
            : base(RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.DataService, RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.MainFrame, typeof(DatabaseStatus).Name, "Database Status")
        {
            InitializeComponent();
            // These replace the images the designer assigned, so the common-cache button shows
            // "System-Cut" rather than "System-Delete".
            this.toolStripButtonRefresh.Image = CImageHelper.GetImage("System-Refresh");
            this.toolStripButtonResetConfigTimestamp.Image = CImageHelper.GetImage("System-Undo");
            this.toolStripButtonResetCommonCache.Image = CImageHelper.GetImage("System-Cut");
            // The handler is kept in a field so that LoadData can remove and re-add the same
            // delegate. It is not attached here, so it first takes effect at the end of the first
            // LoadData.
            this.m_checkedChangedEventHandler = new System.EventHandler(this.radioButton_CheckedChanged);
        }

        public override Image Image
        {
            get { return CImageHelper.GetImage("System-DatabaseStatus"); }
        }

        private System.EventHandler m_checkedChangedEventHandler;

        private void DatabaseStatus_Load(object sender, EventArgs e)
        {
            this.LoadData();
        }

        private void LoadData()
        {
            RepositoryMode repositoryMode;
            DateTime databaseTimestamp, runtimeTimestamp, modelTimestamp, configTimestamp;
            this.Service.RepositoryGetStatus(out repositoryMode,
                out databaseTimestamp, out runtimeTimestamp, out modelTimestamp, out configTimestamp);

            // This drops the five placeholder rows from the designer, and any earlier rows, so
            // each reload yields exactly five rows.
            this.listView.Items.Clear();

            var item0 = new System.Windows.Forms.ListViewItem("Repository Mode");
            string subItem0 = repositoryMode.ToString();
            item0.SubItems.Add(new System.Windows.Forms.ListViewItem.ListViewSubItem(item0, subItem0));
            this.listView.Items.Add(item0);

            var item1 = new System.Windows.Forms.ListViewItem("Database Time (UTC)");
            // DateTime.MinValue means no value and is shown as "-/-". The same rule applies to
            // each timestamp below.
            var subItem1 = (databaseTimestamp == DateTime.MinValue) ? "-/-" : DateTimeUtils.SerializeUtc(databaseTimestamp);
            item1.SubItems.Add(new System.Windows.Forms.ListViewItem.ListViewSubItem(item1, subItem1));
            this.listView.Items.Add(item1);

            var item2 = new System.Windows.Forms.ListViewItem("Runtime Timestamp (UTC)");
            var subItem2 = (runtimeTimestamp == DateTime.MinValue) ? "-/-" : DateTimeUtils.SerializeUtc(runtimeTimestamp);
            item2.SubItems.Add(new System.Windows.Forms.ListViewItem.ListViewSubItem(item2, subItem2));
            this.listView.Items.Add(item2);

            var item3 = new System.Windows.Forms.ListViewItem("Model Timestamp (UTC)");
            var subItem3 = (modelTimestamp == DateTime.MinValue) ? "-/-" : DateTimeUtils.SerializeUtc(modelTimestamp);
            item3.SubItems.Add(new System.Windows.Forms.ListViewItem.ListViewSubItem(item3, subItem3));
            this.listView.Items.Add(item3);

            var item4 = new System.Windows.Forms.ListViewItem("Config Timestamp (UTC)");
            var subItem4 = (configTimestamp == DateTime.MinValue) ? "-/-" : DateTimeUtils.SerializeUtc(configTimestamp);
            item4.SubItems.Add(new System.Windows.Forms.ListViewItem.ListViewSubItem(item4, subItem4));
            this.listView.Items.Add(item4);

            this.radioButtonRuntime.CheckedChanged -= m_checkedChangedEventHandler;
            // A mode other than Design or Runtime throws here. The rows are already rebuilt, but
            // the handler stays detached until a later LoadData completes.
            if (repositoryMode == RepositoryMode.Design)
            {
                this.radioButtonDesign.Checked = true;
            }
            else if (repositoryMode == RepositoryMode.Runtime)
            {
                this.radioButtonRuntime.Checked = true;
            }
            else
            {
                throw new Exception("Unrecognized repository mode.");
            }
            // The handler is attached only to the Runtime button. Both buttons share panelBottom,
            // so checking either one toggles Runtime, and a switch in either direction raises this
            // event once.
            this.radioButtonRuntime.CheckedChanged += m_checkedChangedEventHandler;
        }

        /// <summary>
        /// Runs LoadData straight away under a wait cursor, then restores the cursor that was
        /// current before.
        /// </summary>
        private void LoadDataDelayed()
        {
            var cursor = System.Windows.Forms.Cursor.Current;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.LoadData();
            this.Cursor = cursor;
        }

        /// <summary>
        /// By the time this runs, the button the user picked is already checked, so its Checked
        /// state decides which mode to request.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.radioButtonDesign.Checked)
                {
                    this.Service.RepositorySetMode(RepositoryMode.Design);
                }

                else if (this.radioButtonRuntime.Checked)
                {
                    this.Service.RepositorySetMode(RepositoryMode.Runtime);
                }

                else
                {
                    throw new Exception("Repository mode was not checked/selected.");
                }
            }
            catch (Exception ex)
            {
                // A service or selection error is shown to the user rather than rethrown.
                System.Windows.Forms.MessageBox.Show("There was a problem on changing repository mode.\n" + ex.Message);
            }
            finally
            {
                // This reload also runs after a failure, so the buttons go back to the mode the
                // service reports. LoadData detaches this handler while it sets them, so the
                // reload does not call this handler again.
                this.LoadDataDelayed();
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            this.LoadData();
        }

        private void toolStripButtonResetConfigTimestamp_Click(object sender, EventArgs e)
        {
            // The reload afterwards shows the timestamp as it is after the reset.
            this.Service.ResetConfigTimestamp();
            this.LoadData();
        }

        private void toolStripButtonResetCommonCache_Click(object sender, EventArgs e)
        {
            // The reload refreshes the status shown after the cache reset.
            this.Service.ResetCommonCache();
            this.LoadData();
        }
    }
}
