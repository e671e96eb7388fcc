using System;
using System.IO;
using NUnit.Framework;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace Sdk.Tests
{
    [Subject("users", Description = "User commands.")]
    public class UsersSubject
    {
        [Command("add", Description = "Adds a user.")]
        public class AddCommand : CommandBase<AddCommand.Args>
        {
            public class Args
            {
                [Argument(ArgumentType.Required, LongName = "service", ShortName = "s", HelpText = "Connection name.")] public string Service;
                [Argument(ArgumentType.Optional, LongName = "level", DefaultValue = 2)] public int Level;
                [Argument(ArgumentType.NoValue, LongName = "admin")] public bool Admin;
                [DefaultArgument(ArgumentType.MultipleRequired, LongName = "names")] public string[] Names;
            }

            public static Args Last;
            public AddCommand(string[] args) : base(args) { }
            public override int Execute() { Last = Arguments; return 5; }
        }
    }

    public class CommandLineTests
    {
        static string Run(out int rc, params string[] args)
        {
            // Cleared per run so only a successful Execute can set it.
            UsersSubject.AddCommand.Last = null;
            TextWriter stdout = Console.Out, stderr = Console.Error;
            var text = new StringWriter();
            Console.SetOut(text);
            // Errors and usage share the writer with normal output, so one string holds both.
            Console.SetError(text);
            // The finally restores both streams even if ExecuteCommand throws.
            try { rc = new CommandRegistryEx("iceadm.exe", typeof(CommandLineTests).Assembly).ExecuteCommand(args); }
            finally { Console.SetOut(stdout); Console.SetError(stderr); }
            return text.ToString();
        }

        [Test]
        public void SubjectCommandRunsWithParsedOptions()
        {
            // The dash prefix works like the slash. Level keeps its default of 2, and both bare
            // words go to Names.
            Run(out int rc, "users", "add", "/s:local", "-admin", "anna", "ben");
            var a = UsersSubject.AddCommand.Last;
            Assert.AreEqual(5, rc);
            Assert.AreEqual("local", a.Service);
            Assert.AreEqual(2, a.Level);
            Assert.IsTrue(a.Admin);
            Assert.AreEqual(new[] { "anna", "ben" }, a.Names);
        }

        [Test]
        public void MissingMandatoryOptionIsReportedAndHelpPrintsUsage()
        {
            // A positional name is given but the required service is not, so the run returns -1,
            // skips Execute and prints usage.
            string output = Run(out int rc, "users", "add", "anna");
            Assert.AreEqual(-1, rc);
            Assert.IsNull(UsersSubject.AddCommand.Last);
            StringAssert.Contains("Missing required argument 'service'.", output);
            StringAssert.Contains("Usage: iceadm.exe users add <Arguments>", output);
            StringAssert.Contains("/service:<String>  Connection name. Short form: /s. Required.", output);
            // "/?" with no subject lists the subjects.
            StringAssert.Contains("users  User commands.", Run(out rc, "/?"));
        }
    }
}
