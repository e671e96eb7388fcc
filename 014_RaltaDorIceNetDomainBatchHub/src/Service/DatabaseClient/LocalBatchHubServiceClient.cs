using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Service;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.DatabaseClient
{
    /// <summary>
    /// The database client bound to one repository and one user: the engine services it creates
    /// work on the repository handed in (the BatchHub database), not on the application's.
    /// </summary>
    public class LocalBatchHubServiceClient : BatchHubServiceDatabaseClient
    {
        readonly IDatabaseRepository m_pRepository;
        readonly string m_userName;

        public LocalBatchHubServiceClient(IDatabaseRepository pRepository, string userName)
        {
            m_pRepository = pRepository;
            m_userName = userName;
        }

        protected override void RequestInfrastructureProvider(object sender, RequestInfrastructureProviderEventArgs e)
        {
            e.InfrastructureProvider = new InfrastructureProvider(m_pRepository, m_userName);
        }

        private class InfrastructureProvider : IInfrastructureProvider
        {
            readonly IDatabaseRepository m_pRepository;
            readonly string m_userName;

            public InfrastructureProvider(IDatabaseRepository pRepository, string userName)
            {
                m_pRepository = pRepository;
                m_userName = userName;
            }

            public string IceNetUserName
            {
                get { return m_userName; }
            }

            public IDatabaseRepository Repository
            {
                get { return m_pRepository; }
            }
        }
    }
}
