using System;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Package
{
	/// <summary>
	/// Can show all object types of a package.
	/// </summary>
	[ItemDetailsContent(ItemType = ItemType.Package, Collapsed = true, Caching = true,
		MaximumHeight = 300, Priority = 3)]
	public class ObjectTypesControl : ContentBase, IContent
	{		
		#region private members
		/// <summary>
		/// Tree control for displaying object types.
		/// </summary>
		private RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.ObjectType.TreeControl m_pTreeObjectTypes;
		private System.Windows.Forms.Panel m_pPanelObjectTypes;
		/// <summary>
		/// Stays -1 until UpdateContent succeeds. A failed load does not reset it.
		/// </summary>
		int m_heightRequired = -1;

		#endregion

		/// <summary>
		/// Constructor for controls ItemType.Package, MaximumHeight = 300, Priority = 3
		/// </summary>
		/// <param name="pService">IceNet service.</param>
		/// <param name="packageId">Id of package.</param>
		/// <param name="itemType">Type of item displayed in parent control.</param>
		public ObjectTypesControl( IDataService pService, String packageId,
			ItemType itemType)
			: base(pService, packageId, itemType)
		{			
			InitializeComponent();
			// Applied after the designer layout, so the parent sets the size. The panel is
			// anchored on all sides and resizes with the control.
			this.Dock = System.Windows.Forms.DockStyle.Fill;			
			m_pTreeObjectTypes=new RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.ObjectType.TreeControl(Service,
				GetAttributes(itemType).MaximumHeight);
			m_pTreeObjectTypes.Size = m_pPanelObjectTypes.Size;
			m_pPanelObjectTypes.Controls.Add(m_pTreeObjectTypes);												
		}

		/// <summary>
		/// Creates neither tree nor service, so only the empty panel is shown.
		/// </summary>
		public ObjectTypesControl()
			{InitializeComponent();}

		#region IContent Members

		/// <summary>
		/// Update GUI with all object types.
		/// </summary>
		public bool UpdateContent()
		{
			// Exceptions from the service or the tree are caught silently and turn into false.
			try
			{
				// Suspended inside the try, so the finally resumes layout on the early false
				// returns as well.
				SuspendLayout();
				ObjectTypeInfo[] pObjectTypes;
				if (Service.PackageGetObjTypes(ItemId, out pObjectTypes) == false)
					return false;
				m_pTreeObjectTypes.ClearNodes();
				if (m_pTreeObjectTypes.DisplayObjectTypes(pObjectTypes) == false)
						return false;
				// Tree height plus the space the control leaves around the panel. Example: control
				// 30, panel 24, tree 200 gives 30 + 200 - 24 = 206.
				m_heightRequired = Height + m_pTreeObjectTypes.Height - m_pPanelObjectTypes.Height;
				
				return true;
			}
			catch {}
			finally{ResumeLayout();}
			return false;
		}

		/// <summary>
		/// Height required to display all object types.
		/// </summary>
		public int HeightRequired
		{get { return m_heightRequired; }}

		public String Title
		{get{return RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("ItemDetails.ObjectTypes");}}
	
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
			this.m_pPanelObjectTypes = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// m_pPanelObjectTypes
			// 
			this.m_pPanelObjectTypes.Anchor = System.Windows.Forms.AnchorStyles.Top 
			| System.Windows.Forms.AnchorStyles.Bottom
			| System.Windows.Forms.AnchorStyles.Left
			| System.Windows.Forms.AnchorStyles.Right;
			this.m_pPanelObjectTypes.Location = new System.Drawing.Point(3, 3);
			this.m_pPanelObjectTypes.Name = "m_pPanelObjectTypes";
			this.m_pPanelObjectTypes.Size = new System.Drawing.Size(274, 24);
			this.m_pPanelObjectTypes.TabIndex = 5;
			// 
			// ObjectTypesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.m_pPanelObjectTypes);
			this.MinimumSize = new System.Drawing.Size(280, 30);
			this.Name = "ObjectTypesControl";
			this.Size = new System.Drawing.Size(280, 30);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
