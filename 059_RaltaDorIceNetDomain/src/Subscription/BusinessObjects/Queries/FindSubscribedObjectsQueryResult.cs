/*
 * Holds one row of a subscribed-objects lookup as public string fields: the object's name,
 * description and id, its folder id, name and path, its type fields, and RelId.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Queries
{
    public class FindSubscribedObjectsQueryResult
    {
        /// <summary>
        /// Every field starts null, so a consumer must treat unassigned fields as absent.
        /// </summary>
        public string Name = null;
        public string Description = null;
        public string Id = null;
        public string FolderId = null;
        public string FolderName = null;
        public string FolderPath = null;
        public string ObjType = null;
        public string ObjTypeId = null;
        public string ObjTypeDisplName = null;
        public string RelId = null;
    }
}
