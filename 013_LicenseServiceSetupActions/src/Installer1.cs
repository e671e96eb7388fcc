using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace LicenseServiceSetupActions
{
	/// <summary>
	/// Summary description for Installer1.
	/// </summary>
	[RunInstaller(true)]
	public class Installer1 : System.Configuration.Install.Installer
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Installer1()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		public override void Install(IDictionary savedState)
		{
			base.Install (savedState);
			
			// The executable is looked up beside this assembly, in the setup folder.
			string assemblyPath = Path.GetDirectoryName(this.GetType().Assembly.Location);
			string serviceExePath = Path.Combine(assemblyPath, "d5lcsvc.exe");

			// install
			Process serviceProcess = new Process();

			serviceProcess.StartInfo.Arguments = "-i";
			serviceProcess.StartInfo.FileName = serviceExePath;
			serviceProcess.Start();

			// The service cannot be started until it is registered, so this polls every 100 ms
			// until the install run exits.
			while (!serviceProcess.HasExited)
			{
				Thread.Sleep(100);
			}


			// start service
			System.ServiceProcess.ServiceController ctrl = new System.ServiceProcess.ServiceController();
			// Must match the name the executable registers under; Start throws if no such service
			// exists.
			ctrl.ServiceName = "d5lcsvc";
			ctrl.Start();
		}

		public override void Uninstall(IDictionary savedState)
		{
			string assemblyPath = Path.GetDirectoryName(this.GetType().Assembly.Location);
			string serviceExePath = Path.Combine(assemblyPath, "d5lcsvc.exe");

			// uninstall
			Process serviceProcess = new Process();

			serviceProcess.StartInfo.Arguments = "-r";
			serviceProcess.StartInfo.FileName = serviceExePath;
			serviceProcess.Start();

			while (!serviceProcess.HasExited)
			{
				Thread.Sleep(100);
			}

			// Removal runs before the base step here, the reverse of Install, which calls the base
			// first.
			base.Uninstall(savedState);
		}
	}
}
