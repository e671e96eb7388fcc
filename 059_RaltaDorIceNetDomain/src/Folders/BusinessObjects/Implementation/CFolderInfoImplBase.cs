/*
 * Abstract base for folder-info business objects. It copies Id, Name and Description between the
 * object and a FolderInfoAttributeSet. It also declares the create and move event hooks that a
 * subclass must supply.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects.Implementation
{
    public abstract class CFolderInfoImplBase : CObjectImplBase,
        IFolderInfoBase, IObjectEventCreateImpl, IObjectEventMoveImpl
    {
        public CFolderInfoImplBase(IRepository pRepository, IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }

        /// <summary>
        /// Writes only values that were supplied and that differ from the current ones. An
        /// attribute set with an empty Id is accepted. A different non-empty Id is rejected through
        /// ExceptionUtils before anything is written.
        /// </summary>
        public void SetAttributes(FolderInfoAttributeSet pAttributes)
        {
            if (!String.IsNullOrEmpty(pAttributes.Id) && (pAttributes.Id != Id))
            {
                ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
            }

            // A null or empty Name keeps the current name. Description follows a different rule:
            // an empty string is applied and clears it, and only null means keep.
            if (!String.IsNullOrEmpty(pAttributes.Name) && (Name != pAttributes.Name))
            {
                Name = pAttributes.Name;
            }
            
            if ((pAttributes.Description != null) && (Description != pAttributes.Description))
            {
                Description = pAttributes.Description;
            }
            
            List<AttrValue> tmpAttrValColl = new List<AttrValue>();
            IAttrDef[] tmpAttrDefsColl = Repository.GetObjTypeByName("IceNet.Folders.FolderInfo").GetAttrDefs(true);
            AttrValue[] tmpAttrValList = tmpAttrValColl.ToArray();
            SetAttrValues(tmpAttrValList);
        }
        
        /// <summary>
        /// Builds a new set from the object's current Id, Name and Description. Passing the result
        /// straight back to SetAttributes changes nothing and passes the Id check.
        /// </summary>
        public FolderInfoAttributeSet GetAttributes()
        {
            FolderInfoAttributeSet tmpResult = new FolderInfoAttributeSet();
            GetAttrValues();
            tmpResult.Id = Id;
            tmpResult.Name = Name;
            tmpResult.Description = Description;
            return tmpResult;
        }

        // <event-impl>
        public abstract void AfterCreate();
        /// <summary>
        /// Hooks required by the create and move event interfaces. CFolderInfoImpl uses both to run
        /// its single-folder-info check.
        /// </summary>
        public abstract void AfterMove(IFolder pPreviousFolder);
        // </event-impl>
    }
}
