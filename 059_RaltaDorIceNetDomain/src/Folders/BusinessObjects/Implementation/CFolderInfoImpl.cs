/*
 * Enforces two rules on folder-info objects. Edits are refused while another user holds the lock.
 * After creation or after a move, the object's folder may hold no other object of the folder-info
 * type.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects.Implementation
{
    public class CFolderInfoImpl : CFolderInfoImplBase, IFolderInfo
    {
        public CFolderInfoImpl(IRepository pRepository, IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }
        
        /// <summary>
        /// The check passes when LockedBy is null or empty, or when it equals the given name
        /// exactly under a case-sensitive Equals. For example, LockedBy "a" with caller "A" throws.
        /// </summary>
        public void CheckLock(string iceNetUserName)
        {
            if (!String.IsNullOrEmpty(LockedBy) && !LockedBy.Equals(iceNetUserName))
            {
                throw new ApplicationException("Cannot edit Folder LockedBy other user");
            }
        }
        
        public override void AfterCreate()
        {
            EnsureSingleFolderInfo();
        }

        public override void AfterMove(IFolder pPreviousFolder)
        {
            EnsureSingleFolderInfo();
        }

        /// <summary>
        /// Lists the folder's objects of the folder-info type and throws if any of them has an Id
        /// other than this object's Id. This object appearing in its own list is allowed. Any
        /// second one makes AfterCreate or AfterMove throw.
        /// </summary>
        private void EnsureSingleFolderInfo()
        {
            IObject[] tmpObjColl = this.Folder.GetObjects(Repository.GetObjTypeByName("IceNet.Folders.FolderInfo"), true, -1);
            if (Array.Exists(tmpObjColl, delegate (IObject item) { return (item.Id != this.Id); }))
            {
                throw new ApplicationException(String.Format("Folder [ID={0}] must not contain more than one FolderInfo object.", Folder.Id));
            }
        }
        
    }    
}
