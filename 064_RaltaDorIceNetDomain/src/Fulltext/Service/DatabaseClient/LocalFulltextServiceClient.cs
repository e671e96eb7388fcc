/*
 * Supplies the full-text service database client with a repository and a user name fixed at
 * construction. Each infrastructure request gets a new provider wrapping those same two values.
 */
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Fulltext.Service.DatabaseClient
{
	public class LocalFulltextServiceClient : FulltextServiceDatabaseClient
	{
        private IDatabaseRepository m_pRepository;
        private string m_userName;
        
		internal LocalFulltextServiceClient(IDatabaseRepository pRepository, string userName)
		{
            m_pRepository = pRepository;

            m_userName = userName;
		}

		protected override void RequestInfrastructureProvider(object sender, RequestInfrastructureProviderEventArgs e)
		{
            // Answers the base class's request by filling in the event args rather than by
            // returning a value.
            e.InfrastructureProvider = new InfrastructureProvider(m_pRepository, m_userName);
		}

        /// <summary>
        /// Exposes the stored values unchanged; nothing is looked up or validated here.
        /// </summary>
        internal class InfrastructureProvider : IInfrastructureProvider
        {
            private IDatabaseRepository m_pRepository;
            private string m_userName;

            internal InfrastructureProvider(IDatabaseRepository pRepository, string userName)
            {
                m_pRepository = pRepository;

                m_userName = userName;
            }

            public string IceNetUserName	{ get { return m_userName; } }
		    public IDatabaseRepository Repository	{ get { return m_pRepository; } }
        }	
	}
}
