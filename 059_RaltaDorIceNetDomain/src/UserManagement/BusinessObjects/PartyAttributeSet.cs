/*
 * Plain holder of a party attribute set's id, name and description.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
	public class PartyAttributeSet
	{
		public string Id;
		public string Name;
		public string Description;
	}

}
