/*
 * Lists, in a tree hosted inside a panel, the relationship attribute definitions that use an
 * attribute type. The service constructor creates the tree and sizes it to the panel.
 * UpdateContent asks the service where the attribute type is used, clears the tree and fills it
 * with the relationship definitions. It then computes how tall the whole control must be to show
 * the tree.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.AttributeType
{
  [ItemDetailsContent(ItemType = ItemType.AttributeType, Caching = true, MaximumHeight = 250, Priority = 3)]
  public class RelationshipAttributeDefinitionsControl : ContentBase, IContent
  {
    private RelationshipAttributeDefinition.TreeControl m_pTreeRelationshipAttributeDefinitions;
    private IContainer components;
    private Panel m_pPanelRelationshipAttributeDefinitions;
    private int m_heightRequired = -1;

    public RelationshipAttributeDefinitionsControl(IDataService pService, string attributeTypeId, ItemType itemType)
      : base(pService, attributeTypeId, itemType)
    {
      InitializeComponent();

      Dock = DockStyle.Fill;

      // The tree is built with the item id and the MaximumHeight returned by GetAttributes for
      // this item type.
      m_pTreeRelationshipAttributeDefinitions = new RelationshipAttributeDefinition.TreeControl(ItemId, GetAttributes(itemType).MaximumHeight);
      m_pTreeRelationshipAttributeDefinitions.Size = m_pPanelRelationshipAttributeDefinitions.Size;

      m_pPanelRelationshipAttributeDefinitions.Controls.Add(m_pTreeRelationshipAttributeDefinitions);
    }

    public RelationshipAttributeDefinitionsControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Returns false when the service or the tree reports failure or anything throws, with layout
    /// resumed; the tree is cleared only after the service call succeeds.
    /// </summary>
    public bool UpdateContent()
    {
      try
      {
        SuspendLayout();

        AttrDefInfo[] aDefinitions;
        RelAttrDefInfo[] aRelDefinitions;
        if(!Service.AttrTypeGetWhereUsedList(ItemId, out aDefinitions, out aRelDefinitions))
          return false;

        m_pTreeRelationshipAttributeDefinitions.ClearNodes();

        if(!m_pTreeRelationshipAttributeDefinitions.DisplayRelationshipAttributeDefinitions(aRelDefinitions))
          return false;

        // Grows the control by the amount the tree exceeds the panel: with Height 30, panel 22 and
        // a tree 150 high, this gives 30 + 150 - 22 = 158. The value stays -1 until an update
        // succeeds.
        m_heightRequired = Height + m_pTreeRelationshipAttributeDefinitions.Height - m_pPanelRelationshipAttributeDefinitions.Height;

        return true;
      }
      catch { }
      finally
      {
        ResumeLayout();
      }

      return false;
    }

    public int HeightRequired
    {
      get { return m_heightRequired; }
    }

    public string Title
    {
      get { return CL10nHelper.L10n("ItemDetails.RelationshipAttributeDefinitions"); }
    }

    protected override void Dispose(bool disposing)
    {
      if(disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      m_pPanelRelationshipAttributeDefinitions = new Panel();
      SuspendLayout();
      //
      // m_pPanelRelationshipAttributeDefinitions
      //
      m_pPanelRelationshipAttributeDefinitions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      m_pPanelRelationshipAttributeDefinitions.Location = new Point(3, 3);
      m_pPanelRelationshipAttributeDefinitions.Name = "m_pPanelAttributeDefinitions";
      m_pPanelRelationshipAttributeDefinitions.Size = new Size(273, 22);
      m_pPanelRelationshipAttributeDefinitions.TabIndex = 0;
      //
      // RelationshipAttributeDefinitionsControl
      //
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.None;
      Controls.Add(m_pPanelRelationshipAttributeDefinitions);
      MinimumSize = new Size(280, 30);
      Name = "AttributeDefinitionsControl";
      Size = new Size(280, 30);
      ResumeLayout(false);
    }
  }
}
