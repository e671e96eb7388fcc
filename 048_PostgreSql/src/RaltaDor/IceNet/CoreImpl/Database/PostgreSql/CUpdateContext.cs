using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

/// <summary>
/// Database connection for update operations.
/// </summary>
public class CUpdateContext : IUpdateContext
{
    private CDatabase mDatabase;
    private DateTime mTimestamp = DateTimeExtensions.MIN_UTC_VALUE;
    private string mUserName = "";
    /// <summary>
    /// A value of -1 means the id has not been resolved yet.
    /// </summary>
    private int mUserIdInteger = -1;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="pDatabase">The database object.</param>
    public CUpdateContext( CDatabase pDatabase )
    {
        mDatabase = pDatabase;
    }

    /// <summary>
    /// Gets or sets the current user name.
    /// </summary>
    public string UserName
    {
        get { return mUserName; }
        set
        {
            mUserName = value;

        //  Remember to update UserIdInteger on the next get

            mUserIdInteger = -1;
        }
    }

    private string UserId
    {
        get 
        {
            if (string.IsNullOrEmpty(mUserName))
            {
                // Updates need a user, so an empty or null name is an error.
                ExceptionHelper.ThrowDatabaseError4140(null);
            }

            bool lPartyFound;
            PartyRecord lParty;
            mDatabase.PartyGetDetailsByName(mUserName, out lPartyFound, out lParty);

            if (!lPartyFound)
            {
                ExceptionHelper.ThrowDatabaseError4301(null, mUserName);
            }

            // The party id is returned as a string and parsed into an integer by UserIdInteger.
            return lParty.Id;
        }
    }

    /// <summary>
    /// Gets the current user id as the internal integer data type.
    /// </summary>
    internal int UserIdInteger
    {
        get
        {
        //  Check if value is not yet initialized

            if (mUserIdInteger < 0)
            {
            //  Parse value and assign it to the internal integer value

                string lUserId = UserId;

                int lUserIdInteger;

                // A party id that is not an integer is reported as an internal error.
                if (!int.TryParse(lUserId, out lUserIdInteger))
                {
                    ExceptionHelper.ThrowRuntimeError1001(null, "UpdateContext.UserIdInteger internal error: UserId [" + lUserId + "] is not a valid integer.");
                }

                // The parsed id is cached until UserName is set again.
                mUserIdInteger = lUserIdInteger;
            }

            return mUserIdInteger;
        }
    }

    /// <summary>
    /// Gets or sets the current timestamp value.
    /// </summary>
    public DateTime Timestamp
    {
        get
        {
            if (mTimestamp == DateTimeExtensions.MIN_UTC_VALUE)
            {
                // The database time is fetched once and reused, so all updates in a unit share one
                // timestamp until ClearTimestamp.
                mDatabase.GetCurrentTimestamp(out mTimestamp);
            }

            return mTimestamp;
        }

        set
        {
            mTimestamp = value;
        }
    }

    /// <summary>
    /// Clears the current timestamp value.
    /// </summary>
    public void ClearTimestamp()
    {
        mTimestamp = DateTimeExtensions.MIN_UTC_VALUE;
    }
}
