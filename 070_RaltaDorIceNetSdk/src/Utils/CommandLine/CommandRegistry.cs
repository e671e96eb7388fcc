using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace RaltaDor.IceNet.Sdk.Utils.CommandLine
{
    
    /// <summary>
    /// Maps command names, taken from CommandAttribute, to command types and runs the type picked
    /// by the first argument.
    /// </summary>
    public class CommandRegistry
    {
        private string _programName;
        private Dictionary<string, Type> _commandMap = new Dictionary<string, Type>();
        private Dictionary<string, string> _descriptionMap = new Dictionary<string, string>();

        public CommandRegistry(string programName, params Assembly[] aAssemblies)
        {
            this._programName = programName;

            foreach (Assembly assembly in aAssemblies) {
                foreach (Type type in ReflectionUtils.GetTypes(assembly)) {
                    foreach(CommandAttribute a in type.GetCustomAttributes(typeof(CommandAttribute), false))
                    {
                        // Keys are case-sensitive. If two types use the same name, the last one
                        // found wins, but an earlier description is kept when the later attribute
                        // has none.
                        _commandMap[a.Name] = type;
                        if (!string.IsNullOrEmpty(a.Description)) {
                            _descriptionMap[a.Name] = a.Description;
                        }
                    }
                }
            }
        }

        public CommandRegistry(string programName, Type pSubjectType) {
            this._programName = programName;
            // Only types nested directly in the subject class are scanned, private ones included.
            foreach(Type type in pSubjectType.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic)) {
                foreach (CommandAttribute a in type.GetCustomAttributes(typeof(CommandAttribute), false))
                {
                    _commandMap[a.Name] = type;
                    if (!string.IsNullOrEmpty(a.Description)) {
                        _descriptionMap[a.Name] = a.Description;
                    }
                }
            }
        }

        /// <summary>
        /// Returns -1 for usage, unknown commands, creation failures and help; otherwise the
        /// command's own result.
        /// </summary>
        public int ExecuteCommand(params string[] args)
        {
            // Help flags and an empty argument list both return -1, the same code as a failure.
            if (args.Length == 0 || Array.IndexOf(new string[] {"-?", "/?", "-h", "/h", "-help", "/help"}, args[0]) >= 0)
            {
                ShowUsage();
                return -1;
            }

            Type type;

            // Command name we use is case sensitive
            if (!_commandMap.TryGetValue(args[0], out type))
            {
                Console.WriteLine(string.Format("Command '{0}' is not supported.", args[0]));
                ShowUsage();
                return -1;
            }

            // The command gets the arguments without its own name; with only a name this is an
            // empty array.
            string[] parameters = new string[args.Length - 1];
            Array.Copy(args, 1, parameters, 0, args.Length -1);

            ICommand command = null;
            try
            {
                // The bare catch reports the same message for a missing string[] constructor and
                // for an exception thrown inside the constructor.
                command = (ICommand)type.GetConstructor(new Type[] { typeof(string[]) }).Invoke(new object[] { parameters });
            }
            catch
            {
                Console.WriteLine();
                Console.WriteLine("Unable to create command " + args[0] + ". The command class must provide a public constructor with <Arguments> parameter.");
                return -1;
            }

            // When help is requested the command is not executed and -1 is returned.
            if (command.ShowHelp)
            {
                Console.WriteLine();
                Console.WriteLine("Usage: " + _programName + " " + command.Name + " <Arguments>");
                if (_descriptionMap.ContainsKey(command.Name)) {
                    Console.WriteLine();
                    Console.WriteLine(_descriptionMap[command.Name]);
                }
                Console.WriteLine();
                Console.WriteLine("Arguments:");
                Console.WriteLine();
                Console.WriteLine(Parser.ArgumentsUsage(command.ArgumentsType));
                return -1;
            }

            return command.Execute();
        }

        public void ShowUsage()
        {
            Console.WriteLine();
            Console.WriteLine("Usage: " + _programName + " <Command> <Arguments>");
            Console.WriteLine();
            Console.WriteLine("Commands:");
            Console.WriteLine();

            var commandList = new List<UsageText.UsageLine>();
            foreach (string commandKey in _commandMap.Keys)
            {
                commandList.Add(new UsageText.UsageLine(commandKey, (_descriptionMap.ContainsKey(commandKey) ? _descriptionMap[commandKey] : "")));
            }
            // Rows are wrapped at a fixed 80 columns.
            Console.WriteLine(UsageText.ListToString(80, commandList.ToArray()));
        }

        internal class UsageText
        {
            private const int ColumnSpacing = 2;

            public static string ListToString(int width, UsageLine[] rows)
            {
                int nameWidth = 0;
                foreach (UsageLine row in rows)
                {
                    nameWidth = Math.Max(nameWidth, row.Name.Length);
                }

                int preferredIndent = nameWidth + ColumnSpacing;
                width = Math.Max(width, 15);
                // Below 15 columns the width is raised to 15; if fewer than 10 columns would
                // remain for text, descriptions drop to a fixed indent of 5. At width 80 with a
                // longest name of 12, indent is 14 and text gets 66 columns.
                int indent = (width < preferredIndent + 10) ? 5 : preferredIndent;
                int textWidth = width - indent;

                StringBuilder builder = new StringBuilder();
                foreach (UsageLine row in rows)
                {
                    string text = row.Description;
                    builder.Append(row.Name);
                    int column = row.Name.Length;
                    // A name as wide as the indent leaves no room, so its description starts on
                    // the next line.
                    if (column >= indent)
                    {
                        builder.Append("\n");
                        column = 0;
                    }

                    int start = 0;
                    while (start < text.Length)
                    {
                        // Pads from the current column to the indent; after a newline the column
                        // is 0, so continuation lines get the full indent.
                        builder.Append(' ', indent - column);
                        column = indent;

                        int end = start + textWidth;
                        if (end >= text.Length)
                        {
                            end = text.Length;
                        }
                        else
                        {
                            // Searches backward from the last allowed column to start for a space
                            // to break on. If none is found, or the only one is at start, the line
                            // is cut at exactly textWidth.
                            end = text.LastIndexOf(' ', end - 1, Math.Min(end - start, textWidth));
                            if (end <= start)
                            {
                                end = start + textWidth;
                            }
                        }

                        builder.Append(text, start, end - start);
                        start = end;
                        AppendNewLine("\n", builder, ref column);

                        // Spaces at a break are dropped so continuation lines begin at the indent
                        // and not with a blank.
                        while (start < text.Length && text[start] == ' ')
                        {
                            start++;
                        }
                    }

                    // A row with an empty description still needs its own line end, or the next
                    // name would follow on the same line.
                    if (text.Length == 0)
                    {
                        builder.Append("\n");
                    }
                }
                return builder.ToString();
            }

            private static void AppendNewLine(string newLine, StringBuilder builder, ref int column)
            {
                builder.Append(newLine);
                column = 0;
            }

            internal struct UsageLine
            {
                public string Name;
                public string Description;

                public UsageLine(string name, string description)
                {
                    Name = name;
                    Description = description;
                }
            }
        }
    }

    /// <summary>
    /// Marks a class whose nested command classes form one subject group.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SubjectAttribute : Attribute
    {
        private string _name;
        private string _description;

        public SubjectAttribute(string name)
        {
            _name = name;
        }

        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }

        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }
    }
}
