/*
 * Adds password-history handling to the user business object. The history lives in the serialized
 * PasswordHistory property, which each method reads and rewrites through a PasswordHistoryManager.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation
{
    public class CUserImpl 
    : CUserImplBase
    , IUser
    {
        public CUserImpl( IRepository pRepository, IObjectImpl pObject )
        : base( pRepository, pObject )
        {}

        /// <summary>
        /// The size limit comes from the password policy in the UserManagementConfig settings of
        /// this object's repository, and the serialized result replaces PasswordHistory.
        /// </summary>
        public void AddPasswordToHistory( string password )
        {
            var pwdHistory = new PasswordHistoryManager( this.PasswordHistory );
            pwdHistory.AddPassword( password, RepositoryConfigBase<UserManagementConfig>.Settings[this.Repository].PasswordPolicy.HistorySize );
            this.PasswordHistory = pwdHistory.SerializedHistory;
        }

        public bool IsPasswordContainedInHistory( string password )
        {
            var pwdHistory = new PasswordHistoryManager( this.PasswordHistory );
            return pwdHistory.Contains( password );
        }
    }
}
