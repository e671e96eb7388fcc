using System.Collections.Generic;
using System.IO;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// Downloads the latest content of several file objects, each into its folder, showing the
    /// progress of each transfer.
    /// </summary>
    public class MultiFileTransferDialog : ProgressDialog
    {
        private readonly IDataService m_pService;

        public MultiFileTransferDialog(IDataService pService)
            : base("Download")
        {
            m_pService = pService;
        }

        /// <summary>The file objects (ids) to download and the folder each goes to.</summary>
        public Dictionary<string, DirectoryInfo> Files { get; } = new Dictionary<string, DirectoryInfo>();

        public void Download()
        {
            foreach (KeyValuePair<string, DirectoryInfo> file in Files)
            {
                if (!m_pService.FileGetContentVersions(file.Key, out ContentVersionInfo[] aVersions) || aVersions.Length == 0)
                    continue;
                ContentVersionInfo latest = aVersions[aVersions.Length - 1];
                Activity = latest.FileName;
                using (FileStream pOutput = File.Create(Path.Combine(file.Value.FullName, latest.FileName)))
                    m_pService.FileRead(file.Key, true, latest.Version, pOutput, UpdateProgress);
            }
        }
    }
}
