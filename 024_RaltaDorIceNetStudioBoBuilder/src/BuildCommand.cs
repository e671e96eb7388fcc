/*
 * Implements the build command. It loads the XML config and imports the model of each configured
 * package, except Core, into a new in-process repository. It then runs the Java or the C# business
 * object builder, chosen by the config's Language attribute. Each package's model XML comes from
 * an assembly resource, an explicit model file or a default .icemodel file, checked in that order.
 * A "#" in a resource assembly path is replaced by the highest numeric suffix among matching
 * directories on disk.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Core.Xml;
using System.Linq;

namespace RaltaDor.IceNet.Studio.BoBuilder
{
  [Command("build", Description = "Builds BO and Query classes from ice.NET model packages.")]
  public class BuildCommand : BoBuilderCommandBase<BuildCommand.CommandLineArguments>
  {
    public class CommandLineArguments : BoBuilderCommandBase<BuildCommand.CommandLineArguments>.CommandLineArgumentsBase
    {
      /// <summary>
      /// Model and output paths inside the config are resolved against this file's directory.
      /// </summary>
      [Argument(ArgumentType.Required, ShortName = "f", LongName = "file", HelpText = "Path to BO Builder XML config file.")]
      public string ConfigFilePath;
    }

    public BuildCommand(string[] args)
      : base(args)
    {
    }

    protected override int DoExecute()
    {
      // Any exception from Build propagates; 0 is returned only after a complete build.
      Build(Arguments.ConfigFilePath);
      return 0;
    }

    internal static void Build(String xmlConfigFile)
    {
      XmlDocument docConfig = new XmlDocument();
      docConfig.Load(xmlConfigFile);
      XmlElement xeConfig = docConfig.DocumentElement;

      // Each build starts from a new repository, so only the packages imported below are present
      // besides what the factory provides.
      IRepository pRepository = IceNetSdk.GetInProcRepositoryFactory().CreateRepository();

      foreach (XmlElement xePackage in xeConfig.SelectNodes("Packages/Package"))
      {
        String xePackageName = xePackage.GetAttribute("Name");
        // A package named Core is not imported here but is still read by the builders' config
        // handling.
        if (xePackageName != "Core")
        {
          System.Console.WriteLine("Importing package [" + xePackageName + "]...");
          XmlDocument xmlDocModel = GetModelXml(xePackage, Path.GetDirectoryName(xmlConfigFile), xeConfig);
          IXmlModelImporter pModelImporter = XmlFactory.CreateModelImporter(pRepository);
          // Only the Model child of the model document's root is imported.
          pModelImporter.ImportModel((XmlElement)xmlDocModel.DocumentElement.SelectSingleNode("Model"));
        }
      }

      // Without a Language attribute the language defaults to CSharp; any value other than Java
      // runs the C# builder.
      if (xeConfig.GetOptionalAttribute<Language>("Language", s => CollectionUtils.ParseEnum<Language>(s), Language.CSharp) == Language.Java)
      {
        BoBuilderJava builderJava = new BoBuilderJava(pRepository, xeConfig, Path.GetDirectoryName(xmlConfigFile));
        builderJava.BuildBo();
      }
      else
      {
        BoBuilder builder = new BoBuilder(pRepository, xeConfig, Path.GetDirectoryName(xmlConfigFile));
        builder.BuildBo();
      }
    }

    // Load model XML of a package from resource, explicit model file or default model file
    internal static XmlDocument GetModelXml(XmlElement xePackage, String baseFilePath, XmlElement xeConfig)
    {
      XmlDocument xmlDocModel = new XmlDocument();
      String xePackageName = xePackage.GetAttribute("Name");

      // ModelResource has the form "resourceName,assemblyPath", for example
      // "X.icemodel,lib\A.dll". Only the first two comma-separated parts are used.
      if (!String.IsNullOrEmpty(xePackage.GetAttribute("ModelResource")))
      {
        // Model is given in external resource 
        // -> Extract model XML from resource
        String[] parts = xePackage.GetAttribute("ModelResource").Split(',');
        String resName = parts[0];  // Resource name
        String assemblyFile = PathUtils.ExpandSpecialFolders(parts[1]);  // Assembly filename
        assemblyFile = GetLatestNugetPackage(assemblyFile);
        String filepath = Path.Combine(baseFilePath, assemblyFile);
        // LoadFrom loads the assembly into this process. The resource name must match a manifest
        // resource exactly, otherwise null comes back.
        using (Stream resStream = Assembly.LoadFrom(filepath).GetManifestResourceStream(resName))
        {
          if (resStream == null) {
            throw new ApplicationException("Resource not found.");
          }
          xmlDocModel.Load(resStream);
        }
      }
      else if (!String.IsNullOrEmpty(xePackage.GetAttribute("ModelFile")))
      {
        // Model is given in explicit XML file 
        //  -> Use given model XML path 
        String filepath = Path.Combine(baseFilePath, xePackage.GetAttribute("ModelFile"));
        xmlDocModel.Load(filepath);
      }
      else
      {
        // Model is given in default model file (package name + .icemodel in packages directory)
        String model_xml_dir = xeConfig.SelectSingleNode("Packages/@Dir").Value;
        String filepath = Path.Combine(Path.Combine(baseFilePath, model_xml_dir), xePackageName + ".icemodel");
        xmlDocModel.Load(filepath);
      }

      return xmlDocModel;
    }

    /// <summary>
    /// Resolves a "#" version placeholder. Take "C:\pkgs\Foo.#\lib\Foo.dll". The part before "#" is
    /// "C:\pkgs\Foo.", giving folder "C:\pkgs" and prefix "Foo.". Directories matching "Foo.*" are
    /// scanned. For "C:\pkgs\Foo.12", the text after folder, prefix and separator is "12". The
    /// highest integer found replaces every "#", giving "C:\pkgs\Foo.12\lib\Foo.dll". Suffixes that
    /// are not integers, such as "1.2.3", are ignored. If none parse, "#" becomes "0".
    /// </summary>
    internal static string GetLatestNugetPackage(string path)
    {
      if (!path.Contains("#"))
      {
        return path;
      }
      else
      {
        string folder = path.Split('#')[0].Substring(0, path.Split('#')[0].LastIndexOf('\\'));
        string[] dirs = Directory.GetDirectories(folder, path.Split('#')[0].Substring(path.Split('#')[0].LastIndexOf('\\') + 1) + "*");
        int versionNumber = 0;
        foreach (string dir in dirs)
        {
          int intValue;
          if (Int32.TryParse(dir.Substring(folder.Length + path.Split('#')[0].Substring(path.Split('#')[0].LastIndexOf('\\') + 1).Length + 1), out intValue) && intValue > versionNumber)
          {
            versionNumber = intValue;
          }
        }
        return path.Replace("#", versionNumber.ToString());
      }
    }
  }
}
