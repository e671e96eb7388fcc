namespace RaltaDor.IceNet.Core.Database.UserManagement;

public interface IParty
{
    string Id { get; }
    string Name { get; set; }
    string Description { get; set; }
    string ExternalId { get; set; }
    DateTime LastActiveOn { get; }
    bool IsInactive { get; set; }
    string CreatedBy { get; }
    DateTime CreatedOn { get; }
    string ChangedBy { get; }
    DateTime ChangedOn { get; }
    void Destroy();
    ITeam[] GetMemberships();
    bool IsMemberOf(ITeam pTeam, bool recursive);
}

public interface IUser : IParty
{
    string PasswordHash { get; }
    string PasswordSalt { get; }
    void SetPassword(string password);
    /// <summary>
    /// Takes an already computed hash and salt as stored, e.g. the PasswordHash and PasswordSalt
    /// read from another user.
    /// </summary>
    void SetPassword(string passwordHash, string passwordSalt);
    bool ValidatePassword(string password);
}

public interface ITeam : IParty
{
    IParty[] GetMembers();
    void AddMember(IParty pParty);
    void RemoveMember(IParty pParty);
    bool HasMember(IParty pParty);
}

/// <summary>
/// IGroup and IRole add no members to ITeam; only the type tells them apart.
/// </summary>
public interface IGroup : ITeam { }

public interface IRole : ITeam { }
