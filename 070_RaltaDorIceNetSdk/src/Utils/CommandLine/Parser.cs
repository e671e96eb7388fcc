using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace RaltaDor.IceNet.Sdk.Utils.CommandLine
{
    /// <summary>
    /// Fills the public fields of an arguments object that carry <see cref="ArgumentAttribute"/>
    /// from the command line: /name:value or -name:value (long or short name), /name alone sets a
    /// bool to true, and every argument that names no option goes to the field with
    /// <see cref="DefaultArgumentAttribute"/>. Array fields collect repeated options.
    /// </summary>
    public static class Parser
    {
        /// <summary>
        /// Matched exactly and case-sensitively, so "/H" or "--help" is not a help switch.
        /// </summary>
        private static readonly string[] HelpSwitches = { "-?", "/?", "-h", "/h", "-help", "/help" };

        /// <summary>
        /// True when any argument is a help switch.
        /// </summary>
        public static bool ParseHelp(string[] args)
        {
            foreach (string arg in args)
            {
                if (Array.IndexOf(HelpSwitches, arg) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Errors are written to the console's error stream.
        /// </summary>
        public static bool ParseArguments(string[] args, object destination)
        {
            return ParseArguments(args, destination, Console.Error.WriteLine);
        }

        /// <summary>
        /// Returns false if any error was passed to the reporter: an unknown or repeated option, a
        /// value that does not convert to the field's type, a missing required option.
        /// </summary>
        public static bool ParseArguments(string[] args, object destination, ErrorReporter reporter)
        {
            // Names are case-sensitive. A short name is stored after the long one, so a short name
            // equal to another field's name replaces that entry.
            var options = new Dictionary<string, Argument>();
            var all = new List<Argument>();
            Argument positional = null;
            foreach (var pair in GetArguments(destination.GetType()))
            {
                var argument = new Argument(pair.Key, pair.Value, destination);
                all.Add(argument);
                options[argument.Name] = argument;
                if (!string.IsNullOrEmpty(pair.Value.ShortName))
                {
                    options[pair.Value.ShortName] = argument;
                }
                // If several fields carry DefaultArgumentAttribute, the last one found takes the
                // positional arguments.
                if (pair.Value is DefaultArgumentAttribute)
                {
                    positional = argument;
                }
            }

            bool ok = true;
            foreach (string arg in args)
            {
                Argument target = null;
                string value = arg;
                // A lone "/" or "-" is too short to be an option and is passed on as a plain
                // value.
                if (arg.Length > 1 && (arg[0] == '/' || arg[0] == '-'))
                {
                    int colon = arg.IndexOf(':');
                    // Only the first colon splits, so in "/out:C:\x" the name is "out" and the
                    // value is "C:\x".
                    string name = colon < 0 ? arg.Substring(1) : arg.Substring(1, colon - 1);
                    // An unknown /name is taken as the default argument when there is one (a path).
                    if (options.TryGetValue(name, out target) || positional == null)
                    {
                        value = colon < 0 ? null : arg.Substring(colon + 1);
                    }
                }
                // An unknown /name falls through here with its full text, leading slash included,
                // as the value.
                target = target ?? positional;
                if (target == null)
                {
                    reporter("Unrecognized command line argument '" + arg + "'.");
                    ok = false;
                }
                else
                {
                    // Keeps going after a failure so that every bad argument is reported in one
                    // run.
                    ok &= target.Set(value, reporter);
                }
            }
            // Runs for every field even after errors, so required options and defaults are still
            // checked.
            foreach (Argument argument in all)
            {
                ok &= argument.Finish(reporter);
            }
            return ok;
        }

        /// <summary>
        /// One usage line per argument field, formatted as the command registry lists commands.
        /// </summary>
        public static string ArgumentsUsage(Type argumentType)
        {
            var rows = new List<CommandRegistry.UsageText.UsageLine>();
            foreach (var pair in GetArguments(argumentType))
            {
                ArgumentAttribute attribute = pair.Value;
                Type type = ElementType(pair.Key);
                string name = attribute.LongName ?? pair.Key.Name;
                name = attribute is DefaultArgumentAttribute ? "<" + name + ">"
                    : "/" + name + (type == typeof(bool) ? "" : ":<" + (type.IsEnum ? string.Join("|", Enum.GetNames(type)) : type.Name) + ">");
                string text = attribute.HelpText ?? "";
                if (!string.IsNullOrEmpty(attribute.ShortName))
                {
                    text += " Short form: /" + attribute.ShortName + ".";
                }
                if ((attribute.Type & ArgumentType.Required) != 0)
                {
                    text += " Required.";
                }
                if ((attribute.Type & ArgumentType.Multiple) != 0)
                {
                    text += " May be repeated.";
                }
                if (attribute.DefaultValue != null)
                {
                    text += " Default: " + attribute.DefaultValue + ".";
                }
                rows.Add(new CommandRegistry.UsageText.UsageLine(name, text.Trim()));
            }
            return CommandRegistry.UsageText.ListToString(80, rows.ToArray());
        }

        private static IEnumerable<KeyValuePair<FieldInfo, ArgumentAttribute>> GetArguments(Type argumentType)
        {
            // Only public instance fields are read; properties carrying the attribute are ignored.
            foreach (FieldInfo field in argumentType.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var attribute = (ArgumentAttribute)Attribute.GetCustomAttribute(field, typeof(ArgumentAttribute));
                if (attribute != null)
                {
                    yield return new KeyValuePair<FieldInfo, ArgumentAttribute>(field, attribute);
                }
            }
        }

        private static Type ElementType(FieldInfo field)
        {
            return field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
        }

        private static object ConvertValue(object value, Type type)
        {
            // Enums parse case-insensitively; every other type uses the invariant culture, so
            // "1.5" parses the same under any locale.
            return type.IsEnum ? Enum.Parse(type, value.ToString(), true) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private class Argument
        {
            private readonly FieldInfo _field;
            private readonly ArgumentAttribute _attribute;
            private readonly object _destination;
            private readonly ArrayList _values = new ArrayList();
            private bool _seen;

            public Argument(FieldInfo field, ArgumentAttribute attribute, object destination)
            {
                _field = field;
                _attribute = attribute;
                _destination = destination;
                Name = attribute.LongName ?? field.Name;
            }

            public string Name { get; }

            public bool Set(string value, ErrorReporter reporter)
            {
                // Checked before _seen is set, so the first occurrence always passes.
                if (_seen && (_attribute.Type & ArgumentType.Multiple) == 0)
                {
                    reporter("Duplicate '" + Name + "' argument.");
                    return false;
                }
                _seen = true;
                Type type = ElementType(_field);
                if (value == null && type != typeof(bool))
                {
                    reporter("Missing value for argument '" + Name + "'.");
                    return false;
                }
                object converted;
                try
                {
                    // A bool given with no value becomes true; "/flag:false" still parses as
                    // false.
                    converted = ConvertValue(value ?? "true", type);
                }
                catch (Exception)
                {
                    reporter("'" + value + "' is not a valid value for argument '" + Name + "'.");
                    return false;
                }
                if (!_field.FieldType.IsArray)
                {
                    // Multiple on a single field: the last occurrence wins.
                    _field.SetValue(_destination, converted);
                }
                else if ((_attribute.Type & ArgumentType.Unique) != 0 && _values.Contains(converted))
                {
                    reporter("Duplicate value '" + value + "' for argument '" + Name + "'.");
                    return false;
                }
                else
                {
                    // Array values are only gathered here; the field is written once, in Finish.
                    _values.Add(converted);
                }
                return true;
            }

            public bool Finish(ErrorReporter reporter)
            {
                // A missing required option fails here and gets no default value.
                if (!_seen && (_attribute.Type & ArgumentType.Required) != 0)
                {
                    reporter("Missing required argument '" + Name + "'.");
                    return false;
                }
                // Replaces whatever the array field held before, so repeated options never add to
                // an initial value.
                if (_seen && _field.FieldType.IsArray)
                {
                    _field.SetValue(_destination, _values.ToArray(ElementType(_field)));
                }
                else if (!_seen && _attribute.DefaultValue != null)
                {
                    _field.SetValue(_destination, ConvertValue(_attribute.DefaultValue, _field.FieldType));
                }
                else if (!_seen && _field.FieldType.IsArray && _field.GetValue(_destination) == null)
                {
                    // A repeatable option that is not given is an empty list (icenotify's
                    // message dispatch walks its attachments without a check).
                    _field.SetValue(_destination, Array.CreateInstance(ElementType(_field), 0));
                }
                return true;
            }
        }
    }
}
