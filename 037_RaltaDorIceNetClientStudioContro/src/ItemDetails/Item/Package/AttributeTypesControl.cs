using System;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Package
{
	/// <summary>
	/// Can show all attribute types of a package.
	/// </summary>
	[ItemDetailsContent(ItemType = ItemType.Package, Collapsed = true, Caching = true,
		MaximumHeight = 300, Priority = 5)]
	public class AttributeTypesControl : ContentBase, IContent
	{		
		#region private members
		/// <summary>
		/// Tree control for displaying attrbiute types.
		/// </summary>
		private RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.AttributeType.TreeControl m_pTreeAttributeTypes;
		private System.Windows.Forms.Panel m_pPanelAttributeTypes;
		/// <summary>
		/// Stays -1 until UpdateContent succeeds. A failed load keeps the earlier value.
		/// </summary>
		int m_heightRequired = -1;
		#endregion

		/// <summary>
		/// Constructor for controls ItemType.Package, MaximumHeight = 300, Priority = 5
		/// </summary>
		/// <param name="pService">IceNet service.</param>
		/// <param name="packageId">Id of package.</param>
		/// <param name="itemType">Type of item displayed in parent control.</param>
		public AttributeTypesControl( IDataService pService, String packageId,
			ItemType itemType)
			: base(pService, packageId, itemType)
		{			
			InitializeComponent();
			// Set after InitializeComponent, so the parent's layout decides the bounds. The panel
			// is anchored on all sides and follows them.
			this.Dock = System.Windows.Forms.DockStyle.Fill;			
			m_pTreeAttributeTypes=new RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.AttributeType.TreeControl(Service,
				GetAttributes(itemType).MaximumHeight);
			m_pTreeAttributeTypes.Size = m_pPanelAttributeTypes.Size;
			m_pPanelAttributeTypes.Controls.Add(m_pTreeAttributeTypes);												
		}

		/// <summary>
		/// No service or tree is set up here, so this instance shows only the empty panel.
		/// </summary>
		public AttributeTypesControl()
			{InitializeComponent();}

		#region IContent Members

		/// <summary>
		/// Update GUI with all attribute types.
		/// </summary>
		public bool UpdateContent()
		{
			// Any exception from the service or the tree is swallowed and reported as false.
			try
			{
				// Inside the try, so the finally resumes layout on every exit, including the early
				// false returns.
				SuspendLayout();
				AttrTypeInfo[] pAttributeTypes;
				if (Service.PackageGetAttrTypes(ItemId, out pAttributeTypes) == false)
					return false;
				m_pTreeAttributeTypes.ClearNodes();
				if (m_pTreeAttributeTypes.DisplayAttributeTypes(pAttributeTypes) == false)
						return false;
				// The tree's height plus the margins around the panel. Example: control 30, panel
				// 22, tree 180 gives 30 + 180 - 22 = 188.
				m_heightRequired = Height + m_pTreeAttributeTypes.Height - m_pPanelAttributeTypes.Height;
				return true;
			}
			catch {}
			finally{ResumeLayout();}
			return false;
		}

		/// <summary>
		/// Height required to display all attribute types.
		/// </summary>
		public int HeightRequired
		{get { return m_heightRequired; }}

		public String Title
		{get{return RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("ItemDetails.AttributeTypes");}}
	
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
			this.m_pPanelAttributeTypes = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// m_pPanelAttributeTypes
			// 
			this.m_pPanelAttributeTypes.Anchor = System.Windows.Forms.AnchorStyles.Top 
			| System.Windows.Forms.AnchorStyles.Bottom
			| System.Windows.Forms.AnchorStyles.Left
			| System.Windows.Forms.AnchorStyles.Right;
			this.m_pPanelAttributeTypes.Location = new System.Drawing.Point(3, 3);
			this.m_pPanelAttributeTypes.Name = "m_pPanelAttributeTypes";
			this.m_pPanelAttributeTypes.Size = new System.Drawing.Size(273, 22);
			this.m_pPanelAttributeTypes.TabIndex = 0;
			// 
			// AttributeTypesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.m_pPanelAttributeTypes);
			this.MinimumSize = new System.Drawing.Size(280, 30);
			this.Name = "AttributeTypesControl";
			this.Size = new System.Drawing.Size(280, 30);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
