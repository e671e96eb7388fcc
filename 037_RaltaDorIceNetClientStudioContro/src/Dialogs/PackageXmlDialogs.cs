using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// Imports a package from its XML file (as written by the export); an existing package of the
    /// same name is updated when "update" is checked.
    /// </summary>
    public class PackageUploadDialog : FieldDialog
    {
        private readonly TextBox m_pFile;
        private readonly CheckBox m_pUpdate;

        public PackageUploadDialog()
        {
            Text = CL10nHelper.L10n("ContextMenu.ImportFromXml");
            m_pFile = AddText("General.File");
            Button pBrowse = AddField("General.File", new Button { Text = "..." });
            pBrowse.Click += (s, e) =>
            {
                using (OpenFileDialog pOpen = new OpenFileDialog { Filter = "XML (*.xml)|*.xml|*.*|*.*" })
                    if (pOpen.ShowDialog(this) == DialogResult.OK)
                        m_pFile.Text = pOpen.FileName;
            };
            m_pUpdate = AddField("General.Update", new CheckBox { Checked = true });
        }

        protected override bool Apply()
        {
            // An empty or missing path fails here, before any service call.
            if (!File.Exists(m_pFile.Text))
                return false;
            // The whole file is sent in one call; the checkbox decides whether an existing package
            // of the same name is updated.
            return Service.PackageImportXml(File.ReadAllBytes(m_pFile.Text), m_pUpdate.Checked, false, false, false);
        }
    }

    /// <summary>
    /// Exports packages to XML files, one file per package (named after it), into a chosen folder.
    /// </summary>
    public class MultiPackageExportDialog : FieldDialog
    {
        private readonly CheckedListBox m_pPackages;
        private readonly TextBox m_pFolder;

        /// <summary>
        /// Starts with no package checked.
        /// </summary>
        public MultiPackageExportDialog(IDataService pService)
            : this(pService, new List<string>())
        {
        }

        public MultiPackageExportDialog(IDataService pService, string packageId)
            : this(pService, new List<string> { packageId })
        {
        }

        /// <summary>
        /// Packages whose id is in packagesId start checked; ids that match no package are ignored.
        /// </summary>
        public MultiPackageExportDialog(IDataService pService, List<string> packagesId)
        {
            Service = pService;
            Text = CL10nHelper.L10n("ContextMenu.ExportToXml");
            m_pPackages = AddField("General.Packages", new CheckedListBox { Height = 160, CheckOnClick = true });
            // If the list can't be read, nothing is offered and Apply writes no file.
            if (Service.PackageGetList(out PackageInfo[] aPackages))
                foreach (PackageInfo package in aPackages)
                    m_pPackages.Items.Add(new ListSelectDialogEntry(package.Name, package.Id), packagesId.Contains(package.Id));
            m_pFolder = AddText("General.Folder");
            m_pFolder.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        protected override bool Apply()
        {
            // The folder is not created; a missing one fails the whole export.
            if (!Directory.Exists(m_pFolder.Text))
                return false;
            foreach (ListSelectDialogEntry entry in m_pPackages.CheckedItems)
            {
                // The first failed export stops the loop; files already written stay in the
                // folder.
                if (!Service.PackageExportXml((string)entry.Value, out byte[] aXml))
                    return false;
                // The file is named after the package name, not its id, and an existing file of
                // that name is overwritten.
                File.WriteAllBytes(Path.Combine(m_pFolder.Text, entry.Text + ".xml"), aXml);
            }
            return true;
        }
    }
}
