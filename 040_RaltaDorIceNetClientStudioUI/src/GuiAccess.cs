/*
 * Collects tool strips and standalone tool strip items so that one assignment to Enabled or
 * Visible pushes the value to every strip and then to every item. The lists are exposed directly,
 * so callers can add or remove entries after construction. GuiEnabled is a separate stored flag
 * that the Enabled and Visible setters never read or change.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.UI
{
  public class GuiAccess
  {
    private List<ToolStrip> m_lToolStrip;
    private List<ToolStripItem> m_lToolStripItem;
    private bool m_guiEnabled = true;

    public GuiAccess()
    {
      m_lToolStrip = new List<ToolStrip>();
      m_lToolStripItem = new List<ToolStripItem>();
    }

    public GuiAccess(ToolStrip[] aToolStrips, ToolStripItem[] aItems)
    {
      // A null array becomes an empty list, so the setters can call ForEach without null checks; a
      // non-null array is copied into a new list.
      if (aToolStrips != null)
      {
        m_lToolStrip = new List<ToolStrip>(aToolStrips);
      }
      else
      {
        m_lToolStrip = new List<ToolStrip>();
      }

      if (aItems != null)
      {
        m_lToolStripItem = new List<ToolStripItem>(aItems);
      }
      else
      {
        m_lToolStripItem = new List<ToolStripItem>();
      }
    }

    public List<ToolStrip> ToolStrips
    {
      get { return m_lToolStrip; }
    }
    public List<ToolStripItem> SingleItems
    {
      get { return m_lToolStripItem; }
    }

    public bool GuiEnabled
    {
      get { return m_guiEnabled; }
      set { m_guiEnabled = value; }
    }

    public bool Enabled
    {
      set
      {
        m_lToolStrip.ForEach(delegate(ToolStrip pStrip)
        {
          pStrip.Enabled = value;
        });

        m_lToolStripItem.ForEach(delegate(ToolStripItem pItem)
        {
          pItem.Enabled = value;
        });
      }
    }

    public bool Visible
    {
      set
      {
        m_lToolStrip.ForEach(delegate(ToolStrip pStrip)
        {
          pStrip.Visible = value;
        });

        m_lToolStripItem.ForEach(delegate(ToolStripItem pItem)
        {
          pItem.Visible = value;
        });
      }
    }
  }
}
