/*
 * Stores audit trail entries as XML content of the underlying file object and reads them back
 * under a caller-chosen root element. Append serializes entries, then either appends them to
 * existing content or, when the file has no content version yet, writes the first version into the
 * configured vault. For database repositories, that vault must be a database vault. Both readers
 * branch the same way on whether content exists and fall back to an empty document with the given
 * root.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects.Implementation
{
    public class CAuditTrailImpl : CAuditTrailImplBase, IAuditTrail
    {
        /// <summary>
        /// Constructs the audit trail object implementation
        /// </summary>
        /// <param name="pRepository">The repository</param>
        /// <param name="pObject">The platform object</param>
        public CAuditTrailImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
        {
        }

        public void Append(IAuditTrailEntry entry)
        {
            // A single entry is wrapped in a one-element array so both overloads share one
            // serialization and write path.
            Append(new IAuditTrailEntry[] { entry });
        }
        public void Append(ICollection<IAuditTrailEntry> cnEntries)
        {
            // Add new entry at the end
            var data = AuditTrailUtils.SerializeToAuditTrailXml(cnEntries);

            var file = this.Cast<IFile>();
            // Whether any content version exists decides between appending to the stored XML and
            // creating its first version.
            if (file.GetContentVersions().Length > 0)
            {
                file.AppendContent(data);
            }
            else
            {
                // The vault name is read from this repository's audit trail settings and is only
                // needed when creating the first content version.
                string vaultName = RepositoryConfigBase<AuditTrailConfig>.Settings[Repository].VaultName;
                CheckConfiguration(vaultName);

                file.WriteContent(true, "Audit Trail (automatically generated). Do not change.", vaultName, "audittrail.xmf", data);
            }
        }

        public XmlReader GetXmlReader(string rootElementName)
        {
            var file = this.Cast<IFile>();
            if (file.GetContentVersions().Length > 0)
            {
                file.ReadContent(out byte[] content);
                return AuditTrailUtils.CreateDocReader(rootElementName, content);
            }
            else
            {
                // With no stored content the reader runs over an empty document with the requested
                // root, so callers see an empty trail instead of a missing file.
                return XmlReader.Create(new MemoryStream(AuditTrailUtils.ToEmptyDocXml(rootElementName)));
            }
        }
        public byte[] GetXmlContent(string rootElementName)
        {
            var file = this.Cast<IFile>();
            if (file.GetContentVersions().Length > 0)
            {
                file.ReadContent(out byte[] content);
                return AuditTrailUtils.ToDocXml(rootElementName, content);
            }
            else
            {
                return AuditTrailUtils.ToEmptyDocXml(rootElementName);
            }
        }
        private void CheckConfiguration(string pVaultName)
        {
            // Only database repositories are checked; for any other repository type the vault is
            // accepted without this test.
            if (Repository is IDatabaseRepository databaseRepository)
            {
                // The target Vault must be a database vault - check for configuration error
                if (databaseRepository.GetVaultByName(pVaultName).VaultType != VaultType.DatabaseVault)
                {
                    ExceptionUtils.ThrowConfigurationError(null, "Non-Database Vaults are not allowed for Audit Trail.");
                }
            }
        }
    }
}
