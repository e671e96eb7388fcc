/*
 * Holds the acting user and the timestamp for updates against a SqlDatabase, and resolves both
 * lazily. The user's integer id is looked up by name through PartyGetDetailsByName and parsed
 * once, then cached. The timestamp is fetched from the database on first read. Setting UserName
 * discards the cached id, and initializeWithCurrentTimestamp discards the timestamp so that the
 * next read fetches a new one.
 */
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    public class SqlUpdateContext : IUpdateContext
    {
        #region Fields and Properties

        private SqlDatabase database;

        private DateTime updateTimestamp = TimeConstants.NotSet;

        private string _user = "";

        private int _userIdInteger = -1;

        #endregion //Fields and Properties

        #region Constructors

        public SqlUpdateContext(SqlDatabase pDatabase)
        {
            database = pDatabase;
        }

        #endregion //Constructors

        #region Properties

        public string UserName
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
                // -1 marks the id as not resolved, so the next _userIdInt read looks it up again
                // for the new name.
                _userIdInteger = -1;
            }
        }

        private string _userId
        {
            get
            {
                if (string.IsNullOrEmpty(_user))
                {
                    ImplErrors.UserNotSet(null);
                }
                // pR.Id is returned as a string; _userIdInt parses it and caches the integer.
                database.PartyGetDetailsByName(_user, out bool found, out var pR);
                if (!found)
                {
                    ImplErrors.UserNotFound(null, _user);
                } 
                return pR.Id;
            }
        }

        internal int _userIdInt
        {
            get
            {
                if (this._userIdInteger < 0)
                {
                    var userId = this._userId;
                    if (!ConvertUtil.TryParseInt(userId, out var i))
                    {
                        ImplErrors.Impossible(null, "UpdateContext.UserIdInteger internal error: UserId [" + userId + "] is not a valid integer.");
                    }
                    _userIdInteger = i;
                }
                return this._userIdInteger;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                // The value is fetched once and reused, so every read between resets returns the
                // same time; a value given through the setter is kept until
                // initializeWithCurrentTimestamp is called.
                if (updateTimestamp == TimeConstants.NotSet)
                {
                    database.GetCurrentTimestamp(out updateTimestamp);
                }
                return updateTimestamp;
            }
            set{
                updateTimestamp = value;
            }
        }

        #endregion //Properties

        #region Initializers

        public void initializeWithCurrentTimestamp()
        {
            updateTimestamp = TimeConstants.NotSet;
        }
        #endregion //Initializers

    }
}
