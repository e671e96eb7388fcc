using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Sdk.Utils {
    // --------------------------------------------------------------------------

    /// <summary>
    /// Implementuje C# writer VPac souboru.
    /// Dáno do Sdk pouze kvůli vytvoření PAC souboru web sekce serveru, nelze provádět update.
    /// </summary>
    public class VPacWriter : IDisposable {

        // --------------------------------------------------------------------------

        private RaltaDor.IceNet.VPacWriter impl;

        // --------------------------------------------------------------------------

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="pStream">stream (měl by podporovat operace Write, Seek a WriteByte</param>
        public VPacWriter(System.IO.Stream pStream) {
            impl = new RaltaDor.IceNet.VPacWriter(pStream);
        }

        // --------------------------------------------------------------------------

        public void Dispose() {
            impl.Dispose();
        }

        // --------------------------------------------------------------------------

        /// <summary>
        /// Zahájí zápis VPac souboru.
        /// </summary>
        /// <param name="itemsCount">počet položek VPac</param>
        public void StartWrite(Int32 itemsCount) {
            impl.WriteHeader(itemsCount);
        }

        // --------------------------------------------------------------------------

        /// <summary>
        /// Metoda zapisuje položku VPac do souboru.
        /// Zápis může proběhnout opakovaně pro různé položky.
        /// Je nutno volat před metodou WriteItem.
        /// Tuto metodou může SCP připojit jinou entitu (např. bezpečnostní informace) k inventáři dříve než je soubor zapsán.
        /// Použití této metody je volitelné pokud se připojují další položky (typicky bezpečnostní informace).
        /// </summary>
        /// <param name="name">jméno položky</param>
        /// <param name="aContent">obsah položek</param>
        public void WriteItemInfo(String name, Byte[] aContent) {
            impl.WriteItemInfo(name, aContent);
        }

        // --------------------------------------------------------------------------

        /// <summary>
        /// Metoda zapisuje položku VPac do souboru.
        /// Zápis může proběhnout opakovaně pro různé položky. Je nutno volat po metodě WriteItemInfo).
        /// </summary>
        /// <param name="name">jméno položky</param>
        /// <param name="aContent">obsah položek</param>
        public void WriteItem(String name, Byte[] aContent) {
            impl.WriteItem(name, aContent);
        }

        // --------------------------------------------------------------------------

        /// <summary>
        /// Dodělá obsah VPac souboru a uzavře jej. Je nutno volat jako poslední metodu z celé sady!
        /// </summary>
        public String EndWrite() {
            return impl.EndWrite();
        }

        // --------------------------------------------------------------------------

        /// <summary>
        /// Inicializuje inventář.
        /// </summary>
        /// <param name="inventoryCsv">cesta k CSV souboru s očekávaným obsahem vpacx souboru</param>
        /// <param name="version">verze vpacx souboru</param>
        /// <returns>inventář s nastavenými segmenty a offsety</returns>
        public static String InitializeInventory(String inventoryCsv, Int64 version = 0) {
            return RaltaDor.IceNet.VPacWriter.CreateInventoryCsv(inventoryCsv, version);
        }

        // --------------------------------------------------------------------------

        /// <summary>
        /// Aktualizuje inventář.
        /// </summary>
        /// <param name="originalInventoryCsv">cesta k CSV souboru s aktuálním obsahem vpacx souboru</param>
        /// <param name="updateInventoryCsv">cesta k CSV souboru s aktualizovaným obsahem vpacx souboru</param>
        /// <param name="ltDeleteItems">položky k vymazání v novém inventáři</param>
        /// <param name="updateVersion">nová verze vpacx souboru</param>
        /// <returns>inventář s nastavenými segmenty a offsety</returns>
        public static String UpdateInventory(String originalInventoryCsv, String updateInventoryCsv, IList<String> ltDeleteItems, Int64 updateVersion) {
            return RaltaDor.IceNet.VPacWriter.CreateInventoryCsv(originalInventoryCsv, updateInventoryCsv, ltDeleteItems, updateVersion);
        }

        // --------------------------------------------------------------------------

    }

    // --------------------------------------------------------------------------

}
