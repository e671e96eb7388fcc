using RaltaDor.IceNet.Core.Runtime.Extensibility;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service.Extensibility
{
	/// <summary>
	/// Implemented by classes of the extensibility assemblies that want to run when a batch job is
	/// completed; the service triggers it after the transaction has committed.
	/// </summary>
	public interface IBatchJobCompletedEventImpl : IExtensibilityEvent<BatchJobCompletedEventArgs>
	{
	}
}
