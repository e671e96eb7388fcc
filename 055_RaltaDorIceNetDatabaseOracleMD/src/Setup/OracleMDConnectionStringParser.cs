/*
 * Splits an Oracle connection string into TNS name, user and password with the managed provider's
 * OracleConnectionStringBuilder. Data Source becomes TnsName and User Id becomes UserName, and any
 * other keywords in the string are dropped.
 */
using Oracle.ManagedDataAccess.Client;

namespace RaltaDor.IceNet.Database.OracleMD.Setup
{
    public static class OracleMDConnectionStringParser
    {
        public static OracleMDConnectionStringParameters Parse(string connectionString)
        {
            var connectionDetails = new OracleConnectionStringBuilder(connectionString);

            return new OracleMDConnectionStringParameters
            {
                TnsName = connectionDetails.DataSource,
                UserName = connectionDetails.UserID,
                Password = connectionDetails.Password
            };
        }

       /// <summary>
       /// Plain holder with no validation; each property keeps exactly what the builder returned,
       /// including for keywords missing from the string.
       /// </summary>
       public class OracleMDConnectionStringParameters
        {
            public string TnsName { get; set; }
            
            public string UserName { get; set; }
           
            public string Password { get; set; }
        }
    }
}
