using System;
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core.Database.SqlBridge;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Reads the &lt;sqlBridge&gt; config element: &lt;objType name storageType sqlViewName
    /// numberOfIdFields/&gt; and &lt;relType name storageType sqlViewName numberOfIdFields&gt; with
    /// &lt;match nativeFieldType nativeAttrDeclTypeName nativeAttrDefName externalColumnName/&gt;.
    /// </summary>
    internal static class SqlBridgeConfigLoader
    {
        public static SqlBridgeConfiguration LoadFromConfigXml(XmlElement xeSqlBridge)
        {
            var cfg = new SqlBridgeConfiguration();
            foreach (XmlElement xe in xeSqlBridge.SelectNodes("objType"))
            {
                cfg.ObjTypes[XmlUtils.GetRequiredAttribute(xe, "name")] = new ObjTypeConfig
                {
                    StorageType = Parse<ObjectStorageType>(xe, "storageType"),
                    SqlViewName = xe.GetAttribute("sqlViewName"),
                    NumberOfIdFields = xe.HasAttribute("numberOfIdFields") ? int.Parse(xe.GetAttribute("numberOfIdFields")) : 1,
                };
            }
            foreach (XmlElement xe in xeSqlBridge.SelectNodes("relType"))
            {
                var matches = new List<ImplicitFieldMatch>();
                foreach (XmlElement xm in xe.SelectNodes("match"))
                {
                    matches.Add(new ImplicitFieldMatch
                    {
                        NativeFieldType = Parse<FieldType>(xm, "nativeFieldType"),
                        NativeAttrDeclTypeName = xm.GetAttribute("nativeAttrDeclTypeName"),
                        NativeAttrDefName = xm.GetAttribute("nativeAttrDefName"),
                        ExternalColumnName = xm.GetAttribute("externalColumnName"),
                    });
                }
                cfg.RelTypes[XmlUtils.GetRequiredAttribute(xe, "name")] = new RelTypeConfig
                {
                    StorageType = Parse<RelationshipStorageType>(xe, "storageType"),
                    SqlViewName = xe.GetAttribute("sqlViewName"),
                    ImplicitFieldMatches = matches,
                    NumberOfIdFields = xe.HasAttribute("numberOfIdFields") ? int.Parse(xe.GetAttribute("numberOfIdFields")) : 1,
                };
            }
            return cfg;
        }

        private static T Parse<T>(XmlElement xe, string name)
        {
            return (T)Enum.Parse(typeof(T), XmlUtils.GetRequiredAttribute(xe, name), true);
        }
    }
}
