/*
 * Presents a fixed, read-only annotations folder whose contents are annotation records read from
 * the repository's database. Its identity, audit fields and hierarchy are constants: it has no
 * parent, no children and no keys, and most mutating members throw a not-supported error. The
 * listing methods query the database for annotation records, optionally keep only the first few,
 * and turn each record into an object through the repository. The generic Get methods build on the
 * type-filtered listing and cast each result to the requested type.
 */
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Data;
using System.Linq;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    [System.Diagnostics.DebuggerDisplay("Id:[{Id}], Name:[{Name}]")]
    public class CAnnFolderImpl : aqdjtr, IFolder
    {
        /// <summary>
        /// Explicit aqdjtr members: the repository is handed out as is, and the three operations
        /// throw not-supported.
        /// </summary>
        aqdjtv aqdjtr.wftpci => m_pRepository;
        void aqdjtr.wiwjis() => ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
        void aqdjtr.wiwjit(aqdjtr pFolder) => ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
        void aqdjtr.wiwjiu(aqdjtr pFolder) => ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
        private readonly aqdjtv m_pRepository;

        public CAnnFolderImpl(aqdjtv pRepository) => m_pRepository = pRepository;

        #region IFolder
        /// <summary>
        /// Constant identifier not read from the database, so every instance reports the same Id.
        /// </summary>
        public string Id => "a.0";

        public string Name
        {
            get => "Annotations";
            set => ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
        }

        public string Description
        {
            get => "";
            set => ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
        }

        public bool IsValid => true;

        public void Commit() => ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());

        /// <summary>
        /// Nothing to refresh, because every property is a constant or computed on each call.
        /// </summary>
        public void Reload() { }

        public string CreatedBy => "Administrator";

        /// <summary>
        /// No stored audit record exists, so both timestamps report the minimum UTC value.
        /// </summary>
        public DateTime CreatedOn => DateTimeExtensions.MIN_UTC_VALUE;

        public string ChangedBy => "Administrator";

        public DateTime ChangedOn => DateTimeExtensions.MIN_UTC_VALUE;

        public IFolder ParentFolder => GetParentFolder();

        public bool IsRootFolder => false;

        public void Touch() => ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());

        public void Destroy() => ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());

        public string[] GetKeys() => new string[0];

        public void AddKey(string key) => ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());

        public void DeleteKey(string key) => ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());

        public IFolder CreateChild(string name, string description)
        {
            ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
            return null;
        }

        /// <summary>
        /// Always null, so ParentFolder is null even though IsRootFolder is false.
        /// </summary>
        public IFolder GetParentFolder() => null;

        public IFolder[] GetChildFolders() => new IFolder[0];

        /// <summary>
        /// Unlike the not-supported members, these two throw an internal error with a fixed
        /// message.
        /// </summary>
        public void NotifyAddChildFolder(aqdjtr pFolder) => ExceptionFactory.ThrowInternalError(null, "NotifyAddChildFolder must not be called on CAnnFolderImpl instances.");

        public void NotifyRemoveChildFolder(aqdjtr pFolder) => ExceptionFactory.ThrowInternalError(null, "NotifyRemoveChildFolder must not be called on CAnnFolderImpl instances.");

        /// <summary>
        /// Counting goes through the unlimited listing, so it runs the full query and converts
        /// every record just to read the length.
        /// </summary>
        public int GetObjectsCount() => GetObjects().Length;

        public IObject[] GetObjects() => GetObjects(0);

        /// <summary>
        /// A maxCount of zero or less means no limit. Runtime exceptions pass through unchanged,
        /// database implementation errors go to LogAndThrow, and anything else is wrapped.
        /// </summary>
        public IObject[] GetObjects(int maxCount)
        {
            IObject[] pObjects = null;
            try
            {
                ((IDatabaseRepository)Repository).Database.AnnotationGetList(null, false, default(AnnotationTargetType), null, null, out AnnotationRecord[] aDBAnnotationRecords);
                // With maxCount 3 and ten records, only the first three in database order are
                // converted.
                if (maxCount > 0)
                {
                    aDBAnnotationRecords = aDBAnnotationRecords.Take(maxCount).ToArray();
                }
                pObjects = aDBAnnotationRecords.Select(RecordToObject).ToArray();
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                // Caught ahead of the general branch so runtime exceptions are not wrapped a
                // second time.
                throw;
            }
            catch (DatabaseImplException e)
            {
                // If LogAndThrow returns without throwing, this method returns null
                // rather than an empty array.
                CCheckImpl.LogAndThrow(e);
            }
            catch (Exception e)
            {
                throw ExceptionFactory.Wrap(e);
            }
            return pObjects;
        }

        public IObject[] GetObjects(IObjType pObjType, bool inclSubtypes, int maxCount)
        {
            // The null and repository checks run before the try, so their exceptions leave
            // unwrapped.
            CCheckImpl.CheckParamNotNull("pObjType", pObjType);
            Repository.CheckMatchingRepository(pObjType);
            IObject[] pObjects = null;
            try
            {
                ((IDatabaseRepository)Repository).Database.AnnotationGetList(pObjType.Id, inclSubtypes, default(AnnotationTargetType), null, null, out AnnotationRecord[] aDBAnnotationRecords);
                if (maxCount > 0)
                {
                    aDBAnnotationRecords = aDBAnnotationRecords.Take(maxCount).ToArray();
                }
                pObjects = aDBAnnotationRecords.Select(TypedRecordToObject).ToArray();
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
            }
            catch (Exception e)
            {
                throw ExceptionFactory.Wrap(e);
            }
            return pObjects;
        }

        /// <summary>
        /// The name is resolved through the repository first, and the resulting type then goes
        /// through the same checks as a direct type argument.
        /// </summary>
        public IObject[] GetObjects(string objTypeName, bool inclSubtypes, int maxCount) => GetObjects(((IRepository)m_pRepository).GetObjTypeByName(objTypeName), inclSubtypes, maxCount);

        public T[] Get<T>(IObjType pObjType, bool inclSubtypes, int maxCount) where T : class, IObject
        {
            try
            {
                IObject[] objects = GetObjects(pObjType, inclSubtypes, maxCount);
                T[] castObjects = new T[objects.Length];
                for (var i = 0; i < objects.Length; i++)
                {
                    // The first object that fails the cast raises an invalid-cast error naming its
                    // Id, its type name and the target type, so no partial array is returned.
                    if (!objects[i].TryCast(out T castObject))
                    {
                        ExceptionFactory.ThrowInvalidCast(null, objects[i].Id, objects[i].ObjType.Name, typeof(T).FullName);
                    }
                    castObjects[i] = castObject;
                }
                return castObjects;
            }
            catch (RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                // Rethrowing makes this branch end in an exception even if LogAndThrow returns,
                // since there is no result to hand back here.
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionFactory.Wrap(e);
            }
        }

        public T[] Get<T>(string objTypeName, bool inclSubtypes, int maxCount) where T : class, IObject => this.Get<T>(((IRepository)m_pRepository).GetObjTypeByName(objTypeName), inclSubtypes, maxCount);

        public void MoveTo(IFolder pFolder) => ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());

        public void SetChildFolderIndex(IFolder pChildFolder, int index) => ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());

        public void SetChildFolderIndices(IFolder[] aOrderedChildFolders) => ExceptionFactory.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
        #endregion

        public aqdjtv Repository => m_pRepository;

        /// <summary>
        /// Both converters make the same repository lookup; the typed and untyped paths differ only
        /// in the query they run.
        /// </summary>
        private IObject RecordToObject(AnnotationRecord record)
        {
            return Repository.GetObject(record);
        }

        private IObject TypedRecordToObject(AnnotationRecord record)
        {
            return Repository.GetObject(record);
        }
    }
}
