/*
 * Holds the user name and timestamp for one update against a SqlDatabase. The name is turned into
 * an integer id through PartyGetDetailsByName, and that id is cached until UserName is set again.
 * The timestamp is read from the database on first use while it still equals
 * fddllecnpdim.phekbmimipoc.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using System;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

public class knobesavewao: IUpdateContext
{
#region *** Implementation:

	private SqlDatabase database;
	private DateTime timestamp = fddllecnpdim.phekbmimipoc;
	private string userName = "";
	/// <summary>
	/// -1 marks the id as not yet resolved. A resolved negative id is therefore never cached and is
	/// looked up again on each read.
	/// </summary>
	private int userIdInteger = -1;

	public knobesavewao(SqlDatabase pDatabase)
	{
		database = pDatabase;
	}

	public string UserName
	{
		get
		{
			return userName;
		}
		set
		{
			userName = value;
			userIdInteger = -1;
		}
	}

	private string UserIdString
	{
		get
		{
			if (string.IsNullOrEmpty(userName))
			{
				fddllecnpdio.ovdrvuahggot(null);
			}
			bool found;
			PartyRecord record;
			database.PartyGetDetailsByName(userName, out found, out record);
			if (!found)
			{
				fddllecnpdio.ovdrvuahggtz(null, userName);
			}
			// record.Id is a string, which UserIdInteger parses with fddllecnpdik.pruifpgxhhjl.
			return record.Id;
		}
	}

	internal int UserIdInteger
	{
		get
		{
			if (userIdInteger < 0)
			{
				string userId = UserIdString;
				int value;
				if (!fddllecnpdik.pruifpgxhhjl(userId, out value))
				{
					fddllecnpdio.ovdrvuahggnz(null, "UpdateContext.UserIdInteger internal error: UserId [" + userId + "] is not a valid integer.");
				}
				userIdInteger = value;
			}
			return userIdInteger;
		}
	}

	// The fragments' names of the integer user id.
	internal int UserId => UserIdInteger;
	internal int ppnwrxiwcuyn => UserIdInteger;
	internal int mUserId => UserIdInteger;
	internal int UserNum => UserIdInteger;

	public DateTime Timestamp
	{
		get
		{
			// After the first fetch the value is kept until ResetTimestamp or the setter changes
			// it.
			if (timestamp == fddllecnpdim.phekbmimipoc)
			{
				database.GetCurrentTimestamp(out timestamp);
			}
			return timestamp;
		}
		set
		{
			timestamp = value;
		}
	}

	public void ResetTimestamp()
	{
		timestamp = fddllecnpdim.phekbmimipoc;
	}

#endregion
}
