/*
 * Plain data holder: a user's name, key, timezone and language.
 */
namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries
{
	public class FindUserSessionDataQueryResult
	{
		public string Name;
		public string Key;
		public string Timezone;
		public string Language;
	}
}
