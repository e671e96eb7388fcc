using System;

namespace RaltaDor.IceNet.Domain.VaultPack.BusinessObjects
{
	/// <summary>
	/// Attribute set for accessing implementation-independent vault pack attributes.
	/// </summary>
	public class VaultPackAttributeSet
	{
		public String Id;
		public String Name;
		public String Description;
		public String InventoryCsv;
		public Boolean IsInventoryCsvAssigned;
		public String Extension;
		public Boolean IsExtensionAssigned;
	}

	/// <summary>
	/// One item of a vault pack, as listed in its inventory.
	/// </summary>
	public class VaultPackItem
	{
		public String Name;
	}

	/// <summary>
	/// The URL of one vault pack item and the expiration it was built with.
	/// </summary>
	public class VaultPackItemUrlInfo
	{
		public String Url;
		public DateTime Expiration;
	}
}
