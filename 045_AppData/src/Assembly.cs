/*
 * Supplies a database factory that creates Oracle database objects from a stored connection
 * string, plus an attribute whose constructor takes a string and stores nothing.
 */
using System ;
using System.Security.Permissions;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;


namespace App.Data
{
	public class DatabaseFactory: RaltaDor.IceNet.Core.Database.Implementation.IDatabaseFactory
	{
		private string m_sConnStr ="";

		
		public DatabaseFactory(string sConnected)
		{
			m_sConnStr = sConnected;
		}

		public string ConnectionString
		{
			get
			{
				return m_sConnStr;
			}
			set
			{
				m_sConnStr = value;
			}
		}

		public RaltaDor.IceNet.Core.Database.Implementation.IDatabase CreateDatabase()
		{
			// Each call builds a new OracleDatabase from the current connection string, so setting
			// ConnectionString affects only later calls.
			return new OracleDatabase(m_sConnStr);
		}
	}
}

namespace App.Data
{
	class AssemblyInfoAttribute: Attribute
	{
		public AssemblyInfoAttribute(string str){}
	}
}
