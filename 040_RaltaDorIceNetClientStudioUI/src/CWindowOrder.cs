/*
 * Groups three window arrays (left, bottom and right) and exposes each through a read-only getter;
 * null arrays are kept as null.
 */
namespace RaltaDor.IceNet.Client.Studio.UI
{
  public class CWindowOrder
  {
    private CWindow[] m_aLeft;
    private CWindow[] m_aBottom;
    private CWindow[] m_aRight;

    /// <summary>
    /// No argument is checked or copied, so callers share the arrays and can change their contents
    /// later.
    /// </summary>
    public CWindowOrder(CWindow[] aLeft, CWindow[] aBottom, CWindow[] aRight)
    {
      m_aLeft = aLeft;
      m_aBottom = aBottom;
      m_aRight = aRight;
    }

    public CWindow[] Left
    {
      get { return m_aLeft; }
    }

    public CWindow[] Bottom
    {
      get { return m_aBottom; }
    }

    public CWindow[] Right
    {
      get { return m_aRight; }
    }
  }
}
