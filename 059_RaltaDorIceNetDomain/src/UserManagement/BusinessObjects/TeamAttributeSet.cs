/*
 * Plain holder of a team attribute set's id, name and description, with no behaviour.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
	public class TeamAttributeSet
	{
		public string Id;
		public string Name;
		public string Description;
	}
}
