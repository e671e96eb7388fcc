/*
 * Runs the installer's main window on an STA thread and turns its final install status into the
 * process exit code. The code is 0 when the form reports Finished and -1 otherwise. An unhandled
 * exception on any thread is shown in message boxes and ends the process with -1.
 */
using System;
using System.Windows.Forms;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Tools.Installer
{
	internal class Program
	{
		[STAThread]
		private static int Main()
		{
			// Registered before logging, security setup and the form, so failures in any of those
			// steps are also reported.
			AppDomain.CurrentDomain.UnhandledException += Domain_UnhandledException;

			var logger = LoggingUtils.GetLogger("ic.to.in");
			logger.Info("Starting installer...");

			SecurityUtils.ConfigureNetSecurity();

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			var mainForm = new InstallerMainForm();
			Application.Run(mainForm);

			// Read only after Run returns, that is, once the form has closed.
			var exitCode = mainForm.m_installStatus == InstallerMainForm.InstallStatus.Finished ? 0 : -1;
			logger.InfoFormat("Exiting installer, exit code = [{0}].", exitCode);
			return exitCode;
		}

		private static void Domain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
		{
			// A thrown object that is not an Exception falls to the else branch, which shows no
			// message.
			if (args.ExceptionObject != null && args.ExceptionObject is Exception)
			{
				var exception = (Exception)args.ExceptionObject;
				if (MessageBox.Show("An unexpected error occured:\r\n\r\n" + exception.Message + "\r\n\r\nDisplay detailed error information before terminating the ice.NET Installer?", 
					"ice.NET Installer Error", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
				{
					MessageBox.Show(exception.ToString(), "ice.NET Installer Error Detail Information", 
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else
				MessageBox.Show("An unexpected error without analysis information occured.\r\n\r\nThe ice.NET Installer is terminating.", 
					"ice.NET Installer Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			// Exits with -1 whichever message box path was taken.
			Environment.Exit(-1);
		}
	}
}
