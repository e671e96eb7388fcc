/*
 * A TextBox that paints its own themed border when visual styles are on and WM_PRINT asks for the
 * non-client area, whatever its BorderStyle is. visualStylesEnabled is set in the constructor and
 * recomputed on each system colour change. WndProc runs the base handler first and then reads the
 * cached flag. It draws four 2-pixel strips of the Edit class's text-field part into the device
 * context passed in WParam.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel
{
    /// <summary>
    /// Summary description for XPTextBox.
    /// </summary>
    [ToolboxItem( true )]
    public class XPTextBox : TextBox
    {
        private const int WM_PRINT = 0x0317;
        private const int PRF_NONCLIENT = 0x0002;

        /// <summary>
        /// Cached result of VisualStylesEnabled, refreshed only at construction and on system
        /// colour changes.
        /// </summary>
        private bool visualStylesEnabled;

        public XPTextBox( ) : base( )
        {
            visualStylesEnabled = VisualStylesEnabled;
        }

        protected override void OnSystemColorsChanged( EventArgs e )
        {
            base.OnSystemColorsChanged( e );

            visualStylesEnabled = VisualStylesEnabled;
        }

        protected bool VisualStylesEnabled
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;

                // Only NT 5.x with minor version 1 or higher is accepted; every other version,
                // newer majors included, gives false without any theme checks.
                if ( os.Platform == PlatformID.Win32NT && os.Version.Major == 5 && os.Version.Minor >= 1 )
                {
                    if ( UxTheme.IsThemeActive( ) && UxTheme.IsAppThemed( ) )
                    {
                        DLLVERSIONINFO pdvi = new DLLVERSIONINFO();

                        // cbSize must be filled in before the call, and the version is trusted
                        // only when the call returns 0.
                        pdvi.cbSize = Marshal.SizeOf( typeof( DLLVERSIONINFO ) );

                        if ( NativeMethods.DllGetVersion( ref pdvi ) == 0 )
                        {
                            return pdvi.dwMajorVersion > 5;
                        }
                    }
                }

                return (false);
            } // get
        } // VisualStylesEnabled

        protected override void WndProc( ref Message m )
        {
            // Always let the base class handle the message first.
            base.WndProc( ref m );

            // If a print message was sent, draw the border.
            if ( visualStylesEnabled &&
                 m.Msg == WM_PRINT )
            {
                // The border is drawn only when the non-client bit is set in the WM_PRINT flags
                // carried by LParam.
                if ( ( m.LParam.ToInt32( ) & PRF_NONCLIENT ) == PRF_NONCLIENT )
                {
                    // Open the theme data
                    System.IntPtr hdc = UxTheme.OpenThemeData( this.Handle, UxTheme.WindowClasses.Edit );

                    // If successful, draw the theme border and clean up
                    if ( hdc != System.IntPtr.Zero )
                    {
                        // Determine dimensions and state for the border
                        int partId = (int)UxTheme.WindowParts.TextField;
                        int stateId = (int)UxTheme.TextFieldStates.Normal;

                        // ReadOnly is tested before Enabled, so a box that is both read-only and
                        // disabled is drawn in the read-only state.
                        if ( this.ReadOnly )
                        {
                            stateId = (int)UxTheme.TextFieldStates.ReadOnly;
                        }
                        else if ( !Enabled )
                        {
                            stateId = (int)UxTheme.ScrollBarStates.Disabled;
                        }

                        // outer is the full control rectangle used for drawing, and sides clips
                        // each call to one 2-pixel strip so the text area is not painted. A 120 by
                        // 20 box gets strips at x 0-2, y 0-2, x 118-120 and y 18-20.
                        RECT outer = new RECT();
                        RECT sides = new RECT();

                        outer.right = this.Width;
                        outer.bottom = this.Height;

                        sides.left   = outer.left;
                        sides.top    = outer.top;
                        sides.right  = outer.left + 2;
                        sides.bottom = outer.bottom;
                        UxTheme.DrawThemeBackground( hdc, m.WParam, partId, stateId, ref outer, ref sides );

                        sides.left   = outer.left;
                        sides.top    = outer.top;
                        sides.right  = outer.right;
                        sides.bottom = outer.top + 2;
                        UxTheme.DrawThemeBackground( hdc, m.WParam, partId, stateId, ref outer, ref sides );

                        sides.left   = outer.right - 2;
                        sides.top    = outer.top;
                        sides.right  = outer.right;
                        sides.bottom = outer.bottom;
                        UxTheme.DrawThemeBackground( hdc, m.WParam, partId, stateId, ref outer, ref sides );

                        sides.left   = outer.left;
                        sides.top    = outer.bottom - 2;
                        sides.right  = outer.right;
                        sides.bottom = outer.bottom;
                        UxTheme.DrawThemeBackground( hdc, m.WParam, partId, stateId, ref outer, ref sides );
                    }

                    // Releases the theme handle opened above; the variable named hdc holds that
                    // handle, not a device context.
                    UxTheme.CloseThemeData( hdc );
                }
            } // Print message
        } // WndProc
    } // XPTextBox
}
