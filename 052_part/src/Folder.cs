/*
 * Models one node of an in-process repository's folder tree. Each folder holds its parent link, an
 * ordered list of child folders, its stored objects and an optional list of reserved keys. It
 * keeps the repository's FoldersById and FoldersByKey indexes in step when children are created,
 * keys change or the folder is destroyed. Setters and creation methods run ArgumentGuard checks
 * before changing state, and failures are raised through ModelErrors. Moving and reordering
 * rewrite ChildFolders lists only after checking that the folders involved belong to the same
 * repository and that a folder is not nested into itself. Audit values are set through
 * UpdateCreated and UpdateChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

[DebuggerDisplay("Id:[{Id}], Name:[{Name}]")]
public class Folder : MarshalByRefObject, IRepositoryFolder, IFolder, IXmlFolderCreator, IXmlAuditPropertyUpdater {

  // region folders

  // region ctors

  public Folder(CInProcRepository pRepository, Folder pParent, string id, string name, string descr) {
    FolderId = id;
    FolderName = name;
    FolderDescription = descr;
    // A new folder starts valid, and only Invalidate clears the flag; Destroy calls it as its
    // final step.
    isValid = true;
    Parent = pParent;
    OwnerRepository = pRepository;
  }

  // endregion

  // region props impl

  public IRepository Repository {
    get { return OwnerRepository; }
  }

  public string Id {
    get { return FolderId; }
  }

  public string Name {
    get { return FolderName; }
    set {
      // The value must pass the string, length and RequireInteger guards before it is stored, so a
      // failing guard leaves the old name in place.
      ArgumentGuard.RequireValidString("Name", value, true);

      ArgumentGuard.RequireMaxLength("Name", value, DefaultValues.MaxFolderNameLength);

      ArgumentGuard.RequireInteger("Name", value);

      FolderName = value;
    }
  }

  public string Description {
    get { return FolderDescription; }
    set {
      ArgumentGuard.RequireValidString("Description", value, false);

      ArgumentGuard.RequireMaxLength("Description", value, DefaultValues.MaxDescriptionLength);

      ArgumentGuard.RequireInteger("Description", value);

      FolderDescription = value;
    }
  }

  public IFolder ParentFolder {
    get { return GetParentFolder(); }
  }

  public bool IsValid {
    get { return isValid; }
  }

  public void Invalidate() {
    isValid = false;
  }

  public void Reload() {
  }

  // endregion

  // region audit props impl

  public string CreatedBy {
    get { return CreatedByName; }
  }

  public DateTime CreatedOn {
    get { return CreatedOnValue; }
  }

  public string ChangedBy {
    get { return ChangedByName; }
  }

  public DateTime ChangedOn {
    get { return ChangedOnValue; }
  }

  public bool IsRootFolder {
    // This is a reference comparison with the repository's RootFolder, so only that exact instance
    // reports true.
    get { return this == OwnerRepository.RootFolder; }
  }

  // endregion

  // region object operations impl

  public void Touch() {
  }

  public void Destroy() {
    // The child check comes first, so a folder that still has children throws before any contained
    // object, index entry or parent link is touched.
    if (GetChildFolders().Length != 0)
      ModelErrors.ThrowFolderHasChildren(null, FolderId);

    // destroy all contained objects
    foreach (var contObj in GetObjects())
      if (contObj.IsValid)
        contObj.Destroy();

    // remove from parent 
    Parent.ChildFolders.Remove(this);

    // remove from repository 
    OwnerRepository.FoldersById.Remove(FolderId);

    // remove keys 
    if (Keys != null)
      foreach (string k in Keys)
        OwnerRepository.FoldersByKey.Remove(k);

    // Invalidate runs last, after the folder has left its parent's list and both repository
    // indexes, so IsValid stays true if an earlier step throws.
    Invalidate();
  }

  // endregion

  // region node impl

  public string[] GetKeys() {
    // Returns a new array, so callers cannot change Keys through it. A folder that has never had a
    // key yields an empty array rather than null.
    return Keys == null ? new string[0] : Keys.ToArray();
  }

  public void AddKey(string key) {
    // After validation, the key is checked against the repository-wide FoldersByKey index, so
    // AddKey rejects a key already held by any folder, including this one.
    ArgumentGuard.RequireValidString("key", key, true);

    ArgumentGuard.RequireMaxLength("key", key, DefaultValues.MaxFolderKeyLength);

    ArgumentGuard.RequireInteger("key", key);

    // check duplicate key
    if (OwnerRepository.FoldersByKey.ContainsKey(key))
      ModelErrors.ThrowDuplicateFolderKey(null, key);

    // if not exists then create the internal list of reserved keys
    if (Keys == null)
      Keys = new List<string>();

    // add to repository 
    OwnerRepository.FoldersByKey[key] = this;

    // add to folder internal list
    Keys.Add(key);
  }

  public void DeleteKey(string key) {
    // Keys is created lazily by AddKey, so a null list counts as key not found. The repository
    // index entry is removed only after the folder's own list has confirmed the key.
    ArgumentGuard.RequireValidString("key", key, true);

    // delete key from internal list and check if it actually existed
    if (!(Keys == null ? false : Keys.Remove(key)))
      ModelErrors.ThrowFolderKeyNotFound(null, FolderId, key);

    // remove entry from repository index
    OwnerRepository.FoldersByKey.Remove(key);
  }

  // endregion

  // region folder impl

  public IFolder CreateChild(string name, string description) {
    // A fresh GUID string becomes the child's Id, so this overload does not make the duplicate-Id
    // check done by the other CreateChild.
    string childId = Guid.NewGuid().ToString();

    return CreateChildCore(childId, name, description);
  }

  public IFolder CreateChild(string id, string name, string description) {
    // An explicit Id is checked against FoldersById before any folder is built.
    if (OwnerRepository.FoldersById.ContainsKey(id))
      ModelErrors.ThrowInvalidOperation(null, string.Format("Duplicate folder [ID={0}].", id));

    return CreateChildCore(id, name, description);
  }

  private IFolder CreateChildCore(string childId, string name, string description) {
    // Validation happens before the Folder is created, so a failing guard adds nothing to
    // ChildFolders or FoldersById.
    ArgumentGuard.RequireValidString("name", name, true);
    ArgumentGuard.RequireValidString("description", description, false);

    ArgumentGuard.RequireInteger("name", name);
    ArgumentGuard.RequireInteger("description", description);

    var child = new Folder(OwnerRepository, this, childId, name, description);

    // The child is appended at the end of this folder's ChildFolders and registered by Id in the
    // repository. Its Keys list starts null.
    ChildFolders.Add(child);

    OwnerRepository.FoldersById[childId] = child;

    return child;
  }

  public IFolder GetParentFolder() {
    return Parent;
  }

  public IFolder[] GetChildFolders() {
    return CollectionExtensions.ToArrayOf<Folder, IFolder>(ChildFolders);
  }

  public int GetObjectsCount() {
    return Objects.Count;
  }

  public IObject[] GetObjects() {
    return GetObjects(0);
  }

  public IObject[] GetObjects(int maxCount) {
    // A maxCount of zero or less means no limit. For example, maxCount 3 over five objects returns
    // the first three in list order.
    IEnumerable<StoredObject> search = maxCount <= 0 ? Objects : Objects.Take(maxCount);

    return search.Cast<IObject>().ToArray();
  }

  public IObject[] GetObjects(IObjType pObjType, bool inclSubtypes, int maxCount) {
    ArgumentGuard.RequireNotNull("pObjType", pObjType);
    // The type must belong to this folder's repository before filtering starts.
    OwnerRepository.EnsureObjTypeBelongs(pObjType);

    var result = new List<IObject>();

    foreach (IObject ao in Objects) {
      // With inclSubtypes the match uses IsOf. Otherwise only objects whose ObjType is exactly
      // pObjType are taken.
      if (inclSubtypes ? ao.IsOf(pObjType) : ao.ObjType == pObjType)
        result.Add(ao);

      // The limit is tested after each match is added, so the loop stops as soon as maxCount
      // matches are collected. A maxCount of zero or less scans every object.
      if (maxCount > 0 && result.Count >= maxCount)
        break;
    }

    return result.ToArray();
  }

  public IObject[] GetObjects(string objTypeName, bool inclSubtypes, int maxCount) {
    return GetObjects(OwnerRepository.GetObjTypeByName(objTypeName), inclSubtypes, maxCount);
  }

  public T[] Get<T>(IObjType pObjType, bool inclSubtypes, int maxCount) where T : class, IObject {
    var objects = GetObjects(pObjType, inclSubtypes, maxCount);
    var result = new T[objects.Length];

    for (int i = 0; i < objects.Length; i++) {
      // TryCast writes directly into the result slot. The first object that cannot be cast to T
      // throws, and the error names its Id, its type name and the target type.
      if (!objects[i].TryCast<T>(out result[i]))
        ModelErrors.ThrowInvalidObjectCast(null, objects[i].Id, objects[i].ObjType.Name, typeof(T).FullName);
    }

    return result;
  }

  public T[] Get<T>(string objTypeName, bool inclSubtypes, int maxCount) where T : class, IObject {
    return Get<T>(OwnerRepository.GetObjTypeByName(objTypeName), inclSubtypes, maxCount);
  }

  public void MoveTo(IFolder pFolder) {
    // get current reference before anything has changed!
    var oldParent = Parent;

    ArgumentGuard.RequireNotNull("pFolder", pFolder);
    OwnerRepository.EnsureFolderBelongs(pFolder);

    // An Id equal to this literal on either the target or this folder raises the root-folder error
    // before the nesting check runs.
    if (pFolder.Id == "a.0" || Id == "a.0")
      ModelErrors.ThrowRootFolderOperation(null, "IFolder.MoveTo");

    // The walk starts at the target and climbs its ancestors, so moving a folder into itself or
    // into any of its descendants throws before anything changes.
    EnsureNotMovedIntoSelf(pFolder, pFolder);

    // oldParent was captured before Parent is reassigned below, and it is the only remaining link
    // to the list this folder must leave.
    oldParent.ChildFolders.Remove(this);

    Parent = (Folder)pFolder;
    Parent.ChildFolders.Add(this);
  }

  // prevents the folder to move into itself or in any subfolder recursively
  private void EnsureNotMovedIntoSelf(IFolder current, IFolder target) {
    // Example: moving A into its grandchild C (A, then B, then C) checks C, then B, then A, which
    // equals this and throws. A chain that reaches RootFolder first ends the recursion without
    // error.
    if (current == this)
      ModelErrors.ThrowFolderMoveIntoSelf(null, FolderId, target.Id);
    else if (current == OwnerRepository.RootFolder)
      return;

    EnsureNotMovedIntoSelf(current.ParentFolder, target);
  }

  public void SetChildFolderIndex(IFolder pChildFolder, int index) {
    ArgumentGuard.RequireNotNull("pChildFolder", pChildFolder);

    OwnerRepository.EnsureFolderBelongs(pChildFolder);

    // Valid indexes run from 0 to ChildFolders.Count - 1, so a folder with no children rejects
    // every index.
    if (index < 0 || index > ChildFolders.Count - 1)
      ModelErrors.ThrowFolderIndexOutOfRange(null, FolderId, 0, ChildFolders.Count - 1);

    int srcIdx = ChildFolders.FindIndex(f => f == pChildFolder);

    if (srcIdx < 0)
      ModelErrors.ThrowNotAChildFolder(null, FolderId, pChildFolder.Id);

    // Remove, then insert. With children [A, B, C], moving C to index 0 removes it at 2, leaving
    // [A, B], then inserts it to give [C, A, B]. An index of Count - 1 becomes an append on the
    // shortened list.
    ChildFolders.RemoveAt(srcIdx);
    ChildFolders.Insert(index, (Folder)pChildFolder);
  }

  public void SetChildFolderIndices(IFolder[] aOrderedChildFolders) {
    ArgumentGuard.RequireNotNull("aOrderedChildFolders", aOrderedChildFolders);

    Array.ForEach(aOrderedChildFolders,
      folder => ArgumentGuard.RequireNotNull("aOrderedChildFolders[i]", folder));

    Array.ForEach(aOrderedChildFolders, ValidateChildFolder);

    // The counts must match exactly, so a partial ordering is rejected before any membership
    // checks.
    if (aOrderedChildFolders.Length != ChildFolders.Count)
      ModelErrors.ThrowChildFolderCountMismatch(null, FolderId, aOrderedChildFolders.Length, ChildFolders.Count);

    foreach (IFolder fldr in aOrderedChildFolders) {
      ArgumentGuard.RequireNotNull("aOrderedChildFolders[i]", fldr);
      if (!ChildFolders.Contains((Folder)fldr))
        ModelErrors.ThrowNotAChildFolder(null, FolderId, fldr.Id);
    }

    // Together with the equal-length check, this reverse pass rejects duplicates. For children [A,
    // B], the array [A, A] passes the first loop but fails here because B is missing.
    foreach (var f in ChildFolders)
      if (!Array.Exists(aOrderedChildFolders, o => o == f))
        ModelErrors.ThrowChildFolderMissing(null, FolderId, f.Id);

    // Only after every check passes is ChildFolders replaced by a new list built from the array,
    // so the given order becomes the child order.
    ChildFolders = CollectionExtensions.ConvertInto<IFolder, Folder, List<Folder>>(aOrderedChildFolders, new List<Folder>(),
      folder => (Folder)folder);
  }

  // endregion

  // region IXmlAuditPropertyUpdater impl

  public void UpdateCreated(string createdBy, DateTime createdOn) {
    // Only the name is validated. Any DateTime value is accepted.
    ArgumentGuard.RequireValidString("createdBy", createdBy, true);

    CreatedByName = createdBy;
    CreatedOnValue = createdOn;
  }

  public void UpdateChanged(string changedBy, DateTime changedOn) {
    ArgumentGuard.RequireValidString("changedBy", changedBy, true);

    ChangedByName = changedBy;
    ChangedOnValue = changedOn;
  }

  public void UpdateLocked(string lockedBy, DateTime lockedOn) {
    // Folders keep no lock audit values, so this member raises an invalid-operation error on every
    // call.
    ModelErrors.ThrowInvalidOperation(null,
      "The method [IXmlAuditPropertyUpdater.UpdateLocked] is not available for folders.");
  }

  private void ValidateChildFolder(IFolder folder) {
    OwnerRepository.EnsureFolderBelongs(folder);
  }

  // endregion

  // endregion


  // region fields

  public CInProcRepository OwnerRepository;
  public string FolderId;
  public string FolderName;
  public string FolderDescription;

  // audit props

  public string CreatedByName = "N/N";
  /// <summary>
  /// The audit fields keep these defaults until UpdateCreated or UpdateChanged sets them.
  /// </summary>
  public DateTime CreatedOnValue = DateDefaults.Undefined;
  public string ChangedByName = "N/N";
  public DateTime ChangedOnValue = DateDefaults.Undefined;

  private bool isValid;

  public Folder Parent;
  /// <summary>
  /// This order is the one GetChildFolders returns. SetChildFolderIndex, SetChildFolderIndices and
  /// MoveTo rewrite it.
  /// </summary>
  public List<Folder> ChildFolders = new List<Folder>();
  public List<StoredObject> Objects = new List<StoredObject>();
  /// <summary>
  /// Null until the first AddKey call. DeleteKey and Destroy both handle the null case.
  /// </summary>
  public List<string> Keys;

  // endregion
}
