/*
 * Event arguments that carry one control, plus a variant that adds a settable Cancel flag for
 * handlers of cancellable control events.
 */
using System;

namespace RaltaDor.IceNet.Client.Studio.UI
{
  public class ControlEventArgs : EventArgs
  {
    private IControl m_pControl;

    public ControlEventArgs(IControl pControl)
    {
      m_pControl = pControl;
    }

    public IControl Control
    {
      get { return m_pControl; }
    }
  }

  public class ControlCancelEventArgs : ControlEventArgs
  {
    /// <summary>
    /// Starts false and changes only through the Cancel setter.
    /// </summary>
    private bool m_cancel;
    
    public ControlCancelEventArgs(IControl pControl)
      : base(pControl)
    {
    }

    public bool Cancel
    {
      get { return m_cancel; }
      set { m_cancel = value; }
    }
  }
}
