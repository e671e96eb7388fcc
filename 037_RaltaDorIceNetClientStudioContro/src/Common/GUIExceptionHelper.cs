using System;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    /// <summary>
    /// Shows errors of the panels to the user: the panel's own message and the error's message (a
    /// service error shows the service's message).
    /// </summary>
    public static class GUIExceptionHelper
    {
        public static void ManageException(Control pOwner, string localMessage, Exception ex)
        {
            string message = ex is WebProxy.ServiceErrorException && ((WebProxy.ServiceErrorException)ex).ServiceResult != null
                ? Convert.ToString(((WebProxy.ServiceErrorException)ex).ServiceResult[CFaultCodes.s_ErrorMessage])
                : ex.Message;
            ManageError(pOwner, localMessage, message);
        }

        /// <summary>The main form as owner (the shell passes its IMainForm).</summary>
        public static void ManageException(UI.IMainForm pOwner, string localMessage, Exception ex)
        {
            ManageException(pOwner as Control, localMessage, ex);
        }

        public static void ManageError(Control pOwner, string localMessage, string errorMessage)
        {
            MessageBox.Show(pOwner, localMessage + Environment.NewLine + errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// The keys of the result table of a failed service call (ServiceErrorException.ServiceResult).
    /// </summary>
    public static class CFaultCodes
    {
        public const string s_Ok = "Ok";
        public const string s_ErrorMessage = "ErrorMessage";
    }

    /// <summary>
    /// Puts a chart (an enhanced metafile) on the clipboard, as the Windows clipboard takes it.
    /// </summary>
    public static class CClipboardMetafileHelper
    {
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool OpenClipboard(IntPtr hWndNewOwner);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool EmptyClipboard();
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool CloseClipboard();
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, IntPtr hNULL);
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteEnhMetaFile(IntPtr hemf);

        private const uint CF_ENHMETAFILE = 14;

        public static bool PutEnhMetafileOnClipboard(IntPtr hWnd, System.Drawing.Imaging.Metafile pMetafile)
        {
            bool result = false;
            IntPtr hEmf = pMetafile.GetHenhmetafile();
            if (hEmf != IntPtr.Zero)
            {
                IntPtr hEmf2 = CopyEnhMetaFile(hEmf, IntPtr.Zero);
                if (hEmf2 != IntPtr.Zero && OpenClipboard(hWnd))
                {
                    if (EmptyClipboard())
                        result = SetClipboardData(CF_ENHMETAFILE, hEmf2) == hEmf2;
                    CloseClipboard();
                }
                DeleteEnhMetaFile(hEmf);
            }
            return result;
        }
    }
}
