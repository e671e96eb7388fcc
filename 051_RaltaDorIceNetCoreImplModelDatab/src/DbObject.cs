/*
 * Wraps one annotation record, identified by its id, as a model object: name and description are
 * validated, shown to update handlers, written with AnnotationUpdate and only then stored in the
 * fields, while Reload re-reads them through AnnotationGetDetails and Destroy notifies destroy
 * handlers and the repository before AnnotationDelete. Extra implementations are built on demand
 * by factories from the repository's ImplRegistry and kept in three lazily created caches: by
 * interface, by interface and object type, and by event type. Attribute calls are forwarded to a
 * CAnnAttrMgrImpl bound to this object. Relationship, key, lock, move and copy members return
 * fixed empty values or go to ExceptionHelper.ThrowModelError3300, and the audit properties return
 * constants.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Model.Base;
using RaltaDor.IceNet.CoreImpl.Utils;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// The debugger line reads ObjType.Name, so it goes through the ObjType property each time the
    /// object is shown.
    /// </summary>
    [DebuggerDisplay("Type:[{ObjType.Name}], Id:[{Id}], Name:[{Name}]")]
    public class DbObject : IObjectImpl, IObject, aqdjtp
    {
        /// <summary>
        /// objType is handed out unchanged, and vpclpd&lt;T&gt; shares the event cache of
        /// GetEventImpls&lt;T&gt;, so both routes see the same handler instances.
        /// </summary>
        aqdjtm aqdjtp.nksgpc => objType;
        List<T> aqdjtp.vpclpd<T>() => GetEventImpls<T>();
        /// <summary>
        /// vpclpe and vpclpf do nothing but pass the calling method's name to ThrowModelError3300.
        /// </summary>
        void aqdjtp.vpclpe(aqdjtq pRel, Direction dir) => ExceptionHelper.ThrowModelError3300(null, CCheckImpl.GetCallerMethod());
        void aqdjtp.vpclpf(aqdjtq pRel, Direction dir) => ExceptionHelper.ThrowModelError3300(null, CCheckImpl.GetCallerMethod());
        /// <summary>
        /// Set only in the constructor; it is the key for every AnnotationGetDetails,
        /// AnnotationUpdate and AnnotationDelete call below.
        /// </summary>
        private String id;
        private String name;
        private String description;
        /// <summary>
        /// Starts true; only Invalidate sets it false, and neither Reload nor any other member sets
        /// it back.
        /// </summary>
        private bool isValid;
        private aqdjtm objType;
        public String packId;

        public aqdjtv repository;
        // info that was retrieved about the object and will be needed later when certain operations are executed:
        private IAnnotationTarget target;                        // the subject
        private CAnnAttrMgrImpl attributes;
        /// <summary>
        /// The three dictionaries below stay null until the first lookup that produces something to
        /// store.
        /// </summary>
        private IDictionary interfaceImpls;           // for this subject all different implementations that refer the object in some way, e.g. document file content
        private IDictionary baseImpls;  // all different implementations that refer the object with another object type
        private IDictionary eventImpls;           // the event implementations of the object, by event type


        /// <summary>
        /// Attribute access is delegated to a CAnnAttrMgrImpl bound to this object. The
        /// implementation caches start as null and are created when first needed.
        /// </summary>
        public DbObject(aqdjtv pRepository, aqdjtm pObjType, string packId, IAnnotationTarget pTarget, string id, string name, string description)
        {
            // Constructor values skip the checks of SetNameAndDescription, so only later changes
            // through Name or Description are validated.
            this.id = id;
            this.name = name;
            this.description = description;
            isValid = true;
            repository = pRepository;
            objType = pObjType;
            this.packId = packId;
            // remember the info that was retrieved about the object and will be needed later when certain operations are executed:
            target = pTarget;

            // create subject for attribute management
            attributes = new CAnnAttrMgrImpl(this);
        }

        #region IObject Members

        #region Properties

        public string Id
        {
            get
            {
                return id;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            // Sends the current description along, so both values pass the same checks and one
            // AnnotationUpdate; Name = "X" becomes SetNameAndDescription("X", description).
            set
            {
                SetNameAndDescription(value, description);
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                // Mirrors the Name setter: the stored name is resent unchanged with the new
                // description.
                SetNameAndDescription(name, value);
            }
        }

        public IObjType ObjType
        {
            get
            {
                return GetObjType();
            }
        }

        public IFolder Folder
        {
            get
            {
                return GetFolder();
            }
        }

        public IAnnotationTarget Target
        {
            get
            {
                return target;
            }
        }

        public bool IsValid
        {
            get
            {
                return isValid;
            }
        }

        /// <summary>
        /// Only flips the flag; caches, fields and the record are left as they are.
        /// </summary>
        public void Invalidate()
        {
            this.isValid = false;
        }

        #endregion

        /// <summary>
        /// Overwrites name and description with the stored record and then invalidates the
        /// attribute manager; when the record is gone ThrowModelError2800 is called with the id and
        /// the fields are not touched.
        /// </summary>
        public void Reload()
        {
            try
            {
                // Get up-to-date properties from databse, and keep those in the object.
                bool exists;
                AnnotationRecord record;
                ObjTypeImpl.yempfr.AnnotationGetDetails(id, out exists, out record);

                if (!exists)
                {
                    // THIS IS NOT VALID ANY MORE
                    ExceptionHelper.ThrowModelError2800(null, id);
                }

                name = record.Name;
                description = record.Description;

                attributes.Invalidate();         // invalidate all subjects
            }
            catch (IceNetRuntimeException)
            {
                // This catch comes first so that runtime errors raised inside the try pass through
                // unchanged instead of being wrapped by the generic Exception handler below.
                throw;
            }
            catch (DatabaseImplException e)
            {
                Guard.RethrowDatabaseError(e);
            }
            catch (Exception e)
            {
                // Any other exception is wrapped as runtime error 1000, so callers only see the
                // library's own exception kinds.
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// True when the object's type has the same Id as pObjType or IsSubtypeOf reports it as a
        /// subtype; the repository's CheckMatchingRepository is given the type before the
        /// comparison.
        /// </summary>
        public bool IsOf(IObjType pObjType)
        {
            Guard.NotNull("pObjType", pObjType);

            // Check whether the passed Id exists
            ObjTypeImpl.yempfs.CheckMatchingRepository(pObjType);

            return objType.Id == pObjType.Id || objType.IsSubtypeOf(pObjType);
        }

        public bool IsOf(string objTypeName)
        {
            Guard.NotEmpty("objTypeName", objTypeName, true);

            // The name is resolved through the repository, so the lookup's own errors for unknown
            // names reach the caller.
            return IsOf(Repository.GetObjTypeByName(objTypeName));
        }

        /// <summary>
        /// Builds one handler per registered factory for this object type and caches the list per
        /// event type, so later calls return the same instances. A factory result that is not of
        /// the requested type is reported as an invalid implementation claim.
        /// </summary>
        public List<EventImpl> GetEventImpls<EventImpl>() where EventImpl : IObjectEventImpl
        {
            List<EventImpl> l = null;
            Type type = typeof(EventImpl);

            // Optimization: look-up in cache
            if (eventImpls != null)
            {
                // Each entry is stored under typeof(EventImpl) with a List<EventImpl>, so this
                // cast matches what was put in.
                l = (List<EventImpl>)eventImpls[type];
            }

            // If no cache hit: Construct the impls:
            if (l == null)
            {
                // Factories are looked up for this object's own type and the requested event
                // interface; a null list means none are registered.
                List<qwqhkr<IObjectImplFactory, string>> ll = ObjTypeImpl.yempfs.ImplRegistry.GetObjectImplFactories(ObjType, type);
                if (ll != null)
                {
                    l = new List<EventImpl>(ll.Count);
                    for (int i = 0; i < ll.Count; i++)
                    {
                        // Every factory receives the repository and this object, and each created
                        // handler is checked against the requested type before it is added.
                        IObject o = ll[i].First.CreateObject(ObjTypeImpl.yempfs, this);
                        if (!(type.IsInstanceOfType(o)))
                        {
                            ExceptionHelper.ThrowRuntimeError3020(null, Id, ObjType.Name, type.FullName, o.GetType().FullName);
                        }
                        l.Add((EventImpl)o);
                    }
                }

                // The dictionary is only created when there is a list to store; once it exists, a
                // null result is stored too, but a stored null reads as a miss, so the registry is
                // asked again on the next call.
                if (eventImpls == null && l != null)
                {
                    eventImpls = new System.Collections.Specialized.HybridDictionary();
                }
                if (eventImpls != null)
                {
                    eventImpls[type] = l;
                }
            }

            return l;
        }

        /// <summary>
        /// Runs Execute on each cached handler; with handlers A, B, C, FifoOrder runs A, B, C and
        /// any other order runs C, B, A. A handler that throws stops the rest.
        /// </summary>
        public void TriggerEvent<EventImpl, EventArgs>(EventArgs args, ObjectEventOrder order) where EventImpl : ICustomObjectEventImpl<EventArgs>
        {
            List<EventImpl> l = GetEventImpls<EventImpl>();
            if (l != null)
            {
                if (order == ObjectEventOrder.FifoOrder)
                {
                    for (int i = 0; i < l.Count; i++)
                    {
                        l[i].Execute(args);
                    }
                }
                else
                {
                    for (int i = l.Count - 1; i >= 0; i--)
                    {
                        l[i].Execute(args);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no factory serves pInterfaceType for this object; a created
        /// implementation is cached per interface type so repeated calls return the same instance.
        /// </summary>
        public IObject QueryInterface(Type pInterfaceType)
        {
            Guard.NotNull("pInterfaceType", pInterfaceType);

            IObject result = null;

            // Optimization: direct cast
            if (pInterfaceType == typeof(IObject))
            {
                // A request for IObject itself returns this object and never reaches the cache or
                // the registry.
                result = this;
            }
            // Optimization: look-up in cache
            else if (interfaceImpls != null)
            {
                result = (IObject)interfaceImpls[pInterfaceType];
            }

            // If no cache hit: Construct the impl.
            if (result == null)
            {
                // The factory is chosen from this object, unlike TryCastBase, which chooses by a
                // given object type.
                IObjectImplFactory f = ObjTypeImpl.yempfs.ImplRegistry.GetObjectImplFactory(this, pInterfaceType);
                if (f != null)          // this check is necessary because an object is not nessesarily of each interface type! So first look up, then construct...
                {
                    result = f.CreateObject(ObjTypeImpl.yempfs, this);
                }

                // As with event handlers, the dictionary appears only once a result exists, and a
                // stored null counts as a miss.
                if (interfaceImpls == null && result != null)
                {
                    interfaceImpls = new System.Collections.Specialized.HybridDictionary();
                }
                if (interfaceImpls != null)
                {
                    interfaceImpls[pInterfaceType] = result;
                }
            }

            // The type check runs after the cache write, so a wrong implementation stays cached
            // and fails this check again on every later call.
            if (result != null && !(pInterfaceType.IsInstanceOfType(result)))
            {
                ExceptionHelper.ThrowRuntimeError3020(null, Id, ObjType.Name, pInterfaceType.FullName, result.GetType().FullName);
            }
            return result;
        }

        public T As<T>() where T : class, IObject
        {
            // Returns null when no implementation exists; QueryInterface has already checked the
            // type, so the cast itself holds.
            return (T)QueryInterface(typeof(T));
        }

        public bool TryCast<T>(out T pObject) where T : class, IObject
        {
            pObject = (T)QueryInterface(typeof(T));

            return pObject != null;
        }

        /// <summary>
        /// Unlike As and TryCast, a missing implementation is turned into runtime error 3000
        /// carrying the id, the type name and the requested type name.
        /// </summary>
        public T Cast<T>() where T : class, IObject
        {
            T o;
            if (!TryCast<T>(out o))
            {
                ExceptionHelper.ThrowRuntimeError3000(null, Id, ObjType.Name, typeof(T).FullName);
            }
            return o;
        }

        /// <summary>
        /// Any result from TryCastBase is returned as is, so null means no implementation for that
        /// object type.
        /// </summary>
        public T AsBase<T>(IObjType pObjType) where T : class, IObject
        {
            T o;

            o = null;
            TryCastBase<T>(pObjType, out o);

            return o;
        }

        /// <summary>
        /// The factory is chosen by pObjType instead of this object's own type, so asking for the
        /// same T through two object types gives two separately cached instances, keyed by T and
        /// pObjType.Id.
        /// </summary>
        public bool TryCastBase<T>(IObjType pObjType, out T pBusinessObject) where T : class, IObject
        {
            Guard.NotNull("pObjType", pObjType);

            // Check whether object type supports the business object type
            ObjTypeImpl.yempfs.CheckMatchingRepository(pObjType);

            // Find or create the implementaion of the business object supported by the object's object type
            IObject o = null;
            Type type = typeof(T);

            // Optimization: direct cast
            if (type == typeof(IObject))
            {
                // IObject returns this object whatever pObjType is, after the repository check
                // above has already run.
                o = this;
            }
            // Optimization: look-up in cache
            else if (baseImpls != null)
            {
                o = (IObject)baseImpls[new UsefulPair<Type, string>(type, pObjType.Id)];
            }

            // If no cache hit: Construct the impl.
            if (o == null)
            {
                IObjectImplFactory f = ObjTypeImpl.yempfs.ImplRegistry.GetObjectImplFactory(pObjType, type);
                if (f != null)          // this check is necessary because an object is not nessesarily of each interface type! So first look up, then construct...
                {
                    o = f.CreateObject(ObjTypeImpl.yempfs, this);
                }
                
                if (baseImpls == null && o != null)
                {
                    baseImpls = new System.Collections.Specialized.HybridDictionary();
                }
                if (baseImpls != null)
                {
                    // A null result is stored too once the dictionary exists, and like the other
                    // caches it is looked up again next time.
                    baseImpls[new UsefulPair<Type, string>(type, pObjType.Id)] = o;
                }
            }
            
            T result = null;
            try
            {
                // A cast failure is reported as an invalid implementation claim. A null o casts to
                // null, and the method then returns false.
                result = (T)o;
            }
            catch (InvalidCastException e)
            {
                // This should not happen anymore...
                ExceptionHelper.ThrowRuntimeError3020(e, Id, pObjType.Name, type.FullName, o.GetType().FullName);
            }
            // When o is null the cast gives null, the out value is null and the method returns
            // false.
            pBusinessObject = result;

            return pBusinessObject != null;
        }

        public T CastBase<T>(IObjType pObjType) where T : class, IObject
        {
            T o;
            if (!TryCastBase<T>(pObjType, out o))
            {
                // Error 3000 is raised with pObjType's name, not the object's own type name as in
                // Cast.
                ExceptionHelper.ThrowRuntimeError3000(null, id, pObjType.Name, typeof(T).FullName);
            }
            return o;
        }

        /// <summary>
        /// The audit properties from here to LockedOn return fixed values and never read the
        /// record: "Administrator" for users, DateTimeExtensions.MIN_UTC_VALUE for times, an empty
        /// string for LockedBy.
        /// </summary>
        public string CreatedBy
        {
            get
            {
                return "Administrator";
            }
        }
        public DateTime CreatedOn
        {
            get
            {
                return DateTimeExtensions.MIN_UTC_VALUE;
            }
        }
        public string ChangedBy
        {
            get
            {
                return "Administrator";
            }
        }
        public DateTime ChangedOn
        {
            get
            {
                return DateTimeExtensions.MIN_UTC_VALUE;
            }
        }
        public string LockedBy
        {
            get
            {
                return "";
            }
        }
        public DateTime LockedOn
        {
            get
            {
                return DateTimeExtensions.MIN_UTC_VALUE;
            }
        }
        /// <summary>
        /// Touch has an empty body and leaves both the object and the record unchanged.
        /// </summary>
        public void Touch()
        {

        }

        public IObjType GetObjType()
        {
            return objType;
        }

        /// <summary>
        /// Every instance gives the same folder, the one the repository returns for this fixed key.
        /// </summary>
        public IFolder GetFolder()
        {
            // get root folder from cache
            return Repository.GetFolder("a.0");
        }

        /// <summary>
        /// Same field as GetObjType, typed as aqdjtm; its yempfs is the repository and its yempfr
        /// serves the annotation reads, writes and deletes.
        /// </summary>
        public aqdjtm ObjTypeImpl
        {
            get
            {
                return objType;
            }
        }

        /// <summary>
        /// Order matters: all checks run first, then every update handler's BeforeUpdate sees the
        /// new values, then the write; a failing check or handler leaves both the record and the
        /// fields unchanged.
        /// </summary>
        private void SetNameAndDescription(string name, string description)
        {
            Guard.NotEmpty("name", name, true);
            Guard.NotEmpty("description", description, false);
            Guard.MaxLength("name", name, ModelUtils.MaxNameLength);
            Guard.MaxLength("description", description, ModelUtils.MaxDescriptionLength);
            Guard.ValidChars("name", name);
            Guard.ValidChars("description", description);

            List<IObjectEventUpdateImpl> l = GetEventImpls<IObjectEventUpdateImpl>();
            if (l != null && l.Count > 0)
            {
                foreach (IObjectEventUpdateImpl e in l)
                {
                    e.BeforeUpdate(name, description);
                }
            }

            // finally:
            try
            {
                // The fields are assigned only after AnnotationUpdate returns, so a failed write
                // keeps the old in-memory values.
                ObjTypeImpl.yempfr.AnnotationUpdate(id, name, description);

                this.name = name;
                this.description = description;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                // A missing record becomes model error 2800 with the id; any other database error
                // code goes to RethrowDatabaseError.
                Guard.OnErrorCode(e, DatabaseImplErrorCode.ObjectIdNotFound, delegate
                {
                    ExceptionHelper.ThrowModelError2800(e, id);
                });
                Guard.RethrowDatabaseError(e);
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// The relationship setters and single getters go to ThrowModelError3300; the return null
        /// lines exist because C# requires a value-returning method to end with a return.
        /// </summary>
        public void SetRelationshipIndex(RelDirection direction, IRelationship pRelationship, int index)
        {
            ExceptionHelper.ThrowModelError3300(null, CCheckImpl.GetCallerMethod());
        }

        public void SetRelationshipIndices(RelDirection direction, IRelationship[] aOrderedRelationships)
        {
            ExceptionHelper.ThrowModelError3300(null, CCheckImpl.GetCallerMethod());
        }

        public IRelationship GetSingleRelationship(IRelType pRelType, RelDirection direction)
        {
            ExceptionHelper.ThrowModelError3300(null, CCheckImpl.GetCallerMethod());
            return null;
        }

        public IRelationship GetSingleRelationship(string relTypeName, RelDirection direction)
        {
            ExceptionHelper.ThrowModelError3300(null, CCheckImpl.GetCallerMethod());
            return null;
        }

        /// <summary>
        /// Both TryGetSingleRelationship overloads report no result without checking their
        /// arguments.
        /// </summary>
        public bool TryGetSingleRelationship(IRelType pRelType, RelDirection direction, out IRelationship pResult)
        {
            pResult = null;
            return false;
        }

        public bool TryGetSingleRelationship(string relTypeName, RelDirection direction, out IRelationship pResult)
        {
            pResult = null;
            return false;
        }

        /// <summary>
        /// Each GetRelationships overload returns a new empty array on each call, never null.
        /// </summary>
        public IRelationship[] GetRelationships(string relTypeName, RelDirection direction)
        {
            return new IRelationship[0];
        }

        public IRelationship[] GetRelationships(IRelType pRelType, RelDirection direction)
        {
            return new IRelationship[0];
        }

        public IRelationship[] GetRelationships(RelDirection direction)
        {
            return new IRelationship[0];
        }

        /// <summary>
        /// All attribute reads and writes from here on forward unchanged to the CAnnAttrMgrImpl
        /// built in the constructor; no attribute values are held in this class.
        /// </summary>
        public object GetAttrValue(string declaringTypeName, string attrDefName)
        {
            return attributes.GetAttrValue(declaringTypeName, attrDefName);
        }

        public object GetAttrValue(IAttrDef pAttrDef)
        {
            return attributes.GetAttrValue(pAttrDef);
        }

        public object GetAttrValue(string declaringTypeName, string attrDefName, out bool isAssigned)
        {
            return attributes.GetAttrValue(declaringTypeName, attrDefName, out isAssigned);
        }

        public object GetAttrValue(IAttrDef pAttrDef, out bool isAssigned)
        {
            return attributes.GetAttrValue(pAttrDef, out isAssigned);
        }

        public bool TryGetAttrValue(IAttrDef pAttrDef, out object value)
        {
            return attributes.TryGetAttrValue(pAttrDef, out value);
        }

        public bool TryGetAttrValue(IAttrDef pAttrDef, out string value)
        {
            return attributes.TryGetAttrValue(pAttrDef, out value);
        }

        public bool TryGetAttrValue(IAttrDef pAttrDef, out bool value)
        {
            return attributes.TryGetAttrValue(pAttrDef, out value);
        }

        public bool TryGetAttrValue(IAttrDef pAttrDef, out long value)
        {
            return attributes.TryGetAttrValue(pAttrDef, out value);
        }

        public bool TryGetAttrValue(IAttrDef pAttrDef, out double value)
        {
            return attributes.TryGetAttrValue(pAttrDef, out value);
        }

        public bool TryGetAttrValue(IAttrDef pAttrDef, out DateTime value)
        {
            return attributes.TryGetAttrValue(pAttrDef, out value);
        }

        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out object value)
        {
            return attributes.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }

        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out string value)
        {
            return attributes.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }

        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out bool value)
        {
            return attributes.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }

        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out long value)
        {
            return attributes.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }

        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out double value)
        {
            return attributes.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }

        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out DateTime value)
        {
            return attributes.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }

        public void SetAttrValue(string declaringTypeName, string attrDefName, object attrValue)
        {
            attributes.SetAttrValue(declaringTypeName, attrDefName, attrValue);
        }

        public void SetAttrValue(IAttrDef pAttrDef, object attrValue)
        {
            attributes.SetAttrValue(pAttrDef, attrValue);
        }

        public AttrValue[] GetAttrValues()
        {
            return attributes.GetAttrValues();
        }

        public void SetAttrValues(AttrValue[] aValues)
        {
            attributes.SetAttrValues(aValues);
        }
        public List<AttrValue[]> GetTableAttrValues()
        {
            return attributes.GetTableAttrValues();
        }

        public AttrValue[] GetTableAttrTemplateRow()
        {
            // The template row comes from the manager's GetTableAttrRowValues.
            return attributes.GetTableAttrRowValues();
        }

        public void SetTableAttrValues(List<AttrValue[]> ltValues)
        {
            attributes.SetTableAttrValues(ltValues);
        }

        #endregion
       
        /// <summary>
        /// MoveTo, CopyTo and ChangeObjType only pass the calling method's name to
        /// ThrowModelError3300; the latter two are virtual, so subclasses may replace them.
        /// </summary>
        public void MoveTo(IFolder pFolder)
        {
            ExceptionHelper.ThrowModelError3300(null, CCheckImpl.GetCallerMethod());
        }


        public virtual IObject CopyTo(IFolder pFolder)
        {
            ExceptionHelper.ThrowModelError3300(null, CCheckImpl.GetCallerMethod());
            return null;
        }


        public virtual IObject ChangeObjType(IObjType pObjType)
        {
            ExceptionHelper.ThrowModelError3300(null, CCheckImpl.GetCallerMethod());
            return null;
        }


        /// <summary>
        /// Destroy handlers run before the try, so a handler exception reaches the caller unwrapped
        /// and nothing is deleted.
        /// </summary>
        public virtual void Destroy()
        {
            // Notify all IObjectEventDestroyImpl implementers on the object
            NotifyBeforeDestroy();

            try
            {
                // The repository is notified before the record is deleted; if AnnotationDelete
                // then fails, that notification has already happened.
                ObjTypeImpl.yempfs.NotifyDeleteAnnotationObject(this);
                ObjTypeImpl.yempfr.AnnotationDelete(id);
                // Reached only after a successful delete, so IsValid stays true when the delete
                // fails.
                this.Invalidate();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                Guard.OnErrorCode(e, DatabaseImplErrorCode.ObjectIdNotFound, delegate
                {
                    ExceptionHelper.ThrowModelError2800(e, id);
                });
                Guard.RethrowDatabaseError(e);
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }


        /// <summary>
        /// GetEventImpls returns null when no destroy handlers are registered, hence the check;
        /// handlers run in registry order.
        /// </summary>
        private void NotifyBeforeDestroy()
        {
            List<IObjectEventDestroyImpl> l = GetEventImpls<IObjectEventDestroyImpl>();
            if (l != null)
            {
                foreach (IObjectEventDestroyImpl e in l)
                {
                    e.BeforeDestroy();
                }
            }
        }


        // ------------------------------------------------------------
        // Keys:
        // ------------------------------------------------------------

        /// <summary>
        /// So far not supported.
        /// </summary>
        public string[] GetKeys()
        {
            // A new empty array is returned on each call; AddKey and DeleteKey go to
            // ThrowModelError3300.
            return new String[0];
        }

        /// <summary>
        /// So far not supported.
        /// </summary>
        public void AddKey(string key)
        {
            ExceptionHelper.ThrowModelError3300(null, CCheckImpl.GetCallerMethod());
        }

        /// <summary>
        /// So far not supported.
        /// </summary>
        public void DeleteKey(string key)
        {
            ExceptionHelper.ThrowModelError3300(null, CCheckImpl.GetCallerMethod());
        }


        // ------------------------------------------------------------
        // Checkout / Reservieren:
        // ------------------------------------------------------------

        public void GetLockInfo(out bool isLocked, out string userName, out DateTime timestamp)
        {
            // The lock info is fixed: never locked, empty user name and the minimum UTC time,
            // matching IsLocked and LockedOn.
            isLocked = false;
            userName = "";
            timestamp = DateTimeExtensions.MIN_UTC_VALUE;
        }

        public bool IsLocked
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Lock and UnLock only hand the calling method's name to ThrowModelError3300.
        /// </summary>
        public void Lock(string userName)
        {
            ExceptionHelper.ThrowModelError3300(null, CCheckImpl.GetCallerMethod());
        }

        public void UnLock()
        {
            ExceptionHelper.ThrowModelError3300(null, CCheckImpl.GetCallerMethod());
        }


        // ------------------------------------------------------------
        // aufgabenneutral
        // ------------------------------------------------------------

        private IAnnotationTarget GetTarget()
        {
            // Returns the same target as the Target property.
            return target;
        }

        public IRepository Repository
        {
            get
            {
                // The repository is reached through the object type; the public repository field
                // given to the constructor is not read here.
                return ObjTypeImpl.yempfs;
            }
        }

        #region Logging

        /// <summary>
        /// Static, so one logger is created for the class and shared by all instances.
        /// </summary>
        private static readonly ILogger logger = qwqhmi.semqkr("ic.md");

        private void Log(string msg)
        {
            // The check skips the Debug call when debug output is off, though the caller has
            // already built msg.
            if (logger.IsDebugEnabled)
            {
                logger.Debug(msg);
            }
        }

        #endregion
    }
}
