using System;
using RaltaDor.IceNet.Sdk.SecurityModel;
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
        private VPacInventory inventory;

        // --------------------------------------------------------------------------

        public VPacReader(IFile pFile, string csvInventory) {
            // The file is not owned here; Dispose releases only the inventory.
            file = pFile;
            inventory = new VPacInventory(csvInventory);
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
            VPacInventory.ItemEntry inventEntry = inventory.ItemList.FirstOrDefault(x => x.Name == itemName);
            if (inventEntry == null) {
                throw new ApplicationException(String.Format("VPac item [Name={0}] not found.", itemName));
            }

            // read fragment from file
            if (inventEntry.FragmentLength > int.MaxValue) throw new ApplicationException(String.Format("VPac item [Name={0}] fragment too large.", inventEntry.Name));
            if (inventEntry.VPacLength > int.MaxValue) throw new ApplicationException(String.Format("VPac item [Name={0}] too large.", inventEntry.Name));
            Byte[] encoded;
            file.ReadContentPart((long)inventEntry.FragmentStart, (long)inventEntry.FragmentOffset, (int)inventEntry.FragmentLength, out encoded);

            // decode
            using (MemoryStream msItem = new MemoryStream((int)inventEntry.VPacLength)) {
                // Decoding uses the item's inventory entry, looked up again by name.
                inventory.DecodeItem(itemName, encoded, msItem);
                return msItem.ToArray();
            }
        }
        // --------------------------------------------------------------------------

    }

    // --------------------------------------------------------------------------

}
