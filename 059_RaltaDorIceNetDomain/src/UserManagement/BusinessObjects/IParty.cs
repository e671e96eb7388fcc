/*
 * Adds to IPartyBase a membership test against an ITeam.
 */
namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
     using RaltaDor.IceNet.Core.Model;

public interface IParty : IPartyBase, IObject
{
   bool IsMemberOf(ITeam pRole);
}
}
