/*
 * Lazily creates an IceNet database repository for one fixed user name on first access to
 * Repository, then caches it until DiscardCurrentRepository or Dispose clears it, after which the
 * next access creates a new one.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.NetCoreApp.DependencyInjection
{
	internal class ApplicationRepositoryProvider : IRepositoryProvider, IDisposable
	{
		public ApplicationRepositoryProvider(string userName)
		{
			m_userName = userName;
		}

		#region IDisposable Support

		protected virtual void Dispose(bool disposing)
		{
			// Dispose calls after the first do nothing.
			if (!m_disposedValue)
			{
				if (disposing)
				{
					m_pRepository = null;
				}

				m_disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		public IDatabaseRepository Repository
		{
			get
			{
				if (m_pRepository == null)
				{
					m_pRepository = IceNetApplication.CreateRepository(m_userName);
				}

				return m_pRepository;
			}
		}

		public void DiscardCurrentRepository()
		{
			m_pRepository = null;
		}

		private string m_userName;

		private IDatabaseRepository m_pRepository;

		private bool m_disposedValue;
	}
}
