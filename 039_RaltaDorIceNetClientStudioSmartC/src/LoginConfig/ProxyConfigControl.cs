/*
 * Shows and edits the proxy settings of one named connection held by ConfigurationHelper.Service.
 * UpdateSettings reads that connection and sets the check boxes and text boxes, enabling each
 * nested group only when the option above it allows it: use proxy, then IE proxy off, then
 * authentication required, then save password. Each of the four check-box handlers writes its new
 * state straight into the configuration and then calls UpdateSettings(false) to work out the
 * enabled states again. The m_updating flag is set while UpdateSettings runs, so the handlers
 * ignore the CheckedChanged events that the refresh itself raises. The URL, user, password and the
 * two disable check boxes are not written back here; the caller reads them through the properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;

namespace RaltaDor.IceNet.Client.Studio.SmartClient.LoginConfig
{
	/// <summary>
	/// Summary description for ProxyConfigControl.
	/// </summary>
	internal class ProxyConfigControl : UserControl
	{

		#region Private Data Members

		private CheckBox m_pCheckBoxDisableHttpKeepAlive;
		private CheckBox m_pCheckBoxDisableExpect100Continue1;
		private CheckBox m_pCheckBoxUseProxy;
		private GroupBox m_pGroupBoxUseProxy;
		private CheckBox m_pCheckBoxUserIEProxy;
		private GroupBox m_pGroupBoxUseIEProxy;
		private Label m_pLabelUrl;
		private TextBox m_pTextBoxUrl;
		private CheckBox m_pCheckBoxAuthenticationRequired;
		private GroupBox m_pGroupBoxAuthenticationRequired;
		private Label m_pLabelUser;
		private TextBox m_pTextBoxUser;
		private CheckBox m_pCheckBoxSavePassword;
		private Label m_pLabelPassword;
		private TextBox m_pTextBoxPassword;
	
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		private string m_name;
		/// <summary>
		/// True only while UpdateSettings runs, because setting Checked from code raises
		/// CheckedChanged and would otherwise call the handlers again.
		/// </summary>
		private bool m_updating;

		#endregion


		#region Constructor / Destructor

		/// <summary>
		/// The name selects the connection entry that every read and write in this control goes
		/// through.
		/// </summary>
		internal ProxyConfigControl(string name)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_name = name;

			// When the proxy is off, UpdateSettings leaves these text boxes alone, so this
			// clearing is what keeps them empty in that case.
			m_pTextBoxUrl.Text			= null;
			m_pTextBoxUser.Text		= null;
			m_pTextBoxPassword.Text = null;
			// Settings are loaded before the handlers below are attached, so this first fill
			// cannot trigger any configuration writes.
			if(UpdateSettings(true) == false)
				return;

			//
			// Set text values
			//
			m_pCheckBoxUseProxy.Text						= CL10nHelper.L10n("Config.UseProxy");
			m_pCheckBoxDisableHttpKeepAlive.Text			= CL10nHelper.L10n("Config.DisableHttpKeepAlive");
			m_pCheckBoxDisableExpect100Continue1.Text		= CL10nHelper.L10n("Config.DisableExpect100Continue");
			m_pCheckBoxUserIEProxy.Text					= CL10nHelper.L10n("Config.UseIEProxy");
			m_pCheckBoxAuthenticationRequired.Text			= CL10nHelper.L10n("Config.AuthenticationRequired");
			m_pLabelUser.Text							= CL10nHelper.L10n("General.User");
			m_pCheckBoxSavePassword.Text					= CL10nHelper.L10n("Config.SavePassword");
			m_pLabelPassword.Text						= CL10nHelper.L10n("General.Password");
			
			//
			// Register for the Events
			//
			m_pCheckBoxUseProxy.CheckedChanged			+= new EventHandler(UseProxy_CheckedChanged);
			// Only the four check boxes that drive the enabled state get handlers; the two disable
			// check boxes have none and are read through their properties.
			m_pCheckBoxUserIEProxy.CheckedChanged		+= new EventHandler(UseIEProxy_CheckedChanged);
			m_pCheckBoxAuthenticationRequired.CheckedChanged	+= new EventHandler(AuthenticationRequired);
			m_pCheckBoxSavePassword.CheckedChanged		+= new EventHandler(SavePassword_CheckedChanged);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion


		#region Methods

		#region Method: InitializeComponent()

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_pCheckBoxUseProxy = new System.Windows.Forms.CheckBox();
			this.m_pCheckBoxUserIEProxy = new System.Windows.Forms.CheckBox();
			this.m_pGroupBoxUseIEProxy = new System.Windows.Forms.GroupBox();
			this.m_pGroupBoxAuthenticationRequired = new System.Windows.Forms.GroupBox();
			this.m_pTextBoxUser = new System.Windows.Forms.TextBox();
			this.m_pLabelUser = new System.Windows.Forms.Label();
			this.m_pTextBoxPassword = new System.Windows.Forms.TextBox();
			this.m_pLabelPassword = new System.Windows.Forms.Label();
			this.m_pCheckBoxSavePassword = new System.Windows.Forms.CheckBox();
			this.m_pCheckBoxAuthenticationRequired = new System.Windows.Forms.CheckBox();
			this.m_pLabelUrl = new System.Windows.Forms.Label();
			this.m_pTextBoxUrl = new System.Windows.Forms.TextBox();
			this.m_pGroupBoxUseProxy = new System.Windows.Forms.GroupBox();
			this.m_pCheckBoxDisableHttpKeepAlive = new System.Windows.Forms.CheckBox();
			this.m_pCheckBoxDisableExpect100Continue1 = new System.Windows.Forms.CheckBox();
			this.m_pGroupBoxUseIEProxy.SuspendLayout();
			this.m_pGroupBoxAuthenticationRequired.SuspendLayout();
			this.m_pGroupBoxUseProxy.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pCheckBoxUseProxy
			// 
			this.m_pCheckBoxUseProxy.AutoSize = true;
			this.m_pCheckBoxUseProxy.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_pCheckBoxUseProxy.Location = new System.Drawing.Point(24, 3);
			this.m_pCheckBoxUseProxy.Name = "m_pCheckBoxUseProxy";
			this.m_pCheckBoxUseProxy.Size = new System.Drawing.Size(79, 18);
			this.m_pCheckBoxUseProxy.TabIndex = 0;
			this.m_pCheckBoxUseProxy.Text = "Use proxy";
			// 
			// m_pCheckBoxUserIEProxy
			// 
			this.m_pCheckBoxUserIEProxy.AutoSize = true;
			this.m_pCheckBoxUserIEProxy.Location = new System.Drawing.Point(21, 9);
			this.m_pCheckBoxUserIEProxy.Name = "m_pCheckBoxUserIEProxy";
			this.m_pCheckBoxUserIEProxy.Size = new System.Drawing.Size(192, 17);
			this.m_pCheckBoxUserIEProxy.TabIndex = 0;
			this.m_pCheckBoxUserIEProxy.Text = "Use Internet Explorer proxy settings";
			this.m_pCheckBoxUserIEProxy.UseVisualStyleBackColor = true;
			// 
			// m_pGroupBoxUseIEProxy
			// 
			this.m_pGroupBoxUseIEProxy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pGroupBoxUseIEProxy.Controls.Add(this.m_pGroupBoxAuthenticationRequired);
			this.m_pGroupBoxUseIEProxy.Controls.Add(this.m_pCheckBoxAuthenticationRequired);
			this.m_pGroupBoxUseIEProxy.Controls.Add(this.m_pLabelUrl);
			this.m_pGroupBoxUseIEProxy.Controls.Add(this.m_pTextBoxUrl);
			this.m_pGroupBoxUseIEProxy.Location = new System.Drawing.Point(6, 36);
			this.m_pGroupBoxUseIEProxy.Name = "m_pGroupBoxUseIEProxy";
			this.m_pGroupBoxUseIEProxy.Size = new System.Drawing.Size(481, 189);
			this.m_pGroupBoxUseIEProxy.TabIndex = 1;
			this.m_pGroupBoxUseIEProxy.TabStop = false;
			// 
			// m_pGroupBoxAuthenticationRequired
			// 
			this.m_pGroupBoxAuthenticationRequired.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pGroupBoxAuthenticationRequired.Controls.Add(this.m_pTextBoxUser);
			this.m_pGroupBoxAuthenticationRequired.Controls.Add(this.m_pLabelUser);
			this.m_pGroupBoxAuthenticationRequired.Controls.Add(this.m_pTextBoxPassword);
			this.m_pGroupBoxAuthenticationRequired.Controls.Add(this.m_pLabelPassword);
			this.m_pGroupBoxAuthenticationRequired.Controls.Add(this.m_pCheckBoxSavePassword);
			this.m_pGroupBoxAuthenticationRequired.Enabled = false;
			this.m_pGroupBoxAuthenticationRequired.Location = new System.Drawing.Point(6, 76);
			this.m_pGroupBoxAuthenticationRequired.Name = "m_pGroupBoxAuthenticationRequired";
			this.m_pGroupBoxAuthenticationRequired.Size = new System.Drawing.Size(469, 109);
			this.m_pGroupBoxAuthenticationRequired.TabIndex = 3;
			this.m_pGroupBoxAuthenticationRequired.TabStop = false;
			// 
			// m_pTextBoxUser
			// 
			this.m_pTextBoxUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pTextBoxUser.Location = new System.Drawing.Point(148, 15);
			this.m_pTextBoxUser.Name = "m_pTextBoxUser";
			this.m_pTextBoxUser.Size = new System.Drawing.Size(312, 20);
			this.m_pTextBoxUser.TabIndex = 1;
			// 
			// m_pLabelUser
			// 
			this.m_pLabelUser.Location = new System.Drawing.Point(6, 18);
			this.m_pLabelUser.Name = "m_pLabelUser";
			this.m_pLabelUser.Size = new System.Drawing.Size(136, 17);
			this.m_pLabelUser.TabIndex = 0;
			this.m_pLabelUser.Text = "User";
			// 
			// m_pTextBoxPassword
			// 
			this.m_pTextBoxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pTextBoxPassword.Enabled = false;
			this.m_pTextBoxPassword.Location = new System.Drawing.Point(148, 83);
			this.m_pTextBoxPassword.Name = "m_pTextBoxPassword";
			this.m_pTextBoxPassword.PasswordChar = '*';
			this.m_pTextBoxPassword.Size = new System.Drawing.Size(312, 20);
			this.m_pTextBoxPassword.TabIndex = 4;
			// 
			// m_pLabelPassword
			// 
			this.m_pLabelPassword.Location = new System.Drawing.Point(6, 86);
			this.m_pLabelPassword.Name = "m_pLabelPassword";
			this.m_pLabelPassword.Size = new System.Drawing.Size(136, 17);
			this.m_pLabelPassword.TabIndex = 3;
			this.m_pLabelPassword.Text = "Password";
			// 
			// m_pCheckBoxSavePassword
			// 
			this.m_pCheckBoxSavePassword.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_pCheckBoxSavePassword.Location = new System.Drawing.Point(9, 50);
			this.m_pCheckBoxSavePassword.Name = "m_pCheckBoxSavePassword";
			this.m_pCheckBoxSavePassword.Size = new System.Drawing.Size(170, 24);
			this.m_pCheckBoxSavePassword.TabIndex = 2;
			this.m_pCheckBoxSavePassword.Text = "Save password";
			// 
			// m_pCheckBoxAuthenticationRequired
			// 
			this.m_pCheckBoxAuthenticationRequired.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_pCheckBoxAuthenticationRequired.Location = new System.Drawing.Point(15, 48);
			this.m_pCheckBoxAuthenticationRequired.Name = "m_pCheckBoxAuthenticationRequired";
			this.m_pCheckBoxAuthenticationRequired.Size = new System.Drawing.Size(225, 22);
			this.m_pCheckBoxAuthenticationRequired.TabIndex = 2;
			this.m_pCheckBoxAuthenticationRequired.Text = "Authentication required";
			// 
			// m_pLabelUrl
			// 
			this.m_pLabelUrl.Location = new System.Drawing.Point(12, 18);
			this.m_pLabelUrl.Name = "m_pLabelUrl";
			this.m_pLabelUrl.Size = new System.Drawing.Size(47, 15);
			this.m_pLabelUrl.TabIndex = 0;
			this.m_pLabelUrl.Text = "URL:";
			// 
			// m_pTextBoxUrl
			// 
			this.m_pTextBoxUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pTextBoxUrl.Location = new System.Drawing.Point(154, 15);
			this.m_pTextBoxUrl.Name = "m_pTextBoxUrl";
			this.m_pTextBoxUrl.Size = new System.Drawing.Size(312, 20);
			this.m_pTextBoxUrl.TabIndex = 1;
			// 
			// m_pGroupBoxUseProxy
			// 
			this.m_pGroupBoxUseProxy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pGroupBoxUseProxy.Controls.Add(this.m_pGroupBoxUseIEProxy);
			this.m_pGroupBoxUseProxy.Controls.Add(this.m_pCheckBoxUserIEProxy);
			this.m_pGroupBoxUseProxy.Enabled = false;
			this.m_pGroupBoxUseProxy.Location = new System.Drawing.Point(3, 27);
			this.m_pGroupBoxUseProxy.Name = "m_pGroupBoxUseProxy";
			this.m_pGroupBoxUseProxy.Size = new System.Drawing.Size(493, 228);
			this.m_pGroupBoxUseProxy.TabIndex = 1;
			this.m_pGroupBoxUseProxy.TabStop = false;
			// 
			// m_pCheckBoxDisableHttpKeepAlive
			// 
			this.m_pCheckBoxDisableHttpKeepAlive.AutoSize = true;
			this.m_pCheckBoxDisableHttpKeepAlive.Location = new System.Drawing.Point(163, 4);
			this.m_pCheckBoxDisableHttpKeepAlive.Name = "m_pCheckBoxDisableHttpKeepAlive";
			this.m_pCheckBoxDisableHttpKeepAlive.Size = new System.Drawing.Size(138, 17);
			this.m_pCheckBoxDisableHttpKeepAlive.TabIndex = 2;
			this.m_pCheckBoxDisableHttpKeepAlive.Text = "Disable Http Keep Alive";
			this.m_pCheckBoxDisableHttpKeepAlive.UseVisualStyleBackColor = true;
			// 
			// m_pCheckBoxDisableExpect100Continue1
			// 
			this.m_pCheckBoxDisableExpect100Continue1.AutoSize = true;
			this.m_pCheckBoxDisableExpect100Continue1.Location = new System.Drawing.Point(323, 4);
			this.m_pCheckBoxDisableExpect100Continue1.Name = "m_pCheckBoxDisableExpect100Continue1";
			this.m_pCheckBoxDisableExpect100Continue1.Size = new System.Drawing.Size(157, 17);
			this.m_pCheckBoxDisableExpect100Continue1.TabIndex = 3;
			this.m_pCheckBoxDisableExpect100Continue1.Text = "Disable Expect100Continue";
			this.m_pCheckBoxDisableExpect100Continue1.UseVisualStyleBackColor = true;
			// 
			// ProxyConfigControl
			// 
			this.Controls.Add(this.m_pCheckBoxDisableExpect100Continue1);
			this.Controls.Add(this.m_pCheckBoxDisableHttpKeepAlive);
			this.Controls.Add(this.m_pGroupBoxUseProxy);
			this.Controls.Add(this.m_pCheckBoxUseProxy);
			this.Name = "ProxyConfigControl";
			this.Size = new System.Drawing.Size(499, 257);
			this.m_pGroupBoxUseIEProxy.ResumeLayout(false);
			this.m_pGroupBoxUseIEProxy.PerformLayout();
			this.m_pGroupBoxAuthenticationRequired.ResumeLayout(false);
			this.m_pGroupBoxAuthenticationRequired.PerformLayout();
			this.m_pGroupBoxUseProxy.ResumeLayout(false);
			this.m_pGroupBoxUseProxy.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		
		#region Method:  UseProxy_CheckedChanged(object sender, EventArgs e)
		/// <summary>
		/// Stores the new value first, so that the refresh that follows reads it back and enables
		/// or disables the proxy group to match.
		/// </summary>
		private void UseProxy_CheckedChanged(object sender, EventArgs e)
		{
			if(m_updating)
				return;

			ConfigurationHelper.Service.Connection(m_name).UseProxy = m_pCheckBoxUseProxy.Checked;
			// The argument false keeps any URL, user or password already typed, so toggling a
			// check box does not erase unsaved text.
			UpdateSettings(false);
		}
		#endregion

		#region Method:  UseIEProxy_CheckedChanged(object sender, EventArgs e)
		private void UseIEProxy_CheckedChanged(object sender, EventArgs e)
		{
			if(m_updating)
				return;

			// The IE proxy flag is stored under Proxy, one level below UseProxy.
			ConfigurationHelper.Service.Connection(m_name).Proxy.UseIEProxy = m_pCheckBoxUserIEProxy.Checked;
			UpdateSettings(false);
		}
		#endregion

		#region Method:  AuthenticationRequired(object sender, EventArgs e)
		private void AuthenticationRequired(object sender, EventArgs e)
		{
			if(m_updating)
				return;

			// The authentication flag is stored under Proxy.SmartClient.
			ConfigurationHelper.Service.Connection(m_name).Proxy.SmartClient.AuthenticationRequired = m_pCheckBoxAuthenticationRequired.Checked;
			UpdateSettings(false);
		}
		#endregion

		#region Method:  SavePassword_CheckedChanged(object sender, EventArgs e)
		private void SavePassword_CheckedChanged(object sender, EventArgs e)
		{
			if(m_updating)
				return;

			// Turning this on makes the refresh enable the password box and, if the box is empty,
			// fill it from the stored password.
			ConfigurationHelper.Service.Connection(m_name).Proxy.SmartClient.Authentication.SavePassword = m_pCheckBoxSavePassword.Checked;
			UpdateSettings(false);
		}
		#endregion


		#region Method: bool UpdateSettings(bool updateAll)
		/// <summary>
		/// Update the settings.
		/// </summary>
		/// <param name="updateAll"></param>
		/// <returns></returns>
		private bool UpdateSettings(bool updateAll)
		{
			// Must be set before any Checked property is assigned below, or each assignment would
			// call back into a handler and write to the configuration.
			m_updating = true;
			
			// Read again on every refresh, including partial ones, so these two boxes always show
			// the stored values.
			m_pCheckBoxDisableHttpKeepAlive.Checked 		= ConfigurationHelper.Service.Connection(m_name).DisableKeepAlive;
			m_pCheckBoxDisableExpect100Continue1.Checked 	= ConfigurationHelper.Service.Connection(m_name).DisableExpect100Continue;
		
			//
			// Check if proxy should be used
			//
			if(ConfigurationHelper.Service.Connection(m_name).UseProxy == false)
			{
				// Only the check box and the enabled states change; the text boxes keep their
				// contents.
				UseProxy = false;
				m_pGroupBoxUseProxy.Enabled				= false;
				m_pGroupBoxUseIEProxy.Enabled			= false;
				m_pGroupBoxAuthenticationRequired.Enabled = false;
				m_pTextBoxPassword.Enabled				= false;
			}
			else
			{
				UseProxy = true;
				m_pGroupBoxUseProxy.Enabled				= true;

				//
				// Check if IE proxy should be used
				//
				if(ConfigurationHelper.Service.Connection(m_name).Proxy.UseIEProxy == true)
				{
					UseIEProxy = true;

					// The inner check boxes keep their checked state; only their groups are
					// disabled.
					Url						= null; 
					m_pGroupBoxUseIEProxy.Enabled			= false;
					m_pGroupBoxAuthenticationRequired.Enabled = false;
					m_pTextBoxPassword.Enabled				= false;
				}
				else
				{
					UseIEProxy = false;

					// On a partial refresh the typed URL is kept unless it is empty, so toggling a
					// check box does not overwrite unsaved text.
					if(updateAll == true || string.IsNullOrEmpty(Url))
						Url						= ConfigurationHelper.Service.Connection(m_name).Proxy.SmartClient.Url;
					
					// This makes the authentication check box usable, while its group below still
					// follows the stored flag.
					m_pGroupBoxUseIEProxy.Enabled			= true;
					//
					// Check if authentification should be used
					//
					if(ConfigurationHelper.Service.Connection(m_name).Proxy.SmartClient.AuthenticationRequired == false)
					{
						AuthorizationRequired	= false;

						// User is cleared, so a later refresh with authentication on finds the box
						// empty and loads the stored user even when updateAll is false.
						User					= null;
						m_pGroupBoxAuthenticationRequired.Enabled = false;
						m_pTextBoxPassword.Enabled				= false;
					}
					else
					{
						AuthorizationRequired = true;

						// Same rule as the URL: keep typed text unless the box is empty or
						// everything is being reloaded.
						if(updateAll == true || string.IsNullOrEmpty(User))
							User				= ConfigurationHelper.Service.Connection(m_name).Proxy.SmartClient.Authentication.User;
						
						m_pGroupBoxAuthenticationRequired.Enabled = true;

						//
						// Check if the password should be saved
						//
						if(ConfigurationHelper.Service.Connection(m_name).Proxy.SmartClient.Authentication.SavePassword == false)
						{
							SavePassword	= false;

							// Password is cleared, so turning Save password on again reloads the
							// stored password.
							Password		= null;
							m_pTextBoxPassword.Enabled			= false;
						}
						else
						{
							SavePassword	= true;

							// For example, with updateAll false and "abc" typed in the box, the
							// text stays; if the box is empty, the stored password is loaded.
							if(updateAll == true || string.IsNullOrEmpty(Password))
								Password		= ConfigurationHelper.Service.Connection(m_name).Proxy.SmartClient.Authentication.Password;
							
							m_pTextBoxPassword.Enabled			= true;
						}
					}
				}
			}

			m_updating = false;

			// Every path returns true, so the early return in the constructor is never reached.
			return true;
		}
		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// These properties read and write the controls only and never touch the configuration;
		/// Hidden keeps the designer from writing them into InitializeComponent.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool UseProxy
		{
			get
			{
				return m_pCheckBoxUseProxy.Checked;
			}
			set
			{
				m_pCheckBoxUseProxy.Checked = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool DisableHttpKeepAlive
		{
			get
			{
				return m_pCheckBoxDisableHttpKeepAlive.Checked;
			}
			set
			{
				m_pCheckBoxDisableHttpKeepAlive.Checked = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool DisableExpect100Continue
		{
			get
			{
				return m_pCheckBoxDisableExpect100Continue1.Checked;
			}
			set
			{
				m_pCheckBoxDisableExpect100Continue1.Checked = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool UseIEProxy
		{
			get
			{
				return m_pCheckBoxUserIEProxy.Checked;
			}
			set
			{
				m_pCheckBoxUserIEProxy.Checked = value;
			}
		}

		/// <summary>
		/// A TextBox returns an empty string after null is assigned to it, so this getter gives ""
		/// rather than null.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal string Url
		{
			get
			{
				return m_pTextBoxUrl.Text;
			}
			set
			{
				m_pTextBoxUrl.Text = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal string User
		{
			get
			{
				return m_pTextBoxUser.Text;
			}
			set
			{
				m_pTextBoxUser.Text = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool AuthorizationRequired
		{
			get
			{
				return m_pCheckBoxAuthenticationRequired.Checked;
			}
			set
			{
				m_pCheckBoxAuthenticationRequired.Checked = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool SavePassword
		{
			get
			{
				return m_pCheckBoxSavePassword.Checked;
			}
			set
			{
				m_pCheckBoxSavePassword.Checked = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal string Password
		{
			get
			{
				return m_pTextBoxPassword.Text;
			}
			set
			{
				m_pTextBoxPassword.Text = value;
			}
		}
				
		#endregion
	}
}
