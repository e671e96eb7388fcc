using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
	/// <summary>
	/// Describes a membership-specific base client URL of the platform configuration settings.
	/// Instances of this class can be used to update a platform configuration.
	/// </summary>
	public class PlatformAdminMembershipBaseClientUrlInfo
	{
		#region Properties

		/// <summary>
		/// Gets or sets the name of a group or a role,
		/// which uniquely specifies a member for a change in
		/// a <see cref="BaseClientUrl"/>.
		/// </summary>
		[Description("The name of a group or a role to specify a membership.")]
		public string Membership
		{
			// Used as the key for a membership row; nothing here enforces its uniqueness.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the optional installation base URL to be used for clients
		/// of the specified group or role. It is possible to enter a standard URL
		/// which specifies the transport protocol, host, port and path information.
		/// Additionally, it can contain placeholder elements for the client user name,
		/// the client's retrieved IP address, the client's client profile, the client's
		/// login ID and the client's IP address.
		/// </summary>
		[Description("The installation base URL for members of the specified group or role.")]
		public string BaseClientUrl
		{
			// Rows where this or Membership is empty are skipped with a warning when read back.
			get;
			set;
		}
		#endregion
	}
}
