/*
 * Implements the asmxwsdl command, which writes the WSDL of a compiled ASMX web service to a file.
 * Execute creates a separate application domain rooted at the service assembly's directory and
 * creates an AsmxWsdlReflector inside it through a remoting proxy. It then asks the reflector for
 * the WSDL bytes and writes them to the output path, so the service assembly is loaded only in the
 * child domain.
 */
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;
using System.IO;
using System.Linq;

namespace RaltaDor.IceNet.Studio.ServiceBuilder
{
    [Command("asmxwsdl", Description = "Retrieves WSDL from compiled WebService class.")]
    public class AsmxWsdlCommand : CommandBase<AsmxWsdlCommand.CommandLineArguments>
    {
        public class CommandLineArguments
        {
            [Argument(ArgumentType.Required, HelpText = "Path to WebService assembly.", ShortName = "a", LongName = "assembly")]
            public string AssemblyPath;

            /// <summary>
            /// When this is omitted the field stays null, and the reflector then accepts any class
            /// carrying WebServiceAttribute.
            /// </summary>
            [Argument(ArgumentType.AtMostOnce, HelpText = "WebService class name.", ShortName = "w", LongName = "webservice")]
            public string WebServiceClassName;

            [Argument(ArgumentType.Required, HelpText = "WSDL file path where output get written to.", ShortName = "o", LongName = "output")]
            public string OutputFile;
        }

        public AsmxWsdlCommand(string[] args)
            : base(args)
        {
        }

        public override int Execute()
        {
            AppDomainSetup domainSetup = new AppDomainSetup();

            // The path to WebService assembly
            domainSetup.ApplicationBase = Path.GetDirectoryName(Arguments.AssemblyPath);

            AppDomain wsdlReflectorDomain = AppDomain.CreateDomain("ReflectionDomain", null, domainSetup);
            Console.WriteLine("Host domain: " + AppDomain.CurrentDomain.FriendlyName);
            Console.WriteLine("child domain: " + wsdlReflectorDomain.FriendlyName);
            Console.WriteLine("Application base is: " + wsdlReflectorDomain.SetupInformation.ApplicationBase);

            // The reflector type is loaded into the child domain from this tool's own assembly;
            // because it derives from MarshalByRefObject, the cast yields a proxy, and GetWsdl
            // runs inside the child domain.
            AsmxWsdlReflector wsdlReflector = (AsmxWsdlReflector)wsdlReflectorDomain.CreateInstanceFromAndUnwrap(typeof(AsmxWsdlReflector).Assembly.CodeBase, typeof(AsmxWsdlReflector).FullName);

            // Only the file name without its extension is passed, e.g. C:\svc\bin\Orders.dll gives
            // Orders.
            byte[] wsdlData = wsdlReflector.GetWsdl(Path.GetFileNameWithoutExtension(Arguments.AssemblyPath), Arguments.WebServiceClassName);

            File.WriteAllBytes(Arguments.OutputFile, wsdlData);

            return 0;
        }
    }
}
