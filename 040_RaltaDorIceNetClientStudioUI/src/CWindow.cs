/*
 * Wraps an array of controls; the getter returns the same array reference the constructor
 * received.
 */
namespace RaltaDor.IceNet.Client.Studio.UI
{
  public class CWindow
  {
    private IControl[] m_aControl;

    public CWindow(IControl[] aControl)
    {
      m_aControl = aControl;
    }

    public IControl[] Controls
    {
      get { return m_aControl; }
    }
  }
}
