/*
 * Runs the subclass's DoExecute and returns its exit code, or prints any thrown exception and
 * returns -1.
 */
using System;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Studio.BoBuilder
{
	/// <summary>
	/// Args must derive from the nested argument base, so every command's arguments include the
	/// help switch.
	/// </summary>
	public abstract class BoBuilderCommandBase<Args> : CommandBase<Args>
		where Args : BoBuilderCommandBase<Args>.CommandLineArgumentsBase, new()
	{
		public BoBuilderCommandBase(string[] args)
			: base(args)
		{
		}

		#region Command line args

		public abstract class CommandLineArgumentsBase
		{
			[ArgumentAttribute(ArgumentType.AtMostOnce, LongName = "help", ShortName = "h")]
			public bool Help;
		}
		#endregion

		#region Command execution

		public override int Execute()
		{
			int exitCode = 0;

			try
			{
				exitCode = DoExecute();
			}
			catch (IceNetException ex)
			{
				// Caught before the general Exception handler so IceNet errors keep their
				// ICE-prefixed code; the full exception text follows a blank line.
				Console.WriteLine(String.Format("Error ICE-{0}: {1}", ex.ErrorCode, ex.Message));
				Console.WriteLine();
				Console.WriteLine(ex.ToString());
				return -1;
			}
			catch (Exception ex)
			{
				Console.WriteLine(String.Format("Error: {0}", ex.Message));
				Console.WriteLine();
				Console.WriteLine(ex.ToString());
				return -1;
			}

			return exitCode;
		}

		protected abstract int DoExecute();
		#endregion
	}
}
