/*
 * Command-line 'file filter' command: it reads a local document named by the required argument,
 * extracts its plain text through FilterAdapter, and writes the text to the optional output file
 * or prints it to the console. The CommandBase constructor parses the raw args array into
 * Arguments before Execute runs.
 */
using System;
using System.IO;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.FullText.Filter;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.FullText.QueueIndexer
{
    [Subject("file", Description = "Operations on file.")]
    public class FileSubject
    {
        [Command("filter", Description = "Generates raw text file from document.")]
        public class FilterCommand : CommandBase<FilterCommand.CommandLineArguments>
        {
            private readonly static ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft.qi");

            public class CommandLineArguments
            {
                [Argument(ArgumentType.Required, LongName = "filename", ShortName = "f")]
                public string FileName = null;

                [Argument(ArgumentType.Optional, LongName = "outfilename", ShortName = "o")]
                public string OutputFileName = null;
            }

            public FilterCommand(string[] args)
                : base(args)
            {
            }

            public override int Execute()
            {
                Console.WriteLine("Filtering: " + Arguments.FileName);
                // There is no index item here, so null is passed in the item slot that the queue
                // processor fills with a FulltextIndexItem.
                string rawText = FilterAdapter.GetRawText(null, Arguments.FileName);
                if (!String.IsNullOrEmpty(Arguments.OutputFileName))
                {
                    File.WriteAllText(Arguments.OutputFileName, rawText);
                }
                else
                {
                    Console.WriteLine(rawText);
                }
                return 0;
            }
        }
    }
}
