using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.UI.Utils
{
    /// Wrapper to handle setting and restoring the cursor. 
    /// 
    /// Because it implements the IDisposable interface it can be easily 
    /// used in a using statement. It will handle restoring the cursor 
    /// even in the event of an unhandled exception. 
    /// 
    /// If the calling method computes its own return value controlled by 
    /// the using statement, the method needs to declare a variable to 
    /// contain the return value. This is required to avoid C# error CS0157.
    public class WaitCursor : System.IDisposable
    {
        private Control m_control;
        private Cursor m_oldCursor;

        /// <summary>
        /// Changes the global current cursor, remembering the previous one.
        /// </summary>
        internal WaitCursor()
        {
            m_oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// Sets only this control's cursor, so the old value must be saved first for Dispose to
        /// restore.
        /// </summary>
        internal WaitCursor(Control control)
        {
            m_control = control;
            m_oldCursor = m_control.Cursor;
            m_control.Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Restores the saved cursor on the same target the constructor changed, either the control
        /// or the global current cursor.
        /// </summary>
        public void Dispose()
        {
            if (m_control != null)
                m_control.Cursor = m_oldCursor;
            else
                Cursor.Current = m_oldCursor;
        }

        public static WaitCursor Show()
        {
            return new WaitCursor();
        }

        public static WaitCursor Show(Control control)
        {
            return new WaitCursor(control);
        }

    }
}
