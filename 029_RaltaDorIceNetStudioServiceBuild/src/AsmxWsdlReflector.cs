/*
 * Loads a web service assembly by name, picks a class marked with WebServiceAttribute and reflects
 * it into a WSDL service description, returned as indented UTF-8 XML bytes. Deriving from
 * MarshalByRefObject lets AsmxWsdlCommand call it across application domains, so the service
 * assembly is loaded in that command's child domain.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web.Services;
using System.Web.Services.Description;
using System.Xml;

namespace RaltaDor.IceNet.Studio.ServiceBuilder
{
    public class AsmxWsdlReflector : MarshalByRefObject
    {
        /// <summary>
        /// When a name is given, the type must match by full name, namespace included; it must carry WebServiceAttribute
        /// directly, since inherited attributes are not searched; otherwise the call throws.
        /// </summary>
        public byte[] GetWsdl(string assemblyName, string webServiceClassName)
        {
            Type webServiceType = null;
            Assembly asmx_assembly = Assembly.Load(assemblyName);
            // The loop does not stop at a match, so when several types qualify, the last one
            // returned by GetTypes wins.
            foreach (Type type in asmx_assembly.GetTypes())
            {
                if (webServiceClassName == null || type.FullName == webServiceClassName)
                {
                    if (type.GetCustomAttributes(typeof(WebServiceAttribute), false).Length > 0)
                    {
                        webServiceType = type;
                    }
                }
            }

            if (webServiceType == null)
            {
                throw new ApplicationException("WebService class not found.");
            }

            ServiceDescriptionReflector reflector = new ServiceDescriptionReflector();
            reflector.Reflect(webServiceType, "http://nowhere.org/dummy.asmx");

            // Any result other than exactly one description is rejected, because only the first
            // description is written below.
            if (reflector.ServiceDescriptions.Count != 1)
            {
                throw new ApplicationException("ServiceDescriptionReflector.ServiceDescriptions.Count != 1");
            }

            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = Encoding.UTF8;

                // The writer is disposed before ToArray, so its buffered output has been flushed
                // into the memory stream when the bytes are taken.
                using (XmlWriter writer = XmlWriter.Create(memoryStream, settings))
                {
                    reflector.ServiceDescriptions[0].Write(writer);
                }

                return memoryStream.ToArray();
            }
        }
    }
}
