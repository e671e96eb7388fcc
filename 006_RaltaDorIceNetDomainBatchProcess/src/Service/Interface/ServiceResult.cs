using System;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface
{
	/// <summary>
	/// Holds service status information for a single call.
	/// </summary>
	/// <remarks>
	/// All ProcessXXX methods should create a ServiceResult at the beginning of their execution and set the
	/// ServiceResult.Success member to false when the method fails. It is important to record the correct success/failure
	/// status of each service call.
	/// <para>
	/// Instance variables that hold service status should be declared as 'protected' if they are used by derived classes. 
	/// Otherwise leave the variable as private. Any getter and/or setter methods for an instance variable should be made
	/// public if each one serves a purpose in the interface, otherwise leave the accessor method private.
	/// </para>
	/// </remarks>
	[System.Diagnostics.DebuggerDisplay("Success:[{Success}], ErrorCategory:[{ErrorCategory}], ErrorMessage:[{ErrorMessage}]")]
	public class ServiceResult
	{
		#region Public Properties
		/// <summary>
		/// Success flag - the service call should set this value to true only if all operations are successfully
		/// completed.
		/// </summary>
		public bool Success { get; set; }

		/// <summary>
		/// Type of application specific error that has occurred.  Set to 
		/// PlatformException if the service operation failed within the platform.
		/// </summary>
		public ServiceErrorCategory ErrorCategory { get; set; }

		/// <summary>
		/// Available for service operation failures, holds a text description of the failure.
		///  Clients can use this text for debugging purposes, and it should not be displayed
		///  or used to drive client behavior.
		/// </summary>
		public string ErrorMessage { get; set; }

		/// <summary>
		/// Available for service operation failures, holds additional application-specific developer
		///  level information on the failure.
		/// </summary>
		public string DeveloperDetails { get; set; }

		/// <summary>
		/// Set to true if this exception was caused by some failure within the core platform itself;
		///  otherwise false.
		/// </summary>
		public bool IsPlatformException 
		{
			// Codes 0 to 7999 count as platform failures; the default -1 and codes of 8000 or more
			// do not. Example: 7999 is true, 8000 is false.
			get { return ( ( PlatformErrorCode >= 0 ) && ( PlatformErrorCode < 8000 ) ); }
		}

		/// <summary>
		/// The core platform error code that caused this service operation to fail. 
		///  This value is valid if IsPlatformException is set to true; otherwise
		///  this value will be set to -1.
		/// </summary>
		public int PlatformErrorCode { get; set; }

		/// <summary>
		/// Array of optional message parameter values that are part of the platform
		///  exception message.  This is only valid if IsPlatformException is true.
		/// </summary>
		public string[] PlatformErrorValues { get; set; }
		#endregion Public Properties

		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ServiceResult()
		{
			// Results start as successful, so a failing call must set Success to false itself.
			Success = true;

			// -1 falls outside the 0 to 7999 range, so a fresh result reports IsPlatformException
			// as false.
			PlatformErrorCode = -1;
		}
		#endregion Constructors
	} // class ServiceResult
} // namespace ....

namespace RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface
{
	/// <summary>
	/// Kind of failure of a service call; ConnectionError when the call did not reach the service.
	/// </summary>
	public enum ServiceErrorCategory
	{
		None,
		NotAuthenticated,
		NotAuthorized,
		Other,
		ConnectionError
	}
}
