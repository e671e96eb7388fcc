using RaltaDor.IceNet.CoreImpl.Utils;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Base.Basics;
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// Base implementation class for users and teams
    /// </summary>
    public abstract class DatabaseParty : IParty
    {
        /// <summary>
        /// The identity and creation/change audit fields are fixed at construction. Only name,
        /// description, external ID, activation and last-active date change, and only through
        /// Update.
        /// </summary>
        private readonly string _mId;
        private string _mName;
        private string _mDescription;
        private string _mExternalId;
        private DateTime _mLastActiveOn;
        private bool _mIsInactive;
        private readonly string _mCreatedBy;
        private readonly DateTime _mCreatedOn;
        private readonly string _mChangedBy;
        private readonly DateTime _mChangedOn;

        #region Construction
        /// <summary>
        /// Create a new instance of user represention, that access underlying database for all information.
        /// Any properties and operations of this instance represention the state of the given database and operation are
        /// executed in the scope of the given authentication.
        /// </summary>
        /// <param name="pRepository">Repository object for database access</param>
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
        public DatabaseParty(aqdjtv pRepository, string id, string name, string description, string externalId, bool isInactive,
            DateTime lastActiveOn, string createdBy, DateTime createdOn, string changedBy, DateTime changedOn)
        {
            _mId = id;
            _mName = name;
            _mDescription = description;
            _mExternalId = externalId;
            _mLastActiveOn = lastActiveOn;
            _mIsInactive = isInactive;
            _mCreatedBy = createdBy;
            _mCreatedOn = createdOn;
            _mChangedBy = changedBy;
            _mChangedOn = changedOn;

            mRepository = pRepository;
        }
        #endregion

        #region IParty implementation
        /// <summary>
        /// Gets user party ID.
        /// </summary>
        public string Id
        {
            get { return _mId; }
        }

        /// <summary>
        /// Gets user party name.
        /// </summary>
        public string Name
        {
            get { return _mName; }
            // Each setter calls Update with the other fields' current values. A single property
            // change therefore writes all four values and runs every check and log entry in
            // Update.
            set { Update(value, _mDescription, _mExternalId, _mIsInactive); }
        }

        /// <summary>
        /// Gets user party description. Can be null or empty if no description is defined.
        /// </summary>
        public string Description
        {
            get { return _mDescription; }
            set { Update(_mName, value, _mExternalId, _mIsInactive); }
        }

        /// <summary>
        /// Gets user party external ID. Can be null or empty if no external ID is defined.
        /// </summary>
        public string ExternalId
        {
            get { return _mExternalId; }
            set { Update(_mName, _mDescription, value, _mIsInactive); }
        }

        /// <summary>
        /// Gets date when a user party was active last time.
        /// </summary>
        public DateTime LastActiveOn
        {
            get { return _mLastActiveOn; }
        }

        /// <summary>
        /// Gets whether a user is inactive or not. Inactive user doesn't have any technical access to system.
        /// </summary>
        public bool IsInactive
        {
            get { return _mIsInactive; }
            set { Update(_mName, _mDescription, _mExternalId, value); }
        }

        /// <summary>
        /// Gets user party that has created a user party.
        /// </summary>
        public string CreatedBy
        {
            get { return _mCreatedBy; }
        }

        /// <summary>
        /// Gets date when a user party was created.
        /// </summary>
        public DateTime CreatedOn
        {
            get { return _mCreatedOn; }
        }

        /// <summary>
        /// Gets user party that has changed a user party last time.
        /// </summary>
        public string ChangedBy
        {
            get { return _mChangedBy; }
        }

        /// <summary>
        /// Gets date when a user party was changed last time.
        /// </summary>
        public DateTime ChangedOn
        {
            get { return _mChangedOn; }
        }

        /// <summary>
        /// Deletes an existing user party.
        /// </summary>
        public void Destroy()
        {
            // Check hacker attack
            if (!DbHelper.IsValidName(Name))
                ExceptionHelper.ThrowDatabaseError4340(null, Name);

            // The deletion is logged before the database call, so the attempt is recorded even
            // when the delete fails.
            SecurityUtils.LogInfoFormat("SEC-1104: User [Name={0}] is deleting {1} [ID={2}] [Name={3}] [IsInactive={4}].",
                new object[] { ((IDatabaseRepository)mRepository).UpdateContext.UserName, EnglishObjectType, Id, Name, IsInactive });

            try
            {
                // The repository is told before the row is removed, while the party still exists
                // in the database.
                mRepository.NotifyDeleteParty(this);
                Database.PartyDelete(_mId);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                // A name-uniqueness error during deletion is reported as a conflict on this
                // party's ID.
                CCheckImpl.CheckException(e,
                    DatabaseImplErrorCode.PartyAlreadyExists, () =>
                    {
                        ExceptionHelper.ThrowDatabaseError4302(e, _mId);
                    });

                // Other database errors go through the shared rethrow; the code after it is not
                // reached for them.
                CCheckImpl.LogAndThrow(e);
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Gets teams (or roles) in which membership a user party is.
        /// </summary>
        /// <returns>Array of teams or roles in which a user party has membership.</returns>
        public ITeam[] GetMemberships()
        {
            ITeam[] result = null;

            try
            {
                PartyRecord[] records;
                // Lists the parties of which this one is a direct member (role Super).
                Database.PartyGetList(PartyRole.Super, _mId, out records);

                List<ITeam> members = new List<ITeam>(records.Length);
                foreach (PartyRecord member in records)
                    members.Add((ITeam)mRepository.NotifyLoadParty(member));

                result = members.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            return result;
        }

        /// <summary>
        /// Checks if this user party is member of a given team or role.
        /// </summary>
        /// <param name="pTeam">Team or role to check membership for.</param>
        /// <param name="recursive">If membership should be checked recusive.</param>
        /// <returns>True if this user party is member of the given team or role.</returns>
        public bool IsMemberOf(ITeam pTeam, bool recursive)
        {
            CCheckImpl.CheckParamNotNull(nameof(pTeam), pTeam);

            bool isMemberOf = false;

            try
            {
                // The recursive check is delegated to the database. The non-recursive branch
                // compares only direct memberships by ID.
                if (recursive)
                {
                    Database.PartyIsMemberOf(_mId, pTeam.Id, out isMemberOf);
                }
                else
                {
                    Database.PartyGetList(PartyRole.Super, _mId, out PartyRecord[] memberships);
                    isMemberOf = Array.FindIndex(memberships, r => r.Id == pTeam.Id) >= 0;
                }
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            return isMemberOf;
        }
        #endregion

        #region Protected operations

        #region Abstract operations
        /// <summary>
        /// Abstract method that must be overridden in derived class and check the last activation status of a user party.
        /// </summary>
        protected abstract void CheckActivate();

        /// <summary>
        /// Abstract method that must be overridden in derived class to get English object type.
        /// </summary>
        internal abstract string EnglishObjectType { get; }
        #endregion

        /// <summary>
        /// Updates all properties of an existing user party.
        /// </summary>
        /// <param name="name">New user party name.</param>
        /// <param name="description">New user party description.</param>
        /// <param name="externalId">New user party external ID.</param>
        /// <param name="isInactive">New inactive status of user party</param>
        protected virtual void Update(string name, string description, string externalId, bool isInactive)
        {
            // Check properties
            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamNotNull("externalId", externalId, false);
            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamNotTooLong("externalId", externalId, 256);
            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamHasValidChars("externalId", externalId);
            if (!DbHelper.IsValidName(name)) ExceptionHelper.ThrowDatabaseError4340(null, name);

            // Check hacker attack
            if (!DbHelper.IsValidName(Name))
                ExceptionHelper.ThrowDatabaseError4340(null, Name);

            // The last-active date stays unchanged unless this update deactivates the party.
            DateTime dtNewLastActiveOn = _mLastActiveOn;

            // Check activation status change
            if (_mIsInactive && !isInactive)
            {
                // Do consistency check when activate
                CheckActivate();
            }

            // Only an active-to-inactive change stamps the database server's timestamp as the
            // last-active date.
            if (!_mIsInactive & isInactive)
            {
                // Set the timestamp on database server when inactivate
                dtNewLastActiveOn = Database.UpdateContext.Timestamp;
            }

            // Security log entries are written before the database update, so they also appear for
            // updates that then fail.
            if (_mIsInactive != isInactive)
                SecurityUtils.LogInfoFormat("SEC-1107: User [Name={0}] is changing activation status of {1} [ID={2}] [Name={3}] to [IsInactive={4}].",
                    new object[] { ((IDatabaseRepository)mRepository).UpdateContext.UserName, EnglishObjectType, Id, Name, isInactive });

            // Compared with the name before the change, so an unchanged name writes no rename
            // entry.
            if (name != Name)
                SecurityUtils.LogInfoFormat("SEC-1103: User [Name={0}] is renaming {1} [Name={2}] to [Name={3}].",
                    new object[] { ((IDatabaseRepository)mRepository).UpdateContext.UserName, EnglishObjectType, Name, name });

            // Update object
            try
            {
                // The instance fields are changed only after the database call succeeds, so after
                // a failure the object still matches the stored row.
                Database.PartyUpdate(_mId, name, description, externalId, isInactive, dtNewLastActiveOn);

                // Update successful, change instance values
                _mName = name;
                _mDescription = description;
                _mExternalId = externalId;
                _mIsInactive = isInactive;
                _mLastActiveOn = dtNewLastActiveOn;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                // Name conflicts are reported with the first value the database error carries.
                CCheckImpl.CheckException(e,
                    DatabaseImplErrorCode.PartyAlreadyExists,
                    () => { ExceptionHelper.ThrowDatabaseError4302(e, e.InternalErrorValues[0]); });

                // An empty-string error from the database is reported against the requested name.
                CCheckImpl.CheckException(e,
                    DatabaseImplErrorCode.NullOrEmptyString,
                    () => { ExceptionHelper.ThrowParameterEmpty(e, name); });

                // Database errors not handled above are rethrown through the shared handler.
                CCheckImpl.LogAndThrow(e);
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }
        #endregion

        #region Protected member variables
        /// <summary>
        /// Repository object for database access
        /// </summary>
        internal aqdjtv mRepository;
        #endregion

        #region Other properties
        /// <summary>
        /// Data repository of the model
        /// </summary>
        public aqdjtv Repository
        {
            get { return mRepository; }
        }

        /// <summary>
        /// Database interface
        /// </summary>
        public IDatabase Database
        {
            get { return ((IDatabaseRepository)Repository).Database; }
        }
        #endregion

        private static readonly ILogger _logger = qwqhmi.semqkr("ic.md.um");
    }
}
