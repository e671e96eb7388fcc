/*
 * Adds a "file filter" console command that runs one document through the fulltext filter and
 * writes the extracted raw text to a file or to the console. CommandLineArguments declares the -f
 * and -o options read through Arguments, and the shared base class runs DoExecute and turns any
 * thrown exception into a -1 result.
 */
using System;
using System.IO;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Filter;

namespace RaltaDor.IceNet.Domain.Fulltext.QueueIndexer
{
    [SubjectAttribute("file", Description = "Operations on file.")]
    public class FileSubject
    {
        [CommandAttribute("filter", Description = "Generates raw text file from document.")]
        public class FilterCommand : FulltextCommandBase<FilterCommand.CommandLineArguments>
        {
            public FilterCommand(string[] args)
                : base(args)
            {
            }

            public class CommandLineArguments
            {
                [ArgumentAttribute(ArgumentType.Required, LongName = "filename", ShortName = "f")]
                public string FileName;

                [ArgumentAttribute(ArgumentType.AtMostOnce, LongName = "outfilename", ShortName = "o", HelpText = "Optional output file. If not set write to stdout.")]
                public string OutputFileName;
            }

            public override int DoExecute()
            {
                Console.WriteLine("Filtering: " + Arguments.FileName);

                // The filter result carries Status, ErrorMessage and Text. Only Success lets the
                // text be written; any other status prints the reason and returns -1.
                var r = Filter.GetRawText(Arguments.FileName);
                if (r.Status != RaltaDor.IceNet.Domain.Fulltext.Engine.Filter.FilterResultStatus.Success)
                {
                    Console.WriteLine("*** Filtering failed, result status: [" + r.Status.ToString() + "]: " + r.ErrorMessage);
                    return -1;
                }

                // Without -o the text goes to stdout after the "Filtering:" line, so the console
                // output is not the raw text alone.
                if (!string.IsNullOrEmpty(Arguments.OutputFileName))
                {
                    File.WriteAllText(Arguments.OutputFileName, r.Text);
                }
                else
                {
                    Console.WriteLine(r.Text);
                }

                return 0;
            }
        }
    }
}
