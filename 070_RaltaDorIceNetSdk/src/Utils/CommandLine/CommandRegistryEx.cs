/*
 * Dispatches commands on two levels. The constructor scans the given assemblies for types marked
 * with SubjectAttribute and maps each subject name to its type. ExecuteCommand picks a subject by
 * the first argument and hands the remaining arguments to a CommandRegistry built for that type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace RaltaDor.IceNet.Sdk.Utils.CommandLine
{
	public class CommandRegistryEx
	{
		private String programName;
		private Dictionary<string, Type> subjects = new Dictionary<string, Type>();
		private Dictionary<string, string> subjectDescriptions = new Dictionary<string, string>();

		public CommandRegistryEx(String programName, params Assembly[] aAssemblies)
		{
			this.programName = programName;

			foreach (var assembly in aAssemblies)
			{
				foreach (var type in ReflectionUtils.GetTypes(assembly))
				{
					foreach (SubjectAttribute attr in type.GetCustomAttributes(typeof(SubjectAttribute), false))
					{
						// A later type with the same subject name replaces an earlier one.
						// Descriptions are stored only when non-empty, so a replaced subject can
						// keep an older description.
						subjects[attr.Name] = type;
						if (!String.IsNullOrEmpty(attr.Description))
						{
							subjectDescriptions[attr.Name] = attr.Description;
						}
					}
				}
			}
		}

		public int ExecuteCommand(params string[] args)
		{
			// Help switches and subject names are matched case-sensitively.
			if ((args.Length == 0) || (Array.IndexOf(new[] { "-?", "/?", "-h", "/h", "-help", "/help" }, args[0]) >= 0))
			{
				ShowUsage();
				return -1;
			}

			Type command;

			if (!subjects.TryGetValue(args[0], out command))
			{
				Console.WriteLine($"Subject '{args[0]}' is not supported.");
				ShowUsage();
				return -1;
			}

			// For example, args {"user","add","x"} gives subargs {"add","x"} and the usage prefix
			// programName + " user".
			var subargs = new string[args.Length - 1];
			Array.Copy(args, 1, subargs, 0, args.Length - 1);
			var registry = new CommandRegistry($"{programName} {args[0]}", command);
			return registry.ExecuteCommand(subargs);
		}

		public void ShowUsage()
		{
			Console.WriteLine();
			Console.WriteLine("Usage: " + programName + " <Subject> <Command> <Arguments>");
			Console.WriteLine();
			Console.WriteLine("Subjects:");
			Console.WriteLine();
			var lines = new List<CommandRegistry.UsageText.UsageLine>();
			foreach (var i in subjects.Keys)
			{
				// A subject without a description gets an empty text, and lines follow the
				// dictionary's key order.
				lines.Add(new CommandRegistry.UsageText.UsageLine(i, subjectDescriptions.ContainsKey(i) ? subjectDescriptions[i] : ""));
			}
			Console.WriteLine(CommandRegistry.UsageText.ListToString(80, lines.ToArray()));
		}
	}
}
