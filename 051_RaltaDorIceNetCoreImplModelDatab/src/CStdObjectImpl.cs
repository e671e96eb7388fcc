/*
 * Holds one stored business object in memory and routes its reads and writes through its object
 * type. ObjTypeImpl.yempfr receives the database calls, ObjTypeImpl.yempfs serves as the
 * repository and implementation registry, and ObjTypeImpl.yempfp decides through CheckWriteAccess
 * whether changes are allowed. Name, description, audit stamps and lock data are cached in fields
 * and refreshed from the database after each change. Relationships and attributes are delegated to
 * an ObjectRelationships and a CStdAttrMgrImpl created in the constructor. Interface
 * implementations and event listeners are built on demand from registry factories and kept in
 * three lazily created dictionaries, which ChangeObjType clears. Update, move, copy and destroy
 * notify listeners at fixed points, and Destroy ends with Invalidate, after which the instance
 * must not be used.
 */
using RaltaDor.IceNet.CoreImpl.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Model.Database {

    /// <summary>
    /// Base class for all built-in business object implementations.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Type:[{ObjType.Name}], Id:[{Id}], Name:[{Name}]")]
    public class CStdObjectImpl : aqdjtp, CObjectImpl, IBaseObject, IBlobObject {
        /// <summary>
        /// The explicit aqdjtp members forward to this class: nksgpc returns the cached m_objType,
        /// vpclpd is GetEventImpls, and vpclpe and vpclpf add or remove a cached relationship in
        /// m_oRelMgr, exactly as IncRef and DecRef do.
        /// </summary>
        aqdjtm aqdjtp.nksgpc => m_objType;
        public List<T> vpclpd<T>() where T : IObjectEventImpl => GetEventImpls<T>();
        void aqdjtp.vpclpe(aqdjtq pRel, Direction dir) => m_oRelMgr.AddCachedRelationship(pRel, dir);
        void aqdjtp.vpclpf(aqdjtq pRel, Direction dir) => m_oRelMgr.RemoveCachedRelationship(pRel, dir);
        #region Private data...

        /// <summary>
        /// One logger is shared by all instances, and only LogDebug reads it.
        /// </summary>
        private static readonly ILogger s_log = qwqhmi.semqkr("ic.md");

        private string m_strId;                      // Identity of the object.
        private string m_strName;                    // Name of the business object instance. Do not use Name directly! Always use the Name property (may be overridden in derived classes).
        private string m_strDescription;             // Description of the business object instance. Do not use Description directly! Always use the Description property (may be overridden in derived classes).
        private bool m_bValid;       // Object life cycle flag, indicates wether this instance if valid.
        private string m_strCreatedBy;                  // Name of the user who created the object.
        private DateTime m_dtCreatedOn;                // Date when the object was created.
        private string m_strChangedBy;               // Name of the user who changed the object meta data.
        private DateTime m_dtChangedOn;             // Date when the object meta data were changed.
        private string m_strLockedBy;                // Name of the user who locked the object.
        private DateTime m_dtLockedOn;              // Date when the object was locked.
        private aqdjtm m_objType;              // Object type instance; caching that is performed here, DO NOT access any retriever methods of the class itself.
        private string m_folderId;                   // Id of the parent folder.
        private aqdjtr m_folder;                // Folder instance of the business object instance; caching that is perfomed here, therefore ALWAYS use the Folder accessor.
        private ObjectRelationships m_oRelMgr;                     // Takes care of all business object instance to business object instance relationships.
        private CStdAttrMgrImpl m_oAttrMgr;                   // Takes care of all kind of attributes of the IObjectImpl.
        private IDictionary m_myInterfaces = null; // Provides access to business object interfaces with caching.
        private IDictionary m_myBaseTypeInterfaces = null; // Provides access to business object implementations of base types with caching.
        /// <summary>
        /// Holds event listener lists keyed by the requested event interface Type, each value a
        /// List of that type. GetEventImpls builds it lazily, and ChangeObjType clears it so that
        /// listeners created for the old type are not reused.
        /// </summary>
        private IDictionary m_eventsByType = null;

        #endregion

        #region Construction...

        /// <summary>
        /// Takes the values of an already loaded object record and makes no database call. The
        /// instance starts valid, the folder stays unresolved until GetFolder is first called, and
        /// the three caches stay null until first use.
        /// </summary>
        public CStdObjectImpl(aqdjtm pObjType,
                              string folderId,
                              string id,
                              string name,
                              string description,
                              string createdBy,
                              DateTime createdOn,
                              string changedBy,
                              DateTime changedOn,
                              string lockedBy,
                              DateTime lockedOn) {
            m_strId = id;
            m_strName = name;
            m_strDescription = description;
            m_bValid = true;
            m_objType = pObjType;
            m_folderId = folderId;
            m_strCreatedBy = createdBy;
            m_dtCreatedOn = createdOn;
            m_strChangedBy = changedBy;
            m_dtChangedOn = changedOn;
            m_strLockedBy = lockedBy;
            m_dtLockedOn = lockedOn;

            // Both managers receive this instance and live until Invalidate drops them. The
            // relationship and attribute members below only forward to them.
            m_oRelMgr = new ObjectRelationships(this);
            m_oAttrMgr = new CStdAttrMgrImpl(this);
        }

        #endregion

        /// <summary>
        /// Call this method when the object is freed. It must not be accessed afterwards.
        /// </summary>
        public void Invalidate() {
            // IsValid turns false first. Release is called on the relationship manager while the
            // reference still exists, and the field is cleared afterwards. Once m_objType is null,
            // ObjTypeImpl and Repository return null, so a member that reaches the database
            // through them fails with a NullReferenceException.
            m_bValid = false;
            m_oRelMgr.Release();

            m_objType = null;
            m_folder = null;
            m_oRelMgr = null;
            m_oAttrMgr = null;
            m_myInterfaces = null;
            m_myBaseTypeInterfaces = null;
        }

        #region IObjectImpl implementation

        #region IObject implementation
        /// <summary>
        /// For a description see <see cref="IObject.Id" />.
        /// </summary>
        public string Id {
            get {
                return (this.m_strId);
            }
        }

        /// <summary>
        /// For a description see <see cref="IObject.Name" />.
        /// </summary>
        public string Name {
            get { return this.m_strName; }
            set {
                // Passes the unchanged description, so only the name differs. Validation,
                // BeforeUpdate listeners, the database write and the refresh of the change stamps
                // all happen inside. An exception raised before the database write leaves
                // m_strName unchanged and skips the log line below.
                UpdateNameAndDescription(value, m_strDescription); // Could raise an exception

                // The DCL-1000 message goes to qwqhkg.jmevbd only after the update returned. The
                // acting user is read from UpdateContext, and the cast means Repository must be an
                // IDatabaseRepository for this line to succeed.
                qwqhkg.jmevbd("DCL-1000: Object [ID={0}] of type [Name={1}]: set name to [{2}] by user [Name={3}].", m_strId, m_objType.Name, value, ((IDatabaseRepository)Repository).UpdateContext.UserName);
            }
        }

        /// <summary>
        /// For a description see <see cref="IObject.Description" />.
        /// </summary>
        public string Description {
            get { return (this.m_strDescription); }
            set {
                // Mirrors the Name setter: the current name is passed back unchanged, so a
                // description-only change runs the same validation and listener path.
                UpdateNameAndDescription(m_strName, value); // Could raise an exception

                qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: set description to [{3}] by user [Name={4}].", m_strId, m_strName, m_objType.Name, value, ((IDatabaseRepository)Repository).UpdateContext.UserName);
            }
        }

        /// <summary>
        /// For a description see <see cref="IObject.ObjType" />.
        /// </summary>
        public IObjType ObjType {
            get {
                return this.GetObjType();
            }
        }

        /// <summary>
        /// For a description see <see cref="IObject.Folder" />.
        /// </summary>
        public IFolder Folder {
            // Goes through GetFolder, so the first read may load the folder from the repository.
            get {
                return this.GetFolder();
            }
        }

        /// <summary>
        /// For a description see <see cref="IObject.IsValid" />.
        /// </summary>
        public bool IsValid {
            // True from construction until Invalidate, which Destroy calls only after a successful
            // delete.
            get { return m_bValid; }
        }

        /// <summary>
        /// For a description see <see cref="IObject.Reload" />.
        /// </summary>
        public void Reload() {
            // Refreshes the cached record fields in place. The object type, folder and the
            // interface and event caches are kept as they are.
            try {
                bool isLocal;
                ObjectRecord oObjectRecord;

                // Objects bridged to SQL are looked up through the SQL bridge; all others go
                // to the database.
                if(ObjTypeImpl.yempfs.SqlBridge.IsBridgedId(m_strId)) {
                    // For bridged ids the SQL bridge fills the record, and its return value is
                    // taken as the local flag. ObjectGetDetails reports that flag through an out
                    // parameter instead.
                    isLocal = ObjTypeImpl.yempfs.SqlBridge.GetObject(ObjTypeImpl.yempfs, m_strId, out oObjectRecord);
                } else {
                    ObjTypeImpl.yempfr.ObjectGetDetails(m_strId, out isLocal, out oObjectRecord);
                }

                // A record that is not local is treated as missing, so Reload raises
                // object-not-found instead of copying its values.
                if(!isLocal) {
                    ExceptionFactory.ThrowObjectNotFound(null, m_strId);
                }

                m_strName = oObjectRecord.Name;
                m_strDescription = oObjectRecord.Description;

                m_strCreatedBy = oObjectRecord.CreatedBy;
                m_dtCreatedOn = oObjectRecord.CreatedOn;
                m_strChangedBy = oObjectRecord.ChangedBy;
                m_dtChangedOn = oObjectRecord.ChangedOn;
                m_strLockedBy = oObjectRecord.LockedBy;
                m_dtLockedOn = oObjectRecord.LockedOn;

                // The attribute manager is disposed but kept in m_oAttrMgr, so later attribute
                // calls go to the same instance; ChangeObjType does the same after a type switch.
                m_oAttrMgr.Dispose();
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionFactory.ThrowObjectNotFound(ex, m_strId));
                ImplHelper.ThrowDatabaseError(ex);
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }

        /// <summary>
        /// For a description see <see cref="IObject.IsOf(IObjType)" />.
        /// </summary>
        public bool IsOf(IObjType pObjType) {
            // The null check and the repository match both run before any comparison, so a type
            // from another repository is rejected instead of being compared by id.
            ImplHelper.CheckNotNull("pObjType", pObjType);

            ObjTypeImpl.yempfs.CheckMatchingRepository(pObjType);

            // Example: for an object of type B, where B is a subtype of A, IsOf(B) is true by id
            // equality and IsOf(A) is true through IsSubtypeOf. IsOf(C) for an unrelated C is
            // false.
            return (m_objType.Id == pObjType.Id) || m_objType.IsSubtypeOf(pObjType);
        }

        /// <summary>
        /// For a description see <see cref="IObject.IsOf(string)" />.
        /// </summary>
        public bool IsOf(string objTypeName) {
            ImplHelper.CheckString("objTypeName", objTypeName, true);

            // The name is first resolved through the repository, and the result then goes through
            // the same repository and subtype checks as the overload above.
            return IsOf(Repository.GetObjTypeByName(objTypeName));
        }

        /// <summary>
        /// Returns the list of implementation objects that must be triggered for an event of type T.
        /// The list is cached per event type.
        /// </summary>
        /// <typeparam name="T">The object event type.</typeparam>
        public List<T> GetEventImpls<T>() where T : IObjectEventImpl {
            List<T> lstResults = null;
            Type desiredType = typeof(T);

            // lookup ...
            if(m_eventsByType != null) {
                // A cached entry is cast back to List<T>. This works because the entry for
                // typeof(T) is only ever written by this method, as a List<T>.
                lstResults = (List<T>)m_eventsByType[desiredType];
            }

            if(lstResults == null) {
                // On a miss, the registry lists the factories registered for the current object
                // type and the event interface. A null list leaves lstResults null.
                List<qwqhkr<IObjectImplFactory, string>> implFactories = ObjTypeImpl.yempfs.ImplRegistry.GetObjectImplFactories(ObjType, desiredType);
                if(implFactories != null) {
                    lstResults = new List<T>(implFactories.Count);
                    for(int i = 0; i < implFactories.Count; i++) {
                        // Each factory creates a new listener for this object and its repository.
                        // The listener must implement T, or the lookup fails with an
                        // invalid-interface error that names both types.
                        IObject oEventListener = implFactories[i].First.CreateObject(Repository, this);

                        if(!desiredType.IsInstanceOfType(oEventListener)) {
                            ExceptionFactory.ThrowInvalidInterfaceImpl(null, Id, ObjType.Name, desiredType.FullName, oEventListener.GetType().FullName);
                        }

                        lstResults.Add((T)oEventListener);
                    }
                }

                // The dictionary is created only when there is a list to store. Once it exists, a
                // null result is stored as well, and lookup treats a null entry as a miss, so the
                // registry is asked again next time. Example: if no event type has listeners, the
                // dictionary is never created and every call consults the registry.
                if(m_eventsByType == null && lstResults != null) {
                    m_eventsByType = new HybridDictionary();
                }
                if(m_eventsByType != null) {
                    m_eventsByType[desiredType] = lstResults;
                }
            }

            // ... and go.
            return lstResults;
        }

        /// <summary>
        /// Runs the cached listeners for EventImpl with the same args. Example: for listeners
        /// listed as A, B, C, FifoOrder runs A, B, C and any other order value runs C, B, A. With
        /// no listeners nothing runs.
        /// </summary>
        public void TriggerEvent<EventImpl, EventArgs>(EventArgs args, ObjectEventOrder order)
          where EventImpl : ICustomObjectEventImpl<EventArgs> {
            List<EventImpl> oEvents = this.GetEventImpls<EventImpl>();

            if(oEvents != null) {
                if(order == ObjectEventOrder.FifoOrder) {
                    for(int i = 0; i < oEvents.Count; i++) {
                        oEvents[i].Execute(args);
                    }
                } else {
                    for(int i = oEvents.Count - 1; i >= 0; i--) {
                        oEvents[i].Execute(args);
                    }
                }
            }
        }

        /// <summary>
        /// For a description see <see cref="IObject.QueryInterface(Type)" />.
        /// </summary>
        public IObject QueryInterface(Type pInterfaceType) {
            ImplHelper.CheckNotNull("pInterfaceType", pInterfaceType);

            IObject ret = null;

            // A request for IObject itself is answered with this and never cached. Other types are
            // looked up in m_myInterfaces, keyed by the requested Type.
            if(pInterfaceType == typeof(IObject)) {
                ret = this;
            } else if(m_myInterfaces != null) {
                ret = (IObject)m_myInterfaces[pInterfaceType];
            }

            if(ret == null) {
                // On a miss, the registry chooses a factory from this object and the interface
                // type. No factory means a null result, which TryCast reports as false.
                IObjectImplFactory implFactory = ObjTypeImpl.yempfs.ImplRegistry.GetObjectImplFactory(this, pInterfaceType);
                if(implFactory != null) {
                    ret = implFactory.CreateObject(Repository, this);
                }

                // Follows the same lazy rule as GetEventImpls: the dictionary is built only for a
                // non-null result, and a stored null counts as a miss on the next request.
                if(m_myInterfaces == null && ret != null) {
                    m_myInterfaces = new HybridDictionary();
                }
                if(m_myInterfaces != null) {
                    m_myInterfaces[pInterfaceType] = ret;
                }
            }

            // The type check runs on cached and new results alike, so a factory that produces the
            // wrong type fails on every request, not only the first.
            if(ret != null && !pInterfaceType.IsInstanceOfType(ret)) {
                ExceptionFactory.ThrowInvalidInterfaceImpl(null, Id, ObjType.Name, pInterfaceType.FullName, ret.GetType().FullName);
            }

            return ret;
        }

        /// <summary>
        /// For a description see <see cref="IObject.As{T}()" />.
        /// </summary>
        public T As<T>() where T : class, IObject {
            // Returns null when no implementation exists, whereas Cast raises cast-failed in that
            // case.
            return (T)this.QueryInterface(typeof(T));
        }

        /// <summary>
        /// For a description see <see cref="IObject.TryCast{T}(T)" />.
        /// </summary>
        public bool TryCast<T>(out T pObject) where T : class, IObject {
            pObject = (T)this.QueryInterface(typeof(T));
            return pObject != null;
        }

        /// <summary>
        /// For a description see <see cref="IObject.Cast{T}()" />.
        /// </summary>
        public T Cast<T>() where T : class, IObject {
            T tResult;

            // The failure message names the object id, its type name and the requested type.
            if(!TryCast(out tResult)) {
                ExceptionFactory.ThrowCastFailed(null, Id, ObjType.Name, typeof(T).FullName);
            }

            return tResult;
        }

        /// <summary>
        /// For a description see <see cref="IObject.AsBase{T}(IObjType)" />.
        /// </summary>
        public T AsBase<T>(IObjType pObjType) where T : class, IObject {
            T ret;
            ret = default(T);
            // The bool result of TryCastBase is discarded. A missing implementation yields null,
            // but a wrong-typed one still raises inside TryCastBase.
            TryCastBase(pObjType, out ret);
            return ret;
        }

        /// <summary>
        /// For a description see <see cref="IObject.TryCastBase{T}(IObjType, T)" />.
        /// </summary>
        public bool TryCastBase<T>(IObjType pObjType, out T pBusinessObject) where T : class, IObject {
            // Unlike QueryInterface, the factory is chosen by the given object type rather than by
            // this object. The created instance is still bound to this object and repository.
            ImplHelper.CheckNotNull("pObjType", pObjType);

            ObjTypeImpl.yempfs.CheckMatchingRepository(pObjType);

            IObject ret = null;

            Type tCast = typeof(T);

            if(tCast == typeof(IObject)) {
                ret = this;
            } else if(m_myBaseTypeInterfaces != null) {
                // The key is a value tuple of the requested Type and the given type's id. Tuples
                // compare by value, so two lookups of (typeof(IX), "A") hit the same entry, while
                // the same interface under id "B" gets its own entry.
                ret = (IObject)m_myBaseTypeInterfaces[(tCast, pObjType.Id)];
            }

            if(ret == null) {
                IObjectImplFactory implFactory = ObjTypeImpl.yempfs.ImplRegistry.GetObjectImplFactory(pObjType, tCast);
                if(implFactory != null) {
                    ret = implFactory.CreateObject(Repository, this);
                }

                if(m_myBaseTypeInterfaces == null && ret != null) {
                    m_myBaseTypeInterfaces = new HybridDictionary();
                }
                if(m_myBaseTypeInterfaces != null) {
                    m_myBaseTypeInterfaces[(tCast, pObjType.Id)] = ret;
                }
            }

            T tResult;

            tResult = default(T);
            try {
                // A reference cast of null succeeds, so a missing implementation returns false.
                // Only a non-null object of the wrong type throws InvalidCastException, which
                // becomes an invalid-interface error naming pObjType rather than the object's own
                // type.
                tResult = (T)ret;
            } catch(InvalidCastException ex) {
                ExceptionFactory.ThrowInvalidInterfaceImpl(ex, Id, pObjType.Name, tCast.FullName, ret.GetType().FullName);
            }

            pBusinessObject = tResult;

            return pBusinessObject != null;
        }

        /// <summary>
        /// For a description see <see cref="IObject.CastBase{T}(IObjType)" />.
        /// </summary>
        public T CastBase<T>(IObjType pObjType) where T : class, IObject {
            T tResult;

            if(!TryCastBase(pObjType, out tResult)) {
                // The cast-failed message uses m_strId and the name of the given type, not
                // ObjType.
                ExceptionFactory.ThrowCastFailed(null, m_strId, pObjType.Name, typeof(T).FullName);
            }

            return tResult;
        }

        #endregion

        #region IAnnotatedObject implementation
        public string CreatedBy {
            get { return m_strCreatedBy; }
        }

        public DateTime CreatedOn {
            get { return m_dtCreatedOn; }
        }

        public string ChangedBy {
            get { return m_strChangedBy; }
        }

        public DateTime ChangedOn {
            get { return m_dtChangedOn; }
        }

        public string LockedBy {
            get { return m_strLockedBy; }
        }

        public DateTime LockedOn {
            get { return m_dtLockedOn; }
        }

        /// <summary>
        /// For a description see <see cref="IAnnotatedObject.Touch" />.
        /// </summary>
        public void Touch() {
            // Checked before the try, so a read-only error reaches the caller without passing
            // through the handlers below.
            CheckWriteAccess();
            try {
                // After ObjectTouch the record is read back, but only ChangedBy and ChangedOn are
                // copied from it. Name, description and lock fields keep their cached values.
                ObjTypeImpl.yempfr.ObjectTouch(m_strId);

                bool bLocal;
                ObjectRecord oObjectRecord;
                ObjTypeImpl.yempfr.ObjectGetDetails(m_strId, out bLocal, out oObjectRecord);

                m_strChangedBy = oObjectRecord.ChangedBy;
                m_dtChangedOn = oObjectRecord.ChangedOn;

                qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: touched by user [Name={3}].", m_strId, m_strName, m_objType.Name, ((IDatabaseRepository)Repository).UpdateContext.UserName);
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionFactory.ThrowObjectNotFound(ex, m_strId));
                ImplHelper.ThrowDatabaseError(ex);
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }

        #endregion

        #region IBaseObject access
        /// <summary>
        /// For a description see <see cref="IObjectImpl.GetObjType" />.
        /// </summary>
        public IObjType GetObjType() {
            // Returns the cached field directly, which is null after Invalidate.
            return (this.m_objType);
        }

        /// <summary>
        /// For a description see <see cref="IObjectImpl.GetFolder" />.
        /// </summary>
        public IFolder GetFolder() {
            // Loads the folder at most once. When m_folderId is null or empty, the result stays
            // null and no repository call is made. The cast to aqdjtr raises InvalidCastException
            // if the repository returns another IFolder type.
            if(m_folder == null && !string.IsNullOrEmpty(m_folderId)) {
                m_folder = (aqdjtr)Repository.GetFolder(m_folderId);
            }

            return (m_folder);
        }

        /// <summary>
        /// Returns the id of the parent folder.
        /// </summary>
        public string FolderId {
            get {
                // A resolved or moved-to folder wins over m_folderId, because MoveTo stores only
                // m_folder. Without this check, FolderId would still report the old folder after a
                // move.
                if(m_folder != null) {
                    return (m_folder.Id);
                }

                return (m_folderId);
            }
        }

        /// <summary>
        /// Returns the object type implementation of the object.
        /// </summary>
        public aqdjtm ObjTypeImpl {
            get {
                // Returns the same field as GetObjType, typed as aqdjtm. This gives access to
                // yempfr, yempfs and yempfp, which the members here use for database calls, the
                // repository and the storage check.
                return (this.m_objType);
            }
        }

        /// <summary>
        /// Validates and stores the new name and description of the object.
        /// </summary>
        private void UpdateNameAndDescription(string name, string descr) {
            // The write check and all validation come first, so a rejected value never reaches the
            // listeners or the database.
            CheckWriteAccess();

            ImplHelper.CheckString("name", name, true);
            ImplHelper.CheckString("description", descr, false);

            ImplHelper.CheckPattern("name", name);
            ImplHelper.CheckPattern("description", descr);

            ImplHelper.CheckLength("name", name);
            ImplHelper.CheckLength("description", descr);

            // Listeners see the proposed values before the write. An exception from BeforeUpdate
            // is thrown outside the try, so it reaches the caller unwrapped and nothing is stored.
            List<IObjectEventUpdateImpl> implsToTrigger = GetEventImpls<IObjectEventUpdateImpl>();
            if(implsToTrigger != null && implsToTrigger.Count > 0) {
                foreach(IObjectEventUpdateImpl single in implsToTrigger) {
                    single.BeforeUpdate(name, descr);
                }
            }

            try {
                // The fields are set only after ObjectUpdate returns, so a failed write leaves
                // them as they were. The following ObjectGetDetails call only refreshes the change
                // stamps.
                ObjTypeImpl.yempfr.ObjectUpdate(m_strId, name, descr);

                m_strName = name;
                m_strDescription = descr;

                bool isLocal;
                ObjectRecord objectRecord;
                ObjTypeImpl.yempfr.ObjectGetDetails(m_strId, out isLocal, out objectRecord);

                m_strChangedBy = objectRecord.ChangedBy;
                m_dtChangedOn = objectRecord.ChangedOn;
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionFactory.ThrowObjectNotFound(ex, m_strId));
                ImplHelper.ThrowDatabaseError(ex);
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }
        #endregion

        #region Relationship management
        /// <summary>
        ///  IObject.SetRelationshipIndex()
        /// </summary>
        public void SetRelationshipIndex(RelDirection direction, IRelationship pRelationship, int index) {
            // Relationship ordering and queries are handled entirely by m_oRelMgr, the same
            // manager that IncRef and DecRef feed with cached relationships.
            m_oRelMgr.SetRelationshipPosition(direction, pRelationship, index);
        }

        /// <summary>
        ///  IObject.SetRelationshipIndices()
        /// </summary>
        public void SetRelationshipIndices(RelDirection direction, IRelationship[] aOrderedRelationships) {
            m_oRelMgr.SetRelationshipOrder(direction, aOrderedRelationships);
        }

        /// <summary>
        ///  IObjectImpl.GetSingleRelationship()
        /// </summary>
        public IRelationship GetSingleRelationship(IRelType pRelType, RelDirection direction) {
            // The single-relationship getters take the relationship type either as an IRelType or
            // by name. The Try variants report the outcome as a bool with the relationship in an
            // out parameter.
            return m_oRelMgr.GetRelationship(pRelType, direction);
        }

        /// <summary>
        ///  IObjectImpl.GetSingleRelationship()
        /// </summary>
        public IRelationship GetSingleRelationship(string relTypeName, RelDirection direction) {
            return m_oRelMgr.GetRelationship(relTypeName, direction);
        }

        /// <summary>
        ///  IObjectImpl.TryGetSingleRelationship()
        /// </summary>
        public bool TryGetSingleRelationship(IRelType pRelType, RelDirection direction, out IRelationship pResult) {
            return m_oRelMgr.TryGetRelationship(pRelType, direction, out pResult);
        }

        /// <summary>
        ///  IObjectImpl.TryGetSingleRelationship()
        /// </summary>
        public bool TryGetSingleRelationship(string relTypeName, RelDirection direction, out IRelationship pResult) {
            return m_oRelMgr.TryGetRelationship(relTypeName, direction, out pResult);
        }

        /// <summary>
        ///  IObjectImpl.GetRelationships()
        /// </summary>
        public IRelationship[] GetRelationships(string relTypeName, RelDirection direction) {
            return m_oRelMgr.GetRelationships(relTypeName, direction);
        }

        /// <summary>
        ///  IObjectImpl.GetRelationships()
        /// </summary>
        public IRelationship[] GetRelationships(IRelType pRelType, RelDirection direction) {
            return m_oRelMgr.GetRelationships(pRelType, direction);
        }

        /// <summary>
        ///  IObjectImpl.GetRelationships()
        /// </summary>
        public IRelationship[] GetRelationships(RelDirection direction) {
            return m_oRelMgr.GetRelationships(direction);
        }
        #endregion

        #region Attribute management
        /// <summary>
        ///  IObject.GetAttrValue()
        /// </summary>
        public object GetAttrValue(string declaringTypeName, string attrDefName) {
            // Attribute reads and the typed TryGet overloads forward to m_oAttrMgr. An attribute
            // is addressed either by its IAttrDef or by declaring type name plus definition name.
            return m_oAttrMgr.GetAttrValue(declaringTypeName, attrDefName);
        }

        /// <summary>
        ///  IObject.GetAttrValue()
        /// </summary>
        public object GetAttrValue(IAttrDef pAttrDef) {
            return m_oAttrMgr.GetAttrValue(pAttrDef);
        }

        /// <summary>
        ///  IObject.GetAttrValue()
        /// </summary>
        public object GetAttrValue(string declaringTypeName, string attrDefName, out bool isAssigned) {
            return m_oAttrMgr.GetAttrValue(declaringTypeName, attrDefName, out isAssigned);
        }

        /// <summary>
        ///  IObject.GetAttrValue()
        /// </summary>
        public object GetAttrValue(IAttrDef pAttrDef, out bool isAssigned) {
            return m_oAttrMgr.GetAttrValue(pAttrDef, out isAssigned);
        }

        /// <summary>
        ///  IObject.TryGetAttrValue()
        /// </summary>
        public bool TryGetAttrValue(IAttrDef pAttrDef, out object value) {
            return m_oAttrMgr.TryGetAttrValue(pAttrDef, out value);
        }

        /// <summary>
        ///  IObject.TryGetAttrValue()
        /// </summary>
        public bool TryGetAttrValue(IAttrDef pAttrDef, out string value) {
            return m_oAttrMgr.TryGetAttrValue(pAttrDef, out value);
        }

        /// <summary>
        ///  IObject.TryGetAttrValue()
        /// </summary>
        public bool TryGetAttrValue(IAttrDef pAttrDef, out bool value) {
            return m_oAttrMgr.TryGetAttrValue(pAttrDef, out value);
        }

        /// <summary>
        ///  IObject.TryGetAttrValue()
        /// </summary>
        public bool TryGetAttrValue(IAttrDef pAttrDef, out long value) {
            return m_oAttrMgr.TryGetAttrValue(pAttrDef, out value);
        }

        /// <summary>
        ///  IObject.TryGetAttrValue()
        /// </summary>
        public bool TryGetAttrValue(IAttrDef pAttrDef, out double value) {
            return m_oAttrMgr.TryGetAttrValue(pAttrDef, out value);
        }

        /// <summary>
        ///  IObject.TryGetAttrValue()
        /// </summary>
        public bool TryGetAttrValue(IAttrDef pAttrDef, out DateTime value) {
            return m_oAttrMgr.TryGetAttrValue(pAttrDef, out value);
        }

        /// <summary>
        ///  IObject.TryGetAttrValue()
        /// </summary>
        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out object value) {
            return m_oAttrMgr.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }

        /// <summary>
        ///  IObject.TryGetAttrValue()
        /// </summary>
        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out string value) {
            return m_oAttrMgr.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }

        /// <summary>
        ///  IObject.TryGetAttrValue()
        /// </summary>
        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out bool value) {
            return m_oAttrMgr.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }

        /// <summary>
        ///  IObject.TryGetAttrValue()
        /// </summary>
        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out long value) {
            return m_oAttrMgr.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }

        /// <summary>
        ///  IObject.TryGetAttrValue()
        /// </summary>
        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out double value) {
            return m_oAttrMgr.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }

        /// <summary>
        ///  IObject.TryGetAttrValue()
        /// </summary>
        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out DateTime value) {
            return m_oAttrMgr.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }

        /// <summary>
        ///  IObject.SetAttrValue()
        /// </summary>
        public void SetAttrValue(string declaringTypeName, string attrDefName, object attrValue) {
            // Each attribute setter checks write access first, so on a non-Table storage type the
            // attribute manager is never reached.
            CheckWriteAccess();
            m_oAttrMgr.SetAttrValue(declaringTypeName, attrDefName, attrValue);
        }

        /// <summary>
        ///  IObject.SetAttrValue()
        /// </summary>
        public void SetAttrValue(IAttrDef pAttrDef, object attrValue) {
            CheckWriteAccess();
            m_oAttrMgr.SetAttrValue(pAttrDef, attrValue);
        }

        /// <summary>
        ///  IObject.GetAttrValues()
        /// </summary>
        public AttrValue[] GetAttrValues() {
            return m_oAttrMgr.GetAttrValues();
        }

        /// <summary>
        ///  IObject.SetAttrValues()
        /// </summary>
        public void SetAttrValues(AttrValue[] aValues) {
            CheckWriteAccess();
            m_oAttrMgr.SetAttrValues(aValues);
        }

        /// <summary>
        ///  IObject.GetTableAttrValues()
        /// </summary>
        public List<AttrValue[]> GetTableAttrValues() {
            return m_oAttrMgr.GetTableAttrValues();
        }

        /// <summary>
        ///  IObject.GetTableAttrTemplateRow()
        /// </summary>
        public AttrValue[] GetTableAttrTemplateRow() {
            // The template row comes from the manager's GetTableAttrRowValues.
            return m_oAttrMgr.GetTableAttrRowValues();
        }

        /// <summary>
        ///  IObject.SetTableAttrValues()
        /// </summary>
        public void SetTableAttrValues(List<AttrValue[]> ltValues) {
            CheckWriteAccess();
            m_oAttrMgr.SetTableAttrValues(ltValues);
        }

        #endregion

        #region Change operations
        /// <summary>
        /// For a description see <see cref="IObject.MoveTo" />.
        /// </summary>
        public void MoveTo(IFolder pFolder) {
            // Order matters: argument and repository checks run first, then write access. The old
            // folder is captured, possibly loading it, before the move so that AfterMove can
            // receive the folder the object left.
            ImplHelper.CheckNotNull("pFolder", pFolder);

            ObjTypeImpl.yempfs.CheckMatchingRepository(pFolder);

            CheckWriteAccess();

            IFolder oOldFolder = Folder;

            // Objects of type Core.Annotation or any of its subtypes are refused before any
            // database call, since IsOf includes subtypes. So is the target folder id "a.0".
            if(IsOf("Core.Annotation") || pFolder.Id == "a.0") {
                ExceptionFactory.ThrowOperationNotAllowed(null, "IObject.MoveTo");
            }

            try {
                ObjTypeImpl.yempfr.ObjectMove(m_strId, pFolder.Id);

                // Only m_folder is replaced, and m_folderId keeps the old id, which is why
                // FolderId prefers m_folder.
                m_folder = (aqdjtr)pFolder;

                qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: moved to folder [ID={3}, Name={4}] by user [Name={5}].", m_strId, m_strName, m_objType.Name, pFolder.Id, pFolder.Name, ((IDatabaseRepository)Repository).UpdateContext.UserName);
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionFactory.ThrowObjectNotFound(ex, m_strId));
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.FolderIdNotFound, () => ExceptionFactory.ThrowFolderNotFound(ex, pFolder.Id));
                ImplHelper.ThrowDatabaseError(ex);
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }

            // Runs after the try, once the move is stored, so listener exceptions are not
            // translated by the handlers above.
            TriggerAfterMove(oOldFolder);
        }

        /// <summary>
        /// Listeners run in list order and receive the previous folder; by then this object's
        /// Folder already returns the new one.
        /// </summary>
        private void TriggerAfterMove(IFolder oldFolder) {
            // Call all those who listen to move events.
            List<IObjectEventMoveImpl> implsToTrigger = GetEventImpls<IObjectEventMoveImpl>();
            if(implsToTrigger != null) {
                foreach(IObjectEventMoveImpl single in implsToTrigger) {
                    single.AfterMove(oldFolder);
                }
            }
        }

        /// <summary>
        /// For a description see <see cref="IObject.CopyTo" />.
        /// </summary>
        public virtual IObject CopyTo(IFolder pFolder) {
            // Has the same preconditions and refused targets as MoveTo. Write access is required
            // even though the source object is only read.
            ImplHelper.CheckNotNull("pFolder", pFolder);

            ObjTypeImpl.yempfs.CheckMatchingRepository(pFolder);

            CheckWriteAccess();

            if(IsOf("Core.Annotation") || pFolder.Id == "a.0") {
                ExceptionFactory.ThrowOperationNotAllowed(null, "IObject.CopyTo");
            }

            IObject result = null;

            try {
                // The copy is created through the object type using the Name and Description
                // properties, so overrides in derived classes supply the values.
                result = m_objType.CreateObject(pFolder, Name, Description);

                AttrValue[] attrValues = GetAttrValues();
                // Plain attribute values are copied as one array. Table attributes are copied only
                // when at least one definition returned by GetAttrDefs(true) has Table storage.
                // Example: a type whose definitions are all non-table skips GetTableAttrValues
                // entirely.
                result.SetAttrValues(attrValues);

                if(Array.Exists(m_objType.GetAttrDefs(true), single => single.StorageType == AttrStorageType.Table)) {
                    List<AttrValue[]> tableAttrValues = GetTableAttrValues();
                    result.SetTableAttrValues(tableAttrValues);
                }
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionFactory.ThrowObjectNotFound(ex, m_strId));
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.FolderIdNotFound, () => ExceptionFactory.ThrowFolderNotFound(ex, pFolder.Id));
                ImplHelper.ThrowDatabaseError(ex);
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }

            // The copy listeners belong to the new object. They are called outside the try, after
            // the copy and its attributes exist.
            TriggerAfterCopy(result);

            return result;
        }

        /// <summary>
        /// The target must be a CStdObjectImpl because its own GetEventImpls is used, and each
        /// listener receives the source object. Example: listeners listed as A, B on the copy's
        /// type run as B, then A.
        /// </summary>
        private void TriggerAfterCopy(IObject targetObject) {
            // Call all those who listen to copy events (backwards, so the fist registered listener gets the last copy event).
            CStdObjectImpl targetImpl = targetObject as CStdObjectImpl;
            if(!(targetObject is CStdObjectImpl)) {
                ExceptionFactory.ThrowInternalError(null, $"Cloning object [ID={Id}] did not result in a CStdObjectImpl instance.");
            }
            List<IObjectEventCopyImpl> implsToTrigger = targetImpl.GetEventImpls<IObjectEventCopyImpl>();
            if(implsToTrigger != null) {
                for(int i = implsToTrigger.Count - 1; i >= 0; i--) {
                    implsToTrigger[i].AfterCopy(this);
                }
            }
        }

        /// <summary>
        /// For a description see <see cref="IObject.ChangeObjType" />.
        /// </summary>
        public virtual IObject ChangeObjType(IObjType pObjType) {
            // Prunes relationships the new type does not allow, clears the per-type caches, then
            // records the new type in the database and in m_objType. The returned object is this
            // same instance.
            ImplHelper.CheckNotNull("pObjType", pObjType);

            ObjTypeImpl.yempfs.CheckMatchingRepository(pObjType);

            CheckWriteAccess();

            try {
                // Lists the allowed relationship types of the new type per direction. Forward
                // relationships are checked against the first list and reverse ones against the
                // second.
                IRelType[] aSourceRelationships = pObjType.GetRelTypes(RelDirection.Forward, true);
                IRelType[] aTargetRelationships = pObjType.GetRelTypes(RelDirection.Reverse, true);

                IRelationship[] aRelationships = GetRelationships(RelDirection.Forward);
                // Example: the object holds forward relationships of types R1 and R2, and the new
                // type allows only R1 forward. The R2 relationship is destroyed and the R1 one is
                // kept. Matching is by relationship type id.
                for(int i = 0; i < aRelationships.Length; i++) {
                    IRelType pRelType = aRelationships[i].RelType;

                    bool valid = false;
                    for(int j = 0; j < aSourceRelationships.Length; j++) {
                        if(pRelType.Id == aSourceRelationships[j].Id) {
                            valid = true;
                        }
                    }
                    if(!valid) {
                        //Falls das RelationshipTyp nicht für ObjTyp zulässig ist, lösche Relationship
                        aRelationships[i].Destroy();
                    }
                }

                aRelationships = GetRelationships(RelDirection.Reverse);
                for(int i = 0; i < aRelationships.Length; i++) {
                    IRelType pRelType = aRelationships[i].RelType;

                    bool valid = false;
                    for(int j = 0; j < aTargetRelationships.Length; j++) {
                        if(pRelType.Id == aTargetRelationships[j].Id) {
                            valid = true;
                        }
                    }
                    if(!valid) {
                        //Falls das RelationshipTyp nicht für ObjTyp zulässig ist, lösche Relationship
                        aRelationships[i].Destroy();
                    }
                }

                // Recache instance ...
                m_myInterfaces = null;
                m_myBaseTypeInterfaces = null;
                m_eventsByType = null;

                // The database type switch follows the cache reset. m_objType changes only after
                // this call returns, so if it fails the field still holds the old type.
                ObjTypeImpl.yempfr.ObjectChangeType(m_strId, pObjType.Id);

                qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}]: changed type to [Name={2}] by user [Name={3}].", m_strId, m_strName, pObjType.Name, ((IDatabaseRepository)Repository).UpdateContext.UserName);

                m_objType = (aqdjtm)pObjType;

                // The attribute manager is disposed after the switch, as in Reload, while the same
                // instance stays in use.
                m_oAttrMgr.Dispose();

                return this;
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionFactory.ThrowObjectNotFound(ex, m_strId));
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjTypeIdNotFound, () => ExceptionFactory.ThrowObjTypeNotFound(ex, pObjType.Id));
                ImplHelper.ThrowDatabaseError(ex);
                throw;
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }

        /// <summary>
        /// For a description see <see cref="IObject.Destroy" />.
        /// </summary>
        public virtual void Destroy() {
            // Write access and the before-destroy listeners are handled before the try. A listener
            // can therefore stop the deletion with its own exception before anything has been
            // changed.
            CheckWriteAccess();

            LogDebug($"CStdObjectImpl.Destroy() - Id [{m_strId}], method called.");

            // Let others know that we are going to destroy the object ...
            TriggerBeforeDestroy();

            try {
                // ... and go on.
                LogDebug("Notifying buffered relationships...");

                // Each cached relationship in both lists is passed this object through ytktxo
                // before any database change.
                foreach(aqdjtq relToDestroy in m_oRelMgr.FromRelationships) {
                    relToDestroy.ytktxo(this);
                }
                foreach(aqdjtq relToDestroy_2 in m_oRelMgr.ToRelationships) {
                    relToDestroy_2.ytktxo(this);
                }

                // Mark the object as deleted before partner objects are being modified.
                ObjTypeImpl.yempfs.NotifyDeleteObject(this);

                // Only relationships of extended types are removed here, one database
                // call per type and direction; relationships of other types are left to the object
                // delete itself.
                IRelType[] aSourceRelTypes = ObjType.GetRelTypes(RelDirection.Forward, true);
                for(int i = 0; i < aSourceRelTypes.Length; i++) {
                    // The cast requires every IRelType returned here to be an aqdjtn. Example:
                    // with forward types T1 (rcgyxt true) and T2 (false) and reverse type T3
                    // (true), ObjectDeleteRels_Xpm runs twice, for T1 Forward and for T3 Reverse.
                    if(((aqdjtn)aSourceRelTypes[i]).rcgyxt) {
                        ObjTypeImpl.yempfr.ObjectDeleteRels_Xpm(m_strId, aSourceRelTypes[i].Id, RelDirection.Forward);
                    }
                }
                IRelType[] aTargetRelTypes = ObjType.GetRelTypes(RelDirection.Reverse, true);
                for(int i = 0; i < aTargetRelTypes.Length; i++) {
                    if(((aqdjtn)aTargetRelTypes[i]).rcgyxt) {
                        ObjTypeImpl.yempfr.ObjectDeleteRels_Xpm(m_strId, aTargetRelTypes[i].Id, RelDirection.Reverse);
                    }
                }

                // Invalidate runs only after ObjectDelete and the log call succeed, so IsValid
                // stays true whenever Destroy throws.
                ObjTypeImpl.yempfr.ObjectDelete(m_strId);
                qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: deleted by user [Name={3}].", m_strId, m_strName, m_objType.Name, ((IDatabaseRepository)Repository).UpdateContext.UserName);

                Invalidate();
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionFactory.ThrowObjectNotFound(ex, m_strId));
                ImplHelper.ThrowDatabaseError(ex);
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }

        /// <summary>
        /// Runs listeners in list order and has no handler of its own. Destroy calls it outside its
        /// try, so a listener's exception reaches the caller exactly as thrown.
        /// </summary>
        private void TriggerBeforeDestroy() {
            // Call all those who listen to destroy events.
            List<IObjectEventDestroyImpl> implsToTrigger = GetEventImpls<IObjectEventDestroyImpl>();
            if(implsToTrigger != null) {
                foreach(IObjectEventDestroyImpl single in implsToTrigger) {
                    single.BeforeDestroy(); // Possible exceptions must be propagated!
                }
            }
        }
        #endregion

        #region Key management
        /// <summary>
        /// For a description see <see cref="IObject.GetKeys" />.
        /// </summary>
        public string[] GetKeys() {
            try {
                string[] results;

                // Only Table storage keeps keys. Any other storage type gets an empty array
                // without a database call.
                if(ObjTypeImpl.yempfp == ObjectStorageType.Table) {
                    ObjTypeImpl.yempfr.ObjectAliasGetList(m_strId, out results);
                } else {
                    results = new string[0];
                }

                return results;
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionFactory.ThrowObjectNotFound(ex, m_strId));
                ImplHelper.ThrowDatabaseError(ex);
                throw;
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }

        /// <summary>
        /// For a description see <see cref="IObject.AddKey" />.
        /// </summary>
        public void AddKey(string key) {
            CheckWriteAccess();

            // The key passes the same string, pattern and length checks as a name before
            // ObjectAliasCreate is called. A key already in use maps to key-already-exists.
            ImplHelper.CheckString("key", key, true);

            ImplHelper.CheckPattern("key", key);

            ImplHelper.CheckLength("key", key);

            try {
                ObjTypeImpl.yempfr.ObjectAliasCreate(m_strId, key);
                qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: added key [{3}] by user [Name={4}].", m_strId, m_strName, m_objType.Name, key, ((IDatabaseRepository)Repository).UpdateContext.UserName);
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionFactory.ThrowObjectNotFound(ex, m_strId));
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectKeyAlreadyExists, () => ExceptionFactory.ThrowKeyAlreadyExists(ex, key));
                ImplHelper.ThrowDatabaseError(ex);
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }

        /// <summary>
        /// For a description see <see cref="IObject.DeleteKey" />.
        /// </summary>
        public void DeleteKey(string key) {
            CheckWriteAccess();

            ImplHelper.CheckString("key", key, true);

            // ObjectAliasDelete receives only the key, so this lookup is what ties the deletion to
            // this object. Example: with keys K1 and K2, DeleteKey("K3") gives index -1 and a
            // key-not-of-object error, while DeleteKey("K2") proceeds. The comparison is ordinal
            // and case-sensitive.
            if(Array.FindIndex(GetKeys(), existingKey => existingKey == key) < 0) {
                ExceptionFactory.ThrowKeyNotOfObject(null, m_strId, key);
            }

            try {
                ObjTypeImpl.yempfr.ObjectAliasDelete(key);
                qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: deleted key [{3}] by user [Name={4}].", m_strId, m_strName, m_objType.Name, key, ((IDatabaseRepository)Repository).UpdateContext.UserName);
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionFactory.ThrowObjectNotFound(ex, m_strId));
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectKeyNotFound, () => ExceptionFactory.ThrowKeyNotFound(ex, key));
                ImplHelper.ThrowDatabaseError(ex);
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }
        #endregion

        #region Reference counting
        /// <summary>
        /// Registers a relationship that references this object.
        /// </summary>
        public void IncRef(aqdjtq pRel, Direction dir) {
            // Has the same effect as the explicit aqdjtp.vpclpe member; DecRef likewise matches
            // vpclpf.
            m_oRelMgr.AddCachedRelationship(pRel, dir);
        }

        /// <summary>
        /// Unregisters a relationship that references this object.
        /// </summary>
        public void DecRef(aqdjtq pRel, Direction dir) {
            m_oRelMgr.RemoveCachedRelationship(pRel, dir);
        }
        #endregion

        #region Locking
        /// <summary>
        /// For a description see <see cref="IAnnotatedObject.GetLockInfo" />.
        /// </summary>
        public void GetLockInfo(out bool isLocked, out string userName, out DateTime timestamp) {
            // Defaults are set first because they are what a non-Table object reports: not locked,
            // an empty user name and DateTimeExtensions.MIN_UTC_VALUE.
            isLocked = false;
            userName = "";
            timestamp = DateTimeExtensions.MIN_UTC_VALUE;

            if(ObjTypeImpl.yempfp != ObjectStorageType.Table) {
                return;
            }

            try {
                ObjTypeImpl.yempfr.ObjectGetLock(m_strId, out userName, out timestamp);
                // The lock state comes from the returned user name alone. This query does not
                // touch m_strLockedBy or m_dtLockedOn, which IsLocked reads instead.
                if(!string.IsNullOrEmpty(userName)) {
                    isLocked = true;
                }
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionFactory.ThrowObjectNotFound(ex, m_strId));
                ImplHelper.ThrowDatabaseError(ex);
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }

        /// <summary>
        /// For a description see <see cref="IAnnotatedObject.IsLocked" />.
        /// </summary>
        public bool IsLocked {
            get {
                // Reflects the lock user cached at construction or by Reload, Lock or UnLock,
                // without a database call.
                return !string.IsNullOrEmpty(m_strLockedBy);
            }
        }

        /// <summary>
        /// For a description see <see cref="IAnnotatedObject.Lock" />.
        /// </summary>
        public void Lock(string userName) {
            ImplHelper.CheckString("userName", userName, true);

            CheckWriteAccess();

            try {
                // The user name is resolved to a party, and that party's id is what ObjectLock
                // stores. The lock is then read back, so the cached fields hold the database's
                // user and time rather than the argument.
                IParty oParty = ((IDatabaseRepository)Repository).GetPartyByName(userName);

                ObjTypeImpl.yempfr.ObjectLock(m_strId, oParty.Id);

                string lockedBy;
                DateTime lockedOn;

                ObjTypeImpl.yempfr.ObjectGetLock(m_strId, out lockedBy, out lockedOn);

                this.m_strLockedBy = lockedBy;
                this.m_dtLockedOn = lockedOn;

                qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: locked for user [Name={3}] by user [Name={4}].", m_strId, m_strName, m_objType.Name, userName, ((IDatabaseRepository)Repository).UpdateContext.UserName);
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionFactory.ThrowObjectNotFound(ex, m_strId));
                // Locking an already locked object maps to an object-locked error, and an unknown
                // object maps to object-not-found.
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdAlreadyLocked, () => ExceptionFactory.ThrowObjectLocked(ex, m_strId));
                ImplHelper.ThrowDatabaseError(ex);
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }

        /// <summary>
        /// For a description see <see cref="IAnnotatedObject.UnLock" />.
        /// </summary>
        public void UnLock() {
            CheckWriteAccess();

            try {
                // After ObjectRelease the lock is read back into the cache, so IsLocked follows
                // whatever the database then reports.
                ObjTypeImpl.yempfr.ObjectRelease(m_strId);

                string lockedBy;
                DateTime lockedOn;

                ObjTypeImpl.yempfr.ObjectGetLock(m_strId, out lockedBy, out lockedOn);

                this.m_strLockedBy = lockedBy;
                this.m_dtLockedOn = lockedOn;

                qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: unlocked by user [Name={3}].", m_strId, m_strName, m_objType.Name, ((IDatabaseRepository)Repository).UpdateContext.UserName);
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionFactory.ThrowObjectNotFound(ex, m_strId));
                // Releasing an object that is not locked maps to an object-not-locked error.
                ImplHelper.HandleErrorCode(ex, DatabaseImplErrorCode.ObjectIdNotLocked, () => ExceptionFactory.ThrowObjectNotLocked(ex, m_strId));
                ImplHelper.ThrowDatabaseError(ex);
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }
        #endregion

        #region Trail management
        /// <summary>
        /// For a description see <see cref="IAnnotatedObject.AppendTrail" />.
        /// </summary>
        public void AppendTrail(byte[] aXmfContent) {
            // The content is checked for null before write access, so a null argument is reported
            // even on a read-only type.
            ImplHelper.CheckNotNull("aXmfContent", aXmfContent);

            CheckWriteAccess();

            try {
                ObjTypeImpl.yempfr.ObjectAppendTrail(m_strId, aXmfContent);
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                // The trail calls map no specific error codes, so every DatabaseImplException goes
                // to ThrowDatabaseError.
                ImplHelper.ThrowDatabaseError(ex);
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }

        /// <summary>
        /// For a description see <see cref="IAnnotatedObject.ResetTrail" />.
        /// </summary>
        public void ResetTrail() {
            CheckWriteAccess();

            try {
                ObjTypeImpl.yempfr.ObjectResetTrail(m_strId);
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.ThrowDatabaseError(ex);
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }

        /// <summary>
        /// For a description see <see cref="IAnnotatedObject.ReadTrail" />.
        /// </summary>
        public byte[] ReadTrail() {
            try {
                byte[] result = null;

                // Non-Table storage yields an empty array without a database call, matching
                // GetKeys.
                if(ObjTypeImpl.yempfp == ObjectStorageType.Table) {
                    ObjTypeImpl.yempfr.ObjectReadTrail(m_strId, out result);
                } else {
                    result = new byte[0];
                }

                return result;
            } catch(IceNetRuntimeException) {
                throw;
            } catch(DatabaseImplException ex) {
                ImplHelper.ThrowDatabaseError(ex);
                throw;
            } catch(Exception ex) {
                throw ExceptionFactory.CreateUnexpected(ex);
            }
        }

        // The trail under the names of CObjectImpl, IBaseObject and IBlobObject.

        public void AppendAttrValue(byte[] aContent) => AppendTrail(aContent);
        public void DeleteAttrValues() => ResetTrail();
        public byte[] GetMessagesData() => ReadTrail();

        public void RetraceCreate() => ResetTrail();
        public void RetraceUpdateAuditTrailContent(byte[] aXmlContent) => AppendTrail(aXmlContent);
        public byte[] RetraceReadAuditTrailContent() => ReadTrail();

        /// <summary>
        /// Resets and then appends, so the blob replaces any earlier trail content. If AppendTrail
        /// fails after ResetTrail, the trail is left empty.
        /// </summary>
        public void SetBlob(byte[] aContent) {
            ResetTrail();
            AppendTrail(aContent);
        }
        public byte[] GetBlob() => ReadTrail();
        #endregion

        /// <summary>
        /// Method checks wether any change operation on the object instance is allowed.
        /// </summary>
        private void CheckWriteAccess() {
            // Write access depends on storage type alone: only ObjectStorageType.Table objects
            // accept changes, and any other value raises read-only-repository. Name and
            // description updates, Touch, the attribute setters, move, copy, type change, destroy,
            // keys, locks and the trail writers call this first.
            if(ObjTypeImpl.yempfp != ObjectStorageType.Table) {
                ExceptionFactory.ThrowReadOnlyRepository(null);
            }
        }

        /// <summary>
        /// Returns the repository the object has been loaded from.
        /// </summary>
        public IRepository Repository {
            // Derived from the object type on each read. After ChangeObjType it follows the new
            // type's yempfs, and after Invalidate it is null.
            get { return ObjTypeImpl.yempfs; }
        }

        private void LogDebug(string message) {
            // Checks IsDebugEnabled before writing, but callers still build their interpolated
            // message before the call.
            if(s_log.IsDebugEnabled) {
                s_log.Debug(message);
            }
        }

        #endregion
    }
}
