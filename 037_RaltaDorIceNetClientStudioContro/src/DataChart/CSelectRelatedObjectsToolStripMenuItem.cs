/*
 * A context-menu item, labelled with the localized "ContextMenu.SelectFromList" text, that records
 * which object a click refers to (name, type name, type display name), the relationship direction
 * and the relationships involved. The constructor attaches the given handler to Click, so that
 * handler gets this item as sender and can read these values back. Unlike CMoreToolStripMenuItem,
 * every value here can be reassigned after construction.
 */
using System;
using System.ComponentModel;

using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;
namespace RaltaDor.IceNet.Client.Studio.Controls.DataChart {

  internal class CSelectRelatedObjectsToolStripMenuItem : System.Windows.Forms.ToolStripMenuItem
  {
    private string m_objectName;
    private string m_objectTypeName;
    private string m_objectTypeDisplayName;
    private RelDirection m_direction;
    private RelationshipInfo[] m_aRelationshipInfo;

    internal CSelectRelatedObjectsToolStripMenuItem(EventHandler pEventHandler, string name, string typeName, string typeDisplayName, RelDirection direction, RelationshipInfo[] aRelInfo) : base(CL10nHelper.L10n("ContextMenu.SelectFromList"))
    {
      m_objectName = name;
      m_objectTypeName = typeName;
      m_objectTypeDisplayName = typeDisplayName;
      m_direction = direction;
      m_aRelationshipInfo = aRelInfo;

      // Subscribing here makes this item the sender of the click; a null handler just leaves Click
      // with no subscriber.
      this.Click += pEventHandler;
    }

    #region properties

    /// <summary>
    /// Hidden stops the Windows Forms designer from writing these runtime-only values into
    /// generated code.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal string ObjectName {
      get { return m_objectName; }
      set { m_objectName = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal string ObjectTypeName {
      get { return m_objectTypeName; }
      set { m_objectTypeName = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal string ObjectTypeDisplayName {
      get { return m_objectTypeDisplayName; }
      set { m_objectTypeDisplayName = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal RelDirection Direction {
      get { return m_direction; }
      set { m_direction = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal RelationshipInfo[] RelationshipInfo {
      get { return m_aRelationshipInfo; }
      set { m_aRelationshipInfo = value; }
    }
    #endregion
  }
}
