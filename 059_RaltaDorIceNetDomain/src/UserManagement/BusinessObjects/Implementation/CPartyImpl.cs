/*
 * Decides whether a party belongs to a team, directly or through intermediate records. It takes
 * each object's key under the configured party key prefix, then searches the database
 * breadth-first from the party's key until the team's key turns up or the queue runs empty.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation
{
    public class CPartyImpl : CPartyImplBase, IParty
	{
		#region constructors and destructors

		public CPartyImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
		{
			// empty
		}

		#endregion

		public bool IsMemberOf(ITeam pRole)
		{
			String thisKey = null, otherKey = null;
			// The dot is appended, so a prefix P matches keys like "P.42", and Substring leaves
			// "42".
			String keyPrefix = RepositoryConfigBase<UserManagementConfig>.Settings[this.Repository].Objects.PartyKeyPrefix + ".";

			// If several keys match, the last one in enumeration order wins.
			foreach (String key in this.GetKeys())
			{
				if (key.StartsWith(keyPrefix))
				{
					thisKey = key.Substring(keyPrefix.Length);
				}
			}

			foreach (String key in pRole.GetKeys())
			{
				if (key.StartsWith(keyPrefix))
				{
					otherKey = key.Substring(keyPrefix.Length);
				}
			}

			// If either object has no prefixed key, there is no ID to compare, so the method
			// throws instead of returning false.
			if (string.IsNullOrEmpty(thisKey) || string.IsNullOrEmpty(otherKey))
			{
				throw new ApplicationException("IsMemberOf failed: Matching key is missing.");
			}

			IDatabase vDB = ((IDatabaseRepository)(object)this.Repository).Database;
			Queue<String> IDsToCheck = new Queue<String>();

			IDsToCheck.Enqueue(thisKey);
			while (IDsToCheck.Count > 0)
			{
				String IdToCheck = IDsToCheck.Dequeue();
				PartyRecord[] roles;

				vDB.PartyGetList(PartyRole.Super, IdToCheck, out roles);
				foreach (PartyRecord role in roles)
				{
					// Each returned record is checked against the team's key and, if it is not a
					// match, queued as the next level to search.
					if (role.Id == otherKey)
					{
						return true;
					}
					IDsToCheck.Enqueue(role.Id);
				}
			}

			return false;
		}
	}
}
