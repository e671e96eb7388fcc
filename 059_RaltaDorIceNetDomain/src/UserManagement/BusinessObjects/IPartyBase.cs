/*
 * Declares a party whose only own members move its attributes as a PartyAttributeSet.
 */
namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    using RaltaDor.IceNet.Core.Model;

public interface IPartyBase : IObject
{
   void SetAttributes(PartyAttributeSet pAttributes);
   PartyAttributeSet GetAttributes();
}
}
