/*
 * Applies a stored search configuration to an ObjectFindControl. Attributes of the control's
 * object type that are not listed as find fields are excluded from searching, and attributes
 * listed as result fields are added as result columns. One constructor looks up the configuration
 * in a repository folder by the object type's name; the other reads a given configuration object.
 * Both do nothing when no object type can be determined, and the resolved type is kept for later
 * calls.
 */
using System;
using System.Linq;
using System.Web;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Domain.SearchConfiguration
{
    /// <summary>
    /// Erlaubt das normale Einstellen einer Folder-Konfiguration für einen ObjectFindControl
    /// </summary>
    public class ObjectFindControlSearchConfigExtender
    {
        private String fConfigurationFolderKey;
        private ObjectFindControl fControl;
        private ResultFieldMode fResultFieldMode;

        /// <summary>
        /// Filled on first use by SelectedObjType and reused afterwards; null means it has not been
        /// resolved yet.
        /// </summary>
        private IObjType fSelectedObjType;

        public ObjectFindControlSearchConfigExtender(IRepository pRepository, ObjectFindControl pControl,
            String configurationFolderKey, ResultFieldMode resultFieldMode)
        {
            fConfigurationFolderKey = configurationFolderKey;
            fControl = pControl;
            fResultFieldMode = resultFieldMode;

            // Without a resolvable object type nothing is looked up or applied, and the control is
            // left unchanged.
            if (SelectedObjType == null)
            {
                return;
            }

            SearchConfigManager aConfigManager = new SearchConfigManager(pRepository, configurationFolderKey);
            SearchConfiguration aConfiguration = aConfigManager.GetConfiguration(SelectedObjType);

            // If no object in the folder is named after the type, the control keeps its defaults.
            if (aConfiguration != null)
            {
                ApplyConfiguration(aConfiguration);
            }

        }

        public ObjectFindControlSearchConfigExtender(IRepository pRepository, ObjectFindControl pControl,
            IObject pConfiguration, String configurationFolderKey, ResultFieldMode resultFieldMode)
        {
            fConfigurationFolderKey = configurationFolderKey;
            fControl = pControl;
            fResultFieldMode = resultFieldMode;

            if (SelectedObjType == null)
            {
                return;
            }

            SearchConfigManager aConfigManager = new SearchConfigManager(pRepository, configurationFolderKey);
            // The given object is read whatever its name is, so it need not be named after the
            // selected type; its attributes are still matched against SelectedObjType.
            SearchConfiguration aConfiguration = aConfigManager.ReadConfiguration(pConfiguration);

            ApplyConfiguration(aConfiguration);

        }

        private IObjType SelectedObjType
        {
            get
            {
                // Preference order is the control's selected type, then its preselected type, then
                // the first of PossibleObjTypes. With no possible types, null is returned and
                // nothing is stored, so the next call tries again.
                if (fSelectedObjType == null)
                {
                    if (fControl.SelectedObjType != null)
                    {
                        fSelectedObjType = fControl.SelectedObjType;
                    }
                    else if (fControl.PreselectedObjType != null)
                    {
                        fSelectedObjType = fControl.PreselectedObjType;
                    }
                    else
                    {
                        if (fControl.PossibleObjTypes.Count == 0)
                        {
                            return null;
                        }

                        foreach (IObjType aObjType in fControl.PossibleObjTypes)
                        {
                            fSelectedObjType = aObjType;
                            break;
                        }
                    }
                }

                return fSelectedObjType;
            }
        }


        /// <summary>
        /// Expects SelectedObjType to resolve, which both constructors check before calling. In
        /// ReplaceFields mode the control's added fields are cleared first; otherwise result fields
        /// are appended to those already there.
        /// </summary>
        public void ApplyConfiguration(SearchConfiguration pConfig)
        {
            if (fResultFieldMode == ResultFieldMode.ReplaceFields)
            {
                // Add dummy field: otherwise queries will return "all" fields
                fControl.ClearAddFields();
                FindField aDummy = new FindField();
                aDummy.ItemType = FindItemType.Object;
                aDummy.FieldType = FindFieldType.Id;
                // A fresh GUID gives every added field a distinct name.
                aDummy.Name = Guid.NewGuid().ToString();
                fControl.AddField(aDummy);
            }

            foreach (IAttrDef aAttrDef in SelectedObjType.GetAttrDefs(true))
            {
                AttrDefSpec aAttrDefSpec = new AttrDefSpec(aAttrDef);
                // Matching uses List.Contains, so it depends on how AttrDefSpec compares. An empty
                // FindFields list excludes every attribute of the type.
                if (!pConfig.FindFields.Contains(aAttrDefSpec))
                {
                    fControl.ExcludedAttributes.Add(aAttrDefSpec);
                }

                if (pConfig.ResultFields.Contains(aAttrDefSpec))
                {
                    FindField aField = new FindField();
                    aField.AttrDefDeclTypeName = aAttrDefSpec.DeclTypeName;
                    aField.AttrDefName = aAttrDefSpec.AttrDefName;
                    aField.ItemType = FindItemType.Object;
                    aField.FieldType = FindFieldType.AttributeValue;
                    aField.Name = Guid.NewGuid().ToString();
                    fControl.AddField(aField);
                }
            }
        }
    }
}
