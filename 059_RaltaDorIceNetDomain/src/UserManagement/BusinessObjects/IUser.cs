using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
    /// <summary>
    ///  Defines a common interface for business classes that represent a User object.
    /// </summary>
    public interface IUser : IUserBase, IObject
    {
        /// <summary>
        /// These two methods keep and check the history held in the PasswordHistory attribute.
        /// </summary>
        void AddPasswordToHistory(string password);
        bool IsPasswordContainedInHistory(string password);
    }
}
