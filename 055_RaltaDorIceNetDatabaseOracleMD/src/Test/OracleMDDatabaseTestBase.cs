/*
 * Gives tests an Oracle database. SetUpDatabase creates it from the stored connection string, and
 * TearDownDatabase drops it and then clears the managed driver's connection pools, so no pooled
 * connection outlives the drop. Each call builds its own OracleDatabaseSetup instead of keeping
 * one. IsRestoreable is false, and backup and restore are not offered.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Database.OracleMD;

namespace RaltaDor.IceNet.Database.OracleMD.Test
{
    public class OracleMDDatabaseTestBase : IDatabaseTestBase
    {
        protected static readonly ILogger s_pLog = qwqhmi.semqkr("ic.db.om.ts");
        
        private readonly string m_sConnectionString;
        
        public OracleMDDatabaseTestBase(String connectionString)
        {
            m_sConnectionString = connectionString;
        }

        public void SetUpDatabase()
        {
            // The connection string is logged only through MaskPassword, so its password never
            // appears in the log text.
            s_pLog.Info("OracleMDDatabaseTestBase.SetUpDatabase: [" + MaskPassword(m_sConnectionString) + "]...");
            
            var setup = new OracleDatabaseSetup(m_sConnectionString);
            setup.CreateDatabase();
        }
        
        public void TearDownDatabase()
        {
            s_pLog.Info("OracleMDDatabaseTestBase.TearDownDatabase: [" + MaskPassword(m_sConnectionString) + "]...");
            
            var setup = new OracleDatabaseSetup(m_sConnectionString);
            setup.DropDatabase();
            
            OracleConnection.ClearAllPools();
        }
        
        public bool IsRestoreable => false;
        
        public void BackupDatabase()
        {
            throw new NotImplementedException();
        }
        
        public void RestoreDatabase()
        {
            throw new NotImplementedException();
        }
        
        public static void ClearAllPools()
        {
            OracleConnection.ClearAllPools();
        }

        /// <summary>
        /// Rebuilds the string with the password replaced. For example, a string with Password=abc
        /// comes back with Password=***. A null input is parsed as empty, an empty or absent
        /// password is left alone, and any exception while parsing returns just *** so the raw
        /// string is never shown.
        /// </summary>
        private static string MaskPassword(string connectionString)
        {
            try
            {
                var builder = new OracleConnectionStringBuilder(connectionString ?? "");
                if (!string.IsNullOrEmpty(builder.Password))
                {
                    builder.Password = "***";
                }
                return builder.ConnectionString;
            }
            catch (Exception)
            {
                return "***";
            }
        }
    }
}
