using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	///		
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public enum AttrValueType
	{
		/// <summary>
		/// The names appear in SOAP messages, so renaming any member breaks existing clients.
		/// </summary>
		String,
		Enum,
		Bool,
		Integer,
		Real,
		DateTime
	}
}
