/*
 * Provides a "relation" subject with commands that create and delete relationships by ID. The
 * create command loads both objects first, then inside a transaction looks up the relationship
 * type and creates the link. The delete command looks up and destroys one relationship inside a
 * transaction. Both rely on the base command to open the repository and to turn exceptions into
 * exit code -1.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
	[Subject("relation", Description = "Operations on ice.NET relations")]
	public class RelationSubject
	{
		[Command("create", Description = "Adds relationship between two objects.")]
		public class CreateRelationCommand : ServiceCommandBase<CreateRelationCommand.CommandLineArguments>
		{
			public new class CommandLineArguments : ServiceCommandBase<CreateRelationCommand.CommandLineArguments>.CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName = "firstobjectid", ShortName = "foid", HelpText = "First object ID.")]
				public string FirstObjectId;

				[Argument(ArgumentType.Required, LongName = "secondobjectid", ShortName = "soid", HelpText = "Second object ID.")]
				public string SecondObjectId;

				[Argument(ArgumentType.Required, LongName = "relationshiptypeid", ShortName = "rtid", HelpText = "Relationship type ID.")]
				public string RelationshipTypeID;

				/// <summary>
				/// Optional; when omitted the field stays null, and DoExecute substitutes an empty
				/// string.
				/// </summary>
				[Argument(ArgumentType.AtMostOnce, LongName = "descripton", ShortName = "d", HelpText = "Descripton of relation.")]
				public string Descripton;
			}

			public CreateRelationCommand(string[] args) : base(args)
			{
			}

			protected override int DoExecute()
			{
				// Both objects are loaded before the transaction starts, and the delegate captures
				// them together with the resolved description.
				IObject firstObject = Repository.GetObject(Arguments.FirstObjectId);
				IObject secondObject = Repository.GetObject(Arguments.SecondObjectId);
				string descripton = (Arguments.Descripton != null) ? (Arguments.Descripton) : "";
				Repository.ExecuteTransaction(delegate
				{
					Repository.GetRelTypeById(Arguments.RelationshipTypeID).CreateRelationship(firstObject, secondObject, descripton);
					// The message reports the relationship type ID taken from the arguments, not
					// an ID for the new relationship.
					Console.WriteLine("Set relationship [ID={0}] between [First object name={1}] and [Second object name={2}].", Arguments.RelationshipTypeID, firstObject.Name, secondObject.Name);
				});
				return 0;
			}
		}

		[Command("delete", Description = "Deletes relationship.")]
		public class DeleteRelationCommand : ServiceCommandBase<DeleteRelationCommand.CommandLineArguments>
		{
			public new class CommandLineArguments : ServiceCommandBase<DeleteRelationCommand.CommandLineArguments>.CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName = "relationshipid", ShortName = "rid", HelpText = "Relationship ID.")]
				public string RelationshipID;
			}

			public DeleteRelationCommand(string[] args) : base(args)
			{
			}

			protected override int DoExecute()
			{
				Repository.ExecuteTransaction(delegate
				{
					// The success message prints only after Destroy returns, so a failed lookup or
					// destroy skips it.
					Repository.GetRelationship(Arguments.RelationshipID).Destroy();
					Console.WriteLine("Deleted relationship [ID={0}].", Arguments.RelationshipID);
				});
				return 0;
			}
		}
	}
}
