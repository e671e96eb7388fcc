/*
 * Shows the Vaults text of one named connection in a multiline text box that keeps tabs and line
 * breaks. The text is loaded once in the constructor, and the Vaults property gives callers the
 * edited text; nothing in this control writes it back to the configuration.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.SmartClient.LoginConfig
{
	/// <summary>
	/// Summary description for VaultsDBConfigControl.
	/// </summary>
	internal class VaultsDBConfigControl : UserControl
	{

		#region Private Data Members

		private	Label			m_pLabelVaults;
		private TextBox			m_pTextBoxVaults;
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components	= null;

		private string m_name;

		#endregion


		#region Constructor / Destructor

		internal VaultsDBConfigControl(string name)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_name = name;

			// Loaded only here; later changes in the configuration are not shown again.
			m_pTextBoxVaults.Text			= ConfigurationHelper.Service.Connection(m_name).Vaults;

			//
			// Set text values
			//
			m_pLabelVaults.Text				= CL10nHelper.L10n("Config.Vaults");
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
			this.m_pTextBoxVaults = new System.Windows.Forms.TextBox();
			this.m_pLabelVaults = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_pTextBoxVaults
			// 
			this.m_pTextBoxVaults.AcceptsReturn = true;
			this.m_pTextBoxVaults.AcceptsTab = true;
			this.m_pTextBoxVaults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_pTextBoxVaults.Location = new System.Drawing.Point(9, 26);
			this.m_pTextBoxVaults.Multiline = true;
			this.m_pTextBoxVaults.Name = "m_pTextBoxVaults";
			this.m_pTextBoxVaults.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.m_pTextBoxVaults.Size = new System.Drawing.Size(492, 234);
			this.m_pTextBoxVaults.TabIndex = 1;
			this.m_pTextBoxVaults.WordWrap = false;
			// 
			// m_pLabelVaults
			// 
			this.m_pLabelVaults.Location = new System.Drawing.Point(8, 5);
			this.m_pLabelVaults.Name = "m_pLabelVaults";
			this.m_pLabelVaults.Size = new System.Drawing.Size(160, 23);
			this.m_pLabelVaults.TabIndex = 0;
			this.m_pLabelVaults.Text = "Vaults XML configuration:";
			// 
			// VaultsDBConfigControl
			// 
			this.Controls.Add(this.m_pTextBoxVaults);
			this.Controls.Add(this.m_pLabelVaults);
			this.Name = "VaultsDBConfigControl";
			this.Size = new System.Drawing.Size(509, 267);
			this.Load += new System.EventHandler(this.VaultsDBConfigControl_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
	
		#endregion


		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal string Vaults
		{
			get
			{
				return m_pTextBoxVaults.Text;
			}
			set
			{
				// Both null and empty input become an empty box.
				if(string.IsNullOrEmpty(value))
					m_pTextBoxVaults.Text = "";
				else
					m_pTextBoxVaults.Text = value;
			}
		}
		
		#endregion

		/// <summary>
		/// Wired to Load in InitializeComponent, but it does nothing, so all loading happens in the
		/// constructor.
		/// </summary>
		private void VaultsDBConfigControl_Load(object sender, EventArgs e)
		{

		}
				
	}
}
