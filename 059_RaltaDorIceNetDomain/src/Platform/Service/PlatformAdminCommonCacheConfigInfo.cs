using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
	/// <summary>
	/// Describes the platform administration CommonCache configuration settings.
	/// Instances of this class can be used to update the configuration.
	/// </summary>
	public class PlatformAdminCommonCacheConfigInfo
	{
		#region Properties

		/// <summary>
		/// Gets or sets the fully qualified name (with namespace) of the
		/// cache provider factory (implementating interface ICommonCacheProviderFactory).
		/// This could optionally be followed by a comma and the name of the containing
		/// assembly, omitting the '.dll'. It is also allowed to specify a version qualification
		/// for the referenced assembly.
		///
		/// This assembly must be available in every deployment of the platform,
		/// running any kind of RaltaDor software module or applicaton, where the
		/// common cache is to be used.
		///
		/// If this string is <c>null</c>, the common cache will be disabled for
		/// the current installation. Therefore, test your deployment to ensure
		/// that caching gets disabled properly.
		/// </summary>
		[Description("The CommonCache provider factory class name, together with the containing assembly name. This assembly must be available in all installed software modules.")]
		public string ProviderFactoryClass
		{
			// Stored and returned as given; the service does not load or check this type.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the connection string for the specified caching
		/// provider (in property ProviderFactoryClass). The syntax of the
		/// connection string depends upon the provider type.
		///
		/// Initialization of this factory will begin if the first assembly, where
		/// this common cache is to be used, will have been started.
		/// This is often the IIS worker or an Azure (function) app, but it could be
		/// any other instance, implementing a business context.
		///
		/// If this string is <c>null</c>, the common cache will be disabled for
		/// the current installation. Therefore, test your deployment to ensure
		/// that caching gets disabled properly.
		/// </summary>
		[Description("The connection string for the specified CommonCache provider. The syntax of the connection string depends on the provider type.")]
		public string ProviderConnectionString
		{
			// Null is stored as given.
			get;
			set;
		}
		#endregion
	}
}
