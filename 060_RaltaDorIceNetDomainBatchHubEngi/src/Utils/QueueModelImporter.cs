/*
 * Imports a queue definition, given as the bytes of an .icequeue XML document, into the repository
 * inside one transaction. A document without exactly one /Queue/Model/Package is first run through
 * an embedded XSLT that converts the older format. The result is then validated: one package, at
 * least one object type, every type name prefixed by the package name, and a one-to-one name match
 * between non-abstract object types and QueueConfig objects. After validation the Model element
 * updates the repository model, each QueueConfig object is created or updated, and
 * ConfigUtils.UpdatedConfig is called once at the end.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.IO;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Utils
{
    public class QueueModelImporter
    {
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt");
        /// <summary>
        /// The converter stylesheet is loaded from an embedded resource once, when the type is
        /// initialized, and every importer shares it.
        /// </summary>
        private static readonly XslCompiledTransform s_pQueueXsl = new Func<XslCompiledTransform>(() => {
            var pXsl = new XslCompiledTransform(false);
            using (var s = typeof(QueueModelImporter).Assembly.GetManifestResourceStream("RaltaDor.IceNet.Domain.BatchHub.Engine.Utils.QueueModelConverter.xslt"))
            using (var r = XmlReader.Create(s))
                pXsl.Load(r);
            return pXsl;
        }).Invoke();

        private IDatabaseRepository m_pRepository;

        public QueueModelImporter(IDatabaseRepository pRepository)
        {
            ExceptionUtils.CheckParamNotNull("pRepository", pRepository);
            m_pRepository = pRepository;
        }

        /// <summary>
        /// Each validation failure throws ApplicationException from inside the transaction
        /// delegate; nothing here catches it, so it reaches the caller.
        /// </summary>
        public void Import(byte[] aQueueModelBytes)
        {
            using (var ms = new MemoryStream(aQueueModelBytes))
            {
                m_pRepository.ExecuteTransaction(delegate()
                {
                    var dom = new XmlDocument();
                    dom.Load(ms);
                    if (dom.SelectNodes("/Queue/Model/Package").Count != 1)
                    {
                        //  try to convert from older version .icequeue file
                        using (var s = new StringWriter())
                        {
                            // The converted output is reparsed into the same XmlDocument, so every
                            // later check and the data reader see the converted document.
                            s_pQueueXsl.Transform(dom, null, s);
                            var sNewDoc = s.ToString();
                            dom.LoadXml(sNewDoc);
                        }
                    }

                    if (dom.SelectNodes("/Queue/Model/Package").Count != 1)
                        throw new ApplicationException("XML error: not a valid .icequeue document: Exactly one package required.");

                    string sPackageName = ((XmlElement)dom.SelectSingleNode("/Queue/Model/Package")).GetRequiredAttribute("Name");
                    var objTypes = dom.SelectNodes("/Queue/Model/Package/ObjTypes/ObjType");
                    if (objTypes.Count < 1)
                        throw new ApplicationException("XML error: not a valid .icequeue document: At least one object type required.");

                    var asJobObjTypeNames = new List<string>();
                    foreach (XmlElement objTypeElem in objTypes)
                    {
                        string sName = objTypeElem.GetRequiredAttribute("Name");
                        if (!sName.StartsWith(sPackageName + "."))
                            throw new ApplicationException("XML error: not a valid .icequeue document: All object type names must contain the package name prefix.");

                        // Abstract is compared with "true" ignoring case. An absent attribute or
                        // any other value counts as concrete, and only concrete types need a queue
                        // config.
                        bool bAbstract = objTypeElem.GetOptionalAttribute<bool>("Abstract", s => { return string.Equals(s, "true", StringComparison.OrdinalIgnoreCase); }, false);
                        if (!bAbstract)
                            asJobObjTypeNames.Add(sName);
                    }

                    var objs = dom.SelectNodes("/Queue/Data/Objects/Object");
                    // Example: package Reports with Reports.Base marked Abstract and a concrete
                    // Reports.Export requires exactly one Object, named Reports.Export, with Type
                    // IceNet.BatchHub.QueueConfig.
                    if (asJobObjTypeNames.Count != objs.Count)
                        throw new ApplicationException("XML error: not a valid .icequeue document: Each job object type requires exactly one queue config object.");

                    var asConfigObjNames = new List<string>();
                    foreach (XmlElement objElem in objs)
                    {
                        string sName = objElem.GetRequiredAttribute("Name");
                        var sType = objElem.GetRequiredAttribute("Type");
                        if (sType != "IceNet.BatchHub.QueueConfig")
                            throw new ApplicationException("XML error: not a valid .icequeue document: Objects of types other than [Name=IceNet.BatchHub.QueueConfig] not allowed.");

                        asConfigObjNames.Add(sName);
                    }

                    // The equal counts checked above do not rule out duplicates. Types [A, A] with
                    // objects [A, A] would pass the set comparison below, so uniqueness is checked
                    // separately.
                    if (asJobObjTypeNames.Count != asJobObjTypeNames.Distinct().Count())
                        throw new ApplicationException("XML error: not a valid .icequeue document: Job object types must be unique.");

                    if (asConfigObjNames.Count != asConfigObjNames.Distinct().Count())
                        throw new ApplicationException("XML error: not a valid .icequeue document: Queue configuration objects must be unique.");

                    // Set difference runs in both directions: every job type name must appear
                    // among the config object names, and every config object name among the job
                    // type names.
                    if (asJobObjTypeNames.Except(asConfigObjNames).Count() > 0 || asConfigObjNames.Except(asJobObjTypeNames).Count() > 0)
                        throw new ApplicationException("XML error: not a valid .icequeue document: Mismatch between job object types and queue configuration objects.");

                    // The model is updated before the data is read so that attribute definitions
                    // of the imported object types can be resolved in the loop below.
                    var updater = XmlFactory.CreateModelUpdater(m_pRepository);
                    updater.UpdateModel(dom.DocumentElement.GetRequiredElement("Model"));

                    ms.Position = 0;
                    // The reader walks the in-memory document, which after conversion can differ
                    // from the original bytes.
                    using (var r = new XmlNodeReader(dom))
                    {
                        if (!r.ReadToDescendant("Data"))
                            throw new ApplicationException("XML error: Data tag missing.");

                        var pDataReader = XmlFactory.CreateDataReader(r);
                        foreach (var objInfo in pDataReader)
                        {
                            if (!(objInfo is ObjectInfo))
                                throw new ApplicationException("XML error: Object required.");

                            var pObj = (ObjectInfo)objInfo;
                            if (pObj.TypeName != "IceNet.BatchHub.QueueConfig")
                                throw new ApplicationException("XML error: QueueConfig object required.");

                            Engine.BusinessObjects.IQueueConfig pQueueConfig;
                            // An existing config with this name is updated in place. Otherwise one
                            // is created in the folder keyed Config.IceNet.BatchHub.Engine, which
                            // InstallAction creates, and the null-forgiving operator means its
                            // absence is not checked here.
                            if (!BatchHubUtils.TryGetQueueConfig(m_pRepository, pObj.Name, out pQueueConfig))
                            {
                                var pQueueConfigFolder = m_pRepository.GetFolderByKey("Config.IceNet.BatchHub.Engine")!;
                                pQueueConfig = m_pRepository.GetObjTypeByName("IceNet.BatchHub.QueueConfig").Create<Engine.BusinessObjects.IQueueConfig>(pQueueConfigFolder, pObj.Name, "");
                            }

                            // Only attributes present in the XML are set. Each value is converted
                            // from text to the value type of the attribute definition found on its
                            // declaring type, and any other attributes of an existing config keep
                            // their values.
                            foreach (var attrInfo in pObj.Attributes)
                            {
                                var attrDef = m_pRepository.GetObjTypeByName(attrInfo.DeclaringTypeName).GetAttrDefByName(attrInfo.AttrDefName);
                                pQueueConfig.SetAttrValue(attrDef, XmlAttrValueConvert.ToModelAttrValue(attrDef.AttrType.ValueType, attrInfo.Value));
                            }
                        }
                    }

                    ConfigUtils.UpdatedConfig(m_pRepository);
                });
            }
        }
    }
}
