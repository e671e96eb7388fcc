using System;
using System.Collections.Generic;
using System.Xml;

namespace RaltaDor.IceNet.Studio.ServiceBuilder
{
    /// <summary>
    /// The service builder's XML configuration file as ServiceConfigManager reads it:
    /// <code>
    /// &lt;ServiceBuilder SuppressDetailedVersion="true" DebugAnalysisFileName="analysis.xml"&gt;
    ///   &lt;Service Name="Studio" DisplayName="Studio Service" Skip="false"&gt;
    ///     &lt;Assembly FileName="bin/RaltaDor.IceNet.Domain.dll" /&gt;
    ///     &lt;Category Name="Vault" /&gt;
    ///     &lt;Filter Namespace="RaltaDor.IceNet.Domain.Development.Service" /&gt;
    ///   &lt;/Service&gt;
    ///   &lt;CodeGeneration LoggingEnabled="true" LoggerName="svc.sb"&gt;
    ///     &lt;Product Type="Interface" TargetDirectory="Interface" TargetFileName=""&gt;
    ///       &lt;Template FileName="my.tt" TargetFileName="My.cs" IsMultiFile="false" /&gt;
    ///       &lt;Param Name="Namespace" Value="Acme.Service" /&gt;
    ///     &lt;/Product&gt;
    ///   &lt;/CodeGeneration&gt;
    /// &lt;/ServiceBuilder&gt;
    /// </code>
    /// </summary>
    public class ServiceBuilderConfig
    {
        public class ServiceConfig
        {
            public string Name;
            public string DisplayName;
            public bool Skip = false;
            public List<string> AssembliesFileNames = new List<string>();
            public List<string> CategoriesNames = new List<string>();
            public List<string> FiltersNamespaces = new List<string>();
        }

        public class TemplateConfig
        {
            public string FileName;
            public string TargetFileName;
            public bool IsMultiFile = false;
        }

        public class ProductConfig
        {
            public string Type;
            public string TargetDirectory;
            public string TargetFileName;
            public List<TemplateConfig> Templates = new List<TemplateConfig>();
            public Dictionary<string, string> Params = new Dictionary<string, string>();

            /// <summary>
            /// Throws KeyNotFoundException when no Param with this Name was read.
            /// </summary>
            public string GetParam(string name)
            {
                return Params[name];
            }
        }

        public class CodeGenerationConfig
        {
            public bool LoggingEnabled = true;
            public string LoggerName;
            public List<ProductConfig> Products = new List<ProductConfig>();
        }

        /// <summary>
        /// Both are created up front, so Service and CodeGeneration are never null, even when the
        /// file has no CodeGeneration element.
        /// </summary>
        public ServiceConfig Service = new ServiceConfig();
        public CodeGenerationConfig CodeGeneration = new CodeGenerationConfig();
        public string DebugAnalysisFileName;
        public bool SuppressDetailedVersion = false;

        /// <summary>
        /// Load throws on a missing file or malformed XML, and a missing Service element also
        /// throws, so no half-read config is ever returned.
        /// </summary>
        public ServiceBuilderConfig(string xmlConfigFilePath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlConfigFilePath);
            XmlElement root = doc.DocumentElement;

            // GetAttribute returns an empty string, not null, for a missing attribute, so every
            // string field read this way is non-null.
            DebugAnalysisFileName = root.GetAttribute("DebugAnalysisFileName");
            SuppressDetailedVersion = GetBool(root, "SuppressDetailedVersion", false);

            // Only the first Service child of the root is read; any further Service elements are
            // ignored.
            XmlElement xeService = (XmlElement)root.SelectSingleNode("Service");
            if (xeService == null)
                throw new ApplicationException("Element [Service] missing in the service configuration file.");
            Service.Name = xeService.GetAttribute("Name");
            Service.DisplayName = xeService.GetAttribute("DisplayName");
            Service.Skip = GetBool(xeService, "Skip", false);
            foreach (XmlElement xe in xeService.SelectNodes("Assembly"))
                Service.AssembliesFileNames.Add(xe.GetAttribute("FileName"));
            foreach (XmlElement xe in xeService.SelectNodes("Category"))
                Service.CategoriesNames.Add(xe.GetAttribute("Name"));
            foreach (XmlElement xe in xeService.SelectNodes("Filter"))
                Service.FiltersNamespaces.Add(xe.GetAttribute("Namespace"));

            // CodeGeneration is optional. When it is absent, LoggingEnabled stays true and
            // Products stays empty.
            XmlElement xeCodeGeneration = (XmlElement)root.SelectSingleNode("CodeGeneration");
            if (xeCodeGeneration == null)
                return;
            CodeGeneration.LoggingEnabled = GetBool(xeCodeGeneration, "LoggingEnabled", true);
            CodeGeneration.LoggerName = xeCodeGeneration.GetAttribute("LoggerName");
            foreach (XmlElement xeProduct in xeCodeGeneration.SelectNodes("Product"))
            {
                ProductConfig product = new ProductConfig();
                product.Type = xeProduct.GetAttribute("Type");
                product.TargetDirectory = xeProduct.GetAttribute("TargetDirectory");
                product.TargetFileName = xeProduct.GetAttribute("TargetFileName");
                foreach (XmlElement xe in xeProduct.SelectNodes("Template"))
                {
                    TemplateConfig template = new TemplateConfig();
                    template.FileName = xe.GetAttribute("FileName");
                    template.TargetFileName = xe.GetAttribute("TargetFileName");
                    template.IsMultiFile = GetBool(xe, "IsMultiFile", false);
                    product.Templates.Add(template);
                }
                foreach (XmlElement xe in xeProduct.SelectNodes("Param"))
                    product.Params[xe.GetAttribute("Name")] = xe.GetAttribute("Value");
                CodeGeneration.Products.Add(product);
            }
        }

        /// <summary>
        /// An absent attribute gives defValue. A present one must be an XML Schema boolean ("true",
        /// "false", "1" or "0"), so "True" or "yes" throws FormatException.
        /// </summary>
        private static bool GetBool(XmlElement xe, string name, bool defValue)
        {
            return xe.HasAttribute(name) ? XmlConvert.ToBoolean(xe.GetAttribute(name)) : defValue;
        }
    }
}
