using System.Drawing;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.Properties
{
    /// <summary>
    /// Resources of the controls assembly: the application icon of the dialogs, made from the
    /// Studio's model navigator image.
    /// </summary>
    internal static class Resources
    {
        private static Icon s_pApp;

        internal static Icon App
        {
            get
            {
                if (s_pApp == null)
                    s_pApp = Icon.FromHandle(new Bitmap(CImageHelper.GetImage("System-ModelNavigator")).GetHicon());
                return s_pApp;
            }
        }
    }
}
