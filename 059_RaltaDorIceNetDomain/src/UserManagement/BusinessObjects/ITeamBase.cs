/*
 * Declares a team whose only own members move its attributes as a TeamAttributeSet.
 */
namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    using RaltaDor.IceNet.Core.Model;

public interface ITeamBase : IObject
{
   void SetAttributes(TeamAttributeSet pAttributes);
   TeamAttributeSet GetAttributes();
}
}
