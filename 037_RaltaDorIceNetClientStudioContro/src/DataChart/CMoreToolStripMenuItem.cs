/*
 * A context-menu item, labelled with the localized "ContextMenu.SelectFromList" text, that carries
 * a relationship array and a direction; clicking it runs the handler passed in, which can read
 * both back through the read-only properties.
 */
using System;

using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;
namespace RaltaDor.IceNet.Client.Studio.Controls.DataChart {
  
  
  internal class CMoreToolStripMenuItem : System.Windows.Forms.ToolStripMenuItem
  {
    private RelationshipInfo[] m_aRelInfos;
    private Direction m_direction;


    internal CMoreToolStripMenuItem(EventHandler pHandler, RelationshipInfo[] aRelationships, Direction direction) : base(CL10nHelper.L10n("ContextMenu.SelectFromList"))
    {
      // The array is kept by reference, so changes the caller makes to it later show through
      // Relationships.
      m_aRelInfos = aRelationships;
      m_direction = direction;
      this.Click += pHandler;
    }

    internal RelationshipInfo[] Relationships
    {
      get { return m_aRelInfos; }
    }

    internal Direction Direction
    {
      get { return m_direction; }
    }
  }

}
