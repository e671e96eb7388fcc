namespace RaltaDor.IceNet.Core.Database;

/// <summary>
/// One locked object as returned by GetLockEntriesByUser, with its type and folder.
/// </summary>
public struct LockEntry
{
    /// <summary>
    /// The string representation of the object id of the locked object.
    /// </summary>
    public string ObjectId;
    /// <summary>
    /// The name of the locked object.
    /// </summary>
    public string ObjectName;
    /// <summary>
    /// The description of the locked object.
    /// </summary>
    public string ObjectDescription;

    /// <summary>
    /// The string representation of the id of the object type of the locked object.
    /// </summary>
    public string ObjTypeId;
    /// <summary>
    /// The name of the object type of the locked object.
    /// </summary>
    public string ObjTypeName;
    /// <summary>
    /// The display name of the object type of the locked object.
    /// </summary>
    public string ObjTypeDisplayName;

    /// <summary>
    /// The string representation of the id of the folder containing the locked object.
    /// </summary>
    public string FolderId;

    /// <summary>
    /// The name of the user the object is locked by. 
    /// </summary>
    public string ObjectLockedBy;
    /// <summary>
    /// The timestamp when the object was locked.
    /// </summary>
    public DateTime ObjectLockedOn;
}
