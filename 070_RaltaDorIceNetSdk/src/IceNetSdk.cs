using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Sdk
{
    /// <summary>
    /// IceNetSdk utility class
    /// </summary>
    public static class IceNetSdk 
    {
        private static readonly RaltaDor.IceNet.Core.Runtime.ILogger _log = RaltaDor.IceNet.Sdk.Utils.LoggingUtils.GetLogger("ic.sk");

        /// <summary>
        /// Create and return new repository factory
        /// </summary>
        /// <returns></returns>
        public static IDatabaseRepositoryFactory GetRepositoryFactory()
        {
            return new DatabaseRepositoryFactory();
        }

        /// <summary>
        /// Create and return new instance of IObjectImplFactory
        /// </summary>
        /// <returns></returns>
        public static IObjectImplFactory GetFileImplFactory()
        {
            return new RaltaDor.IceNet.CoreImpl.Model.Database.CFileImplFactory();
        }

        /// <summary>
        /// Create and return new instance of IInProcRepositoryFactory
        /// </summary>
        /// <returns></returns>
        public static IInProcRepositoryFactory GetInProcRepositoryFactory()
        {
            return new Internal.CInProcRepositoryFactoryImpl();
        }

        /// <summary>
        /// Create and return new instance of IInProcFileImplFactory
        /// </summary>
        /// <returns></returns>
        public static IInProcFileImplFactory GetInProcFileImplFactory()
        {
            return new Internal.CInProcFileImplFactory();
        }

        /// <summary>
        /// Create an return new instance of an implementation of ExpandQuerySpecification
        /// </summary>
        /// <returns>New instance of an implementation of ExpandQuerySpecification</returns>
        public static ExpandQuerySpecification CreateExpandQuerySpecification()
        {
            // Query objects returned here are the SQL implementations, typed as their abstract
            // base so callers do not depend on them.
            return new CoreImpl.Sdk.ExpandQuerySpecification();
        }

        /// <summary>
        /// Create an return new instance of an implementation of JoinQuerySpecification
        /// </summary>
        /// <returns>New instance of an implementation of JoinQuerySpecification</returns>
        public static JoinQuerySpecification CreateJoinQuerySpecification()
        {
            return new CoreImpl.Sdk.bbxesg();
        }

        /// <summary>
        /// Creates antd returns new instance of query object .
        /// </summary>
        /// <returns>New instance of query object.</returns>
        public static FindQuerySpecification CreateFindQuerySpecification()
        {
            return new CoreImpl.Sdk.QuerySpecification();
        }

        /// <summary>
        /// Creates and returns new instance of SqlBridge find query object.
        /// </summary>
        /// <returns>New instance of SqlBridge query object.</returns>
        public static SqlBridgeFindQuerySpecification CreateSqlBridgeFindQuerySpecification()
        {
            // Returns the SQL bridge implementation behind the public abstract type; each call
            // gives a new independent query object.
            return new CoreImpl.Sdk.SqlBridgeFindQuerySpecification();
        }
    }
}
