/*
 * Declares a class whose only members are public static fields, each typed with a class from
 * another RaltaDor.IceNet library, such as the SQL, Oracle and PostgreSQL database factories, the
 * cloud vault protocols, LDAP validation and the ASP.NET Core base classes.
 */
using RaltaDor.IceNet.AspNetCore.Rest;
using RaltaDor.IceNet.Database.OracleMD;
using RaltaDor.IceNet.Database.PostgreSQL;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Domain.UnitOfMeasure.Cached;
using RaltaDor.IceNet.Ldap;

namespace RaltaDor.IceNet.ServerLibraries
{
    /// <summary>
    /// Only the field types matter: each type must be recorded in this assembly's metadata, which
    /// makes every defining assembly one of its referenced assemblies.
    /// </summary>
    public class AllReferences
    {
        //WORKAROUND
        public static RaltaDor.IceNet.Database.Sql.SqlDatabaseFactory s_pDummyIceNet_10;
        public static RaltaDor.IceNet.Cloud.AwsS3.AwsS3VaultProtocolFactory s_pDummyIceNet_14;
        public static RaltaDor.IceNet.Cloud.AzureBlob.AzureBlobVaultProtocolFactory s_pDummyIceNet_15;
        public static RaltaDor.IceNet.Database.OracleMD.OracleMDDatabaseFactory s_pDummyIceNet_12;
        public static RaltaDor.IceNet.Ldap.LdapAuthenticationValidator s_pDummyIceNet_19;
        public static RaltaDor.IceNet.Database.PostgreSQL.PostgreSQLDatabaseFactory s_pDummyIceNet_17;
        public static RaltaDor.IceNet.Domain.UnitOfMeasure.Cached.Unit s_pDummyIceNet_18;
        public static RaltaDor.IceNet.AspNetCore.Rest.IceNetApiController s_pDummyIceNet_21;
        public static RaltaDor.IceNet.AspNetCore.UI.IceNetPageModel s_pDummyIceNet_22;
    }
}
