/*
 * Maps a database service name to one of three ADO.NET providers (Oracle, SQL Server or
 * PostgreSQL), then creates connections, commands and parameters for that provider behind the
 * provider-neutral IDbConnection and IDbCommand interfaces. The provider is fixed once in the
 * constructor, and every later call switches on it. Callers create a connection first, then a
 * command on it, then add parameters to that command.
 */
using System;
using System.Data;

using Microsoft.Data.SqlClient;
using Npgsql;    
using Oracle.ManagedDataAccess.Client;


namespace RaltaDor.IceNet.Tools.InstallCmd.Database
{
    public class DbItemFactory
    {
        private enum ServiceType { Oracle, Sql, PostgreSql };

        /// <summary>
        /// Set only by the constructor, so it holds one of the three enum values for the factory's
        /// whole lifetime.
        /// </summary>
        private ServiceType m_serviceType;

        /// <summary>
        /// Names are compared ordinally and case-insensitively, so "sqlserver" selects Sql. An
        /// unknown name, or null (String.Equals returns false for it), throws ApplicationException.
        /// </summary>
        public DbItemFactory(string serviceName)
        {
            if (String.Equals(serviceName, "ORACLE", StringComparison.OrdinalIgnoreCase) || String.Equals(serviceName, "ORACLEMD", StringComparison.OrdinalIgnoreCase))
            {               
                m_serviceType = ServiceType.Oracle;
            }
            else if (String.Equals(serviceName, "SQL", StringComparison.OrdinalIgnoreCase) || String.Equals(serviceName, "SQLSERVER", StringComparison.OrdinalIgnoreCase))
            {
                m_serviceType = ServiceType.Sql;
            }
            else if (String.Equals(serviceName, "POSTGRESQL", StringComparison.OrdinalIgnoreCase))
            {
                m_serviceType = ServiceType.PostgreSql;
            }
            else
            {
                throw new ApplicationException("DB Service [" + serviceName + "] is not supported.");
            }
        }
      
        public IDbConnection CreateConnection(string connectionString)
        {
            switch (m_serviceType)
            {
                case ServiceType.Oracle:
                    return new OracleConnection(connectionString);
                case ServiceType.Sql:
                    return new SqlConnection(connectionString);
                case ServiceType.PostgreSql:
                    return new NpgsqlConnection(connectionString);
                default:
                    // Only reached for an enum value the constructor never assigns.
                    throw new NotImplementedException("DB Connection creation for DB Service type not implemented.");
            }
        }

        public IDbCommand CreateCommand(string commandText, IDbConnection dbConnection)
        {
            switch (m_serviceType)
            {
                case ServiceType.Oracle:
                    // The cast requires a connection from the same provider; any other connection
                    // type throws InvalidCastException.
                    return new OracleCommand(commandText, (OracleConnection) dbConnection);
                case ServiceType.Sql:
                    return new SqlCommand(commandText, (SqlConnection) dbConnection);
                case ServiceType.PostgreSql:
                    return new NpgsqlCommand(commandText, (NpgsqlConnection) dbConnection);
                default:
                    throw new NotImplementedException("DB Connection creation for DB Service type not implemented.");
            }

        }

        public void AddDataParameter(IDbCommand dbCommand, string parameterName, object parameterValue)
        {
            switch (m_serviceType)
            {
                // The parameter name is passed through unchanged, so it must match the placeholder
                // form the chosen provider expects in the command text.
                case ServiceType.Oracle:
                    ((OracleCommand)dbCommand).Parameters.Add(parameterName, parameterValue);
                    break;
                case ServiceType.Sql:
                    ((SqlCommand)dbCommand).Parameters.AddWithValue(parameterName, parameterValue);
                    break;
                case ServiceType.PostgreSql:
                    ((NpgsqlCommand)dbCommand).Parameters.AddWithValue(parameterName, parameterValue);
                    break;
                default:
                    throw new NotImplementedException("DB Connection creation for DB Service type not implemented.");

            }
        }
    }
}
