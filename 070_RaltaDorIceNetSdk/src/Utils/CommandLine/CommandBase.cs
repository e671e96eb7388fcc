using System;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Sdk.Utils.CommandLine
{
    public abstract class CommandBase<TArguments> : ICommand where TArguments : new()
    {
        private TArguments arguments;
        private bool showHelp = false;
        private string name;
        public abstract int Execute();

        public CommandBase(string[] rawArgs)
        {
            arguments = new TArguments();
            // Inherit is false, so the attribute must sit on the concrete subclass itself; one on
            // a base class is not found.
            CommandAttribute[] attributes = (CommandAttribute[])this.GetType().GetCustomAttributes(typeof(CommandAttribute), false);
            if (attributes.Length < 1)
            {
                throw new ApplicationException("Configuration problem: custom attribute CommandAttribute missing.");
            }
            name = attributes[0].Name;

            // A help request skips parsing and leaves Arguments at its defaults; a failed parse
            // also turns on help.
            if (Parser.ParseHelp(rawArgs))
            {
                showHelp = true;
            }
            else
            {
                // Build Arguments
                showHelp = !Parser.ParseArguments(rawArgs, arguments);
            }
        }

        public string Name
        {
            get { return name; }
        }

        public TArguments Arguments
        {
            get { return arguments; }
        }

        public Type ArgumentsType
        {
            get { return typeof(TArguments); }
        }


        public bool ShowHelp
        {
            get { return showHelp; }
        }
    }
}
