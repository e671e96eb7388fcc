using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// User group. It adds nothing over the team base except the type word used in security log
    /// messages.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Id:[{Id}], Name:[{Name}], Type:[Group]")]
    public class DatabaseGroup : PartyBase, IGroup
    {
        #region Construction
        /// <summary>
        /// Create a new instance of user group represention, that access underlying database for all information.
        /// Any properties and operations of this instance represention the state of the given database and operation are
        /// executed in the scope of the given authentication.
        /// </summary>
        /// <param name="pRepository">Model object for database access</param>
        /// <param name="id">Database object ID.</param>
        /// <param name="name">Name of a user party.</param>
        /// <param name="description">Description of a user party.</param>
        /// <param name="externalId">External ID of a user party.</param>
        /// <param name="isInactive">Is user party inactive</param>
        /// <param name="lastActiveOn">Last date when user party was active.</param>
        /// <param name="createdBy">User that has created a user party.</param>
        /// <param name="createdOn">Date when a user party was created.</param>
        /// <param name="changedBy">User that last has changed a user party.</param>
        /// <param name="changedOn">Date when a user party was changed last time.</param>
        public DatabaseGroup(aqdjtv pRepository, string id, string name, string description, string externalId, bool isInactive,
            DateTime lastActiveOn, string createdBy, DateTime createdOn, string changedBy, DateTime changedOn) :
            base(pRepository, id, name, description, externalId, isInactive, lastActiveOn, createdBy, createdOn, changedBy,
                changedOn)
        {
        }
        #endregion
        /// <summary>
        /// Inserted as "{1}" in the SEC- security log lines written by the party base.
        /// </summary>
        internal override string EnglishObjectType
        {
            get { return "group"; }
        }
    }
}
