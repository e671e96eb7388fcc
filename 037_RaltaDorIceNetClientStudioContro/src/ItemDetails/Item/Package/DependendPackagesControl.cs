using System;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Package
{
	/// <summary>
	/// Can show all dependend packages of a package.
	/// </summary>
	[ItemDetailsContent(ItemType = ItemType.Package, Collapsed = true, Caching = true,
		MaximumHeight = 250, Priority = 2)]
	public class DependendPackagesControl : ContentBase, IContent
	{
		#region private members
		/// <summary>
		/// Tree control for displaying dependend packages.
		/// </summary>
		private TreeControl m_pTreeDependendPackages;
		private System.Windows.Forms.Panel m_pPanelDependendPackages;
		/// <summary>
		/// Stays -1 until UpdateContent succeeds. A failed load leaves the last computed height in
		/// place.
		/// </summary>
		int m_heightRequired = -1;

		#endregion

		/// <summary>
		/// Constructor for controls ItemType.Package, MaximumHeight = 250, Priority = 2
		/// </summary>
		/// <param name="pService">IceNet service.</param>
		/// <param name="packageId">Id of package.</param>
		/// <param name="itemType">Type of item displayed in parent control.</param>
		public DependendPackagesControl( IDataService pService, String packageId,
			ItemType itemType)
			: base(pService, packageId, itemType)
		{			
			InitializeComponent();
			// Docking overrides the designed 280x30 size. The panel, anchored on all sides, grows
			// with the control.
			this.Dock = System.Windows.Forms.DockStyle.Fill;			
			m_pTreeDependendPackages=new TreeControl(Service,
				GetAttributes(itemType).MaximumHeight);
			m_pTreeDependendPackages.Size = m_pPanelDependendPackages.Size;
			m_pPanelDependendPackages.Controls.Add(m_pTreeDependendPackages);												
		}
		/// <summary>
		/// Builds only the designer layout. No tree is created and no service is attached.
		/// </summary>
		public DependendPackagesControl()
		{
			InitializeComponent();
		}
		#region IContent Members

		/// <summary>
		/// Update GUI with all dependend packages.
		/// </summary>
		public bool UpdateContent()
		{
			// Every exception ends in the final return false. The caller sees only the result.
			try
			{
				// Called inside the try, so the finally resumes layout even when a step returns
				// false early.
				SuspendLayout();
				PackageInfo[] pDependend;
				if (Service.PackageGetDependendPackages(ItemId, out pDependend)==false)
					return false;
				m_pTreeDependendPackages.ClearNodes();
				if (m_pTreeDependendPackages.DisplayPackages(pDependend) == false)
					return false;
				// Adds the margin between control and panel to the tree height. Example: control
				// 30, panel 23, tree 150 gives 30 + 150 - 23 = 157.
				m_heightRequired = Height + m_pTreeDependendPackages.Height - m_pPanelDependendPackages.Height;

				return true;
			}
			catch {}
			finally{ResumeLayout();}
			return false;
		}

		/// <summary>
		/// Height required to display all dependend packages.
		/// </summary>
		public int HeightRequired
		{get { return m_heightRequired; }}

		public String Title
		{get{return RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("ItemDetails.DependendPackages");}}
	
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be
		/// disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}			

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_pPanelDependendPackages = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// m_pPanelDependendPackages
			// 
			this.m_pPanelDependendPackages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
			| System.Windows.Forms.AnchorStyles.Left
			| System.Windows.Forms.AnchorStyles.Right;
			this.m_pPanelDependendPackages.Location = new System.Drawing.Point(3, 3);
			this.m_pPanelDependendPackages.Name = "m_pPanelDependendPackages";
			this.m_pPanelDependendPackages.Size = new System.Drawing.Size(274, 23);
			this.m_pPanelDependendPackages.TabIndex = 3;
			// 
			// DependendPackagesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.m_pPanelDependendPackages);
			this.MinimumSize = new System.Drawing.Size(280, 30);
			this.Name = "DependendPackagesControl";
			this.Size = new System.Drawing.Size(280, 30);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
