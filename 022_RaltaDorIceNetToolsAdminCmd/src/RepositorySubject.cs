/*
 * Provides a "repository" subject with two commands: one sets the repository mode and one prints
 * the repository's status. Both hand the repository opened by the base command to mode utilities.
 * The setmode command passes the parsed mode straight through. The getstatus command prints the
 * mode and four UTC timestamps.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
	[Subject("repository", Description = "Operations the ice.NET repository.")]
	public class RepositorySubject
	{
		[Command("setmode", Description = "Sets the repository mode.")]
		public class SetModeCommand : ServiceCommandBase<SetModeCommand.CommandLineArguments>
		{
			public new class CommandLineArguments : ServiceCommandBase<SetModeCommand.CommandLineArguments>.CommandLineArgumentsBase
			{
				/// <summary>
				/// The argument parser converts this into the RepositoryMode enum; the help text
				/// limits it to Design or Runtime.
				/// </summary>
				[Argument(ArgumentType.Required, LongName = "mode", ShortName = "m", HelpText = "The repository mode (must be Design or Runtime).")]
				public RepositoryMode Mode;
			}

			public SetModeCommand(string[] args)
				: base(args)
			{
			}

			protected override int DoExecute()
			{
				// Prints nothing on success and returns 0.
				RepositoryModeUtils.SetRepositoryMode(Repository, Arguments.Mode);
				return 0;
			}
		}

		[Command("getstatus", Description = "Gets the repository mode and corresponding timestamps.")]
		public class GetStatusCommand : ServiceCommandBase<GetStatusCommand.CommandLineArguments>
		{
			public new class CommandLineArguments : ServiceCommandBase<GetStatusCommand.CommandLineArguments>.CommandLineArgumentsBase
			{
			}

			public GetStatusCommand(string[] args) : base(args)
			{
			}

			protected override int DoExecute()
			{
				RepositoryMode repositoryMode;
				DateTime timestamp;
				DateTime runtimeTimestamp;
				DateTime modelTimestamp;
				DateTime configTimestamp;

				// All five values come back from this one call through out parameters.
				RepositoryModeUtils.GetRepositoryStatus(Repository, out repositoryMode, out timestamp, out runtimeTimestamp, out modelTimestamp, out configTimestamp);
				Console.WriteLine("Repository mode:         {0}", repositoryMode);
				// DateTime.MinValue marks an unset timestamp and prints as "-/-"; any other value
				// is written as serialized UTC text.
				Console.WriteLine("Database time     (UTC): {0}", (timestamp == DateTime.MinValue) ? "-/-" : DateTimeUtils.SerializeUtc(timestamp));
				Console.WriteLine("Runtime timestamp (UTC): {0}", (runtimeTimestamp == DateTime.MinValue) ? "-/-" : DateTimeUtils.SerializeUtc(runtimeTimestamp));
				Console.WriteLine("Model timestamp   (UTC): {0}", (modelTimestamp    == DateTime.MinValue) ? "-/-" : DateTimeUtils.SerializeUtc(modelTimestamp));
				Console.WriteLine("Config timestamp  (UTC): {0}", (configTimestamp   == DateTime.MinValue) ? "-/-" : DateTimeUtils.SerializeUtc(configTimestamp));
				return 0;
			}
		}
	}
}
