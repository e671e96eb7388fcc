using System;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// Chooses the item an annotation is put on: a package, attribute type, object type,
    /// relationship type or an attribute definition of an object or relationship type.
    /// </summary>
    public class AnnotationTargetSelectDialog : ListSelectDialog
    {
        /// <summary>
        /// The chosen target: its kind and its info structure.
        /// </summary>
        public class UiAnnotationTargetInfo
        {
            private readonly object m_info;

            public UiAnnotationTargetInfo(AnnotationTargetType targetType, object info)
            {
                TargetType = targetType;
                m_info = info;
            }

            public AnnotationTargetType TargetType { get; private set; }

            /// <summary>
            /// Each cast throws InvalidCastException when TargetType names another kind, so
            /// TargetType decides which one to call.
            /// </summary>
            public PackageInfo AsPackageInfo() => (PackageInfo)m_info;
            public AttrTypeInfo AsAttrTypeInfo() => (AttrTypeInfo)m_info;
            public ObjectTypeInfo AsObjTypeInfo() => (ObjectTypeInfo)m_info;
            public RelTypeInfo AsRelTypeInfo() => (RelTypeInfo)m_info;
            public AttrDefInfo AsObjAttrDefInfo() => (AttrDefInfo)m_info;
            public RelAttrDefInfo AsRelAttrDefInfo() => (RelAttrDefInfo)m_info;
        }

        public AnnotationTargetSelectDialog()
        {
            Text = "Select annotation target";
            IDataService pService = ControlsConfig.Settings.DataService;
            // Without a service or a package list the dialog opens with an empty list.
            if (pService == null || !pService.PackageGetList(out PackageInfo[] aPackages))
                return;
            // Each package is listed with its attribute types, then each object type with its
            // attribute definitions, then each relationship type with its attribute definitions.
            foreach (PackageInfo package in aPackages)
            {
                Add(AnnotationTargetType.Package, package.Name, package);
                // A failed call skips only that group; the other groups of the package are still
                // listed.
                if (pService.PackageGetAttrTypes(package.Id, out AttrTypeInfo[] aAttrTypes))
                    foreach (AttrTypeInfo attrType in aAttrTypes)
                        Add(AnnotationTargetType.AttrType, attrType.Name, attrType);
                if (pService.PackageGetObjTypes(package.Id, out ObjectTypeInfo[] aObjTypes))
                    foreach (ObjectTypeInfo objType in aObjTypes)
                    {
                        Add(AnnotationTargetType.ObjType, objType.Name, objType);
                        if (pService.ObjTypeGetDetails(objType.Id, false, out _, out _, out AttrDefInfo[] aAttrDefs))
                            foreach (AttrDefInfo attrDef in aAttrDefs)
                                Add(AnnotationTargetType.ObjAttrDef, objType.Name + "," + attrDef.Name, attrDef);
                    }
                if (pService.PackageGetRelTypes(package.Id, out RelTypeInfo[] aRelTypes))
                    foreach (RelTypeInfo relType in aRelTypes)
                    {
                        Add(AnnotationTargetType.RelType, relType.Name, relType);
                        if (pService.RelTypeGetAttrDefs(relType.Id, out RelAttrDefInfo[] aRelAttrDefs))
                            foreach (RelAttrDefInfo relAttrDef in aRelAttrDefs)
                                Add(AnnotationTargetType.RelAttrDef, relType.Name + "," + relAttrDef.Name, relAttrDef);
                    }
            }
        }

        private void Add(AnnotationTargetType targetType, string name, object info)
        {
            // The kind is shown after the name, as "Name [Package]".
            m_pListBox.Items.Add(new Entry(name + " [" + targetType + "]", new UiAnnotationTargetInfo(targetType, info)));
        }

        public UiAnnotationTargetInfo TargetInfo
        {
            // Null while nothing is selected.
            get { return SelectedItem == null ? null : (UiAnnotationTargetInfo)((Entry)SelectedItem).Value; }
        }
    }
}
