// Stand-in for Microsoft.Web.Administration (assembly Microsoft.Web.Administration), written from the calls of
// the installation library (003 Iis7Utils, IisAspNetCoreUtils): sites, applications, application pools and the
// global modules of IIS's applicationHost.config (%windir%\System32\inetsrv\config). Where there is no IIS, the
// ServerManager constructor throws FileNotFoundException, as the real one does when IIS is not installed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Microsoft.Web.Administration
{
    public enum ManagedPipelineMode { Integrated = 0, Classic = 1 }

    public sealed class ServerManager : IDisposable
    {
        private readonly string path;
        private readonly XmlDocument doc = new XmlDocument();

        public ServerManager()
        {
            path = Path.Combine(Environment.GetEnvironmentVariable("windir") ?? "", "System32", "inetsrv", "config", "applicationHost.config");
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Filename: redirection.config\r\nError: Cannot read configuration file (IIS is not installed).", path);
            }
            doc.Load(path);
        }

        internal XmlElement Section(string xpath)
        {
            XmlElement e = (XmlElement)doc.DocumentElement.SelectSingleNode(xpath);
            if (e == null)
            {
                throw new InvalidOperationException("Configuration section not found: " + xpath);
            }
            return e;
        }

        public SiteCollection Sites { get { return new SiteCollection(Section("system.applicationHost/sites")); } }

        public ApplicationPoolCollection ApplicationPools { get { return new ApplicationPoolCollection(Section("system.applicationHost/applicationPools")); } }

        public Configuration GetApplicationHostConfiguration() { return new Configuration(this); }

        public void CommitChanges() { doc.Save(path); }

        public void Dispose() { }
    }

    public sealed class Configuration
    {
        private readonly ServerManager manager;
        internal Configuration(ServerManager manager) { this.manager = manager; }
        public ConfigurationSection GetSection(string sectionPath) { return new ConfigurationSection(manager.Section(sectionPath)); }
    }

    public class ConfigurationElement
    {
        internal readonly XmlElement Element;
        internal ConfigurationElement(XmlElement element) { Element = element; }
        public ConfigurationAttributeCollection Attributes { get { return new ConfigurationAttributeCollection(Element); } }
    }

    public sealed class ConfigurationSection : ConfigurationElement
    {
        internal ConfigurationSection(XmlElement element) : base(element) { }
        public ConfigurationElementCollection GetCollection()
        {
            return new ConfigurationElementCollection(Element.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "add").Select(e => new ConfigurationElement(e)).ToList());
        }
    }

    public sealed class ConfigurationElementCollection : IEnumerable<ConfigurationElement>
    {
        private readonly List<ConfigurationElement> items;
        internal ConfigurationElementCollection(List<ConfigurationElement> items) { this.items = items; }
        public IEnumerator<ConfigurationElement> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public sealed class ConfigurationAttributeCollection
    {
        private readonly XmlElement element;
        internal ConfigurationAttributeCollection(XmlElement element) { this.element = element; }
        public ConfigurationAttribute this[string name]
        {
            get
            {
                // An attribute not written in the XML gives a null Value here, while the real
                // class gives the schema default.
                XmlAttribute a = element.Attributes.Cast<XmlAttribute>().FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                return new ConfigurationAttribute(a == null ? null : a.Value);
            }
        }
    }

    public sealed class ConfigurationAttribute
    {
        internal ConfigurationAttribute(object value) { Value = value; }
        /// <summary>
        /// Setting Value leaves the XML unchanged, so CommitChanges never saves it. The real
        /// attribute's setter writes the configuration.
        /// </summary>
        public object Value { get; set; }
    }

    /// <summary>Named child elements of one configuration element, looked up by an attribute.</summary>
    public abstract class NamedElementCollection<T> : IEnumerable<T> where T : ConfigurationElement
    {
        protected readonly XmlElement Parent;
        private readonly string tag;
        private readonly string key;
        internal NamedElementCollection(XmlElement parent, string tag, string key) { Parent = parent; this.tag = tag; this.key = key; }
        protected abstract T Wrap(XmlElement e);
        private IEnumerable<XmlElement> Elements { get { return Parent.ChildNodes.OfType<XmlElement>().Where(e => e.Name == tag); } }
        public T this[string name]
        {
            get
            {
                XmlElement e = Elements.FirstOrDefault(x => string.Equals(x.GetAttribute(key), name, StringComparison.OrdinalIgnoreCase));
                return e == null ? null : Wrap(e);
            }
        }
        protected XmlElement AddElement(string name)
        {
            // A duplicate name is appended as a second element, while the real collection throws
            // on a duplicate entry.
            XmlElement e = Parent.OwnerDocument.CreateElement(tag);
            e.SetAttribute(key, name);
            Parent.AppendChild(e);
            return e;
        }
        public void Remove(T item) { Parent.RemoveChild(item.Element); }
        public IEnumerator<T> GetEnumerator() { return Elements.Select(Wrap).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class SiteCollection : NamedElementCollection<Site>
    {
        internal SiteCollection(XmlElement parent) : base(parent, "site", "name") { }
        protected override Site Wrap(XmlElement e) { return new Site(e); }
    }

    public sealed class Site : ConfigurationElement
    {
        internal Site(XmlElement e) : base(e) { }
        public string Name { get { return Element.GetAttribute("name"); } }
        public long Id { get { return long.Parse(Element.GetAttribute("id")); } }
        public ApplicationCollection Applications { get { return new ApplicationCollection(Element); } }
    }

    public sealed class ApplicationCollection : NamedElementCollection<Application>
    {
        internal ApplicationCollection(XmlElement parent) : base(parent, "application", "path") { }
        protected override Application Wrap(XmlElement e) { return new Application(e); }
        public Application Add(string path, string physicalPath)
        {
            Application app = new Application(AddElement(path));
            app.VirtualDirectories.Add("/", physicalPath);
            return app;
        }
    }

    public sealed class Application : ConfigurationElement
    {
        internal Application(XmlElement e) : base(e) { }
        public string Path { get { return Element.GetAttribute("path"); } }
        public string ApplicationPoolName
        {
            // This is empty when the attribute is absent. The real class falls back to the site's
            // and the server's application defaults.
            get { return Element.GetAttribute("applicationPool"); }
            set { Element.SetAttribute("applicationPool", value); }
        }
        public VirtualDirectoryCollection VirtualDirectories { get { return new VirtualDirectoryCollection(Element); } }
    }

    public sealed class VirtualDirectoryCollection : NamedElementCollection<VirtualDirectory>
    {
        internal VirtualDirectoryCollection(XmlElement parent) : base(parent, "virtualDirectory", "path") { }
        protected override VirtualDirectory Wrap(XmlElement e) { return new VirtualDirectory(e); }
        public VirtualDirectory Add(string path, string physicalPath)
        {
            VirtualDirectory vd = new VirtualDirectory(AddElement(path));
            vd.PhysicalPath = physicalPath;
            return vd;
        }
    }

    public sealed class VirtualDirectory : ConfigurationElement
    {
        internal VirtualDirectory(XmlElement e) : base(e) { }
        public string PhysicalPath
        {
            get { return Element.GetAttribute("physicalPath"); }
            set { Element.SetAttribute("physicalPath", value); }
        }
    }

    public sealed class ApplicationPoolCollection : NamedElementCollection<ApplicationPool>
    {
        internal ApplicationPoolCollection(XmlElement parent) : base(parent, "add", "name") { }
        protected override ApplicationPool Wrap(XmlElement e) { return new ApplicationPool(e); }
        public ApplicationPool Add(string name) { return new ApplicationPool(AddElement(name)); }
    }

    public sealed class ApplicationPool : ConfigurationElement
    {
        internal ApplicationPool(XmlElement e) : base(e) { }
        public string Name { get { return Element.GetAttribute("name"); } }
        /// <summary>"v4.0", "v2.0", or null/empty for "No Managed Code".</summary>
        public string ManagedRuntimeVersion
        {
            get { return Element.HasAttribute("managedRuntimeVersion") ? Element.GetAttribute("managedRuntimeVersion") : "v4.0"; }
            set { Element.SetAttribute("managedRuntimeVersion", value ?? ""); }
        }
        public ManagedPipelineMode ManagedPipelineMode
        {
            get { return Element.GetAttribute("managedPipelineMode") == "Classic" ? ManagedPipelineMode.Classic : ManagedPipelineMode.Integrated; }
            set { Element.SetAttribute("managedPipelineMode", value.ToString()); }
        }
    }
}
