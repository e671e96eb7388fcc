/*
 * Extension methods over the repository model: they look up subtypes through the core utilities,
 * resolve an object's folder id and repository, collect typed objects over a range of folders,
 * create attribute definitions, set typed relationship attribute values and test whether an object
 * has relationships of a type. GetRepository is shared by both IsConnected overloads, which choose
 * their path by its result. A database repository is asked with a one-row expand query, while any
 * other repository is answered by loading the object's relationships of that type and checking
 * whether there are any.
 */
using System;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Sdk.Utils
{
  public static class ModelExtensions
  {
    /// <summary>
    /// All subtypes of the type, recursively (the type itself not included); abstract types only
    /// when collectAbstractTypes is true. The core's ModelUtils.GetAllSubtypes as an extension.
    /// </summary>
    public static System.Collections.Generic.ICollection<IObjType> GetAllSubtypes(this IObjType pObjType, bool collectAbstractTypes = true)
    {
      return CoreImpl.Utils.ModelUtils.GetAllSubtypes(pObjType, collectAbstractTypes);
    }

    // works also if pObject is a TransientObject
    public static string GetFolderId(this IObject pObject)
    {
      ExceptionUtils.CheckParamNotNull("pObject", pObject);

      string folderId = null;

      // The type test below is made on the result of Cast<IObject>(), not on the reference passed
      // in.
      pObject = pObject.Cast<IObject>();
      if (pObject is TransientObject)
      {
        // Transient objects give their folder id through TxFolderId; every other object is read
        // through its Folder.
        folderId = ((TransientObject) pObject).TxFolderId;
      }
      else
      {
        folderId = pObject.Folder.Id;
      }
      return folderId;
    }

    /// <summary>
    /// The objects of a type (and its subtypes) in a folder's range, cast to T: the folder alone (Folder), the folder
    /// and its subfolders (FolderTree, ChildFolders: the subfolders only), or every folder of the repository (the others).
    /// </summary>
    public static T[] Get<T>(this IFolder pFolder, IObjType pObjType, bool inclSubtypes, FindRange range) where T : class, IObject
    {
      ExceptionUtils.CheckParamNotNull("pFolder", pFolder);
      var result = new System.Collections.Generic.List<T>();
      var folders = new System.Collections.Generic.Queue<IFolder>();
      IFolder start = pFolder;
      // Any range other than these three first climbs to the root folder, so the walk below covers
      // the whole repository.
      if (range != FindRange.Folder && range != FindRange.FolderTree && range != FindRange.ChildFolders)
      {
        while (!start.IsRootFolder)
        {
          start = start.ParentFolder;
        }
      }
      if (range == FindRange.ChildFolders)
      {
        // ChildFolders seeds the queue with the immediate children, so the start folder's own
        // objects are skipped. With A holding B and C, and B holding D: Folder reads A, FolderTree
        // reads A, B, C and D, and ChildFolders reads B, C and D.
        Array.ForEach(start.GetChildFolders(), folders.Enqueue);
      }
      else
      {
        folders.Enqueue(start);
      }
      // Breadth-first walk: each dequeued folder adds its objects, then its children join the end
      // of the queue.
      while (folders.Count > 0)
      {
        IFolder folder = folders.Dequeue();
        result.AddRange(folder.Get<T>(pObjType, inclSubtypes, -1));
        // For Folder nothing is enqueued, so the loop runs once on the start folder.
        if (range != FindRange.Folder)
        {
          Array.ForEach(folder.GetChildFolders(), folders.Enqueue);
        }
      }
      return result.ToArray();
    }

    /// <summary>
    /// Creates an attribute definition with an empty description and the given storage type.
    /// </summary>
    public static IAttrDef CreateAttrDef(this IObjType pObjType, string name, string displayName, IAttrType pAttrType, AttrStorageType storageType)
    {
      IAttrDef pAttrDef = pObjType.CreateAttrDef(name, displayName, "", pAttrType);
      // The storage type is assigned after creation, on the definition that the core call
      // returned.
      pAttrDef.StorageType = storageType;
      return pAttrDef;
    }

    public static IRepository GetRepository(this IObject pObject)
    {
      ExceptionUtils.CheckParamNotNull("pObject", pObject);

      IRepository theRepository = null;
      pObject = pObject.Cast<IObject>();
      // Only IObjectImpl exposes the repository; for any other implementation an error is logged
      // and null is returned.
      if (pObject is IObjectImpl)
      {
        theRepository = ((IObjectImpl)pObject).Repository;
      }
      else
      {
        LoggingUtils.GetLogger("ic.sk.ut").Error("ModelExtensions.GetRepository(...): unknown IObject implementation.");
      }
      return theRepository;
    }


    // Typed setters of relationship attribute values: each hands the value to SetAttrValue in the
    // CLR type the repository stores for the attribute (long, double, DateTime, bool, string); a
    // null value unassigns the attribute.

    public static void SetStringAttrValue(this IRelationship pRelationship, IRelAttrDef pAttrDef, string value)
    {
      pRelationship.SetAttrValue(pAttrDef, value);
    }

    public static void SetIntAttrValue(this IRelationship pRelationship, IRelAttrDef pAttrDef, int? value)
    {
      // The int is widened to long, because long is the type stored for integer attributes; 5 goes
      // in as 5L.
      pRelationship.SetAttrValue(pAttrDef, value.HasValue ? (object)(long)value.Value : null);
    }

    public static void SetLongAttrValue(this IRelationship pRelationship, IRelAttrDef pAttrDef, long? value)
    {
      pRelationship.SetAttrValue(pAttrDef, value.HasValue ? value.Value : null);
    }

    public static void SetOIDAttrValue(this IRelationship pRelationship, IRelAttrDef pAttrDef, int? value)
    {
      // OID values go through the int setter and are therefore stored as long as well.
      SetIntAttrValue(pRelationship, pAttrDef, value);
    }

    public static void SetDecimalAttrValue(this IRelationship pRelationship, IRelAttrDef pAttrDef, decimal? value)
    {
      // Decimals are stored as double, so values with more significant digits than a double holds
      // come back rounded.
      pRelationship.SetAttrValue(pAttrDef, value.HasValue ? (object)(double)value.Value : null);
    }

    public static void SetFloatAttrValue(this IRelationship pRelationship, IRelAttrDef pAttrDef, float? value)
    {
      // A float is widened to double before it is stored.
      pRelationship.SetAttrValue(pAttrDef, value.HasValue ? (object)(double)value.Value : null);
    }

    public static void SetDoubleAttrValue(this IRelationship pRelationship, IRelAttrDef pAttrDef, double? value)
    {
      pRelationship.SetAttrValue(pAttrDef, value.HasValue ? value.Value : null);
    }

    /// <summary>
    /// Stores the date part only.
    /// </summary>
    public static void SetDateAttrValue(this IRelationship pRelationship, IRelAttrDef pAttrDef, DateTime? value)
    {
      // The time of day is cut off and set to midnight, while the Kind of the value is kept.
      pRelationship.SetAttrValue(pAttrDef, value.HasValue ? value.Value.Date : null);
    }

    public static void SetTimeAttrValue(this IRelationship pRelationship, IRelAttrDef pAttrDef, DateTime? value)
    {
      // Unlike the date setter, the full DateTime value is kept here.
      pRelationship.SetAttrValue(pAttrDef, value.HasValue ? value.Value : null);
    }

    public static void SetDateTimeAttrValue(this IRelationship pRelationship, IRelAttrDef pAttrDef, DateTime? value)
    {
      pRelationship.SetAttrValue(pAttrDef, value.HasValue ? value.Value : null);
    }

    public static void SetBoolAttrValue(this IRelationship pRelationship, IRelAttrDef pAttrDef, bool? value)
    {
      pRelationship.SetAttrValue(pAttrDef, value.HasValue ? value.Value : null);
    }

    public static bool IsConnected(this IObject pObject, string relTypeName, RelDirection relDirection)
    {
      // The relationship type is resolved by name in the object's repository, and the check is
      // then left to the IRelType overload.
      IRelType relType = pObject.GetRepository().GetRelTypeByName(relTypeName);
      return IsConnected(pObject, relType, relDirection);
    }

    public static bool IsConnected(this IObject pObject, IRelType pRelType, RelDirection relDirection)
    {
      IRepository theRepo = pObject.GetRepository();
      // Optimierung für DB Repository
      if (theRepo is IDatabaseRepository)
      {
        IDatabaseRepository theDbRepo = ((IDatabaseRepository)theRepo);

        // One expand step from the anchor object along the relationship type in the given
        // direction, returning the Id of each related object.
        ExpandQuerySpecification qSpec = IceNetSdk.CreateExpandQuerySpecification();
        qSpec.Name = "ModelExtensions_IsReferenced";
        qSpec.AnchorType = ExpandAnchorType.Any;
        qSpec.Steps.Add(new ExpandStep());
        qSpec.Steps[0].RelTypeName = pRelType.Name;
        qSpec.Steps[0].RelDirection = relDirection;
        qSpec.Fields.Add(new ExpandField());
        qSpec.Fields[0].Name = "RelatedId";
        qSpec.Fields[0].StepRefIndex = 0;
        qSpec.Fields[0].ItemType = ExpandItemType.Object;
        qSpec.Fields[0].FieldType = ExpandFieldType.Id;

        ExpandQueryParameters qParams = (ExpandQueryParameters)qSpec.GetParameters();

        qParams.AnchorObjectId = pObject.Id;
        // Only existence matters, so the query stops after one row.
        qParams.MaxResults = 1;
        // The query result is cast to DbTable, and any row means at least one relationship exists.
        return ((DbTable)theDbRepo.ExecuteQuery(qSpec, qParams)).Rows.Count > 0;
      }
      else
      {
        // For other repositories, the object's relationships of this type in this direction are
        // loaded and counted.
        return pObject.GetRelationships(pRelType, relDirection).Length != 0;
      }


    }

  }
}
