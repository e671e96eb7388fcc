/*
 * Obsolete helper that holds a repository; each Execute call runs the given Transactional delegate
 * through the repository's ExecuteTransaction.
 */
using System;

using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Sdk.Database
{
	[Obsolete("Use IDatabaseRepository.ExecuteTransaction instead.")]
	public class TransactionScope
	{
		internal IDatabaseRepository		m_pRepository;

		public TransactionScope(IDatabaseRepository pRepository)
		{
			m_pRepository = pRepository;
		}

		public void Execute(Transactional dFunction)
		{
			m_pRepository.ExecuteTransaction(dFunction);
		}
	}
}
