/*
 * Registers a "policy" subject whose "cleanup" command deletes party policies in two passes, using
 * the repository opened by the shared command base. The first pass removes the policies that the
 * utility reports as pending delete. The second removes policies whose name no longer resolves to
 * an existing party. Each pass counts its candidates and returns early when there are none.
 * Otherwise it destroys every candidate inside one transaction call and prints each ID before and
 * after.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.UserManagement;
using System;
using System.Linq;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
	[Subject("policy", Description = "Operations on ice.NET policies.")]
	public class PolicySubject
	{
		[Command("cleanup", Description = "Deletes party policies no longer associated with any party.")]
		public class PolicyCleanupCommand : ServiceCommandBase<PolicyCleanupCommand.CommandLineArguments>
		{
			/// <summary>
			/// Adds no options of its own; the service, user and help switches come from the
			/// inherited base.
			/// </summary>
			public new class CommandLineArguments : ServiceCommandBase<PolicyCleanupCommand.CommandLineArguments>.CommandLineArgumentsBase
			{
			}

			public PolicyCleanupCommand(string[] args) : base(args)
			{
			}

			/// <summary>
			/// Runs the passes in a fixed order and returns 0; any exception escapes to Execute in
			/// the base, which prints it and returns -1.
			/// </summary>
			protected override int DoExecute()
			{
				// Step 1: Purge party policies with LifeStatus != ok
				// ---------------------------------------------
				HandlePoliciesPendingDelete();

				// Step 2: Purge orphaned party policies without a corresponding party
				// ---------------------------------------------
				HandleOrphanedPartyPolicies();

				Console.WriteLine("Done.");
				return 0;
			}

			private void HandlePoliciesPendingDelete()
			{
				IPolicy[] policiesToDelete = PartyPolicyUtils.GetPartyPoliciesPendingDelete(Repository);

				Console.WriteLine("Found {0} party policies pending delete.", policiesToDelete.Length);
				if (policiesToDelete.Length == 0)
				{
					return;
				}

				// All destroys of this pass run inside a single repository transaction call.
				Repository.ExecuteTransaction(delegate
				{
					foreach (IPolicy policy in policiesToDelete)
					{
						Console.WriteLine("Deleting party policy ID=[{0}], Description=[{1}].", policy.Id, policy.Description);
						policy.Destroy();
						Console.WriteLine("Party policy ID=[{0}] deleted.", policy.Id);
					}
				});
			}

			private void HandleOrphanedPartyPolicies()
			{
				// The party name is derived from each policy's name, and a policy counts as
				// orphaned when no party of that name is found. ToList runs the lookups once, so
				// the printed count and the deletion loop use the same list.
				var policiesToDelete = PartyPolicyUtils.GetAllPartyPolicies(Repository)
					.Where(policy =>
					{
						string partyName = PartyPolicyUtils.ExtractPartyName(policy.Name);
						return !Repository.TryGetPartyByName(partyName, out _);
					}).ToList();

				Console.WriteLine("Found {0} party policies without a corresponding party.", policiesToDelete.Count);
				if (policiesToDelete.Count == 0)
				{
					return;
				}

				Repository.ExecuteTransaction(delegate
				{
					foreach (IPolicy policy in policiesToDelete)
					{
						Console.WriteLine("Deleting party policy ID=[{0}], Name=[{1}].", policy.Id, policy.Name);
						policy.Destroy();
						Console.WriteLine("Party policy ID=[{0}] deleted.", policy.Id);
					}
				});
			}
		}
	}
}
