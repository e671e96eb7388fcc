/*
 * A modal form collects a name, display name and description for a new qualification and creates
 * it through the data service. The Create button, the form's AcceptButton and the Enter key in the
 * KeyDown handler all lead to CreateQualification. That method sends the three texts to the
 * service, stores the returned id and texts in a QualificationInfo, and sets DialogResult to OK.
 * Service or other errors set Cancel and show a message. A caller reads m_pQualificationInfo after
 * the dialog closes; it stays null until a call returns a non-null id.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// Dialoog fenster für das erstellen einer Qualifikation.
    /// </summary>
    public class QualificationCreateDialog : System.Windows.Forms.Form
    {

        #region Member Variablen
        //!< Ok Button.
        private System.Windows.Forms.Button m_pButtonCreate;
        //!< Abbruch Button.
        private System.Windows.Forms.Button m_pButtonCancel;
        //!< Textbox für den Namen.
        public System.Windows.Forms.TextBox m_pTextBoxName;
        //!< Textbox für den Anzeigenamen.
        public System.Windows.Forms.TextBox m_pTextBoxDisplayName;
        //!< Textbox für die Beschreibung.
        public System.Windows.Forms.TextBox m_pTextBoxDescr;
        //!< LabelName.
        private System.Windows.Forms.Label m_pLabelName;
        //!< LabelDescription.
        private System.Windows.Forms.Label m_pLabelDescription;
        //!< LabelDisplayName.
        private System.Windows.Forms.Label m_pLabelDisplayName;
        /// <summary>
        /// Container für das deklarieren eigener Member.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Die erstellte Qualifikation.
        /// </summary>
        private RaltaDor.IceNet.Client.Studio.WebProxy.QualificationInfo m_sQualificationInfo;
        /// <summary>
        /// Read-only access to the created qualification; null after Cancel, after an error, or
        /// when the service returned a null id even though the result is OK.
        /// </summary>
        public RaltaDor.IceNet.Client.Studio.WebProxy.QualificationInfo m_pQualificationInfo
        {
            get
            {
                return m_sQualificationInfo;
            }
        }
        #endregion

        #region Konstruktoren / Destruktor
        /// <summary>
        /// Initialisiert eine neue Instanz des <see cref="QualificationCreateDialog"/> Klasse.
        /// </summary>
        public QualificationCreateDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Runs after InitializeComponent so the localized title replaces the designer's
            // placeholder title.
            this.Text = CL10nHelper.L10n("ContextMenu.CreateQualification");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Methoden
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pButtonCreate = new System.Windows.Forms.Button();
            this.m_pButtonCancel = new System.Windows.Forms.Button();
            this.m_pTextBoxName = new System.Windows.Forms.TextBox();
            this.m_pTextBoxDisplayName = new System.Windows.Forms.TextBox();
            this.m_pTextBoxDescr = new System.Windows.Forms.TextBox();
            this.m_pLabelName = new System.Windows.Forms.Label();
            this.m_pLabelDescription = new System.Windows.Forms.Label();
            this.m_pLabelDisplayName = new System.Windows.Forms.Label();
            this.SuspendLayout();

            this.m_pButtonCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonCreate.Location = new System.Drawing.Point(164, 160);
            this.m_pButtonCreate.Name = "m_pButtonCreate";
            this.m_pButtonCreate.Size = new System.Drawing.Size(88, 24);
            this.m_pButtonCreate.TabIndex = 7;
            this.m_pButtonCreate.Text = "Create";
            this.m_pButtonCreate.Click += new System.EventHandler(this.m_pButtonCreate_Click);

            this.m_pButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pButtonCancel.Location = new System.Drawing.Point(258, 161);
            this.m_pButtonCancel.Name = "m_pButtonCancel";
            this.m_pButtonCancel.Size = new System.Drawing.Size(88, 24);
            this.m_pButtonCancel.TabIndex = 8;
            this.m_pButtonCancel.Text = "Cancel";

            this.m_pTextBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxName.Location = new System.Drawing.Point(12, 32);
            this.m_pTextBoxName.Name = "m_pTextBoxName";
            this.m_pTextBoxName.Size = new System.Drawing.Size(334, 20);
            this.m_pTextBoxName.TabIndex = 2;

            this.m_pTextBoxDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxDisplayName.Location = new System.Drawing.Point(12, 79);
            this.m_pTextBoxDisplayName.Name = "m_pTextBoxDisplayName";
            this.m_pTextBoxDisplayName.Size = new System.Drawing.Size(334, 20);
            this.m_pTextBoxDisplayName.TabIndex = 4;

            this.m_pTextBoxDescr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxDescr.Location = new System.Drawing.Point(12, 129);
            this.m_pTextBoxDescr.Name = "m_pTextBoxDescr";
            this.m_pTextBoxDescr.Size = new System.Drawing.Size(334, 20);
            this.m_pTextBoxDescr.TabIndex = 6;

            this.m_pLabelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pLabelName.Location = new System.Drawing.Point(12, 9);
            this.m_pLabelName.Name = "m_pLabelName";
            this.m_pLabelName.Size = new System.Drawing.Size(334, 20);
            this.m_pLabelName.TabIndex = 1;
            this.m_pLabelName.Text = "Name";
            this.m_pLabelName.TextAlign = System.Drawing.ContentAlignment.BottomLeft;

            this.m_pLabelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pLabelDescription.Location = new System.Drawing.Point(12, 112);
            this.m_pLabelDescription.Name = "m_pLabelDescription";
            this.m_pLabelDescription.Size = new System.Drawing.Size(334, 17);
            this.m_pLabelDescription.TabIndex = 5;
            this.m_pLabelDescription.Text = "Description";
            this.m_pLabelDescription.TextAlign = System.Drawing.ContentAlignment.BottomLeft;

            this.m_pLabelDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pLabelDisplayName.Location = new System.Drawing.Point(12, 55);
            this.m_pLabelDisplayName.Name = "m_pLabelDisplayName";
            this.m_pLabelDisplayName.Size = new System.Drawing.Size(334, 21);
            this.m_pLabelDisplayName.TabIndex = 3;
            this.m_pLabelDisplayName.Text = "Display Name";
            this.m_pLabelDisplayName.TextAlign = System.Drawing.ContentAlignment.BottomLeft;

            this.AcceptButton = this.m_pButtonCreate;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_pButtonCancel;
            this.ClientSize = new System.Drawing.Size(359, 196);
            this.Controls.Add(this.m_pLabelDisplayName);
            this.Controls.Add(this.m_pLabelDescription);
            this.Controls.Add(this.m_pLabelName);
            this.Controls.Add(this.m_pTextBoxDescr);
            this.Controls.Add(this.m_pTextBoxName);
            this.Controls.Add(this.m_pTextBoxDisplayName);
            this.Controls.Add(this.m_pButtonCancel);
            this.Controls.Add(this.m_pButtonCreate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QualificationCreateDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "QualificationCreateDialog";
            this.Load += new System.EventHandler(this.QualificationCreateDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QualificationCreateDialog_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Handhabt das drücken von Tasten.
        /// <para>
        /// ESC   - Close the dialog.
        /// </para>
        /// <para>
        /// ENTER - Create.
        /// </para>
        /// </summary>
        /// <param name="sender">Objekt das dieses Event wirft.</param>
        /// <param name="e">Enthält die gedrückte Taste.</param>
        private void QualificationCreateDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Escape closes the form directly; the Cancel button needs no handler because its
            // DialogResult is Cancel and it is the form's CancelButton.
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            { // Close the dialog
                Close();
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                // Enter uses the same path as the Create button, so validation and error handling
                // are shared.
                CreateQualification();
            }
        }

        /// <summary>
        /// Erstellen der Qualification.  
        /// </summary>
        private void CreateQualification()
        {

            // Only an exactly empty name is rejected; a name of spaces passes, and display name
            // and description may be empty.
            if (m_pTextBoxName.Text == "")
            {
                MessageBox.Show("Please set the Name!");
                // Returning here leaves DialogResult unchanged, so the dialog stays open for
                // correction.
                return;
            }

            try
            {
                // The service returns the new qualification's id; the info object below is built
                // from that id plus the texts as they were sent.
                string qualid = ControlsConfig.Settings.DataService.QualificationCreate(m_pTextBoxName.Text, m_pTextBoxDisplayName.Text, m_pTextBoxDescr.Text);

                // With a null id no info object is built, yet the result below is still OK.
                if (qualid != null)
                {
                    m_sQualificationInfo = new QualificationInfo();
                    m_sQualificationInfo.Id = qualid;
                    m_sQualificationInfo.Name = m_pTextBoxName.Text;
                    m_sQualificationInfo.DisplayName = m_pTextBoxDisplayName.Text;
                    m_sQualificationInfo.Description = m_pTextBoxDescr.Text;
                }
                // When the form is shown with ShowDialog, assigning DialogResult closes it and
                // becomes the ShowDialog return value.
                DialogResult = DialogResult.OK;
            }
            catch (ServiceErrorException ex)
            {
                // Cancel here also closes a modal dialog, so the user must reopen it to retry.
                DialogResult = DialogResult.Cancel;
                // The server's own message is taken from the ErrorMessage entry of the exception's
                // ServiceResult.
                MessageBox.Show("Can't create new Qualification: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                // Any other failure, such as a connection problem, ends the same way but shows the
                // exception message.
                DialogResult = DialogResult.Cancel;
                MessageBox.Show("Can't create new Qualification: " + ex.Message, "Unexpected error:");
            }
        }
        #endregion

        #region Eventhandler
        /// <summary>
        /// Handhabt den Klick auf den Create-Button.
        /// </summary>
        /// <param name="sender">Objekt das dieses Event wirft.</param>
        /// <param name="e">Wird standardmäßig mit geliefert, aber meist nicht benutzt.</param>
        private void m_pButtonCreate_Click(object sender, System.EventArgs e)
        {
            CreateQualification();
        }

        /// <summary>
        /// Handhabt das Laden des Dialogs.
        /// </summary>
        /// <param name="sender">Objekt das dieses Event wirft.</param>
        /// <param name="e">Wird standardmäßig mit geliefert, aber meist nicht benutzt.</param>
        private void QualificationCreateDialog_Load(object sender, System.EventArgs e)
        {
            // Styling runs on Load, after InitializeComponent has created every control it may
            // touch.
            Client.Studio.UI.Utils.StyleExtender.ApplyStyle(this);
            this.Icon = Client.Studio.Controls.Properties.Resources.App;
        }
        #endregion

    }
}
