using System;
using System.Data.OleDb;
using System.Collections.Generic;
using NLog.Config;
using NLog.Targets;
using NLog;

using RaltaDor.IceNet.CoreImpl;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Sdk
{
	/// <summary>
	/// API to create transactable management objects for database plane.
	/// </summary>
	internal class DatabaseRepositoryFactory : IDatabaseRepositoryFactory
	{
		/// <summary>
		/// Creates the factory and forwards the requests of the implementation
		/// </summary>
		public DatabaseRepositoryFactory()
		{
			// The handlers are attached once at construction, and each re-raises the event with
			// this factory as sender so subscribers never see the inner implementation object.
			m_implementation.RequestImplAssemblies += new EventHandler<RequestImplAssembliesEventArgs>(fireRequestImplAssemblies);
			m_implementation.RequestImplFactories += new EventHandler<RequestImplFactoriesEventArgs>(fireRequestImplFactories);
			m_implementation.RequestVaultProtocol += new EventHandler<RequestVaultProtocolEventArgs>(fireRequestVaultProtocol);
		}

		#region IDatabaseRepositoryFactory Members

		/// <summary>
		/// Connection parameters for the database
		/// </summary>
		public String DatabaseService
		{
			set
			{
				m_implementation.DatabaseService = value;
			}

			get
			{
				return (m_implementation.DatabaseService);
			}
		}

		/// <summary>
		/// Connection parameters for the database
		/// </summary>
		public String DatabaseConnectionString
		{
			set
			{
				m_implementation.DatabaseConnectionString = value;
			}

			get
			{
				return (m_implementation.DatabaseConnectionString);
			}
		}

		/// <summary>
		/// If set to 0, configuration types won't be editable and their definition is taken from Implementations.dll.
		/// </summary>
		public Boolean IsCoreEditable
		{
			set
			{
				m_implementation.IsCoreEditable = value;
			}

			get
			{
				return (m_implementation.IsCoreEditable);
			}
		}

		/// <summary>
		/// If set, the core may call event handlers that expect and enforce dependency between version table and application data tables. Use this only in SDK environment!!!
		/// </summary>
		public Boolean EnforceDependencies
		{
			set
			{
				m_implementation.EnforceDependencies = value;
			}

			get
			{
				return (m_implementation.EnforceDependencies);
			}
		}

		/// <summary>
		/// License file path
		/// </summary>
		public String LicenseFilePath
		{
			set
			{
				m_implementation.LicenseFilePath = value;
			}

			get
			{
				return (m_implementation.LicenseFilePath);
			}
		}

		/// <summary>
		/// Parameters of the SQL bridge used by the logging module, module for configuration of ports is part of IceNet core/implementation.
		/// </summary>
		public RaltaDor.IceNet.Core.Database.SqlBridge.SqlBridgeConfiguration SqlBridgeConfiguration
		{
			set
			{
				m_implementation.SqlBridgeConfiguration = value;
			}

			get
			{
				return (m_implementation.SqlBridgeConfiguration);
			}
		}

		/// <summary>
		/// name of application using the SDK
		/// </summary>
		public String UserName
		{
			set
			{
				m_implementation.UserName = value;
			}

			get
			{
				return (m_implementation.UserName);
			}
		}

		/// <summary>
		/// This SDK event is fired, when the SDK wants to gather Assemblies
		/// </summary>
		public event RequestImplAssembliesEventHandler RequestImplAssemblies
		{
			add
			{
				// Lock-free add: the combined delegate is stored only if the field still holds the
				// value read, otherwise the loop retries with the newer list, so concurrent
				// subscriptions are not lost.
				RequestImplAssembliesEventHandler rvpeh = m_requestImplAssembliesEvent;
				RequestImplAssembliesEventHandler previous;
				do
				{
					previous = rvpeh;
					var combined = (RequestImplAssembliesEventHandler)Delegate.Combine(previous, value);
					rvpeh = System.Threading.Interlocked.CompareExchange(ref m_requestImplAssembliesEvent, combined, previous);
				} while (!Object.ReferenceEquals(rvpeh, previous));
			}
			remove
			{
				// Same compare-exchange loop for removal; removing a handler that is not
				// subscribed leaves the list unchanged.
				RequestImplAssembliesEventHandler rvpeh = m_requestImplAssembliesEvent;
				RequestImplAssembliesEventHandler previous;
				do
				{
					previous = rvpeh;
					var combined = (RequestImplAssembliesEventHandler)Delegate.Remove(previous, value);
					rvpeh = System.Threading.Interlocked.CompareExchange(ref m_requestImplAssembliesEvent, combined, previous);
				} while (!Object.ReferenceEquals(rvpeh, previous));
			}
		}

		/// <summary>
		/// This SDK event is fired, when the SDK wants to gather Factories
		/// </summary>
		public event RequestImplFactoriesEventHandler RequestImplFactories
		{
			add
			{
				// Same lock-free pattern as the assemblies event.
				RequestImplFactoriesEventHandler rvpeh = m_requestImplFactoriesEvent;
				RequestImplFactoriesEventHandler previous;
				do
				{
					previous = rvpeh;
					var combined = (RequestImplFactoriesEventHandler)Delegate.Combine(previous, value);
					rvpeh = System.Threading.Interlocked.CompareExchange(ref m_requestImplFactoriesEvent, combined, previous);
				} while (!Object.ReferenceEquals(rvpeh, previous));
			}
			remove
			{
				RequestImplFactoriesEventHandler rvpeh = m_requestImplFactoriesEvent;
				RequestImplFactoriesEventHandler previous;
				do
				{
					previous = rvpeh;
					var combined = (RequestImplFactoriesEventHandler)Delegate.Remove(previous, value);
					rvpeh = System.Threading.Interlocked.CompareExchange(ref m_requestImplFactoriesEvent, combined, previous);
				} while (!Object.ReferenceEquals(rvpeh, previous));
			}
		}

		/// <summary>
		/// This SDK event is fired, when the SDK wants to gather Structures and ControlSets
		/// </summary>
		public event RequestVaultProtocolEventHandler RequestVaultProtocol
		{
			add
			{
				// Same lock-free pattern as the assemblies event.
				RequestVaultProtocolEventHandler rvpeh = m_requestVaultProtocolEvent;
				RequestVaultProtocolEventHandler previous;
				do
				{
					previous = rvpeh;
					var combined = (RequestVaultProtocolEventHandler)Delegate.Combine(previous, value);
					rvpeh = System.Threading.Interlocked.CompareExchange(ref m_requestVaultProtocolEvent, combined, previous);
				} while (!Object.ReferenceEquals(rvpeh, previous));
			}
			remove
			{
				RequestVaultProtocolEventHandler rvpeh = m_requestVaultProtocolEvent;
				RequestVaultProtocolEventHandler previous;
				do
				{
					previous = rvpeh;
					var combined = (RequestVaultProtocolEventHandler)Delegate.Remove(previous, value);
					rvpeh = System.Threading.Interlocked.CompareExchange(ref m_requestVaultProtocolEvent, combined, previous);
				} while (!Object.ReferenceEquals(rvpeh, previous));
			}
		}

		/// <summary>
		/// Creates a database transaction object.
		/// </summary>
		/// <returns>transaction object to use</returns>
		public IDatabaseRepository CreateRepository()
		{
			return m_implementation.createRepository();
		}

		#endregion

		#region Public Interface

		/// <summary>
		/// Sets the mode of the repository
		/// </summary>
		/// <param name="mode">mode to set</param>
		public void SetRepositoryMode(RepositoryMode mode)
		{
			m_implementation.setRepositoryMode(mode);
		}

		/// <summary>
		/// Gets the status of the repository
		/// </summary>
		/// <param name="mode">current mode of the repository</param>
		/// <param name="timestamp1">first status time stamp</param>
		/// <param name="timestamp2">second status time stamp</param>
		/// <param name="timestamp3">third status time stamp</param>
		/// <param name="timestamp4">fourth status time stamp</param>
		public void GetRepositoryStatus(out RepositoryMode mode, out DateTime timestamp1, out DateTime timestamp2, out DateTime timestamp3, out DateTime timestamp4)
		{
			m_implementation.getRepositoryStatus(out mode, out timestamp1, out timestamp2, out timestamp3, out timestamp4);
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Every property and call of this factory is forwarded to this instance, which is created
		/// with the factory.
		/// </summary>
		internal DatabaseRepositoryFactoryImpl m_implementation = new DatabaseRepositoryFactoryImpl();

		RequestImplAssembliesEventHandler m_requestImplAssembliesEvent = null;
		RequestImplFactoriesEventHandler m_requestImplFactoriesEvent = null;
		RequestVaultProtocolEventHandler m_requestVaultProtocolEvent = null;

		internal void fireRequestImplAssemblies(Object pSender, RequestImplAssembliesEventArgs e)
		{
			// Without subscribers the request is silently dropped and the event arguments come
			// back untouched.
			if (m_requestImplAssembliesEvent != null)
				m_requestImplAssembliesEvent(this, e);
		}

		internal void fireRequestImplFactories(Object pSender, RequestImplFactoriesEventArgs e)
		{
			if (m_requestImplFactoriesEvent != null)
				m_requestImplFactoriesEvent(this, e);
		}

		internal void fireRequestVaultProtocol(Object pSender, RequestVaultProtocolEventArgs e)
		{
			if (m_requestVaultProtocolEvent != null)
				m_requestVaultProtocolEvent(this, e);
		}

		/// <summary>
		/// Disables autoreview for all relevant attribute types contained in assemblies (call this when synchronizing)
		/// </summary>
		static public void DisableAttributeAutoReview()
		{
			// Static call, so it acts independently of any factory instance and its settings.
			DatabaseRepositoryFactoryImpl.DisableAttributeAutoReview();
		}
		#endregion
	}
}
