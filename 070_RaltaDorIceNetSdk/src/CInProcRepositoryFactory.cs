/*
 * Builds in-process repositories. It gathers implementation assemblies and object implementation
 * factories, with one factory for plain objects added in the constructor. CreateRepository reads
 * these lists, the dependency flag and an optional license from LicenseFilePath, so configure them
 * before calling it. FreezeModel accepts only repositories of its concrete repository type.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace RaltaDor.IceNet.Sdk
{
	/// <summary>
	/// In-process repository factory
	/// </summary>
	class CInProcRepositoryFactory : IInProcRepositoryFactory
	{
		#region Constructor / Destructor

		public CInProcRepositoryFactory()
		{
			// always initialize with the CObject implementation for objects of type 'object'
			_implFactories.Add(new CInProcObjectImplFactory());
		}

		#endregion

		#region public implementation

		/// <summary>
		/// The assemblies from which to load object implementation classes
		/// </summary>
		public ICollection<Assembly> ImplAssemblies
		{
			get { return _implAssemblies; }
		}

		/// <summary>
		/// ImplAssemblies returns this same list, so callers add assemblies to it directly.
		/// </summary>
		private List<Assembly> _implAssemblies = new List<Assembly>();

		/// <summary>
		/// The non-constructed factory classes for object implementations
		/// </summary>
		public ICollection<IObjectImplFactory> ImplFactories
		{
			get { return _implFactories; }
		}

		private List<IObjectImplFactory> _implFactories = new List<IObjectImplFactory>();

		public IRepository CreateRepository()
		{
			ILicenseInfo licenseInfo = null;
			// A null or empty path skips license loading, and the repository then gets a null
			// license info.
			if (!string.IsNullOrEmpty(_licenseFilePath))
			{
				licenseInfo = new CLicenseInfoFactory().Load(_licenseFilePath);
			}

			return new CInProcRepository(_bEnforceDependencies, _implAssemblies, _implFactories, licenseInfo);
		}

		internal string _licenseFilePath;

		public string LicenseFilePath
		{
			get { return _licenseFilePath; }
			set { _licenseFilePath = value; }
		}

		/// <summary>
		/// Defaults to true, so dependencies are enforced unless switched off before
		/// CreateRepository.
		/// </summary>
		internal bool _bEnforceDependencies = true;

		public bool EnforceDependencies
		{
			get { return _bEnforceDependencies; }
			set { _bEnforceDependencies = value; }
		}

		public void FreezeModel(IRepository repository)
		{
			CInProcRepository repos = repository as CInProcRepository;
			// Any other IRepository implementation, or null, throws here before FreezeModel is
			// reached.
			if (!(repository is CInProcRepository))
			{
				throw new ArgumentException("Repository was not created by this factory.", "pRepository");
			}

			repos.FreezeModel();
		}

		#endregion
	}
}
