using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	///		Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class BatchJobPropertyInfo
	{
		/// <summary>
		/// 	Name
		/// </summary>
		public string Name;
		/// <summary>
		/// 	DisplayName
		/// </summary>
		public string DisplayName;
		/// <summary>
		/// 	ValueType
		/// </summary>
		public AttrValueType ValueType;
		/// <summary>
		/// The value is always text and is read according to ValueType. IsValueAssigned tells an
		/// unset value apart from an empty one.
		/// </summary>
		public string Value;
		/// <summary>
		/// 	IsValueAssigned
		/// </summary>
		public bool IsValueAssigned;
		}
}
