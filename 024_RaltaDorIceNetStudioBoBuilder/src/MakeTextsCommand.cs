/*
 * Implements the maketexts command. It transforms an XML resource file with an embedded XSLT
 * stylesheet and writes the result as a texts class file. The namespace, class name, header flag
 * and the full name of the string resource class reach the stylesheet as parameters.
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
  [Command("maketexts", Description = "Creates Texts class from XML resource file.")]
  public class MakeTextsCommand : BoBuilderCommandBase<MakeTextsCommand.CommandLineArguments>
  {
    public class CommandLineArguments : BoBuilderCommandBase<MakeTextsCommand.CommandLineArguments>.CommandLineArgumentsBase
    {
      [Argument(ArgumentType.Required, ShortName = "f", LongName = "file", HelpText = "Path to XML resource file.")]
      public string ResourceFilePath;

      [Argument(ArgumentType.Required, ShortName = "t", LongName = "textsfile", HelpText = "Path to generate Texts class file.")]
      public string TextsClassFilePath;

      [Argument(ArgumentType.AtMostOnce, ShortName = "ih", LongName = "iceheader", HelpText = "Add optional ice.NET Platform copyright header.")]
      public bool IceHeader;

      [Argument(ArgumentType.Required, ShortName = "n", LongName = "textsns", HelpText = "Namespace of Texts class.")]
      public string TextsClassNamespace;

      [Argument(ArgumentType.Required, ShortName = "c", LongName = "textsclass", HelpText = "Name of Texts class (without namespace).")]
      public string TextsClassName;

      /// <summary>
      /// Expects a namespace-qualified class name; it is passed unchanged to the stylesheet as
      /// p_sr_class.
      /// </summary>
      [Argument(ArgumentType.Required, ShortName = "rc", LongName = "rsclass", HelpText = "Name of RS class (including namespace).")]
      public string RSClassName;
    }

    public MakeTextsCommand(string[] args)
      : base(args)
    {
    }

    protected override int DoExecute()
    {
      System.Xml.Xsl.XslCompiledTransform compiledTransform = new XslCompiledTransform();
      // Uses MakeSRCommand's type only to reach this same assembly, where make_texts.xslt is
      // embedded.
      compiledTransform.Load(ReflectionUtils.GetXmlResource(typeof(MakeSRCommand).Assembly,
        "RaltaDor.IceNet.Studio.BoBuilder.make_texts.xslt"));

      XsltArgumentList argList = new XsltArgumentList();
      // Parameters use the empty namespace URI. The header flag is passed as the text "true" or
      // "false".
      argList.AddParam("p_iceheader", "", Arguments.IceHeader ? "true" : "false");
      argList.AddParam("p_namespace", "", Arguments.TextsClassNamespace);
      argList.AddParam("p_class", "", Arguments.TextsClassName);
      // The remaining parameters are passed as given, with no check of their form.
      argList.AddParam("p_sr_class", "", Arguments.RSClassName);

      XmlDocument xmlDocResFile = new XmlDocument();
      xmlDocResFile.Load(Arguments.ResourceFilePath);

      // CreateText overwrites an existing file. Disposing the writer after the transform flushes
      // the output to disk.
      using (TextWriter writer = File.CreateText(Arguments.TextsClassFilePath))
      {
        compiledTransform.Transform(xmlDocResFile, argList, writer);
      }
      return 0;
    }
  }
}
