/*
 * Shows a borderless login window that lists saved service connections, lets the user create or
 * edit one, and opens a data service for the chosen entry before handing it to the main form. The
 * connection combo box is filled with a "new" entry, then a "desktop" entry, then the configured
 * connection names. Its selection decides which controls are enabled and what the login button
 * does. LogIn builds a desktop, database or web/REST service from the selected connection's
 * settings, logs in, stores the service on the main form, shows that form and hides this one. The
 * window draws its own close cross and can be dragged by its background, through mouse handlers
 * that share the pressed flag, the current cross image index and the drag offset.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Configuration.Settings;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.SmartClient.LoginConfig;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;

namespace RaltaDor.IceNet.Client.Studio.SmartClient
{
    public partial class SmartClientSplashScreen : Form, ISplashScreen
    {
        /// <summary>
        /// Temporary variable - Splash form offset.
        /// </summary>
        private Point _offset;
        private Label label1;
        private Label label2;
        private Label label3;
        private Button m_btnLogin;
        private TextBox m_tbxUser;
        private TextBox m_tbxPwd;
        /// <summary>
        /// Filled by DisplayLoginConfigs; its text is the key used to look up connection settings
        /// throughout the class.
        /// </summary>
        private ComboBox m_cboUrl;
        private ProgressBar m_prgBar;
        private Label m_lblReport;
        private Button m_btnEditConfig;
        private IContainer components;
        private ImageList m_pImageList;
        private PictureBox m_pbxCross;

        /// <summary>
        /// Either injected through the constructor or replaced in LogIn by the service built for
        /// the selected connection; that service is then handed to the main form.
        /// </summary>
        private IDataService m_pService;
        private IMainForm m_pMainForm;

        /// <summary>
        /// True between a mouse press inside the cross area and the next mouse release, so hovering
        /// can show the pressed image.
        /// </summary>
        private bool m_pressed = false;
        /// <summary>
        /// Index of the image shown in the cross picture box: 0 is shown when idle, 1 when hovering
        /// or pressed off the cross, and 2 when pressed while hovering.
        /// </summary>
        private int m_currentCrossImage = 0;
        private Label label4;
        private Label m_pLabelSmartClientVersion;

        /// <summary>
        /// Localized texts of the two fixed combo entries, compared against the combo text to tell
        /// them from configured connection names.
        /// </summary>
        private string m_newConnectionItem;
        private string m_desktopConnectionItem;
        /// <summary>
        /// Set from DisplayLoginConfigs results and exposed through IsCancelled.
        /// </summary>
        private bool cancelled;
        /// <summary>
        /// Kept so that services created later in LogIn get the same log handler as the injected
        /// one.
        /// </summary>
        LogEventHandler m_pLogHandler;
        /// <summary>
        /// Raised at the start of every LogIn attempt, before any service is created.
        /// </summary>
        public event RaltaDor.IceNet.Client.Studio.Controls.Common.VoidHandler OnReconnect;

        /// <summary>
        /// Receives each newly created data service so controls configured through it use the
        /// current connection.
        /// </summary>
        ControlsConfig m_pControlsConfig;

        #region ISplashScreen Members

        /// <summary>
        /// The log handler is attached to the injected service only when one is given.
        /// InitializeComponent must run before any control is touched, and the password character
        /// set below replaces the designer's '#'. When the injected service is a desktop service,
        /// the combo is fixed to the desktop entry, all inputs are locked, and autoclose makes the
        /// Shown handler log in without user input.
        /// </summary>
        public SmartClientSplashScreen(IDataService pService, IMainForm pMainForm, LogEventHandler logHandler)
        {
            m_pLogHandler = logHandler;

            if (pService != null)
            {
                m_pService = pService;
                m_pService.Log += logHandler;
            }

            InitializeComponent();

            m_pMainForm = pMainForm;
            m_pbxCross.Image = m_pImageList.Images[0];
            m_btnEditConfig.Enabled = false;
            m_btnLogin.Enabled = false;
            m_prgBar.Visible = false;

            label1.Text = CL10nHelper.L10n("General.User") + ":";
            label2.Text = CL10nHelper.L10n("General.Password") + ":";

            m_btnLogin.Text = CL10nHelper.L10n("General.Login");
            m_newConnectionItem = CL10nHelper.L10n("General.New") + "...";
            m_desktopConnectionItem = CL10nHelper.L10n("General.Desktop") + "...";

            m_tbxPwd.PasswordChar = '●';

            m_pControlsConfig = ControlsConfig.InitSettings(m_pMainForm);

            // With firstStart true the early return in DisplayLoginConfigs is skipped, so the
            // result is !cancelled; cancelled is still false here, so it stays false.
            cancelled = !DisplayLoginConfigs(ConfigurationHelper.Service.General.DefaultConnection, true);

            if (m_pService != null && m_pService.IsDesktop())
            {
                autoclose = true;

                m_cboUrl.Text = m_desktopConnectionItem;
                m_btnLogin.Enabled = false;
                m_cboUrl.Enabled = false;
                m_btnEditConfig.Enabled = false;
            }
        }

        public bool IsCancelled()
        {
            return cancelled;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Read from the stored connection settings, not from the user text box; null when the
        /// combo shows the new or desktop entry or a name with no saved connection.
        /// </summary>
        private string UserName
        {
            get
            {
                if (ConfigurationHelper.Service.ContainsConnection(m_cboUrl.Text))
                {
                    ServiceConnectionSettings serviceSettings = ConfigurationHelper.Service.Connection(m_cboUrl.Text);

                    return serviceSettings.User;
                }

                return null;
            }
        }

        private string Url
        {
            get
            {
                if (ConfigurationHelper.Service.ContainsConnection(m_cboUrl.Text))
                {
                    ServiceConnectionSettings serviceSettings = ConfigurationHelper.Service.Connection(m_cboUrl.Text);

                    return serviceSettings.Url;
                }

                return null;
            }
        }

        /// <summary>
        /// Only the connection name shown in the combo, not the server URL; used in the main window
        /// title.
        /// </summary>
        private String ServerName
        {
            get
            {
                return m_cboUrl.Text;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            m_prgBar = new System.Windows.Forms.ProgressBar();
            m_btnLogin = new System.Windows.Forms.Button();
            m_tbxUser = new System.Windows.Forms.TextBox();
            m_tbxPwd = new System.Windows.Forms.TextBox();
            m_cboUrl = new System.Windows.Forms.ComboBox();
            m_btnEditConfig = new System.Windows.Forms.Button();
            m_lblReport = new System.Windows.Forms.Label();
            m_pbxCross = new System.Windows.Forms.PictureBox();
            m_pImageList = new System.Windows.Forms.ImageList(components);
            label4 = new System.Windows.Forms.Label();
            m_pLabelSmartClientVersion = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(m_pbxCross)).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.ForeColor = System.Drawing.Color.Black;
            label1.Location = new System.Drawing.Point(50, 217);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(80, 23);
            label1.TabIndex = 0;
            label1.Text = "User:";
            // 
            // label2
            // 
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label2.ForeColor = System.Drawing.Color.Black;
            label2.Location = new System.Drawing.Point(50, 252);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(80, 23);
            label2.TabIndex = 1;
            label2.Text = "Password:";
            // 
            // label3
            // 
            label3.BackColor = System.Drawing.Color.Transparent;
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label3.ForeColor = System.Drawing.Color.Black;
            label3.Location = new System.Drawing.Point(50, 182);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(112, 23);
            label3.TabIndex = 2;
            label3.Text = "Connection:";
            // 
            // m_prgBar
            // 
            m_prgBar.Location = new System.Drawing.Point(50, 327);
            m_prgBar.Name = "m_prgBar";
            m_prgBar.Size = new System.Drawing.Size(380, 16);
            m_prgBar.TabIndex = 3;
            // 
            // m_btnLogin
            // 
            m_btnLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            m_btnLogin.Location = new System.Drawing.Point(360, 287);
            m_btnLogin.Name = "m_btnLogin";
            m_btnLogin.Size = new System.Drawing.Size(70, 27);
            m_btnLogin.TabIndex = 4;
            m_btnLogin.Click += new System.EventHandler(m_btnLogin_Click);
            // 
            // m_tbxUser
            // 
            m_tbxUser.Location = new System.Drawing.Point(160, 217);
            m_tbxUser.Name = "m_tbxUser";
            m_tbxUser.Size = new System.Drawing.Size(270, 20);
            m_tbxUser.TabIndex = 2;
            // 
            // m_tbxPwd
            // 
            m_tbxPwd.Location = new System.Drawing.Point(160, 252);
            m_tbxPwd.Name = "m_tbxPwd";
            m_tbxPwd.PasswordChar = '#';
            m_tbxPwd.Size = new System.Drawing.Size(270, 20);
            m_tbxPwd.TabIndex = 3;
            // 
            // m_cboUrl
            // 
            m_cboUrl.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            m_cboUrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_cboUrl.Location = new System.Drawing.Point(160, 182);
            m_cboUrl.Name = "m_cboUrl";
            m_cboUrl.Size = new System.Drawing.Size(235, 21);
            m_cboUrl.TabIndex = 0;
            m_cboUrl.DrawItem += new System.Windows.Forms.DrawItemEventHandler(cboUrl_DrawItem);
            m_cboUrl.SelectedIndexChanged += new System.EventHandler(m_cboUrl_SelectedIndexChanged);
            // 
            // m_btnEditConfig
            // 
            m_btnEditConfig.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            m_btnEditConfig.Location = new System.Drawing.Point(405, 182);
            m_btnEditConfig.Name = "m_btnEditConfig";
            m_btnEditConfig.Size = new System.Drawing.Size(24, 21);
            m_btnEditConfig.TabIndex = 1;
            m_btnEditConfig.Text = "...";
            m_btnEditConfig.Click += new System.EventHandler(m_btnEditConfig_Click);
            // 
            // m_lblReport
            // 
            m_lblReport.BackColor = System.Drawing.Color.Transparent;
            m_lblReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            m_lblReport.ForeColor = System.Drawing.Color.Black;
            m_lblReport.Location = new System.Drawing.Point(50, 287);
            m_lblReport.Name = "m_lblReport";
            m_lblReport.Size = new System.Drawing.Size(304, 23);
            m_lblReport.TabIndex = 9;
            // 
            // m_pbxCross
            // 
            m_pbxCross.BackColor = System.Drawing.Color.Transparent;
            m_pbxCross.Enabled = false;
            m_pbxCross.Location = new System.Drawing.Point(440, 16);
            m_pbxCross.Name = "m_pbxCross";
            m_pbxCross.Size = new System.Drawing.Size(20, 20);
            m_pbxCross.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            m_pbxCross.TabIndex = 10;
            m_pbxCross.TabStop = false;
            // 
            // m_pImageList
            // 
            // The cross images (not in the source tree) are drawn instead of read from the form's resources.
            m_pImageList.ImageSize = new System.Drawing.Size(20, 20);
            m_pImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            m_pImageList.Images.AddRange(new System.Drawing.Image[] { RaltaDor.IceNet.Client.Studio.SmartClient.UI.Properties.Resources.Cross(0), RaltaDor.IceNet.Client.Studio.SmartClient.UI.Properties.Resources.Cross(1), RaltaDor.IceNet.Client.Studio.SmartClient.UI.Properties.Resources.Cross(2) });
            m_pImageList.TransparentColor = System.Drawing.Color.Transparent;
            m_pImageList.Images.SetKeyName(0, "cross1.bmp");
            m_pImageList.Images.SetKeyName(1, "cross2.bmp");
            m_pImageList.Images.SetKeyName(2, "cross3.bmp");
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.BackColor = System.Drawing.Color.Transparent;
            label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.163636F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label4.ForeColor = System.Drawing.Color.Gray;
            label4.Location = new System.Drawing.Point(297, 79);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(57, 16);
            label4.TabIndex = 12;
            label4.Text = "Version:";
            // 
            // m_pLabelSmartClientVersion
            // 
            m_pLabelSmartClientVersion.AutoSize = true;
            m_pLabelSmartClientVersion.BackColor = System.Drawing.Color.Transparent;
            m_pLabelSmartClientVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.163636F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            m_pLabelSmartClientVersion.ForeColor = System.Drawing.Color.Gray;
            m_pLabelSmartClientVersion.Location = new System.Drawing.Point(297, 108);
            m_pLabelSmartClientVersion.Name = "m_pLabelSmartClientVersion";
            m_pLabelSmartClientVersion.Size = new System.Drawing.Size(87, 16);
            m_pLabelSmartClientVersion.TabIndex = 11;
            m_pLabelSmartClientVersion.Text = "0.0.0000.0000";
            // 
            // SmartClientSplashScreen
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackgroundImage = RaltaDor.IceNet.Client.Studio.SmartClient.UI.Properties.Resources.sc2;
            ClientSize = new System.Drawing.Size(480, 480);
            Controls.Add(label4);
            Controls.Add(m_pLabelSmartClientVersion);
            Controls.Add(m_pbxCross);
            Controls.Add(m_lblReport);
            Controls.Add(m_btnEditConfig);
            Controls.Add(m_cboUrl);
            Controls.Add(m_tbxPwd);
            Controls.Add(m_tbxUser);
            Controls.Add(m_btnLogin);
            Controls.Add(m_prgBar);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Icon = RaltaDor.IceNet.Client.Studio.SmartClient.UI.Properties.Resources.Icon;
            KeyPreview = true;
            Name = "SmartClientSplashScreen";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "ice.NET Studio - Login";
            Load += new System.EventHandler(SmartClientSplashScreen_Load);
            MouseUp += new System.Windows.Forms.MouseEventHandler(SmartClientSplashScreen_MouseUp);
            Shown += new System.EventHandler(SmartClientSplashScreen_Shown);
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(SmartClientSplashScreen_FormClosed);
            MouseDown += new System.Windows.Forms.MouseEventHandler(SmartClientSplashScreen_MouseDown);
            MouseMove += new System.Windows.Forms.MouseEventHandler(SmartClientSplashScreen_MouseMove);
            KeyDown += new System.Windows.Forms.KeyEventHandler(SmartClientSplashScreen_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(m_pbxCross)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region ISplashScreen Members

        /// <summary>
        /// DoEvents lets pending window messages run first, so the form repaints while the caller
        /// keeps working on the UI thread. The percent must fall inside the progress bar range,
        /// which is 0 to 100 with the designer defaults, or the ProgressBar rejects it.
        /// </summary>
        public void ReportProgress(int percent, string message)
        {
            Application.DoEvents();

            m_prgBar.Value = percent;
            m_lblReport.Text = message;
        }

        /// <summary>
        /// Rebuilds the combo from scratch, so any earlier entries and selection are lost. Setting
        /// the combo text selects the matching entry, which runs the selection handler and updates
        /// the fields and buttons. Without a name it selects the last entry.
        /// </summary>
        private bool DisplayLoginConfigs(string connectionName, bool firstStart)
        {
            m_cboUrl.Items.Clear();
            m_cboUrl.Items.Add(m_newConnectionItem);
            m_cboUrl.Items.Add(m_desktopConnectionItem);

            foreach (ServiceConnectionSettings serviceSettings in ConfigurationHelper.Service.Connections)
            {
                m_cboUrl.Items.Add(serviceSettings.Name);
            }

            if (connectionName != null && !connectionName.Equals(string.Empty))
            {
                m_cboUrl.Text = connectionName;
            }
            else
            {
                if (!firstStart && m_cboUrl.Items.Count == 1)
                {
                    return false;
                }
                else
                {
                    // Example: with saved connections A and B the items are new, desktop, A, B, so
                    // B is chosen; with no saved connections the desktop entry is chosen.
                    m_cboUrl.Text = m_cboUrl.Items[m_cboUrl.Items.Count-1].ToString();
                }
            }

            // Apart from the early branch, this returns the negation of the current cancelled
            // flag, so callers that assign the result back leave the flag as it was.
            return !cancelled;
        }

        /// <summary>
        /// Returns true only after a successful login has shown the main form. It returns false,
        /// usually after a message box, when the connection is unknown, the proxy password prompt
        /// is cancelled, the login is refused or service setup throws.
        /// </summary>
        private bool LogIn()
        {
            try
            {
                if (OnReconnect != null)
                {
                    OnReconnect();
                }

                string message = "";
                bool logOn = false;

                // The selected entry is stored as the default before connecting, so even a failed
                // attempt preselects it next time; a failed save only warns and the login
                // continues.
                ConfigurationHelper.Service.General.DefaultConnection = m_cboUrl.Text;
                if (!ConfigurationHelper.SaveSettings())
                {
                    MessageBox.Show(this, "Couldn't save settings to remember the connection as default", "Configuration save warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                if (m_cboUrl.Text == m_desktopConnectionItem)
                {
                    // The desktop service needs no credentials, so the login step is skipped and
                    // logOn is set directly.
                    m_pService = new CDesktopServiceImpl(ConfigurationHelper.EnableDebugMode, m_pLogHandler);
                    m_pControlsConfig.DataService = m_pService;
                    ControlsConfig.Settings.ConnectionType = CL10nHelper.L10n("General.Desktop");

                    logOn = true;
                }
                else
                {
                    // An entry without saved settings cannot be connected; this returns false
                    // without any message.
                    if (!ConfigurationHelper.Service.ContainsConnection(m_cboUrl.Text))
                    {
                        return false;
                    }

                    // database connection
                    if (ConfigurationHelper.Service.Connection(m_cboUrl.Text).ConnectionType.Equals(ServiceConnectionSettings.ConnectionType_Database))
                    {
                        // A database connection passes the typed user name together with the
                        // stored server, connection string and vaults.
                        m_pService = new CDataServiceImpl(m_cboUrl.Text, m_tbxUser.Text,
                            ConfigurationHelper.Service.Connection(m_cboUrl.Text).DatabaseServer,
                            ConfigurationHelper.Service.Connection(m_cboUrl.Text).DatabaseConnectionString,
                            ConfigurationHelper.Service.Connection(m_cboUrl.Text).Vaults,
                            ConfigurationHelper.EnableDebugMode, m_pLogHandler);
                        m_pControlsConfig.DataService = m_pService;
                    }
                    else
                    {
                        // Any type other than database goes through this branch; the flag only
                        // distinguishes REST from the other service type.
                        bool restService = ConfigurationHelper.Service.Connection(m_cboUrl.Text).ConnectionType.Equals(ServiceConnectionSettings.ConnectionType_RestService);

                        m_pService = new CDataServiceImpl(restService, m_cboUrl.Text, ConfigurationHelper.Service.Connection(m_cboUrl.Text).Url, ConfigurationHelper.EnableDebugMode, m_pLogHandler);
                        m_pControlsConfig.DataService = m_pService;

                        // Stays null unless an explicit proxy that requires authentication is
                        // configured; it is then either prompted for or taken from the saved
                        // settings.
                        string password = null;

                        // Set proxy information if needed
                        if (ConfigurationHelper.Service.Connection(m_cboUrl.Text).UseProxy && !ConfigurationHelper.Service.Connection(m_cboUrl.Text).Proxy.UseIEProxy && ConfigurationHelper.Service.Connection(m_cboUrl.Text).Proxy.SmartClient.AuthenticationRequired)
                        {
                            if (ConfigurationHelper.Service.Connection(m_cboUrl.Text).Proxy.SmartClient.Authentication.SavePassword == false)
                            {
                                ProxyPasswordQueryDialog dialog = new ProxyPasswordQueryDialog();
                                DialogResult res = dialog.ShowDialog();

                                if (res != DialogResult.OK)
                                {
                                    return false;
                                }

                                password = dialog.Password;
                            }
                            else
                            {
                                password = ConfigurationHelper.Service.Connection(m_cboUrl.Text).Proxy.SmartClient.Authentication.Password;
                            }
                        }

                        // REST services do not support keep alive, so do not configure HttpWebRequests
                        if (!restService)
                        {
                            // These HTTP settings and the proxy setup below apply only to non-REST
                            // services; a REST service uses the service as created.
                            m_pService.SetDisableHttpKeepAlive(ConfigurationHelper.Service.Connection(m_cboUrl.Text).DisableKeepAlive);
                            m_pService.SetDisableExpect100Continue(ConfigurationHelper.Service.Connection(m_cboUrl.Text).DisableExpect100Continue);

                            if (ConfigurationHelper.Service.Connection(m_cboUrl.Text).UseProxy)
                            {
                                if (ConfigurationHelper.Service.Connection(m_cboUrl.Text).Proxy.UseIEProxy)
                                {
                                    m_pService.SetIEProxy();
                                }
                                else if (ConfigurationHelper.Service.Connection(m_cboUrl.Text).Proxy.SmartClient.AuthenticationRequired)
                                {
                                    m_pService.SetProxy(ConfigurationHelper.Service.Connection(m_cboUrl.Text).Proxy.SmartClient.Url, ConfigurationHelper.Service.Connection(m_cboUrl.Text).Proxy.SmartClient.Authentication.User, password);
                                }
                                else
                                {
                                    m_pService.SetProxy(ConfigurationHelper.Service.Connection(m_cboUrl.Text).Proxy.SmartClient.Url, null, null);
                                }
                            }
                        }

                        // Checked before Login, so an interface mismatch that throws ends in the
                        // catch blocks below instead of a login attempt.
                        m_pService.CheckServiceInterfaceVersion();
                    }

                    // On failure the service fills message, which is shown in the warning box
                    // below.
                    logOn = m_pService.Login(m_tbxUser.Text, m_tbxPwd.Text, out message);

                    if (logOn)
                    {
                        // For database and web connections the stored connection type is recorded;
                        // the desktop branch records the localized desktop label instead.
                        ControlsConfig.Settings.ConnectionType = ConfigurationHelper.Service.Connection(m_cboUrl.Text).ConnectionType;
                    }
                }

                // we are logged in, show mainform
                if (logOn)
                {
                    ControlsConfig.Settings.UserName = this.UserName;

                    // Lower-cased only for the window title; the setting itself keeps its case.
                    string connectionName = ControlsConfig.Settings.ConnectionType.ToLower();

                    // set the data service for the MainApplicationForm
                    m_pMainForm.DataService = m_pService;

                    Form mainForm = (Form)m_pMainForm;

                    // Only non-desktop connections get the title built from the stored user,
                    // connection type and connection name.
                    if(m_cboUrl.Text != m_desktopConnectionItem)
                        mainForm.Text = String.Format(CL10nHelper.L10n("General.IceDotNetStudioTitle"), this.UserName, connectionName, this.ServerName);

                    mainForm.Show();

                    // The splash form is hidden rather than closed once the main form is shown.
                    Hide();
                    return true;
                }
                else
                {
                    MessageBox.Show(this, "Cannot log on: " + message, "LogIn Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            catch (ServiceErrorException ex)
            {
                // Service errors carry their text in the ServiceResult entry ErrorMessage; any
                // other exception falls to the next block and shows its Message.
                MessageBox.Show("Can't initialize services: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't initialize services: " +  ex.Message, "Unexpected error:");
            }

            return false;
        }

        /// <summary>
        /// The progress bar is visible only while the inputs are disabled, i.e. during a login.
        /// </summary>
        public void EnableControls(bool value)
        {
            m_prgBar.Visible = !value;
            m_btnEditConfig.Enabled = value;
            m_btnLogin.Enabled = value;
            m_cboUrl.Enabled = value;
            m_tbxUser.Enabled = value;
            m_tbxPwd.Enabled = value;
        }
        #endregion

        /// <summary>
        /// If LogIn succeeds the controls stay disabled because the form is hidden; they are
        /// re-enabled only after a failure.
        /// </summary>
        private void m_btnLogin_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            EnableControls(false);

            if (!LogIn())
            {
                EnableControls(true);
            }

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// The combo is owner drawn, so each entry gets an icon chosen by kind: add, desktop, or
        /// database versus any other connection type. An index of -1 means there is no entry to
        /// draw.
        /// </summary>
        private void cboUrl_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index > -1)
            {
                Image img;
                string itemName;
                string comboItem = m_cboUrl.Items[e.Index].ToString();

                if (comboItem == m_newConnectionItem)
                {
                    img = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("Url-Add");
                    itemName = comboItem;
                }
                else if (comboItem == m_desktopConnectionItem)
                {
                    img = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("computer");
                    itemName = comboItem;
                }
                else
                {
                    if (ConfigurationHelper.Service.Connection(comboItem).ConnectionType.Equals(ServiceConnectionSettings.ConnectionType_Database))
                    {
                        img = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("LoginDB");
                    }
                    else
                    {
                        img = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("LoginWs");
                    }

                    itemName = comboItem;
                }

                e.DrawBackground();
                e.DrawFocusRectangle();

                // The icon is a 16x16 square one pixel from the left edge, centred vertically; for
                // an item 20 pixels high it starts 2 pixels below the top. The text starts 10
                // pixels right of the image width.
                e.Graphics.DrawImage(img, new Rectangle(e.Bounds.X + 1, e.Bounds.Y + (e.Bounds.Height - 16) / 2, 16, 16));
                e.Graphics.DrawString(itemName, e.Font, new SolidBrush(Color.Black), img.Width + 10, e.Bounds.Top + 1);
            }
        }

        /// <summary>
        /// Picking the desktop entry turns the button into a start button and disables the
        /// credentials. A saved connection fills user and password from its settings. An unknown
        /// name leaves login disabled.
        /// </summary>
        private void m_cboUrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_cboUrl.Text != m_newConnectionItem)
            {
                if (m_cboUrl.Text == m_desktopConnectionItem)
                {
                    m_btnEditConfig.Enabled = false;
                    m_btnLogin.Enabled = true;
                    m_btnLogin.Text = CL10nHelper.L10n("General.Start");
                    m_tbxUser.Enabled = false;
                    m_tbxPwd.Enabled = false;
                }
                else
                {
                    m_btnLogin.Text = CL10nHelper.L10n("General.Login");

                    if (ConfigurationHelper.Service.ContainsConnection(m_cboUrl.Text))
                    {
                        m_btnEditConfig.Enabled = true;
                        m_btnLogin.Enabled = true;
                        m_tbxUser.Enabled = true;
                        m_tbxPwd.Enabled = true;

                        m_tbxUser.Text = ConfigurationHelper.Service.Connection(m_cboUrl.Text).User;
                        m_tbxPwd.Text = ConfigurationHelper.Service.Connection(m_cboUrl.Text).Password;
                    }
                    else
                    {
                        m_btnEditConfig.Enabled = false;
                        m_btnLogin.Enabled = false;
                        m_tbxUser.Enabled = true;
                        m_tbxPwd.Enabled = true;
                    }
                }
            }
            else
            {
                m_btnLogin.Text = CL10nHelper.L10n("General.Login");
                m_btnEditConfig.Enabled = false;
                m_btnLogin.Enabled = false;
                m_tbxUser.Enabled = true;
                m_tbxPwd.Enabled = true;

                // Choosing the new entry opens the configuration dialog with no name, then
                // repopulates the combo with the created name on OK, or without a name otherwise,
                // which moves the selection off the new entry.
                LoginConfigDialog dialog = new LoginConfigDialog(null);
                  
                DialogResult res = dialog.ShowDialog();

                if (res == DialogResult.OK)
                {
                    cancelled = !DisplayLoginConfigs(dialog.ConfigName, false);
                }
                else
                {
                    cancelled = !DisplayLoginConfigs(null, false);
                }
            }
        }

        /// <summary>
        /// Only saved connections can be edited; for any other entry the button is disabled and
        /// nothing opens.
        /// </summary>
        private void m_btnEditConfig_Click(object sender, EventArgs e)
        {
            DialogResult res;

            if (!ConfigurationHelper.Service.ContainsConnection(m_cboUrl.Text))
            {
                m_btnEditConfig.Enabled = false;
                return;
            }

            LoginConfigDialog dialog = new LoginConfigDialog(m_cboUrl.Text);

            res = dialog.ShowDialog();

            if (res == DialogResult.OK)
            {
                cancelled = !DisplayLoginConfigs(m_cboUrl.Text, false);
            }
            else if (res == DialogResult.Abort)
            {
                // Abort repopulates without a name, so the selection falls back to the last entry
                // instead of the edited name; any other result leaves the combo unchanged.
                cancelled = !DisplayLoginConfigs(null, false);
            }
        }

        /// <summary>
        /// KeyPreview is set, so these keys reach the form whatever control has focus. Both keys
        /// act only while the login button is enabled, so they are ignored during a login or when
        /// the selection cannot log in. Enter calls LogIn directly, without the cursor and control
        /// changes of the button handler.
        /// </summary>
        private void SmartClientSplashScreen_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (m_btnLogin.Enabled)
                {
                    LogIn();
                }
            }
            if (e.KeyCode == Keys.Escape)
            {
                if (m_btnLogin.Enabled)
                {
                    Close();
                }
            }
           
        }

        /// <summary>
        /// Settings are saved on every close, whether or not a login happened.
        /// </summary>
        private void SmartClientSplashScreen_FormClosed(object sender, FormClosedEventArgs e)
        {
            ConfigurationHelper.SaveSettings();
        }

        /// <summary>
        /// The rectangle 440..460 by 16..36 matches the bounds of the cross picture box set in
        /// InitializeComponent, so the image follows hover and press state.
        /// </summary>
        private void SmartClientSplashScreen_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.X >= 440 && e.X <= 460 && e.Y >= 16 && e.Y <= 36)
            {
                // hovering
                if(m_pressed)
                    ChangeCrossImage(2);
                else
                    ChangeCrossImage(1);
            }
            else
            {
                // not hovering
                if(m_pressed)
                    ChangeCrossImage(1);
                else
                    ChangeCrossImage(0);
            }
        }

        /// <summary>
        /// Override OnMouseDown, create a persistent variable static to the class that holds the distance between the mouse pointer
        /// and the top left corner of the form. Set that variable upon mouse down.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Records the cursor position relative to the form's top left corner in screen
            // coordinates; e.g. form at (100,100) and cursor at (150,120) gives (50,20).
            _offset = new Point(Control.MousePosition.X - this.Location.X, Control.MousePosition.Y - this.Location.Y);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point p = this.PointToClient(Control.MousePosition);

            if (e.Button == MouseButtons.Left)
            {
                // Keeping the recorded offset makes the form follow the cursor while the left
                // button is held; with the offset (50,20) and the cursor at (300,200) the form
                // moves to (250,180).
                this.Location = new Point(Control.MousePosition.X - _offset.X, Control.MousePosition.Y - _offset.Y);
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// base.OnMouseDown raises this event, so the drag offset has already been recorded when
        /// the press on the cross is handled.
        /// </summary>
        private void SmartClientSplashScreen_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.X >= 440 && e.X <= 460 && e.Y >= 16 && e.Y <= 36)
            {
                m_pressed = true;

                ChangeCrossImage(2);
            }
        }

        private void SmartClientSplashScreen_MouseUp(object sender, MouseEventArgs e)
        {
            m_pressed = false;

            // The release area starts at y 13, three pixels higher than the press and hover area;
            // only a left-button release inside it closes the form.
            if (e.X >= 440 && e.X <= 460 && e.Y >= 13 && e.Y <= 36)
            {
                if (e.Button == MouseButtons.Left)
                {
                    Close();
                }
                else
                {
                    ChangeCrossImage(0);
                }
            }
            else
            {
                ChangeCrossImage(0);
            }
        }

        /// <summary>
        /// Skips the assignment when the index is unchanged, since MouseMove calls this for every
        /// cursor movement.
        /// </summary>
        private void ChangeCrossImage(int imageIndex)
        {
            if (m_currentCrossImage != imageIndex)
            {
                m_pbxCross.Image = m_pImageList.Images[imageIndex];
                m_currentCrossImage = imageIndex;
            }
        }

        private void SmartClientSplashScreen_Load(object sender, EventArgs e)
        {
            // The version shown is the version of the executing assembly.
            m_pLabelSmartClientVersion.Text = ProgramVersion.GetVersionNumberString(Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Set only in the constructor for an injected desktop service, so the login starts
        /// automatically once the form is first shown.
        /// </summary>
        private bool autoclose;
        private void SmartClientSplashScreen_Shown(object sender, EventArgs e)
        {
            if (autoclose)
               LogIn();
        }
    }
}
