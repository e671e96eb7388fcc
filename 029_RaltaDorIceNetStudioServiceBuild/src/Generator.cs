/*
 * Runs a T4 text template against a business-object analysis result and writes the generated text
 * to the product's target file. The constructor prepares everything up front: it creates the
 * target directory, opens the template from an embedded resource or from disk, and records the
 * builder version in a ContextProperties object. The public Generate then assigns those properties
 * to the static Context and processes the template through TemplatingHost and the Visual Studio
 * templating engine. It saves the output only when the host reports no errors, and multi-file
 * products are split into several files at marker lines.
 */
using System;
using System.CodeDom.Compiler;
using Microsoft.VisualStudio.TextTemplating;
using System.IO;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Studio.ServiceBuilder.Engine;

namespace RaltaDor.IceNet.Studio.ServiceBuilder
{
    class Generator
    {
        private static readonly ILogger logger = LoggingUtils.GetLogger("generator");

        private BoAnalysisResult boAnalysisResult;

        private ContextProperties contextProperties;

        public Generator(Product product, BoAnalysisResult boAnalysisResult, bool suppressDetailedVersion)
        {
            this.boAnalysisResult = boAnalysisResult;

            // Prepare the output directory, if it doesn't currently exist.
            var targetFile = product.TargetFile;
            // Only the directory is created here; the target file itself is written later by
            // Generate.
            Directory.CreateDirectory(Path.GetDirectoryName(targetFile));
                        
            contextProperties = new ContextProperties();
            contextProperties.Product = product;

            if (contextProperties.Product.IsBuildInTemplate)
            {
                var templateFile = contextProperties.Product.Template;
                var exists = File.Exists(templateFile);
                // For built-in templates, the Template value is used as a manifest resource name
                // in this assembly; a missing resource yields a null stream, which is caught
                // below.
                contextProperties.ttFileStream = typeof(Generator).Assembly.GetManifestResourceStream(templateFile);                
            } else
            {
                contextProperties.ttFileStream = new FileStream(contextProperties.Product.Template, FileMode.Open, FileAccess.Read);
            }
            

            // Only the resource branch can reach this, because the FileStream constructor throws
            // on a missing file instead of returning null.
            if (contextProperties.ttFileStream == null)
            {
                throw new Exception("Error: Stream for template " + contextProperties.Product.Template + " not created - template not founded!");
            }
            if (suppressDetailedVersion)
            {
                contextProperties.BuilderProgramVersion = typeof(Program).Assembly.GetName().Version.ToString(2);
            }
            else
            {
                contextProperties.BuilderProgramVersion = ReflectionUtils.AssemblyFileVersion<Program>.Version;
            }
        }

        private CompilerErrorCollection Generate(ContextProperties contextProperties)
        {
            var templateStream = contextProperties.ttFileStream;
            var targetFile = contextProperties.Product.TargetFile;

            // This is checked before processing, so a read-only target fails before the template
            // runs.
            if (File.Exists(targetFile) && new FileInfo(targetFile).IsReadOnly)
            {
                throw new Exception("Error: Output file " + targetFile + " exists and is read only!");
            }


            var host = new TemplatingHost(boAnalysisResult, contextProperties, contextProperties.Product.Template);
            var engine = new Microsoft.VisualStudio.TextTemplating.Engine();

            // The stream is read to its end and is not rewound, so a later call on the same
            // instance would get empty template text.
            var streamReader = new StreamReader(templateStream);
            var contents = streamReader.ReadToEnd();
            var result = engine.ProcessTemplate(contents, host);
            // Errors are collected on the host rather than thrown; if there is any error nothing
            // is written, and the caller sees the errors in the returned collection.
            if (!host.Errors.HasErrors)
            {
                if (contextProperties.Product.IsMultiFile)
                {
                    SaveMultiFile(targetFile, result);
                } else
                {
                    // UTF8Encoding(false) writes no byte order mark.
                    File.WriteAllText(targetFile, result, new System.Text.UTF8Encoding(false));
                }
            }

            return host.Errors;
        }

        /// <summary>
        /// Hack to avoid number of T4 templates per one file. While hostspecific=true produce per once file system file, hostspecific against is failing.
        /// </summary>
        private void SaveMultiFile(string outputFileName, string output)
        {
            using (TextReader stringReader = new StringReader(output))
            {
                var writer = File.CreateText(outputFileName);
                string line = null;
                while ((line = stringReader.ReadLine()) != null)
                {
                    // A marker line such as "[#file:Model.cs]" closes the current file and opens
                    // Model.cs in the target's directory. The marker line itself is not written,
                    // and lines before the first marker go to outputFileName.
                    if (line.StartsWith("[#file") && line.Contains("]"))
                    {
                        writer.Close();
                        // The name is the text between the seven-character prefix "[#file:" and
                        // the first ']'.
                        var newFileName = line.Substring("[#file:".Length, line.IndexOf(']') - "[#file:".Length);
                        writer = File.CreateText(Path.Combine(Path.GetDirectoryName(outputFileName), newFileName));
                    } else
                    {
                        writer.WriteLine(line);
                    }
                }
                writer.Close();
            }
            
        }

        public CompilerErrorCollection Generate()
        {
            // The shared static Context is assigned before the template is processed, and each
            // Generator that runs overwrites it with its own properties.
            Context.ContextProperties = this.contextProperties;
            logger.Info("Generate from " + this.contextProperties.Product.Template + " to " + this.contextProperties.Product.TargetFile);
            return Generate(this.contextProperties);
        }
    }
}
