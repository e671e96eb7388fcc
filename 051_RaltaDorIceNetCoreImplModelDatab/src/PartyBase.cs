/*
 * Team-side membership operations for a party: listing direct members, adding and removing a
 * member, and testing direct membership. Each operation calls a Database party method with this
 * team's Id. A DatabaseImplException is turned into a numbered database error through CCheckImpl
 * and ExceptionHelper, an IceNetRuntimeException passes through unchanged, and any other exception
 * becomes runtime error 1000. AddMember and RemoveMember first check the argument and its
 * repository, refuse changes to the team named "Everyone", and write a security log line before
 * the database is touched. CheckActivate does nothing for teams.
 */
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Base.Basics;
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
	/// <summary>
	/// Base class for teams.
	/// </summary>
	public abstract class PartyBase : DatabaseParty, ITeam, IParty
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PartyBase(
            aqdjtv pRepository,
			string	id,
			string	name,
			string	description,
			string	externalId,
            bool    isInactive,
            DateTime lastActiveOn,
			string	createdBy,
			DateTime	createdOn,
			string	changedBy,
			DateTime	changedOn
			) : base(pRepository, id, name, description, externalId, isInactive, lastActiveOn, createdBy, createdOn, changedBy, changedOn)
		{
		}


		//	Members
		//	=======


		/// <summary>
		/// Returns all direct team members of this member.
		/// </summary>
		public IParty[]	GetMembers()
		{
			IParty[] oRetVal = null;
			try
			{
				PartyRecord[] ta_oPartyInfo;
				// Asks the repository for the parties below this team (role Sub); only direct
				// members are returned, not members of nested teams.
				Database.PartyGetList(PartyRole.Sub, this.Id, out ta_oPartyInfo);
				// The list is sized to the record count, because each record yields exactly one
				// party.
				List<IParty> tslst_oRetVal
					= new List<IParty>(ta_oPartyInfo.Length);
                // NotifyLoadParty turns a raw PartyRecord into the repository's party object for
                // that record.
                foreach (PartyRecord oPartyInfo in ta_oPartyInfo)
                    tslst_oRetVal.Add(mRepository.NotifyLoadParty(oPartyInfo));
                oRetVal = tslst_oRetVal.ToArray();
			}
			catch (IceNetRuntimeException)
			{
				// Errors that are already translated are rethrown as they are, so the catch-all
				// below does not wrap them again as error 1000.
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
			return oRetVal;
		}

		/// <summary>
		/// Adds a team member.
		/// </summary>
		public void AddMember(IParty pParty)
		{
			CCheckImpl.CheckParamNotNull("pParty", pParty);
			mRepository.CheckMatchingRepository(pParty);
			// Membership of "Everyone" is not managed through this method; the check compares
			// names only.
			if (this.Name == "Everyone")
				ExceptionHelper.ThrowDatabaseError4307(null, pParty.Name, "Everyone");
            // The log line is written before the database call, so an attempt is recorded even
            // when it then fails.
            SecurityUtils.LogInfoFormat("SEC-1105: User [Name={0}] is adding {1} [Name={2}] as a member to {3} [Name={4}].",
                mRepository.UpdateContext.UserName, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name,
                EnglishObjectType, Name);
			try
			{
                // All direct and indirect members are gathered so that adding a party already
                // reachable through nested teams, or the team itself, is rejected with 4306 before
                // the database is asked.
                List<string> ids = DbHelper.GetTransitiveMembers(this).ConvertAll(p => p.Id);
                // This will be true if pParty is a user that is a member directly or indirectly through
                // other teams:
                if (this.Id == pParty.Id || ids.FindIndex(delegate(string id) { return id == pParty.Id; }) >= 0)
                    ExceptionHelper.ThrowDatabaseError4306(null, pParty.Name, this.Name);

				// PartyInclude can still report a missing party, an existing membership or a
				// cycle; these are mapped in the DatabaseImplException handler below.
				Database.PartyInclude(this.Id, pParty.Id);
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException e)
			{
				DatabaseImplException e2 = e;
				// Known error codes are mapped to specific errors: a missing party to 4300, an
				// existing membership to 4305 and a cycle to 4306. Any other code reaches
				// LogAndThrow.
				CCheckImpl.CheckException(e, DatabaseImplErrorCode.PartyIdNotFound, delegate { ExceptionHelper.ThrowDatabaseError4300(e2, e2.InternalErrorValues[0]); });
				CCheckImpl.CheckException(e, DatabaseImplErrorCode.PartyMembershipAlreadyExists, delegate { ExceptionHelper.ThrowDatabaseError4305(e2, pParty.Name, this.Name); });
				CCheckImpl.CheckException(e, DatabaseImplErrorCode.PartyMembershipCycle, delegate { ExceptionHelper.ThrowDatabaseError4306(e2, pParty.Name, this.Name); });
				CCheckImpl.LogAndThrow(e);
			}
			catch (Exception e)
			{
				throw ExceptionHelper.CreateRuntimeError1000(e);
			}
		}

		/// <summary>
		/// Removes a team member.
		/// </summary>
		public void RemoveMember(IParty pParty)
		{
			CCheckImpl.CheckParamNotNull("pParty", pParty);
			mRepository.CheckMatchingRepository(pParty);
			// The party named "Administrator" may not be removed from "Administrators".
			if (this.Name == "Administrators" && pParty.Name == "Administrator")
				ExceptionHelper.ThrowDatabaseError4307(null, pParty.Name, this.Name);
			if (this.Name == "Everyone")
				ExceptionHelper.ThrowDatabaseError4307(null, pParty.Name, "Everyone");
            SecurityUtils.LogInfoFormat("SEC-1106: User [Name={0}] is removing {1} [Name={2}] as a member from {3} [Name={4}].",
                mRepository.UpdateContext.UserName, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name,
                EnglishObjectType, Name);			try
			{
				Database.PartyRemove(this.Id, pParty.Id);
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException e)
			{
				// A database refusal to remove a party from "Everyone" is reported as the same
				// error 4307 used by the name checks above.
				CCheckImpl.CheckException(e, DatabaseImplErrorCode.PartyOnlyUsersInEveryone, delegate { ExceptionHelper.ThrowDatabaseError4307(e, pParty.Name, this.Name); });
				CCheckImpl.LogAndThrow(e);
			}
			catch (Exception e)
			{
				throw ExceptionHelper.CreateRuntimeError1000(e);
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the given user/team
        /// is a direct member of this team.
		/// </summary>
		public bool HasMember(IParty pParty)
		{
			CCheckImpl.CheckParamNotNull("pParty", pParty);
			mRepository.CheckMatchingRepository(pParty);
			bool pvRetVal = false;
			try
			{
				PartyRecord[] ta_oPartyInfo;
				// Only the direct members (role Sub) are searched, so a party that belongs only
				// through a nested team yields false.
				Database.PartyGetList(PartyRole.Sub, this.Id, out ta_oPartyInfo);
				pvRetVal = Array.FindIndex(ta_oPartyInfo,
					delegate(PartyRecord oItem) { return oItem.Id == pParty.Id; } ) >= 0;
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
			return pvRetVal;
		}

		//	IPartyBase Implementations:
		//	===========================

		protected override void CheckActivate()
		{
			// nop
		}
	}
}
