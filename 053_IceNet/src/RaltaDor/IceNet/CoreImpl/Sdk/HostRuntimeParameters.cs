/*
 * Carries host start-up switches and an optional resources directory as settable properties; a new
 * instance has every flag false and no directory.
 */
namespace RaltaDor.IceNet.CoreImpl.Sdk
{
	public class HostRuntimeParameters
	{
		public bool LoadConfig { get; set; }
		public bool RequireConfig { get; set; }
		public string? DirResources { get; set; }
		public bool RequireModel { get; set; }
		public bool CorrectDatabaseTimestamps { get; set; }
		public bool DisableMetaTimestamp { get; set; }

		public HostRuntimeParameters()
		{
		}
	}
}
