/*
 * Starts the Windows Forms client: it warns about a missing .NET 4 Full install, reads
 * command-line switches, chooses a data service, builds a SmartClient and runs its start form,
 * then deletes temporary folders. Everything runs in order inside Main. The switches set static
 * flags on ConfigurationHelper before SmartClient is constructed, and the debug flag is also
 * passed to the desktop service. The service comes from a "-s:" argument loaded by reflection or,
 * in standalone mode with arguments, from CDesktopServiceImpl.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.SmartClient
{
    /// <summary>
    /// Holds only the static entry point.
    /// </summary>
    public class Program
    {

        #region Main

        /// <summary>
        /// The main program method that does only processing of the command line arguments with all other functionality in about methods.
        /// </summary>
        /// <param name="args">Command line arguments</param>
        [STAThread()]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();

            int iTrustLevel = 0;
            string sHint = "";

            if (iTrustLevel != 0 && 
                MessageBox.Show("The ice.NET Studio SmartClient program files seem to be started from a network share " +
                "or marked as downloaded from the Internet and blocked from proper execution. " + Environment.NewLine + Environment.NewLine +
                "The ice.NET Studio SmartClient must be started from a local installation. If the ice.NET Studio SmartClient " +
                "was downloaded from the Internet as a ZIP file, unblock the ZIP file before extracting. To unblock the ZIP file, open " +
                "the \"File Properties\" dialog and press the \"Unblock\" button that removes the security warning." +
                Environment.NewLine + Environment.NewLine + "Technical details: " + sHint + Environment.NewLine + Environment.NewLine +
                "Press [Cancel] to terminate the program. Press [Retry] to start the program anyway. It is likely that it " +
                "fails when the missing permissions are demanded.", ".NET program files blocked", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                {
                    return;
                }
            Microsoft.Win32.RegistryKey key;
            bool fDotNet4_Installed = false;
            // A missing key leaves the flag false, and so does an Install value other than "1".
            // Retry continues anyway and Cancel exits before anything is registered.
            key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full");
            if (key != null && Convert.ToString(key.GetValue("Install")) == "1")
                fDotNet4_Installed = true;
            if (!fDotNet4_Installed)
                if (MessageBox.Show("The Microsoft .NET Framework 4.0 (Full Profile) must be installed and " +
                    "could not be detected. The Client Profile is not sufficient." + Environment.NewLine + Environment.NewLine +
                    "Press [Cancel] to terminate the program. Press [Retry] to start the program anyway. It is likely that it " +
                    "fails when the missing components are accessed.", ".NET Framework Missing", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                {
                    return;                 
                }

            // Stays null if neither "-s:" nor the standalone branch assigns it, and is handed to
            // SmartClient as null.
            WebProxy.IDataService itmpDataService = null;

            bool fStandAlone = true; // no connection to host necessary
            // if -s option with type and assembly was given on the command line, create an instance to be used

            int fQueryArg;

            // The switch counts only as the first argument, in the form
            // "-s:TypeName,AssemblyName". For example "-s:A.B,C" gives type "A.B" loaded from
            // assembly "C". Only the first two comma-separated parts are used, and without a comma
            // the index 1 lookup throws.
            if (args.Length > 0 && args[0].StartsWith("-s:"))
            {
                string tmpServiceAsmType = args[0].Substring(3);
                string tmpServiceType = tmpServiceAsmType.Split(',')[0];
                itmpDataService = (WebProxy.IDataService)System.Reflection.Assembly.Load(tmpServiceAsmType.Split(',')[1]).CreateInstance(tmpServiceType);
                fStandAlone = false; 
            }

            // A switch may appear at any position, but standalone mode is cleared only when the
            // switch is at index 0. This keeps a switch from being taken as the remote
            // configuration below. "-dev" sets the experimental flag, not the debug flag.
            fQueryArg = -1;
            if (args.Contains("-experimental"))
            {
                Studio.UI.Configuration.ConfigurationHelper.EnableExperimentalFeatures = true;
                fQueryArg = Array.IndexOf(args, "-experimental");
                if (fQueryArg == 0) fStandAlone = false;
            }
            fQueryArg = -1;
            if (args.Contains("-debug"))
            {
                Studio.UI.Configuration.ConfigurationHelper.EnableDebugMode = true;
                fQueryArg = Array.IndexOf(args, "-debug");
                if (fQueryArg == 0) fStandAlone = false;
            }
            fQueryArg = -1;
            if (args.Contains("-dev"))
            {
                Studio.UI.Configuration.ConfigurationHelper.EnableExperimentalFeatures = true;
                fQueryArg = Array.IndexOf(args, "-dev");
                if (fQueryArg == 0) fStandAlone = false;
            }

            //always scan for old documents. 
            WebProxy.Utils.FoldersCleaner.RegisterOldDirectoryPattern(new System.IO.DirectoryInfo(System.IO.Path.GetTempPath()), "icedoc_*");
            // Both patterns under the user temp path are registered before SmartClient exists, so
            // the final Delete covers them even when initialization fails.
            WebProxy.Utils.FoldersCleaner.RegisterOldDirectoryPattern(new System.IO.DirectoryInfo(System.IO.Path.GetTempPath()), "icedevreport_*");

            string arg_remoteConfiguration=null;
            // For example "Program.exe cfg.xml -debug" makes "cfg.xml" the remote configuration.
            // The service gets debug mode true because the switch loop already ran.
            if (args.Length > 0 & fStandAlone)
            {
                arg_remoteConfiguration = args[0];
                itmpDataService = new WebProxy.CDesktopServiceImpl(Studio.UI.Configuration.ConfigurationHelper.EnableDebugMode,null);
            }

            SmartClient rgSmartClient = new SmartClient(itmpDataService, arg_remoteConfiguration);

            // if an error occured the dialog must not be shown
            if (rgSmartClient.IsInited())
            {
                // Run blocks until the start form closes. If IsInited is false, no form is shown,
                // but the registered folders are still deleted afterward.
                Application.Run(rgSmartClient.StartForm);
            }
            // after work with files, clean up temporary files
            WebProxy.Utils.FoldersCleaner.Delete();
        }

        #endregion Main

    }

}
