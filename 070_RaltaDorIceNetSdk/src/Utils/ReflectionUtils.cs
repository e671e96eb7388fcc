using System;
using System.IO;
using System.Reflection;
using System.Xml;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Reflection helpers of the SDK: types, assemblies and classes through the core's
    /// ReflectionHelper, and embedded resources of an assembly.
    /// </summary>
    public static class ReflectionUtils
    {
        /// <summary>
        /// All types of the assembly; a load failure is logged and thrown.
        /// </summary>
        public static Type[] GetTypes(Assembly pAssembly) { return ReflectionHelper.GetTypesExportedByAssembly(pAssembly); }

        public static Assembly LoadAssembly(string assemblyName) { return ReflectionHelper.LoadAssembly(assemblyName); }

        /// <summary>
        /// Type from a class specification "Namespace.Class, Assembly".
        /// </summary>
        public static Type GetType(string classSpecification) { return ReflectionHelper.LoadClass(classSpecification); }

        /// <summary>
        /// Instance of the class named by a class specification; also callable as
        /// classSpecification.CreateInstance&lt;T&gt;().
        /// </summary>
        public static T CreateInstance<T>(this string classSpecification) { return ReflectionHelper.LoadClassAndCreateInstance<T>(classSpecification); }

        public static byte[] GetBinaryResource(Assembly pAssembly, string resourceName)
        {
            using (Stream s = OpenResource(pAssembly, resourceName))
            using (var ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }

        public static string GetTextResource(Assembly pAssembly, string resourceName)
        {
            using (var reader = new StreamReader(OpenResource(pAssembly, resourceName)))
            {
                return reader.ReadToEnd();
            }
        }

        public static XmlDocument GetXmlResource(Assembly pAssembly, string resourceName)
        {
            var doc = new XmlDocument();
            using (Stream s = OpenResource(pAssembly, resourceName))
            {
                doc.Load(s);
            }
            return doc;
        }

        public static void WriteResourceToFile(Assembly pAssembly, string resourceName, string filePath)
        {
            File.WriteAllBytes(filePath, GetBinaryResource(pAssembly, resourceName));
        }

        private static Stream OpenResource(Assembly pAssembly, string resourceName)
        {
            Stream s = pAssembly.GetManifestResourceStream(resourceName);
            if (s == null)
            {
                throw new ArgumentException("Resource [" + resourceName + "] not found in assembly [" + pAssembly.FullName + "].", "resourceName");
            }
            return s;
        }

        /// <summary>
        /// Acknowledgements text of the about pages: the platform (SDK version, runtime, operating system)
        /// and the third-party libraries that the SDK references, with their versions.
        /// </summary>
        public static string GetPlatformAcknowledgementsText()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("ice.NET platform " + typeof(IceNetSdk).Assembly.GetName().Version);
            sb.AppendLine("Runtime: " + Environment.Version + ", " + Environment.OSVersion);
            sb.AppendLine("Third-party components:");
            foreach (AssemblyName reference in typeof(IceNetSdk).Assembly.GetReferencedAssemblies())
            {
                string name = reference.Name;
                if (name == "mscorlib" || name == "netstandard" || name.StartsWith("System") || name.StartsWith("Microsoft") || name.StartsWith("RaltaDor"))
                    continue;
                sb.AppendLine("  " + name + " " + reference.Version);
            }
            return sb.ToString();
        }

        /// <summary>
        /// File version of the assembly that holds T, read once per T.
        /// </summary>
        public static class AssemblyFileVersion<T>
        {
            public static string Version { get { return ReflectionHelper.Version<T>.BUILD_VERSION; } }
            public static string VersionWithBuildDate { get { return ReflectionHelper.Version<T>.DISPLAY_BUILD_VERSION_DATE; } }
            public static string VersionWithExplicitBuildNumberAndDate { get { return ReflectionHelper.Version<T>.VERSION_NAME_STRING; } }
        }
    }
}
