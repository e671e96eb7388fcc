/*
 * Adapts a package chart business object's generic attribute storage into two typed string
 * attributes: PackageName, owned by IceNet.Development.Chart, and Extension, owned by Core.File.
 * The getters, setters, TryGet methods and IsAssigned flags for each attribute share one
 * owning-type and attribute-name pair. Bulk updates through SetAttributes resolve definitions from
 * the IceNet.Development.PackageChart type. GetAttributes reads all values back into a
 * PackageChartAttributeSet alongside Id, Name and Description.
 */
#region Using directives

using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

#endregion

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
    /// <summary>
    /// Container CPackageChartImplBase
    /// </summary>
    public abstract class CPackageChartImplBase : CObjectImplBase, IPackageChartBase
    {
        #region Constructors
        /// <summary>
        /// Keeps no fields; all state goes through the base object's attribute methods.
        /// </summary>
        public CPackageChartImplBase(
            IRepository pRepository, 
            IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Attribute definition: IceNet.Development.Chart.PackageName
        /// </summary>
        public string PackageName
        {
            get
            {
                // Returns the out value whether or not TryGetAttrValue succeeded; call
                // TryGetPackageName to learn whether a value was actually present.
                TryGetAttrValue("IceNet.Development.Chart", "PackageName", out string value);
                return value;
            }
            set
            {
                SetAttrValue("IceNet.Development.Chart", "PackageName", value);
            }
        }
        public bool TryGetPackageName(out string value)
        {
            return TryGetAttrValue("IceNet.Development.Chart", "PackageName", out value);
        }
        /// <summary>
        /// Property IsPackageNameAssigned
        /// Can be used when attribute value is optional and needs to be explicitly assigned due to possuble null values.
        /// </summary>
        public bool IsPackageNameAssigned
        {
            get
            {
                // Reports only whether TryGetAttrValue found a value, not what the value is.
                return TryGetAttrValue("IceNet.Development.Chart", "PackageName", out string value);
            }
            set
            {
                // True preserves an existing value and writes the string default only when none
                // exists; false writes null.
                if (value)
                {
                    if (!IsPackageNameAssigned)
                        SetAttrValue("IceNet.Development.Chart", "PackageName", ModelUtils.GetDefaultValue(AttrValueType.String));
                    
                }
                else
                {
                    SetAttrValue("IceNet.Development.Chart", "PackageName", null);                    
                }
            }
        }
        /// <summary>
        /// Attribute definition: Core.File.Extension
        /// </summary>
        public string Extension
        {
            get
            {
                // The found flag is discarded here too, so TryGetExtension is the way to tell
                // absence apart.
                TryGetAttrValue("Core.File", "Extension", out string value);
                return value;
            }
            set
            {
                SetAttrValue("Core.File", "Extension", value);
            }
        }
        public bool TryGetExtension(out string value)
        {
            return TryGetAttrValue("Core.File", "Extension", out value);
        }
        /// <summary>
        /// Property IsExtensionAssigned
        /// Can be used when attribute value is optional and needs to be explicitly assigned due to possuble null values.
        /// </summary>
        public bool IsExtensionAssigned
        {
            get
            {
                return TryGetAttrValue("Core.File", "Extension", out string value);
            }
            set
            {
                // Setting true fills in the string default only when Extension is unassigned;
                // setting false writes null.
                if (value)
                {
                    if (!IsExtensionAssigned)
                        SetAttrValue("Core.File", "Extension", ModelUtils.GetDefaultValue(AttrValueType.String));
                    
                }
                else
                {
                    SetAttrValue("Core.File", "Extension", null);                    
                }
            }
        }
        #endregion

        #region Object Method: SetAttributes
        /// <summary>
        /// Method: SetAttributes(PackageChartAttributeSet pAttributes)
        /// </summary>
        public void SetAttributes(PackageChartAttributeSet pAttributes)
        {
            // Skipped for a null or empty Id; a different non-empty Id is reported before any
            // change is made.
            if (!string.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != Id)
                ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);

            // Name needs a non-empty, different value to change, but Description is replaced by
            // any non-null value, so an empty string clears it.
            if (!string.IsNullOrEmpty(pAttributes.Name) && Name != pAttributes.Name)
                Name = pAttributes.Name;

            if (pAttributes.Description != null && Description != pAttributes.Description)
                Description = pAttributes.Description;
            
            // Slot 0 receives PackageName and slot 1 Extension regardless of definition order; an
            // unmatched slot keeps a null AttrDef.
            AttrValue[] attrs = new AttrValue[2];
            // Definitions of the PackageChart type are filtered by owning type name and attribute
            // name; others are ignored.
            foreach(var attrDef in Repository.GetObjTypeByName("IceNet.Development.PackageChart").GetAttrDefs(true))
            {
                if (attrDef.ObjType.Name == "IceNet.Development.Chart" && attrDef.Name == "PackageName")
                {
                    attrs[0].AttrDef = attrDef;
                    attrs[0].Value = pAttributes.PackageName;
                    attrs[0].IsValueAssigned = pAttributes.IsPackageNameAssigned;
                }
                else if (attrDef.ObjType.Name == "Core.File" && attrDef.Name == "Extension")
                {
                    attrs[1].AttrDef = attrDef;
                    attrs[1].Value = pAttributes.Extension;
                    attrs[1].IsValueAssigned = pAttributes.IsExtensionAssigned;
                }
            }

            // The else-if means a missing PackageName is the only one reported when both are
            // absent.
            if (attrs[0].AttrDef == null)
            {
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Development.Chart", "PackageName");
            }
            else if (attrs[1].AttrDef == null)
            {
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("Core.File", "Extension");
            }

            // Sends both values, with their assigned flags, in a single call.
            SetAttrValues(attrs);
        }
        #endregion

        #region Object Method: GetAttributes
        /// <summary>
        /// Method: GetAttributes()
        /// </summary>
        public PackageChartAttributeSet GetAttributes()
        {
            var result = new PackageChartAttributeSet();
            
            var values = GetAttrValues();

            result.Id = Id;
            result.Name = Name;
            result.Description = Description;

            // Only values whose owning type and name match are copied; others are ignored, and
            // attributes that are not returned leave the set's defaults. The string cast throws
            // InvalidCastException on a non-string value and passes null unchanged.
            for(int i=0; i<values.Length; i++)
            {
                if (values[i].AttrDef.ObjType.Name == "IceNet.Development.Chart" && values[i].AttrDef.Name == "PackageName")
                {
                    result.PackageName = (string)values[i].Value;
                    result.IsPackageNameAssigned = values[i].IsValueAssigned;
                }
                else if (values[i].AttrDef.ObjType.Name == "Core.File" && values[i].AttrDef.Name == "Extension")
                {
                    result.Extension = (string)values[i].Value;
                    result.IsExtensionAssigned = values[i].IsValueAssigned;
                }
            }

            return result;
        }
        #endregion
    }
}
