namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	///		
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public enum BatchJobCompletionStatus
	{
		/// <summary>
		/// NotCompleted goes with jobs whose status is not Completed.
		/// </summary>
		NotCompleted,

		Success,

		Warning,

		Error
	}
}
