/*
 * One authorization grant: a party, given by id, name and PartyType, on an item, given by
 * AuthorizedItemType and id, with an integer level.
 */
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Core.Database.Implementation;

public struct AuthRecord
{
    public string PartyId;
    public string PartyName;
    public PartyType PartyType;
    public AuthorizedItemType ItemType;
    public string ItemId;
    public int Authorization;
}
