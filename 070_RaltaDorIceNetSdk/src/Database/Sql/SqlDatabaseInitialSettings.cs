/*
 * Exposes a SQL Server implementation's initial settings through public properties. Each getter
 * and setter reads or writes the matching member of the wrapped InitialSettings value, with no
 * checks or conversion of its own.
 */
using System;
using System.Data.SqlClient;

using RaltaDor.IceNet.CoreImpl.Database.Sql;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Sdk.Database.Sql
{
	public class SqlDatabaseInitialSettings
	{
		#region Variable declarations

		private DatabaseSetupImpl.InitialSettings m_pImpl;

		#endregion

		#region Object creation and destruction

		/// <summary>
		/// Only assembly code creates this wrapper, as SqlDatabaseSetup does from its
		/// implementation's InitialSettingsInfo.
		/// </summary>
		internal SqlDatabaseInitialSettings(DatabaseSetupImpl.InitialSettings pImpl)
		{
			m_pImpl = pImpl;
		}

		#endregion

		#region Properties

		public bool UseDefaultSettings
		{
			get { return m_pImpl.UseDefaultSettings; }
			set { m_pImpl.UseDefaultSettings = value; }
		}

		public int InitialDatabaseSize
		{
			get { return m_pImpl.InitialDatabaseSize; }
			set { m_pImpl.InitialDatabaseSize = value; }
		}

		public int InitialLogSize
		{
			get { return m_pImpl.InitialLogSize; }
			set { m_pImpl.InitialLogSize = value; }
		}

		public int DatabaseGrowthSize
		{
			get { return m_pImpl.DatabaseGrowthSize; }
			set { m_pImpl.DatabaseGrowthSize = value; }
		}

		public int LogGrowthSize
		{
			get { return m_pImpl.LogGrowthSize; }
			set { m_pImpl.LogGrowthSize = value; }
		}

		public string DatabaseDirectory
		{
			get { return m_pImpl.DatabaseDirectory; }
			set { m_pImpl.DatabaseDirectory = value; }
		}

		public string LogFileDirectory
		{
			get { return m_pImpl.LogFileDirectory; }
			set { m_pImpl.LogFileDirectory = value; }
		}

		#endregion
	}
}
