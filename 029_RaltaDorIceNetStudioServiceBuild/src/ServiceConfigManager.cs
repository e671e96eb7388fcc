/*
 * Reads a service-builder XML configuration and turns it into a checked list of business-logic
 * assembly paths, plus one Product for each file to be generated. The constructor builds a
 * ServiceBuilderConfig from the path and calls ReadConfig once. ReadConfig resolves relative paths
 * against the config file's directory, checks that each file exists, and throws
 * ApplicationException when one is missing. Each configured product gets its templates either from
 * its own Templates list (type "Custom") or from the static TemplateInfo table. That yields a map
 * from target file name to template, and one Product is built for each entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using RaltaDor.IceNet.Studio.ServiceBuilder.Engine;
using System.Linq;


namespace RaltaDor.IceNet.Studio.ServiceBuilder
{
    internal class ServiceConfigManager
    {
        /// <summary>
        /// Business-logic assembly settings. All lists start empty and ReadConfig fills them only
        /// when Skip is false.
        /// </summary>
        [Serializable()]
        public class AssembliesConfig
        {
            public bool Skip = false;
            public bool IsDebug = false;
            public string DebugTargetFile;
            public List<string> Filters = new List<string>();
            public List<string> Categories = new List<string>();
            public List<string> SourceFiles = new List<string>();
        }

        /// <summary>
        /// Kept so that relative assembly and template paths can be resolved against the directory
        /// holding the config file.
        /// </summary>
        private string m_xmlConfigFilePath;

        public bool SuppressDetailedVersion = false;

        public AssembliesConfig BoAssemblies = new AssembliesConfig();
        public List<Product> Products = new List<Product>();

        /// <summary>
        /// All loading and validation happens here, so a missing file or a broken rule surfaces as
        /// an exception from the constructor.
        /// </summary>
        public ServiceConfigManager(string xmlConfigFilePath)
        {
            m_xmlConfigFilePath = xmlConfigFilePath;

            ServiceBuilderConfig oConfig = new ServiceBuilderConfig(xmlConfigFilePath);

            ReadConfig(oConfig);
        }

        private void ReadConfig(ServiceBuilderConfig pConfig)
        {
            BoAssemblies.Skip = pConfig.Service.Skip;

            // Debug mode is switched on only when an analysis file name is given; otherwise
            // IsDebug stays false and DebugTargetFile stays null.
            if (!string.IsNullOrEmpty(pConfig.DebugAnalysisFileName))
            {
                BoAssemblies.IsDebug = true;
                BoAssemblies.DebugTargetFile = pConfig.DebugAnalysisFileName;
            }

            if (!BoAssemblies.Skip)
            {
                foreach (string item in pConfig.Service.AssembliesFileNames)
                {
                    // Rooted paths are kept as written. Relative ones are joined to the config
                    // directory and normalised, e.g. config C:\cfg\svc.xml with item ..\bin\Bo.dll
                    // gives C:\bin\Bo.dll. A rooted path to a missing file skips the second branch
                    // and throws.
                    if (Path.IsPathRooted(item) && File.Exists(item))
                    {
                        BoAssemblies.SourceFiles.Add(item);
                    }
                    else if (!Path.IsPathRooted(item) && File.Exists(Path.Combine(Path.GetDirectoryName(m_xmlConfigFilePath), item)))
                    {
                        BoAssemblies.SourceFiles.Add(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(m_xmlConfigFilePath), item)));
                    }
                    else
                    {
                        throw new ApplicationException("Business Logic Assembly [" + item + "] not found.");
                    }
                }

                foreach (string item in pConfig.Service.CategoriesNames)
                    BoAssemblies.Categories.Add(item);

                foreach (string item in pConfig.Service.FiltersNamespaces)
                    BoAssemblies.Filters.Add(item);

                // This check runs after the loop, so an empty assembly list in the config ends up
                // here.
                if (BoAssemblies.SourceFiles.Count < 1)
                    throw new ApplicationException("At least one Business Logic Assembly must be defined in the service configuration file.");

                // Every assembly must share the first one's directory, compared as plain strings
                // of the directory part.
                string sDirectory = Path.GetDirectoryName(BoAssemblies.SourceFiles[0]);

                foreach (string item in BoAssemblies.SourceFiles)
                {
                    if (Path.GetDirectoryName(item) != sDirectory)
                        throw new ApplicationException("All Business Logic Assemblies must be located in the same directory.");
                }
            }

            // Products are read even when Skip is true; Skip only affects the assembly section.
            foreach (var item in pConfig.CodeGeneration.Products)
            {
                Dictionary<string, string> dicAllTemplates = null;

                // "Custom" is matched case-sensitively, and any other type string is looked up in
                // the built-in table.
                if (item.Type.Equals("Custom"))
                {
                    dicAllTemplates = new Dictionary<string, string>();

                    foreach (var itemTempl in item.Templates)
                    {
                        string templFilePath = itemTempl.FileName;

                        if (!Path.IsPathRooted(templFilePath))
                            templFilePath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(m_xmlConfigFilePath), templFilePath));

                        if (!File.Exists(templFilePath))
                            throw new ApplicationException("Template [" + templFilePath + "] not found.");

                        // Dictionary.Add throws ArgumentException if two custom templates share a
                        // TargetFileName.
                        dicAllTemplates.Add(itemTempl.TargetFileName, templFilePath);
                    }
                }
                else
                {
                    // A type with no rows in TemplateInfo gives an empty map, so that entry
                    // produces no products and raises no error.
                    dicAllTemplates = GetInternalTemplates(pConfig.Service.Name, item.Type);
                }

                foreach (string targetFileName in dicAllTemplates.Keys)
                {
                    string sTemplate = null;

                    // The key comes from Keys, so the lookup always succeeds. The value is a full
                    // file path for custom templates and an embedded resource name for built-in
                    // ones.
                    dicAllTemplates.TryGetValue(targetFileName, out sTemplate);

                    Product prd = new Product();

                    if (!item.Type.Equals("Custom"))
                    {
                        prd.IsBuildInTemplate = true;
                    }

                    prd.Logger = pConfig.CodeGeneration.LoggingEnabled;

                    if (!string.IsNullOrEmpty(pConfig.CodeGeneration.LoggerName))
                        prd.LoggerName = pConfig.CodeGeneration.LoggerName;

                    prd.ServiceName = pConfig.Service.Name;
                    prd.ServiceDisplayName = pConfig.Service.DisplayName;

                    prd.Type = item.Type;
                    prd.Name = GetTemplateProductName(pConfig.Service.Name, item.Type);

                    // Types with no fixed name, including Custom and the Rest, Python and Angular
                    // types, take the target file name without extension. For example, service
                    // "Order" with RestServiceClient gives OrderServiceRestServiceClient.
                    if (prd.Name == null)
                    {
                        prd.Name = Path.GetFileNameWithoutExtension(targetFileName);
                    }

                    // The directory and file name are joined with a forward slash, not
                    // Path.Combine.
                    prd.TargetFile = item.TargetDirectory + "/" + targetFileName;

                    // A configured TargetFileName replaces the per-template name, so every product
                    // from this entry then gets the same TargetFile.
                    if (!string.IsNullOrEmpty(item.TargetFileName))
                        prd.TargetFile = item.TargetDirectory + "/" + item.TargetFileName;

                    prd.Template = sTemplate;


                    // SingleOrDefault throws InvalidOperationException if more than one configured
                    // template has this target name. When none matches, as with built-in templates
                    // not listed in the config, IsMultiFile is false.
                    var tt = item.Templates.SingleOrDefault(t => t.TargetFileName == targetFileName);

                    prd.IsMultiFile = tt != null && tt.IsMultiFile;

                    // Each product from the same entry gets its own copy of the entry's
                    // parameters, taken through GetParam.
                    foreach (var itemParam in item.Params.Keys)
                    {
                        prd.Parameters.Add(itemParam, item.GetParam(itemParam));
                    }

                    Products.Add(prd);
                }
            }

            SuppressDetailedVersion = pConfig.SuppressDetailedVersion;
        }

        /// <summary>
        /// Filters the static table by product type and fills in the [serviceName] placeholder. For
        /// example, "Order" with "Interface" gives five entries, among them IOrderService.cs mapped
        /// to the IService.tt resource. The map's values are resource names, not file paths.
        /// </summary>
        private Dictionary<string, string> GetInternalTemplates(string serviceName, string templateType)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (var item in TemplateInfo.Templates)
            {
                if (templateType.Equals(item.productType))
                    result.Add(item.resultFileNamePattern.Replace("[serviceName]", serviceName), item.resourcePath);
            }

            return result;
        }

        /// <summary>
        /// Returns a fixed product name for five built-in types and null for every other type; the
        /// caller then falls back to the file name.
        /// </summary>
        private string GetTemplateProductName(string serviceName, string templateType)
        {
            string result = null;

            switch (templateType)
            {
                case "Interface":
                    result = serviceName + "Service";
                    break;

                case "DatabaseClient":
                    result = serviceName + "ServiceDatabaseClient";
                    break;

                case "WebService":
                    result = serviceName + "Service";
                    break;

                case "WebServiceClient":
                    result = serviceName + "ServiceWebServiceClient";
                    break;

                case "WebServiceClass":
                    result = serviceName + "Service";
                    break;
            }

            return result;
        }
    }

    /// <summary>
    /// One row of the built-in template table. It holds a product type, an output file-name pattern
    /// with a [serviceName] placeholder, an embedded resource name and a relative path to the
    /// template file. physicalFilePath is not read in this file.
    /// </summary>
    public class TemplateInfo
    {
        public string productType = null;

        public string resultFileNamePattern = null;

        public string resourcePath = null;

        public string physicalFilePath = null;

        /// <summary>
        /// Some types share a template. WebService and WebServiceClass both use Service.asmx.tt for
        /// the .asmx.cs file, and RestServiceController and RestServiceCoreController use the same
        /// controller template. Within one type the output patterns are distinct, so
        /// GetInternalTemplates never adds a key twice.
        /// </summary>
        public static List<TemplateInfo> s_ltTemplates = new List<TemplateInfo>()
        {
            new TemplateInfo("Interface", "DataTypes.cs", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.Interface.DataTypes.tt", "..\\..\\Templates\\Interface\\DataTypes.tt"),
            new TemplateInfo("Interface", "I[serviceName]Service.cs", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.Interface.IService.tt", "..\\..\\Templates\\Interface\\IService.tt"),
            new TemplateInfo("Interface", "I[serviceName]ServiceImpl.cs", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.Interface.IServiceImpl.tt", "..\\..\\Templates\\Interface\\IServiceImpl.tt"),
            new TemplateInfo("Interface", "[serviceName]Service.cs", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.Interface.Service.tt", "..\\..\\Templates\\Interface\\Service.tt"),
            new TemplateInfo("Interface", "[serviceName]ServiceScope.cs", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.Interface.ServiceScope.tt", "..\\..\\Templates\\Interface\\ServiceScope.tt"),

            new TemplateInfo("DatabaseClient", "[serviceName]ServiceDatabaseClient.cs", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.DatabaseClient.DatabaseClient.tt", "..\\..\\Templates\\DatabaseClient\\DatabaseClient.tt"),

            new TemplateInfo("WebService", "[serviceName]Service.asmx", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.WebService.Service.asmx.declaration.tt", "..\\..\\Templates\\WebService\\Service.asmx.declaration.tt"),
            new TemplateInfo("WebService", "[serviceName]Service.asmx.cs", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.WebService.Service.asmx.tt", "..\\..\\Templates\\WebService\\Service.asmx.tt"),

            new TemplateInfo("WebServiceClient", "[serviceName]ServiceWebServiceClient.cs", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.WebServiceClient.WebServiceClient.tt", "..\\..\\Templates\\WebServiceClient\\WebServiceClient.tt"),

            new TemplateInfo("WebServiceClass", "[serviceName]Service.asmx.cs", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.WebService.Service.asmx.tt", "..\\..\\Templates\\WebService\\Service.asmx.tt"),

            new TemplateInfo("RestServiceController", "[serviceName]ServiceController.cs", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.RestServiceCore.RestServiceCoreController.tt", "..\\..\\Templates\\RestServiceCore\\RestServiceCoreController.tt"),

            new TemplateInfo("RestServiceCoreController", "[serviceName]ServiceController.cs", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.RestServiceCore.RestServiceCoreController.tt", "..\\..\\Templates\\RestServiceCore\\RestServiceCoreController.tt"),

            new TemplateInfo("RestServiceClient", "[serviceName]ServiceRestServiceClient.cs", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.RestServiceClient.RestServiceClient.tt", "..\\..\\Templates\\RestServiceClient\\RestServiceClient.tt"),

            new TemplateInfo("PythonWebServiceClient", "[serviceName]ServiceWebServiceClient.py", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.PythonWebServiceClient.PythonWebServiceClient.tt", "..\\..\\Templates\\PythonWebServiceClient\\PythonWebServiceClient.tt"),

            new TemplateInfo("PythonRestServiceClient", "[serviceName]ServiceRestServiceClient.py", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.PythonRestServiceClient.PythonRestServiceClient.tt", "..\\..\\Templates\\PythonRestServiceClient\\PythonRestServiceClient.tt"),

            new TemplateInfo("AngularRestServiceClient", "[serviceName].service.ts", "RaltaDor.IceNet.Studio.ServiceBuilder.Templates.AngularRestServiceClient.AngularRestServiceClient.tt", "..\\..\\Templates\\AngularRestServiceClient\\AngularRestServiceClient.tt")
        };

        /// <summary>
        /// Returns the shared static list itself, so changes made through it affect every later
        /// lookup.
        /// </summary>
        public static List<TemplateInfo> Templates { get => s_ltTemplates; }

        public TemplateInfo(string productType, string resultFileNamePattern, string resourcePath, string physicalFilePath)
        {
            this.productType = productType;
            this.resultFileNamePattern = resultFileNamePattern;
            this.resourcePath = resourcePath;
            this.physicalFilePath = physicalFilePath;
        }
    }
}
