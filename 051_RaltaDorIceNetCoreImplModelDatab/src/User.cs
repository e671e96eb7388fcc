/*
 * A user party that carries a password hash and salt. SetPassword(string) derives the hash and
 * salt through SecurityUtils and passes them to SetPassword(hash, salt). That overload writes them
 * to the database and updates the in-memory fields only after the write succeeds. ValidatePassword
 * checks a plain password against those in-memory values. CheckActivate applies the multi-user
 * license seat limit when a user who has been idle for at least a day is activated.
 */
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Base.Basics;
using System;
using System.Security.Cryptography;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
	/// <summary>
	/// This class represents a user.
	/// </summary>
    [System.Diagnostics.DebuggerDisplay("Id:[{Id}], Name:[{Name}], Type:[User]")]
	public class User : DatabaseParty, IUser, IParty
	{
		/// <summary>
		/// The constructor.
		/// </summary>
		public User(
            aqdjtv pRepository,
            string	id,
			string	name,
			string	description,
			string	externalId,
            string  pwdHash,
            string  pwdSalt,
            bool    isInactive,
            DateTime lastActiveOn,
			string	createdBy,
			DateTime	createdOn,
			string	changedBy,
			DateTime	changedOn
			) : base(pRepository, id, name, description, externalId, isInactive, lastActiveOn, createdBy, createdOn, changedBy, changedOn)
		{
            this.pwdHash = pwdHash;
            this.pwdSalt = pwdSalt;
		}

        /// <summary>
        /// Gets the password hash.
        /// </summary>
        public string PasswordHash
        {
            get { return pwdHash; }
        }

        /// <summary>
        /// Gets the password salt.
        /// </summary>
        public string PasswordSalt
        {
            get { return pwdSalt; }
        }

        /// <summary>
        /// Sets the password.
        /// </summary>
        public void SetPassword(string password)
        {
            // A null password skips hashing, so an empty hash and an empty salt are passed on.
            string hash = "";
            string salt = "";
            if (password != null)
                SecurityUtils.SetPasswordHash(password, out hash, out salt);

            SetPassword(hash, salt);
        }

        /// <summary>
        /// Sets the password.
        /// </summary>
        public void SetPassword(string passwordHash, string passwordSalt)
        {
            CCheckImpl.CheckParamNotNull("passwordHash", passwordHash, false);
            CCheckImpl.CheckParamNotNull("passwordSalt", passwordSalt, false);

            // The change is logged before the database write, so failed attempts are also
            // recorded.
            SecurityUtils.LogInfoFormat("SEC-1108: User [Name={0}] is changing password of {1} [Name={2}].",
                mRepository.UpdateContext.UserName, EnglishObjectType, this.Name);

            try
            {
                Database.PartyChangePwd(this.Id, passwordHash, passwordSalt);

                // throws an exception on failure; otherwise member variables can be updated:
                pwdHash = passwordHash;
                pwdSalt = passwordSalt;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                // A missing party id is reported as 4300; any other database code reaches
                // LogAndThrow.
                CCheckImpl.CheckException(e, DatabaseImplErrorCode.PartyIdNotFound, delegate { ExceptionHelper.ThrowDatabaseError4300(e, e.InternalErrorValues[0]); });
                CCheckImpl.LogAndThrow(e);
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Validates the password.
        /// </summary>
        public bool ValidatePassword(string password)
        {
            CCheckImpl.CheckParamNotNull("password", password, false);
            // The check uses the cached hash and salt, which come from the constructor or from the
            // last successful SetPassword.
            return SecurityUtils.VerifyPassword(password, pwdHash, pwdSalt);
        }

        /// <summary>
        /// The check runs only under a multi-user license, and only when this user's last activity
        /// is at least 24 hours before the database's current time.
        /// </summary>
        protected override void CheckActivate()
        {
            // Check concurrent user limit:
            var repoex = mRepository;
            if (repoex.LicenseInfo.LicenseType == LicenseType.MultiUser)
            {
                DateTime now;
                Database.GetCurrentTimestamp(out now);
                if (this.LastActiveOn + TimeSpan.FromDays(1) <= now) // last activity is more than 24h ago?
                {
                    PartyRecord[] list;
                    // The empty id with role User lists every user, and the count then covers
                    // those that are active or were active within the last 24 hours.
                    Database.PartyGetList(PartyRole.User, "", out list);
                    int cnt = 0;
                    Array.ForEach(
                            list,
                            delegate(PartyRecord item)
                            {
                                if (!item.IsInactive || item.LastActiveOn + TimeSpan.FromDays(1) > now)
                                    ++cnt;
                            });
                    --cnt; // exclude 'this' user because it is currently inactive:

                    // With 5 licensed users and cnt equal to 5 after the decrement, 5 < 6 holds,
                    // and error 1120 reports the limit 5 against the 6 users needed.
                    if (repoex.LicenseInfo.LicensedUsersCount < cnt + 1)
                        ExceptionHelper.ThrowLicenseError1120(null, repoex.LicenseInfo.LicensedUsersCount, cnt + 1);
                }
            }
        }

        /// <summary>
        /// Returns the shortname of this object type.
        /// </summary>
        internal override string EnglishObjectType
        {
            // This name is used in the security log messages about this user.
            get { return "user"; }
        }

        // Member variables:
        private string pwdHash;
        private string pwdSalt;
	}
}
