using System;
using System.Windows.Forms;
using Tools.ConfigProtector;

namespace Tools.ConfigProtector
{
    /// <summary>
    /// Application entrypoint for the configuration protector.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The clipboard and the file dialogs need a single-threaded apartment thread.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
