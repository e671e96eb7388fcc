/*
 * Holds one process-wide instance that carries the main form, a data service and user connection
 * details; InitSettings creates it once and Settings returns it.
 */
using System;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.UI.Configuration
{
	public class ControlsConfig
	{
		static ControlsConfig m_pSettings = null;
		static object m_pSyncObject = new object();
		public String m_userName;
		public String m_connectionType;

		private IMainForm m_pMainFrame;
		private IDataService m_pDataService;

		#region	Access-Methods

		public string UserName
		{
			get
			{return m_userName;}
			set
			{m_userName = value;}
		}
		public string ConnectionType
		{
			get
			{return m_connectionType;}
			set
			{m_connectionType = value;}
		}

		public IMainForm MainFrame
		{
			get
			{return m_pMainFrame;}
		}

		public IDataService DataService
		{
			get
			{return m_pDataService;}
			set
			{m_pDataService = value;}
		}

		#endregion	Access-Methods

		#region Singleton impl.

		/// <summary>
		/// Returns null until InitSettings has run.
		/// </summary>
		public static ControlsConfig Settings
		{
			get
			{
				return m_pSettings;
			}
		}

		/// <summary>
		/// The unlocked test avoids locking once the instance exists, and the locked test stops two
		/// racing threads from each building one. Later calls ignore pMainFrame and return the
		/// first instance.
		/// </summary>
		public static ControlsConfig InitSettings(IMainForm pMainFrame)
		{
			if (m_pSettings != null)
				return m_pSettings;

			System.Threading.Monitor.Enter(m_pSyncObject);
			try
			{
				if (m_pSettings == null)
				{
					m_pSettings = new ControlsConfig(pMainFrame);
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(m_pSyncObject);
			}

			return m_pSettings;
		}
		private ControlsConfig(IMainForm pMainFrame)
		{
			m_pMainFrame = pMainFrame;
		}

		#endregion Singleton impl.
	}
}
