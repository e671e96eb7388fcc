/*
 * Each build test writes a service config into a fresh temporary folder, runs the builder's Main
 * through reflection with "build /f:<config>", and captures what it writes to the console. Each
 * test then checks Main's return code and the files Main generates in the folder's out subfolder.
 * The config always asks for an Interface product, and a test can add further product types, all
 * written to the same out folder. The last test skips Main and calls Analyzer directly on this
 * assembly's own Tree types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using RaltaDor.IceNet.Studio.ServiceBuilder;
using RaltaDor.IceNet.Studio.ServiceBuilder.Engine;

namespace ServiceBuilder.Tests
{
    /// <summary>
    /// The service builder's build command through its Main: a service config is read, the domain assembly
    /// analysed and the built-in templates rendered.
    /// </summary>
    [TestFixture]
    public class ServiceBuilderTests
    {
        /// <summary>
        /// Per-test folder holding service.xml and the out folder; SetUp creates it and TearDown
        /// deletes it, so no test sees another's generated files.
        /// </summary>
        private string dir;

        [SetUp]
        public void SetUp()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each test gets a distinct
            // folder name.
            dir = Path.Combine(Path.GetTempPath(), "sbtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
        }

        [TearDown]
        public void TearDown()
        {
            // The recursive delete also removes the out folder and every generated file in it.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Returns Main's exit code; output receives all console text written during the run, even
        /// when Main throws.
        /// </summary>
        private int Run(string assembly, out string output, params string[] moreTypes)
        {
            var config = Path.Combine(dir, "service.xml");
            // The Filter keeps the service to the UnitOfMeasure namespace. Each extra type name
            // becomes one more Product element with the same target, e.g. moreTypes {"WebService"}
            // appends <Product Type='WebService' TargetDirectory='…\out' /> after the Interface
            // product.
            File.WriteAllText(config,
                "<ServiceBuilder SuppressDetailedVersion='true'>" +
                "<Service Name='Unit' DisplayName='Units'><Assembly FileName='" + assembly + "' />" +
                "<Filter Namespace='RaltaDor.IceNet.Domain.UnitOfMeasure' /></Service>" +
                "<CodeGeneration><Product Type='Interface' TargetDirectory='" + Path.Combine(dir, "out") + "'>" +
                "<Param Name='Namespace' Value='Acme.Unit' /></Product>" +
                string.Concat(Array.ConvertAll(moreTypes, t => "<Product Type='" + t + "' TargetDirectory='" + Path.Combine(dir, "out") + "' />")) +
                "</CodeGeneration></ServiceBuilder>");
            // The previous writer is kept so the finally block can put it back; otherwise later
            // tests would keep writing into this StringWriter.
            var console = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                // The entry point of the assembly defining BuildCommand is invoked as a static
                // method (null target) with a single argument, the string[] of command-line
                // arguments; its return value is unboxed as the exit code.
                return (int)typeof(BuildCommand).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "build", "/f:" + config } });
            }
            finally
            {
                Console.SetOut(console);
                output = writer.ToString();
            }
        }

        [Test]
        public void BuildGeneratesTheServiceInterfaceFromTheDomainAssembly()
        {
            var domain = Path.Combine(TestContext.CurrentContext.TestDirectory, "RaltaDor.IceNet.Domain.dll");
            // The captured output is the assertion message, so a failing build shows the builder's
            // own errors.
            Assert.AreEqual(0, Run(domain, out var output), output);
            var text = File.ReadAllText(Path.Combine(dir, "out", "IUnitService.cs"));
            StringAssert.Contains("public interface IUnitService", text);
            // The out byte[] parameter must be rendered with its full CLR type name.
            StringAssert.Contains("ServiceResult UnitOfMeasureConfigExport(out System.Byte[] result);", text);
            StringAssert.Contains("public static class UnitService", File.ReadAllText(Path.Combine(dir, "out", "UnitService.cs")));
        }

        [Test]
        public void BuildGeneratesEveryBuiltInProductType()
        {
            var domain = Path.Combine(TestContext.CurrentContext.TestDirectory, "RaltaDor.IceNet.Domain.dll");
            // Eight extra product types are added; the Interface product from the config is built
            // as well.
            Assert.AreEqual(0, Run(domain, out var output, "DatabaseClient", "WebService", "WebServiceClient", "RestServiceCoreController",
                "RestServiceClient", "PythonWebServiceClient", "PythonRestServiceClient", "AngularRestServiceClient"), output);
            // Eight types give nine files because WebService yields both the .asmx page and its
            // .asmx.cs code.
            foreach (var file in new[] { "UnitServiceDatabaseClient.cs", "UnitService.asmx", "UnitService.asmx.cs", "UnitServiceWebServiceClient.cs",
                "UnitServiceController.cs", "UnitServiceRestServiceClient.cs", "UnitServiceWebServiceClient.py", "UnitServiceRestServiceClient.py", "Unit.service.ts" })
            {
                var text = File.ReadAllText(Path.Combine(dir, "out", file));
                StringAssert.Contains("UnitService", text, file);
                // The .asmx file is checked only for the service name. The other files must also
                // name the method, matched without its first letter so both "UnitOfMeasure…" and
                // "unitOfMeasure…" forms pass.
                if (!file.EndsWith(".asmx"))
                    StringAssert.Contains("nitOfMeasureConfigExport", text, file);
            }
        }

        [Test]
        public void BuildRefusesAConfigNamingAMissingAssembly()
        {
            // A relative name that does not resolve to an assembly makes Main return -1 and print
            // the error.
            Assert.AreEqual(-1, Run("Missing.dll", out var output));
            StringAssert.Contains("Error: Business Logic Assembly [Missing.dll] not found.", output);
            // No out folder means the build stopped before generating any product.
            Assert.IsFalse(Directory.Exists(Path.Combine(dir, "out")));
        }

        [Test]
        public void AnalyzeNamesABaseFieldTypedAsItsDerivedClass()
        {
            // Only the Tree namespace of this test assembly is analysed.
            var result = new Analyzer().Analyze(new List<string> { typeof(Tree.Leaf).Assembly.Location }, new List<string> { "ServiceBuilder.Tests.Tree" }, null);
            // Node's field First is typed as Leaf, which derives from Node; the analysis must
            // still give the field Leaf's full name.
            Assert.AreEqual("ServiceBuilder.Tests.Tree.Leaf", result.DataTypes.Find(t => t.LocalName == "Node").GetField("First").Type);
        }
    }
}

namespace ServiceBuilder.Tests.Tree
{
    /// <summary>
    /// A base class whose field has the type of its own subclass.
    /// </summary>
    public class Node { public Leaf First; }

    public class Leaf : Node { }

    /// <summary>
    /// Gives the analysis a service method whose return type is Leaf.
    /// </summary>
    public class TreeService : RaltaDor.IceNet.Sdk.Service.IceNetService
    {
        [RaltaDor.IceNet.Core.Model.Implementation.ServiceMethod]
        public Leaf GetLeaf() { return null; }
    }
}
