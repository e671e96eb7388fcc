using System;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// Chooses an object type of the repository (all packages), shown as "display name (name)".
    /// </summary>
    public class ObjTypeSelectDialog : ListSelectDialog
    {
        public ObjTypeSelectDialog()
        {
            Text = "Select object type";
            IDataService pService = ControlsConfig.Settings.DataService;
            // Without a data service, or when the package list can't be read, the list stays empty
            // and no error is shown.
            if (pService != null && pService.PackageGetList(out PackageInfo[] aPackages))
            {
                foreach (PackageInfo package in aPackages)
                {
                    // A package whose types can't be read is skipped; the types of the other
                    // packages are still listed.
                    if (!pService.PackageGetObjTypes(package.Id, out ObjectTypeInfo[] aObjTypes))
                        continue;
                    foreach (ObjectTypeInfo objType in aObjTypes)
                        m_pListBox.Items.Add(new Entry(objType.DisplayName + " (" + objType.Name + ")", objType));
                }
            }
        }

        public ObjectTypeInfo ObjectTypeInfo
        {
            // With nothing selected this is the default value of ObjectTypeInfo, so callers must
            // check for it.
            get { return SelectedItem == null ? default(ObjectTypeInfo) : (ObjectTypeInfo)((Entry)SelectedItem).Value; }
        }
    }

    /// <summary>
    /// Chooses a package of the repository.
    /// </summary>
    public class PackageSelectDialog : ListSelectDialog
    {
        public PackageSelectDialog()
        {
            Text = "Select package";
            IDataService pService = ControlsConfig.Settings.DataService;
            if (pService != null && pService.PackageGetList(out PackageInfo[] aPackages))
                foreach (PackageInfo package in aPackages)
                    m_pListBox.Items.Add(new Entry(package.DisplayName + " (" + package.Name + ")", package));
        }

        public PackageInfo SelectedPackage
        {
            // As for object types, no selection gives the default value.
            get { return SelectedItem == null ? default(PackageInfo) : (PackageInfo)((Entry)SelectedItem).Value; }
        }
    }
}
