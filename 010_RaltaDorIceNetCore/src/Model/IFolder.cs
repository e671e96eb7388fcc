using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Model;

public interface IFolder
{
    string Id { get; }
    string Name { get; set; }
    string Description { get; set; }
    IFolder ParentFolder { get; }
    bool IsValid { get; }
    void Reload();
    string CreatedBy { get; }
    DateTime CreatedOn { get; }
    string ChangedBy { get; }
    DateTime ChangedOn { get; }
    bool IsRootFolder { get; }
    void Touch();
    void Destroy();
    string[] GetKeys();
    void AddKey(string key);
    void DeleteKey(string key);
    IFolder CreateChild(string name, string description);
    IFolder GetParentFolder();
    IFolder[] GetChildFolders();
    int GetObjectsCount();
    IObject[] GetObjects();
    IObject[] GetObjects(int maxCount);
    IObject[] GetObjects(IObjType pObjType, bool inclSubtypes, int maxCount);
    /// <summary>
    /// Only this overload has defaults, inclSubtypes false and maxCount -1; the IObjType and
    /// generic overloads need both passed.
    /// </summary>
    IObject[] GetObjects(string objTypeName, bool inclSubtypes = false, int maxCount = -1);
    T[] Get<T>(IObjType pObjType, bool inclSubtypes, int maxCount) where T : class, IObject;
    T[] Get<T>(string objTypeName, bool inclSubtypes, int maxCount) where T : class, IObject;
    void MoveTo(IFolder pFolder);
    void SetChildFolderIndex(IFolder pChildFolder, int index);
    /// <summary>
    /// Takes the whole child ordering at once, where SetChildFolderIndex places one child.
    /// </summary>
    void SetChildFolderIndices(IFolder[] aOrderedChildFolders);
}
