/*
 * Stores byte content, or objects serialized as XML, as files in a vault chosen by name, each
 * under a new GUID key, and reads or deletes them by that key. Every call looks the vault up
 * through the repository and refuses database vaults before it uses the vault's protocol. The
 * generic Save and Load wrap the byte versions with XmlSerializer, so Load<T> needs a type that
 * can read the XML written by Save<T>.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Sdk.Utils {

    /// <summary>
    /// Stores and reads temporary data in a vault.
    /// </summary>
    public static class TempVaultData {

        /// <summary>
        /// T must be serializable by XmlSerializer. The whole XML document is kept in memory before
        /// it is stored.
        /// </summary>
        public static string Save<T>(IDatabaseRepository pRepository, string tempVaultName, T tempData) {
            byte[] aContent;
            using (var memoryStream = new MemoryStream()) {
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(memoryStream, tempData);
                aContent = memoryStream.ToArray();
            }

            return Save(pRepository, tempVaultName, aContent);
        }

        public static string Save(IDatabaseRepository pRepository, string tempVaultName, byte[] aContent) {
            var vaultProtocol = GetVaultProtocol(pRepository, tempVaultName);
            // Generate a UUID.
            var uuid = Guid.NewGuid().ToString();
            // The new GUID string is the file key inside the vault. Callers must keep the returned
            // value to load or delete the content later.
            vaultProtocol.CreateFileContent(uuid, aContent);
            return uuid;
        }

        public static T Load<T>(IDatabaseRepository pRepository, string tempVaultName, string uuid) {
            T result;
            // Reads the raw bytes first, then deserializes the whole buffer as XML into T.
            using (var memoryStream = new MemoryStream(Load(pRepository, tempVaultName, uuid))) {
                var serializer = new XmlSerializer(typeof(T));
                result = (T) serializer.Deserialize(memoryStream);
            }
            return result;
        }

        public static byte[] Load(IDatabaseRepository pRepository, string tempVaultName, string uuid) {
            byte[] aContent;
            GetVaultProtocol(pRepository, tempVaultName).RetrieveFileContent(uuid, out aContent);
            return aContent;
        }

        public static void Delete(IDatabaseRepository pRepository, string tempVaultName, string uuid) {
            GetVaultProtocol(pRepository, tempVaultName).DeleteFileContent(uuid);
        }

        /// <summary>
        /// Looks the vault up again on each call; nothing is cached between Save, Load and Delete.
        /// </summary>
        private static IVaultProtocol GetVaultProtocol(IDatabaseRepository pRepository, string tempVaultName) {
            var tempVault = pRepository.GetVaultByName(tempVaultName);
            // A database vault is rejected with an ArgumentException naming tempVaultName.
            if (tempVault.VaultType == VaultType.DatabaseVault) {
                throw new ArgumentException("TempVaultData does not support database vaults.", "tempVaultName");
            }
            return tempVault.GetProtocol();
        }

    }
}
