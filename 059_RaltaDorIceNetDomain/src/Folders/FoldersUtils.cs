/*
 * Static helpers over folders: parent and ancestor lookup by type built on BusinessFolder, a path
 * builder that runs down from a typed ancestor, a subtree clone driven by one database query, and
 * a report of duplicate FolderInfo entries. The clone reads query rows by column index, so it
 * depends on the column order declared in FolderTreeCompleteQuerySpecification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.Folders.Query;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Folders
{
    public class FoldersUtils
    {
        /// <summary>
        /// Checks only the direct parent and returns null when there is no parent or it is not of
        /// folderType. Wrapping pFolder runs the BusinessFolder type check first, which can throw.
        /// </summary>
        public static IFolder FindParentOfType(IFolder pFolder, string folderType, IRepository pRepository)
        {
            var folder = new BusinessFolder(pFolder, pRepository);
            var parentFolder = folder.GetParentFolder();
            if (parentFolder == null || !parentFolder.IsOf(pRepository.GetObjTypeByName(folderType)))
            {
                return null;
            }

            return parentFolder.Folder;
        }

        /// <summary>
        /// Returns the nearest matching ancestor above pFolder, never pFolder itself, or null.
        /// </summary>
        public static IFolder FindAncestorOfType(IFolder pFolder, string folderType, IRepository pRepository)
        {
            IFolder result = null;
            var folder = new BusinessFolder(pFolder, pRepository);

            var ancestor = folder.FindAncestorOfType(pRepository.GetObjTypeByName(folderType));
            if (ancestor != null)
            {
                result = ancestor.Folder;
            }

            return result;
        }

        /// <summary>
        /// Unlike FindAncestorOfType, pFolder itself can be the match, which gives an empty path.
        /// Example: for A (matching) &gt; B &gt; C, starting at C yields "/B/C" with A as the
        /// ancestor. When nothing matches, the partial path is cleared, so an empty string comes
        /// back with a null ancestor.
        /// </summary>
        public static string BuildPathToAncestorOfType(BusinessFolder pFolder, string folderTypeName, out BusinessFolder pAncestorOfType)
        {
            pAncestorOfType = null;
            StringBuilder path = new StringBuilder();

            if (pFolder != null)
            {
                var folderType = pFolder.Repository.GetObjTypeByName(folderTypeName);
                pAncestorOfType = BuildPathToAncestorOfType(pFolder, folderType, path);
                if (pAncestorOfType == null)
                {
                    path.Remove(0, path.Length);
                }
            }

            return path.ToString();

        }

        /// <summary>
        /// Recurses up to the match first and appends on the way back, so names come out top-down;
        /// the matching folder's own name is never appended.
        /// </summary>
        static BusinessFolder BuildPathToAncestorOfType(BusinessFolder pFolder, IObjType folderType, StringBuilder path)
        {
            BusinessFolder parent = null;

            if (pFolder != null)
            {
                if (pFolder.IsOf(folderType))
                {
                    parent = pFolder;
                }
                else
                {
                    parent = BuildPathToAncestorOfType(pFolder.GetParentFolder(), folderType, path);

                    path.Append("/");
                    path.Append(pFolder.FolderName);                    
                }
            }

            return parent;
        }



        /// <summary>
        /// Copies the subtree under pSource into pParent in three passes over the same rows:
        /// folders, then objects, then relationships, so both ends exist before a relationship is
        /// made. A folder or object can appear in several rows, so dictionaries keyed by source id
        /// skip repeats. Returns the copy of pSource.
        /// </summary>
        public static IFolder FastClone(IDatabaseRepository pRepository, IFolder pSource, IFolder pParent, bool cloneFolderAuthorizations, bool cloneObjectAuthorizations, bool copyOutgoingRels)
        {            
            var spec = new FolderTreeCompleteQuerySpecification();
            var parameters = (FolderTreeCompleteQuerySpecification.Parameters)spec.GetParameters();
            parameters.FolderId = pSource.Id;
            var queryResult = (DbTable)pRepository.ExecuteQuery(spec, parameters);

            var folders = new Dictionary<string, IFolder>();
            var objects = new Dictionary<string, IObject>();

            foreach (var row in queryResult.Rows)
            {
                // In the query schema, columns 1, 2, 3, 5 and 7 are FolderId, ParentFolderId,
                // ObjectId, RelationshipId and RelatedObjectId.
                string childFolderId  = (string)row[1];
                string parentFolderId = (string)row[2];
                if (!folders.ContainsKey(childFolderId))
                {
                    var from = pRepository.GetFolder(childFolderId);
                    // The source root is recreated under pParent. Every other folder needs its
                    // parent's copy already in the dictionary, so a parent's row must come before
                    // its children's rows or the lookup throws KeyNotFoundException.
                    var newFolder = (childFolderId == pSource.Id ? pParent : folders[parentFolderId])
                        .CreateChild(from.Name, from.Description);
                        
                    folders.Add(childFolderId, newFolder);

                    if (cloneFolderAuthorizations)
                    {
                        var folderAuthorizations = pRepository.GetAuthorizations(from);
                        foreach (var authorizationEntry in folderAuthorizations)
                        {
                            // Authorizations are copied entry by entry, by party name.
                            pRepository.SetAuthorization(newFolder, authorizationEntry.PartyName, authorizationEntry.Authorization);
                        }
                    }
                }
            }

            foreach (var row in queryResult.Rows)
            {
                string childFolderId = (string)row[1];
                string objId         = (string)row[3];

                // A row with no object, such as the row for an empty folder, adds nothing in this
                // pass.
                if (!string.IsNullOrEmpty(objId) && !objects.ContainsKey(objId))
                {
                    var from = pRepository.GetObject(objId);
                    var toFolder = folders[childFolderId];
                    
                    var newObject = from.CopyTo(toFolder);
                    objects.Add(objId, newObject);

                    if (cloneObjectAuthorizations)
                    {
                        var fromAuthorizations = pRepository.GetAuthorizations(from);
                        foreach (var authorizationEntry in fromAuthorizations)
                        {
                            pRepository.SetAuthorization(newObject, authorizationEntry.PartyName, authorizationEntry.Authorization);
                        }
                    }
                }
            }

            foreach (var row in queryResult.Rows)
            {
                string objId        = (string)row[3];
                string relId        = (string)row[5];
                string relObjId     = (string)row[7];

                if (!string.IsNullOrEmpty(relId))
                {
                    // If the related object lies inside the cloned tree, the relationship links
                    // the two copies. If it lies outside, copyOutgoingRels links the copy to the
                    // original external object; otherwise the relationship is dropped.
                    if (objects.ContainsKey(relObjId))
                    {
                        var from = pRepository.GetRelationship(relId);
                        var toObj = objects[objId];
                        var toObj2 = objects[relObjId];
                        var newRel = from.RelType.CreateRelationship(toObj, toObj2, from.Description);

                        // Attribute values are copied only when the relationship type defines
                        // attributes.
                        if (from.RelType.GetAttrDefs().Length > 0)
                        {
                            newRel.SetAttrValues(from.GetAttrValues());
                        }
                    }
                    else if (copyOutgoingRels)
                    {
                        var from = pRepository.GetRelationship(relId);
                        var toObj = objects[objId];
                        var fromObj2 = pRepository.GetObject(relObjId);
                        var newRel = from.RelType.CreateRelationship(toObj, fromObj2, from.Description);

                        if (from.RelType.GetAttrDefs().Length > 0)
                        {
                            newRel.SetAttrValues(from.GetAttrValues());
                        }
                    }
                }
            }

            return folders[pSource.Id];
        }

        /// <summary>
        /// Each pair holds the FolderId and FolderName columns of the duplicates query.
        /// </summary>
        public static List<Pair<string, string>> GetFolderInfoDuplicates(IDatabaseRepository pRepository)
        {
            var duplicates = new List<Pair<string, string>>();

            var spec = new FindFolderInfoDuplicatesQuerySpecification();
            var parameters = spec.GetParameters();
            var queryResult = (DbTable)pRepository.ExecuteQuery(spec, parameters);
            foreach (var row in queryResult.Rows)
            {
                duplicates.Add(Pair.Make((string)row[0], (string)row[1]));
            }
            return duplicates;
        }
    }
}
