namespace RaltaDor.IceNet.Sdk.Utils.CommandLine
{
	/// <summary>
	/// Delgate for reporting an error.
	/// </summary>
	public delegate void ErrorReporter( string message );
}
