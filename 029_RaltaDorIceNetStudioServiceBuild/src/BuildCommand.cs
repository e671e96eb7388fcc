using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Xml.Serialization;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Studio.ServiceBuilder.Engine;

namespace RaltaDor.IceNet.Studio.ServiceBuilder
{
    [Command("build", Description = "Generates service layers from an XML service configuration file.")]
    public class BuildCommand : CommandBase<BuildCommand.CommandLineArguments>
    {
        public class CommandLineArguments
        {
            [Argument(ArgumentType.Required, HelpText = "Path to Service Builder XML config file.", ShortName = "f", LongName = "file")]
            public string ConfigFilePath;
        }

        public BuildCommand(string[] args)
            : base(args)
        {
        }

        public override int Execute()
        {
            try
            {
                // Relative paths are resolved against the current directory.
                ServiceConfigManager config = new ServiceConfigManager(Path.GetFullPath(Arguments.ConfigFilePath));

                BoAnalysisResult analysis = new BoAnalysisResult();
                // When skipped, the empty result from above is passed to every generator and to
                // the debug file.
                if (!config.BoAssemblies.Skip)
                {
                    Console.WriteLine("Analyzing " + string.Join(", ", config.BoAssemblies.SourceFiles) + "...");
                    using (Analyzer analyzer = new Analyzer())
                    {
                        analysis = analyzer.Analyze(config.BoAssemblies.SourceFiles, config.BoAssemblies.Filters, config.BoAssemblies.Categories);
                    }
                }

                if (config.BoAssemblies.IsDebug)
                {
                    using (StreamWriter writer = new StreamWriter(config.BoAssemblies.DebugTargetFile))
                    {
                        new XmlSerializer(typeof(BoAnalysisResult)).Serialize(writer, analysis);
                    }
                }

                // Every product is generated even after one fails. Any product with errors makes
                // the exit code -1, while warnings are only printed.
                int exitCode = 0;
                foreach (Product product in config.Products)
                {
                    CompilerErrorCollection errors = new Generator(product, analysis, config.SuppressDetailedVersion).Generate();
                    // Null means there is nothing to report for this product.
                    if (errors != null)
                    {
                        foreach (CompilerError error in errors)
                        {
                            Console.WriteLine(error.ToString());
                        }
                        if (errors.HasErrors)
                        {
                            exitCode = -1;
                        }
                    }
                }
                return exitCode;
            }
            catch (Exception ex)
            {
                Console.WriteLine(String.Format("Error: {0}", ex.Message));
                Console.WriteLine();
                Console.WriteLine(ex.ToString());
                // Any exception ends the command with -1 after printing its message and full
                // details.
                return -1;
            }
        }
    }
}
