/*
 * Exposes the core administration exporter under this namespace through a constructor that passes
 * its database repository straight to the base class.
 */
using System;
using System.Xml;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Xml
{
    /// <summary>
    /// XML exporter for IceNet Admin data.
    /// </summary>
    public class XmlAdminExporter : global::AdministrationExporter
    {
        /// <summary>
        /// The attribute directs callers to XmlFactory.CreateAdminExporter, which returns this same
        /// type.
        /// </summary>
        [Obsolete("Use XmlFactory.CreateAdminExporter instead to avoid assembly linking issues.")]
        public XmlAdminExporter(IDatabaseRepository pRepository) : base(pRepository)
        {
        }
    }
}
