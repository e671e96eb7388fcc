/*
 * Implements the makesr command. It transforms an XML resource file with an XSLT stylesheet
 * embedded in this assembly and writes the result as the string resource class file. The header
 * flag and the class namespace are passed to the stylesheet as parameters.
 */
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using System.Reflection;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Studio.BoBuilder
{
  [Command("makesr", Description = "Creates string resource (SR) class from XML resource file.")]
  public class MakeSRCommand : BoBuilderCommandBase<MakeSRCommand.CommandLineArguments>
  {
    public class CommandLineArguments : BoBuilderCommandBase<MakeSRCommand.CommandLineArguments>.CommandLineArgumentsBase
    {
      [Argument(ArgumentType.Required, ShortName = "f", LongName = "file", HelpText = "Path to XML resource file.")]
      public string ResourceFilePath;

      [Argument(ArgumentType.Required, ShortName = "r", LongName = "rsfile", HelpText = "Path to generate RS class file.")]
      public string RSClassFilePath;

      [Argument(ArgumentType.AtMostOnce, ShortName = "ih", LongName = "iceheader", HelpText = "Add optional ice.NET Platform copyright header.")]
      public bool IceHeader;

      [Argument(ArgumentType.Required, ShortName = "n", LongName = "rsns", HelpText = "Namespace of RS class.")]
      public string RSClassNamespace;
    }

    public MakeSRCommand(string[] args)
      : base(args)
    {
    }

    protected override int DoExecute()
    {
      System.Xml.Xsl.XslCompiledTransform compiledTransform = new XslCompiledTransform();
      // The stylesheet is loaded from a manifest resource, so the resource name must match the
      // embedded file's full name.
      compiledTransform.Load(ReflectionUtils.GetXmlResource(typeof(MakeSRCommand).Assembly,
        "RaltaDor.IceNet.Studio.BoBuilder.make_sr.xslt"));

      XsltArgumentList argList = new XsltArgumentList();
      // Parameters use the empty namespace URI. The boolean is passed as the text "true" or
      // "false".
      argList.AddParam("p_iceheader", "", Arguments.IceHeader ? "true" : "false");
      argList.AddParam("p_namespace", "", Arguments.RSClassNamespace);

      XmlDocument xmlDocResFile = new XmlDocument();
      xmlDocResFile.Load(Arguments.ResourceFilePath);

      // CreateText overwrites an existing file. Disposing the writer after the transform flushes
      // the generated class to disk.
      using (TextWriter writer = File.CreateText(Arguments.RSClassFilePath))
      {
        compiledTransform.Transform(xmlDocResFile, argList, writer);
      }
      return 0;
    }
  }
}
