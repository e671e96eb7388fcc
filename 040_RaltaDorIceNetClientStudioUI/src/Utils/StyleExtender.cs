/*
 * Adds a control extension method whose empty body changes nothing.
 */
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.UI.Utils
{
    public static class StyleExtender
    {
        public static void ApplyStyle(this Control control)
        {
        }

    }
}
