using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects
{
	/// <summary>
	/// Holds descriptive definition information for an audited document object.
	/// </summary>
	public class AuditTrailAttributeSet
	{
		/// <summary>
		/// Plain data holder. IsExtensionAssigned records separately from Extension whether an
		/// extension was assigned.
		/// </summary>
		public string Id;
		public string Name;
		public string Description;
		public string Extension;
		public bool IsExtensionAssigned;
	}

	/// <summary>
	/// Holds descriptive definition information for a traceable document object. 
	/// </summary>
	public class TraceableAttributeSet
	{
		/// <summary>
		/// Plain data holder with no behaviour.
		/// </summary>
		public string Id;
		public string Name;
		public string Description;
	}
}
