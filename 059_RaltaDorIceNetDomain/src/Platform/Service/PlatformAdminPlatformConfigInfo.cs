using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
	/// <summary>
	/// Describes the platform administration platform configuration settings.
	/// Instances of this class can be used to update a platform configuration.
	/// </summary>
	public class PlatformAdminPlatformConfigInfo
	{
		#region Properties

		/// <summary>
		/// Gets or sets the system identifier that helps to uniquely identify
		/// the installation. It is used by the user administration to identify
		/// the the user, for example in a federation context.
		/// </summary>
		[Description("A system ID that helps to uniquely identify the installation.")]
		public string SystemID
		{
			// Stored as given; no format or uniqueness check is made on update.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the observed system stage for the installation.
		/// </summary>
		[Description("An information about the staging level of this installation. Use the 'Test' value for all kinds of QA deployments ('Integration', 'Quality', 'Test', 'Evaluation' etc.).")]
		public PlatformAdminSystemStage SystemStage
		{
			// Persisted as the enum name; unparsable stored values read back as Development.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the optional installation base URL to be used by clients.
		/// It is possible to enter a standard URL which specifies the transport protocol,
		/// host, port and path information. Additionally, it can contain placeholder
		/// elements for the client user name, the client's retrieved IP address,
		/// the client's client profile, the client's login ID and the client's IP address.
		/// </summary>
		[Description("The installation base URL to be used by clients. This could contain a firewall/gateway address.")]
		public string BaseClientUrl
		{
			// Stored as the plain string, placeholders included; no URL validation is made here.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the optional member-specific installation base URLs to be used by clients.
		/// </summary>
		[Description("The installation base URL for members of a specified group or role.")]
		public PlatformAdminMembershipBaseClientUrlInfo[] MembershipBaseClientUrls
		{
			// Null on update clears all stored membership URLs; on read it is null only when no
			// config object exists.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a flag that determines whether detailed information about
		/// error conditions should be transferred to the client, including exception
		/// codes and stack traces.
		/// 
		/// This setting can be overwritten per installed software module in their
		/// .config files.
		/// </summary>
		[Description("A flag that determines whether detailed information about error conditions should be transferred to the client, including exception codes and stack traces. This setting can be overwritten per installed software module in their .config files.")]
		public bool ErrorDetails
		{
			// A missing config object reads as false.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the common key for the overall platform installation.
		/// It is a 32-byte key in uppercase hex format to be used for authentication
		/// purposes.
		/// </summary>
		[Description("A 32-byte key in uppercase hex format to be used for communication between platform components. This key can be changed at any time. Therfore it is not used to encrypt/sign persistent data.")]
		public string CommonKey
		{
			// The update method stores any string as given, without checking the 32-byte hex
			// format described above.
			get;
			set;
		}
		#endregion
	}
}
