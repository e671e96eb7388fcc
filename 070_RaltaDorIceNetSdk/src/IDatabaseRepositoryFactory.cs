using System;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Sdk
{
	/// <summary>
	/// API to create transactable management objects for database plane.
	/// </summary>
	public interface IDatabaseRepositoryFactory
	{
		/// <summary>
		/// Connection parameters for the database
		/// </summary>
		String DatabaseService { get; set; }

		/// <summary>
		/// Connection parameters for the database
		/// </summary>
		String DatabaseConnectionString { get; set; }

		/// <summary>
		/// If set to 0, configuration types won't be editable and their definition is taken from Implementations.dll.
		/// </summary>
		Boolean IsCoreEditable { get; set; }

		/// <summary>
		/// If set, the core may call event handlers that expect and enforce dependency between version table and application data tables. Use this only in SDK environment!!!
		/// </summary>
		Boolean EnforceDependencies { get; set; }

		/// <summary>
		/// License file path
		/// </summary>
		String LicenseFilePath { get; set; }

		/// <summary>
		/// Parameters of the SQL bridge used by the logging module, module for configuration of ports is part of IceNet core/implementation.
		/// </summary>
		RaltaDor.IceNet.Core.Database.SqlBridge.SqlBridgeConfiguration SqlBridgeConfiguration { get; set; }

		/// <summary>
		/// name of application using the SDK
		/// </summary>
		String UserName { get; set; }

		/// <summary>
		/// This SDK event is fired, when the SDK wants to gather Assemblies
		/// </summary>
		event RequestImplAssembliesEventHandler RequestImplAssemblies;

		/// <summary>
		/// This SDK event is fired, when the SDK wants to gather Factories
		/// </summary>
		event RequestImplFactoriesEventHandler RequestImplFactories;

		/// <summary>
		/// This SDK event is fired, when the SDK wants to gather Structures and ControlSets
		/// </summary>
		event RequestVaultProtocolEventHandler RequestVaultProtocol;

		/// <summary>
		/// Creates a database transaction object.
		/// </summary>
		/// <returns>transaction object to use</returns>
		IDatabaseRepository CreateRepository();
	}
}
