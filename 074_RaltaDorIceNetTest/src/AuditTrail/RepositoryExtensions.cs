/*
 * Runs a repository unit of work by simply invoking the given action.
 */
using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Test.AuditTrail
{
	internal static class RepositoryExtensions
	{
		internal static void CommitUnitOfWork(this IRepository pRepository, Action pAction)
		{
			pAction();
		}
	}
}
