/*
 * Reads single items out of a VPac file using an inventory built from the CSV text or reference
 * given to the constructor. ReadItem finds the item's entry by name, reads its encoded fragment
 * from the file at the entry's version and offset, and has the inventory extract it into a byte
 * array. Dispose releases only the inventory; the file is left to the caller.
 */
using System;
using RaltaDor.IceNet.Core.Runtime;
using System.Linq;
using System.IO;
using RaltaDor.IceNet.Core.Model.File;

namespace RaltaDor.IceNet.Sdk.Utils {
    // --------------------------------------------------------------------------

    /// <summary>
    /// Implementuje C# reader VPac souboru.
    /// </summary>
    public class VPacReader : IDisposable {

        // --------------------------------------------------------------------------

        /// <summary>
        /// VPac soubor.
        /// </summary>
        private IFile file;

        /// <summary>
        /// Inventář PAC souboru.
        /// </summary>
        private RaltaDor.IceNet.VPacReader inventory;

        // --------------------------------------------------------------------------

        public VPacReader(IFile pFile, string csvInventory) {
            // Kept only for reads in ReadItem; Dispose never touches it, so the caller stays
            // responsible for its lifetime.
            file = pFile;
            inventory = new RaltaDor.IceNet.VPacReader(csvInventory);
        }

        // --------------------------------------------------------------------------

        public void Dispose() {
            inventory.Dispose();
        }

        // --------------------------------------------------------------------------

        /// <summary>
        /// Načte položku z VPac souboru a dešifruje ji.
        /// </summary>
        /// <param name="itemName">jméno požadované položky (case-sensitive)</param>
        public byte[] ReadItem(string itemName) {
            // find item in inventory
            RaltaDor.IceNet.VPacReader.VPacItemInfo inventEntry = inventory.Inventory.FirstOrDefault(x => x.Name == itemName);
            // Names match exactly (ordinal, case-sensitive), and with duplicate names the first
            // inventory entry wins.
            if (inventEntry == null) {
                throw new ApplicationException(String.Format("VPac item [Name={0}] not found.", itemName));
            }

            // read fragment from file
            if (inventEntry.Size > int.MaxValue) throw new ApplicationException(String.Format("VPac item [Name={0}] fragment too large.", inventEntry.Name));
            // Both sizes are cast to int below, so they are checked first. Without this, a
            // fragment of 3,000,000,000 bytes would wrap to a negative length instead of failing
            // with a clear message.
            if (inventEntry.UncompressedSize > int.MaxValue) throw new ApplicationException(String.Format("VPac item [Name={0}] too large.", inventEntry.Name));
            Byte[] encoded;
            // Reads Size bytes starting at Offset from the content version recorded in the
            // inventory entry.
            file.ReadContentPart(inventEntry.Version, inventEntry.Offset, (int)inventEntry.Size, out encoded);

            // decode
            using (MemoryStream msItem = new MemoryStream((int)inventEntry.UncompressedSize)) {
                inventory.Extract(itemName, encoded, msItem);
                // ToArray copies just the written bytes, so the returned array stays valid after
                // the stream is disposed.
                return msItem.ToArray();
            }
        }
        // --------------------------------------------------------------------------

    }

    // --------------------------------------------------------------------------

}
